using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Turn countdown of a seat. The seconds left are written into the text each frame; at zero the
/// end handler is called. Deactivating the object stops the countdown without calling it.
/// </summary>
public class CTimeAct : MonoBehaviour
{
    public delegate void AziTimerEvent();

    Coroutine indication;

    public void StartIndication(float timeLeft, uint timeout, AziTimerEvent onEnd, Text timeText)
    {
        if (indication != null)
        {
            StopCoroutine(indication);
        }
        indication = StartCoroutine(Indication(Mathf.Min(timeLeft, timeout), onEnd, timeText));
    }

    IEnumerator Indication(float timeLeft, AziTimerEvent onEnd, Text timeText)
    {
        while (timeLeft > 0)
        {
            timeText.text = ((int)Mathf.Ceil(timeLeft)).ToString();
            yield return null;
            timeLeft -= Time.deltaTime;
        }
        timeText.text = "0";
        indication = null;
        if (onEnd != null)
        {
            onEnd();
        }
    }
}
