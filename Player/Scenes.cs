// The start program's stand-in for the game's five Unity scenes: which window class sits on which
// named object, the other names by which fields reach the same object, array sizes, prefabs, what
// starts inactive, which label sits in which window, the handlers hooked to the inputs and where the
// path's points stand. The rest of each scene is filled in by the engine stand-in (SceneTable).
using System.Linq;
using NORROREL;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

namespace Player
{
    /// <summary>
    /// Every helper here takes the table and returns it, so each scene is one chain of calls. A key
    /// before the dot is either a component's type name, as in
    /// WindowAuthorization.inputNumberPhone, or an object's name, as in seats9.playersIco. A
    /// bracketed index such as playersCount[0] names one array entry.
    /// </summary>
    public static class Scenes
    {
        /// <summary>
        /// These two keys are set in two places: on the registration scene's CWinSuccesReg
        /// (NameShowKeyInMenu and NameShowKeyInGame), and through Guide as NameShowKey of the
        /// winHelp window in MainMenu and Game. Keeping them in one constant keeps both sides the
        /// same string.
        /// </summary>
        public const string GuideInMenu = "guideMainMenu";
        public const string GuideInGame = "guideGame";

        /// <summary>
        /// Each builder runs in turn when Register is called, and its finished table is handed to
        /// Runtime.RegisterScene under the scene's name.
        /// </summary>
        public static void Register()
        {
            Runtime.RegisterScene("Preloader", Preloader());
            Runtime.RegisterScene("Authorization", Authorization());
            Runtime.RegisterScene("Registration", Registration());
            Runtime.RegisterScene("MainMenu", MainMenu());
            Runtime.RegisterScene("Game", Game());
        }

        /// <summary>
        /// Adds the child with a CTextLocalization and sets the id on a key built from the child's
        /// own name. Example: Label("btnSkip", "textSkip", 1) puts textSkip under btnSkip and sets
        /// textSkip.idLocalization to 1. Two labels with the same name in one scene would therefore
        /// write the same key.
        /// </summary>
        static SceneTable Label(this SceneTable s, string parent, string name, uint id)
        {
            return s.Child(parent, name, typeof(CTextLocalization)).Set(name + ".idLocalization", id);
        }

        /// <summary>Hooks the window's handlers to the input that "Class.field" holds: on each change, and at the end of an edit.</summary>
        static SceneTable Input(this SceneTable s, string field, string changed, string ended = null)
        {
            // A null changed skips the per-change hook. The room-name input uses this so that it
            // reacts only when editing ends.
            if (changed != null) s.Listen(field, "onValueChanged", changed);
            // The table is returned on both paths, so a caller can give either handler alone and
            // keep chaining.
            return ended == null ? s : s.Listen(field, "onEndEdit", ended);
        }

        /// <summary>The open- and private-room windows, whose fields share their names.</summary>
        static SceneTable CreateRoomWindow(this SceneTable s, string name, System.Type window, string minimumBet)
        {
            // Type.Name is the bare class name. For WindowCreatePrivateRoom the keys below become
            // WindowCreatePrivateRoom.minimumBet, WindowCreatePrivateRoom.inputRoomName and so on.
            string w = window.Name;
            // The bet child gets a per-window object name (minimumBetOpen or minimumBetPrivate)
            // and carries both InputField and Text. The Alias lets the window's minimumBet field
            // reach it, and the change handler is then hooked through that field key. The three
            // masty objects and the room-name error start inactive.
            return s.Add(name, window)
                .Child(name, minimumBet, typeof(InputField), typeof(Text))
                .Alias(w + ".minimumBet", minimumBet)
                .Input(w + ".minimumBet", "OnChangeBetMinimum")
                .Input(w + ".inputRoomName", null, "OnEndEditRoomName")
                .Inactive(w + ".masty_1", w + ".masty_2", w + ".masty_3", w + ".errorRoomName");
        }

        static SceneTable CountrySelect(this SceneTable s, string name)
        {
            // Only the window and its list-item prefab are set here; each scene decides with its
            // own Inactive calls whether the window starts inactive.
            return s.Add(name, typeof(CWinCountrySelect)).Prefab("prefCountryItem", typeof(CCountryItem));
        }

