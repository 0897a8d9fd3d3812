/*
 * Shows a localized purchase error in errorText for five seconds; the two public methods differ
 * only in which localized text they pass to the shared timed coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Показывает окно о не может быть закупки (оффлайн режим)
/// </summary>
public class CWinNFSPurcase : MonoBehaviour {
	public Text errorText;

	/// <summary>
	/// Hides the text on every enable, because disabling the window stops a running ShowError
	/// before it reaches its hiding step.
	/// </summary>
	void OnEnable () {
		errorText.gameObject.SetActive (false);
	}

	public void PrintGooglePurchaceError() {
		StartCoroutine(ShowError(Clocalization.GetLocalizationText(237)));
	}

	public void PrintSereverPurchaceError() {
		StartCoroutine(ShowError(Clocalization.GetLocalizationText(238)));
	}

	/// <summary>
	/// A second call within five seconds replaces the text, but the earlier coroutine still hides
	/// it when its own wait ends.
	/// </summary>
	IEnumerator ShowError(string text) {
		errorText.gameObject.SetActive(true);
		errorText.text = text;
		yield return new WaitForSeconds(5);
		errorText.gameObject.SetActive(false);
	}
}
