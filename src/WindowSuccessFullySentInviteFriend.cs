using UnityEngine;

/// <summary>
/// Класс обработки интерфейса успешной отправки приглашения
/// </summary>
public class WindowSuccessFullySentInviteFriend : MonoBehaviour
{
    /// <summary>
    /// Окно профиля игрока
    /// </summary>
    public GameObject windowPlayerProfile;

    void Start()
    {
       
    }

    void Update()
    {

    }

    /// <summary>
    /// Обработчик события 'Готово' (кнопки)
    /// </summary>
    public void OnClickDone()
    {
        // Done closes this message and returns to the player profile.
        gameObject.SetActive(false);
        windowPlayerProfile.SetActive(true);
    }
}