        /// <summary>The singletons that later scenes find keep themselves across loads.</summary>
        static SceneTable Preloader()
        {
            // All fifteen request components sit on the single Requests object, and GameManager
            // carries Clocalization beside it. win is added as a bare child before Label parents
            // textLoading to it. The loading text and the skip label both get their ids through
            // Label.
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
            // Both windows put CInMaskPhoneNum on their own inputNumberPhone, told apart only by
            // the type name in the key. In the recovery window, inputPassword and
            // inputRepeatPassword each go through Input twice, so each field is given two
            // onValueChanged handlers. windowPasswordRecovery and phoneDigits start inactive.
            // PathSplines.trans is sized 5 for the loop below, and CInputPhoneNum.inputFields is
            // sized 10, with CInputNum given to its entries.
            var s = new SceneTable()
                .Add("windowAuthorization", typeof(WindowAuthorization))
                .Label("windowAuthorization", "labelPhone", 2)
                .Label("windowAuthorization", "labelPassword", 3)
                .Label("windowAuthorization", "labelLogIn", 5)
                .With("WindowAuthorization.inputNumberPhone", typeof(CInMaskPhoneNum))
                .Input("WindowAuthorization.inputPasswordHide", "ChangeStartPassword")
                .Input("WindowAuthorization.inputNumberPhone", "ChangeEditTextNumberPhone", "EndEditTextNumberPhone")
                .Add("windowPasswordRecovery", typeof(WindowPasswordRecovery))
                .Label("windowPasswordRecovery", "labelRestore", 7)
                .With("WindowPasswordRecovery.inputNumberPhone", typeof(CInMaskPhoneNum))
                .Input("WindowPasswordRecovery.inputNumberPhone", "OnChangeTextNumberPhone", "EndEditTextNumberPhone")
                .Input("WindowPasswordRecovery.smsVerify", "ChangeEnterTextSmsCode", "EndEditTextSmsCode")
                .Input("WindowPasswordRecovery.inputPassword", "ChangePasswordStart")
                .Input("WindowPasswordRecovery.inputPassword", "ChangeEnterInputPassword")
                .Input("WindowPasswordRecovery.inputRepeatPassword", "ChangePasswordRepeat")
                .Input("WindowPasswordRecovery.inputRepeatPassword", "ChangeEnterInputRepeatPassword")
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
            // The avatar's path across the screen: a phantom control point, three anchors, the start point.
            float[,] points = { { -400, -300 }, { -300, -150 }, { 0, 200 }, { 300, -150 }, { 400, -300 } };
            // The loop bound must not exceed the rows of points, or points[i, 0] throws. It also
            // matches Size("PathSplines.trans", 5) above, so each trans entry is aliased to
            // exactly one point.
            for (int i = 0; i < 5; i++)
            {
                // For i = 2 this adds point2 under path, lets PathSplines.trans[2] reach it and
                // places it at (0, 200).
                s.Child("path", "point" + i).Alias("PathSplines.trans[" + i + "]", "point" + i).Place("point" + i, points[i, 0], points[i, 1]);
            }
            return s;
        }

        static SceneTable Registration()
        {
            // The windows reach each other through aliased fields. WindowSMS reaches
            // WindowPassword (as windowEnterPassword) and WindowNickname. WindowPassword reaches
            // back to WindowSMS and on to WindowAgreement. WindowAgreement reaches back to
            // WindowPassword and on to WindowSuccessfullyRegistered. Only RegistrationManager and
            // WindowNickname stay active. The alias WindowNickname.winCountrySelect is declared
            // before CountrySelect adds that object at the end of the chain. nicknameInput is
            // reached through the field name nicknameText when its handlers are hooked.
            return new SceneTable()
                .Add("RegistrationManager", typeof(RegistrationManager))
                .Add("WindowNickname", typeof(WindowNickname))
                .Label("WindowNickname", "labelRegistration", 8)
                .Child("WindowNickname", "nicknameInput", typeof(InputField), typeof(Text))
                .Alias("WindowNickname.nicknameText", "nicknameInput")
                .Input("WindowNickname.nicknameText", "ChangeTextNickname", "EndEditTextNickname")
                .Alias("WindowNickname.winCountrySelect", "winCountrySelect")
                .Add("WindowSMS", typeof(WindowSMS))
                .With("WindowSMS.inputNumberPhone", typeof(CInMaskPhoneNum))
                .Input("WindowSMS.inputNumberPhone", "ChangeTextPhoneNumber", "EndEditTextPhoneNumber")
                .Input("WindowSMS.smsVerify", "ChangeTextSmsCode", "EndEditTextSmsCode")
                .Inactive("WindowSMS.textSmsTime")
                .Alias("WindowSMS.windowEnterPassword", "WindowPassword")
                .Alias("WindowSMS.windowNickname", "WindowNickname")
                .Add("WindowPassword", typeof(WindowPassword))
                .Alias("WindowPassword.windowSms", "WindowSMS")
                .Alias("WindowPassword.windowAgreement", "WindowAgreement")
                .Input("WindowPassword.inputPassword", "ChangePasswordStart")
                .Input("WindowPassword.inputRepeatPassword", "ChangePasswordRepeat")
                .Add("WindowAgreement", typeof(WindowAgreement))
                .Child("WindowAgreement", "toggleIAgree", typeof(Toggle))
                .Input("WindowAgreement.toggleIAgree", "OnToggleValueChanged")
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
            // Keys are built from the object name, giving winHelp.NameShowKey and winHelp.crk in
            // both scenes that call this. The window is always added inactive, with a crk array of
            // three.
            return s.Add(name, typeof(CWinGaidInAutorization))
                .Set(name + ".NameShowKey", key)
                .Size(name + ".crk", 3)
                .Inactive(name);
        }

