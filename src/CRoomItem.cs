using System;
using UnityEngine;
using UnityEngine.UI;
using NORROREL;


/// <summary>
/// Класс отображения игровой комнаты
/// </summary>
public class CRoomItem : MonoBehaviour {
	/// <summary>
	/// Текст с именем комнаты
	/// </summary>
	public Text		textNameRoom;
	/// <summary>
	/// Текст, показывающий стартовую ставку в комнате
	/// </summary>
	public Text		textMinBet;
	/// <summary>
	/// Текст с количеством игроков в комнате (левая часть дроби)
	/// </summary>
	public Text		textPlayersCounts_1;
	/// <summary>
	/// Текст с количеством игроков в комнате (правая часть дроби)
	/// </summary>
	public Text		textPlayersCounts_2;
	/// <summary>
	/// Ссылка на компонент рисунка типа комнаты
	/// </summary>
	public Image	imageTypeRoom;
	/// <summary>
	/// Ссылка на компонент комнаты с двумя тонами: переднего плана и фона
	/// </summary>
	public Image	imageTwoColorVariant;
	/// <summary>
	/// Активированный элемент комнаты, которая была выбрана игроком (становится activeSelf = true)
	/// </summary>
	public GameObject imageSelect;

	/// <summary>
	/// Иконка комнаты друзей
	/// </summary>
	public Sprite	spryreRoomFriend;
	/// <summary>
	/// Иконка комнаты Сингл
	/// </summary>
	public Sprite	spryreRoomOne;
	/// <summary>
	/// Иконка комнаты Люкс
	/// </summary>
	public Sprite	spryreRoomLux;
	/// <summary>
	/// Иконка комнаты Вип
	/// </summary>
	public Sprite	spryreRoomVip;

	/// <summary>
	/// There are two colour pairs, one for the row background and one for imageTwoColorVariant.
	/// ncolorLine chooses which pair is used.
	/// </summary>
	Color	color1_1 = new Color32(233, 243, 243, 255);
	Color	color1_2 = new Color32(163, 123, 67, 255);

	Color	color2_1 = new Color32(250, 248, 246, 255);
	Color	color2_2 = new Color32(181, 140, 83, 255);

	GameRoomInfo	roomInfo;
	MainMenuManager	manager;

	/// <summary>
	/// Вызывается при создании комнаты
	/// </summary>
	/// <param name="ncolorLine">Если true тогда будет отображаться комната в первом цвет, иначе во втором</param>
	/// <param name="info">Информация, полученная по сети используется для инициализации компонета комнаты</param>
	/// <param name="manage">Ссылка на объект управления</param>
	public void Initialized(bool ncolorLine, GameRoomInfo info, MainMenuManager manage) {
		roomInfo = info;
		manager = manage;

		// Select room color
		if (ncolorLine) {
			GetComponent<UnityEngine.UI.Image> ().color = color1_1;
			imageTwoColorVariant.color = color1_2;
		} else {
			GetComponent<UnityEngine.UI.Image> ().color = color2_1;
			imageTwoColorVariant.color = color2_2;
		}

		// Information
		textNameRoom.text = info.name;
		// The left and right texts form "players / capacity".
		textPlayersCounts_1.text = Convert.ToInt32(info.playersCount).ToString();
		textPlayersCounts_2.text = info.capacity.ToString();
		// Localized label 106 followed by min_bid formatted as a balance.
		textMinBet.text = Clocalization.GetLocalizationText (106) + " " + GameManager.GetFormatBalance(roomInfo.roomTypeInfo.min_bid);

		// Image
		switch(roomInfo.type) {
		case eRoomType.Friend:
			imageTypeRoom.sprite = spryreRoomFriend;
			break;
		case eRoomType.One:
			imageTypeRoom.sprite = spryreRoomOne;
			break;
		case eRoomType.Lux:
			imageTypeRoom.sprite = spryreRoomLux;
			break;
		case eRoomType.Vip:
			imageTypeRoom.sprite = spryreRoomVip;
			break;
		}

	}
	/// <summary>
	/// Нажатие на комнату (вызывается автоматически используя OnPointerClickEvent)
	/// </summary>
	public void OnRoomClick() {
		// Taps are ignored while the manager reports a join in progress, so repeated taps send no
		// second request. A private room opens the password window instead of joining. A public
		// room joins with a null password.
		if (manager.IsRoomJoin == false) {
			imageSelect.SetActive (true);

			if (roomInfo.privacy) {
				manager.EnterPasswRoom (roomInfo.id);
			} else {
				manager.RoomJoin (roomInfo.id, null);
			}
		}
	}
}
