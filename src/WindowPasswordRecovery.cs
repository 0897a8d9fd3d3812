/*
 * Password recovery window. The user picks a country, enters a 10-digit phone number and requests
 * an SMS code, then sends the 6-digit code with a new password typed twice. Each password has two
 * InputFields, of which only one is shown at a time; hide toggles and Change handlers copy the
 * text between them. IsSendCode and IsUpdatePassword block repeat clicks while a request runs, and
 * the response handlers or OnEnable release them. OnEnable resets the UI, then waits for
 * CPhoneCodes to load before printing the country code.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using NORROREL;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;
using UnityEngine.Networking;
using UnityEngine.Events;

public class WindowPasswordRecovery : Window
{
	#region Logic
	/// <summary>
	/// Iterators returned by the request Send calls and run as coroutines.
	/// </summary>
	IEnumerator currentRequest;
	IEnumerator currentUpdatePasswordRequest;
	bool IsSendCode = false;
	bool IsUpdatePassword = false;

	public Button sendMeCodeBttn_1;
	public GameObject sendMeCodeBttn_2;
	public Button updatePasswordBttn_1;
	public GameObject updatePasswordBttn_2;

	public GameObject imageHidePassword1;
	public GameObject imageHidePassword2;


	public void OnClickHidePassword_1()
	{
		IsHidePasword_1 = !IsHidePasword_1;
		imageHidePassword1.SetActive(IsHidePasword_1);
		OnContentType1();
	}
	/// <summary>
	/// When the flag is true, inputPassword is shown and inputRepeatPassword-style twins are
	/// hidden. Text is copied from the field being hidden into the one being shown, so typed text
	/// survives the toggle.
	/// </summary>
	void OnContentType1()
	{
		if (IsHidePasword_1)
		{
			inputPassword.gameObject.SetActive(true);
			inputPassword_2.gameObject.SetActive(false);
			inputPassword.text = inputPassword_2.text;
		}
		else
		{
			inputPassword.gameObject.SetActive(false);
			inputPassword_2.gameObject.SetActive(true);
			inputPassword_2.text = inputPassword.text;
		}
	}
	public void OnClickHidePassword_2()
	{
		IsHidePasword_2 = !IsHidePasword_2;
		imageHidePassword2.SetActive(IsHidePasword_2);
		OnContentType2();
	}
	void OnContentType2()
	{
		if (IsHidePasword_2)
		{
			inputRepeatPassword.gameObject.SetActive(true);
			inputRepeatPassword_2.gameObject.SetActive(false);
			inputRepeatPassword.text = inputRepeatPassword_2.text;
		}
		else
		{
			inputRepeatPassword.gameObject.SetActive(false);
			inputRepeatPassword_2.gameObject.SetActive(true);
			inputRepeatPassword_2.text = inputRepeatPassword.text;
		}
	}

	/// <summary>
	/// Validates the number and country, then sends the code to "+" plus the country code plus the
	/// digits from CInMaskPhoneNum, for example "+44" followed by the ten digits.
	/// </summary>
	public void OnClickSendMeCodeBttn_1()
	{
		if (IsSendCode || !TestPhoneNumber()) return;
		string Code = TestCodeCountry();
		if (Code==null) return;
		
		var data = new PasswordRecoveryRequest("+"+ Code + inputNumberPhone.GetComponent<CInMaskPhoneNum>().GetInputText());
		data.SuccessHandler = (response) => TestRequestSuccess(response);
		data.ErrorHandler = (response) => TestRequestError(response);

		currentRequest = data.Send();
		StartCoroutine(currentRequest);
		IsSendCode = true;
	}
	/// <summary>
	/// Runs the phone, SMS and both password checks, and repeats the length and match test on the
	/// primary fields. It then swaps the update button for its busy twin while the request runs.
	/// </summary>
	public void OnClickUpdatePassword()
	{
		if (IsUpdatePassword || !TestSMS() || !TestPasswordOne() || !TestPasswordRepeat())
			return;

		if (inputPassword.text.Length >= 6 && inputPassword.text==inputRepeatPassword.text)
		{
			UpdatePasswordRequest data = new UpdatePasswordRequest("+" + phoneCodes.GetCountry(countryIndex).Code + inputNumberPhone.GetComponent<CInMaskPhoneNum>().GetInputText(), smsVerify.text, inputPassword.text);
			data.SuccessHandler = (response) => UpdatePasswordRequestSuccess(response);
			data.ErrorHandler = (response) => UpdatePasswordRequestError(response);
			currentUpdatePasswordRequest = data.Send();
			updatePasswordBttn_1.gameObject.SetActive(false);
			updatePasswordBttn_2.gameObject.SetActive(true);
			StartCoroutine(currentUpdatePasswordRequest);
			IsUpdatePassword = true;
		}
	}

	#region InputTextPassword
	/// <summary>
	/// Both default to true, which shows inputPassword and inputRepeatPassword.
	/// </summary>
	bool IsHidePasword_1 = true;
	bool IsHidePasword_2 = true;

	/// <summary>
	/// The four Change handlers mirror an edit into the twin field and hide both password error
	/// labels.
	/// </summary>
	public void ChangePasswordStart()
	{
		passwordStartError.gameObject.SetActive(false);
		inputPassword_2.text = inputPassword.text;
		passwordRepeatError.gameObject.SetActive(false);
	}
	public void ChangePasswordRepeat()
	{
		passwordStartError.gameObject.SetActive(false);
		inputRepeatPassword_2.text = inputRepeatPassword.text;
		passwordRepeatError.gameObject.SetActive(false);
	}

	public void ChangePasswordStart_2()
	{
		passwordStartError.gameObject.SetActive(false);
		inputPassword.text = inputPassword_2.text;
		passwordRepeatError.gameObject.SetActive(false);
	}
	public void ChangePasswordRepeat_2()
	{
		passwordStartError.gameObject.SetActive(false);
		inputRepeatPassword.text = inputRepeatPassword_2.text;
		passwordRepeatError.gameObject.SetActive(false);
	}

	public void EndEnterInputPassword()
	{
		TestPasswordOne();
	}
	public void EndEnterInputRepeatPassword()
	{
		TestPasswordRepeat();
	}
	public void ChangeEnterInputRepeatPassword()
	{
		passwordRepeatError.gameObject.SetActive(false);
	}
	public void ChangeEnterInputPassword()
	{
		passwordStartError.gameObject.SetActive(false);
	}
	#endregion

	/// <summary>
	/// Releases the update lock, stops the request coroutine and logs the serialized response.
	/// </summary>
	void UpdatePasswordRequestSuccess(JsonRpcResponse response)
	{
		IsUpdatePassword = false;
		StopCoroutine(currentUpdatePasswordRequest);
		currentUpdatePasswordRequest = null;

		Debug.Log(Newtonsoft.Json.JsonConvert.SerializeObject(response));
	}
	void UpdatePasswordRequestError(JsonRpcResponse response)
	{
		IsUpdatePassword = false;
		currentUpdatePasswordRequest = null;
		// The server checks the sms code, so its refusal is shown as a wrong code and the button
		// comes back for another try.
		updatePasswordBttn_1.gameObject.SetActive(true);
		updatePasswordBttn_2.gameObject.SetActive(false);
		Handheld.Vibrate();
		errorCodeText.gameObject.SetActive(true);
		errorCodeText.text = Clocalization.GetLocalizationText(269);
		Debug.Log("Error");
	}

	public InputField smsVerify;
	public InputField inputPassword;
	public InputField inputRepeatPassword;
	public InputField inputPassword_2;
	public InputField inputRepeatPassword_2;
	public InputField inputNumberPhone;

	public Text passwordStartError;
	public Text passwordRepeatError;
	public Text errorCodeText;
	public Text errorNumberPhoneText;

	public GameObject windowAuthorization;

	/// <summary>
	/// Resetting the hide flags before OnContentType1 and OnContentType2 makes both masked fields
	/// visible again. The country index comes from the saved countryId.
	/// </summary>
	void OnEnable()
	{
		// Requests stopped by closing the window no longer hold their locks.
		IsSendCode = false;
		IsUpdatePassword = false;
		updatePasswordBttn_1.gameObject.SetActive(true);
		updatePasswordBttn_2.gameObject.SetActive(false);
		sendMeCodeBttn_1.gameObject.SetActive(true);
		sendMeCodeBttn_2.gameObject.SetActive(false);

		errorCodeText.gameObject.SetActive(false);
		errorNumberPhoneText.gameObject.SetActive(false);
		IsHidePasword_1 = true;
		IsHidePasword_2 = true;
		imageHidePassword1.SetActive(IsHidePasword_1);
		imageHidePassword2.SetActive(IsHidePasword_2);
		OnContentType1();
		OnContentType2();
		passwordStartError.gameObject.SetActive(false);
		passwordRepeatError.gameObject.SetActive(false);
		textReSendCode.gameObject.SetActive(false);


		phoneCodes = FindObjectOfType<CPhoneCodes>();
		winCountry = winCountrySelect.GetComponent<CWinCountrySelect>();
		countryIndex = phoneCodes.GetCountryIndex(PlayerPrefs.GetInt("countryId"));

		StartCoroutine(GetCountry());
	}

	#region ChangeCountry
	/// <summary>
	/// Polls once per frame until the codes are loaded, so PrintCode never reads an empty list.
	/// </summary>
	private IEnumerator GetCountry()
	{
		phoneCodes = FindObjectOfType<CPhoneCodes>();

		while (!phoneCodes.IsLoadCodes())
		{
			yield return null;
		}
		PrintCode();
	}

	public GameObject winCountrySelect;
	CWinCountrySelect winCountry;
	CPhoneCodes phoneCodes;
	int countryIndex;
	public Text textCountryCode;
	public Text textReSendCode;

	void SelectedCountry(int index)
	{
		countryIndex = index;
		PrintCode();
	}
	/// <summary>
	/// A negative index is clamped to 0. When no country is found, the label keeps its old text.
	/// </summary>
	void PrintCode()
	{
		if (countryIndex < 0)
		{
			countryIndex = 0;
		}

		CountryPhoneData country = phoneCodes.GetCountry(countryIndex);
		if (country != null)
		{
			textCountryCode.text = "+" + country.Code;
		}
	}

	public void OnClickSelectCountry()
	{
		winCountry.Show(this);
	}

	#endregion

	/// <summary>
	/// Back and Done both hide this window and reopen the authorization window.
	/// </summary>
	public void OnClickBack()
	{
		gameObject.SetActive(false);
		windowAuthorization.SetActive(true);
	}
	public void OnClickDone()
	{
		gameObject.SetActive(false);
		windowAuthorization.SetActive(true);
	}
	void Update()
	{
		// The Escape key, which Unity also reports for the Android back button, acts as Back.
		if (Input.GetKeyDown(KeyCode.Escape)) OnClickBack();
	}

	#region NetQuery
	void TestRequestSuccess(JsonRpcResponse response)
	{
		IsSendCode = false;
		Debug.Log(">>>>>>> In SMS code received");
		// Seconds until the code expires, from millisecond timestamps: a difference of 120000
		// gives 120.
		StartCoroutine(TimeOutSMSCode((Convert.ToDouble(response.Result["expirationTimestamp"]) - Convert.ToDouble(response.Result["timestamp"])) / 1000));
	}
	/// <summary>
	/// Hides the send button behind its disabled twin and counts down once per frame, showing whole
	/// seconds. Starting at 2.5, it shows 2, 1 and then 0, and ends once delta drops below 0,
	/// bringing the button back.
	/// </summary>
	IEnumerator TimeOutSMSCode(double delta)
	{
		textReSendCode.gameObject.SetActive(true);
		sendMeCodeBttn_1.gameObject.SetActive(false);
		sendMeCodeBttn_2.SetActive(true);

		while (delta >= 0)
		{
			textReSendCode.text = Clocalization.GetLocalizationText(33) + ((uint)delta) + Clocalization.GetLocalizationText(221);
			yield return null;
			delta -= Time.deltaTime;
		}
		textReSendCode.gameObject.SetActive(false);
		sendMeCodeBttn_1.gameObject.SetActive(true);
		sendMeCodeBttn_2.SetActive(false);
	}
	/// <summary>
	/// Releases only the send lock; the send button stays as it was.
	/// </summary>
	void TestRequestError(JsonRpcResponse response)
	{
		IsSendCode = false;
		Debug.Log("Error send SMS");
	}
	#endregion

	#region Test InputField

	public void OnChangeTextNumberPhone()
	{
		errorNumberPhoneText.gameObject.SetActive(false);
	}
	public void EndEditTextNumberPhone()
	{
		TestPhoneNumber();
	}
	public void ChangeEnterTextSmsCode()
	{
		errorCodeText.gameObject.SetActive(false);
	}
	public void EndEditTextSmsCode()
	{
		TestSMS();
	}
	/// <summary>
	/// Returns null after showing localized error 273 when countryIndex finds no country; otherwise
	/// it returns the country's code without a "+".
	/// </summary>
	string TestCodeCountry()
	{
		CountryPhoneData country = phoneCodes.GetCountry(countryIndex);
		if (country == null)
		{
			Handheld.Vibrate();
			errorNumberPhoneText.gameObject.SetActive(true);
			errorNumberPhoneText.text = Clocalization.GetLocalizationText(273);
			return null;
		}
		errorNumberPhoneText.gameObject.SetActive(false);
		return country.Code;
	}

	/// <summary>
	/// Length is taken from CInMaskPhoneNum's text. Empty gives error 266, any length but 10 gives
	/// 267, and success hides the label.
	/// </summary>
	bool TestPhoneNumber()
	{
		int length = inputNumberPhone.GetComponent<CInMaskPhoneNum>().GetInputText().Length;

		if (length == 0)
		{
			Handheld.Vibrate();
			errorNumberPhoneText.gameObject.SetActive(true);
			errorNumberPhoneText.text = Clocalization.GetLocalizationText(266);
			return false;
		}
		else if (length != 10)
		{
			Handheld.Vibrate();
			errorNumberPhoneText.gameObject.SetActive(true);
			errorNumberPhoneText.text = Clocalization.GetLocalizationText(267);
			return false;
		}

		errorNumberPhoneText.gameObject.SetActive(false);
		return true;
	}
	/// <summary>
	/// Needs exactly 6 characters. The error label is hidden again only by ChangeEnterTextSmsCode
	/// or OnEnable.
	/// </summary>
	bool TestSMS()
	{
		if (smsVerify.text.Length != 6)
		{
			Handheld.Vibrate();
			errorCodeText.gameObject.SetActive(true);
			errorCodeText.text = Clocalization.GetLocalizationText(268);
			return false;
		}
		return true;
	}

	/// <summary>
	/// Reads whichever field is visible. Empty gives error 270 and fewer than 6 characters gives
	/// 271.
	/// </summary>
	bool TestPasswordOne()
	{
		string str = IsHidePasword_1 ? inputPassword.text : inputPassword_2.text;

		if (str.Length == 0)
		{
			Handheld.Vibrate();
			passwordStartError.gameObject.SetActive(true);
			passwordStartError.text = Clocalization.GetLocalizationText(270);
			return false;
		}
		else if (str.Length < 6)
		{
			Handheld.Vibrate();
			passwordStartError.gameObject.SetActive(true);
			passwordStartError.text = Clocalization.GetLocalizationText(271);
			return false;
		}
		passwordStartError.gameObject.SetActive(false);
		return true;
	}
	/// <summary>
	/// Checks only that the repeat is non-empty (error 270) and equal to the first password (error
	/// 272); length is left to TestPasswordOne.
	/// </summary>
	bool TestPasswordRepeat()
	{
		string str2 = IsHidePasword_2 ? inputRepeatPassword.text : inputRepeatPassword_2.text;

		if (str2.Length == 0)
		{
			Handheld.Vibrate();
			passwordRepeatError.gameObject.SetActive(true);
			passwordRepeatError.text = Clocalization.GetLocalizationText(270);
			return false;
		}

		string str1 = IsHidePasword_1 ? inputPassword.text : inputPassword_2.text;

		if (str2 != str1)
		{
			Handheld.Vibrate();
			passwordRepeatError.gameObject.SetActive(true);
			passwordRepeatError.text = Clocalization.GetLocalizationText(272);
			return false;
		}
		passwordRepeatError.gameObject.SetActive(false);
		return true;
	}
	#endregion
}
#endregion
