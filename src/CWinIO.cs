using UnityEngine;
using UnityEngine.SceneManagement;


/// <summary>
/// Connection-error window that stays up while it is shown explicitly, and otherwise hides while
/// the socket is connected.
/// </summary>
public class CWinIO : MonoBehaviour
{
    bool f_Connected = false;
    bool f_Show = false;

    public void ErrorWSSIO(bool connected)
    {
        f_Connected = connected;

        // A lost connection shows the window. A live one leaves hiding to Update unless Show holds
        // it open.
        if (!f_Connected)
        {
            gameObject.SetActive(true);
        }
    }

    void Update()
    {
        if(f_Connected && !f_Show)
        {
            gameObject.SetActive(false);
        }
    }

    public void Show()
    {
        f_Show = true;
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        f_Show = false;
    }

    public void OnClickEndIO()
    {
        Scene scn = SceneManager.GetActiveScene();

        // From the login-flow scenes this returns to Authorization; from anywhere else it goes to
        // MainMenu.
        if (scn.name == "Preloader" || scn.name == "Authorization" || scn.name == "Registration")
        {
            SceneManager.LoadSceneAsync("Authorization");
        }
        else
        {
            SceneManager.LoadSceneAsync("MainMenu");
        }
    } 
}
