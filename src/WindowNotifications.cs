using UnityEngine;

/// <summary>
/// Returns to the main menu only through its button; Escape is not handled here.
/// </summary>
public class WindowNotifications : MonoBehaviour
{
    public GameObject windowMainMenu;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void OnClickMainMenu()
    {
        gameObject.SetActive(false);
        windowMainMenu.SetActive(true);
    }


    // Update is called once per frame
    void Update()
    {
        
    }
}