        static SceneTable MainMenu()
        {
            // The three balance texts are declared as children of windowMainMenu,
            // windowPlayerProfile and windowAddMoney before those windows are added further down.
            // MainMenuManager also carries ProfileManager and reaches windowPlayerProfile through
            // its WindowPlayerProfile field. Both create-room windows come from CreateRoomWindow;
            // the private one adds a password handler and an inactive errorPassword. Of the
            // windows added here, only winHelpStart and windowMainMenu begin active: Guide hides
            // winHelp, and the closing Inactive list hides the rest, including windowSearch and
            // btnSearchInterface.
            return new SceneTable()
                .Add("MainMenuManager", typeof(MainMenuManager), typeof(ProfileManager))
                .Alias("MainMenuManager.WindowPlayerProfile", "windowPlayerProfile")
                .Child("windowMainMenu", "textBalanceInMenu")
                .Child("windowPlayerProfile", "textBalanceInProfile")
                .Child("windowAddMoney", "textBalanceInAddMoney")
                .Guide("winHelp", GuideInMenu)
                .Add("winHelpStart", typeof(CWinHelpStart))
                .Add("windowMainMenu", typeof(WindowMainMenu))
                .Label("windowMainMenu", "labelRooms", 41)
                .Inactive("WindowMainMenu.windowExit")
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
                .Input("WindowProfileEdit.inputAbout", "OnValueChangeAbout")
                .Input("WindowProfileEdit.inputNickName", null, "OnEndEditNickName")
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
                .Input("CWinHelpAskQuestion.inputMess", "OnValueMessageChange")
                .Inactive("CWinHelpAskQuestion.winOkSendHelp")
                .Add("windowRooms", typeof(WindowRooms))
                .Child("windowRooms", "windowSearch")
                .Child("windowSearch", "inputSearch")
                .Child("windowRooms", "btnSearchInterface")
                .Prefab("itemRoomPrefab", typeof(CRoomItem))
                .Add("windowCreateRoom", typeof(WindowCreateRoom))
                .CreateRoomWindow("windowCreateOpenRoom", typeof(WindowCreateOpenRoom), "minimumBetOpen")
                .CreateRoomWindow("windowCreatePrivateRoom", typeof(WindowCreatePrivateRoom), "minimumBetPrivate")
                .Input("WindowCreatePrivateRoom.inputPassword", "OnInputPasswordChange")
                .Inactive("WindowCreatePrivateRoom.errorPassword")
                .Add("windowEnterPassword", typeof(WindowEnterPasswordToPrivateGameRoom))
                .Alias("WindowEnterPasswordToPrivateGameRoom.winRooms", "windowRooms")
                .Input("WindowEnterPasswordToPrivateGameRoom.inputPassword", "OnChangeText")
                .Add("windowIO", typeof(CWinIO))
                .Inactive("windowPlayerProfile", "windowSendInviteFriend", "windowSuccessFullySentInviteFriend", "windowFollowers",
                    "windowFollowing", "windowFriend", "windowProfileEdit", "winCountrySelect", "windowNotifications", "windowAddMoney",
                    "windowHelp", "winHelpAskQuestion", "windowRooms", "windowSearch", "btnSearchInterface", "windowCreateRoom",
                    "windowCreateOpenRoom", "windowCreatePrivateRoom", "windowEnterPassword", "windowIO");
        }

