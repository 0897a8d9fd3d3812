// The start program's stand-in for the game's five Unity scenes: which window class sits on which
// named object, the other names by which fields reach the same object, array sizes, prefabs and what
// starts inactive. The rest of each scene is filled in by the engine stand-in (SceneTable).
using NORROREL;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

namespace Player
{
    public static class Scenes
    {
        public const string GuideInMenu = "guideMainMenu";
        public const string GuideInGame = "guideGame";

        public static void Register()
        {
            Runtime.RegisterScene("Preloader", Preloader());
            Runtime.RegisterScene("Authorization", Authorization());
            Runtime.RegisterScene("Registration", Registration());
            Runtime.RegisterScene("MainMenu", MainMenu());
            Runtime.RegisterScene("Game", Game());
        }

        static SceneTable Label(this SceneTable s, string parent, string name, uint id)
        {
            return s.Child(parent, name, typeof(CTextLocalization)).Set(name + ".idLocalization", id);
        }

        static SceneTable CountrySelect(this SceneTable s, string name)
        {
            return s.Add(name, typeof(CWinCountrySelect)).Prefab("prefCountryItem", typeof(CCountryItem));
        }

        /// <summary>The singletons that later scenes find keep themselves across loads.</summary>
        static SceneTable Preloader()
        {
            return new SceneTable()
                .Add("Requests", typeof(CPhoneCodes), typeof(CGetBalance), typeof(CUserConnectionList), typeof(CUserConnectionAdd),
                    typeof(CUserConnectionRemove), typeof(CInAppPurchase), typeof(CGameRoomList), typeof(CSearchGameRoomList),
                    typeof(CGameRoomCreate), typeof(CGameRoomJoin), typeof(CIsUniqueNickName), typeof(CIsUniqueRoomName),
                    typeof(CProfilEdit), typeof(CAvatarUpload), typeof(CHelpGet))
                .Add("UserReporting", typeof(UserReportingScript))
                .Add("GameManager", typeof(GameManager), typeof(Clocalization))
                .Add("Preloader", typeof(PreloaderManager))
                .Child("Preloader", "secondCamera", typeof(VideoPlayer))
                .Child("Preloader", "win")
                .Label("win", "textLoading", 0)
                .Child("Preloader", "btnSkip", typeof(Button))
                .Label("btnSkip", "textSkip", 1);
        }

        static SceneTable Authorization()
        {
            return new SceneTable()
                .Add("windowAuthorization", typeof(WindowAuthorization))
                .Label("windowAuthorization", "labelPhone", 2)
                .Label("windowAuthorization", "labelPassword", 3)
                .Label("windowAuthorization", "labelLogIn", 5)
                .With("WindowAuthorization.inputNumberPhone", typeof(CInMaskPhoneNum))
                .Add("windowPasswordRecovery", typeof(WindowPasswordRecovery))
                .Label("windowPasswordRecovery", "labelRestore", 7)
                .With("WindowPasswordRecovery.inputNumberPhone", typeof(CInMaskPhoneNum))
                .Alias("WindowPasswordRecovery.winCountrySelect", "windowCountrySelect")
                .Inactive("windowPasswordRecovery")
                .CountrySelect("windowCountrySelect")
                .Add("interface", typeof(InterfaceController))
                .With("InterfaceController.InterfaceRegistration", typeof(InterfaceRegistration))
                .Add("Avatar1")
                .Add("path", typeof(PathSplines))
                .Size("PathSplines.trans", 5)
                .Add("phoneKeyboard", typeof(CInputPhone))
                .Add("phoneDigits", typeof(CInputPhoneNum))
                .Size("CInputPhoneNum.inputFields", 10)
                .With("CInputPhoneNum.inputFields", typeof(CInputNum))
                .Inactive("phoneDigits");
        }

