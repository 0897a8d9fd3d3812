using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using NORROREL;

using UnityEngine.SceneManagement;

/// <summary>
/// Final registration step, where sign-up is sent only after the agreement toggle is on.
/// </summary>
public class WindowAgreement : Window 
{
    /// <summary>
    /// Кнопка подтверждения согласия
    /// </summary>
    public Button btnYesAgreement;

    /// <summary>
    /// Ссылка на окно ввода пароля
    /// </summary>
    public GameObject windowPassword;

    /// <summary>
    /// Ссылка на окно сообщения об успешнои регистрации
    /// </summary>
    public GameObject windowSuccessfullyRegistered;

    private IEnumerator currentRequest;

    // Все еще происходит процесс регистрации
    private bool IsAuthorization;

    // Компонент согласие
    private Toggle toggleIAgree;

    void Start()
    {
        // Takes the first Toggle among the children. It is found in Start, so the handlers expect
        // Start to have run.
        toggleIAgree = GetComponentInChildren<Toggle>();
    }

    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            // В случае выхода возвращаемся к окну ввода пароля
            OnClickBack();
        }
    }

    /// <summary>
    /// Обработчик срабатывающий каждый раз когда меняется значение тога
    /// </summary>
    public void OnToggleValueChanged()
    {
        // Кнопка доступна только при выбранном тогле
        btnYesAgreement.interactable = toggleIAgree.isOn;
    }

    /// <summary>
    /// Обработчик нажатия кнопки НАЗАД
    /// </summary>
    public void OnClickBack()
    {
        // Leaving stops a sign-up request in flight, so no handler will clear the flag.
        IsAuthorization = false;
        gameObject.SetActive(false);
        windowPassword.SetActive(true);
    }

    /// <summary>
    /// Обработчик нажатия завершения регистрации
    /// </summary>
    public void OnClickFinishRegistration()
    {
        // Нужно проверить согласие пользователя
        if (toggleIAgree.isOn)
        {
            // Регистрация уже запушена просто выходим
            if (IsAuthorization)
            {
                return;
            }

            // Создание запроса регистрации
            SignUpRequest request = new SignUpRequest(RegistrationManager.Instance.phone, 1, 
                RegistrationManager.Instance.countryId, RegistrationManager.Instance.nickname, 
                RegistrationManager.Instance.password, 1, "", 
                null, RegistrationManager.Instance.lang);

            // регистрация обработчика события успешной загрузки
            request.SuccessHandler = RequestSuccess;

            // регистрация обработчика события ошибки загрузки
            request.ErrorHandler = RequestError;

            // All sign-up data comes from RegistrationManager as filled in by the earlier
            // registration windows.
            currentRequest = request.Send();

            StartCoroutine(currentRequest);

            // Stays set while the sign-up request is in flight, so repeated taps return early
            // until a handler clears it.
            IsAuthorization = true;
        }
    }

    private void RequestSuccess(JsonRpcResponse response)
    {
        // Успешная отправка сообщения об успешной регистраци
        IsAuthorization = false;
        gameObject.SetActive(false);
        windowSuccessfullyRegistered.SetActive(true);
        // Logs the whole response serialized with Newtonsoft.Json.
        Debug.Log(Newtonsoft.Json.JsonConvert.SerializeObject(response));
    }

    private void RequestError(JsonRpcResponse response)
    {
        Debug.Log(Newtonsoft.Json.JsonConvert.SerializeObject(response));
        IsAuthorization = false;
        // Any sign-up error returns to the start of authorization.
        SceneManager.LoadSceneAsync("Authorization");
    }
}
