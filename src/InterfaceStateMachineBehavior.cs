/*
 * Forwards Animator state enter and exit, on the states it is attached to, to an
 * IAnimationListener. The listener must be set first, as AnimatedPanel.Start does, or the call
 * fails on null.
 */
using UnityEngine;

public interface IAnimationListener {
    void OnAnimationEnter(Animator animator, AnimatorStateInfo stateInfo);
    void OnAnimationExit(Animator animator, AnimatorStateInfo stateInfo);
}

public class InterfaceStateMachineBehavior : StateMachineBehaviour {
    public IAnimationListener AnimationListener;
    override public void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        AnimationListener.OnAnimationEnter(animator, stateInfo);
    }
    override public void OnStateExit (Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        AnimationListener.OnAnimationExit(animator, stateInfo);
    }
}
