/*
 * A paged help window that shows one child object from crk at a time and ties the page to a
 * scrollbar value. OnStartChangeSlider and OnEndChangeSlider must be called in that order around a
 * drag: the first stops any running animation and records the start value, and the second animates
 * one page toward the drag direction. The toggle and OK button show only on the last page.
 * Pressing OK with the toggle on stores "hide", so Show stops opening the window.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class CWinGaidInAutorization : MonoBehaviour 
{
    public string NameShowKey;

    public Scrollbar scroll;
    public Toggle toggle;
    public Button btnOK;

    public GameObject[] crk;

    private float step;
    private float startValue;
    private int curIndex;

    private Coroutine moveHelp;

    void Awake()
    {
        // Page spacing on the scrollbar, e.g. 5 pages give 0.25, so page 3 sits at 0.75.
        step = 1f / (crk.Length - 1);
    }

    public void Show()
    {
        // A missing key reads as "-", so the window opens until "hide" has been stored.
        if(PlayerPrefs.GetString(NameShowKey, "-") != "hide")
        {
            gameObject.SetActive(true);
        }
    }

    void OnEnable()
    {
        // Инициализация в самое начало
        SelectViewHelp(0);
    }

    public void OnStartChangeSlider()
    {
        if(moveHelp != null)
        {
            StopCoroutine(moveHelp);
        }

        moveHelp = null;

        startValue = scroll.value;
    }
    public void OnEndChangeSlider()
    {
        moveHelp = StartCoroutine(MoveHelpNew(scroll.value - startValue));
    }

    #region Pages

    /// <summary>
    /// Sets the scrollbar exactly on the page and keeps curIndex in step with the visible page.
    /// </summary>
    private void SelectViewHelp(int index)
    {
        scroll.value = index * step;

        for (int i = 0; i < crk.Length; i++)
        {
            crk[i].SetActive(false);
        }

        crk[index].SetActive(true);

        if(index == crk.Length - 1)
        {
            toggle.gameObject.SetActive(true);
            btnOK.gameObject.SetActive(true);
        }
        else
        {
            toggle.gameObject.SetActive(false);
            btnOK.gameObject.SetActive(false);
        }

        curIndex = index;
    }

    private IEnumerator MoveHelp(float value)
    {
        float t = 0;

        while(Mathf.Abs(scroll.value - value) > 0.01f)
        {
            scroll.value = Mathf.Lerp(scroll.value, value, t);

            t += Time.deltaTime;

            yield return null;
        }

        scroll.value = value;
        moveHelp = null;
    }

    private IEnumerator MoveHelpNew(float vec)
    {
        //определяем куда надо двигать или вообще никуда.
        if(Mathf.Abs(vec) < 0.01f)
        {
            SelectViewHelp(curIndex);
            yield break;
        }

        // Any drag length counts as one step, e.g. a delta of -0.4 becomes -1.
        if(vec < 0)
        {
            vec = -1;
        }
        else
        {
            vec = 1;
        }

        // At the first or last page the scrollbar snaps back to the page shown.
        if(vec < 0 && curIndex == 0)
        {
            SelectViewHelp(curIndex);
            moveHelp = null;
            yield break;
        }

        if(vec > 0 && curIndex == crk.Length-1)
        {
            SelectViewHelp(curIndex);
            moveHelp = null;
            yield break;
        }

        float t = 0;

        // With curIndex 2 and vec 1 this gives page 3, endValue 0.75 when step is 0.25.
        int indexEnd =(int)( curIndex + vec);

        float endValue = indexEnd * step;

        // Lerp factor t grows with frame time; the loop ends within 0.01 and SelectViewHelp then
        // snaps exactly.
        while (Mathf.Abs(scroll.value - endValue) > 0.01f)
        {
            scroll.value = Mathf.Lerp(scroll.value, endValue, t);

            t += Time.deltaTime;

            yield return null;
        }

        SelectViewHelp(indexEnd);

        moveHelp = null;
    }
    #endregion

    public void OnPressOk()
    {
        if(toggle.isOn)
        {
            PlayerPrefs.SetString(NameShowKey, "hide");
        }

        gameObject.SetActive(false);
    }
}
