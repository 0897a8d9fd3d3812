/*
 * Shows a help panel each time it is enabled unless a stored preference says to hide it. The hide
 * toggle appears only after the scrollbar passes 0.9, and confirming while the toggle is on stores
 * that preference.
 */
using UnityEngine;
using UnityEngine.UI;

public class CWinHelpStart : MonoBehaviour
{
    public Scrollbar scroll;
    public Toggle toggle;

    /// <summary>
    /// The panel hides itself only when the key holds exactly this value; a missing or different
    /// value shows it.
    /// </summary>
    private const string isShowKey = "hideKey_010101";
    private const string isHideValue = "hideValue_0101011";

    private void OnEnable()
    {
        scroll.value = 0.0f;
        toggle.gameObject.SetActive(false);
        if (PlayerPrefs.GetString(isShowKey, "") == isHideValue)
        {
            gameObject.SetActive(false);
        }
    }
    public void OnScroll()
    {
        if (scroll.value > 0.9f)
        {
            toggle.gameObject.SetActive(true);
        }
        else
        {
            toggle.gameObject.SetActive(false);
        }
    }

    public void OnPressOk()
    {
        if (toggle.isOn)
        {
            PlayerPrefs.SetString(isShowKey, isHideValue);
        }
        gameObject.SetActive(false);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnPressOk();
        }
    }
}
