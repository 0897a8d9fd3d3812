/*
 * Shows the digits typed on the device's number-pad keyboard as a grouped phone number in a Text,
 * and hides the placeholder while any digit is present. OnClickText opens the keyboard seeded with
 * the last digits shown. While the keyboard stays open, Update passes its text through
 * PrintFormatPhoneNumber each frame, and drops the keyboard reference when input is done or
 * cancelled.
 */
using UnityEngine;
using UnityEngine.UI;

public class CInputPhone : MonoBehaviour
{
    private string formatMask = "xxx_xxx_xx_xx";

    public Text inputText = null;
    public Text inputPlaceHolder = null;

    /// <summary>
    /// Holds the last keyboard text shown; when the keyboard text is unchanged, the formatting is
    /// skipped.
    /// </summary>
    private string normalText = null;

    private TouchScreenKeyboard keyboard = null;

    public void OnClickText()
    {
        // Check if another keyboard already exists
        if (!TouchScreenKeyboard.visible)
        {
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
        if (normalText == keyboard.text)
            return;

        if(keyboard.text != null && keyboard.text.Length > 10)
        {
            // The text is trimmed on the keyboard itself, so at most ten digits fill the mask's
            // ten digit slots.
            keyboard.text = keyboard.text.Substring(0, 10);
        }

        normalText = keyboard.text;

        // The digits fill the mask's 'x' slots in order, and every other mask character is shown as
        // a space, e.g. "70112345" gives "701 123 45".
        string shown = "";
        for (int i = 0, d = 0; i < formatMask.Length && d < normalText.Length; i++)
        {
            shown += formatMask[i] == 'x' ? normalText[d++] : ' ';
        }
        inputText.text = shown;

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
