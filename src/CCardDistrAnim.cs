/*
 * Plays a card-dealing animation: a card sprite flies from the deck to each in-game player icon in
 * turn and then to one of three table cards, with timing set so that three such rounds fill
 * AnimationTime. StartAnimation resets the state, picks the timing, aims the first flight and
 * starts a coroutine that ends the run after AnimationTime. SetNewAnim aims each next flight from
 * the deck. Update moves, spins and shrinks the sprite, and reveals a table card when a flight to
 * it ends. Any deactivation runs OnDisable, which stops the coroutine and passes the in-game count
 * to the callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class CCardDistrAnim : MonoBehaviour
{
    /// <summary>
    /// ГЛАВНЫЕ КАРТЫ
    /// </summary>
    public GameObject mainCard_0;
    public GameObject mainCard_1;
    public GameObject mainCard_2;
    public GameObject cardDeck;
    public GameObject cardDistr;

    public delegate void EndAnimationDelegate(uint countPlayers);

    float timeOneAnim = 0;
    float timeCurrAnim = 0;
    float AnimationTime = 0;
    bool f_Anim = false;

    int startIndex = 0;

    uint countInGame = 0;
    /// <summary>
    /// curAnimIndex counts the flights in the current round, and indexMainCardAnim counts the
    /// table-card flights already started, going from 0 up to 3.
    /// </summary>
    uint curAnimIndex = 0;
    uint indexMainCardAnim = 0;

    Vector3 dir;

    Coroutine endAnimation;

    Transform startTransform;
    CPlayerIco[] playersIco;
    NORROREL.WSRPCardDistribution cardDistribution;

    EndAnimationDelegate callBackEndAnim;

    void Awake()
    {
        gameObject.SetActive(false);
        startTransform = cardDeck.transform;
    }

    void Update()
    {
        if (f_Anim)
        {
            timeCurrAnim += Time.deltaTime;

            if (timeCurrAnim > timeOneAnim)
            {
                if (f_MainCard)
                {
                    // indexMainCardAnim is incremented when a table-card flight is aimed, so 1
                    // means the flight to mainCard_0 just ended, 2 means mainCard_1, and any other
                    // value means mainCard_2.
                    if (indexMainCardAnim == 1)
                    {
                        mainCard_0.GetComponent<CCardsObject>().SetCard(cardDistribution.Params.card1, true);
                    }
                    else if (indexMainCardAnim == 2)
                    {
                        mainCard_1.GetComponent<CCardsObject>().SetCard(cardDistribution.Params.card2, true);
                    }
                    else
                    {
                        mainCard_2.GetComponent<CCardsObject>().SetCard(cardDistribution.Params.card3, true);
                    }
                }

                SetNewAnim();

                return;
            }

            cardDistr.transform.position = startTransform.position + dir * timeCurrAnim;
            cardDistr.transform.Rotate(0, 0, 300 * Time.deltaTime);

            // The sprite shrinks linearly from 1 to 0.6 over one flight; halfway through, 1 - 0.4
            // * 0.5 = 0.8.
            float scale = 1.0f - (1.0f / timeOneAnim) * ((1.0f - 0.6f) * timeCurrAnim);
            cardDistr.transform.localScale = new Vector3(scale, scale, scale);
        }
    }

    public void StartAnimation(CPlayerIco[] players, NORROREL.WSRPCardDistribution cd, EndAnimationDelegate cb)
    {
        // Activation runs OnEnable, which clears f_Anim, so f_Anim has to be set after this call.
        gameObject.SetActive(true);
        cardDistribution = cd;
        playersIco = players;
        callBackEndAnim = cb;

        f_Anim = true;
        startIndex = 0;
        curAnimIndex = 0;
        countInGame = 0;
        indexMainCardAnim = 0;

        foreach (CPlayerIco player in playersIco)
        {
            if (player.IsInGame())
            {
                countInGame++;
            }
        }

         if (countInGame <= 2)
         {
             AnimationTime = 2.0f;
         }
         else if (countInGame <= 5)
         {
             AnimationTime = 3.0f;
         }
         else
         {
             AnimationTime = 4.0f;
         }

        // Each round is one flight per in-game player plus one flight to a table card, and three
        // rounds fill AnimationTime. With five players, 3 / 6 / 3 gives about 0.167 seconds per
        // flight.
        timeOneAnim = AnimationTime / (countInGame + 1) / 3.0f;

        SetNewAnim();

        endAnimation = StartCoroutine(EndAnimation());
    }

    void SetNewAnim()
    {
        int checkCounter = 0;

        ++startIndex;

        if (startIndex >= playersIco.Length)
        {
            startIndex = 0;
        }

        while (!playersIco[startIndex].IsInGame())
        {
            ++startIndex;

            if (startIndex >= playersIco.Length)
            {
                startIndex = 0;
            }

            ++checkCounter;

            // A full cycle found no player in the game, so the run ends here, and OnDisable still
            // invokes the callback.
            if (checkCounter >= playersIco.Length)
            {
                gameObject.SetActive(false);

                return;
            }
        }

        ++curAnimIndex;
        timeCurrAnim = 0;
        cardDistr.transform.position = startTransform.position;
        cardDistr.transform.rotation = startTransform.rotation;
        cardDistr.transform.localScale = startTransform.localScale;

        // After countInGame player flights, the next flight goes to the next table card and the
        // round count restarts.
        if (curAnimIndex > countInGame)
        {
            curAnimIndex = 0;

            if (indexMainCardAnim == 0)
            {
                // dir is a velocity, so after timeOneAnim seconds the card is at its target.
                dir = (mainCard_0.transform.position - startTransform.position) / timeOneAnim;
            }
            else if (indexMainCardAnim == 1)
            {
                dir = (mainCard_1.transform.position - startTransform.position) / timeOneAnim;
            }
            else
            {
                dir = (mainCard_2.transform.position - startTransform.position) / timeOneAnim;
            }
            ++indexMainCardAnim;
            f_MainCard = true;
        }
        else
        {
            f_MainCard = false;

            dir = (playersIco[startIndex].gameObject.transform.position - startTransform.position) / timeOneAnim;
        }
    }

    void OnEnable()
    {
        f_Anim = false;

        cardDeck.SetActive(true);
        cardDistr.SetActive(true);
    }

    void OnDisable()
    {
        if (endAnimation != null)
        {
            StopCoroutine(endAnimation);
        }

        if (callBackEndAnim != null)
        {
            callBackEndAnim(countInGame);
        }
    }

    IEnumerator EndAnimation()
    {
        yield return new WaitForSeconds(AnimationTime);

        // All three table cards are set here, so each one ends up shown even if the reveal for its
        // flight in Update did not run before the timeout.
        mainCard_0.GetComponent<CCardsObject>().SetCard(cardDistribution.Params.card1, true);
        mainCard_1.GetComponent<CCardsObject>().SetCard(cardDistribution.Params.card2, true);
        mainCard_2.GetComponent<CCardsObject>().SetCard(cardDistribution.Params.card3, true);

        gameObject.SetActive(false);
    }

    bool f_MainCard;
}
