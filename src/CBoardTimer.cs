/*
 * Counts down a number of seconds, showing minutes and seconds in a label each frame, then calls
 * the optional callback and hides its object; calling StartTimer again stops the running countdown
 * and starts over.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class CBoardTimer : MonoBehaviour {

    public Text textTime;

    private EndTimerEvent callBack;

    private float time;

    Coroutine timerCor;

    void Start()
    {
        gameObject.SetActive(false);
    }

    public void StartTimer(float t,EndTimerEvent callback = null)
    {
        gameObject.SetActive(true);

        callBack = callback;
        time = t;

        if (timerCor != null)
        {
            StopCoroutine(timerCor);
        }

        timerCor = StartCoroutine(StartTimer());
    }

    IEnumerator StartTimer()
    {
        do
        {
            int m = (int)(time / 60);
            // Both parts are truncated with no zero padding, so 125.7 seconds gives m = 2, s = 5
            // and shows "2 : 5".
            int s = (int)(time - m * 60);
            textTime.text = m + " : " + s;
            yield return new WaitForEndOfFrame();
            time -= Time.deltaTime;
        } while (time >= 0);

        if (callBack!=null)
        {
            callBack();
        }
        gameObject.SetActive(false);
    }
}
