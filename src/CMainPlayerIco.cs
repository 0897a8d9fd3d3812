/*
 * Drives the seat of the local player: nickname, balance, bet badge, two hole cards, dealer mark,
 * turn timer and chat bubble. Init binds the seat to a playerId. Each event method (IsBet,
 * IsCoupleCards, IsDealer, IsMyChatReplica, StartTurn) compares the event's user id with that id
 * and returns false, leaving the UI untouched, when it belongs to someone else. Within a hand,
 * blind bets set IsDark and oldPrice, which later bets read to pick sprites or restore the balance
 * label. ResetIcoForStartGame clears this per-hand state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using NORROREL;
using UnityEngine;
using UnityEngine.UI;

public class CMainPlayerIco : MonoBehaviour
{
    public Text textPrice;
    public Text textNickName;
    public Text textBet;

    public Image icoPlayer;
    public Image fonBet;
    public Sprite betFonStart;
    public Sprite betFonBlind;
    public Sprite betFonBlindTwo;
    public Sprite betFonRaise;
    public Sprite betFonBlindRaise;
    public Sprite betFonCall;
    public Sprite betFonBlindCall;
    public Sprite betFonPass;

    public Image сoupleСards_1;
    public Image сoupleСards_2;

    public Image winWinner;

    public Image icoDealer;

    public GameObject TimeAct_1;
    public GameObject TimeAct_2;

    public Sprite DefaultIco;

    public GameObject TimeActChat_1;
    public GameObject TimeActChat_2;

    public Text childTimeText;

    public GameObject Replica;
    public Text textReplica;

    public AudioSource soundReplica;

    /// <summary>
    /// Set by Init; every event handler matches incoming user ids against it.
    /// </summary>
    ulong playerId;
    uint balance;
    /// <summary>
    /// Set by a blind bet with betPass 0; makes later call and raise bets use the blind variants of
    /// their sprites until Init or ResetIcoForStartGame clears it.
    /// </summary>
    bool IsDark = false;
    /// <summary>
    /// Balance captured by a betPass 1 or 2 blind bet and shown again when a betPass -1 bet
    /// arrives.
    /// </summary>
    uint oldPrice;

    void Start()
    {
        textBet.text = "0";
        textPrice.text = "0";
        // The nickname saved in PlayerPrefs is shown until Init writes the one it is given.
        textNickName.text = PlayerPrefs.GetString("nickname");
    }
    /// <summary>
    /// Counts the hole-card images that are active, so the result is 0, 1 or 2.
    /// </summary>
    public int GetCards()
    {
        int CoppleCards = 0;

        if (сoupleСards_1.gameObject.activeSelf) CoppleCards++;
        if (сoupleСards_2.gameObject.activeSelf) CoppleCards++;

        return CoppleCards;
    }
    /// <summary>
    /// Parses the bet label rather than a stored number; Convert.ToUInt32 throws FormatException
    /// when the label is not a non-negative integer.
    /// </summary>
    public uint GetBet()
    {
        return Convert.ToUInt32(textBet.text);
    }
    public uint GetBalance()
    {
        return balance;
    }
    public void SetBalance(uint sum)
    {
        balance = sum;
        // The label is formatted by GameManager.GetFormatBalance, using a space as the separator.
        textPrice.text = GameManager.GetFormatBalance(balance, ' ');
    }

    /// <summary>
    /// Hides every per-hand element and shows the default avatar. When PlayerPrefs holds a
    /// non-empty avatar url, GameManager loads that sprite and swaps it in through the callback.
    /// </summary>
    public void Init(ulong _playerId, string nickName)
    {
        playerId = _playerId;
        textNickName.text = nickName;
        fonBet.gameObject.SetActive(false);
        сoupleСards_1.gameObject.SetActive(false);
        сoupleСards_2.gameObject.SetActive(false);
        winWinner.gameObject.SetActive(false);
        icoDealer.gameObject.SetActive(false);
        TimeAct_1.SetActive(false);
        TimeAct_2.SetActive(false);
        TimeActChat_1.SetActive(false);
        TimeActChat_2.SetActive(false);
        IsDark = false;

        icoPlayer.sprite = DefaultIco;
        icoPlayer.gameObject.SetActive(true);

        string avatarurl = PlayerPrefs.GetString("avatarurl");
        if (avatarurl != "")
        {
            FindObjectOfType<GameManager>().GetSprite(avatarurl, (UnityEngine.Sprite result) => { SetIcoSprite(result); });
        }
    }
    void SetIcoSprite(Sprite sprite)
    {
        icoPlayer.sprite = sprite;
    }

    /// <summary>
    /// Each accepted call reveals the first hidden card slot. The first call shows card 1 and later
    /// calls show card 2, so a third call changes nothing.
    /// </summary>
    public bool IsCoupleCards(ulong _playerId)
    {
        if (playerId != _playerId)
            return false;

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

    /// <summary>
    /// A non-zero betFold shows the pass sprite and localized text 223. Otherwise, with betBlind 0
    /// the amount is shown and betVar 1 or 2 picks call or raise. With a blind bet, betPass picks
    /// the case. Example: balance 500 and betPass 2 store oldPrice 500. A later betPass -1 shows
    /// 500 in the price label but leaves the balance field as it is.
    /// </summary>
    public bool IsBet(WSRPCAnswerBet _bet)
    {
        if (playerId != _bet.Params.userID)
            return false;

        fonBet.gameObject.SetActive(true);

        uint bet = 0;

        // A null bet keeps the amount at 0.
        if (_bet.Params.bet != null)
        {
            bet = Convert.ToUInt32(_bet.Params.bet);
        }

        if (_bet.Params.betFold == 0)
        {
            if (_bet.Params.betBlind == 0)
            {
                textBet.text = bet.ToString();

                switch (_bet.Params.betVar)
                {
                    case 1: if (IsDark) fonBet.sprite = betFonBlindCall; else fonBet.sprite = betFonCall; break;
                    case 2: if (IsDark) fonBet.sprite = betFonBlindRaise; else fonBet.sprite = betFonRaise; break;
                    // Any other betVar keeps the sprite already shown.
                    default: break;
                }
            }
            else
            {
                uint oldBalance = balance;

                switch (_bet.Params.betPass)
                {
                    case -1:
                        fonBet.sprite = betFonStart;
                        textBet.text = "0";
                        textPrice.text = GameManager.GetFormatBalance(oldPrice, ' ');
                        break;
                    case 0:
                        IsDark = true;
                        fonBet.sprite = betFonBlind;
                        textBet.text = bet.ToString();
                        break;
                    case 1:
                    case 2:
                        fonBet.sprite = betFonBlindTwo;
                        oldPrice = oldBalance;
                        textBet.text = bet.ToString();
                        break;
                    default: break;
                }
            }
        }
        else
        {
            fonBet.sprite = betFonPass;
            textBet.text = Clocalization.GetLocalizationText(223);
        }

        return true;
    }
    /// <summary>
    /// Clears per-hand state and hides the timer and chat-timer objects. Nickname, balance, avatar
    /// and playerId stay.
    /// </summary>
    public void ResetIcoForStartGame()
    {
        textBet.text = "0";
        fonBet.gameObject.SetActive(false);
        fonBet.sprite = betFonStart;
        сoupleСards_1.gameObject.SetActive(false);
        сoupleСards_2.gameObject.SetActive(false);
        winWinner.gameObject.SetActive(false);
        icoDealer.gameObject.SetActive(false);
        TimeAct_1.SetActive(false);
        TimeAct_2.SetActive(false);
        IsDark = false;
        EndTurn();
    }
    /// <summary>
    /// Plays the sound and shows the message. Any running hide coroutine is stopped first, so each
    /// new message stays visible for the full five seconds.
    /// </summary>
    public bool IsMyChatReplica(NORROREL.DataChatMessage m)
    {
        if (playerId != m.userID)
            return false;

        soundReplica.Play();
        Replica.SetActive(true);
        textReplica.text = m.message;

        if (showReplica != null) StopCoroutine(showReplica);
        showReplica = StartCoroutine(ShowReplica());

        return true;
    }

    Coroutine showReplica;

    IEnumerator ShowReplica()
    {
        yield return new WaitForSeconds(5.0f); // за реплику
        Replica.SetActive(false);
        showReplica = null;
    }
    /// <summary>
    /// Compares against a nullable id, so null never matches; the winWinner image is not touched
    /// here.
    /// </summary>
    public bool IsWinner(ulong? _userId)
    {
        if (playerId == _userId)
        {
            return true;
        }
        return false;
    }
    public bool IsDealer(ulong _userId)
    {
        if (playerId != _userId)
            return false;

        icoDealer.gameObject.SetActive(true);

        return true;
    }
    /// <summary>
    /// Vibrates and shows all four timer objects, then hands the turn length, the server timeout,
    /// the end callback and the countdown label to the CTimeAct on TimeAct_1.
    /// </summary>
    public bool StartTurn(UserTurnParams ut, float timeTurn, CTimeAct.AziTimerEvent _endTime)
    {
        if (playerId != ut.userID)
            return false;
        Handheld.Vibrate();
        TimeAct_1.SetActive(true);
        TimeAct_2.SetActive(true);
        TimeActChat_1.SetActive(true);
        TimeActChat_2.SetActive(true);
        TimeAct_1.GetComponent<CTimeAct>().StartIndication(timeTurn, ut.timeout, _endTime, childTimeText);
        return true;
    }
    public void EndTurn()
    {
        TimeAct_1.SetActive(false);
        TimeAct_2.SetActive(false);
        TimeActChat_1.SetActive(false);
        TimeActChat_2.SetActive(false);
    }
}
