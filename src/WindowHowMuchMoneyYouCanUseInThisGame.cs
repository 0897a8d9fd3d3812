using System;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Отображает окно пополнения баланса
/// </summary>
public class WindowHowMuchMoneyYouCanUseInThisGame : MonoBehaviour {
	
	
	
	/// <summary>
	/// Сумма выбранного пополнения
	/// </summary>
	public Text		sliderText;
	/// <summary>
	/// Минимальная исходная сумма для входа в игровую комнату
	/// </summary>
	public Text		TextMinPrice;
	/// <summary>
	/// Минимальная сумма пополнения
	/// </summary>
	public Text		TextMinPriceInSlider;
	/// <summary>
	/// Рекомендуемая сумма пополнения
	/// </summary>
	public Text		TextRecomenndedPrice;
	/// <summary>
	/// Ссылка на компонент слайдера
	/// </summary>
	public Slider	sliderMoneyYouCanUse;
	public Button	btnExport;
	public Button	btnCancel;
	/// <summary>
	/// Ошибка о невозможности пополнить баланс
	/// </summary>
	public GameObject	winErrorAddMoney;

	GameRoomManager		gameRoomManager;


	void Awake() {
		gameRoomManager = FindObjectOfType<GameRoomManager> ();

	}

	void Start () {
		sliderMoneyYouCanUse.value = sliderMoneyYouCanUse.minValue;
	}

	void Update () {
		if (Input.GetKeyDown (KeyCode.Escape) && (btnCancel.interactable == true)) {
			OnClickCancel ();
		}
		// Checked every frame, so the export button hides while the socket is disconnected and
		// reappears when it reconnects.
		btnExport.gameObject.SetActive(gameRoomManager.socketCannel.IsConnected ());
	}

	/// <summary>
	/// Response to WSCharge. The controls locked in OnClickExportPlay are unlocked first, whatever
	/// the outcome. The window closes only when there is no error and statusCode is 0. Anything
	/// else shows the error window and leaves this window open for another try.
	/// </summary>
	void callCharge(SocketIO.SocketIOEvent e) {
		btnExport.interactable		= true;
		btnCancel.interactable		= true;
		sliderMoneyYouCanUse.interactable	= true;

		NORROREL.WSRPCResponseCharge result =  Newtonsoft.Json.JsonConvert.DeserializeObject<NORROREL.WSRPCResponseCharge> (e.data.ToString());

		if (result.Error != null) {
			winErrorAddMoney.SetActive(true);
		} else {
			if (result.result.statusCode == 0) {
				this.gameObject.SetActive(false);
			} else {
				winErrorAddMoney.SetActive(true);
			}
		}
	}


	/// <summary>
	/// Вызывается при изменении ползунка, изменяет кратное значение пополнения (до значения, не превышающего 2 своих размера)
	/// </summary>
	public void OnEndChangeSlider () {
		// Runs when the handle is released. At the top end the range doubles, for example 1000 to
		// 2000, so the player can raise it step by step. Back at the minimum, the range shrinks to
		// bank_rec if it has grown past it.
		if (sliderMoneyYouCanUse.value == sliderMoneyYouCanUse.minValue) {
			if (sliderMoneyYouCanUse.maxValue > gameRoomManager.CurrentRoomInfo.roomTypeInfo.bank_rec) {
				sliderMoneyYouCanUse.maxValue = gameRoomManager.CurrentRoomInfo.roomTypeInfo.bank_rec;
			}
		} else if (sliderMoneyYouCanUse.value == sliderMoneyYouCanUse.maxValue)
			sliderMoneyYouCanUse.maxValue = sliderMoneyYouCanUse.maxValue * 2;
	}

	void OnEnable() {
		btnExport.gameObject.SetActive (true);
		btnCancel.gameObject.SetActive (true);
		sliderMoneyYouCanUse.interactable	= true;
		btnExport.interactable		= true;
		btnCancel.interactable		= true;

		sliderMoneyYouCanUse.minValue = gameRoomManager.CurrentRoomInfo.roomTypeInfo.bank_min;
		sliderMoneyYouCanUse.maxValue = gameRoomManager.CurrentRoomInfo.roomTypeInfo.bank_rec;

		sliderMoneyYouCanUse.value = sliderMoneyYouCanUse.minValue;
		TextMinPriceInSlider.text = sliderMoneyYouCanUse.value.ToString();
		TextMinPrice.text = gameRoomManager.CurrentRoomInfo.roomTypeInfo.bank_min.ToString();
		TextRecomenndedPrice.text = gameRoomManager.CurrentRoomInfo.roomTypeInfo.bank_rec.ToString();
		sliderText.text = sliderMoneyYouCanUse.value.ToString();
	}
	/// <summary>
	/// Обработка изменения значения слайдера
	/// </summary>
	public void ChangeSlider () {
		uint minAmount = gameRoomManager.CurrentRoomInfo.roomTypeInfo.min_bid;
		// Rounds the amount above the minimum down to whole min_bid steps. For example, with
		// minimum 100, min_bid 30 and slider value 175: 75 / 30 = 2, and 2 * 30 = 60, so 160 is
		// shown. min_bid must be nonzero, because integer division by zero throws.
		uint loadMoney = (uint)(sliderMoneyYouCanUse.value - sliderMoneyYouCanUse.minValue) / minAmount * minAmount;
		loadMoney += (uint)sliderMoneyYouCanUse.minValue;
		sliderText.text = loadMoney.ToString ();
	}
	/// <summary>
	/// Обработка кнопки "Экспорт и играть"
	/// </summary>
	public void OnClickExportPlay() {
        btnExport.interactable		= false;
        btnCancel.interactable		= false;
        sliderMoneyYouCanUse.interactable	= false;
        // The amount is parsed from the displayed text, so the rounded value is sent, not the raw
        // slider value. The controls stay locked until callCharge runs.
        gameRoomManager.socketCannel.WSCharge (Convert.ToUInt32(sliderText.text), callCharge);
	}
	/// <summary>
	/// Обработка кнопки "Отмена"
	/// </summary>
	public void OnClickCancel() {
		// Locking btnCancel also stops Escape, which checks btnCancel.interactable, from
		// requesting the exit a second time.
		btnExport.interactable		= false;
		btnCancel.interactable		= false;
		sliderMoneyYouCanUse.interactable	= false;
		gameRoomManager.OnBtnExitRoom ();
	}
}
