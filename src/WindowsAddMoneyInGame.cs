using UnityEngine;

/// <summary>
/// Класс обработки события интерфейса 'добавления денег в игру'
/// </summary>
public class WindowsAddMoneyInGame : MonoBehaviour 
{
    /// <summary>
    /// Окно главного меню
    /// </summary>
    public GameObject windowMainMenu;

    /// <summary>
    /// Функция вызывающаяся каждый кадр
    /// </summary>
    private void Update() 
    {
        // В случае нажатии кнопки эскейп возвращаемся на главную страницу
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape behaves the same as the back button and returns to the main menu.
            OnPressBackToAll();
        }
    }

    #region NonStatic Method

    /// <summary>
    /// Метод обрабатывающий нажатия кнопки 'Назад'
    /// </summary>
    public void OnPressBackToAll()
    {
        gameObject.SetActive(false);
        windowMainMenu.SetActive(true);
    }

    #endregion
}
