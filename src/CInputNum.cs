/*
 * Tells its CInputPhoneNum which field was selected, using the index from Initialized, which must
 * run first.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CInputNum : MonoBehaviour, ISelectHandler {
    CInputPhoneNum inputPhoneNum;
    int index;
    public void Initialized(CInputPhoneNum ip, int i)
    {
        inputPhoneNum = ip;
        index = i;
    }

    public void OnSelect(BaseEventData eventData)
    {
        inputPhoneNum.OnSelectInputField(index);
    }

}
