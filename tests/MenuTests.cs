/*
 * Drives the main menu and the windows reached from it (profile, profile edit, help, connection
 * list and in-app purchase) against the shared server. Each case is set up by writing server
 * records directly through State.Locked. Results are read back from window texts, PlayerPrefs, the
 * user reports and the server records. Failing cases use Offline to point GAME_SERVER either at a
 * port with no listener or at JunkServer's HTML 502 page. They then check what is reported and
 * that the menu stays.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameServer;
using Newtonsoft.Json;
using NORROREL;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class MenuTests : GameTest
    {
        public MenuTests(ServerFixture f) : base(f) { }

        /// <summary>
        /// Image bytes used both as an avatar already on the server and as the gallery file picked
        /// in profile edit.
        /// </summary>
        static readonly byte[] Png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAEAAAAAwCAIAAAAuKetIAAAAH0lEQVR42u3BAQEAAACCIP+vbkhAAQAAAAAAAAAALwYkMAABdG+8JQAAAABJRU5ErkJggg==");

        [Fact]
        public void MainMenuShowsTheBalanceAndOpensEachWindow()
        {
            SignIn(NewUser(123456));
            var m = Find<MainMenuManager>();
            // The balance is shown with a space between thousands groups, so 123456 becomes "123
            // 456".
            Until(() => m.textBalanceInMenu.text == "123 456");
            Assert.Equal("123 456", m.textBalanceInProfile.text);
            // The add-money window puts localization text 244 before the same number.
            Assert.Equal(Clocalization.GetLocalizationText(244) + "123 456", m.textBalanceInAddMoney.text);
            foreach (var (call, window) in new[] { ("OnClickWindowRooms", m.windowRooms), ("OnClickWindowAddMoney", Find<WindowMainMenu>().windowAddMoney),
                ("OnClickWindowHelp", Find<WindowMainMenu>().windowHelp) })
            {
                Do("call WindowMainMenu." + call);
                Assert.True(window.activeSelf);
                // Each window is closed and the main menu shown again by hand, so the next call
                // starts from the menu.
                window.SetActive(false);
                m.windowMainMenu.SetActive(true);
            }
            Do("call WindowMainMenu.OnClickNotifications");
            Until(() => Find<WindowNotifications>() != null);
            Do("call WindowNotifications.OnClickMainMenu");
            // The exit window stays hidden until OnClickExit, and confirming it returns to
            // Authorization.
            Assert.False(Find<WindowMainMenu>().windowExit.activeSelf);
            Do("call WindowMainMenu.OnClickExit");
            Assert.True(Find<WindowMainMenu>().windowExit.activeSelf);
            Do("call WindowMainMenu.OnWinExitRoomYes");
            Assert.Equal("Authorization", Scene);
        }

        [Fact]
        public void RefusedOrUnreadableMenuAnswersAreReportedAndTheMenuStays()
        {
            SignIn(NewUser());
            // An invalid token makes the live server refuse the calls, reported as "Response error
            // text"; JunkServer's HTML page gives "Error response deserialize".
            PlayerPrefs.SetString("accessToken", "expired");
            void OpenBoth(string error)
            {
                foreach (var (call, method) in new[] { ("OnClickNotifications", "notification_list"), ("OnClickPlayerProfile", "profile_get") })
                {
                    Do("call WindowMainMenu." + call);
                    // Each report names the JSON-RPC method and then the error, such as
                    // "profile_get. Response error text".
                    Until(() => Reported(method + ". " + error));
                    // A short pause lets any late scene change happen before checking that the
                    // main menu is still there.
                    Frames(0.2f);
                    Assert.NotNull(Find<WindowMainMenu>());
                }
            }
            OpenBoth("Response error text");
            Offline(() => OpenBoth("Error response deserialize"), ServerFixture.JunkServer.Value);
        }

        [Fact]
        public void ProfileShowsTheUserAndOpensItsWindows()
        {
            // Russian is set before sign-in, so the hour and game-count labels come out in
            // Russian.
            Environment.SetEnvironmentVariable("SYSTEM_LANGUAGE", "Russian");
            var u = NewUser();
            // Avatar, game time, game count and about text are written straight into the server
            // records before sign-in; the avatar is keyed by the user id plus 1000000.
            State.Locked(() => { State.Avatars[u.Id + 1000000] = (u.Id + ".png", Png, u.Id); u.AvatarId = u.Id + 1000000; u.GameTime = 335; u.GameCount = 21; u.About = "hi"; return 0; });
            SignIn(u);
            Do("call WindowMainMenu.OnClickPlayerProfile");
            Until(() => Find<WindowPlayerProfile>() != null);
            var p = Find<WindowPlayerProfile>();
            // Game time 335 is expected to show as "6" with "часов", and 21 games as "21" with
            // "игра".
            Assert.Equal(new[] { u.Nickname, "hi", "6", "часов", "21", "игра" }, new[] { p.textNickName.text, p.textAbout.text, p.textHoursCount.text, p.textHoursCountPS.text, p.textGameCount.text, p.textGameCountPS.text });
            Until(() => p.avatarIco.sprite != null);
            Assert.Equal(64, p.avatarIco.sprite.texture.width);
            Sprite again = null;
            // Asking again for the stored avatar URL must give the very same sprite object, so the
            // second request is served from what the first one loaded.
            GameManager.instance.GetSprite(PlayerPrefs.GetString("avatarurl"), s => again = s);
            Assert.Same(p.avatarIco.sprite, again);

            foreach (string open in new[] { "OnClickFollowers", "OnClickFollowing", "OnClickFriend" })
            {
                // Each of these windows replaces the profile, and Escape plus a short wait brings
                // the profile back.
                Do("call WindowPlayerProfile." + open);
                Assert.Null(Find<WindowPlayerProfile>());
                Do("key Escape", "wait 0.05");
                Assert.NotNull(Find<WindowPlayerProfile>());
            }
            Do("call WindowPlayerProfile.OnClickFriend", "call WindowFriend.OnClickShare", "call WindowFriend.OnClickCancel");
            // Sharing from the friend window passes NativeShare a text containing an https link.
            Assert.Contains("https://", NativeShare.LastShared);
            Do("call WindowPlayerProfile.OnClickInviteFriend", "call WindowSendInviteFriend.OnClickSendInvite", "call WindowSuccessFullySentInviteFriend.OnClickDone");
            // Game time changed on the server to 250 shows after the profile is reopened, as "250"
            // with "минут", so the profile is read again on every open.
            State.Locked(() => u.GameTime = 250);
            Do("call WindowPlayerProfile.OnClickMainMenuWindoiw", "call WindowMainMenu.OnClickPlayerProfile");
            Until(() => Find<WindowPlayerProfile>()?.textHoursCount.text == "250");
            Assert.Equal("минут", Find<WindowPlayerProfile>().textHoursCountPS.text);
        }

        /// <summary>
        /// Opens profile edit and waits until its country name is filled, so callers start from a
        /// loaded form.
        /// </summary>
        void OpenProfileEdit(UserRecord u)
        {
            SignIn(u);
            Do("call WindowMainMenu.OnClickPlayerProfile");
            Until(() => Find<WindowPlayerProfile>() != null);
            Do("call WindowPlayerProfile.OnClickEditProfile");
            Until(() => Find<WindowProfileEdit>().textCountryName.text != "");
        }

        [Fact]
        public void ProfileEditUploadsTheAvatarAndSavesTheChanges()
        {
            var u = NewUser();
            OpenProfileEdit(u);
            var w = Find<WindowProfileEdit>();
            // The about counter tracks the typed length out of 140, so "hello" gives "5/140".
            Assert.Equal("0/140", w.TextLenAbout.text);
            Do("set WindowProfileEdit.inputAbout hello");
            Assert.Equal("5/140", w.TextLenAbout.text);
            string nick = "renamed" + u.Id;
            Do("set WindowProfileEdit.inputNickName " + nick);
            Do("call WindowProfileEdit.OnClickSelectCountry");
            // The country list has five entries; the second is Russia and is saved as CountryId 2.
            Until(() => Runtime.FindAll<CCountryItem>().Count == 5);
            Runtime.FindAll<CCountryItem>()[1].OnClickCountry();
            Assert.Equal("Russia/Россия", w.textCountryName.text);
            string image = Path.Combine(Path.GetTempPath(), "avatar-" + u.Id + ".png");
            File.WriteAllBytes(image, Png);
            // OnSwitchAvatar is then expected to load the file named in GALLERY_IMAGE, written
            // here from Png.
            Environment.SetEnvironmentVariable("GALLERY_IMAGE", image);
            GameManager.instance.GetSprite("avatars/missing.png", null);
            Do("call WindowProfileEdit.OnSwitchAvatar");
            Until(() => w.avatarIco.sprite != null);
            Do("call WindowProfileEdit.OnClickDone");
            Until(() => Find<WindowPlayerProfile>() != null);
            // Done sends everything to the server: nickname, about text and country land in the
            // user record, and the new avatar id lands in the avatarid pref.
            Assert.Equal((nick, "hello", 2), (u.Nickname, u.About, u.CountryId));
            Assert.Equal(u.AvatarId.ToString(), PlayerPrefs.GetString("avatarid"));
            Assert.Equal(nick, Find<WindowPlayerProfile>().textNickName.text);
        }

        [Fact]
        public void TakenNicknameBlocksTheProfileSave()
        {
            var other = NewUser();
            var u = NewUser();
            OpenProfileEdit(u);
            Do("set WindowProfileEdit.inputNickName " + other.Nickname);
            var w = Find<WindowProfileEdit>();
            // The nickname check runs while typing, and the error shows once the server has
            // answered.
            Until(() => w.errorUserName.activeSelf);
            // With the error shown, Done does nothing even after a second: the window stays and
            // the server keeps the old nickname.
            Do("call WindowProfileEdit.OnClickDone", "wait 1");
            Assert.NotNull(Find<WindowProfileEdit>());
            Assert.Equal("user" + u.Id, u.Nickname);
            // Putting back the user's own nickname lets the save through.
            Do("set WindowProfileEdit.inputNickName " + u.Nickname, "call WindowProfileEdit.OnClickDone");
            Until(() => Find<WindowPlayerProfile>() != null);
        }

        [Fact]
        public void HelpOpensChaptersQuestionsAndAnswers()
        {
            SignIn(NewUser());
            Do("call WindowMainMenu.OnClickWindowHelp");
            // Help starts with two chapters and no questions shown.
            Until(() => Runtime.FindAll<CHelpLevel0>().Count == 2);
            Assert.Empty(Runtime.FindAll<CHelpLevel1>());
            // Tapping a chapter opens its two questions; the second question opens one answer,
            // with the caption "What is the trump?".
            Runtime.FindAll<CHelpLevel0>()[0].OnClick();
            Assert.Equal(2, Runtime.FindAll<CHelpLevel1>().Count);
            var question = Runtime.FindAll<CHelpLevel1>()[1];
            question.OnClick();
            Frames(0.2f);
            var answer = Runtime.FindAll<CHelpLevel2>().Single();
            Assert.Equal("What is the trump?", answer.helpCaption.text);
            // Tapping the answer closes it, and tapping the chapter again folds its questions.
            answer.OnClick();
            Assert.Empty(Runtime.FindAll<CHelpLevel2>());
            Runtime.FindAll<CHelpLevel0>()[0].OnClick();
            Assert.Empty(Runtime.FindAll<CHelpLevel1>());
        }

        [Fact]
        public void HelpRetriesAfterAnError()
        {
            SignIn(NewUser());
            Offline(() =>
            {
                Do("call WindowMainMenu.OnClickWindowHelp");
                // Against the HTML page, loading fails and is reported; after the reports are
                // cleared, a new failure report 5.1 seconds later shows the load was retried.
                Until(() => Reported("help_get. Error response deserialize"));
                UserReportingScript.Reports.Clear();
                Frames(5.1f);
                Until(() => Reported("help_get. Error response deserialize"));
                // Closing help while still offline ends the retries: back online and 5.1 seconds
                // later, no chapters have appeared.
                Do("call CWinHelp.OnClickMainMenu");
            }, ServerFixture.JunkServer.Value);
            Frames(5.1f);
            Assert.Empty(Runtime.FindAll<CHelpLevel0>());
            // Opening help again loads the two chapters.
            Do("call WindowMainMenu.OnClickWindowHelp");
            Until(() => Runtime.FindAll<CHelpLevel0>().Count == 2);
        }

        [Fact]
        public void AskedQuestionIsSentOverTenCharacters()
        {
            SignIn(NewUser());
            Do("call WindowMainMenu.OnClickWindowHelp", "call CWinHelp.OnClickAskQuestion");
            var ask = Find<CWinHelpAskQuestion>();
            // Ten characters are not enough to enable Send, but the longer question is.
            Do("set CWinHelpAskQuestion.inputMess 0123456789");
            Assert.False(ask.btnSend.interactable);
            Do("set CWinHelpAskQuestion.inputMess How do I cut the deck?");
            Assert.True(ask.btnSend.interactable);
            Assert.False(ask.winOkSendHelp.activeSelf);
            Do("call CWinHelpAskQuestion.OnClickSend");
            // The question is sent as a user report ending with its text, and the
            // sent-confirmation window shows.
            Assert.EndsWith("How do I cut the deck?", UserReportingScript.Reports.Last());
            Assert.True(ask.winOkSendHelp.activeSelf);
            Do("call CWinHelpAskQuestion.OnClickDoneHelpMessage");
            // Done closes the whole ask-question window.
            Assert.Null(Find<CWinHelpAskQuestion>());
        }

        [Fact]
        public void ConnectionListCallsBackEveryCallerAndRetries()
        {
            var u = NewUser();
            var friend = NewUser();
            // One connection from the user to the friend is written into the server state.
            State.Locked(() => { State.Connections.Add(new Connection { Id = State.NextId(), OwnerId = u.Id, FriendId = friend.Id }); return 0; });
            SignIn(u);
            var got = new List<ResultIsUserConnectionList>();
            // The first call is answered once while online.
            GameManager.instance.GetConnectionList(r => got.Add(r));
            Until(() => got.Count == 1);
            // A call made offline gets no answer within a second of game time, so the list still
            // holds one.
            Offline(() =>
            {
                GameManager.instance.GetConnectionList(r => got.Add(r));
                Frames(1);
            });
            Assert.Single(got);
            // Once online again, one new call brings the count to 3, so the waiting offline caller
            // is answered as well. A second later it is still 3, so each is answered exactly once,
            // and the last answer lists the friend.
            GameManager.instance.GetConnectionList(r => got.Add(r));
            Until(() => got.Count == 3);
            Frames(1);
            Assert.Equal(3, got.Count);
            Assert.Equal(friend.Nickname, got[2].userList.Single().nickname);
        }

        [Fact]
        public void ConnectionListRetriesEveryTenSeconds()
        {
            SignIn(NewUser());
            var got = new List<ResultIsUserConnectionList>();
            // The offline call goes unanswered. Back online, it is answered without being called
            // again, after 8.5 seconds of game time plus whatever frames Until steps.
            Offline(() =>
            {
                GameManager.instance.GetConnectionList(r => got.Add(r));
                Frames(1);
            });
            Frames(8.5f);
            Until(() => got.Count == 1);
        }

        /// <summary>
        /// Builds a store receipt as nested JSON strings: each inner object is serialized first and
        /// embedded as a string value, so the outermost JSON carries the inner ones escaped; only
        /// token and product vary.
        /// </summary>
        static string Receipt(string token, string product)
        {
            string dev = JsonConvert.SerializeObject(new { developerPayload = "x", is_free_trial = false, has_introductory_price_trial = false, is_updated = false });
            string json = JsonConvert.SerializeObject(new { orderId = "GPA.1", packageName = "game", productId = product, purchaseTime = 1, purchaseState = 0, developerPayload = dev, purchaseToken = token });
            string sku = JsonConvert.SerializeObject(new { productId = product, type = "inapp", price = "1", price_amount_micros = "1", price_currency_code = "USD", title = "t", description = "d" });
            string payload = JsonConvert.SerializeObject(new { json, signature = "sig", skuDetails = sku, isPurchaseHistorySupported = true });
            return JsonConvert.SerializeObject(new { Store = "GooglePlay", TransactionID = "T1", Payload = payload });
        }

        [Fact]
        public void PurchaseIsUnpaidUntilTheStoreConfirmsIt()
        {
            var u = NewUser(500);
            SignIn(u);
            InAppPurchase answer = null;
            // Text that is not a receipt is refused at once, "[]" gives no token, and the store
            // name is read from the Store field.
            Assert.False(GameManager.instance.IsInAppPurchase("not a receipt", r => { }, r => { }));
            Assert.Null(CPurchaseDataIOS.GetPurchaseToken("[]"));
            Assert.Equal("AppleAppStore", CPurchaseDataIOS.GetPurchaseToken("{\"Store\":\"AppleAppStore\"}").Store);

            // A receipt not yet marked paid is accepted for sending; the reply comes back with
            // confirmation flag 0 and the balance still at 500.
            Assert.True(GameManager.instance.IsInAppPurchase(Receipt("tok-" + u.Id, "chips_1000"), r => answer = ((JsonRpcResponseInAppPurchase)r).Result, r => { }));
            Frames(2.1f);
            Until(() => answer != null);
            Assert.Equal((0, 500u), (answer.сonfirmation, answer.balance));

            // Once the server marks the token paid, the same receipt is confirmed with flag 1, and
            // the balance rises by 1000 to 1500.
            State.MarkPaid("tok-" + u.Id);
            answer = null;
            GameManager.instance.IsInAppPurchase(Receipt("tok-" + u.Id, "chips_1000"), r => answer = ((JsonRpcResponseInAppPurchase)r).Result, r => { });
            Frames(2.1f);
            Until(() => answer != null);
            Assert.Equal((1, 1500u), (answer.сonfirmation, answer.balance));
        }
    }
}
