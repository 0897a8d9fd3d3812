using System.Collections;
using UnityEngine;

/// <summary>
/// Окно с выбором, из какой колоды сбрасывать карту (два варианта)
/// </summary>
public class CWinSwipeUp : MonoBehaviour 
{
	/// <summary>
	/// Ссылка на иконку колод карт
	/// </summary>
	public GameObject		swipeCards;
	/// <summary>
	/// Ссылка на активный элемент
	/// </summary>
	public GameObject		swipeInput;

	GameRoomManager			manager;
	/// <summary>
	/// Идет ли перемещение иконки колод
	/// </summary>
	bool					fMoveCards;
	float					deltaY;
	float					eventYPos;
	bool					fixedInput;		// True if window swipe up interactable(interractable) set to false.

	void Start() {
		manager = FindObjectOfType<GameRoomManager>();
	}

	public void Show ()
	{
		fixedInput = false;
		fMoveCards = false;
		swipeCards.transform.localPosition	= new Vector3(0, 0, 0);
		this.gameObject.SetActive (true);
	}

	void Update() {
		if (fMoveCards == true && fixedInput == false) {
			float	eventPosY = Input.mousePosition.y;
			float	deltaEventY = eventPosY - eventYPos;

			// The card icon follows half the pointer's vertical travel. deltaY accumulates from
			// the moment of the press, so a 40 px drag moves it 20 units.
			deltaY += deltaEventY * 0.5f;

			Vector3 newPosition = new Vector3(0, 0, 0);
			newPosition.y	+= deltaY;

			swipeCards.transform.localPosition	= newPosition;

			eventYPos = Input.mousePosition.y;
		}
	}

	public void OnPointerDown() {
		if (fixedInput)
			return;

		Handheld.Vibrate ();

		GetComponent<AudioSource>().Play();

		fMoveCards	= true;
		deltaY		= 0;
		eventYPos = Input.mousePosition.y;
	}

	public void OnPointerUp() {
		fMoveCards = false;

		StartCoroutine(PauseForAudio());
	}

	/// <summary>
	/// закрытие окна, сброс карты
	/// </summary>
	IEnumerator PauseForAudio() {
		// Input stays locked from here until the next Show. After 0.7 s, a total drag under 5
		// units in either direction picks deck 0 and anything else picks deck 1.
		fixedInput = true;
		yield return new WaitForSeconds(0.7f);

		float	deltaYMagnitude = Mathf.Abs (deltaY);
		if (deltaYMagnitude < 5f) {
			manager.SlideCardDeck(0);
		} else {
			manager.SlideCardDeck(1);
		}
		this.gameObject.SetActive (false);
	}
}
