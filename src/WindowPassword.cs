/*
 * Collects a new password and its repetition, then opens the agreement window once both checks
 * pass. Each of the two fields has an alternate InputField, and the matching IsHidePasword flag
 * picks which of the pair is active. Edit handlers copy text across each pair, so switching
 * between them keeps what was typed. Both checks read whichever field is active. OnClickDone saves
 * the password to RegistrationManager, while back or Escape returns to the SMS window.
 */
using UnityEngine;
using UnityEngine.UI;

public class WindowPassword : Window
{
	public GameObject windowSms;
	public GameObject windowAgreement;

	public InputField inputPassword;
	public InputField inputRepeatPassword;

	/// <summary>
	/// Alternates of the two fields above; only one field of each pair is active at a time.
	/// </summary>
	public InputField inputPassword_2;
	public InputField inputRepeatPassword_2;

	public Text passwordStartError;
	public Text passwordRepeatError;

	/// <summary>
	/// True means the first field of its pair is active; OnEnable resets both flags to true every
	/// time the window opens.
	/// </summary>
	private bool IsHidePasword_1 = true;
	private bool IsHidePasword_2 = true;

	public void OnClickHidePassword_1()
	{
		IsHidePasword_1 = !IsHidePasword_1;
		onContentType1();
	}

	private void onContentType1()
	{
		// The shown field takes the hidden one's text, so switching never loses input, even if an
		// edit handler did not run.
		if (IsHidePasword_1)
		{
			inputPassword.gameObject.SetActive(true);
			inputPassword_2.gameObject.SetActive(false);
			inputPassword.text = inputPassword_2.text;
		} else
		{
			inputPassword.gameObject.SetActive(false);
			inputPassword_2.gameObject.SetActive(true);
			inputPassword_2.text = inputPassword.text;
		}
	}

	public void OnClickHidePassword_2()
	{
		IsHidePasword_2 = !IsHidePasword_2;
		onContentType2();
	}

	private void onContentType2()
	{
		if (IsHidePasword_2)
		{
			inputRepeatPassword.gameObject.SetActive(true);
			inputRepeatPassword_2.gameObject.SetActive(false);
			inputRepeatPassword.text = inputRepeatPassword_2.text;
		} else
		{
			inputRepeatPassword.gameObject.SetActive(false);
			inputRepeatPassword_2.gameObject.SetActive(true);
			inputRepeatPassword_2.text = inputRepeatPassword.text;
		}
	}

	void OnEnable()
	{
		// Reapplying both pairs here leaves the first fields active and in sync, and clears any
		// error left from a previous visit.
		IsHidePasword_1 = true;
		IsHidePasword_2 = true;
		onContentType1();
		onContentType2();

		passwordStartError.gameObject.SetActive(false);
		passwordRepeatError.gameObject.SetActive(false);
	}

	public void EndStartPassword()
	{
		TestPasswordOne();
	}
	public void EndRepeatPassword()
	{
		TestPasswordRepeat();
	}

	/// <summary>
	/// Each edit handler copies its field into the other field of its pair and hides the error
	/// until the next check.
	/// </summary>
	public void ChangePasswordStart()
	{
		passwordStartError.gameObject.SetActive(false);
		inputPassword_2.text = inputPassword.text;
	}

	public void ChangePasswordRepeat()
	{
		inputRepeatPassword_2.text = inputRepeatPassword.text;
		passwordRepeatError.gameObject.SetActive(false);
	}

	public void ChangePasswordStart_2()
	{
		passwordStartError.gameObject.SetActive(false);
		inputPassword.text = inputPassword_2.text;
	}

	public void ChangePasswordRepeat_2()
	{
		inputRepeatPassword.text = inputRepeatPassword_2.text;
		passwordRepeatError.gameObject.SetActive(false);
	}

	public void OnClickDone()
	{
		// The checks stop at the first failure, so only one of them can vibrate and show an error;
		// the password is saved only after both pass.
		if (!TestPasswordOne())
		{
			return;
		}
		if (!TestPasswordRepeat())
		{
			return;
		}

		this.gameObject.SetActive(false);
		windowAgreement.SetActive(true);

		RegistrationManager.Instance.password = inputPassword.text;
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			OnClickBack();
		}
	}

	public void OnClickBack()
	{
		this.gameObject.SetActive(false);
		windowSms.SetActive(true);
	}

	private bool TestPasswordOne()
	{
		// Fewer than 6 characters fails: 5 characters vibrates and shows the error, while 6
		// passes.
		if((IsHidePasword_1 ? inputPassword : inputPassword_2).text.Length < 6)
		{
			Handheld.Vibrate();
			passwordStartError.gameObject.SetActive(true);
			passwordStartError.text = Clocalization.GetLocalizationText(278);
			return false;
		} else
		{
			passwordStartError.gameObject.SetActive(false);
			return true;
		}
	}

	private bool TestPasswordRepeat()
	{
		string s = IsHidePasword_2 ? inputRepeatPassword.text : inputRepeatPassword_2.text;

		// An empty repeat gets its own error before any comparison; otherwise any difference from
		// the active first field fails, compared with ordinal string equality.
		if (s.Length == 0)
		{
			Handheld.Vibrate();
			passwordRepeatError.gameObject.SetActive(true);
			passwordRepeatError.text = Clocalization.GetLocalizationText(278);
			return false;
		}

		string ss = IsHidePasword_1 ? inputPassword.text : inputPassword_2.text;

		if (s != ss)
		{
			Handheld.Vibrate();
			passwordRepeatError.gameObject.SetActive(true);
			passwordRepeatError.text = Clocalization.GetLocalizationText(272);
			return false;
		}
		else
		{
			passwordRepeatError.gameObject.SetActive(false);
			return true;
		}
	}
}
