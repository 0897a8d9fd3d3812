using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Отображает окно ввода пароля для входа в закрытую игровую комнату
/// </summary>
public class WindowEnterPasswordToPrivateGameRoom : MonoBehaviour {
	/// <summary>
	/// Поле ввода пароля
	/// </summary>
	public InputField	inputPassword;
	/// <summary>
	/// Текст ошибки о неправильном вводе пароля (пароль должен быть больше 4 символов)
	/// </summary>
	public Text			errorText;
	/// <summary>
	/// Текст поля ввода пароля
	/// </summary>
	public Text			labelText;
	/// <summary>
	/// Ссылка на окно список игровых комнат
	/// </summary>
	public GameObject	winRooms;
	/// <summary>
	/// Иконка, скрывающая пароль
	/// </summary>
	public GameObject	imageHidePassword;

	private MainMenuManager	manager;
	private ulong			roomId;

	void Start() {
		errorText.gameObject.SetActive (false);
		labelText.gameObject.SetActive (true);
		manager = FindObjectOfType<MainMenuManager>();
	}


	void Update() {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			OnClickCancel ();
		}
	}

	/// <summary>
	/// Показывает окно
	/// </summary>
	/// <param name="roomID">Идентификатор комнаты</param>
	public void Show(ulong roomID) {
		// The room id is stored before the window is activated so that OnClickOk joins this room.
		// The field is cleared so an earlier entry does not carry over.
		roomId = roomID;
		this.gameObject.SetActive (true);
		inputPassword.text = "";
	}

	void OnEnable () {
		labelText.gameObject.SetActive (true);
		errorText.gameObject.SetActive (false);

		// While this window is open the screen is locked to landscape-left. OnDisable restores
		// portrait, so any way of closing the window returns the screen to portrait.
		Screen.autorotateToLandscapeLeft = true;
		Screen.autorotateToLandscapeRight = false;
		Screen.autorotateToPortrait = false;
		Screen.autorotateToPortraitUpsideDown = false;

		Screen.orientation = ScreenOrientation.LandscapeLeft;
	}

	void OnDisable () {
		Screen.autorotateToLandscapeLeft = false;
		Screen.autorotateToLandscapeRight = false;
		Screen.autorotateToPortrait = true;
		Screen.autorotateToPortraitUpsideDown = false;

		Screen.orientation = ScreenOrientation.Portrait;
	}
	/// <summary>
	/// Обработка кнопки "Да"
	/// </summary>
	public void OnClickOk() {
		// Passwords of four characters or fewer are rejected here and never sent. The error text
		// replaces the field label until OnChangeText runs.
		if (inputPassword.text.Length > 4) {
			manager.RoomJoin (roomId, inputPassword.text);
		} else {
			labelText.gameObject.SetActive (false);
			Handheld.Vibrate();
			errorText.gameObject.SetActive (true);			
		}
	}
	/// <summary>
	/// Обработка изменения текста в поле ввода пароля
	/// </summary>
	public void OnChangeText() {
		errorText.gameObject.SetActive (false);
		labelText.gameObject.SetActive (true);
	}
	/// <summary>
	/// Обработка кнопки "Нет"
	/// </summary>
	public void OnClickCancel() {
		this.gameObject.SetActive (false);
		winRooms.SetActive (true);
	}
	/// <summary>
	/// Обработка нажатия кнопки, показывающей или скрывающей пароль
	/// </summary>
	public void OnClickHidePassword() {
		// Toggles masking. ForceLabelUpdate redraws the text already typed in the new mode.
		if (inputPassword.inputType == InputField.InputType.Password) {
			imageHidePassword.SetActive(false);
			inputPassword.inputType = InputField.InputType.Standard;
			inputPassword.ForceLabelUpdate();
		} else {
			imageHidePassword.SetActive(true);
			inputPassword.inputType = InputField.InputType.Password;
			inputPassword.ForceLabelUpdate();
		}
	}
}
