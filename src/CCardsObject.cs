/*
 * One card slot in the UI. It holds a card code and shows either its face or the red back through
 * cardImage. While its card is one of the offered choices, it bobs up and down.
 * StartSelectAnimation starts the bobbing, CheckSelection stops it and reports whether it was
 * running, and Act hands out the card code and empties the slot.
 */
using UnityEngine;
using UnityEngine.UI;
using NORROREL;

public class CCardsObject : MonoBehaviour {

    public Image cardImage;
    CCards cards;
    private string cardType = "";
    bool isCard;
    private bool isViewCard = true;
    bool isAnimSelect;
    Vector3 position;
    float delta;

    float cur = 1;
    void Start () {
        // Rest position, restored by CheckSelection when bobbing stops.
        position = this.transform.localPosition;
        cards = FindObjectOfType<GameRoomManager>().cardsGraph;
    }

    public void Clear()
    {
        isCard = false;
        CheckSelection();
        cardType = "";
        isViewCard = true;
        cardImage.gameObject.SetActive(false);
    }
	
	void Update()
    {
        if (isAnimSelect)
        {
            // delta moves 30 units per second in the direction of cur. Once it passes 10 either
            // way, it snaps back to 7 and cur flips, so it swings between about -10 and 10.
            delta += cur * Time.deltaTime * 30;
            if (Mathf.Abs(delta) > 10)
            {
                delta = 7 * Mathf.Sign(cur);
                cur = -cur;
            }
            transform.localPosition = new Vector3(position.x, position.y + delta, position.z);
        }
    }

    public string GetCardType()
    {
        return cardType;
    }

    public bool IsCard()
    {
        return isCard;
    }

    public string Act()
    {
        var returnString = cardType;
        cardType = "";
        isCard = false;
        cardImage.enabled = false;
        return returnString;
    }

    public void StartSelectAnimation(DataUserActRequest ar)
    {
        if (!isCard) return;
        if (cardType == ar.possibleChoise1 || cardType == ar.possibleChoise2 || cardType == ar.possibleChoise3)
        {
            isAnimSelect = true;
            cur = 1;
            delta = 0;
        }
    }

    public bool CheckSelection()
    {
        bool returnValue = isAnimSelect;
        isAnimSelect = false;
        this.transform.localPosition = position;
        return returnValue;
    }

    public void SetCard(string card, bool view = true)
    {
        isViewCard = view;
        if (isViewCard)
        {
            cardImage.sprite = cards.GetSprite(card);
        }
        else
        {
            cardImage.sprite = cards.GetSprite("shirt_red");
        }
        cardImage.gameObject.SetActive(true);
        cardType = card;
        cardImage.enabled = true;
        isCard = true;
    }
    
    public void SetCardSuit()
    {
        // Only two-character codes such as "qh" qualify, so a code like "10h" is skipped. For "qh"
        // the slot then shows the sprite named by the suit letter alone.
        if (cardType.Length == 2)
        {
            SetCard(cardType[1].ToString(), true);
        }
    }
}
