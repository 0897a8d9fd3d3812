/*
 * At start, replaces the text of its Text component with the localized string for the ID set in
 * the Inspector.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class CTextLocalization : MonoBehaviour
{
    [Header("Введиде ID текста с переводом")]
    public uint idLocalization;

	// Private section
	private Text textLabel;

	// Method section
	//-----------------
	private void Awake()
    {
		textLabel = GetComponent<Text>();
	}
	private void Start()
	{
		textLabel.text = Clocalization.GetLocalizationText(idLocalization);
	}
}
