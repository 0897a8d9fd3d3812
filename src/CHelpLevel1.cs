/*
 * Help entries start inactive and are filled by Initialized. Each click goes through a static
 * event to every enabled entry: the clicked one toggles its linked text and the others hide
 * theirs. Showing a text hides its own entry, which is kept in hideObj until the next click or
 * HideAll shows it again.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using NORROREL;

public class CHelpLevel1 : MonoBehaviour
{
    public Text textHelp;
    GameObject helpText;

    public delegate void HideHelpLevel_2(GameObject obj = null);
    public static event HideHelpLevel_2 eventHideTextHelp;

    /// <summary>
    /// The entry hidden by UpdateCanvas while its text is shown, or null.
    /// </summary>
    static CHelpLevel1 hideObj;

    void Awake()
    {
        gameObject.SetActive(false);
    }

    public static void HideAll()
    {
        if (hideObj != null)
        {
            hideObj.gameObject.SetActive(true);
        }
        hideObj = null;
        
        if (eventHideTextHelp != null)
        {
            // Null matches no entry, so every subscribed entry hides its text.
            eventHideTextHelp(null);
        }
    }

    public void Initialized(HelpQuestion hc, GameObject helptext)
    {
        textHelp.text = hc.name;
        helpText      = helptext;
    }

    public void OnClick()
    {
        // This runs before the event is raised, so OnEnable resubscribes the entry and its own
        // text is hidden too.
        if (hideObj != null)
        {
            hideObj.gameObject.SetActive(true);
        }

        hideObj = null;
        eventHideTextHelp(gameObject);
    }

    void HideHelp(GameObject obj)
    {
        if (obj == gameObject)
        {
            helpText.SetActive(!helpText.activeSelf);

            // Run by the help window, as UpdateCanvas hides this item, which would stop it here.
            if (helpText.activeSelf)
            {
                FindObjectOfType<CWinHelp>().StartCoroutine(UpdateCanvas());
            }
        }
        else
        {
            helpText.SetActive(false);
        }
    }

    IEnumerator UpdateCanvas()
    {
        // Disabling also unsubscribes this entry through OnDisable.
        gameObject.SetActive(false);

        hideObj = this;

        yield return null;
        helpText.SetActive(false);
        yield return null;
        helpText.SetActive(true);
    }

    void OnEnable()
    {
        eventHideTextHelp += HideHelp;
    }

    void OnDisable()
    {
        eventHideTextHelp -= HideHelp;
    }
}
