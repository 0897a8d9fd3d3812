/*
 * Drives one opponent seat at the game table. SetPlayer binds the seat to a user id, and every
 * later update (bet, won pair, dealer mark, winner mark, chat line, turn timer, snapshot) is shown
 * only on the seat bound to that id. playerId is the seat's whole identity, with 0 meaning empty.
 * ResetIcoForStartGame hides the round markers and the turn timer, and SetPlayer, ClearSeat and
 * IsGameLog all go through it. While the seat is enabled, the static WindowFirstGameRoom.ClearIco
 * event empties it.
 */
using System;
using System.Collections;
using NORROREL;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Seat of another player at the table, the counterpart of CMainPlayerIco. Each Is... method
/// answers false unless the message is about this seat's player.
/// </summary>
public class CPlayerIco : MonoBehaviour
{
    public Text textNickName;
    public Text textBet;

    public Image icoPlayer;
    public Image fonBet;

    public Image сoupleСards_1;
    public Image сoupleСards_2;

    public Image winWinner;
    public Image icoDealer;

    public GameObject TimeAct;
    public Text childTimeText;

    public GameObject Replica;
    public Text textReplica;

    public Sprite DefaultIco;

    /// <summary>
    /// Every match check tests for 0 first, so an update carrying user id 0 never lands on an empty
    /// seat.
    /// </summary>
    ulong playerId;

    Coroutine showReplica;

    void OnEnable()
    {
        WindowFirstGameRoom.ClearIco += ClearSeat;
    }

    void OnDisable()
    {
        // The event is static, so without this the delegate would keep calling ClearSeat on a
        // disabled or destroyed seat.
        WindowFirstGameRoom.ClearIco -= ClearSeat;
    }

    /// <summary>
    /// Seats the player; the seat keeps its state when the same player is seated again.
    /// </summary>
    public void SetPlayer(RoomUserPlayer player)
    {
        // Seating the same id again returns before any reset, so bets and markers stay. This also
        // makes SetPlayer do nothing for user id 0 on an empty seat.
        if (playerId == player.userId)
        {
            return;
        }
        playerId = player.userId;
        textNickName.text = player.nickname;
        icoPlayer.sprite = DefaultIco;
        ResetIcoForStartGame();

        if (!string.IsNullOrEmpty(player.avatarURI))
        {
            // The default sprite set above stays until GetSprite's callback replaces it, and for
            // good when avatarURI is empty.
            FindObjectOfType<GameManager>().GetSprite(player.avatarURI, (Sprite sprite) => { icoPlayer.sprite = sprite; });
        }
    }

    /// <summary>
    /// Empties the seat.
    /// </summary>
    public void ClearSeat()
    {
        playerId = 0;
        textNickName.text = "";
        icoPlayer.sprite = DefaultIco;
        Replica.SetActive(false);
        ResetIcoForStartGame();
    }

    public bool IsInGame()
    {
        return playerId != 0;
    }

    public void ResetIcoForStartGame()
    {
        textBet.text = "0";
        fonBet.gameObject.SetActive(false);
        сoupleСards_1.gameObject.SetActive(false);
        сoupleСards_2.gameObject.SetActive(false);
        winWinner.gameObject.SetActive(false);
        icoDealer.gameObject.SetActive(false);
        EndTurn();
    }

    public bool IsWinner(ulong _userId)
    {
        if (playerId == 0 || playerId != _userId)
            return false;

        winWinner.gameObject.SetActive(true);

        return true;
    }

    public bool IsDealer(ulong _userId)
    {
        if (playerId == 0 || playerId != _userId)
            return false;

        icoDealer.gameObject.SetActive(true);

        return true;
    }

    public bool IsCoupleCards(ulong _playerId)
    {
        if (playerId == 0 || playerId != _playerId)
            return false;

        // The first won pair shows card 1 and any later one shows card 2; a third call leaves both
        // shown.
        if (!сoupleСards_1.gameObject.activeSelf)
        {
            сoupleСards_1.gameObject.SetActive(true);
        }
        else
        {
            сoupleСards_2.gameObject.SetActive(true);
        }

        return true;
    }

    public bool IsBet(BetParams _bet)
    {
        if (playerId == 0 || playerId != _bet.userID)
            return false;

        fonBet.gameObject.SetActive(true);

        if (_bet.betFold == 0)
        {
            // A null bet shows 0. A nonzero betFold replaces the amount with localized text 223.
            textBet.text = Convert.ToUInt32(_bet.bet ?? 0).ToString();
        }
        else
        {
            textBet.text = Clocalization.GetLocalizationText(223);
        }

        return true;
    }

    public bool IsMyChatReplica(DataChatMessage m)
    {
        if (playerId == 0 || playerId != m.userID)
            return false;

        Replica.SetActive(true);
        textReplica.text = m.message;

        // Stopping the previous coroutine gives each new line the full five seconds instead of
        // letting an older timer hide it early.
        if (showReplica != null) StopCoroutine(showReplica);
        showReplica = StartCoroutine(ShowReplica());

        return true;
    }

    IEnumerator ShowReplica()
    {
        yield return new WaitForSeconds(5.0f);
        Replica.SetActive(false);
        showReplica = null;
    }

    public bool StartTurn(UserTurnParams ut, float timeTurn, CTimeAct.AziTimerEvent _endTime)
    {
        if (playerId == 0 || playerId != ut.userID)
            return false;

        TimeAct.SetActive(true);
        TimeAct.GetComponent<CTimeAct>().StartIndication(timeTurn, ut.timeout, _endTime, childTimeText);

        return true;
    }

    public void EndTurn()
    {
        TimeAct.SetActive(false);
    }

    /// <summary>
    /// Restores the seat from a table snapshot. deltaTime (server clock minus local clock) puts
    /// the turn timer on the server's clock.
    /// </summary>
    public bool IsGameLog(DataPlayersLog dpl, TimeSpan deltaTime)
    {
        if (playerId == 0 || playerId != dpl.UserId)
            return false;

        // The reset also ends any turn timer, so a timer shows only when the condition below
        // holds.
        ResetIcoForStartGame();

        textBet.text = Convert.ToUInt32(dpl.TotalBet ?? 0).ToString();
        // A null TotalBet shows 0 in the text, but the bet background appears only when a value is
        // present.
        fonBet.gameObject.SetActive(dpl.TotalBet != null);
        icoDealer.gameObject.SetActive(dpl.IsDealer == 1);
        // WonRoundCount 0 shows no cards, 1 shows the first, and 2 or more shows both.
        сoupleСards_1.gameObject.SetActive(dpl.WonRoundCount >= 1);
        сoupleСards_2.gameObject.SetActive(dpl.WonRoundCount >= 2);

        if (dpl.IsActive == 1 && dpl.TimerValue != null && dpl.TimerStartedAt != null)
        {
            DateTime started = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddMilliseconds(Convert.ToDouble(dpl.TimerStartedAt));
            double passed = (DateTime.UtcNow - started + deltaTime).TotalSeconds;
            uint timeout = Convert.ToUInt32(dpl.TimerValue);

            TimeAct.SetActive(true);
            // Remaining time is clamped into [0, timeout]. With timeout 30 and 12 s passed, the
            // timer starts at 18; with 40 s passed, at 0. If the start lies ahead of the adjusted
            // clock, passed is negative and the timer starts at 30. Unlike StartTurn, no end
            // callback is passed.
            TimeAct.GetComponent<CTimeAct>().StartIndication(Mathf.Clamp(timeout - (float)passed, 0f, timeout), timeout, null, childTimeText);
        }

        return true;
    }
}
