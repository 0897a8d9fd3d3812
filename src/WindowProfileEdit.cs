using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using NORROREL;

/// <summary>
/// Класс обработки интерфейса "окно редактирования профиля пользователя"
/// </summary>
public class WindowProfileEdit : MonoBehaviour 
{
    /// <summary>
    /// Объект менеджера
    /// </summary>
    public GameObject manager;

    /// <summary>
    /// Окно главного меню
    /// </summary>
    public GameObject windowMainMenu;

    /// <summary>
    /// Окно редактора профиля игрока
    /// </summary>
    public GameObject windowPlayerProfile;

    /// <summary>
    /// Окно выбора страны профиля
    /// </summary>
    public GameObject windowCountry;

    /// <summary>
    /// Поле ввода псевдонима
    /// </summary>
    public InputField inputNickName;

    /// <summary>
    /// Поле ввода информации о себе
    /// </summary>
    public InputField inputAbout;

    /// <summary>
    /// Объект ошибки, индицирующий о том, что данный псевдоним уже занят
    /// </summary>
    public GameObject errorUserName;

    /// <summary>
    /// Текст длины поля ввода о себе
    /// </summary>
    public Text TextLenAbout;

    /// <summary>
    /// Иконка аватара
    /// </summary>
    public Image avatarIco;

    /// <summary>
    /// Объект для смены изображения аватара
    /// </summary>
    public GameObject inputChangeAvararArea;

    /// <summary>
    /// Окно выбора страны для профиля
    /// </summary>
    public GameObject winCountrySelect;

    /// <summary>
    /// Текст Выбранная страна
    /// </summary>
    public Text textCountryName;

    private CWinCountrySelect winCountry;

    /// <summary>
    /// Объект проверки на уникальность псевдонима
    /// </summary>
    private CIsUniqueNickName testIsUnique;

    /// <summary>
    /// Объект редактирования профиля 
    /// </summary>
    private CProfilEdit profileEdit;

    /// <summary>
    /// Объект получения списка стран 
    /// </summary>
    private CPhoneCodes phoneCodes;

    /// <summary>
    /// Объект загрузки аватара
    /// </summary>
    private CAvatarUpload avatarUpload;

    /// <summary>
    /// Иконка аватара по умолчанию
    /// </summary>
    private Sprite icoDefault;

    /// <summary>
    /// Правильный ли псевдоним
    /// </summary>
    private bool isNickNameCorrect;

    /// <summary>
    /// Текущий выбранный индекс страны
    /// </summary>
    private int countryIndex;

    /// <summary>
    /// IO процесс
    /// </summary>
    private bool f_IsIO;

    /// <summary>
    /// Идинтификатор вновь выбраного аватара
    /// </summary>
    private ulong? newAvatarId;

    /// <summary>
    /// Awake runs before the first OnEnable, so this captures the sprite set in the scene before
    /// any downloaded avatar replaces it.
    /// </summary>
    void Awake()
    {
        // Запоминание аватара по умолчанию
        icoDefault = avatarIco.sprite;
    }

    /// <summary>
    /// On first activation OnEnable runs before Start, so these references are not yet set at that
    /// point. GetCountry looks up phoneCodes itself for that reason.
    /// </summary>
    void Start()
    {
        // Получение объекта редактирования профиля и проверки псевдонима 
        profileEdit = FindObjectOfType<CProfilEdit>();
        avatarUpload = FindObjectOfType<CAvatarUpload>();
        testIsUnique = FindObjectOfType<CIsUniqueNickName>();

        winCountry = windowCountry.GetComponent<CWinCountrySelect>();
    }

    /// <summary>
    /// Корутина получения списка стран с сервера
    /// </summary>
    /// <returns></returns>
    private IEnumerator GetCountry()
    {
        phoneCodes = FindObjectOfType<CPhoneCodes>();
        phoneCodes.ReadPhoneCodes();

        // Ждем получение списка
        while (!phoneCodes.IsLoadCodes())
        {
            yield return null;
        }

        // Получаем выбраную страну
        countryIndex = phoneCodes.GetCountryIndex(PlayerPrefs.GetInt("countryId"));
        PrintCountry();
    }


