/*
 * Chooser between creating an open or a private room: each choice vibrates, hides this window and
 * shows the matching creation form, while Cancel or Escape returns to the rooms list.
 */
using UnityEngine;

public class WindowCreateRoom : MonoBehaviour
{
    public GameObject windowRooms;
    public GameObject windowCreateOpenRoom;
    public GameObject windowCreatePrivateRoom;

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            gameObject.SetActive(false);
            windowRooms.SetActive(true);
        }
    }

    public void OnClickCancel()
    {
        gameObject.SetActive(false);
        windowRooms.SetActive(true);
    }

    public void OnClickCreateOpenRoom()
    {
        Handheld.Vibrate();
        gameObject.SetActive(false);
        windowCreateOpenRoom.SetActive(true);
    }

    public void OnClickCreatePrivateRoom()
    {
        Handheld.Vibrate();
        gameObject.SetActive(false);
        windowCreatePrivateRoom.SetActive(true);
    }
}
