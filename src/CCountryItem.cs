/*
 * Labels a list row with a country name and, when the row is clicked, sends its stored index to
 * the country selection window it found on waking.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class CCountryItem : MonoBehaviour
{
    private Text text;
    private CWinCountrySelect winCountrySelect;
    private int countryIndex;
    private void Awake()
    {
        text = GetComponent<Text>();
        winCountrySelect = FindObjectOfType<CWinCountrySelect>();
    }

    public void Initialized(string countryName, int index)
    {
        text.text = countryName;
        countryIndex = index;
    }

    public void OnClickCountry()
    {
        // SendMessage reaches SelectCountry on that window even though the method is private.
        winCountrySelect.SendMessage("SelectCountry", countryIndex);
    }

}
