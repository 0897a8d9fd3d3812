/*
 * Runs the in-room card game screen. Awake reads the chosen room from PlayerPrefs, and Start opens
 * a MySocket channel for this user and room. While the component is enabled it listens to the
 * socket's static game events, and each handler updates the player icons, the three hand cards,
 * the board, the bank text and which bet windows are visible. Button handlers answer the server
 * through the same socket, taking game ids, rpc ids and bet limits from the last messages the
 * socket keeps (betRequest, gameConfirm, gameOver). Every final-result path ends in
 * OnContinueNewGame, which clears the table for the next confirm.
 */
using Newtonsoft.Json;
using SocketIO;
using System.Collections;
using NORROREL;
using Unity.Cloud.UserReporting;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameRoomManager : MonoBehaviour
{
	/// <summary>
	/// Game phase as the handlers set it: eRoomJoin on load and after each reset, eGameStart on
	/// start, eGameBet on a bet request or bet, eActRequestOff when cards are offered for play,
	/// eActRequestOn after one is played, and eGameOver on a final result. Only the purchase window
	/// reads it.
	/// </summary>
	public enum eGameState
	{
		eRoomJoin = 0,
		eGameStart,
		eGameBet,
		eActRequestOff,
		eActRequestOn,
		eGameOver
	};

	public Text textGameRoomName;

	public GameObject windowHowMuchMoneyYouCanUseInThisGame;
	public GameObject windowFirstGameRoom;
	public GameObject windowAddMoney;
	public GameObject winAskQuestionAddMoney;

	public GameObject winAddMoneyForBet;
	public GameObject winAskConfirmAddMoney;

	public GameObject winAddMoneyForConfirm;
	public GameObject winNoMoney;
	public GameObject winNoMoneyForConfirm;
	public GameObject winChat;

	public GameObject win_NFS_Warning;
	public GameObject win_NFS_Purchase;
	public Button win_NFS_BtnPass;
	public Button win_NFS_BtnCancel;
	public Text win_NFS_TextWarning;

	public GameObject winIO;

	public Button btnPlay;
	public Button btnPass;

	/// <summary>
	/// Shows the minimum start bet from the confirm message, coloured red while the balance is
	/// below it.
	/// </summary>
	public Text textConfirmBet;

	public GameObject cardTrump;
	public GameObject imageDeckCard;
	public GameObject card1;
	public GameObject card2;
	public GameObject card3;
	/// <summary>
	/// Hand-card components filled from card1..card3 in Start. Several handlers index 0, 1 and 2
	/// directly, so the array must keep exactly three entries.
	/// </summary>
	private CCardsObject[] cards = new CCardsObject[3];

	public GameObject PlayBoard;
	public GameObject boardTimer;

	public GameObject winYuoLose;
	public GameObject winIWinner;

	public GameObject winAzi;

	public GameObject winGameOver;

	public GameObject winSwipeCard;

	public GameObject winExitGame;

	public Text textQuestionAddMoney;
	public Text textConfirmQuestionAddMoney;
	public Text textNoMoney;
	public Text textNoMoneyForConfirm;

	public Text textBank;

	public GameObject cardDistrAnim;
	public GameObject moneyAnim;

	public GameObject winHelp;

	[Header("Окно обычной ставки")]
	public GameObject WinBetRaise;
	public GameObject BetBtnGroup;
	public GameObject BlindBetBtn;
	public Button btnRaise;
	public Text textMinBet;
	public Text textMaxBet;
	/// <summary>
	/// Holds the step-snapped raise amount. OnPressSetBet parses this text, not the slider value,
	/// when it sends the bet.
	/// </summary>
	public Text textBetSwitch;
	public Slider sliderBetSwitch;

	[Header("Окно темной ставки")]
	public GameObject btnBlindGroup;
	public GameObject btnTwoBlind;
	public GameObject WinBetBlind;
	public Text textMinBlindBet;
	public Text textMaxBlindBet;
	public Text textBlindBetSwitch;
	public Slider sliderBlindBetSwitch;

	[Header("Окно пасхода")]
	public Text textBtnTwoBlind;
	public Text textBlindCaption;

	[Header("Иконка игрока")]
	public GameObject icoPlayer;

	/// <summary>
	/// Local player's icon. Most handlers offer an event to it first and fall back to playersIco
	/// only when it declines.
	/// </summary>
	CMainPlayerIco mainIco;
	/// <summary>
	/// Icons taken from WindowFirstGameRoom in Start. Lookups stop at the first icon whose check
	/// returns true.
	/// </summary>
	CPlayerIco[] playersIco;
	CPlayBoardManager playBoard;

	[HideInInspector]
	public MySocket socketCannel;

	[HideInInspector]
	public eGameState gameState;

	[HideInInspector]
	public CCards cardsGraph;

	[HideInInspector]
	public GameRoomInfo CurrentRoomInfo;

	public AudioSource soundFail;
	public AudioSource soundAddMoneyInBank;
	public AudioSource soundWinner;

	/// <summary>
	/// Latest reply to the confirm request. callGameConfirm checks its confirmation flag right
	/// after storing it.
	/// </summary>
	private WSRPCGameConfirmResponse gameConfirmResponce;

	/// <summary>
	/// Runs before OnEnable, which writes CurrentRoomInfo.name to the screen, so the room data has
	/// to be deserialized here rather than in Start. It also locks the screen to landscape-left and
	/// keeps the device awake.
	/// </summary>
	void Awake()
	{
		CurrentRoomInfo = JsonConvert.DeserializeObject<GameRoomInfo>(PlayerPrefs.GetString("CurrentRoomData"));

		gameState = eGameState.eRoomJoin;

		Screen.autorotateToLandscapeLeft = true;
		Screen.autorotateToLandscapeRight = false;
		Screen.autorotateToPortrait = false;
		Screen.autorotateToPortraitUpsideDown = false;
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}

	/// <summary>
	/// Caches components and creates the socket last. The user id stored in PlayerPrefs as a string
	/// is converted with Convert.ToUInt64, which throws on non-numeric text.
	/// </summary>
	void Start()
	{
		winHelp.GetComponent<CWinGaidInAutorization>().Show();

		WinBetBlind.SetActive(false);
		WinBetRaise.SetActive(false);

		mainIco = icoPlayer.GetComponent<CMainPlayerIco>();
		mainIco.Init(System.Convert.ToUInt64(PlayerPrefs.GetString("userId")), PlayerPrefs.GetString("nickname"));

		//получаем список иконок для всех игроков
		GameObject[] _icoPlayers = windowFirstGameRoom.GetComponent<WindowFirstGameRoom>().GetUsersIco();

		//инициализируем массив объектов - игроков
		playersIco = new CPlayerIco[_icoPlayers.Length];
		// Builds one CPlayerIco per icon object, in the order GetUsersIco returns them.
		for (int i = 0; i < _icoPlayers.Length; i++)
		{
			playersIco[i] = _icoPlayers[i].GetComponent<CPlayerIco>();
		}

		playBoard = PlayBoard.GetComponent<CPlayBoardManager>();

		cards[0] = card1.GetComponent<CCardsObject>();
		cards[1] = card2.GetComponent<CCardsObject>();
		cards[2] = card3.GetComponent<CCardsObject>();

		cardsGraph = GetComponent<CCards>();

		// MySocket receives the first GameRoomManager found in the scene, the numeric user id and
		// the room id.
		socketCannel = new MySocket(FindObjectOfType<GameRoomManager>(), System.Convert.ToUInt64(PlayerPrefs.GetString("userId")), CurrentRoomInfo.id);

		textConfirmBet.text = "";
	}

	/// <summary>
	/// Escape acts like the exit button. Every frame the socket's connection state is passed to the
	/// IO window so it can show or clear its error.
	/// </summary>
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			OnBtnExitRoom();
		}

		winIO.GetComponent<CWinIO>().ErrorWSSIO(socketCannel.IsConnected());
	}

	/// <summary>
	/// Answers the slide-deck request with the rpc id of the stored request and the confirm value
	/// exactly as given.
	/// </summary>
	public void SlideCardDeck(byte confirm)
	{
		socketCannel.WSSlideCardDeckRequest(socketCannel.slideCardDeckRequest.rpcId, confirm);
	}

	public void SendReplic(string message)
	{
		socketCannel.SendReplic(message);
	}

	public void OnOpenWinChat()
	{
		winChat.SetActive(true);
	}

	/// <summary>
	/// The amount offered is the minimum bet minus what the player has already bet. For example, a
	/// minimum of 500 with 200 already in gives 300.
	/// </summary>
	public void OnGoAddMoney()
	{
		winAskQuestionAddMoney.SetActive(false);
		winAddMoneyForBet.GetComponent<CWinAddMoneyForBet>().Show(socketCannel.betRequest.Params.minimumBet - mainIco.GetBet());
	}

	public void OnGoAddMoneyForConfirm()
	{
		winAskConfirmAddMoney.SetActive(false);
		// Offers the recharge amount the server asked for in the last confirm message.
		winAddMoneyForConfirm.GetComponent<CWinAddMoneyForBet>().Show(socketCannel.gameConfirm.Params.needRecharge);
	}

	/// <summary>
	/// Returns the table to its pre-game look: result windows and bet controls are hidden, the
	/// state goes back to eRoomJoin, and the trump, hand cards and every icon are cleared.
	/// GameConfirm, a restart game-over and each result coroutine end here.
	/// </summary>
	public void OnContinueNewGame()
	{
		winYuoLose.SetActive(false);
		winGameOver.SetActive(false);
		winAzi.SetActive(false);
		win_NFS_Warning.SetActive(false);

		BetBtnGroup.SetActive(false);
		PlayBoard.SetActive(false);
		WinBetRaise.SetActive(false);
		btnBlindGroup.SetActive(false);
		btnTwoBlind.SetActive(false);

		gameState = eGameState.eRoomJoin;

		cardTrump.GetComponent<CCardsObject>().Clear();
		imageDeckCard.SetActive(false);

		cards[0].Clear();
		cards[1].Clear();
		cards[2].Clear();

		mainIco.ResetIcoForStartGame();

		foreach (CPlayerIco plIco in playersIco)
		{
			plIco.ResetIcoForStartGame();
		}
	}

	/// <summary>
	/// Folding reads the game id from the server's last confirm message, which also stands when the
	/// player was confirmed automatically and never answered it.
	/// </summary>
	public void OnPressPass()
	{
		// Closes the hand, every bet and blind window and the add-money prompts before the fold is
		// sent, so the screen matches a folded player.
		btnPass.gameObject.SetActive(false);

		mainIco.EndTurn();

		cards[0].Clear();
		cards[1].Clear();
		cards[2].Clear();

		BetBtnGroup.SetActive(false);
		PlayBoard.SetActive(false);
		WinBetRaise.SetActive(false);
		btnBlindGroup.SetActive(false);
		btnTwoBlind.SetActive(false);
		WinBetBlind.SetActive(false);
		winAskQuestionAddMoney.SetActive(false);
		winAskConfirmAddMoney.SetActive(false);
		winNoMoney.SetActive(false);

		socketCannel.WSAnswerBetFold(socketCannel.gameConfirm.Params.gameId, 1);
	}

	public void OnPressCancelQuestionAddMonewForConfirm()
	{
		winAskConfirmAddMoney.SetActive(false);
		winNoMoneyForConfirm.SetActive(false);
	}

	/// <summary>
	/// Opens the blind bet window with the slider running from the minimum bet to GetMaxBet and
	/// starting at the minimum. The label shows that value until the slider moves.
	/// </summary>
	public void OnPressSetBlindBet()
	{
		WinBetBlind.SetActive(true);
		btnBlindGroup.SetActive(false);
		btnTwoBlind.SetActive(false);

		sliderBlindBetSwitch.minValue = socketCannel.betRequest.Params.minimumBet;
		sliderBlindBetSwitch.maxValue = GetMaxBet();

		textMinBlindBet.text = ((uint)sliderBlindBetSwitch.minValue).ToString();
		textMaxBlindBet.text = ((uint)sliderBlindBetSwitch.maxValue).ToString();

		sliderBlindBetSwitch.value = sliderBlindBetSwitch.minValue;

		textBlindBetSwitch.text = ((uint)sliderBlindBetSwitch.value).ToString();

		sliderBlindBetSwitch.GetComponent<CBetSlider>().Initialized(System.Convert.ToUInt32(sliderBlindBetSwitch.minValue), System.Convert.ToUInt32(sliderBlindBetSwitch.maxValue), mainIco.GetBalance());
	}

	/// <summary>
	/// The bet is parsed from the label that OnChangeBlindBetSwitch keeps snapped to the step.
	/// betBlind is echoed from the request, and the stored request's rpc id ties the answer to it.
	/// </summary>
	public void OnPressSendBlindBet()
	{
		WinBetBlind.SetActive(false);

		mainIco.EndTurn();

		AnswerBetRequest abr = new AnswerBetRequest();

		abr.gameId = socketCannel.betRequest.Params.gameId;
		abr.bet = System.Convert.ToUInt32(textBlindBetSwitch.text);
		abr.betFold = 0;
		abr.betBlind = socketCannel.betRequest.Params.betBlind;

		socketCannel.WSAnswerBetRequest(new WSRPCAnswerBetRequest(socketCannel.betRequest.rpcId, abr));
	}

	public void OnNotBlindBet()
	{
		socketCannel.WSSkipBlind(callSkipBlind);
	}

	/// <summary>
	/// Hides the blind controls only when the server confirms with 1. Any other value leaves them
	/// as they are.
	/// </summary>
	void callSkipBlind(SocketIOEvent e)
	{
		WSRPCResponseSkipBlind respData = JsonConvert.DeserializeObject<WSRPCResponseSkipBlind>(e.data.ToString());

		if (respData.result.сonfirmation == 1)
		{
			btnBlindGroup.SetActive(false);
			WinBetBlind.SetActive(false);
			btnTwoBlind.SetActive(false);
		}
	}

	/// <summary>
	/// Returns to the blind choice that GameBetRequest showed: betPass 0 brings back the button
	/// group, and any other value the single button.
	/// </summary>
	public void OnCancelSetBlindBet()
	{
		WinBetBlind.SetActive(false);

		if (socketCannel.betRequest.Params.betPass == 0)
		{
			btnBlindGroup.SetActive(true);
		}
		else
		{
			btnTwoBlind.SetActive(true);
		}
	}

	/// <summary>
	/// Private rooms ask for confirmation first. Public rooms leave at once.
	/// </summary>
	public void OnBtnExitRoom()
	{
		if (CurrentRoomInfo.privacy)//если закрытая игра - выходим с окном подтверждения
		{
			winExitGame.SetActive(true);
		}
		else
		{
			OnWinExitRoomYes();
		}
	}

	public void OnWinExitRoomYes()
	{
		ExitInListRooms();
	}

	/// <summary>
	/// Saves which main-menu window to open and shows the IO window. The scene change waits for the
	/// server's answer in callBackExitRoom.
	/// </summary>
	void ExitInListRooms()
	{
		PlayerPrefs.SetString("MainMenuOpenWindow", "Rooms");

		winIO.GetComponent<CWinIO>().Show();

		socketCannel.WSExitRoom(CurrentRoomInfo.id, callBackExitRoom);
	}

	/// <summary>
	/// Closes the socket before the delayed scene load starts.
	/// </summary>
	void callBackExitRoom(SocketIOEvent e)
	{
		WSRPCResponseExitRoom respData = JsonConvert.DeserializeObject<WSRPCResponseExitRoom>(e.data.ToString());

		socketCannel.KillSocket();

		StartCoroutine(exitRoomPause());
	}

	/// <summary>
	/// Waits two seconds of scaled game time, writes the menu key again and loads MainMenu
	/// asynchronously.
	/// </summary>
	IEnumerator exitRoomPause()
	{
		yield return new WaitForSeconds(2f);

		PlayerPrefs.SetString("MainMenuOpenWindow", "Rooms");

		SceneManager.LoadSceneAsync("MainMenu");
	}

	/// <summary>
	/// Cancels leaving a private room by closing the confirmation and the IO window.
	/// </summary>
	public void OnWinExitRoomNo()
	{
		winIO.GetComponent<CWinIO>().Hide();
		winExitGame.SetActive(false);
	}

	/// <summary>
	/// Acts only when CheckSelection on the tapped card returns true. It sends that card's Act()
	/// string, then re-runs CheckSelection on all three cards. The index must be 0 to 2.
	/// </summary>
	public void OnSwitchCard(int index)
	{
		if (cards[index].CheckSelection())
		{
			string action = cards[index].Act();

			socketCannel.WSAnswerUserActRequest(action);

			gameState = eGameState.eActRequestOn;

			cards[0].CheckSelection();
			cards[1].CheckSelection();
			cards[2].CheckSelection();

			mainIco.EndTurn();
		}
	}

	/// <summary>
	/// Only vibrates and sends the request here. The buttons change in callGameConfirm once the
	/// reply arrives.
	/// </summary>
	public void OnPressConfirm()
	{
		Handheld.Vibrate();

		socketCannel.WSAnswerGameConfirm(callGameConfirm);
	}

	/// <summary>
	/// A confirmation of 1 disables Play and shows Pass. Any other value leaves the buttons
	/// unchanged.
	/// </summary>
	void callGameConfirm(SocketIOEvent e)
	{
		gameConfirmResponce = JsonConvert.DeserializeObject<WSRPCGameConfirmResponse>(e.data.ToString());

		if (gameConfirmResponce.Result.confirmation == 1u)
		{
			btnPlay.interactable = false;
			btnPass.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Closes the confirm phase. It is the board timer's callback and is also called directly when
	/// the start arrives with no time left.
	/// </summary>
	void EndTimerConfirm()
	{
		boardTimer.SetActive(false);
		btnPlay.interactable = false;
	}

	public void OnCancelSetBet()
	{
		WinBetRaise.SetActive(false);
		BetBtnGroup.SetActive(true);
	}

	/// <summary>
	/// Sends the raise from the snapped label text, echoing the request's betBlind and rpc id.
	/// </summary>
	public void OnPressSetBet()
	{
		WinBetRaise.SetActive(false);

		mainIco.EndTurn();

		AnswerBetRequest abr = new AnswerBetRequest();

		abr.gameId = socketCannel.betRequest.Params.gameId;
		abr.bet = System.Convert.ToUInt32(textBetSwitch.text);
		abr.betFold = 0;
		abr.betBlind = socketCannel.betRequest.Params.betBlind;

		socketCannel.WSAnswerBetRequest(new WSRPCAnswerBetRequest(socketCannel.betRequest.rpcId, abr));
	}

	/// <summary>
	/// Snaps the slider value up to the next whole step above the minimum. For example, min 110,
	/// step 10 and value 123 give 110 + ceil(1.3)·10 = 130. The maximum is recomputed on every move
	/// from the current balance, and the snapped value is capped at it. Only the label changes; the
	/// slider value itself is not moved.
	/// </summary>
	public void OnChangeBetSwitch()
	{
		float min = sliderBetSwitch.minValue;
		float step = socketCannel.betRequest.Params.betStep;

		float val = min + Mathf.Ceil((sliderBetSwitch.value - min) / step) * step;

		sliderBetSwitch.maxValue = GetMaxBet();
		textMaxBet.text = ((uint)sliderBetSwitch.maxValue).ToString();

		if (val > sliderBetSwitch.maxValue)
		{
			val = sliderBetSwitch.maxValue;
		}

		textBetSwitch.text = ((uint)val).ToString();
	}

	/// <summary>
	/// Same snapping as OnChangeBetSwitch, but the base is the blind slider's minimum, which is the
	/// plain minimum bet rather than minimum plus one step.
	/// </summary>
	public void OnChangeBlindBetSwitch()
	{
		float min = sliderBlindBetSwitch.minValue;
		float step = socketCannel.betRequest.Params.betStep;

		float val = min + Mathf.Ceil((sliderBlindBetSwitch.value - min) / step) * step;

		sliderBlindBetSwitch.maxValue = GetMaxBet();
		textMaxBlindBet.text = ((uint)sliderBlindBetSwitch.maxValue).ToString();

		if (val > sliderBlindBetSwitch.maxValue)
		{
			val = sliderBlindBetSwitch.maxValue;
		}

		textBlindBetSwitch.text = ((uint)val).ToString();
	}

	/// <summary>
	/// A raise must be at least one step above the call, so the slider starts at minimumBet +
	/// betStep. For example, 100 + 50 starts it at 150.
	/// </summary>
	public void OnPressBetRaise()
	{
		BetBtnGroup.SetActive(false);
		WinBetRaise.SetActive(true);

		BlindBetBtn.SetActive(true);

		sliderBetSwitch.minValue = socketCannel.betRequest.Params.minimumBet + socketCannel.betRequest.Params.betStep;
		sliderBetSwitch.maxValue = GetMaxBet();

		textMinBet.text = ((uint)sliderBetSwitch.minValue).ToString();
		textMaxBet.text = ((uint)sliderBetSwitch.maxValue).ToString();

		sliderBetSwitch.value = sliderBetSwitch.minValue;

		textBetSwitch.text = ((uint)sliderBetSwitch.value).ToString();

		sliderBetSwitch.GetComponent<CBetSlider>().Initialized(System.Convert.ToUInt32(sliderBetSwitch.minValue), System.Convert.ToUInt32(sliderBetSwitch.maxValue), mainIco.GetBalance());
	}

	/// <summary>
	/// The money left beyond the minimum is rounded up to a whole step, added back to the minimum,
	/// then capped at the server's maximumBet. Example: balance 1030, already bet 200, minimum 300,
	/// step 50 gives 930, then ceil(18.6) = 19 steps = 950, then 1250, or maximumBet if that is
	/// lower.
	/// </summary>
	uint GetMaxBet()
	{
		uint balance = mainIco.GetBalance();

		int recentBet = (int)mainIco.GetBet();
		int minimumBet = (int)socketCannel.betRequest.Params.minimumBet;

		int betStep = (int)socketCannel.betRequest.Params.betStep;

		int allMoneyBank = (int)balance + recentBet - minimumBet;

		allMoneyBank = (int)Mathf.Ceil((float)allMoneyBank / betStep) * betStep;

		uint maxBet = (uint)(allMoneyBank + minimumBet);

		maxBet = (uint)Mathf.Min(socketCannel.betRequest.Params.maximumBet, maxBet);

		return maxBet;
	}

	/// <summary>
	/// A call bets exactly the current minimum with no blind and no fold flag, then hides the bet
	/// buttons.
	/// </summary>
	public void OnPressBetCall()
	{
		mainIco.EndTurn();

		AnswerBetRequest abr = new AnswerBetRequest();

		abr.gameId = socketCannel.betRequest.Params.gameId;
		abr.bet = socketCannel.betRequest.Params.minimumBet; //ставка текущая
		abr.betFold = 0;
		abr.betBlind = 0;

		socketCannel.WSAnswerBetRequest(new WSRPCAnswerBetRequest(socketCannel.betRequest.rpcId, abr));

		BetBtnGroup.SetActive(false);
	}

	/// <summary>
	/// Folds through the bet answer with bet 0 and betFold 1, clearing the hand before sending.
	/// </summary>
	public void OnPressBetPass()
	{
		mainIco.EndTurn();

		cards[0].Clear();
		cards[1].Clear();
		cards[2].Clear();

		AnswerBetRequest abr = new AnswerBetRequest();

		abr.gameId = socketCannel.betRequest.Params.gameId;
		abr.bet = 0;
		abr.betFold = 1;
		abr.betBlind = 0;

		socketCannel.WSAnswerBetRequest(new WSRPCAnswerBetRequest(socketCannel.betRequest.rpcId, abr));

		BetBtnGroup.SetActive(false);
	}

	/// <summary>
	/// After one frame, feeds a hard-coded bet_request message into the socket's TestResponse, as
	/// if the server had sent it.
	/// </summary>
	IEnumerator TestCoroutine()
	{
		yield return null;

		string message = "{\"jsonrpc\":2,\"method\":\"bet_request\",\"params\":{\"gameId\":100,\"minimumBet\": 99,\"betBlind\":0,\"timestamp\":1111,\"timeout\": 2222}, \"id\": 3333}";
		socketCannel.TestResponse(message);
	}

	/// <summary>
	/// Tries to deserialize a fixed game_log sample and writes any exception message to the log.
	/// The parsed result is not kept.
	/// </summary>
	void TestGameLog()
	{
		string testGameLog9 = "{\"jsonrpc\":2,\"method\":\"game_log\",\"params\":{\"GameRoomId\":\"75\",\"GameId\":1464,\"StartedAt\":1548927129,\"StartBank\":0,\"DeckSlided\":1,\"Trump\":\"KS\",\"Bank\":3200,\"HasAzi\":0,\"Players\":[{\"UserId\":83,\"Seat\":1,\"TotalBet\":1000,\"WonRoundCount\":0,\"Status\":1,\"HasBlind\":0,\"IsActive\":1,\"TimerValue\":45,\"TimerStartedAt\":1548927149549,\"betVar\":2,\"IsDealer\":1},{\"UserId\":37,\"Seat\":2,\"TotalBet\":1000,\"WonRoundCount\":1,\"Status\":1,\"HasBlind\":2,\"IsActive\":0,\"TimerValue\":null,\"TimerStartedAt\":null,\"betVar\":1,\"IsDealer\":0},{\"UserId\":48,\"Seat\":4,\"TotalBet\":1000,\"WonRoundCount\":0,\"Status\":1,\"HasBlind\":0,\"IsActive\":0,\"TimerValue\":null,\"TimerStartedAt\":null,\"betVar\":1,\"IsDealer\":0}],\"Deck\":[],\"GameState\":7,\"round1WinnerId\":37,\"round2WinnerId\":null,\"round3WinnerId\":null},\"id\":1548927160365}";

		try
		{
			JsonConvert.DeserializeObject<WSRPCDataGameLog>(testGameLog9);
		}
		catch (System.Exception e)
		{
			Debug.Log("Error DeserializeObject<WSRPCDataGameLog>: " + e.Message);
		}
	}

	/// <summary>
	/// The MySocket events are static and outlive this component, so OnDisable must remove exactly
	/// this same set of handlers.
	/// </summary>
	void OnEnable()
	{
		textGameRoomName.text = CurrentRoomInfo.name;

		MySocket.GameConfirm += GameConfirm;
		MySocket.GameUpdate += GameUpdate;
		MySocket.GameStart += GameStart;
		MySocket.GameBetRequest += GameBetRequest;
		MySocket.GameBet += GameBet;
		MySocket.GameTrumpDeclare += GameTrumpDeclare;
		MySocket.GameCardDistribution += GameCardDistribution;
		MySocket.GameUserActRequest += GameUserActRequest;
		MySocket.GameUserAct += GameUserAct;
		MySocket.GameSlideCardDeckRequest += GameSlideCardDeckRequest;
		MySocket.GameSlideCardDeck += GameSlideCardDeck;
		MySocket.GameRound += GameRound;
		MySocket.GameOver += GameOver;
		MySocket.GameRoomKick += GameRoomKick;
		MySocket.GameUserTurn += GameUserTurn;
		MySocket.GameSetDealer += GameSetDealer;
		MySocket.BlindBetTimeOut += BlindBetTimeOut;
		MySocket.GameBalance += GameBalance;
		MySocket.GameChatMessage += ChatMessage;
		MySocket.GameLog += GameLog;
	}

	void OnDisable()
	{
		MySocket.GameConfirm -= GameConfirm;
		MySocket.GameUpdate -= GameUpdate;
		MySocket.GameStart -= GameStart;
		MySocket.GameBetRequest -= GameBetRequest;
		MySocket.GameBet -= GameBet;
		MySocket.GameTrumpDeclare -= GameTrumpDeclare;
		MySocket.GameCardDistribution -= GameCardDistribution;
		MySocket.GameUserActRequest -= GameUserActRequest;
		MySocket.GameUserAct -= GameUserAct;
		MySocket.GameSlideCardDeckRequest -= GameSlideCardDeckRequest;
		MySocket.GameSlideCardDeck -= GameSlideCardDeck;
		MySocket.GameRound -= GameRound;
		MySocket.GameOver -= GameOver;
		MySocket.GameRoomKick -= GameRoomKick;
		MySocket.GameUserTurn -= GameUserTurn;
		MySocket.GameSetDealer -= GameSetDealer;
		MySocket.BlindBetTimeOut -= BlindBetTimeOut;
		MySocket.GameBalance -= GameBalance;
		MySocket.GameChatMessage -= ChatMessage;
		MySocket.GameLog -= GameLog;
	}

	/// <summary>
	/// Rebuilds the table from a server snapshot. The trump and bank are restored when present, and
	/// the board is cleared before cards are added back. A non-null EndedAt means the game has
	/// finished. Otherwise the deck cards go on the board and each icon is matched against the
	/// player list, with the socket's deltaTime passed in for timer positions.
	/// </summary>
	void GameLog(WSRPCDataGameLog gl)
	{
		DataGameLog dgl = gl.Params;

		if (dgl.Trump != null)
		{
			cardTrump.GetComponent<CCardsObject>().SetCard(dgl.Trump, true);
			imageDeckCard.gameObject.SetActive(true);
		}

		if (dgl.Bank != null)
		{
			textBank.text = dgl.Bank.ToString();
		}

		PlayBoard.GetComponent<CPlayBoardManager>().ClearBoard();

		//Если уровень Azi
		if (dgl.EndedAt != null)
		{
			// A HasAzi other than zero decides the outcome alone. Winner highlighting and the
			// game-over reset run when HasAzi is absent or zero.
			if (dgl.HasAzi != null && System.Convert.ToByte(dgl.HasAzi) != 0)
			{
				StartCoroutine(ShowWinAzi());
			}
			else
			{
				if (dgl.UserWinnerId != null)
				{
					// Highlights only the first icon whose IsWinner accepts this id.
					ulong winnerId = System.Convert.ToUInt64(dgl.UserWinnerId);

					foreach (CPlayerIco sm in playersIco)
					{
						if (sm.IsWinner(winnerId))
						{
							break;
						}
					}
				}

				StartCoroutine(ShowWinGameOver());
			}
		}
		else
		{
			//на столе
			if (dgl.Deck != null)
			{
				foreach (string card in dgl.Deck)
				{
					PlayBoard.GetComponent<CPlayBoardManager>().AddCard(card);
				}
			}

			//игроки за столом
			foreach (CPlayerIco sm in playersIco)
			{
				// For each icon, scans the players until one IsGameLog call returns true.
				foreach (DataPlayersLog dpl in dgl.Players)
				{
					if (sm.IsGameLog(dpl, socketCannel.deltaTime))
					{
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// The local icon gets the first chance at the message, then the first other icon that claims
	/// it.
	/// </summary>
	private void ChatMessage(WSRPCDataChatMessage m)
	{
		if (!mainIco.IsMyChatReplica(m.Params))
		{
			foreach (CPlayerIco sm in playersIco)
			{
				if (sm.IsMyChatReplica(m.Params))
				{
					break;
				}
			}
		}
	}

	private void GameBalance(WSRPCDataGameBalance gb)
	{
		SetBalance(gb.Result.balance, gb.Result.timestamp);
	}

	/// <summary>
	/// Timestamp of the newest balance applied. It starts at 0, so the first update with a
	/// timestamp above 0 is accepted.
	/// </summary>
	private ulong recentTimeBalance = 0;

	/// <summary>
	/// Drops duplicate and out-of-order updates. After timestamp 500, updates stamped 500 or 480
	/// are ignored. Once a confirm message exists, the confirm-bet text turns red while the balance
	/// is below its minimum start bet.
	/// </summary>
	public void SetBalance(uint balance, ulong timestamp)
	{
		if (timestamp <= recentTimeBalance)
		{
			return;
		}
		recentTimeBalance = timestamp;

		mainIco.SetBalance(balance);

		if (socketCannel.gameConfirm != null)
		{
			if (balance < socketCannel.gameConfirm.Params.minimumStartBet)
			{
				textConfirmBet.color = new Color32(220, 69, 69, 255);
			}
			else
			{
				textConfirmBet.color = new Color32(255, 255, 255, 255);
			}
		}
	}

	void BlindBetTimeOut()
	{
		btnBlindGroup.SetActive(false);
		btnTwoBlind.SetActive(false);
		WinBetBlind.SetActive(false);
	}

	/// <summary>
	/// A dealer announcement ends the confirm phase. It hides the blind and Play controls, shows
	/// the deck and the bank, plays the bank sound, and marks the dealer on the local icon or on
	/// the first other icon that claims the id.
	/// </summary>
	void GameSetDealer(WSRPCSetDealer sd)
	{
		EndTimerConfirm();

		btnBlindGroup.SetActive(false);
		btnTwoBlind.SetActive(false);
		WinBetBlind.SetActive(false);
		btnPlay.gameObject.SetActive(false);

		imageDeckCard.gameObject.SetActive(true);

		textBank.text = sd.Params.bank.ToString();

		soundAddMoneyInBank.Play();

		if (!mainIco.IsDealer(sd.Params.dealerId))
		{
			foreach (CPlayerIco sm in playersIco)
			{
				if (sm.IsDealer(sd.Params.dealerId))
				{
					break;
				}
			}
		}
	}

	void GameUserTurn(WSRPCUserTurn ut)
	{
		UserTurn(ut.Params);
	}

	/// <summary>
	/// Stops every turn timer first, so that only one icon runs a turn. The remaining seconds are
	/// computed once and handed to the first icon whose StartTurn accepts the turn, together with
	/// callEndTurn.
	/// </summary>
	void UserTurn(UserTurnParams ut)
	{
		mainIco.EndTurn();
		foreach (CPlayerIco sm in playersIco)
		{
			sm.EndTurn();
		}

		float timeCurLogAni = GetTimeToEndTimer(ut.timestamp, ut.timeout);

		if (!mainIco.StartTurn(ut, timeCurLogAni, callEndTurn))
		{
			foreach (CPlayerIco sm in playersIco)
			{
				if (sm.StartTurn(ut, timeCurLogAni, callEndTurn))
				{
					break;
				}
			}
		}
	}

	/// <summary>
	/// Runs when a started turn ends. It hides all bet and blind controls and re-runs the selection
	/// check on the three hand cards.
	/// </summary>
	void callEndTurn()
	{
		btnBlindGroup.SetActive(false);
		WinBetBlind.SetActive(false);
		btnTwoBlind.SetActive(false);
		BetBtnGroup.SetActive(false);
		WinBetRaise.SetActive(false);

		cards[0].CheckSelection();
		cards[1].CheckSelection();
		cards[2].CheckSelection();
	}

	/// <summary>
	/// Acts only when the kicked user is this user, going straight to the rooms window of the main
	/// menu. Kicks of other users are ignored.
	/// </summary>
	void GameRoomKick(WSRPCGameRoomKick grk)
	{
		if (grk.Params.userID == System.Convert.ToUInt64(PlayerPrefs.GetString("userId")))
		{
			PlayerPrefs.SetString("MainMenuOpenWindow", "Rooms");

			winIO.GetComponent<CWinIO>().Show();

			SceneManager.LoadSceneAsync("MainMenu");

			return;
		}
	}

	/// <summary>
	/// A nonzero restart only resets the table. Otherwise the result is shown, and each branch ends
	/// in OnContinueNewGame after its delay.
	/// </summary>
	void GameOver(WSRPCGameOver go)
	{
		if (go.Params.restart != 0)
		{
			OnContinueNewGame();
			return;
		}

		gameState = eGameState.eGameOver;

		btnPass.gameObject.SetActive(false);
		winAskQuestionAddMoney.SetActive(false);
		winAddMoneyForBet.SetActive(false);
		winAskConfirmAddMoney.SetActive(false);
		win_NFS_Warning.SetActive(false);

		mainIco.EndTurn();

		foreach (CPlayerIco sm in playersIco)
		{
			sm.EndTurn();
		}

		//если игрок не был в игре
		ulong myId = System.Convert.ToUInt64(PlayerPrefs.GetString("userId"));

		// A user id found in none of the nine player slots means this client watched without
		// playing. It blanks the bank, animates money toward the winner's icon and resets one
		// frame later.
		if (myId != go.Params.userPlayer1.id &&
				myId != go.Params.userPlayer2.id &&
				myId != go.Params.userPlayer3.id &&
				myId != go.Params.userPlayer4.id &&
				myId != go.Params.userPlayer5.id &&
				myId != go.Params.userPlayer6.id &&
				myId != go.Params.userPlayer7.id &&
				myId != go.Params.userPlayer8.id &&
				myId != go.Params.userPlayer9.id)
		{
			textBank.text = "-------";

			foreach (CPlayerIco sm in playersIco)
			{
				if (sm.IsWinner(System.Convert.ToUInt64(go.Params.userWinnerId)))
				{
					moneyAnim.GetComponent<CMoneyAnim>().StartAnimation(sm.gameObject.transform);
					break;
				}
			}

			StartCoroutine(ShowWinGameOver());
		}
		else
		{
			// A hasAZI of 1 shows the azi window for three seconds instead of a winner or loser.
			if (go.Params.hasAZI != null && System.Convert.ToInt32(go.Params.hasAZI) == 1)
			{
				StartCoroutine(ShowWinAzi());
			}
			else
			{
				textBank.text = "-------";

				// A local win vibrates, plays the winner sound, shows the winner window for five
				// seconds and sends the money animation to the local icon.
				if (mainIco.IsWinner(System.Convert.ToUInt64(go.Params.userWinnerId)))
				{
					Handheld.Vibrate();
					soundWinner.Play();
					winIWinner.SetActive(true);

					StartCoroutine(ShowWinner());

					moneyAnim.GetComponent<CMoneyAnim>().StartAnimation(mainIco.gameObject.transform);
				}
				else
				{
					Handheld.Vibrate();
					soundFail.Play();

					foreach (CPlayerIco sm in playersIco)
					{
						if (sm.IsWinner(System.Convert.ToUInt64(go.Params.userWinnerId)))
						{
							StartCoroutine(ShowResultYuoLose());
							moneyAnim.GetComponent<CMoneyAnim>().StartAnimation(sm.gameObject.transform);
							break;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Waits one frame, then resets the table.
	/// </summary>
	IEnumerator ShowWinGameOver()
	{
		yield return null;

		OnContinueNewGame();
	}

	/// <summary>
	/// Waits one frame, then resets the table.
	/// </summary>
	IEnumerator ShowResultYuoLose()
	{
		yield return null;

		OnContinueNewGame();
	}

	/// <summary>
	/// Shows the azi window for three seconds of scaled time, then resets.
	/// </summary>
	IEnumerator ShowWinAzi()
	{
		winAzi.SetActive(true);

		yield return new WaitForSeconds(3.0f);

		winAzi.SetActive(false);

		OnContinueNewGame();
	}

	/// <summary>
	/// Keeps the winner window up for five seconds, then hides it and resets.
	/// </summary>
	IEnumerator ShowWinner()
	{
		yield return new WaitForSeconds(5f);

		winIWinner.SetActive(false);

		OnContinueNewGame();
	}

	/// <summary>
	/// Clears the board, then passes the round's user id to the local icon or to the first other
	/// icon that accepts it.
	/// </summary>
	void GameRound(WSRPCGameRound gr)
	{
		playBoard.ClearBoard();

		if (!mainIco.IsCoupleCards(gr.Params.userID))
		{
			foreach (CPlayerIco sm in playersIco)
			{
				if (sm.IsCoupleCards(gr.Params.userID))
				{
					break;
				}
			}
		}
	}

	void GameSlideCardDeck(WSRPCSlideCardDeck scdr)
	{
		winSwipeCard.SetActive(false);
	}

	void GameSlideCardDeckRequest(WSRPCSlideCardDeckRequest scdr)
	{
		winSwipeCard.GetComponent<CWinSwipeUp>().Show();
	}

	/// <summary>
	/// Each hand card receives the request parameters so that it can start its own selection
	/// animation.
	/// </summary>
	void GameUserActRequest(WSRPCUserActRequest uarec)
	{
		gameState = eGameState.eActRequestOff;

		cards[0].StartSelectAnimation(uarec.Params);
		cards[1].StartSelectAnimation(uarec.Params);
		cards[2].StartSelectAnimation(uarec.Params);
	}

	/// <summary>
	/// A played card ends every turn timer and is added to the board.
	/// </summary>
	void GameUserAct(WSRPCUserAct ua)
	{
		mainIco.EndTurn();

		foreach (CPlayerIco sm in playersIco)
		{
			sm.EndTurn();
		}

		PlayBoard.GetComponent<CPlayBoardManager>().AddCard(ua.Params.card);
	}

	/// <summary>
	/// Starts the confirm timer with the time still left. If none is left, the confirm phase is
	/// closed immediately.
	/// </summary>
	void GameStart(WSRPCGameStart gs)
	{
		gameState = eGameState.eGameStart;

		imageDeckCard.gameObject.SetActive(true);

		float timeout = GetTimeToEndTimer(gs.Params.timestamp, gs.Params.timeout);

		if (timeout > 0)
		{
			boardTimer.GetComponent<CBoardTimer>().StartTimer(timeout, EndTimerConfirm);
		}
		else
		{
			//такая ситуация быть не должна, но на всякий я так подстраховался
			EndTimerConfirm();
		}
	}

	/// <summary>
	/// needRecharge above 0 shows the warning with the amount and chip wording, unless the purchase
	/// window is already open. In that case the warning is hidden. Raise is disabled when minimum
	/// plus step minus the amount already bet exceeds the balance. For example, 300 + 50 − 100 =
	/// 250 against a balance of 200 disables it and closes both bet windows.
	/// </summary>
	public void GameBetRequest(WSRPCBetRequest betRequest)
	{
		gameState = eGameState.eGameBet;

		btnPlay.gameObject.SetActive(false);

		if (betRequest.Params.needRecharge > 0)
		{
			if (!win_NFS_Purchase.activeSelf)
			{
				win_NFS_TextWarning.text = Clocalization.GetLocalizationText(241) + betRequest.Params.needRecharge.ToString() + " " + Clocalization.GetDeclensionType((int)betRequest.Params.needRecharge, Clocalization.eDeclensionTextType.e_Decl_Chips);
				win_NFS_Warning.SetActive(true);
			}
			else
			{
				win_NFS_Warning.SetActive(false);
			}
		}

		//темный бет
		if (betRequest.Params.betBlind == 0)
		{
			BetBtnGroup.SetActive(true);

			if (socketCannel.betRequest.Params.minimumBet + socketCannel.betRequest.Params.betStep - mainIco.GetBet() > mainIco.GetBalance())
			{
				btnRaise.interactable = false;

				WinBetRaise.SetActive(false);
				WinBetBlind.SetActive(false);
			}
			else
			{
				btnRaise.interactable = true;
			}
		}
		else
		{
			WinBetBlind.SetActive(false);

			switch (betRequest.Params.betPass)
			{
				case 0:			//Сначала "Проверить" и "Пасовать"
					btnBlindGroup.SetActive(true);
					btnTwoBlind.SetActive(false);
					break;
				case 1:			//Только "Пасовать"
					btnBlindGroup.SetActive(false);
					btnTwoBlind.SetActive(true);
					textBtnTwoBlind.text = Clocalization.GetLocalizationText(239);
					textBlindCaption.text = textBtnTwoBlind.text;
					break;
				default:			//Только "Проверить"
					btnBlindGroup.SetActive(false);
					btnTwoBlind.SetActive(true);
					textBtnTwoBlind.text = Clocalization.GetLocalizationText(240);
					textBlindCaption.text = textBtnTwoBlind.text;
					break;
			}
		}
	}

	/// <summary>
	/// The bet is checked against the local icon first. For the local player only a fold (betFold
	/// 1) changes the screen, hiding Pass and clearing the hand. Otherwise the first icon that
	/// accepts the bet handles it. The bank text and sound update only when the message carries a
	/// bank.
	/// </summary>
	public void GameBet(WSRPCAnswerBet bet)
	{
		gameState = eGameState.eGameBet;

		btnPlay.gameObject.SetActive(false);

		if (mainIco.IsBet(bet))
		{
			if (bet.Params.betFold == 1)
			{
				btnPass.gameObject.SetActive(false);
				mainIco.EndTurn();
				cards[0].Clear();
				cards[1].Clear();
				cards[2].Clear();
			}
		}
		else
		{
			foreach (CPlayerIco sm in playersIco)
			{
				if (sm.IsBet(bet.Params))
				{
					break;
				}
			}
		}

		if (bet.Params.bank != null)
		{
			soundAddMoneyInBank.Play();
			textBank.text = bet.Params.bank.ToString();
		}
	}

	public void GameTrumpDeclare(WSRPCTrumpDeclare trump)
	{
		cardTrump.GetComponent<CCardsObject>().SetCard(trump.Params.trump, true);
	}

	/// <summary>
	/// The animation reports back through EndCardDistrAnim with a player count.
	/// </summary>
	public void GameCardDistribution(WSRPCardDistribution cd)
	{
		cardDistrAnim.SetActive(true);

		cardDistrAnim.GetComponent<CCardDistrAnim>().StartAnimation(playersIco, cd, EndCardDistrAnim);
	}

	#region Actions
	/// <summary>
	/// Only a count of 9 hides the deck image and switches the trump to its suit display.
	/// </summary>
	public void EndCardDistrAnim(uint playerCount)
	{
		if (playerCount == 9)
		{
			imageDeckCard.SetActive(false);
			cardTrump.GetComponent<CCardsObject>().SetCardSuit();
		}
	}

	/// <summary>
	/// Resets the table first, then shows the required start bet. The button pair depends on
	/// autoconfirm only after a game that ended with hasAZI 1: autoconfirm 1 shows Pass, and any
	/// other value shows Play. Every other case shows Play.
	/// </summary>
	private void GameConfirm()
	{
		btnPlay.interactable = true;

		OnContinueNewGame();

		textConfirmBet.text = GameManager.GetFormatBalance((uint)socketCannel.gameConfirm.Params.minimumStartBet, ' ');

		if (mainIco.GetBalance() < socketCannel.gameConfirm.Params.minimumStartBet)
		{
			textConfirmBet.color = new Color32(220, 69, 69, 255);
		}
		else
		{
			textConfirmBet.color = new Color32(255, 255, 255, 255);

			winAskConfirmAddMoney.SetActive(false);
		}

		bool _autoConfirm = false;

		if (socketCannel.gameOver != null && socketCannel.gameOver.Params.hasAZI != null)
		{
			if (System.Convert.ToInt32(socketCannel.gameOver.Params.hasAZI) == 1)
			{
				_autoConfirm = true;
			}
		}

		if (_autoConfirm)
		{
			if (socketCannel.gameConfirm.Params.autoconfirm == 1)
			{
				btnPlay.gameObject.SetActive(false);
				btnPass.gameObject.SetActive(true);
			}
			else
			{
				btnPlay.gameObject.SetActive(true);
				btnPass.gameObject.SetActive(false);
			}
		}
		else
		{
			btnPass.gameObject.SetActive(false);
			btnPlay.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Replaces the room data with the server's copy and has the first-room window refill its
	/// player icons.
	/// </summary>
	private void GameUpdate(WSRPCUpdateResponse updateData)
	{
		CurrentRoomInfo = updateData.Params.gameRoom;

		windowFirstGameRoom.GetComponent<WindowFirstGameRoom>().ReFillPlayerIco();
	}
	#endregion

	#region NoForceStart
	/// <summary>
	/// Before a game, in eRoomJoin, the purchase window offers Cancel. At any other phase it offers
	/// Pass, which folds through On_NFS_PressPassPurchase.
	/// </summary>
	public void On_NFS_PressContinueForPurchase()
	{
		winNoMoney.SetActive(false);
		win_NFS_Warning.SetActive(false);
		win_NFS_Purchase.SetActive(true);

		if (gameState == eGameState.eRoomJoin)
		{
			win_NFS_BtnPass.gameObject.SetActive(false);
			win_NFS_BtnCancel.gameObject.SetActive(true);
		}
		else
		{
			win_NFS_BtnPass.gameObject.SetActive(true);
			win_NFS_BtnCancel.gameObject.SetActive(false);
		}
	}

	public void On_NFS_PressNoContinueForPurchase()
	{
		win_NFS_Warning.SetActive(false);
	}

	public void On_NFS_PressCancelPurchase()
	{
		win_NFS_Purchase.SetActive(false);
	}

	/// <summary>
	/// Closes the purchase window and folds through OnPressPass.
	/// </summary>
	public void On_NFS_PressPassPurchase()
	{
		win_NFS_Purchase.SetActive(false);

		OnPressPass();
	}

	#endregion

	/// <summary>
	/// timestamp is milliseconds since the Unix epoch. The socket's deltaTime is added to the
	/// elapsed time, and the remainder is clamped to between 0 and allTime. With allTime 30: 12.5 s
	/// elapsed leaves 17.5, 40 s elapsed leaves 0, and a negative elapsed time gives 30.
	/// </summary>
	private float GetTimeToEndTimer(ulong timestamp, uint allTime)
	{
		double timePassed = (System.DateTime.UtcNow - new System.DateTime(1970, 1, 1, 0, 0, 0, 0, System.DateTimeKind.Utc).AddMilliseconds(timestamp) + socketCannel.deltaTime).TotalSeconds;
		float timeToEnd = allTime - (float)timePassed;

		return Mathf.Clamp(timeToEnd, 0f, allTime);
	}


	UserReport CurrentUserReport = new UserReport();
}