        static SceneTable Registration()
        {
            return new SceneTable()
                .Add("RegistrationManager", typeof(RegistrationManager))
                .Add("WindowNickname", typeof(WindowNickname))
                .Label("WindowNickname", "labelRegistration", 8)
                .Child("WindowNickname", "nicknameInput", typeof(InputField), typeof(Text))
                .Alias("WindowNickname.nicknameText", "nicknameInput")
                .Alias("WindowNickname.winCountrySelect", "winCountrySelect")
                .Add("WindowSMS", typeof(WindowSMS))
                .With("WindowSMS.inputNumberPhone", typeof(CInMaskPhoneNum))
                .Alias("WindowSMS.windowEnterPassword", "WindowPassword")
                .Alias("WindowSMS.windowNickname", "WindowNickname")
                .Add("WindowPassword", typeof(WindowPassword))
                .Alias("WindowPassword.windowSms", "WindowSMS")
                .Alias("WindowPassword.windowAgreement", "WindowAgreement")
                .Add("WindowAgreement", typeof(WindowAgreement))
                .Child("WindowAgreement", "toggleIAgree", typeof(Toggle))
                .Alias("WindowAgreement.windowPassword", "WindowPassword")
                .Alias("WindowAgreement.windowSuccessfullyRegistered", "WindowSuccessfullyRegistered")
                .Add("WindowSuccessfullyRegistered", typeof(CWinSuccesReg))
                .Set("CWinSuccesReg.NameShowKeyInMenu", GuideInMenu)
                .Set("CWinSuccesReg.NameShowKeyInGame", GuideInGame)
                .Inactive("WindowSMS", "WindowPassword", "WindowAgreement", "WindowSuccessfullyRegistered")
                .CountrySelect("winCountrySelect")
                .Inactive("winCountrySelect");
        }

        static SceneTable Guide(this SceneTable s, string name, string key)
        {
            return s.Add(name, typeof(CWinGaidInAutorization))
                .Set(name + ".NameShowKey", key)
                .Size(name + ".crk", 3)
                .Inactive(name);
        }

        static SceneTable MainMenu()
        {
            return new SceneTable()
                .Add("MainMenuManager", typeof(MainMenuManager), typeof(ProfileManager))
                .Alias("MainMenuManager.WindowPlayerProfile", "windowPlayerProfile")
                .Guide("winHelp", GuideInMenu)
                .Add("winHelpStart", typeof(CWinHelpStart))
                .Add("windowMainMenu", typeof(WindowMainMenu))
                .Label("windowMainMenu", "labelRooms", 41)
                .Add("windowPlayerProfile", typeof(WindowPlayerProfile))
                .Alias("WindowPlayerProfile.mainMenuWindoiw", "windowMainMenu")
                .Add("windowSendInviteFriend", typeof(WindowSendInviteFriend))
                .Add("windowSuccessFullySentInviteFriend", typeof(WindowSuccessFullySentInviteFriend))
                .Add("windowFollowers", typeof(WindowFollowers))
                .Add("windowFollowing", typeof(WindowFollowing))
                .Add("windowFriend", typeof(WindowFriend))
                .Add("windowProfileEdit", typeof(WindowProfileEdit))
                .Alias("WindowProfileEdit.manager", "MainMenuManager")
                .Alias("WindowProfileEdit.windowCountry", "winCountrySelect")
                .CountrySelect("winCountrySelect")
                .Add("windowNotifications", typeof(WindowNotifications))
                .Add("windowAddMoney", typeof(WindowsAddMoneyInGame))
                .Add("windowHelp", typeof(CWinHelp))
                .Alias("CWinHelp.winMainMenu", "windowMainMenu")
                .Child("windowHelp", "parentObject")
                .Child("parentObject", "helpEnd")
                .Prefab("prefHelpLevel_0", typeof(CHelpLevel0))
                .Prefab("prefHelpLevel_1", typeof(CHelpLevel1))
                .Prefab("prefHelpLevel_2", typeof(CHelpLevel2))
                .Add("winHelpAskQuestion", typeof(CWinHelpAskQuestion))
                .Add("windowRooms", typeof(WindowRooms))
                .Child("windowRooms", "windowSearch")
                .Child("windowRooms", "btnSearchInterface")
                .Prefab("itemRoomPrefab", typeof(CRoomItem))
                .Add("windowCreateRoom", typeof(WindowCreateRoom))
                .Add("windowCreateOpenRoom", typeof(WindowCreateOpenRoom))
                .Child("windowCreateOpenRoom", "minimumBetOpen", typeof(InputField), typeof(Text))
                .Alias("WindowCreateOpenRoom.minimumBet", "minimumBetOpen")
                .Add("windowCreatePrivateRoom", typeof(WindowCreatePrivateRoom))
                .Child("windowCreatePrivateRoom", "minimumBetPrivate", typeof(InputField), typeof(Text))
                .Alias("WindowCreatePrivateRoom.minimumBet", "minimumBetPrivate")
                .Add("windowEnterPassword", typeof(WindowEnterPasswordToPrivateGameRoom))
                .Alias("WindowEnterPasswordToPrivateGameRoom.winRooms", "windowRooms")
                .Add("windowIO", typeof(CWinIO))
                .Inactive("windowPlayerProfile", "windowSendInviteFriend", "windowSuccessFullySentInviteFriend", "windowFollowers",
                    "windowFollowing", "windowFriend", "windowProfileEdit", "winCountrySelect", "windowNotifications", "windowAddMoney",
                    "windowHelp", "winHelpAskQuestion", "windowRooms", "windowSearch", "btnSearchInterface", "windowCreateRoom",
                    "windowCreateOpenRoom", "windowCreatePrivateRoom", "windowEnterPassword", "windowIO");
        }

