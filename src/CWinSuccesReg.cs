using System.Collections;
using UnityEngine;
using NORROREL;
using UnityEngine.SceneManagement;

public class CWinSuccesReg : MonoBehaviour 
{
    public string NameShowKeyInMenu;
    public string NameShowKeyInGame;

    private IEnumerator currentRequest;

    void OnEnable()
    {
        // Signs in 4 seconds after this message appears. Invoke calls the method by name, so
        // renaming LoadAuthorization breaks this silently.
        Invoke("LoadAuthorization", 4);
    }

    void LoadAuthorization()
    {
        // Any value other than "hide" lets the guides show, so the new account sees both again.
        PlayerPrefs.SetString(NameShowKeyInMenu, "show");
        PlayerPrefs.SetString(NameShowKeyInGame, "show");

        // Создание запроса на получение пользователя
        SignInRequest request = new SignInRequest(RegistrationManager.Instance.phone, RegistrationManager.Instance.password);

        // регистрация обработчика события успешной загрузки
        request.SuccessHandler = RequestSuccess_Autorization;

        // регистрация обработчика события ошибки загрузки
        request.ErrorHandler = RequestError_Autorization;

        // Uses the phone and password kept in RegistrationManager during registration.
        currentRequest = request.Send();

        StartCoroutine(currentRequest);
    }

    /// <summary>
    /// Метод вызываемый в случае успешной авторизации
    /// </summary>
    /// <param name="response">Информация об авторизированном пользователе</param>
    void RequestSuccess_Autorization(JsonRpcResponseUser response)
    {
        // Сохранения авторизации
        AuthorizationManager.Instance().SaveAuthorization(response.Result.User);

        PlayerPrefs.SetString("MainMenuOpenWindow", "MainMenu");

        // Загрузка сцены игры
        SceneManager.LoadSceneAsync("MainMenu");
    }

    /// <summary>
    /// Обработчик запроса при ошибке во время запроса 
    /// на авторизацию
    /// </summary>
    /// <param name="response">Причина ошибки</param>
    void RequestError_Autorization(JsonRpcResponseUser response)
    {
        // Когда входа не произошло возвращаем сцену авторизации
        SceneManager.LoadSceneAsync("Authorization");
    }
}
