/*
 * Main menu hub that hides itself and shows another window for each button. The profile and
 * notification buttons first send a request; its Send enumerator is run as a coroutine and kept in
 * a field until a handler clears it, and only a successful response switches windows. The profile
 * success handler stores the user's fields in PlayerPrefs, where the profile window reads them on
 * enable. Escape opens the exit confirmation, whose Yes loads the Authorization scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using static GameManager;
using Newtonsoft.Json;

public class WindowMainMenu : MonoBehaviour
{
    public GameObject windowPlayerProfile;
    public GameObject windowNotifications;
    public GameObject windowRooms;
    public GameObject windowAddMoney;
    public GameObject windowHelp;
    public GameObject windowExit;
    
    public AudioSource soundClick;

    /// <summary>
    /// Enumerators of the request in flight, set to null once its handler runs.
    /// </summary>
    IEnumerator currentRequest;
    IEnumerator currentNotificationRequest;

    void Start()
    {
        // Both start hidden; the request success handlers open them later.
        windowPlayerProfile.SetActive(false);
        windowNotifications.SetActive(false);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnClickExit();
        }
    }

    public void OnClickNotifications()
    {

        var request = new GetNotificationRequest(1);
        

        request.SuccessHandler = RequestNotificationSuccess;
        request.ErrorHandler = RequestNotificationError;
        currentNotificationRequest = request.Send();
        StartCoroutine(currentNotificationRequest);
    }

    void RequestNotificationError(JsonRpcResponse response)
    {
        // On error the response is only logged and the menu stays open.
        currentNotificationRequest = null;

        Debug.Log(JsonConvert.SerializeObject(response));

    }
    void RequestNotificationSuccess(JsonRpcResponse response)
    {
        currentNotificationRequest = null;

        Debug.Log(JsonConvert.SerializeObject(response));

        gameObject.SetActive(false);
        windowNotifications.SetActive(true);
    }

    void RequestError(JsonRpcResponseGetProfile response)
    {
        currentRequest = null;

        Debug.Log(JsonConvert.SerializeObject(response));

    }
    void RequestSuccess(JsonRpcResponseGetProfile response)
    {
        // Written before the profile window is activated, because its OnEnable reads these keys at
        // once; GameTime and GameCount are stored as strings and parsed back there.
        PlayerPrefs.SetString("nickname", response.Result.User.Nickname);
        PlayerPrefs.SetString("about", response.Result.User.About);
        PlayerPrefs.SetString("gameTime", response.Result.User.GameTime.ToString());
        PlayerPrefs.SetString("gameCount", response.Result.User.GameCount.ToString());
        PlayerPrefs.SetString("avatarurl", response.Result.User.AvatarURI);



        currentRequest = null;
        gameObject.SetActive(false);
        windowPlayerProfile.SetActive(true);
    }
    //ОБРАБОТЧИКИ КНОПОК//
    public void OnClickPlayerProfile()
    {
        Handheld.Vibrate();
        soundClick.Play();

       // The user id is read from the "userId" PlayerPrefs key.
       var request = new GetProfileRequest(PlayerPrefs.GetString("userId"));
        

        request.SuccessHandler = RequestSuccess;
        request.ErrorHandler = RequestError;
        currentRequest = request.Send();
        StartCoroutine(currentRequest);
    }

    public void OnClickWindowRooms()
    {
        Handheld.Vibrate();
        soundClick.Play();

        gameObject.SetActive(false);
        windowRooms.SetActive(true);
    }

    public void OnClickWindowAddMoney()
    {
        Handheld.Vibrate();
        soundClick.Play();

        gameObject.SetActive(false);
        windowAddMoney.SetActive(true);
    }
    public void OnClickWindowHelp()
    {
        Handheld.Vibrate();
        soundClick.Play();

        gameObject.SetActive(false);
        windowHelp.SetActive(true);
    }

    public void OnClickExit()
    {
        Handheld.Vibrate();
        soundClick.Play();

        // The confirmation is shown over the menu, which stays active; No hides it again.
        windowExit.SetActive(true);
    }

    public void OnWinExitRoomYes()
    {
        SceneManager.LoadSceneAsync("Authorization");
    }

    public void OnWinExitRoomNo()
    {
        windowExit.SetActive(false);
    }
}
