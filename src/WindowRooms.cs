using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using NORROREL;

/// <summary>
/// Класс обработки интерфейса лобби игровых столов
/// </summary>
public class WindowRooms : MonoBehaviour 
{
    /// <summary>
    /// Окно главного меню
    /// </summary>
    public GameObject windowMainMenu;

    /// <summary>
    /// Окно создания игрового стола
    /// </summary>
    public GameObject windowCreateRoom;

    /// <summary>
    /// Окно поиска игрвого стола
    /// </summary>
    public GameObject windowSearch;

    /// <summary>
    /// Кнопка пределов интерфейса
    /// </summary>
    public GameObject btnSearchInterface;

    /// <summary>
    /// Родительский объект контейнера элементов
    /// </summary>
    public GameObject parentItemObject;

    /// <summary>
    /// Префаб элемента обработки
    /// </summary>
    public GameObject itemRoomPrefab;

    /// <summary>
    /// Поле ввода для поиска
    /// </summary>
    public InputField inputSearch;

    /// <summary>
    /// Объект индицирующий об закгрузке
    /// </summary>
    public GameObject download;

    /// <summary>
    /// Объект выходящий к игровым комнатам
    /// </summary>
    private CGameRoomList gameRoomList;

    /// <summary>
    /// Объект выходящий к списку игровых комнат
    /// </summary>
    private CSearchGameRoomList gameRoomListSearch;

    /// <summary>
    /// Passed to every CRoomItem row.
    /// </summary>
    private MainMenuManager manager;

    /// <summary>
    /// Текущий объект выполнения сопрограммы
    /// </summary>
    private Coroutine corUpdateRoomList;

    /// <summary>
    /// Чередование цвета элементов списка
    /// </summary>
    private bool fColor = true;

    void Awake()
    {
        // Получение менеджера
        manager = FindObjectOfType<MainMenuManager>();

        // Получение объекта выхода к списку игровых комнат
        gameRoomList = FindObjectOfType<CGameRoomList>();
        gameRoomListSearch = FindObjectOfType<CSearchGameRoomList>();
    }

    /// <summary>
    /// Refreshes every 15 seconds. The first wait comes before the request because the caller has
    /// just loaded the list. Success handlers stop and restart this loop, so the next refresh comes
    /// 15 s after the last result.
    /// </summary>
    private IEnumerator ReLoadRoomList()
    {
        while (true)
        {
            yield return new WaitForSeconds(15);

            // An active btnSearchInterface marks search-results mode. In that mode the refresh
            // repeats the search with the current inputSearch text.
            if (btnSearchInterface.activeSelf)
            {
                OnClickStartSearch();
            }
            else
            {
                // Запрос списка игровых комнат
                gameRoomList.ReadRooms(ReadRoomListSuccess, ReadRoomListError);
            }
        }
    }

    /// <summary>
    /// true restarts loading and the timer through OnEnable, while false only stops the timer.
    /// </summary>
    public void SetUpdate(bool on)
    {
        if (on)
        {
            OnEnable();
        }
        else
        {
            if (corUpdateRoomList != null)
            {
                StopCoroutine(corUpdateRoomList);
            }
        }
    }

    /// <summary>
    /// Событие вызывается при относительном включении обьекта
    /// </summary>
    void OnEnable()
    {
        // OnEnable is also called from SetUpdate, possibly while the window is hidden.
        if(!gameObject.activeSelf)
        {
            return;
        }

        // Only one refresh loop may run at a time.
        if (corUpdateRoomList != null)
        {
            StopCoroutine(corUpdateRoomList);
        }

        if (btnSearchInterface.activeSelf)
        {
            OnClickStartSearch();
        }
        else
        {
            // Запрос списка игровых комнат
            gameRoomList.ReadRooms(ReadRoomListSuccess, ReadRoomListError);
        }

        corUpdateRoomList = StartCoroutine(ReLoadRoomList());
    }

    /// <summary>
    /// Событие вызывается при относительном выключении обьекта
    /// </summary>
    void OnDisable()
    {
        if (corUpdateRoomList != null)
        {
            StopCoroutine(corUpdateRoomList);
        }
    }

