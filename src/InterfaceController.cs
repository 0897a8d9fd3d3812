/*
 * Switches between the authorization and registration panels and sets the phone field's animator
 * triggers, both from its public handlers and from keys in Update. Q acts as Prev, W acts as Next,
 * Space sets "Errored" and C sets "Normal".
 */
using UnityEngine;
using UnityEngine.UI;

public class InterfaceController : MonoBehaviour {

    [Header("Panels")]
    public AnimatedPanel   InterfaceAuthorization      = null;
    public AnimatedPanel   InterfaceRegistration        = null;

    public Button           ButtonPrev                  = null;
    public Button           ButtonNext                  = null;
    
    public InputField       InputPhone                  = null;

    void Start () {
        InterfaceAuthorization.Show();
    }


    void Update () {
		if(Input.GetKeyDown(KeyCode.Q))
        {
            PressedPrev();
        }

        if (Input.GetKeyDown(KeyCode.W))
        {
            PressedNext();
        }

        if (Input.GetKeyDown(KeyCode.Space))
        {
            PressedErrored();
        }

        if (Input.GetKeyDown(KeyCode.C))
        {
            InputPhone.animator.SetTrigger("Normal");
        }
    }

    public void PressedErrored()
    {
        InputPhone.animator.SetTrigger("Errored");
    }

    public void PressedPrev()
    {
        InterfaceAuthorization.Show();
        InterfaceRegistration.Hide();
    }

    public void PressedNext()
    {
        InterfaceAuthorization.Hide();
        InterfaceRegistration.Show();
    }
}
