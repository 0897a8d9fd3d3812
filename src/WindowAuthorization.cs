/*
 * Runs the phone-and-password sign-in screen: it chooses the country dialing code, checks the
 * number and password, sends the sign-in request and loads the main menu on success. Start shows
 * only the sign-in window and runs Init. Init waits for CPhoneCodes to load, then picks the saved
 * country, or else one whose name matches the system language, or else the first. OnClickLoginIn
 * checks the password, then the number, and only then calls SignIn, which joins the country code
 * with the digits from CInMaskPhoneNum. IsInOutRequest blocks a new request until a success or
 * error handler clears it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using NORROREL;
using UnityEngine.SceneManagement;

public class WindowAuthorization : Window
{
    public InputField   inputPasswordHide       = null;
    public InputField   inputPasswordUnHide     = null;

    public Text         textCountryCode         = null;

    IEnumerator currentRequest = null;

    /// <summary>
    /// Chooses which of the two password fields is shown and read; OnEnable resets it to the hidden
    /// field.
    /// </summary>
    bool IsHidePasword = true;

    bool IsInOutRequest = false;

    /// <summary>
    /// Index into phoneCodes. It stays -1 when no countries are loaded, and ViewCountryCode then
    /// shows nothing.
    /// </summary>
    int indexCountry = -1;

    List<string> code = null;

    CPhoneCodes phoneCodes = null;

    CWinCountrySelect winCountrySelect = null;

    public GameObject windowAuthorization = null;
    public GameObject windowPasswordRecovery = null;
    public GameObject windowCountrySelect = null;

    public InputField   inputNumberPhone      = null;
    public Text         errorNumberPhoneText  = null;
    public Text         passwordErrorText     = null;
    public Text         errorAuthorization    = null;

    void Start()
    {
        winCountrySelect = FindObjectOfType<CWinCountrySelect>();
        windowPasswordRecovery.SetActive(false);
        windowCountrySelect.SetActive(false);
        windowAuthorization.SetActive(true);

        // This component, on windowCountrySelect, is the one that OnClickSelectCountry opens.
        winCountrySelect = windowCountrySelect.GetComponent<CWinCountrySelect>();
        StartCoroutine(Init());
    }

    IEnumerator Init()
    {
        phoneCodes = FindObjectOfType<CPhoneCodes>();

        // A read that is already under way is not started again; the loop below waits for it
        // either way.
        if (!phoneCodes.IsIOProcess())
        {
            phoneCodes.ReadPhoneCodes();
        }

        string pc = PlayerPrefs.GetString("userCountryName");
        string locCountry = Application.systemLanguage.ToString();

        while (!phoneCodes.IsLoadCodes())
        {
            yield return null;
        }

        if (pc != null && phoneCodes.CountCountry() > 0)
        {
            int loc = -1;
            int i = 0;
            for (; i < phoneCodes.CountCountry(); i++)
            {
                NORROREL.CountryPhoneData cPData = phoneCodes.GetCountry(i);

                // The saved name wins and ends the search; a language match is only remembered as
                // a fallback.
                if (cPData.Name == pc)
                {
                    indexCountry = i;

                    break;
                }
                else if(locCountry == cPData.Name)
                {
                    loc = i;
                }
            }

            // This is reached only when no saved match was found. A language match at index 0
            // gives the same result as the fallback.
            if(i >= phoneCodes.CountCountry())
            {
                if (loc > 0)
                {
                    indexCountry = loc;
                }
                else
                {
                    indexCountry = 0;
                }
            }
        }
        else if (phoneCodes.CountCountry() > 0)
        {
            indexCountry = 0;
        }
        else
        {
            indexCountry = -1;
        }

        ViewCountryCode();
    }

    void ViewCountryCode()
    {
        if (indexCountry >= 0)
        {
            textCountryCode.text = "+" + phoneCodes.GetCountry(indexCountry).Code;
        }
    }

    public void OnClickSelectCountry()
    {
        winCountrySelect.Show(this);
    }

    void SelectedCountry(int index)
    {
        indexCountry = index;

        // The country is saved by name so that Init restores it next time.
        PlayerPrefs.SetString("userCountryName", phoneCodes.GetCountry(indexCountry).Name);

        ViewCountryCode();
    }

    void SignIn()
    {
        if (IsInOutRequest)
        {
            return;
        }

        string code = TestCodeCountry();

        // TestCodeCountry has already shown the error when no country is chosen.
        if(code == null)
        {
            return;
        }

        // For example, code "44" and digits "7011234567" give "+447011234567".
        string number = "+" + code + inputNumberPhone.GetComponent<CInMaskPhoneNum>().GetInputText();

        SignInRequest request = new SignInRequest(number, IsHidePasword ? inputPasswordHide.text : inputPasswordUnHide.text);

        request.SuccessHandler = RequestSuccess_Autorization;
        request.ErrorHandler = RequestError_Autorization;

        currentRequest = request.Send();

        StartCoroutine(currentRequest);

        // The flag is set just after the coroutine starts, and either handler clears it.
        IsInOutRequest = true;
    }

    void RequestSuccess_Autorization(JsonRpcResponseUser response)
    {
        IsInOutRequest = false;

        // Keeps the returned user through AuthorizationManager before the scene changes.
        AuthorizationManager.Instance().SaveAuthorization(response.Result.User);

        PlayerPrefs.SetString("MainMenuOpenWindow", "MainMenu");
        SceneManager.LoadSceneAsync("MainMenu");
    }

    void RequestError_Autorization(JsonRpcResponseUser response)
    {
        IsInOutRequest = false;

        Debug.Log(Newtonsoft.Json.JsonConvert.SerializeObject(response));

        Handheld.Vibrate();
        // The error stays visible until the next login attempt, an edit of either field, or
        // OnEnable hides it.
        errorAuthorization.gameObject.SetActive(true);
    }

    public void OnClickHidePassword()
    {
        IsHidePasword = !IsHidePasword;
        onContentType();
    }

    void OnEnable()
    {
        IsHidePasword = true;

        IsInOutRequest = false;

        errorNumberPhoneText.gameObject.SetActive(false);
        passwordErrorText.gameObject.SetActive(false);
        errorAuthorization.gameObject.SetActive(false);

        onContentType();
    }

    /// <summary>
    /// The field being shown takes the text of the field being hidden, so the password survives
    /// each toggle.
    /// </summary>
    void onContentType()
    {
        if (IsHidePasword)
        {
            inputPasswordHide.gameObject.SetActive(true);
            inputPasswordUnHide.gameObject.SetActive(false);

            inputPasswordHide.text = inputPasswordUnHide.text;
        }
        else
        {
            inputPasswordHide.gameObject.SetActive(false);
            inputPasswordUnHide.gameObject.SetActive(true);

            inputPasswordUnHide.text = inputPasswordHide.text;
        }
    }

    public void OnClickForgotPassword()
    {
        windowPasswordRecovery.SetActive(true);
        windowAuthorization.SetActive(false);
    }

    public void OnClickLoginIn()
    {
        errorAuthorization.gameObject.SetActive(false);

        // The password is checked first; when it fails, the number is not checked, so only the
        // password error shows.
        if (!TestPassword())
        {
            return;
        }

        if (TestPhoneNumber())
        {
            SignIn();
        }
    }

    public void EndStartPassword()
    {
        // This runs for the error display; the result is not used.
        TestPassword();
    }

    public void ChangeStartPassword()
    {
        errorNumberPhoneText.gameObject.SetActive(false);
        passwordErrorText.gameObject.SetActive(false);
        errorAuthorization.gameObject.SetActive(false);
    }

    public void ChangeEditTextNumberPhone()
    {
        errorNumberPhoneText.gameObject.SetActive(false);
        passwordErrorText.gameObject.SetActive(false);
        errorAuthorization.gameObject.SetActive(false);
    }

    public void EndEditTextNumberPhone()
    {
        TestPhoneNumber();
    }

    public void OnClickSignIn()
    {
        SceneManager.LoadSceneAsync("Registration");
    }

    string TestCodeCountry()
    {
        NORROREL.CountryPhoneData cd = phoneCodes.GetCountry(indexCountry);

        if (cd == null)
        {
            Handheld.Vibrate();
            errorNumberPhoneText.gameObject.SetActive(true);
            errorNumberPhoneText.text = Clocalization.GetLocalizationText(273);
            return null;
        }

        errorNumberPhoneText.gameObject.SetActive(false);

        return cd.Code;
    }

    bool TestPhoneNumber()
    {
        // Only digits are counted, so the mask's spaces do not add to the length.
        int length = inputNumberPhone.GetComponent<CInMaskPhoneNum>().GetInputText().Length;

        if (length == 0)
        {
            Handheld.Vibrate();
            errorNumberPhoneText.gameObject.SetActive(true);
            errorNumberPhoneText.text = Clocalization.GetLocalizationText(262);
            return false;
        }

        // Exactly ten digits are required; for example, "701 123 45" has eight digits and fails.
        if (length != 10)
        {
            Handheld.Vibrate();
            errorNumberPhoneText.gameObject.SetActive(true);
            errorNumberPhoneText.text = Clocalization.GetLocalizationText(263);
            return false;
        }

        errorNumberPhoneText.gameObject.SetActive(false);

        return true;
    }

    bool TestPassword()
    {
        // The password is read from whichever password field is shown.
        string passText = IsHidePasword ? inputPasswordHide.text : inputPasswordUnHide.text;

        if (passText.Length == 0)
        {
            Handheld.Vibrate();
            passwordErrorText.gameObject.SetActive(true);
            passwordErrorText.text = Clocalization.GetLocalizationText(264);
            return false;
        }

        if (passText.Length < 6)
        {
            Handheld.Vibrate();
            passwordErrorText.gameObject.SetActive(true);
            passwordErrorText.text = Clocalization.GetLocalizationText(265);
            return false;
        }

        passwordErrorText.gameObject.SetActive(false);

        return true;
    }
}