    /// <summary>
    /// Функция вызывающаяся каждый кадр
    /// </summary>
	void Update ()
    {
        // В случае нажатии кнопки эскейп возвращаемся на главную страницу
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            OnClickMainMenu();
        }
	}

    /// <summary>
    /// Метод вызываемый в случае успешной загрузки страницы списка игровых комнат
    /// </summary>
    /// <param name="response"></param>
    private void ReadRoomListSuccess(BaseJsonRpcResponse response)
    {
        // Когда окно закрыто
        if(!gameObject.activeSelf)
        {
            return;
        }

        download.SetActive(false);

        // Restarts the colour alternation so the first row always gets the same colour.
        fColor = true;


        if (corUpdateRoomList != null)
        {
            StopCoroutine(corUpdateRoomList);
        }


        // Уничтожаем все запасы
        for (int i = 0; i < parentItemObject.transform.childCount; i++)
        {
            Destroy(parentItemObject.transform.GetChild(i).gameObject);
        }

        // Прогоняем по всему листу комнат
        foreach (GameRoomInfo room in gameRoomList.GetRooms())
        {
            // Создание обьекта
            GameObject itemGo = Instantiate(itemRoomPrefab, new Vector3(0, 0, 0), Quaternion.identity);

            // Инициализируем данные внутри созданного объекта данными из комнаты
            itemGo.GetComponent<CRoomItem>().Initialized(fColor, room, manager);

            // Делаем созданный объект ребенком
            itemGo.transform.SetParent(parentItemObject.transform);

            // Перенастраиваем масштаб
            itemGo.transform.localScale = new Vector3(1, 1, 1);

            fColor = !fColor;
        }

        // Restarted here so the next refresh comes 15 s after this result.
        corUpdateRoomList = StartCoroutine(ReLoadRoomList());
    }

    /// <summary>
    /// Метод вызывающийся в случае ошибки во время загрузки страницы
    /// </summary>
    /// <param name="response">Обраная информация о ошибке</param>
    private void ReadRoomListError(BaseJsonRpcResponse response)
    {
        download.SetActive(false);
    }


    private void SearchRoomListSuccess(BaseJsonRpcResponse response)
    {

    }

    private void SearchRoomListError(BaseJsonRpcResponse response)
    {
        download.SetActive(false);
    }

    /// <summary>
    /// Receives all pages fetched so far. Pages with IsView set were drawn earlier, so only the
    /// rest are appended to the existing rows.
    /// </summary>
    private void ViewSearchRooms(List<CPageRooms> rooms)
    {
        void ViewPage(int page)
        {
            // Прогоняем по всему листу комнат
            foreach (GameRoomInfo room in rooms[page].gameRoomsData)
            {
                // Создание обьекта
                GameObject itemGo = Instantiate(itemRoomPrefab, new Vector3(0, 0, 0), Quaternion.identity);

                // Инициализируем данные внутри созданного объекта данными из комнаты
                itemGo.GetComponent<CRoomItem>().Initialized(fColor, room, manager);

                // Делаем созданный объект ребенком
                itemGo.transform.SetParent(parentItemObject.transform);

                // Перенастраиваем масштаб
                itemGo.transform.localScale = new Vector3(1, 1, 1);

                fColor = !fColor;
            }
        }

        // Когда окно закрыто
        if (!gameObject.activeSelf)
        {
            return;
        }

        download.SetActive(false);


        // With no pages, the current timer is left running.
        if (rooms.Count == 0)
        {
            return;
        }

        if (corUpdateRoomList != null)
        {
            StopCoroutine(corUpdateRoomList);
        }

        // Drawing starts at the first page not yet shown, and every page after it is drawn too.
        // With pages shown, shown, new, only the third is added.
        int i = 0;

        // Проверяем:
        for (; i < rooms.Count; i++)
        {
            // Если страничка еще не выводилась
            if (!rooms[i].IsView)
            {
                break;
            }
        }


        while ( i < rooms.Count)
        {
            ViewPage(i);
            // Marked so the next call for the same search skips it.
            rooms[i].IsView = true;
            i++;
        }

        corUpdateRoomList = StartCoroutine(ReLoadRoomList());
    }

    /// <summary>
    /// Обрабочик нажатия клопки назад событие объекта кнопки
    /// </summary>
    public void OnClickMainMenu()
    {
        gameObject.SetActive(false);

        windowMainMenu.SetActive(true);
    }

    /// <summary>
    /// Обрабочик нажатия клопки создания комнаты событие объекта кнопки
    /// </summary>
    public void OnClickCreateRoom()
    {
        gameObject.SetActive(false);
        windowCreateRoom.SetActive(true);
    }

    /// <summary>
    /// Обрабочик нажатия клопки поиска событие объекта кнопки
    /// </summary>
    public void OnClickSearch()
    {
        windowSearch.SetActive(true);
    }

    /// <summary>
    /// Обрабочик нажатия клопки начать поиск событие объекта кнопки
    /// </summary>
    public void OnClickStartSearch()
    {
        // Empty text is ignored, and the window stays in its current mode.
        if (inputSearch.text.Length > 0)
        {
            windowSearch.SetActive(false);
            btnSearchInterface.SetActive(true);

            // Each search starts a fresh list of rows.
            fColor = true;

            download.SetActive(true);

            // Уничтожаем все запасы
            for (int i = 0; i < parentItemObject.transform.childCount; i++)
            {
                Destroy(parentItemObject.transform.GetChild(i).gameObject);
            }

            // Rows are drawn by ViewSearchRooms.
            gameRoomListSearch.Search(inputSearch.text, ViewSearchRooms, SearchRoomListSuccess, SearchRoomListError);
        }
    }

    /// <summary>
    /// Обработчик нажатия кнопки назад в окне предела поиска
    /// </summary>
    public void OnClickBackToAll()
    {
        download.SetActive(true);

        // Уничтожаем все запасы
        for (int i = 0; i < parentItemObject.transform.childCount; i++)
        {
            Destroy(parentItemObject.transform.GetChild(i).gameObject);
        }

        // Запрос списка игровых комнат
        gameRoomList.ReadRooms(ReadRoomListSuccess, ReadRoomListError);

        // Leaving search mode makes the timer refresh the full list again.
        btnSearchInterface.SetActive(false);
    }

    /// <summary>
    /// Обрабочик нажатия кнопки отмена
    /// события объекта кнопки
    /// </summary>
    public void OnClicCancelSearch()
    {
        windowSearch.SetActive(false);
    }
}