    void Update()
    {
        // Если нажата кнопка Esc переходим на главную страницу
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            gameObject.SetActive(false);
            windowMainMenu.SetActive(true);
        }
    }

    /// <summary>
    /// В случае включения окна проверяем поля ввода их текст
    /// а так же проверяем не поменял ли юзер аватар
    /// </summary>
    private void OnEnable()
    {
        // Проверка аватара
        string avatarUrl = PlayerPrefs.GetString("avatarurl");
        // An empty stored URL means no custom avatar, so the default sprite is restored.
        if(avatarUrl != "")
        {
            // Blocks OnSwitchAvatar until SetUserTexture clears the flag.
            f_IsIO = true;
            FindObjectOfType<GameManager>().GetSprite(avatarUrl, SetUserTexture);
        }
        else
        {
            avatarIco.sprite = icoDefault;
        }

        // Инициализация полей ввода
        inputNickName.text = PlayerPrefs.GetString("nickname");
        inputAbout.text = PlayerPrefs.GetString("about");

        // По умолчанию псевдоним уже проверен и корректен
        isNickNameCorrect = true;

        // An avatar uploaded but not saved is dropped with the other unsaved edits.
        newAvatarId = null;

        errorUserName.SetActive(false);

        PrintAboutLenght();

        // Получаем и инициализируем страну
        StartCoroutine(GetCountry());
    }

    /// <summary>
    /// Установка текстуры аватара пользователя
    /// </summary>
    /// <param name="sprite">Новый спрайт</param>
    private void SetUserTexture(Sprite sprite)
    {
        avatarIco.sprite = sprite;
        f_IsIO = false;
    }

    /// <summary>
    /// Печать страны 
    /// </summary>
    private void PrintCountry()
    {
        CountryPhoneData country = phoneCodes.GetCountry(countryIndex);
        textCountryName.text = country.Name + "/" + country.NameNative;
    }

    /// <summary>
    /// Расчитывает и выводит на экран длинну поля ввода о себе 
    /// относительно его максимальной длинны
    /// </summary>
    private void PrintAboutLenght()
    {
        // Shows the current length against 140, e.g. "37/140". The text itself is not trimmed
        // here.
        TextLenAbout.text = inputAbout.text.Length + "/140";
    }

    /// <summary>
    /// Метод вызываемый выбранной страной
    /// </summary>
    /// <param name="index">индекс выбранной страны</param>
    private void SelectedCountry(int index)
    {
        countryIndex = index;
        PrintCountry();
    }

    #region NonStatic Method

    /// <summary>
    /// Метод открывает интрефейс выбра страны
    /// </summary>
    public void OnClickSelectCountry()
    {
        // phoneCodes is assigned only once GetCountry has run, and the picker needs the loaded
        // list, so earlier clicks are ignored.
        if (phoneCodes.IsLoadCodes())
        {
            winCountry.Show(this);
        }
    }

    /// <summary>
    /// Метод перезагрузки настроек
    /// </summary>
    public void OnPressReload()
    {
        // Rebuilds every field from PlayerPrefs, which discards unsaved edits.
        OnEnable();
    }

    /// <summary>
    /// Метод смены аватара
    /// </summary>
    public void OnSwitchAvatar()
    {
        // Ignored while an avatar download or upload is in progress.
        if(!f_IsIO)
        {
            // 2048 is passed to NativeGallery as the maxSize of the picked image.
            SwitchAvatar(2048);
        }
    }

    void SwitchAvatar(int maxSize)
    {
        NativeGallery.GetImageFromGallery((path) =>
        {
            // path is null when the user cancels the gallery.
            if (path != null)
            {
                // Stays set until AvatarUploadSuccess or AvatarUploadError runs.
                f_IsIO = true;
                avatarUpload.AvatarUpload(path, AvatarUploadSuccess, AvatarUploadError);
            }
        }, "Select avatar image", "image/*", maxSize);
    }

    /// <summary>
    /// Метод обрабатывающий нажатие кнопки "Назад".
    /// Закрывает текущее окно и открывает главное меню
    /// </summary>
    public void OnClickBack()
    {
        gameObject.SetActive(false);
        windowMainMenu.SetActive(true);
    }

    /// <summary>
    /// Метод обрабатывающий нажатие кнопки "Готово"
    /// </summary>
    public void OnClickDone()
    {
        StartCoroutine(PressDone());
    }

    #endregion

    #region InputField

    /// <summary>
    /// Метод преобразующий текстовое поле после каждого нажатия кнопки
    /// </summary>
    public void OnValueChangeAbout()
    {
        PrintAboutLenght();
    }

    /// <summary>
    /// Метод обрабатывающий действие возникшие после объекта
    /// текстового поля ввода псевдонима
    /// </summary>
    public void OnEndEditNickName()
    {
        // The user's own nickname needs no uniqueness check, so going back to it clears an
        // earlier failed check.
        if(inputNickName.text != PlayerPrefs.GetString("nickname"))
        {
            SendRequestNickname();
        }
        else
        {
            isNickNameCorrect = true;
            errorUserName.SetActive(false);
        }
    }

    #endregion

    #region callback

    private void AvatarUploadSuccess(BaseJsonRpcResponse response)
    {
        var r = (JsonRpcResponseAvatarUpload)response;

        // Kept so PressDone sends this id instead of the stored "avatarid".
        newAvatarId = r.Result.id;
        f_IsIO = false;

        // Only shown here: the stored avatar address changes when the profile is saved.
        if(r.Result.url != null)
        {
            FindObjectOfType<GameManager>().GetSprite(r.Result.url, SetUserTexture);
        }
        else
        {
            avatarIco.sprite = icoDefault;
        }
    }

    private void AvatarUploadError(BaseJsonRpcResponse response)
    {
        f_IsIO = false;
    }

    private IEnumerator PressDone()
    {
        // SendRequestNickname sets isNickNameCorrect to false before asking, so waiting here lets
        // the pending answer decide.
        while(testIsUnique.IsIOProcess())
        {
            yield return null;
        }
        // Done does nothing while the nickname is taken or its check failed. Without a new upload,
        // the avatar id stored at the last save is sent again.
        if (isNickNameCorrect)
        {
            // Запрос редактирование профиля
            profileEdit.ProfileEdit(
                inputNickName.text, 
                PlayerPrefs.GetString("password"),
                inputAbout.text,
                newAvatarId ?? System.Convert.ToUInt64(PlayerPrefs.GetString("avatarid")),
                    (uint)phoneCodes.GetCountry(countryIndex).Id, ProfileEditRequestSuccess, ProfileEditRequestError);
        }
    }

    private void ProfileEditRequestSuccess(BaseJsonRpcResponse response)
    {
        var res = (JsonRpcResponseProfileEdit)response;

        // The stored values come from the server's reply, not from the input fields.
        PlayerPrefs.SetString("nickname", res.Result.nickname);
        PlayerPrefs.SetString("about", res.Result.about);
        PlayerPrefs.SetString("avatarurl", res.Result.avatarURI);
        PlayerPrefs.SetInt("countryId", res.Result.countryId);

        // "avatarid" changes only after a successful upload.
        if(newAvatarId != null)
        {
            PlayerPrefs.SetString("avatarid", newAvatarId.Value.ToString());
        }

        gameObject.SetActive(false);
        windowPlayerProfile.SetActive(true);
    }

    private void ProfileEditRequestError(BaseJsonRpcResponse response)
    {

    }

    #endregion

    #region Request

    /// <summary>
    /// Метод отправки запроса на уникальность псевдонима
    /// </summary>
    public void SendRequestNickname()
    {
        // Names under 4 characters are not checked, and isNickNameCorrect keeps its previous
        // value.
        if (inputNickName.text.Length < 4)
        {
            return;
        }

        // Cleared first so PressDone cannot submit before the reply arrives.
        isNickNameCorrect = false;
        // проверка на уникальность
        testIsUnique.TestIsUniqueNickName(inputNickName.text, TestRequestSuccess, TestRequestError);
    }

    /// <summary>
    /// Метод вызываемый при ответе на запрос проверки псевдонима
    /// </summary>
    /// <param name="response">уникальность псевдонима</param>
    private void TestRequestSuccess(BaseJsonRpcResponse response)
    {
        // The verdict is read from the checker object, not from the response.
        if (testIsUnique.IsNickNameUnique() == IsUnique.Unique)
        {
            isNickNameCorrect = true;
        }
        else
        {
            ErrorNewNickName();
        }
    }

    /// <summary>
    /// A failed request is treated like a taken nickname.
    /// </summary>
    private void TestRequestError(BaseJsonRpcResponse response)
    {
        ErrorNewNickName();
    }

    /// <summary>
    /// Метод вывода сообщения об Ошибке имени
    /// </summary>
    private void ErrorNewNickName()
    {
        isNickNameCorrect = false;
        // Each failure starts its own 3-second timer. When timers overlap, the first one to finish
        // hides the message.
        StartCoroutine(ViewErrorNickName());
    }

    /// <summary>
    /// Метод скрывающий ошибку через 3 секунды
    /// </summary>
    private IEnumerator ViewErrorNickName()
    {
        // Вибрирование
        Handheld.Vibrate();

        // Включаем изображение об ошибке
        errorUserName.SetActive(true);

        yield return new WaitForSeconds(3);

        // Отключаем изображение об ошибке
        errorUserName.SetActive(false);
    }

    #endregion
}
