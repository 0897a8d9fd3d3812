/*
 * Drives the start of the game through the runtime harness: the preloader intro and its skip and
 * error exits, the labels chosen by the system language, chip declension, balance formatting, the
 * first-run guide and start help, the keys on the authorization panels, and the avatar path. Each
 * test starts a scene or signs in a new user, then moves time on with Frames or scripted Do steps
 * and checks the scene name, which objects are active and the text shown. Do runs its steps in
 * order, so a "wait" only covers the calls placed before it.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class StartTests : GameTest
    {
        public StartTests(ServerFixture f) : base(f) { }

        [Fact]
        public void IntroGivesWayToAuthorizationWhenTheClipEnds()
        {
            Runtime.Start("Preloader");
            Frames(1);
            Assert.Equal("Preloader", Scene);
            // While the intro clip is playing, the loading window stays hidden.
            Assert.False(Find<PreloaderManager>().win.activeSelf);
            // Moving time on past the clip's end is enough to switch scenes; no input is given.
            Frames(3);
            Assert.Equal("Authorization", Scene);
        }

        [Fact]
        public void SkipOrAVideoErrorLoadsAuthorizationAtOnce()
        {
            Runtime.Start("Preloader");
            Frames(0.1f);
            // The skip handler loads the next scene within the short wait, without the clip
            // ending.
            Do("call PreloaderManager.OnPressSkipBTN", "wait 0.05");
            Assert.Equal("Authorization", Scene);

            Runtime.Start("Preloader");
            // Pointing the player at a file that does not exist takes the video error path, which
            // must also lead to Authorization.
            Find<UnityEngine.Video.VideoPlayer>().url = "intro-missing.mp4";
            Frames(0.2f);
            Assert.Equal("Authorization", Scene);
        }

        [Fact]
        public void RussianSystemLanguageShowsRussianLabels()
        {
            // The language is read when the scene starts, so it is set before Runtime.Start; the
            // second run checks that a language other than Russian falls back to the English skip
            // label.
            Environment.SetEnvironmentVariable("SYSTEM_LANGUAGE", "Russian");
            Runtime.Start("Preloader");
            Frames(0.1f);
            Assert.Equal("Идет загрузка", Find<PreloaderManager>().win.transform.GetChild(0).GetComponent<Text>().text);
            Environment.SetEnvironmentVariable("SYSTEM_LANGUAGE", "German");
            Runtime.Start("Preloader");
            Frames(0.1f);
            Assert.Equal("Skip", GameObject.Find("textSkip").GetComponent<Text>().text);
        }

        [Theory]
        [InlineData(21, "Russian", "фишка")]
        [InlineData(112, "Russian", "фишек")]
        [InlineData(104, "Russian", "фишки")]
        [InlineData(5, "English", "chips")]
        public void DeclensionFollowsTheLastTwoDigits(int number, string language, string word)
        {
            Environment.SetEnvironmentVariable("SYSTEM_LANGUAGE", language);
            Assert.Equal(word, Clocalization.GetDeclensionType(number, Clocalization.eDeclensionTextType.e_Decl_Chips));
        }

        [Theory]
        [InlineData(1234567u, "1 234 567")]
        [InlineData(123456u, "123 456")]
        public void BalanceGroupsDigitsInThrees(uint balance, string text)
        {
            // Groups of three are counted from the right: 1234567 gives "1 234 567", and 123456
            // has no leading partial group.
            Assert.Equal(text, GameManager.GetFormatBalance(balance));
        }

        [Fact]
        public void GuidePagesAndRemembersDontShowAgain()
        {
            SignIn(NewUser());
            var guide = Find<CWinGaidInAutorization>();
            Assert.NotNull(guide);
            Assert.True(guide.crk[0].activeSelf);
            Assert.False(guide.btnOK.gameObject.activeSelf);
            // Pages 1 and 2 set the scroll to 0.2 and then 0.7, each bracketed by the start and
            // end slider calls so that the guide snaps and marks the page.
            for (int page = 1; page < 3; page++)
            {
                Do("call CWinGaidInAutorization.OnStartChangeSlider", "set CWinGaidInAutorization.scroll " + (page * 0.5f - 0.3f),
                    "call CWinGaidInAutorization.OnEndChangeSlider", "wait 2");
                Assert.True(guide.crk[page].activeSelf);
            }
            // The OK button only appears after the last page has been reached.
            Assert.True(guide.btnOK.gameObject.activeSelf);
            Do("set CWinGaidInAutorization.toggle true", "call CWinGaidInAutorization.OnPressOk");
            Assert.False(guide.gameObject.activeSelf);
            // With the toggle on, pressing OK stores "hide" under the guide key, and Show then
            // keeps the guide closed.
            Assert.Equal("hide", PlayerPrefs.GetString(Player.Scenes.GuideInMenu));
            guide.Show();
            Assert.False(guide.gameObject.activeSelf);
        }

        [Fact]
        public void StartHelpOffersItsCheckboxAtTheEndAndStaysHidden()
        {
            SignIn(NewUser());
            var help = Find<CWinHelpStart>();
            Do("set CWinHelpStart.scroll 0.5", "call CWinHelpStart.OnScroll");
            // At mid-scroll the checkbox is still hidden; it appears only at the end of the
            // content.
            Assert.False(help.toggle.gameObject.activeSelf);
            Do("set CWinHelpStart.scroll 1", "call CWinHelpStart.OnScroll", "set CWinHelpStart.toggle true", "call CWinHelpStart.OnPressOk");
            // Reactivating the help by hand does not keep it on once "don't show again" has been
            // confirmed.
            help.gameObject.SetActive(true);
            Assert.False(help.gameObject.activeSelf);
        }

        [Fact]
        public void PanelKeysSwitchPanelsAndThePhoneFieldState()
        {
            OpenAuthorization();
            var ui = Find<InterfaceController>();
            // W opens registration over authorization; Q returns, and Space then C drive the phone
            // field through its error trigger and back to normal.
            Do("key W", "wait 0.05");
            Assert.True(ui.InterfaceRegistration.IsVisibleAnimator);
            Assert.False(ui.InterfaceAuthorization.IsVisibleAnimator);
            Do("key Q", "wait 0.05", "key Space", "wait 0.05", "key C", "wait 0.05");
            Assert.True(ui.InterfaceAuthorization.IsVisibleAnimator);
            Assert.Equal(new[] { "Errored", "Normal" }, ui.InputPhone.animator.triggers);
            Do("call CInputPhone.OnClickText", "keyboard 70112345", "wait 0.05");
            // The eight typed digits come out grouped 3, 3 and 2.
            Assert.Equal("701 123 45", Find<CInputPhone>().inputText.text);
        }

        [Fact]
        public void PathSplinesMovesTheAvatarAlongItsPoints()
        {
            OpenAuthorization();
            Transform[] points = Find<PathSplines>().trans;
            Transform avatar = GameObject.Find("Avatar1").transform;
            Vector3 before = avatar.position;
            Frames(0.5f);
            Assert.NotEqual(before, avatar.position);
            // After half a unit of time the avatar has left its start and lies within the box
            // spanned by points 1 to 3 in x and points 1 to 2 in y.
            Assert.InRange(avatar.position.x, points[1].position.x, points[3].position.x);
            Assert.InRange(avatar.position.y, points[1].position.y, points[2].position.y);
        }
    }
}
