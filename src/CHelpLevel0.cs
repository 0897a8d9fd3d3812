using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Имеет 0-уровень вложенности
/// </summary>
public class CHelpLevel0 : MonoBehaviour {
	public delegate void HideHelpLevel_1(CHelpLevel0 parent);
	/// <summary>
	/// This static event is shared by every enabled chapter row, so a click on one row reaches all
	/// of them.
	/// </summary>
	public static event HideHelpLevel_1 eventHideHelp;

	/// <summary>
	/// Необходимо вызвать сразу после того, как её вытащили из префаба, рекурсивное заполнение структуры друг с другом. Отображение кнопок
	/// </summary>
	/// <param name="caption">Название вопроса|или название поздела</param>
	/// <param name="child">Детсие элементы вложенности</param>
	public void Initialized(string caption, List<GameObject> child) {
		textHelp.text = caption;
		childHelpLevel_1 = child;
	}

	/// <summary>
	/// The clicked row toggles its own questions and every other row hides its questions, so only
	/// one chapter stays expanded. CHelpLevel1.HideAll runs first in every row.
	/// </summary>
	void HideHelp (CHelpLevel0 parentEvent) {
		CHelpLevel1.HideAll();
		if (parentEvent == this) {		// была нажата кнопка в родителе щелкнули
			foreach (GameObject item in childHelpLevel_1) {
				item.SetActive(!item.activeSelf);
			}
		} else {  											// была нажата кнопка не щелкнули
			if (childHelpLevel_1 != null) {
				foreach (GameObject item in childHelpLevel_1) {
					item.SetActive(false);
				}
			}
		}
	}

	public void OnClick() {
		eventHideHelp (this);
	}

	/// <summary>
	/// Rows subscribe only while enabled, so hidden rows ignore clicks.
	/// </summary>
	void OnEnable() {
		eventHideHelp += HideHelp;
	}
	void OnDisable() {
		eventHideHelp -= HideHelp;
	}

	public	Text				textHelp;						// заголовок
	private List<GameObject>	childHelpLevel_1;				// вопросы
}
