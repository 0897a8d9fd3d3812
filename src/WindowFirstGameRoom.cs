using UnityEngine;

/// <summary>
/// Отображает  окно активной игровой комнаты
/// </summary>
public class WindowFirstGameRoom : MonoBehaviour 
{
	/// <summary>
	/// Иконки, показывающие количество участников игры (3, 5 или 7 игроков)
	/// </summary>
	public GameObject[]		playersCount;
	
	private GameRoomManager	manager;
	private CPlayersView	currentUsers;
	public delegate void ClearIcoHandler();
	public static event ClearIcoHandler ClearIco;

	void Awake() {
		manager = FindObjectOfType<GameRoomManager>();
		// Capacity 3 uses the third icon set and capacity 5 the second. Any other capacity,
		// including 7, uses the first. Only the chosen set is activated.
		switch (manager.CurrentRoomInfo.capacity) {
		case 3:
			playersCount[2].SetActive(true);
			currentUsers = playersCount[2].GetComponent<CPlayersView>();
			break;
		case 5:
			playersCount[1].SetActive(true);
			currentUsers = playersCount[1].GetComponent<CPlayersView>();
			break;
		default:
			playersCount[0].SetActive(true);
			currentUsers = playersCount[0].GetComponent<CPlayersView>();
			break;
		}
		// Raised before the refill so every subscriber clears its icons first. ReFillPlayerIco
		// then fills only the active set.
		ClearIco ();
		currentUsers.ReFillPlayerIco	 ();
	}
	/// <summary>
	/// Возвращает массив иконок, показывающих игрока
	/// </summary>
	/// <returns>The users ico.</returns>
	public GameObject[] GetUsersIco() {
		return currentUsers.playersIco;
	}
	/// <summary>
	/// Очищает все иконки игроков
	/// </summary>
	public void ReFillPlayerIco () {
		currentUsers.ReFillPlayerIco();
	}
}
