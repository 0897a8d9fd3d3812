/*
 * Manages a row of input fields and closes them by deactivating the object, either on Escape or
 * through OnPressOK.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CInputPhoneNum : MonoBehaviour {

    public InputField[] inputFields;

	void Start () {
        for (int i = 0; i < inputFields.Length; i++)
            inputFields[i].GetComponent<CInputNum>().Initialized(this, i);
	}
	
	void Update () {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnPressOK();
        }
	}

    public void OnSelectInputField(int index)
    {
        // Walks back from the selected field to the nearest non-empty one, or to field 0, and
        // focuses that field instead. With fields 0 and 1 filled, selecting 4 focuses field 1 with
        // its caret after the first character.
        int id = index;
        for (; id > 0; id--)
        {
            if (!String.IsNullOrEmpty(inputFields[id].text))
                break;
        }
        inputFields[id].ActivateInputField();
        if (id != index)
        {
            if (!String.IsNullOrEmpty(inputFields[id].text))
            {
                inputFields[id].caretPosition = 1;
            }
        }
    }

    public void OnPressNumber(int n)
    {
    }

    public void OnPressDel()
    {
    }

    public void OnPressOK()
    {
        gameObject.SetActive(false);
    }
}
