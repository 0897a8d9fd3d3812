using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using NORROREL;
using UnityEngine.SceneManagement;

/// <summary>
/// Registration step for nickname and country. Both must pass before the SMS window opens.
/// </summary>
public class WindowNickname : Window 
{
    /// <summary>
    /// Текстовое поле Никнейма
    /// </summary>
    public Text nicknameText;

    /// <summary>
    /// Текст ошибки Никнейма
    /// </summary>
    public Text ErrorText_Nick;

    /// <summary>
    /// Объект ошибки Страны
    /// </summary>
    public GameObject ErrorText_Country;

    /// <summary>
    /// Объект окна ввода SMS
    /// </summary>
    public GameObject WindowSMS;

    /// <summary>
    /// Текст выбраной страны
    /// </summary>
    public Text countryName;

    /// <summary>
    /// Объект выбора страны
    /// </summary>
    public GameObject winCountrySelect;

    private CWinCountrySelect winCountry;

    private IEnumerator currentRequest;

    /// <summary>
    /// Обьект получения списка стран
    /// </summary>
    private CPhoneCodes phoneCodes;

    void Start()
    {
        phoneCodes = FindObjectOfType<CPhoneCodes>();
        winCountry = winCountrySelect.GetComponent<CWinCountrySelect>();

        // Errors stay hidden until a check fails.
        ErrorText_Nick.gameObject.SetActive(false);
        ErrorText_Country.SetActive(false);

        StartCoroutine(GetCountry());
    }

    /// <summary>
    /// Корутина получения страны по умолчанию
    /// </summary>
    /// <returns></returns>
    private IEnumerator GetCountry()
    {
        while (!phoneCodes.IsLoadCodes())
        {
            yield return null;
        }

        // A negative id means no country is chosen yet. Only the displayed name falls back to id
        // 0, and RegistrationManager keeps the negative value, so SendRequestNickname still
        // demands a choice.
        int countryId = RegistrationManager.Instance.countryId;

        if (countryId < 0)
        {
            countryId = 0;
        }

        CountryPhoneData countryInfo = phoneCodes.GetCountry(phoneCodes.GetCountryIndex(countryId));
        countryName.text = countryInfo.Name + "/" + countryInfo.NameNative;
    }

    public void OnClickSelectCountry()
    {
        // There is no load check here, because SelectedCountry ignores picks until the list has
        // loaded.
        winCountry.Show(this);
    }

    private void SelectedCountry(int index)
    {
        if (!phoneCodes.IsLoadCodes())
        {
            return;
        }

        CountryPhoneData countryInfo = phoneCodes.GetCountry(index);

        // SendRequestNickname checks the index, while the sign-up request sends the id.
        RegistrationManager.Instance.countryIndex = index;
        RegistrationManager.Instance.countryId = countryInfo.Id;

        countryName.text = countryInfo.Name + "/" + countryInfo.NameNative;

        ErrorText_Country.SetActive(false);
    }

    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            OnClickBack();
        }
    }

    #region Request

    /// <summary>
    /// Метод отправки запроса на уникальность псевдонима
    /// </summary>
    public void SendRequestNickname()
    {
        // Checks run in order: length first, then country, then the server.
        if(!TestNickName())
        {
            return;
        }

        if (RegistrationManager.Instance.countryIndex < 0)
        {
            Handheld.Vibrate();
            ErrorText_Country.SetActive(true);

            return;
        }

        // Asks the server whether the typed nickname is free.
        NicknameConfirmRequest request= new NicknameConfirmRequest("User", "nickname", nicknameText.text);

        // регистрация обработчика события успешной загрузки
        request.SuccessHandler = TestRequestSuccess;

        // регистрация обработчика события ошибки загрузки
        request.ErrorHandler = TestRequestError;

        currentRequest = request.Send();

        StartCoroutine(currentRequest);
    }

    /// <summary>
    /// Метод вызываемый при ответе на запрос проверки псевдонимы
    /// </summary>
    /// <param name="response">уникальность псевдонимы</param>
    private void TestRequestSuccess(JsonRpcResponse response)
    {
        // Only 1 counts as unique. Any other value is treated as taken.
        if (Convert.ToByte(response.Result["isUnique"]) == 1)
        {
            // Stops the request coroutine before this window is disabled. The nickname is stored
            // only after the server confirms it.
            StopCoroutine(currentRequest);
            currentRequest = null;

            // Все корректно запомиаем 
            RegistrationManager.Instance.nickname = nicknameText.text;

            // Выключаем окно никнейма и включаем окно sms
            this.gameObject.SetActive(false);
            this.WindowSMS.SetActive(true);
        }
        else
        {
            Handheld.Vibrate();
            ErrorText_Nick.gameObject.SetActive(true);
            // Message 250 is shown for a taken nickname, and 274 for one that is too short.
            ErrorText_Nick.text = Clocalization.GetLocalizationText(250);
            currentRequest = null;
            Debug.Log("Error");
        }
    }

    private void TestRequestError(JsonRpcResponse response)
    {
        // A failed check is shown like a taken nickname, so the user can try again.
        Handheld.Vibrate();
        ErrorText_Nick.gameObject.SetActive(true);
        ErrorText_Nick.text = Clocalization.GetLocalizationText(250);
        currentRequest = null;
    }

    #endregion

    #region UI_Event

    /// <summary>
    /// Метод обрабатывающий событие возвращение назад
    /// </summary>
    public void OnClickBack()
    {
        // Back leaves registration by reloading the Authorization scene.
        SceneManager.LoadSceneAsync("Authorization");
    }

    /// <summary>
    /// Метод обрабатывающий событие добавления нового символа в никнейм
    /// </summary>
    public void ChangeTextNickname()
    {
        // Cleared on every keystroke, and shown again at the end of editing if the name is still
        // short.
        ErrorText_Nick.gameObject.SetActive(false);
    }

    public void EndEditTextNickname()
    {
        // The result is ignored here, because this only shows or hides the error.
        TestNickName();
    }

    /// <summary>
    /// Метод проверки никнема на валидность
    /// </summary>
    /// <returns></returns>
    bool TestNickName()
    {
        // Проверяем минимальную длину ника она равна 4 символам
        if (nicknameText.text.Length < 4)
        {
            // With fewer than 4 characters the phone vibrates, the error shows, and no request is
            // sent.
            Handheld.Vibrate();
            ErrorText_Nick.gameObject.SetActive(true);
            ErrorText_Nick.text = Clocalization.GetLocalizationText(274);
            return false;
        }

        // Скользим условиям все корректно
        ErrorText_Nick.gameObject.SetActive(false);
        return true;
    }

    #endregion
}
