using UnityEngine;

/// <summary>
/// Класс обработки интрфейса отправки приглашения для добавления в друзья
/// </summary>
public class WindowSendInviteFriend : MonoBehaviour 
{
    /// <summary>
    /// Окно профиля игрока
    /// </summary>
    public GameObject windowPlayerProfile;

    /// <summary>
    /// Окно успешной отправки приглашения для добавления в друзья
    /// </summary>
    public GameObject windowSuccessFullySentInviteFriend;

    void Start () 
    {
		
	}
	
	void Update () 
    {
		
	}

    /// <summary>
    /// Обработчик события 'Отправить приглашение' (кнопки)
    /// </summary>
    public void OnClickSendInvite()
    {
        // No request is sent here. The button only switches to the success window.
        gameObject.SetActive(false);
        windowSuccessFullySentInviteFriend.SetActive(true);
    }

    /// <summary>
    /// Обработчик события 'Отмена' (кнопки) 
    /// </summary>
    public void OnClickCancel()
    {
        // Cancel returns to the player profile.
        gameObject.SetActive(false);
        windowPlayerProfile.SetActive(true);
    }
}
