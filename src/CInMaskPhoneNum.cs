/*
 * Keeps an InputField's text in the shape of formatMask, where each 'x' holds a digit and each
 * other position holds a space, giving groups of 3, 3, 2 and 2 digits. Start caps the length at
 * the mask's length and sends every text change to TestInput. TestInput checks the character just
 * before the caret and then reshapes the text after it. GetInputText returns only the digits,
 * which WindowAuthorization reads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(InputField))]
public class CInMaskPhoneNum : MonoBehaviour {
    /// <summary>
    /// 'x' marks a digit slot, and any other character marks a separator slot that holds delta; the
    /// mask's length is also the character limit.
    /// </summary>
    private string formatMask = "xxx_xxx_xx_xx";

    private InputField input;

    const char delta = ' ';

    void Awake()
    {
      
    }

    // Use this for initialization
    void Start () {
        // Get the component once and save it to the variable
        input = GetComponent<InputField>();

        // Cap the number of characters
        input.contentType = InputField.ContentType.Custom;
        input.characterLimit = formatMask.Length;

        // Register for text changed
        input.onValueChanged.AddListener( (string a) => { OnValueChanged(); });

        input.onValidateInput += OnValidateInput;
    }
	
    public void OnValueChanged()
    {
        TestInput();
    }

    void TestInput()
    {
        string s = input.text;
        if (s.Length > 0)
        {
            int i = input.caretPosition;
            if (i > 0)
            {
                --i;
                if (formatMask[i] == 'x')
                {
                    if (Char.IsDigit(s[i]) == false)
                    {
                        s = s.Remove(i, 1);
                        input.text = s;
                        input.caretPosition--;
                    }
                }
                else
                {
                    if (s[i] == delta)
                    {

                    }
                    else
                    {
                        // A digit typed into a separator slot gets a space inserted before it,
                        // which moves the digit into the next digit slot. For example, typing 4
                        // after "123" gives "123 4", and the caret moves past the 4.
                        if (Char.IsDigit(s[i]) == true)
                        {
                            s = s.Insert(i, delta.ToString());
                            input.text = s;
                            input.caretPosition++;
                        }
                        else
                        {
                            s = s.Remove(i, 1);
                            input.text = s;
                            input.caretPosition--;
                        }
                    }
                }
                // Spaces at both ends are dropped, then each position from the caret onward is
                // checked against the mask.
                s = input.text.Trim(delta);
                for (i = input.caretPosition; i < s.Length; ++i)
                {
                    if (formatMask[i] == 'x')
                    {
                        if (Char.IsDigit(s[i]) == false)
                        {
                            s = s.Remove(i, 1);
                        }
                    }
                    else
                    {
                        s = s.Insert(i, delta.ToString());
                    }
                }
            }
        }
        input.text = s;
    }

    // Process every character in the editbox
    public char OnValidateInput(string text, int charIndex, char addedChar)
    {
        // Every character is accepted here; the filtering happens in TestInput after the change.
        return addedChar;                        // It is allowed
    }

    /// <summary>
    /// For example, "701 123 45 67" gives "7011234567".
    /// </summary>
    public string GetInputText()
    {
        string s = "";
        string text = input.text;
        for(int i = 0; i < text.Length; ++i)
        {
            char c = text[i];
            if (Char.IsDigit(c))
            {
                s += c.ToString();
            }
        }

        return s;
    }

   

   
}
