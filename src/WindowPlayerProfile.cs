/*
 * Player profile window that refreshes its labels from PlayerPrefs every time it is enabled, using
 * values the main menu saved from the profile request. The avatar is fetched through
 * GameManager.GetSprite with SetUserTexture as the callback, or set to the default sprite when no
 * URL is stored. Each button, and Escape, hides this window and shows a linked one.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class WindowPlayerProfile : MonoBehaviour
{
    public GameObject mainMenuWindoiw;
    public GameObject windowSendInviteFriend;
    public GameObject windowProfileEdit;
    public GameObject windowFollowers;
    public GameObject windowFriend;
    public GameObject windowFollowing;

    public Text textAbout;
    public Text textNickName;

    public Text textGameCount;
    public Text textHoursCount;

    public Text textFollowersCount;
    public Text textFriendCount;
    public Text textFollowingText;

    public Image avatarIco;
    public Sprite avatarDefault;

    public Text textGameCountPS;
    public Text textHoursCountPS;



    private void OnEnable()
    {
        textNickName.text = PlayerPrefs.GetString("nickname");
        textAbout.text = PlayerPrefs.GetString("about");

        PrintNormalText();

        var avatarURI = PlayerPrefs.GetString("avatarurl");

        // An empty stored URL, which is also what an unset key returns, selects the default
        // avatar.
        if (avatarURI != "")
        {
            FindObjectOfType<GameManager>().GetSprite(avatarURI, SetUserTexture);
        }
        else
        {
            avatarIco.sprite = avatarDefault;
        }

    }
    void PrintNormalText()
    {
        // The stored game time is a count of minutes, so the span is built from minutes.
        var gamesTimeSpan = System.TimeSpan.FromMinutes(System.Convert.ToDouble(PlayerPrefs.GetString("gameTime")));

        int gameHours = (int)gamesTimeSpan.TotalHours;
        int gameMinutes = gamesTimeSpan.Minutes;

        // Under 5 hours the total is shown in minutes: Minutes is only the 0–59 remainder, so
        // hours times 60 is added back, e.g. 250 minutes is 4 h 10 min and shows 250. From 5 hours
        // on, whole hours are shown, rounded up only when the remainder exceeds 30: 400 minutes
        // shows 7, 390 shows 6.
        if (gameHours < 5)
        {
            gameMinutes += gameHours * 60;

            textHoursCount.text = gameMinutes.ToString();
            textHoursCountPS.text = Clocalization.GetDeclensionType(gameMinutes, Clocalization.eDeclensionTextType.e_Decl_Minutes);

        }
        else
        {
            if (gameMinutes > 30)
            {
                gameHours += 1;
            }
            textHoursCount.text = gameHours.ToString();
            textHoursCountPS.text = Clocalization.GetDeclensionType(gameHours, Clocalization.eDeclensionTextType.e_Decl_Hours);
        }
        textGameCount.text = PlayerPrefs.GetString("gameCount");
        // The game count is parsed back from the label to choose the matching word form.
        textGameCountPS.text = Clocalization.GetDeclensionType(System.Convert.ToInt32(textGameCount.text), Clocalization.eDeclensionTextType.e_Decl_Games);
    }

    private void SetUserTexture(Sprite sprite)
    {
        avatarIco.sprite = sprite;
    }

    public void OnClickFollowing()
    {
        gameObject.SetActive(false);
        windowFollowing.SetActive(true);
    }

    public void OnClickFriend()
    {
        gameObject.SetActive(false);
        windowFriend.SetActive(true);
    }

    public void OnClickFollowers()
    {
        gameObject.SetActive(false);
        windowFollowers.SetActive(true);
    }

    public void OnClickEditProfile()
    {
        gameObject.SetActive(false);
        windowProfileEdit.SetActive(true);
    }

    public void OnClickInviteFriend()
    {
        gameObject.SetActive(false);
        windowSendInviteFriend.SetActive(true);
    }

    public void OnClickMainMenuWindoiw()
    {
        gameObject.SetActive(false);
        mainMenuWindoiw.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnClickMainMenuWindoiw();
        }
    }
}