        static SceneTable Game()
        {
            var s = new SceneTable()
                .Add("GameRoomManager", typeof(GameRoomManager), typeof(CCards))
                .Add("windowFirstGameRoom", typeof(WindowFirstGameRoom))
                .Child("windowFirstGameRoom", "seats9", typeof(CPlayersView))
                .Child("windowFirstGameRoom", "seats5", typeof(CPlayersView))
                .Child("windowFirstGameRoom", "seats3", typeof(CPlayersView))
                .Alias("WindowFirstGameRoom.playersCount[0]", "seats9")
                .Alias("WindowFirstGameRoom.playersCount[1]", "seats5")
                .Alias("WindowFirstGameRoom.playersCount[2]", "seats3")
                .Size("WindowFirstGameRoom.playersCount", 3)
                .Size("seats9.playersIco", 8)
                .Size("seats5.playersIco", 4)
                .Size("seats3.playersIco", 2)
                .With("CPlayersView.playersIco", typeof(CPlayerIco))
                .Inactive("seats9", "seats5", "seats3")
                .Add("windowHowMuchMoneyYouCanUseInThisGame", typeof(WindowHowMuchMoneyYouCanUseInThisGame))
                .With("WindowHowMuchMoneyYouCanUseInThisGame.sliderMoneyYouCanUse", typeof(СMainSlider))
                .Alias("СMainSlider.gameObjectListener", "windowHowMuchMoneyYouCanUseInThisGame")
                .Child("windowHowMuchMoneyYouCanUseInThisGame", "howMuchError")
                .Alias("WindowHowMuchMoneyYouCanUseInThisGame.winErrorAddMoney", "howMuchError")
                .Add("icoPlayer", typeof(CMainPlayerIco))
                .Add("card1", typeof(CCardsObject))
                .Add("card2", typeof(CCardsObject))
                .Add("card3", typeof(CCardsObject))
                .Add("cardTrump", typeof(CCardsObject))
                .Add("PlayBoard", typeof(CPlayBoardManager), typeof(CCardInPlayboard))
                .Size("CPlayBoardManager.cards", 9)
                .Add("boardTimer", typeof(CBoardTimer))
                .Add("cardDistrAnim", typeof(CCardDistrAnim))
                .Alias("CCardDistrAnim.mainCard_0", "card1")
                .Alias("CCardDistrAnim.mainCard_1", "card2")
                .Alias("CCardDistrAnim.mainCard_2", "card3")
                .Add("moneyAnim", typeof(CMoneyAnim))
                .Add("winSwipeCard", typeof(CWinSwipeUp), typeof(AudioSource))
                .Add("winAddMoneyForBet", typeof(CWinAddMoneyForBet))
                .Add("winAddMoneyForConfirm", typeof(CWinAddMoneyForBet))
                .Add("win_NFS_Purchase", typeof(CWinNFSPurcase))
                .Add("winIO", typeof(CWinIO))
                .Guide("winHelp", GuideInGame)
                .With("GameRoomManager.sliderBetSwitch", typeof(CBetSlider))
                .With("GameRoomManager.sliderBlindBetSwitch", typeof(CBetSlider))
                .Inactive("howMuchError", "winSwipeCard", "winAddMoneyForBet", "winAddMoneyForConfirm", "win_NFS_Purchase");
            // Windows and groups that the game shows only when their moment comes.
            foreach (string w in new[] { "windowAddMoney", "winAskQuestionAddMoney", "winAskConfirmAddMoney", "winNoMoney", "winNoMoneyForConfirm",
                "winChat", "win_NFS_Warning", "imageDeckCard", "winYuoLose", "winIWinner", "winAzi", "winGameOver", "winExitGame",
                "WinBetRaise", "BetBtnGroup", "BlindBetBtn", "btnBlindGroup", "btnTwoBlind", "WinBetBlind" })
            {
                s.Child("GameRoomManager", w).Inactive(w);
            }
            return s.Child("GameRoomManager", "btnPass", typeof(Button)).Inactive("btnPass");
        }
    }
}
