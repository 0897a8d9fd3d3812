/*
 * Runs the phone step of registration: it checks a phone number, asks the server to send a code,
 * counts down until that code expires, and checks the typed code before opening the password
 * window. Country codes come from a CPhoneCodes found in the scene. The selected country is kept
 * in RegistrationManager, so it survives reopening the window. The full number is built when phone
 * editing ends and read back when sending. A successful send stores the code from the response for
 * TestSMS, and verify stays enabled only while the countdown runs.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WindowSMS : Window
{
	public InputField inputNumberPhone;
	public InputField smsVerify;
	public GameObject windowEnterPassword;

	public GameObject windowNickname;

	public Button sendMeCodeBttn_1;

	public GameObject sendMeCodeImage;

	public Button verifyBttn;

	public Text confirmNumberText;

	public Text textError;
	public Text numberPhoneTextError;

	public Text textSmsTime;

	public GameObject winCountrySelect;
	public Text textCodeCountry;

	private string phoneNumber;
	private NORROREL.CPhoneCodes phoneCodes;

	private CWinCountrySelect winCountry;

	private int indexCountry;

	private string codeSMS;

	void Awake()
	{
		// Takes the first CPhoneCodes in the scene; every country lookup below depends on it being
		// present.
		phoneCodes = FindObjectOfType<NORROREL.CPhoneCodes>();

		winCountry = winCountrySelect.GetComponent<CWinCountrySelect>();

		confirmNumberText.gameObject.SetActive(true);
		textError.gameObject.SetActive(false);
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			OnClickBack();
		}
	}

	public void OnClickSelectCountry()
	{
		winCountry.Show(this);
	}

	/// <summary>
	/// The index lets OnEnable redraw the code, and the id goes into the send request.
	/// </summary>
	private void SelectedCountry(int index)
	{
		NORROREL.CountryPhoneData country = phoneCodes.GetCountry(index);
		indexCountry = index;
		RegistrationManager.Instance.countryIndex = index;
		RegistrationManager.Instance.countryId = country.Id;
		textCodeCountry.text = "+" + country.Code;
	}

	void OnEnable()
	{
		indexCountry = RegistrationManager.Instance.countryIndex;
		textCodeCountry.text = "+" + phoneCodes.GetCountry(indexCountry).Code;
		confirmNumberText.gameObject.SetActive(true);
		textError.gameObject.SetActive(false);

		sendMeCodeBttn_1.gameObject.SetActive(true);
		sendMeCodeImage.gameObject.SetActive(false);
		// A countdown stopped by leaving the window is not resumed: a new code must be sent.
		textSmsTime.gameObject.SetActive(false);
		verifyBttn.interactable = false;

		numberPhoneTextError.gameObject.SetActive(false);
	}

	public void OnClickSendMeCodeBttn_1()
	{
		if (!TestPhoneNumber())
		{
			return;
		}

		// The number is read from RegistrationManager, where EndEditTextPhoneNumber stored it,
		// rather than from the field, which TestPhoneNumber only measures.
		phoneNumber = RegistrationManager.Instance.phone;
		var request = new PhoneSmsConfirmRequest(phoneNumber, RegistrationManager.Instance.countryId);
		request.SuccessHandler += TestRequestSuccess;
		request.ErrorHandler += TestRequestError;
		StartCoroutine(request.Send());
	}

	public void OnClickVerify()
	{
		if (TestSMS())
		{
			this.gameObject.SetActive(false);
			windowEnterPassword.SetActive(true);
		} else
		{
			// TestSMS has just shown its error, so the hint is hidden; ChangeTextSmsCode brings it
			// back on the next edit.
			confirmNumberText.gameObject.SetActive(false);
		}
	}

	void TestRequestSuccess(JsonRpcResponse response)
	{
		sendMeCodeBttn_1.gameObject.SetActive(false);
		sendMeCodeImage.gameObject.SetActive(true);
		RegistrationManager.Instance.phone = phoneNumber;
		// The countdown length is the timestamp difference divided by 1000: values 90000 apart
		// give 90.
		StartCoroutine(TimeOutSMSCode((Convert.ToDouble(response.Result["expirationTimestamp"]) - Convert.ToDouble(response.Result["timestamp"])) / 1000));
		sendMeCodeBttn_1.gameObject.SetActive(false);
		sendMeCodeImage.gameObject.SetActive(true);

		// Kept for TestSMS; a later successful send replaces it.
		codeSMS = (string)response.Result["code"];
	}

	IEnumerator TimeOutSMSCode(double delta)
	{
		textSmsTime.gameObject.SetActive(true);
		verifyBttn.interactable = true;

		// Time.deltaTime is subtracted each frame, and the uint cast truncates the shown value, so
		// 59.8 appears as 59; the loop ends once delta drops below 0.
		while (delta >= 0)
		{
			textSmsTime.text = Clocalization.GetLocalizationText(19) + ((uint)delta + Clocalization.GetLocalizationText(221));
			yield return null; delta -= Time.deltaTime;

		}

		// On expiry the send button returns and verify is disabled, so a new code must be
		// requested.
		textSmsTime.gameObject.SetActive(false);
		sendMeCodeBttn_1.gameObject.SetActive(true);
		sendMeCodeImage.gameObject.SetActive(false);
		verifyBttn.interactable = false;
	}

	void TestRequestError(JsonRpcResponse response)
	{
		Handheld.Vibrate();
		numberPhoneTextError.gameObject.SetActive(true);
		numberPhoneTextError.text = Clocalization.GetLocalizationText(276);
		Debug.Log(">>>>>>>>>>>>>>>>>>>> Error send sms");
	}

	public void OnClickBack()
	{
		this.gameObject.SetActive(false);
		windowNickname.SetActive(true);
	}

	public void ChangeTextSmsCode()
	{
		confirmNumberText.gameObject.SetActive(true);
		textError.gameObject.SetActive(false);
	}

	public void EndEditTextSmsCode()
	{
		TestSMS();
	}

	public void ChangeTextPhoneNumber()
	{
		numberPhoneTextError.gameObject.SetActive(false);
	}

	public void EndEditTextPhoneNumber()
	{
		if (!TestPhoneNumber())
		{
			return;
		}

		// Joins "+", the country code and the masked input: code 44 with 1234567890 gives
		// +441234567890.
		RegistrationManager.Instance.phone =
			"+" + phoneCodes.GetCountry(indexCountry).Code + inputNumberPhone.GetComponent<CInMaskPhoneNum>().GetInputText();
	}

	private bool TestPhoneNumber()
	{
		// Fewer than 10 characters from the mask component fails.
		if (inputNumberPhone.GetComponent<CInMaskPhoneNum>().GetInputText().Length < 10)
		{
			Handheld.Vibrate();
			numberPhoneTextError.gameObject.SetActive(true);
			numberPhoneTextError.text = Clocalization.GetLocalizationText(267);
			return false;
		} else
		{
			numberPhoneTextError.gameObject.SetActive(false);
			return true;
		}
	}

	private bool TestSMS()
	{
		// Exactly 6 characters are needed before comparing; codeSMS stays null until a send
		// succeeds, so any entry fails until then.
		if(smsVerify.text.Length != 6)
		{
			Handheld.Vibrate();
			textError.gameObject.SetActive(true);
			textError.text = Clocalization.GetLocalizationText(277);
			return false;
		}

		if(smsVerify.text != codeSMS)
		{
			Handheld.Vibrate();
			textError.gameObject.SetActive(true);
			textError.text = Clocalization.GetLocalizationText(269);
			return false;
		} else
		{
			return true;
		}
	}
}
