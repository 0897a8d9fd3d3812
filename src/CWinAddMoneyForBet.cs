using Newtonsoft.Json;
using SocketIO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Offers to bring the missing amount to the table, for a bet or for the confirm bet.
/// </summary>
public class CWinAddMoneyForBet : MonoBehaviour
{
    public Text textAmount;
    public Button btnAddMoney;
    public GameObject winErrorAddMoney;

    GameRoomManager gameRoomManager;
    uint amount;

    void Awake()
    {
        gameRoomManager = FindObjectOfType<GameRoomManager>();
    }

    public void Show(uint _amount)
    {
        amount = _amount;
        gameObject.SetActive(true);

        textAmount.text = GameManager.GetFormatBalance(amount, ' ');
        btnAddMoney.interactable = true;
        winErrorAddMoney.SetActive(false);
    }

    public void OnClickAddMoney()
    {
        btnAddMoney.interactable = false;
        gameRoomManager.socketCannel.WSCharge(amount, callCharge);
    }

    /// <summary>
    /// Closes on statusCode 0; anything else shows the error window, as
    /// WindowHowMuchMoneyYouCanUseInThisGame.callCharge does.
    /// </summary>
    void callCharge(SocketIOEvent e)
    {
        btnAddMoney.interactable = true;

        NORROREL.WSRPCResponseCharge result = JsonConvert.DeserializeObject<NORROREL.WSRPCResponseCharge>(e.data.ToString());

        if (result.Error == null && result.result.statusCode == 0)
        {
            gameObject.SetActive(false);
        }
        else
        {
            winErrorAddMoney.SetActive(true);
        }
    }

    public void OnClickCancel()
    {
        gameObject.SetActive(false);
    }
}
