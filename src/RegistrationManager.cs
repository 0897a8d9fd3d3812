/*
 * Holds the data gathered during registration and switches between its step windows, showing one
 * at a time. Awake registers the first instance as Instance, converts the saved country id to an
 * index through CPhoneCodes, and allows both portrait rotations. Start opens the nickname step.
 * From the SMS step, verify moves to the password window and back returns to the nickname window.
 */
using UnityEngine;

public class RegistrationManager : MonoBehaviour
{
    public string phone;
    public int countryId;
    public int countryIndex = 0;
    public string nickname;
    public string password;
    public string lang;


    public GameObject WindowNickname;
    public GameObject WindowSMS;
    public GameObject WindowPassword;
    public GameObject WindowAgreement;
    public GameObject WindowSuccessfullyRegistered;

    public static RegistrationManager Instance;
    void Awake()
    {
        // Later instances leave Instance on the first one but still load their own country data.
        if (Instance == null)
        {
            Instance = this;
        }

        // With no saved countryId, GetInt returns 0, and 0 is what gets looked up.
        countryId = PlayerPrefs.GetInt("countryId");
        countryIndex = FindObjectOfType<NORROREL.CPhoneCodes>().GetCountryIndex(countryId);

        Screen.autorotateToLandscapeLeft = false;
        Screen.autorotateToLandscapeRight = false;
        Screen.autorotateToPortrait = true;
        Screen.autorotateToPortraitUpsideDown = true;
    }

    void Start()
    {
        WindowNickname.SetActive(true);
        WindowSMS.SetActive(false);
        WindowPassword.SetActive(false);
        WindowAgreement.SetActive(false);
        WindowSuccessfullyRegistered.SetActive(false);
    }

    public void OnClickVerifyWindowSMS()
    {
        WindowNickname.SetActive(false);
        WindowSMS.SetActive(false);
        WindowPassword.SetActive(true);
        WindowAgreement.SetActive(false);
        WindowSuccessfullyRegistered.SetActive(false);
    }

    public void OnBackWithWindowSMS()
    {
        WindowNickname.SetActive(true);
        WindowSMS.SetActive(false);
        WindowPassword.SetActive(false);
        WindowAgreement.SetActive(false);
        WindowSuccessfullyRegistered.SetActive(false);
    }

}
