using UnityEngine;
using UnityEngine.UI;

public class CInputPhone : MonoBehaviour
{
    private string formatMask = "xxx_xxx_xx_xx";

    public Text inputText = null;
    public Text inputPlaceHolder = null;

    private string normalText = null;

    private TouchScreenKeyboard keyboard = null;

    public void OnClickText()
    {
        // Check if another keyboard already exists
        if (!TouchScreenKeyboard.visible)
        {
            // The keyboard opens empty and is filled with the last accepted text so the edit
            // continues from it.
            keyboard = TouchScreenKeyboard.Open("", TouchScreenKeyboardType.NumberPad); 
        
            keyboard.text = normalText;
        }
    }

    void Update()
    {
        if (TouchScreenKeyboard.visible && keyboard != null)
        {
            PrintFormatPhoneNumber();
            switch (keyboard.status)
            {
            case TouchScreenKeyboard.Status.Done:
                keyboard = null;
                break;
            case TouchScreenKeyboard.Status.Canceled:
                keyboard = null;
                break;
            }
        }
        
    }

    void PrintFormatPhoneNumber()
    {
        // Only reacts to changes, so the work is done once per edit and not every frame.
        if (normalText == keyboard.text)
            return;

        // Input is capped at 10 characters by writing the cut text back to the keyboard.
        if(keyboard.text != null && keyboard.text.Length > 10)
        {
            keyboard.text = keyboard.text.Substring(0, 10);
        }

        normalText = keyboard.text;

        // The visible text is always emptied here, and only the placeholder reflects whether
        // anything was typed.
        inputText.text = "";

        if (normalText != "")
        {
            inputPlaceHolder.gameObject.SetActive(false);
        }
        else
        {
            inputPlaceHolder.gameObject.SetActive(true);
        }
    }
}
