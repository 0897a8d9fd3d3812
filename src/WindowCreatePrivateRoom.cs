/*
 * Drives the form for creating a password-protected room, following the same flow as the open-room
 * form: capacity, a minimum bet that sets type, maximum and badge, a card suit, and a name checked
 * through CIsUniqueRoomName before CGameRoomCreate is called. It adds a password field with a
 * show/hide toggle and a spaced echo label of the typed characters. Creation is refused for
 * passwords under six characters. On success this window closes and MainMenuManager enters the new
 * room by id.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WindowCreatePrivateRoom : MonoBehaviour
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
    public InputField inputPassword;
    public Text textPasswordFormat;
    public GameObject errorPassword;
    public Button btnHidePassword;
    public Text errorRoomName;
    public Sprite passEye;
    public Sprite passNoEye;
    public Button btnCreateGame;

    /// <summary>
    /// Suit value sent to CreateRoom; it starts at 4 until OnClickBttnMasty stores another number.
    /// </summary>
    private byte unusedCardSuit = 4;
    private eRoomType roomType = eRoomType.Friend;
    private byte capacity = 3;
    private NORROREL.CIsUniqueRoomName testIsUniqueRoomName;
    private NORROREL.CGameRoomCreate gameRoomCreate;
    private MainMenuManager manager;

    // Start is called before the first frame update
    void Start()
    {
        // Found once by scene search and used later without null checks, so each object must exist
        // in the scene.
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
        // Restores the controls that CreateGameRoom disables, in case the window was closed while
        // a request was pending.
        inputRoomName.enabled = true;
        btnCreateGame.enabled = true;
    }
    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            gameObject.SetActive(false);
            windowRooms.SetActive(true);
        }

    }

    void PrintPasswordFormat()
    {
        // Rebuilds the echo label from the current password: in Password mode each character
        // becomes "• ", otherwise each character is followed by a space, so "ab1" shows as "• • •
        // " or "a b 1 ". An empty password clears the label.
        string newPass = "";
        if (inputPassword.contentType == InputField.ContentType.Password)
        {
            for (int i = 0; i < inputPassword.text.Length; i++)
            {
                newPass += "• ";
            }
        }
        else
        {
            foreach (char ch in inputPassword.text)
            {
                newPass += ch + " ";
            }
        }
        textPasswordFormat.text = newPass;
    }

    public void OnInputPasswordChange()
    {
        // Runs on each edit of the password field so the echo follows the text.
        PrintPasswordFormat();
    }

    public void OnClickBtnHidePassword()
    {
        // Toggling swaps both the content type and the eye sprite; ForceLabelUpdate redraws the
        // field's visible text in the new mode, and the echo is rebuilt afterwards because it
        // depends on the mode too.
        if (inputPassword.contentType == InputField.ContentType.Password)
        {
            btnHidePassword.image.sprite = passEye;
            inputPassword.contentType = InputField.ContentType.Standard;
            inputPassword.ForceLabelUpdate();
        }
        else
        {
            btnHidePassword.image.sprite = passNoEye;
            inputPassword.contentType = InputField.ContentType.Password;
            inputPassword.ForceLabelUpdate();
        }
        PrintPasswordFormat();
    }

    public void OnSelectPlayers()
    {
        // Dropdown index 0 gives 3 players, index 1 gives 5, and any other index keeps 9.
        capacity = 9;
        switch (inputPlayers.value)
        {            
            case 0: capacity = 3; break;
            case 1: capacity = 5; break;
        }
    }

    public void OnChangeBetMinimum()
    {
        // Matches the minimum bet label literally; for example "200" selects room type One with a
        // "2 000" maximum. Unmatched text leaves the previous type, maximum and badge unchanged.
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
        // The password is checked before the room name, so a short password stops creation with
        // only the password error shown.
        if (inputPassword.text.Length < 6)
        {
            // The password error shows until ViewErrorPassword hides it 3 seconds later.
            errorPassword.SetActive(true);
            StartCoroutine(ViewErrorPassword());
            return;
        }

        StartCoroutine(CreateGameRoom());
    }

    public void OnClickBttnMasty(int number)
    {
        // Stored even if outside 1–4; then no marker below changes.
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
        // Unlike the open-room form, a name of two or fewer characters shows no error here;
        // CreateGameRoom reports it when creation is attempted.
        if (inputRoomName.text.Length > 2)
        {
            StartCoroutine(TestUniqueRoomName());
        }
    }

    //КОРУТИНЫ//

    IEnumerator CreateGameRoom()
    {     

        // Repeats the three-character minimum so a short name never reaches the server.
        if (inputRoomName.text.Length < 3)
        {
            StartCoroutine(ViewErrorRoomName(279));
            yield break;
        }
        
        inputRoomName.enabled = false;
        btnCreateGame.enabled = false;

        // Waits frame by frame until any in-flight name check finishes, so the cached verdict is
        // current.
        while (testIsUniqueRoomName.IsIOProcess())
        {
            yield return null;
        }

        NORROREL.IsUnique test = testIsUniqueRoomName.IsRoomNameUnique(inputRoomName.text);

        // With no cached verdict, a server check starts and RoomNameRequestForCreateRoomSuccess
        // continues creation; the controls stay disabled until a callback or error display
        // re-enables them.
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

    IEnumerator ViewErrorPassword()
    {
        // Vibrates and hides the password error after 3 seconds; the controls are untouched
        // because no request was started.
        Handheld.Vibrate();

        yield return new WaitForSeconds(3.0f);
        errorPassword.SetActive(false);
    }

    /// <summary>
    /// Re-reads the cached verdict after the server check and creates the room only if it is
    /// Unique; otherwise text 280 is shown, which also re-enables the controls.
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
        // Private rooms pass 1 as the second argument together with the password text, whose
        // six-character minimum is checked in OnClickCreateGame.
        gameRoomCreate.CreateRoom(
            inputRoomName.text,
            1,
            roomType,
            unusedCardSuit,
            capacity,
            inputPassword.text,
            CreateRoomRequestSuccess,
            CreateRoomRequestError);
    }

    private void CreateRoomRequestSuccess(NORROREL.BaseJsonRpcResponse response)
    {
        inputRoomName.enabled = true;
        btnCreateGame.enabled = true;

        // This window is hidden before EnterPasswRoom receives the id read from the
        // JsonRpcResponseRoomCreate result.
        gameObject.SetActive(false);

        manager.EnterPasswRoom(((NORROREL.JsonRpcResponseRoomCreate)response).Result.id);
    }

    private void CreateRoomRequestError(NORROREL.BaseJsonRpcResponse response)
    {
        inputRoomName.enabled = true;
        btnCreateGame.enabled = true;
    }

    /// <summary>
    /// Callback for background checks from TestUniqueRoomName; it only shows text 280 for a
    /// non-unique name.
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
    /// Background name check: it leaves the controls enabled and does nothing when the cached
    /// verdict is Unique.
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
        // Every error display re-enables the controls, then shows the message for index ind for 3
        // seconds after a vibration.
        inputRoomName.enabled = true;
        btnCreateGame.enabled = true;

        Handheld.Vibrate();

        errorRoomName.gameObject.SetActive(true);
        errorRoomName.text = Clocalization.GetLocalizationText(ind);

        yield return new WaitForSeconds(3.0f);
        errorRoomName.gameObject.SetActive(false);
    }

}
