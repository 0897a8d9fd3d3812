/*
 * Tests of the account flows: signing in, registering, recovering a password and picking a
 * country. Each test drives the game's windows through Do steps, waits with Until for the
 * asynchronous results, and then checks the texts shown, the values saved in PlayerPrefs and the
 * server's State. Expected errors are localization ids passed through Text, so the assertions
 * compare against the same localized strings the windows show. Steps that should fail run inside
 * Offline. Where ServerFixture.JunkServer.Value is passed in, the test then expects the "Error
 * response deserialize" reports.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class AccountTests : GameTest
    {
        public AccountTests(ServerFixture f) : base(f) { }

        static string Text(uint id) { return Clocalization.GetLocalizationText(id); }

        /// <summary>A six-digit code other than the one the server sent.</summary>
        static string WrongCode(string code) { return code == "000000" ? "111111" : "000000"; }

        /// <summary>Opens the window's country list, filters it by the typed text and picks the one row left.</summary>
        static void PickCountry(string window, string typed)
        {
            // The country list first shows five rows. The search must then narrow them to exactly
            // one, which is picked, and the selection window must close.
            Do("call " + window + ".OnClickSelectCountry");
            Until(() => Runtime.FindAll<CCountryItem>().Count == 5);
            Do("call CWinCountrySelect.OnClickSearch", "keyboard " + typed, "wait 0.1", "keyboard done", "wait 0.1");
            Assert.Single(Runtime.FindAll<CCountryItem>());
            Do("call CCountryItem.OnClickCountry");
            Assert.Null(Find<CWinCountrySelect>());
        }

        [Fact]
        public void PickedCountryFromTheFilteredListSetsTheSignInAndSmsCode()
        {
            OpenAuthorization();
            PickCountry("WindowAuthorization", "kyr");
            // "kyr" must have left only Kyrgyzstan, so the sign-in window shows its dialling code
            // and the name is saved for later windows.
            Assert.Equal("+996", Find<WindowAuthorization>().textCountryCode.text);
            Assert.Equal("Kyrgyzstan", PlayerPrefs.GetString("userCountryName"));

            Do("call WindowAuthorization.OnClickSignIn", "wait 0.1");
            Until(() => Scene == "Registration" && Find<WindowNickname>().countryName.text != "");
            Do("set WindowNickname.nicknameText newbie" + State.NextId(), "call WindowNickname.SendRequestNickname");
            Until(() => Find<WindowSMS>() != null);
            PickCountry("WindowSMS", "uzb");
            Assert.Equal("+998", Find<WindowSMS>().textCodeCountry.text);
            // The result is a ten-digit number unique to the test; for example, NextId 42 gives
            // "7100000042". This keeps server codes from colliding across tests.
            string digits = (7100000000 + State.NextId()).ToString();
            Do("wait 0.1", "set WindowSMS.inputNumberPhone " + digits, "call WindowSMS.OnClickSendMeCodeBttn_1");
            Until(() => Find<WindowSMS>().sendMeCodeImage.activeSelf);
            // The code is stored under "+998" plus the digits, which proves the SMS window
            // prefixes the number with the country picked in it, not the one picked at sign-in.
            Assert.True(State.Locked(() => State.Codes.ContainsKey("+998" + digits)));
        }

        [Fact]
        public void SignInStoresTheSessionAndOpensTheMainMenu()
        {
            var u = NewUser();
            SignIn(u);
            Assert.Equal(u.Id.ToString(), PlayerPrefs.GetString("userId"));
            Assert.Equal(u.Nickname, PlayerPrefs.GetString("nickname"));
            // A newly made user has avatar id "0". The saved access token must map back to this
            // user's id in the server's sessions.
            Assert.Equal("0", PlayerPrefs.GetString("avatarid"));
            Assert.Equal(u.Id, State.Locked(() => State.Sessions[PlayerPrefs.GetString("accessToken")]));
        }

        [Fact]
        public void RefusedOrUnreadableSignInShowsTheErrorAndIsReported()
        {
            var u = NewUser();
            OpenAuthorization();
            // The phone is given without its first two characters, the same bare-digit form that
            // RequestCode prefixes with "+7".
            Do("set WindowAuthorization.inputNumberPhone " + u.Phone.Substring(2), "set WindowAuthorization.inputPasswordHide wrong12",
                "call WindowAuthorization.OnClickLoginIn");
            var w = Find<WindowAuthorization>();
            Until(() => w.errorAuthorization.gameObject.activeSelf);
            Assert.True(Reported("sign_in. Response error text"));
            // The second attempt uses a valid-looking password, but the junk server's answer
            // cannot be read. It must show the same error, be reported, and leave the scene on
            // Authorization.
            Offline(() =>
            {
                Do("set WindowAuthorization.inputPasswordHide secret1", "call WindowAuthorization.OnClickLoginIn");
                Until(() => w.errorAuthorization.gameObject.activeSelf);
            }, ServerFixture.JunkServer.Value);
            Assert.True(Reported("sign_in. Error response deserialize"));
            Assert.Equal("Authorization", Scene);
        }

        [Fact]
        public void SignInNeedsTheCountryListWhichIsFetchedAgain()
        {
            Offline(() =>
            {
                // Starting from the preloader while offline, the country list cannot be fetched.
                // Signing in then fails with error 273 on the phone field instead of sending a
                // request.
                Runtime.Start("Preloader");
                Frames(0.1f);
                Do("call PreloaderManager.OnPressSkipBTN", "wait 0.5", "set WindowAuthorization.inputNumberPhone 7011234567",
                    "set WindowAuthorization.inputPasswordHide secret1", "call WindowAuthorization.OnClickLoginIn");
                Assert.Equal(Text(273), Find<WindowAuthorization>().errorNumberPhoneText.text);
            });
            // Back online, the window must fetch the list again by itself, which the country code
            // appearing shows.
            Frames(3);
            Until(() => Find<WindowAuthorization>().textCountryCode.text != "");
        }

        [Fact]
        public void SignInChecksThePasswordThenThePhone()
        {
            OpenAuthorization();
            var w = Find<WindowAuthorization>();
            (string phone, string password, string error, uint id)[] cases =
            {
                ("7011234567", "", "password", 264), ("7011234567", "12345", "password", 265),
                ("", "secret1", "phone", 262), ("701123456", "secret1", "phone", 263),
            };
            // The password is checked first, so both bad-password cases keep a valid phone. The
            // phone errors 262 and 263 appear only with an acceptable password. No case may save
            // an access token.
            foreach (var c in cases)
            {
                Do("set WindowAuthorization.inputNumberPhone " + c.phone, "set WindowAuthorization.inputPasswordHide " + c.password, "call WindowAuthorization.OnClickLoginIn", "wait 0.5");
                var shown = c.error == "password" ? w.passwordErrorText : w.errorNumberPhoneText;
                Assert.True(shown.gameObject.activeSelf);
                Assert.Equal(Text(c.id), shown.text);
                Assert.Equal("", PlayerPrefs.GetString("accessToken"));
            }
        }

        [Fact]
        public void ShowingThePasswordKeepsTheText()
        {
            OpenAuthorization();
            var w = Find<WindowAuthorization>();
            // Showing the password swaps the hidden field for the visible one and carries the
            // typed text across.
            Do("set WindowAuthorization.inputPasswordHide abcdef", "call WindowAuthorization.OnClickHidePassword");
            Assert.True(w.inputPasswordUnHide.gameObject.activeSelf);
            Assert.False(w.inputPasswordHide.gameObject.activeSelf);
            Assert.Equal("abcdef", w.inputPasswordUnHide.text);
        }

        void OpenRegistration()
        {
            OpenAuthorization();
            Do("call WindowAuthorization.OnClickSignIn", "wait 0.1");
            Until(() => Scene == "Registration" && Find<WindowNickname>().countryName.text != "");
        }

        /// <summary>
        /// This returns the code the server stored for "+7" plus the digits, which callers use as
        /// the correct code.
        /// </summary>
        string RequestCode(string digits)
        {
            Do("wait 0.1", "set WindowSMS.inputNumberPhone " + digits, "call WindowSMS.OnClickSendMeCodeBttn_1");
            Until(() => Find<WindowSMS>().sendMeCodeImage.activeSelf);
            return State.Locked(() => State.Codes["+7" + digits]);
        }

        [Fact]
        public void RegistrationSignsUpAndThenSignsIn()
        {
            OpenRegistration();
            string nick = "newbie" + State.NextId();
            Do("set WindowNickname.nicknameText " + nick, "call WindowNickname.SendRequestNickname");
            Until(() => Find<WindowSMS>() != null);
            string digits = (7100000000 + State.NextId()).ToString();
            string code = RequestCode(digits);
            Do("set WindowSMS.smsVerify " + code, "call WindowSMS.OnClickVerify");
            Assert.NotNull(Find<WindowPassword>());
            Do("set WindowPassword.inputPassword secret9", "set WindowPassword.inputRepeatPassword secret9", "call WindowPassword.OnClickDone");
            // Ticking and then unticking the agreement must leave the finish button disabled
            // again.
            Do("set WindowAgreement.toggleIAgree true", "set WindowAgreement.toggleIAgree false");
            Assert.False(Find<WindowAgreement>().btnYesAgreement.interactable);
            Do("set WindowAgreement.toggleIAgree true");
            Assert.True(Find<WindowAgreement>().btnYesAgreement.interactable);
            var agreement = Find<WindowAgreement>();
            // Finishing offline fails, and Back returns to the password window. That is why
            // OnClickDone is called again below before finishing online.
            Offline(() =>
            {
                agreement.OnClickFinishRegistration();
                agreement.OnClickBack();
            });
            Do("call WindowPassword.OnClickDone", "call WindowAgreement.OnClickFinishRegistration");
            Until(() => Find<CWinSuccesReg>() != null);
            // This advances frames so the success window can hand over to MainMenu. The new
            // password must then be on the server for the new phone.
            Frames(4.1f);
            Until(() => Scene == "MainMenu");
            Assert.Equal(nick, PlayerPrefs.GetString("nickname"));
            Assert.True(State.Locked(() => State.Users.Any(u => u.Phone == "+7" + digits && u.Password == "secret9")));
        }

        [Fact]
        public void BackAndEscapeGoOneStepBack()
        {
            OpenRegistration();
            var manager = Find<RegistrationManager>();
            // The windows are switched by hand to start at the agreement step. Back and Escape
            // each go one step: agreement to password, password to SMS, SMS to nickname, and
            // nickname to the Authorization scene.
            manager.WindowNickname.SetActive(false);
            manager.WindowAgreement.SetActive(true);
            Do("call WindowAgreement.OnClickBack");
            Assert.True(manager.WindowPassword.activeSelf);
            Do("key Escape", "wait 0.05");
            Assert.True(manager.WindowSMS.activeSelf);
            Do("call WindowSMS.OnClickBack");
            Assert.True(manager.WindowNickname.activeSelf);
            Do("key Escape", "wait 0.1");
            Assert.Equal("Authorization", Scene);
        }

        [Fact]
        public void RegistrationStepsRefuseBadInput()
        {
            var taken = NewUser();
            OpenRegistration();
            var nick = Find<WindowNickname>();
            // A three-letter nickname fails locally with 274. A taken nickname fails on the server
            // with 250, and the SMS step never opens.
            Do("set WindowNickname.nicknameText abc", "call WindowNickname.SendRequestNickname");
            Assert.Equal(Text(274), nick.ErrorText_Nick.text);
            Do("set WindowNickname.nicknameText " + taken.Nickname, "call WindowNickname.SendRequestNickname");
            Until(() => nick.ErrorText_Nick.text == Text(250));
            Assert.Null(Find<WindowSMS>());

            // This jumps straight to the SMS step by switching windows, without passing the
            // nickname step.
            nick.gameObject.SetActive(false);
            Find<RegistrationManager>().WindowSMS.SetActive(true);
            var sms = Find<WindowSMS>();
            // Six digits fail locally with 267, and a taken phone fails on the server with 276. An
            // unreadable server answer must be reported before a real code is requested.
            Do("wait 0.1", "set WindowSMS.inputNumberPhone 701123", "call WindowSMS.OnClickSendMeCodeBttn_1");
            Assert.Equal(Text(267), sms.numberPhoneTextError.text);
            Do("set WindowSMS.inputNumberPhone " + taken.Phone.Substring(2), "call WindowSMS.OnClickSendMeCodeBttn_1");
            Until(() => sms.numberPhoneTextError.gameObject.activeSelf);
            Assert.Equal(Text(276), sms.numberPhoneTextError.text);
            Offline(() =>
            {
                Do("set WindowSMS.inputNumberPhone 7300000000", "call WindowSMS.OnClickSendMeCodeBttn_1");
                Until(() => sms.numberPhoneTextError.gameObject.activeSelf);
            }, ServerFixture.JunkServer.Value);
            Assert.True(Reported("phone_sms_confirm. Error response deserialize"));
            string code = RequestCode((7200000000 + State.NextId()).ToString());
            // A five-digit code fails with 277, and a six-digit code that is not the server's
            // fails with 269.
            Do("set WindowSMS.smsVerify 12345", "call WindowSMS.OnClickVerify");
            Assert.Equal(Text(277), sms.textError.text);
            Do("set WindowSMS.smsVerify " + WrongCode(code), "call WindowSMS.OnClickVerify");
            Assert.Equal(Text(269), sms.textError.text);
            // After these frames the send button is shown again and verify is disabled, so a new
            // code must be requested.
            Frames(61);
            Assert.True(sms.sendMeCodeBttn_1.gameObject.activeSelf);
            Assert.False(sms.verifyBttn.interactable);

            sms.gameObject.SetActive(false);
            Find<RegistrationManager>().WindowPassword.SetActive(true);
            var password = Find<WindowPassword>();
            // A five-character password fails with 278 on the first field. An empty repeat fails
            // with 278 on the repeat field, and a mismatch fails with 272. The agreement step
            // never opens.
            Do("set WindowPassword.inputPassword secre", "set WindowPassword.inputRepeatPassword secre", "call WindowPassword.OnClickDone");
            Assert.Equal(Text(278), password.passwordStartError.text);
            Do("set WindowPassword.inputPassword secret9", "set WindowPassword.inputRepeatPassword", "call WindowPassword.OnClickDone");
            Assert.Equal(Text(278), password.passwordRepeatError.text);
            Do("set WindowPassword.inputRepeatPassword secret8", "call WindowPassword.OnClickDone");
            Assert.Equal(Text(272), password.passwordRepeatError.text);
            Assert.Null(Find<WindowAgreement>());
        }

        [Fact]
        public void RecoveryStepsRefuseBadInput()
        {
            var u = NewUser();
            OpenAuthorization();
            Do("call WindowAuthorization.OnClickForgotPassword");
            var w = Find<WindowPasswordRecovery>();
            // An empty phone gives 266 and six digits give 267, both shown before any request is
            // sent.
            foreach (var (digits, id) in new[] { ("", 266u), ("701123", 267u) })
            {
                Do("set WindowPasswordRecovery.inputNumberPhone " + digits, "call WindowPasswordRecovery.OnClickSendMeCodeBttn_1");
                Assert.Equal(Text(id), w.errorNumberPhoneText.text);
            }
            Do("set WindowPasswordRecovery.inputNumberPhone " + u.Phone.Substring(2), "call WindowPasswordRecovery.OnClickSendMeCodeBttn_1");
            Until(() => w.textReSendCode.gameObject.activeSelf);
            // Each case below breaks one thing, in the order the window checks them: a short code
            // (268), a wrong code (269), an empty password (270), a short password (271), an empty
            // repeat (270), and a mismatch (272). Until is used because the code checks wait for
            // the server.
            string code = State.Locked(() => State.Codes[u.Phone]);
            (string sms, string password, string repeat, Text shown, uint id)[] cases =
            {
                ("12345", "newpass1", "newpass1", w.errorCodeText, 268), (WrongCode(code), "newpass1", "newpass1", w.errorCodeText, 269),
                (code, "", "", w.passwordStartError, 270), (code, "newpa", "newpa", w.passwordStartError, 271),
                (code, "newpass1", "", w.passwordRepeatError, 270), (code, "newpass1", "newpass2", w.passwordRepeatError, 272),
            };
            foreach (var c in cases)
            {
                Do("set WindowPasswordRecovery.smsVerify " + c.sms, "set WindowPasswordRecovery.inputPassword " + c.password,
                    "set WindowPasswordRecovery.inputRepeatPassword " + c.repeat, "call WindowPasswordRecovery.OnClickUpdatePassword");
                Until(() => c.shown.gameObject.activeSelf && c.shown.text == Text(c.id));
            }
            // After all the refusals the update button is still available, and the user's password
            // is unchanged from secret1.
            Assert.True(w.updatePasswordBttn_1.gameObject.activeSelf);
            Assert.Equal("secret1", u.Password);
        }

        [Fact]
        public void RecoveredPasswordSignsIn()
        {
            var u = NewUser();
            OpenAuthorization();
            Do("call WindowAuthorization.OnClickForgotPassword", "set WindowPasswordRecovery.inputNumberPhone " + u.Phone.Substring(2));
            var w = Find<WindowPasswordRecovery>();
            // An offline send followed by Back returns to sign-in. Recovery is then reopened and
            // the code is sent again online.
            Offline(() =>
            {
                w.OnClickSendMeCodeBttn_1();
                w.OnClickBack();
            });
            Do("call WindowAuthorization.OnClickForgotPassword", "call WindowPasswordRecovery.OnClickSendMeCodeBttn_1");
            Until(() => w.textReSendCode.gameObject.activeSelf);
            string code = State.Locked(() => State.Codes[u.Phone]);
            Do("set WindowPasswordRecovery.smsVerify " + code, "set WindowPasswordRecovery.inputPassword newpass1",
                "set WindowPasswordRecovery.inputRepeatPassword newpass1", "call WindowPasswordRecovery.OnClickUpdatePassword");
            // The password counts as changed only once the server's copy of the user holds the new
            // one. Signing in with it must then reach MainMenu.
            Until(() => u.Password == "newpass1");
            Do("call WindowPasswordRecovery.OnClickDone");
            u.Password = "newpass1";
            Do("set WindowAuthorization.inputNumberPhone " + u.Phone.Substring(2), "set WindowAuthorization.inputPasswordHide newpass1",
                "call WindowAuthorization.OnClickLoginIn");
            Until(() => Scene == "MainMenu");
        }
    }
}
