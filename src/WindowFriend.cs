/*
 * Invite window: Share hands a fixed invitation text to a new NativeShare and opens it, and Cancel
 * or Escape returns to the player profile.
 */
using UnityEngine;

public class WindowFriend : MonoBehaviour
{
    public GameObject windowPlayerProfile;

    public void OnClickShare()
    {
        var share = new NativeShare();
        share.SetText("Приглашаю тебя сыграть в отличную игру Ази. Переходи по ссылке и начнем: https://game.example").Share();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnClickCancel();
        }
    }

    public void OnClickCancel()
    {
        gameObject.SetActive(false);
        windowPlayerProfile.SetActive(true);
    }

}
