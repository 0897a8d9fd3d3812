/*
 * Drives the form for creating an open game room: the player picks a capacity, a minimum bet that
 * fixes the room type, maximum bet and badge, and a card suit, then names the room. The
 * CreateGameRoom coroutine waits for any pending check on the shared CIsUniqueRoomName object and
 * reads its cached verdict. Depending on that verdict it starts a server check, shows an error, or
 * calls CGameRoomCreate. The name field and create button are disabled during this flow and
 * re-enabled by each result callback or error display. On success MainMenuManager joins the new
 * room.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WindowCreateOpenRoom : MonoBehaviour
{
    public Dropdown inputPlayers;
    public GameObject windowRooms;
    public Text minimumBet;   
    public Text maximumBet;
    public Text textRoomType;
    public GameObject masty_1;
    public GameObject masty_2;
    public GameObject masty_3;
    public GameObject masty_4;   
    public Image imageTypeRoom;
    public Sprite spryreRoomFriend;
    public Sprite spryreRoomOne;
    public Sprite spryreRoomLux;
    public Sprite spryreRoomVip;
    public InputField inputRoomName;
    public Text errorRoomName;
    public Button btnCreateGame;

    /// <summary>
    /// Suit value sent to CreateRoom; it starts at 4 and is replaced by whatever number
    /// OnClickBttnMasty receives.
    /// </summary>
    private byte unusedCardSuit = 4;
    private eRoomType roomType = eRoomType.Friend;
    /// <summary>
    /// Player count sent to CreateRoom; 3 is also what OnSelectPlayers assigns for dropdown index
    /// 0.
    /// </summary>
    private byte capacity = 3;
    private NORROREL.CIsUniqueRoomName testIsUniqueRoomName;
    private NORROREL.CGameRoomCreate gameRoomCreate;
    private MainMenuManager manager;

    // Start is called before the first frame update
    void Start()
    {
        // Services are found once by scene search; the creation and name-check methods use these
        // references without null checks, so each object must be in the scene.
        testIsUniqueRoomName = FindObjectOfType<NORROREL.CIsUniqueRoomName>();
        gameRoomCreate = FindObjectOfType<NORROREL.CGameRoomCreate>();
        manager = FindObjectOfType<MainMenuManager>();

        minimumBet.text = "100";       
        maximumBet.text = "1 000";
        textRoomType.text = "Friendly";
        imageTypeRoom.sprite = spryreRoomFriend;
    }

    private void OnEnable()
    {
        // CreateGameRoom disables these while a request is pending; re-enabling on every
        // activation keeps the form usable if the window was closed before a callback restored
        // them.
        inputRoomName.enabled = true;
        btnCreateGame.enabled = true;
    }
    // Update is called once per frame
    void Update()
    {
        // Escape does the same as OnClickCancel: it hides this form and shows the rooms list.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            gameObject.SetActive(false);
            windowRooms.SetActive(true);
        }

    }
    public void OnSelectPlayers()
    {
        // Any dropdown index other than 0 or 1 falls through to 9 players; index 0 gives 3 and
        // index 1 gives 5.
        capacity = 9;
        switch (inputPlayers.value)
        {            
            case 0: capacity = 3; break;
            case 1: capacity = 5; break;
        }
    }

    public void OnChangeBetMinimum()
    {
        // The minimum bet label is matched literally, including the space in "2 000"; for example
        // "500" selects Lux with a "10 000" maximum. Text matching none of the four values leaves
        // the previous type, maximum and badge in place.
        if (minimumBet.text.Equals("100"))
        {
            roomType = eRoomType.Friend;
            maximumBet.text = "1 000";
            textRoomType.text = "Friendly";
            imageTypeRoom.sprite = spryreRoomFriend;
        }

        if (minimumBet.text.Equals("200"))
        {
            roomType = eRoomType.One;
            maximumBet.text = "2 000";
            textRoomType.text = "First";
            imageTypeRoom.sprite = spryreRoomOne;
        }

        if (minimumBet.text.Equals("500"))
        {
            roomType = eRoomType.Lux;
            maximumBet.text = "10 000";
            textRoomType.text = "LUX";
            imageTypeRoom.sprite = spryreRoomLux;
        }
        if (minimumBet.text.Equals("2 000"))
        {
            roomType = eRoomType.Vip;
            maximumBet.text = "50 000";
            textRoomType.text = "VIP";
            imageTypeRoom.sprite = spryreRoomVip;
        }
    }

    public void OnClickCreateGame()
    {
        StartCoroutine(CreateGameRoom());
    }

    public void OnClickBttnMasty(int number)
    {
        // The number is stored as the suit even when it is outside 1–4, in which case no marker is
        // toggled.
        unusedCardSuit = (byte)number;

        if (number == 1)
        {
            masty_1.SetActive(true);
            masty_2.SetActive(false);
            masty_3.SetActive(false);
            masty_4.SetActive(false);
        }
        if (number == 2)
        {
            masty_1.SetActive(false);
            masty_2.SetActive(true);
            masty_3.SetActive(false);
            masty_4.SetActive(false);
        }
        if (number == 3)
        {
            masty_1.SetActive(false);
            masty_2.SetActive(false);
            masty_3.SetActive(true);
            masty_4.SetActive(false);
        }
        if (number == 4)
        {
            masty_1.SetActive(false);
            masty_2.SetActive(false);
            masty_3.SetActive(false);
            masty_4.SetActive(true);
        }
    }

    public void OnClickCancel()
    {
        gameObject.SetActive(false);
        windowRooms.SetActive(true);
    }

    public void OnEndEditRoomName() 
    {
        // Names of three or more characters get a background uniqueness check; shorter ones show
        // localization text 279 at once.
        if (inputRoomName.text.Length > 2) 
        {
            StartCoroutine(TestUniqueRoomName());
        }
        else
        {
            StartCoroutine(ViewErrorRoomName(279));
        }
    }

    //КОРУТИНЫ//
    IEnumerator CreateGameRoom()
    {
        // Checked again here so a name under three characters never reaches the server, whether or
        // not an end-edit check ran.
        if (inputRoomName.text.Length < 3)
        {
            StartCoroutine(ViewErrorRoomName(279));
            yield break;
        }

        inputRoomName.enabled = false;
        btnCreateGame.enabled = false;

        // Polls once per frame while a name check is in flight, so the cached verdict read next
        // includes that check's result.
        while (testIsUniqueRoomName.IsIOProcess())
        {
            yield return null;
        }

        NORROREL.IsUnique test = testIsUniqueRoomName.IsRoomNameUnique(inputRoomName.text);

        // NoTest means there is no cached verdict for this text: a server check starts and
        // RoomNameRequestForCreateRoomSuccess carries on once it answers, with the controls still
        // disabled.
        if (test == NORROREL.IsUnique.NoTest)
        {
            testIsUniqueRoomName.TestIsUniqueRoomName(
                inputRoomName.text,
                RoomNameRequestForCreateRoomSuccess,
                RoomNameRequestError);
            yield break;
        }

        if (test == NORROREL.IsUnique.NoUnique)
        {
            StartCoroutine(ViewErrorRoomName(280));
            yield break;
        }

        CreateGameRoomInServer();
    }

    /// <summary>
    /// Runs after a server check started by CreateGameRoom; it re-reads the cached verdict and
    /// creates the room only if it is now Unique, otherwise it shows text 280, which also
    /// re-enables the controls.
    /// </summary>
    private void RoomNameRequestForCreateRoomSuccess(NORROREL.BaseJsonRpcResponse response)
    {
        if (testIsUniqueRoomName.IsRoomNameUnique(inputRoomName.text) != NORROREL.IsUnique.Unique)
        {
            StartCoroutine(ViewErrorRoomName(280));
            return;
        }
        CreateGameRoomInServer();
    }

    void CreateGameRoomInServer()
    {
        // Open rooms are created with 0 as the second argument and a null password; whichever
        // callback runs re-enables the controls.
        gameRoomCreate.CreateRoom(
            inputRoomName.text,
            0,
            roomType,
            unusedCardSuit,
            capacity,
            password: null,
            CreateRoomRequestSuccess,
            CreateRoomRequestError);
    }

    private void CreateRoomRequestSuccess(NORROREL.BaseJsonRpcResponse response)
    {
        inputRoomName.enabled = true;
        btnCreateGame.enabled = true;

        // The response is cast to JsonRpcResponseRoomCreate to read the new room id, which
        // MainMenuManager joins with a null second argument.
        manager.RoomJoin(((NORROREL.JsonRpcResponseRoomCreate)response).Result.id, null);
    }

    private void CreateRoomRequestError(NORROREL.BaseJsonRpcResponse response)
    {
        inputRoomName.enabled = true;
        btnCreateGame.enabled = true;
    }

    /// <summary>
    /// Callback for checks started by TestUniqueRoomName; it only reports a non-unique name and
    /// never creates a room.
    /// </summary>
    private void RoomNameRequestSuccess(NORROREL.BaseJsonRpcResponse response)
    {
        if (testIsUniqueRoomName.IsRoomNameUnique(inputRoomName.text) != NORROREL.IsUnique.Unique)
        {
            StartCoroutine(ViewErrorRoomName(280));
        }
    }

    private void RoomNameRequestError(NORROREL.BaseJsonRpcResponse response)
    {
        inputRoomName.enabled = true;
        btnCreateGame.enabled = true;
    }

    /// <summary>
    /// Background form of the name steps in CreateGameRoom: it leaves the controls enabled and does
    /// nothing when the cached verdict is Unique.
    /// </summary>
    IEnumerator TestUniqueRoomName()
    {
        while (testIsUniqueRoomName.IsIOProcess())
        {
            yield return null;
        }

        NORROREL.IsUnique test = testIsUniqueRoomName.IsRoomNameUnique(inputRoomName.text);

        if (test == NORROREL.IsUnique.NoTest)
        {
            testIsUniqueRoomName.TestIsUniqueRoomName(
                inputRoomName.text,
                RoomNameRequestSuccess,
                RoomNameRequestError);
        }
        else if (test == NORROREL.IsUnique.NoUnique)
        {
            StartCoroutine(ViewErrorRoomName(280));
        }
    }

    IEnumerator ViewErrorRoomName(uint ind)
    {
        // Re-enabling here means every error path leaves the form editable; the message for index
        // ind then shows for 3 seconds after a vibration.
        inputRoomName.enabled = true;
        btnCreateGame.enabled = true;

        Handheld.Vibrate();

        errorRoomName.gameObject.SetActive(true);
        errorRoomName.text = Clocalization.GetLocalizationText(ind);

        yield return new WaitForSeconds(3.0f);
        errorRoomName.gameObject.SetActive(false);
    }

}
