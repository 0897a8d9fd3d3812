/*
 * Shows the shared board cards. Start finds the CCards component on the GameRoomManager, hides the
 * board and clears it. AddCard shows the board, plays a sound and fills the next free image slot;
 * curStack counts the filled slots, and ClearBoard resets it to 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class CPlayBoardManager : MonoBehaviour
{
    public Image[] cards;
    public AudioSource soundCardInGame;
    private CCards cardsManager;
    private uint curStack = 0;

    private void Start()
    {
        cardsManager = FindObjectOfType<GameRoomManager>().GetComponent<CCards>();
        gameObject.SetActive(false);
        ClearBoard();
    }

    public void ClearBoard()
    {
        gameObject.SetActive(false);
        foreach (var card in cards)
        {
            card.sprite = null;
            card.enabled = false;
        }
        curStack = 0;
    }
    public void AddCard(string card)
    {
        gameObject.SetActive(true);
        soundCardInGame.Play();
        Sprite sprite = cardsManager.GetSprite(card);

        // A card whose name matches a sprite already placed is skipped, so repeated announcements
        // of the same card add no slot.
        for (int i = 0; i < curStack; i++)
        {
            if (cards[i].sprite.name == card)
            {
                return;
            }
        }

        cards[curStack].sprite = sprite;
        cards[curStack].enabled = true;
        curStack++;
    }


}
