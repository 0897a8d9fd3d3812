using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Класс расширения Slider, отслеживающий конец изменения элемента
/// </summary>
[RequireComponent (typeof(Slider))]
public class CMainSlider : MonoBehaviour, IPointerUpHandler {
	/// <summary>
	/// Ссылка на игровой объект, который должен реагировать на окончание изменения значения слайдера
	/// </summary>
	public	GameObject	gameObjectListener;
	
	#region IPointerUpHandler implementation

	public void OnPointerUp (PointerEventData eventData)
	{
		// Fires only when the pointer is released, not while dragging. The target is found by name
		// through SendMessage, so renaming OnEndChangeSlider breaks the link without a compile
		// error.
		gameObjectListener.SendMessage ("OnEndChangeSlider");
	}
	#endregion
}
