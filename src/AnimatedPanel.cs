/*
 * Shows and hides a UI panel by setting the Animator's isVisible bool, and the Animator's own
 * transitions then play the AnimationShow or AnimationHide state. Start registers the panel with
 * every InterfaceStateMachineBehavior on the Animator. From then on, state enter and exit call
 * back into OnAnimationEnter and OnAnimationExit, which set the speed, update the completion flags
 * and raise the begin and end events.
 */
using UnityEngine;

[RequireComponent(typeof(CanvasGroup))]
[RequireComponent(typeof(Animator))]
public class AnimatedPanel : MonoBehaviour, IAnimationListener {
    private Animator _animator;
    private CanvasGroup _canvasGroup;

    public delegate void EventHandler ();
    private const string ANIMATOR_IS_VISIBLE = "isVisible";
    private const string ANIMATOR_ANIMATION_SHOW = "AnimationShow";
    private const string ANIMATOR_ANIMATION_HIDE = "AnimationHide";

    [System.NonSerialized]
    public bool IsCompleteVisible = false;

    [System.NonSerialized]
    public bool IsCompleteHidden = true;

    [System.NonSerialized]
    public bool IsAnimating = false;

    public bool IsCloseable = true;

    [SerializeField]
    private float hideSpeed = 1;
    [SerializeField]
    private float showSpeed = 1;    

    //Events
    public EventHandler OnShowBegin;
    public EventHandler OnShowEnd;
    public EventHandler OnHideBegin;
    public EventHandler OnHideEnd;

    
    public Animator Animator {
        get {
            return _animator;
        }
    }

    public bool IsVisibleAnimator {
        get {
            return _animator.GetBool(ANIMATOR_IS_VISIBLE);
        }
        set {
            _animator.SetBool(ANIMATOR_IS_VISIBLE, value);
        }
    }

    public bool IsInteractable {
        get {
            return _canvasGroup.blocksRaycasts;
        }
    }

    // Use this for initialization
    void Awake () {
        _canvasGroup = GetComponent<CanvasGroup>();
        _animator = GetComponent<Animator>();
    }

    void Start () {
        InterfaceStateMachineBehavior[] sceneScript = _animator.GetBehaviours<InterfaceStateMachineBehavior>();
        foreach (InterfaceStateMachineBehavior item in sceneScript) {
            item.AnimationListener = this;
        }
    }

    /// <summary>
    /// Reads the target from the Animator bool rather than the completion flags, so calling it
    /// during an animation reverses that animation's direction.
    /// </summary>
    public void Togle () {
        if (IsVisibleAnimator) {
            Hide();
        } else {
            Show();
        }
    }

    public void Show () {
        // Activates the object first, since an Animator on an inactive object does not run and the
        // show state would never play.
        if (!gameObject.activeSelf) {
            gameObject.SetActive(true);
        }
        IsVisibleAnimator = true;
    }

    public void Hide () {
        IsVisibleAnimator = false;
    }

    /// <summary>
    /// Jumps straight to the Visible state. Only AnimationShow and AnimationHide change
    /// IsCompleteVisible and IsCompleteHidden and raise events, so this path leaves them as they
    /// were.
    /// </summary>
    public void SetShown () {
        IsVisibleAnimator = true;
        _animator.Play("Visible");
    }

    public void SetHidden () {
        IsVisibleAnimator = false;
        _animator.Play("Invisible");
    }

    public void OnAnimationEnter (Animator animator, AnimatorStateInfo stateInfo) {
        IsAnimating = true;
        if (stateInfo.IsName(ANIMATOR_ANIMATION_HIDE)) {
            // Animator.speed applies to the whole Animator and stays set after the state ends, so
            // each of the two states sets its own value.
            animator.speed = this.hideSpeed;
            IsCompleteVisible = false;
            if (OnHideBegin != null) OnHideBegin();
        }
        if (stateInfo.IsName(ANIMATOR_ANIMATION_SHOW)) {
            animator.speed = this.showSpeed;
            IsCompleteHidden = false;
            if (OnShowBegin != null) OnShowBegin();
        }
    }

    public void OnAnimationExit (Animator animator, AnimatorStateInfo stateInfo) {
        // Cleared on every state exit whatever its name, just as it is set on every enter.
        IsAnimating = false;
        if (stateInfo.IsName(ANIMATOR_ANIMATION_HIDE)) {
            IsCompleteHidden = true;
            if (OnHideEnd != null) OnHideEnd();
        }
        if (stateInfo.IsName(ANIMATOR_ANIMATION_SHOW)) {
            IsCompleteVisible = true;
            if (OnShowEnd != null) OnShowEnd();
        }
    }       
}
