/*
 * Runs the main menu scene. On start it locks the screen to portrait, shows the help window, fills
 * the balance labels once GameManager reports the balance, and picks the first window from the
 * "MainMenuOpenWindow" preference. RoomJoin pauses room list updates, shows the waiting window and
 * asks CGameRoomJoin to join. Its callbacks either save the room and load the Game scene or
 * restore the room list. IsRoomJoin marks a join in flight and is cleared by both callbacks.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Newtonsoft.Json;

public class MainMenuManager : MonoBehaviour
{
    public GameObject WindowPlayerProfile;
    public GameObject windowMainMenu;
    public GameObject windowRooms;
    public GameObject windowEnterPassword;
    public GameObject windowIO;
    public Text textBalanceInMenu;
    public Text textBalanceInProfile;
    public Text textBalanceInAddMoney;
    public GameObject winHelp;

    private NORROREL.CGameRoomJoin roomJoin;
    private GameManager manager;

    [HideInInspector]
    public bool IsRoomJoin = false;


    private void Awake()
    {
        Screen.autorotateToLandscapeLeft = false;
        Screen.autorotateToLandscapeRight = false;
        Screen.autorotateToPortrait = true;
        Screen.autorotateToPortraitUpsideDown = false;
        Screen.orientation = ScreenOrientation.Portrait;
    }



    // Start is called before the first frame update
    private void Start()
    {
        winHelp.GetComponent<CWinGaidInAutorization>().Show();

        manager = FindObjectOfType<GameManager>();
        manager.GetBalance(SetBalance);

        // If the key holds any other value, neither window is toggled and both keep their scene
        // state; with no key, only the main menu is turned on.
        if (PlayerPrefs.HasKey("MainMenuOpenWindow"))
        {
            if (PlayerPrefs.GetString("MainMenuOpenWindow") == "Rooms")
            {
                windowMainMenu.SetActive(false);
                windowRooms.SetActive(true);
            }
            else if (PlayerPrefs.GetString("MainMenuOpenWindow") == "MainMenu")
            {
                Handheld.Vibrate();
                windowMainMenu.SetActive(true);
                windowRooms.SetActive(false);              
            }
        }
        else
        {
            windowMainMenu.SetActive(true);
        }

        // This is the only place roomJoin is found, so RoomJoin works only after Start has run.
        roomJoin = FindObjectOfType<NORROREL.CGameRoomJoin>();
    }

    private void SetBalance(uint balance)
    {
        // Labels left unassigned are skipped; the add-money label puts localized text 244 before
        // the formatted balance.
        string s_balance = GameManager.GetFormatBalance(balance, ' ');

        if (textBalanceInMenu != null)
        {
            textBalanceInMenu.text = s_balance;
        }
        if (textBalanceInProfile != null)
        {
            textBalanceInProfile.text = s_balance;
        }
        if (textBalanceInAddMoney != null)
        {
            textBalanceInAddMoney.text = Clocalization.GetLocalizationText(244u) + s_balance;
        }

    }


    public void RoomJoin(ulong roomId, string passw = null)
    {
        IsRoomJoin = true;
        // List updates stay paused while waiting; ErrorRoomJoin turns them back on, but a status 1
        // success leaves them off while the Game scene loads.
        windowRooms.GetComponent<WindowRooms>().SetUpdate(false);
        windowIO.GetComponent<CWinIO>().Show();
        roomJoin.RoomJoin(roomId, passw ,SuccessRoomJoin, ErrorRoomJoin);
    }

    public void EnterPasswRoom(ulong roomId)
    {
        windowEnterPassword.GetComponent<WindowEnterPasswordToPrivateGameRoom>().Show(roomId);
    }

    private void SuccessRoomJoin(NORROREL.BaseJsonRpcResponse response)
    {
        // The callback receives the base type; the cast throws if another response type arrives.
        NORROREL.JsonRpcResponseRoomJoin resp = (NORROREL.JsonRpcResponseRoomJoin)response;
        // Only status code 1 loads the game. Any other code undoes the join as an error does.
        if (resp.Result.statusCode == 1)
        {
            Debug.Log("####### RoomID = " + resp.Result.gameRoom.id);
            // The room reaches the Game scene as JSON in the "CurrentRoomData" preference, written
            // before the load starts.
            PlayerPrefs.SetString("CurrentRoomData", JsonConvert.SerializeObject(resp.Result.gameRoom));

            SceneManager.LoadSceneAsync("Game");
        }
        else
        {
            ErrorRoomJoin(response);
        }
        // Runs after both branches, so the flag is cleared even when ErrorRoomJoin has already
        // cleared it.
        IsRoomJoin = false;
    }


    /// <summary>
    /// Also reached for non-1 status codes; the response is never read, so a null one is accepted.
    /// </summary>
    private void ErrorRoomJoin(NORROREL.BaseJsonRpcResponse response)
    {
        IsRoomJoin = false;
        windowRooms.GetComponent<WindowRooms>().SetUpdate(true);
        windowEnterPassword.SetActive(false);
        windowIO.SetActive(false);
    }
}
