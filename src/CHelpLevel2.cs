/*
 * A detail panel that starts inactive and shows a question's name and text once Initialized. On
 * click it hides itself and shows its parent entry again.
 */
using UnityEngine;
using UnityEngine.UI;
using NORROREL;

public class CHelpLevel2 : MonoBehaviour
{
    public Text helpCaption;
    public Text helpText;
    CHelpLevel1 parentLevel;

    void Awake()
    {
        gameObject.SetActive(false);
    }

    public void Initialized(HelpQuestion hc, CHelpLevel1 parent)
    {
        helpCaption.text = hc.name;
        helpText.text    = "\n" + hc.text + "\n";
        parentLevel      = parent;
    }

    public void OnClick()
    {
        parentLevel.gameObject.SetActive(true);
        gameObject.SetActive(false);
    }
}
