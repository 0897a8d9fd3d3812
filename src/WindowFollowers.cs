/*
 * Followers window that returns to the player profile on Cancel or the Escape key.
 */
using UnityEngine;

public class WindowFollowers : MonoBehaviour
{
    public GameObject windowPlayerProfile;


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
