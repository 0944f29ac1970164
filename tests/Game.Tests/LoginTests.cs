/*
 * Exercises the login screen through its windows: sign-up, manual sign-in, automatic login with a
 * stored account, a second login of the same account from a raw client, and the phone sign-in
 * callbacks. The helpers only type into fields and click buttons. Results are read from GameData,
 * PlayerPrefs and the message box text that Box returns.
 */
using BriroFen;
using UnityEngine;
using Xunit;
using static Game.Tests.TestPlayer;

namespace Game.Tests
{
    public class LoginTests
    {
        static void OpenSignUp()
        {
            Click("InputAccBtn");
            Click("SignUpBtn");
        }

        static void SignUp(string account, string password, string confirm)
        {
            Type("SignUpWin/Account", account);
            Type("SignUpWin/Password", password);
            Type("SignUpWin/ConfirmPassWord", confirm);
            Click("SignUpWin/SignUpBtn");
        }

        static void SignIn(string account, string password)
        {
            Type("ManulInputWin/Account", account);
            Type("ManulInputWin/Password", password);
            Click("SignInBtn");
        }

        [Fact]
        public void SignUpThenLogInReachesTheMainMenuWithTheServersProfile()
        {
            // Without activation the new account owns no car, which the empty car list below
            // relies on.
            string account = LoginToMainMenu(activate: false);

            Assert.True(GameData.isLoginOK);
            Assert.True(GameData.isFirstTimeLogin);
            Assert.Equal(account, GameData.account);
            Assert.Equal(account, PlayerPrefs.GetString("localAccount"));
            Assert.Equal(10000, GameData.coin);
            Assert.Empty(GameData.cars);
            Assert.Equal("10000", Start.Scenes.Find("UIMainMenu/Top/Coin/cnt").GetComponent<UILabel>().text);
            Assert.NotNull(Start.Scenes.Find("UISetNickname"));
        }

        [Fact]
        public void SignUpChecksThePasswordsAndTheLengthsBeforeSending()
        {
            StartAtLogin();
            OpenSignUp();
            SignUp("someone1", "secret1", "secret2");
            // These refusals appear without waiting any frames, so they are decided before
            // anything is sent to the server.
            Assert.Equal("The passwords differ", Box());
            SignUp("short", "secret1", "secret1");
            Assert.Equal("The account needs at least 6 characters", Box());
            SignUp("someone1", "short", "short");
            Assert.Equal("The password needs at least 6 characters", Box());
        }

        [Fact]
        public void ATakenAccountAndAWrongPasswordAreRefused()
        {
            string account = NewAccount();
            StartAtLogin();
            OpenSignUp();
            SignUp(account, "secret1", "secret1");
            // Lets the first sign-up reach the server, so the second one with the same account is
            // the one refused.
            Frames(20);
            SignUp(account, "secret1", "secret1");
            Until(() => Box() == "The account is taken");

            Click("SignUpWin/ReturnBtn");
            SignIn(account, "wrong12");
            Until(() => Box() == "The account does not exist or the password is wrong");
            Assert.False(GameData.isLoginOK);
            Assert.Equal("", GameData.localAccount);
            // Only the account is retyped; the password field keeps what was typed before.
            Type("ManulInputWin/Account", "short");
            Click("SignInBtn");
            Assert.Equal("The account needs at least 6 characters", Box());
        }

        [Fact]
        public void AStoredAccountLogsInByItselfAndASecondLoginTellsTheFirstToLogInAgain()
        {
            string account = LoginToMainMenu();
            // Restarting with the stored account skips the login buttons window and logs in
            // without any input.
            StartAtLogin(true);
            Assert.Null(Start.Scenes.Find("BtnWin"));
            Until(() => Start.Scenes.Find("UIMainMenu") != null);
            Assert.False(GameData.isFirstTimeLogin);

            // The raw client logs the same account in a second time, which logs this one out.
            using (new RawClient(account))
            {
                Until(() => Box() == "The account logged in elsewhere: log in again");
                Assert.False(GameData.isLoginOK);
            }
        }

        [Fact]
        public void ABoughtCarAClaimedRewardALevelUpASkillUpgradeAndAWonLevelReachTheServerAndComeBackAtTheNextLogin()
        {
            string account = LoginToMainMenu();
            Click("Center/btnRight");
            Click("Bottom/btnActivate");
            // The showroom ignores the arrows until the car switch has finished, so 31 frames pass
            // first.
            Frames(31);
            Click("Center/btnLeft");
            GameData.SendTaskMessage(ConfigData.TaskEnum.TASK_DESTROY_CAR, 3);
            Click("Bottom/btnTask");
            Frames(2);
            Click(Row("DailyView/UIGrid", "Destroy 3 cars"), "BtnGet");
            Click("UIAchievement/BtnClose");
            Click("Bottom/btnCarModify");
            Click("AttrContent/btnToUpgrade");
            Click("UpgradeContent/btnUpgrade");
            Frames(20);
            // Activation leaves 8000 coins. Subtracting 4000 for the second car and 100 for the
            // level up gives 3900, so 4100 means the destroy-3-cars reward added 200.
            Assert.Equal(4100, GameData.coin);
            Click("AttrContent/BtnClose");
            Click("Bottom/btnSkill");
            Frames(2);
            Click(Row("UISkillUpgrade", "Magnet"), "BtnUp");
            Click("UISkillUpgrade/BtnClose");
            Click("Bottom/btnPlay");
            Click("Missions/Mission_1");
            Frames(2);
            Click("Content/btnStart");
            Until(() => Start.Scenes.Find("UIMatchResult") != null, 3000);
            Frames(20);

            // Logging in again with the same account refills GameData from what the server sends,
            // so these values show that each change was stored.
            LoginToMainMenu(account);
            Assert.Equal(new[] { 1, 2 }, GameData.cars.ConvertAll(c => c.carType));
            Assert.Equal(2, GameData.cars[0].carId);
            Assert.Equal(13, GameData.propSkills[1]);
            Assert.Equal(1, GameData.GetMapLevelRecord(0));
            Assert.Equal(1, GameData.GetLevelPlayCnt(0));
            Assert.Equal(new[] { 4100, 2000, 10 }, new[] { GameData.coin, GameData.exp, GameData.honor });
        }

        [Fact]
        public void ThePhoneSignInCallbacksLogInOrShowTheirFailure()
        {
            StartAtLogin();
            GameObject plugin = Start.Scenes.Find("InternalMsgManager");
            plugin.SendMessage("GetWXLoginBack", "");
            Assert.Equal("WeChat sign-in failed", Box());
            plugin.SendMessage("GetQQLoginBack", "");
            Assert.Equal("QQ sign-in failed", Box());

            string account = NewAccount();
            // The QQ callback carries the account, nickname and head picture address, separated by
            // commas; an empty string counts as a failure.
            plugin.SendMessage("GetQQLoginBack", account + ",Nick,http://head/1.png");
            Until(() => GameData.account == account);
            Assert.Equal("Nick", GameData.qqNickname);
            Assert.Equal(GameDefine.AccountTypeQQ, GameData.localAccType);
        }
    }
}
