using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Окно задать вопрос в помощи
/// </summary>
public class CWinHelpAskQuestion : MonoBehaviour {
	/// <summary>
	/// Ссылка на поле ввода сообщения в техническую поддержку
	/// </summary>
	public InputField	inputMess;
	/// <summary>
	/// Ссылка на кнопку "Отправить"
	/// </summary>
	public Button		btnSend;
	/// <summary>
	/// Подтверждение, то что сообщение отправлено
	/// </summary>
	public GameObject winOkSendHelp;


	/// <summary>
	/// Runs the check once at start so the send button begins disabled for a short or empty
	/// message.
	/// </summary>
	void Start() {
		OnValueMessageChange ();
	}
	/// <summary>
	/// Обработка кнопки "Готово"
	/// </summary>
	public void OnClickDoneHelpMessage() {
		winOkSendHelp.SetActive (false);
		this.gameObject.SetActive (false);
	}
	/// <summary>
	/// Обработка изменения текста в поле ввода сообщения
	/// </summary>
	public void OnValueMessageChange() {
		// Sending needs more than 10 characters, so exactly 10 keeps the button disabled.
		if (inputMess.text.Length > 10) {
			btnSend.interactable = true;
		} else {
			btnSend.interactable = false;
		}
	}
	/// <summary>
	/// Обработка кнопки "Отправить"
	/// </summary>
	public void OnClickSend() {
		FindObjectOfType<UserReportingScript>().CreateUserReport("Help question", inputMess.text);
		winOkSendHelp.SetActive (true);
	}
	/// <summary>
	/// Обработка кнопки "Добавить скриншот"
	/// </summary>
	public void OnClickAddScreenShot() {
	}
	/// <summary>
	/// Обработка кнопки "Отмена"
	/// </summary>
	public void OnClickCancel() {
		this.gameObject.SetActive (false);
	}
}
