/*
 * Shows a searchable country list and hands the chosen country's index back to whoever opened it.
 * Show records the caller, and while the download indicator is still active it restarts a
 * coroutine. That coroutine asks the phone-code store to read if no read is in progress, waits for
 * the codes, builds one row per country and then hides the indicator, so later openings reuse the
 * built rows. Update closes the window on Escape and polls the touch keyboard opened by
 * OnClickSearch, rebuilding the rows through SearchCountry as the typed text changes. A row click
 * comes back through SelectCountry, which closes the window and sends SelectedCountry to the
 * recorded caller.
 */
using System.Collections;
using UnityEngine;
using NORROREL;

public class CWinCountrySelect : MonoBehaviour
{
    public GameObject parentItemObject;
    public GameObject prefCountryItem;

    public GameObject download;

    private CPhoneCodes phoneCodes;
    /// <summary>
    /// searchText is the query applied most recently while typing, compared against the keyboard
    /// text to avoid needless rebuilds.
    /// </summary>
    private string searchText = "";
    /// <summary>
    /// searchOldText is the query confirmed with Done; it prefills the keyboard and restores the
    /// list on Cancel.
    /// </summary>
    private string searchOldText = "";
    private TouchScreenKeyboard keyboard;
    private MonoBehaviour parentWin;
    /// <summary>
    /// Kept so that a repeated Show stops an unfinished build before starting another.
    /// </summary>
    private Coroutine corBuildList;

    public void Show(MonoBehaviour parent)
    {
        phoneCodes = FindObjectOfType<CPhoneCodes>();
        parentWin = parent;
        gameObject.SetActive(true);
        if (download.activeSelf)
        {
            if (corBuildList != null)
            {
                StopCoroutine(corBuildList);
            }
            corBuildList = StartCoroutine(ViewPhoneCodes());
        }
    }

    private IEnumerator ViewPhoneCodes()
    {
        if (!phoneCodes.IsIOProcess())
        {
            phoneCodes.ReadPhoneCodes();
        }
        while (!phoneCodes.IsLoadCodes())
        {
            yield return null;
        }

        // The loop index is the store's country index, and rows pass it back on click.
        for (int i = 0; i < phoneCodes.CountCountry(); i++)
        {
            CountryPhoneData cpd = phoneCodes.GetCountry(i);
            string countryName = cpd.Name + "/" + cpd.NameNative;
            GameObject gameObjItem = Instantiate<GameObject>(prefCountryItem, new Vector3(0, 0, 0), Quaternion.identity);
            gameObjItem.GetComponent<CCountryItem>().Initialized(countryName, i);
            gameObjItem.transform.SetParent(parentItemObject.transform);
            gameObjItem.transform.localScale = new Vector3(1, 1, 1);
        }
        corBuildList = null;
        download.SetActive(false);
    }

    void Update ()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnClickCancel();
        }
        // Проверим покинул пользователь панель ввода или нет, чтобы считать значения
        if (keyboard != null && TouchScreenKeyboard.visible == true)
        {
            switch (keyboard.status)
            {
                // Visible and every other unlisted status filter live, and the rows are rebuilt
                // only when the text differs from the last applied query.
                case TouchScreenKeyboard.Status.Visible:
                default:
                    if (searchText != keyboard.text)
                    {
                        searchText = keyboard.text;
                        SearchCountry(searchText);
                    }
                    break;
                case TouchScreenKeyboard.Status.Done:
                    searchOldText = keyboard.text;
                    keyboard = null;
                    break;
                case TouchScreenKeyboard.Status.Canceled:
                    // Cancel reverts the list to the last confirmed query; an empty query matches
                    // every country.
                    SearchCountry(searchOldText);
                    keyboard = null;
                    break;
            }
        }
    }

    private void SearchCountry(string st)
    {
        // Before the codes are loaded there are no rows to filter, so typing does nothing.
        if (!phoneCodes.IsLoadCodes())
        {
            return;
        }
        // Очистить дочерние объекты
        for (int i = 0; i < parentItemObject.transform.childCount; i++)
        {
            // Destroy takes effect at the end of the frame, so childCount stays fixed while this
            // loop walks it.
            Destroy(parentItemObject.transform.GetChild(i).gameObject);
        }
        // Осуществить поиск
        for (int i = 0; i < phoneCodes.CountCountry(); i++)
        {
            CountryPhoneData cpd = phoneCodes.GetCountry(i);
            // Matching ignores case and checks three names, though rows display only two of them;
            // an empty query gives IndexOf 0 and so keeps every country.
            if (cpd.Name.IndexOf(st, System.StringComparison.OrdinalIgnoreCase) >= 0
                ||
                cpd.NameNative.IndexOf(st, System.StringComparison.OrdinalIgnoreCase) >= 0
                ||
                cpd.NameRus.IndexOf(st, System.StringComparison.OrdinalIgnoreCase) >= 0)
            {
                GameObject gameObjItem = Instantiate<GameObject>(prefCountryItem, new Vector3(0, 0, 0), Quaternion.identity);
                // The index stays the store's index, not the position in the filtered list, so a
                // selection means the same country whether or not a filter is applied.
                gameObjItem.GetComponent<CCountryItem>().Initialized(cpd.Name + "/" + cpd.NameNative, i);
                gameObjItem.transform.SetParent(parentItemObject.transform);
                gameObjItem.transform.localScale = new Vector3(1, 1, 1);
            }
        }
    }

    /// <summary>
    /// hideInput hides the text field shown above the keyboard on mobile, and the keyboard opens
    /// with the last confirmed query.
    /// </summary>
    public void OnClickSearch()
    {
        // Отобразим панель ввода
        TouchScreenKeyboard.hideInput = true;
        keyboard = TouchScreenKeyboard.Open(searchOldText);
    }

    public void OnClickCancel()
    {
        // Only hides the window; the built rows and the search text remain for the next Show.
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Called by CCountryItem through SendMessage with the store's country index.
    /// </summary>
    void SelectCountry(int index)
    {
        gameObject.SetActive(false);
        parentWin.SendMessage("SelectedCountry", index);
    }
    /// <summary>
    /// Returns the keyboard height as the screen height minus the height of the Android view's
    /// visible display frame, e.g. 1920 - 1200 = 720 pixels.
    /// </summary>
    int GetKeyboardHeight_1()
    {
        using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject View = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity").Get<AndroidJavaObject>("mUnityPlayer").Call<AndroidJavaObject>("getView");
            using (AndroidJavaObject Rct = new AndroidJavaObject("android.graphics.Rect"))
            {
                View.Call("getWindowVisibleDisplayFrame", Rct);
                return Screen.height - Rct.Call<int>("height");
            }
        }
    }

    /// <summary>
    /// Same computation as GetKeyboardHeight_1, but public.
    /// </summary>
    public int GetKeyboardHeight__2()
    {
        using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject View = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity").Get<AndroidJavaObject>("mUnityPlayer").Call<AndroidJavaObject>("getView");
            using (AndroidJavaObject Rct = new AndroidJavaObject("android.graphics.Rect"))
            {
                View.Call("getWindowVisibleDisplayFrame", Rct);
                return Screen.height - Rct.Call<int>("height");
            }
        }
    }
}