        static SceneTable Game()
        {
            // Three CPlayersView children fill playersCount[0..2]. Each playersIco size is one
            // less than the number in its view's name (9 → 8, 5 → 4, 3 → 2). Under links each
            // seat's text to the object CPlayerIco toggles (textReplica with Replica,
            // childTimeText with TimeAct), and both start inactive; the main seat uses TimeAct_1
            // instead. The slider handlers are hooked on GameRoomManager's fields before sliders
            // of those names are added further down. winAddMoneyForBet and winAddMoneyForConfirm
            // share one type, so they are keyed only by object name.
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
                .Under("CPlayerIco.textReplica", "Replica")
                .Under("CPlayerIco.childTimeText", "TimeAct")
                .Inactive("CPlayerIco.Replica", "CPlayerIco.TimeAct")
                .Inactive("seats9", "seats5", "seats3")
                .Add("windowHowMuchMoneyYouCanUseInThisGame", typeof(WindowHowMuchMoneyYouCanUseInThisGame))
                .With("WindowHowMuchMoneyYouCanUseInThisGame.sliderMoneyYouCanUse", typeof(CMainSlider))
                .Input("WindowHowMuchMoneyYouCanUseInThisGame.sliderMoneyYouCanUse", "ChangeSlider")
                .Alias("CMainSlider.gameObjectListener", "windowHowMuchMoneyYouCanUseInThisGame")
                .Child("windowHowMuchMoneyYouCanUseInThisGame", "howMuchError")
                .Alias("WindowHowMuchMoneyYouCanUseInThisGame.winErrorAddMoney", "howMuchError")
                .Add("icoPlayer", typeof(CMainPlayerIco))
                .Under("CMainPlayerIco.textReplica", "Replica")
                .Under("CMainPlayerIco.childTimeText", "TimeAct_1")
                .Inactive("CMainPlayerIco.Replica", "CCardsObject.cardImage")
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
                .Input("GameRoomManager.sliderBetSwitch", "OnChangeBetSwitch")
                .Input("GameRoomManager.sliderBlindBetSwitch", "OnChangeBlindBetSwitch")
                .Inactive("howMuchError", "winSwipeCard", "winAddMoneyForBet", "winAddMoneyForConfirm", "win_NFS_Purchase");
            // Windows and groups that the game shows only when their moment comes.
            foreach (string w in new[] { "windowAddMoney", "winAskQuestionAddMoney", "winAskConfirmAddMoney", "winNoMoney", "winNoMoneyForConfirm",
                "winChat", "win_NFS_Warning", "imageDeckCard", "winYuoLose", "winIWinner", "winAzi", "winGameOver", "winExitGame",
                "WinBetRaise", "BetBtnGroup", "BlindBetBtn", "btnBlindGroup", "btnTwoBlind", "WinBetBlind" })
            {
                // Each name becomes an inactive child of GameRoomManager. Here windowAddMoney is
                // such a bare child, not the WindowsAddMoneyInGame window of MainMenu. Several of
                // these objects (WinBetRaise, WinBetBlind, BetBtnGroup, btnTwoBlind,
                // win_NFS_Warning, the money prompts) are parents of the sliders, buttons and
                // texts added below.
                s.Child("GameRoomManager", w).Inactive(w);
            }
            // The labels, buttons and sliders inside them.
            s.Child("WinBetRaise", "sliderBetSwitch", typeof(Slider), typeof(CBetSlider))
                .Child("WinBetBlind", "sliderBlindBetSwitch", typeof(Slider), typeof(CBetSlider))
                .Child("win_NFS_Purchase", "win_NFS_BtnPass", typeof(Button))
                .Child("win_NFS_Purchase", "win_NFS_BtnCancel", typeof(Button))
                .Child("BetBtnGroup", "btnRaise", typeof(Button));
            // In each array the first entry is the parent and the rest are Text children.
            // {"btnTwoBlind", "textBtnTwoBlind"} gives one text, and the WinBetBlind row gives
            // four.
            foreach (string[] w in new[]
            {
                new[] { "WinBetRaise", "textMinBet", "textMaxBet", "textBetSwitch" },
                new[] { "WinBetBlind", "textMinBlindBet", "textMaxBlindBet", "textBlindBetSwitch", "textBlindCaption" },
                new[] { "btnTwoBlind", "textBtnTwoBlind" }, new[] { "win_NFS_Warning", "win_NFS_TextWarning" },
                new[] { "winAskQuestionAddMoney", "textQuestionAddMoney" }, new[] { "winAskConfirmAddMoney", "textConfirmQuestionAddMoney" },
                new[] { "winNoMoney", "textNoMoney" }, new[] { "winNoMoneyForConfirm", "textNoMoneyForConfirm" },
            })
            {
                // Skip(1) drops the parent name, so it is not also added as its own child.
                foreach (string label in w.Skip(1)) s.Child(w[0], label, typeof(Text));
            }
            // btnPass is added last, under GameRoomManager and inactive, and this call's result is
            // the finished table.
            return s.Child("GameRoomManager", "btnPass", typeof(Button)).Inactive("btnPass");
        }
    }
}
