/*
 * Tests the main menu's windows against the server after logging in a new account. The areas
 * covered are nickname, showroom, car level-up and evolution, skill slots and upgrades, shop,
 * setup, activation codes, the crowdfunding gift and menu badges. Refusals are read from the
 * message box text, and BG/BtnLeft closes or confirms that box. Where a test writes GameData
 * directly, it refreshes or reopens the window so the new values are shown.
 */
using BriroFen;
using UnityEngine;
using Xunit;
using static Game.Tests.TestPlayer;

namespace Game.Tests
{
    public class MainMenuTests
    {
        static void SetNickname(string name)
        {
            Type("UISetNickname/Nickname", name);
            Click("UISetNickname/ConfirmBtn");
        }

        [Fact]
        public void AFirstLoginSetsANicknameThatIsNotEmptyOrTaken()
        {
            string taken = "Racer" + NewAccount();
            LoginToMainMenu();
            SetNickname("");
            // An empty name is refused at once; a taken name is refused only after the server
            // answers, hence the Until below.
            Assert.Equal("The nickname can't be empty", Box());
            SetNickname(taken);
            Until(() => GameData.name == taken);
            Assert.Null(Start.Scenes.Find("UISetNickname"));

            // This second login uses a new account, which then tries the nickname the first
            // account took.
            LoginToMainMenu();
            SetNickname(taken);
            Until(() => Box() == "The nickname is taken");
            Assert.NotNull(Start.Scenes.Find("UISetNickname"));
        }

        [Fact]
        public void TheShowroomShowsOwnedCarsAndThePriceOfOthersAndBuysWithCoinsOrDiamonds()
        {
            LoginToMainMenu();
            Click("Center/btnRight");
            Assert.NotNull(Start.Scenes.Find("Bottom/btnActivate"));
            Assert.Equal("4000", Text("Top/UnlockCost/Label"));
            // Click returns false because the arrow does not respond while the car switch is
            // running, so the test waits 31 frames before using it.
            Assert.False(Start.Scenes.Click(Start.Scenes.Find("Center/btnLeft")));
            Frames(31);
            Click("Center/btnLeft");
            Assert.Null(Start.Scenes.Find("Bottom/btnActivate"));
            // Moving back to an owned car saves it as the current car.
            Assert.Equal(1, PlayerPrefs.GetInt(GameDefine.REG_NOW_CAR));
            Frames(31);

            Click("Center/btnRight");
            Click("Bottom/btnActivate");
            // 8000 coins after activation, less the 4000 price shown above, leaves 4000.
            Assert.Equal(4000, GameData.coin);
            Assert.Equal(2, GameData.nowCarType);
            Assert.Equal(33, GameData.cars[1].carId);
            Assert.Equal(4000, PlayerPrefs.GetInt(GameDefine.REG_COIN));
            Assert.Equal("4000", Text("Top/Coin/cnt"));

            // Five more right arrows move from car type 2 to type 7, which is priced in diamonds.
            for (int type = 3; type <= 7; type++)
            {
                Frames(31);
                Click("Center/btnRight");
            }
            Click("Bottom/btnActivate");
            Assert.Equal("Not enough diamonds", Box());
            Click("BG/BtnLeft");
            Frames(31);
            Click("Center/btnLeft");
            Click("Bottom/btnActivate");
            Assert.Equal("Not enough coins", Box());
            Assert.Equal(2, GameData.cars.Count);
        }

        /// <summary>
        /// Opens a tab of the car modify window, presses its button and checks the message box,
        /// then presses the cancel button of the window named by the path's part before the first
        /// slash. The result of that cancel click is ignored, so a box without a cancel button does
        /// not fail the test.
        /// </summary>
        static void Upgrade(string content, string button, string expected)
        {
            Frames(1);
            Click("AttrContent/" + content);
            Click(button);
            Assert.Equal(expected, Box());
            Start.Scenes.Click(Start.Scenes.Find(button.Split('/')[0] + "/btnCancel"));
        }

        [Fact]
        public void ACarLevelsUpWithCoinsAndExperienceAndEvolvesWithCoinsAndHonor()
        {
            LoginToMainMenu();
            Click("Bottom/btnCarModify");
            Upgrade("btnToUpgrade", "UpgradeContent/btnUpgrade", "Level up");
            Frames(20);
            Assert.Equal(2, GameData.cars[0].carId);
            // The level up took carId 1 to 2 and cost 100 coins and 50 experience: 8000 became
            // 7900 and 2000 became 1950.
            Assert.Equal(new[] { 7900, 1950 }, new[] { GameData.coin, GameData.exp });
            Assert.Equal("1@2@1#0#-1", PlayerPrefs.GetString(GameDefine.REG_CARS));

            GameData.exp = 0;
            Upgrade("btnToUpgrade", "UpgradeContent/btnUpgrade", "Not enough experience");
            GameData.coin = 0;
            // Experience is still 0 here, yet the coins message is shown, so coins are checked
            // before experience.
            Upgrade("btnToUpgrade", "UpgradeContent/btnUpgrade", "Not enough coins");
            Upgrade("btnToTupo", "TupoContent/btnTupo", "The car is not at its top level");

            // carId 10 is a top level; UpdateWindow makes the window read the changed GameData.
            GameData.cars[0].carId = 10;
            GameData.coin = 5000;
            Window<UICarModify>(WindowID.WindowID_CarModify).UpdateWindow();
            Upgrade("btnToUpgrade", "UpgradeContent/btnUpgrade", "Top level: evolve the car");
            Upgrade("btnToTupo", "TupoContent/btnTupo", "Not enough honor");
            GameData.honor = 100;
            // Evolving takes carId 10 to 11 and costs 1000 coins and 100 honor: 5000 becomes 4000
            // and 100 becomes 0.
            Upgrade("btnToTupo", "TupoContent/btnTupo", "Evolved");
            Assert.Equal(11, GameData.cars[0].carId);
            Assert.Equal(new[] { 4000, 0 }, new[] { GameData.coin, GameData.honor });
            Upgrade("btnToTupo", "TupoContent/btnTupo", "The car is not at its top level");
            Assert.Equal(11, GameData.cars[0].carId);

            // carId 32 is a top level with no further class, so both buttons are refused.
            GameData.cars[0].carId = 32;
            Window<UICarModify>(WindowID.WindowID_CarModify).UpdateWindow();
            Upgrade("btnToUpgrade", "UpgradeContent/btnUpgrade", "Top level reached");
            Upgrade("btnToTupo", "TupoContent/btnTupo", "The car is at its best class");
        }

        [Fact]
        public void GoingBackReturnsWindowByWindowAndATimedBoxLeavesALaterBoxOpen()
        {
            LoginToMainMenu();
            Click("Bottom/btnCarModify");
            Upgrade("btnToUpgrade", "UpgradeContent/btnUpgrade", "Level up");
            Frames(20);
            Click("skillSlot/slot3");
            // The level-up box closes itself on a timer; after 70 frames, the box opened later by
            // the locked third slot must still be showing.
            Frames(70);
            Assert.Equal("Unlocks after evolving", Box());
            Click("BG/BtnLeft");

            Click("skillSlot/slot1");
            Click("UISkillInlay/BtnClose");
            // Closing the inlay window returns to car modify, which keeps the top bar; closing car
            // modify as well returns to the main menu and removes the bar.
            Assert.NotNull(Start.Scenes.Find("UITopBar"));
            Click("AttrContent/BtnClose");
            Assert.NotNull(Start.Scenes.Find("UIMainMenu"));
            Assert.Null(Start.Scenes.Find("UITopBar"));
        }

        [Fact]
        public void PiecesCompoundIntoASkillThatIsInlaidInASlotAndTakenOff()
        {
            LoginToMainMenu();
            Gm("additem 6 10", () => BagCount(6) == 10);
            Click("Bottom/btnCarModify");
            Click("skillSlot/slot3");
            Assert.Equal("Unlocks after evolving", Box());
            Click("BG/BtnLeft");
            Click("skillSlot/slot2");
            Frames(2);

            // Combining uses all 10 pieces and puts one skill in the car's bag.
            Click(Row("UISkillInlay", "Magnet piece"), "BtnCombine");
            Until(() => GameData.cars[0].bagSkills.Count == 1 && Row("UISkillInlay", "Magnet") != null);
            Assert.Equal(0, BagCount(6));
            Click(Row("UISkillInlay", "Magnet"), "BtnInlay");
            Assert.Equal("Inlay Magnet?", Box());
            Click("BG/BtnLeft");
            // The second slot is index 1 of skills; inlaying moves the skill out of the bag into
            // that slot.
            Until(() => GameData.cars[0].skills[1] == 12);
            Assert.Empty(GameData.cars[0].bagSkills);

            Frames(2);
            Click(Row("UISkillInlay", "Magnet"), "BtnInlayDone");
            Assert.Equal("Take off Magnet?", Box());
            Click("BG/BtnLeft");
            Until(() => GameData.cars[0].skills[1] == 0);
            // Taking it off clears the slot to 0 and puts 12 back in the bag.
            Assert.Equal(new[] { 12 }, GameData.cars[0].bagSkills);
        }

        [Fact]
        public void PropAndCarSkillsUpgradeWithCoinsUpToTheCarsLevel()
        {
            LoginToMainMenu();
            Click("Bottom/btnSkill");
            Frames(2);
            Click(Row("UISkillUpgrade", "Magnet"), "BtnUp");
            // The Magnet prop skill goes to 13 for 100 coins: 8000 becomes 7900.
            Assert.Equal(13, GameData.propSkills[1]);
            Assert.Equal(7900, GameData.coin);
            Frames(2);
            Click(Row("UISkillUpgrade", "Magnet"), "BtnUp");
            Assert.Equal("Level too low", Box());
            Click("BG/BtnLeft");

            // A Shield skill of 23 is placed directly in the second slot; the upgrade window reads
            // it when opened.
            GameData.cars[0].skills[1] = 23;
            Click("UISkillUpgrade/BtnClose");
            Click("Bottom/btnCarModify");
            Click("skillSlot/slot2");
            Click("BtnToUpgrade");
            Frames(2);
            GameData.coin = 0;
            Click(Row("UISkillUpgrade", "Shield"), "BtnUp");
            Assert.Equal("Not enough coins", Box());
            Click("BG/BtnLeft");
            GameData.coin = 100;
            Click(Row("UISkillUpgrade", "Shield"), "BtnUp");
            Assert.Equal(new[] { 1, 24, -1 }, GameData.cars[0].skills);
        }
    
        [Fact]
        public void TheShopSellsCoinsForDiamondsAtTheConfigsPrices()
        {
            LoginToMainMenu();
            Click("Top/Coin/btnPlus");
            Click(Start.Scenes.Find("Grid").transform.GetChild(1).gameObject, "BtnBuy");
            Assert.Equal("Not enough diamonds", Box());

            Gm("additem 2 100", () => GameData.diamond == 100);
            Click(Start.Scenes.Find("Grid").transform.GetChild(1).gameObject, "BtnBuy");
            // 10 diamonds buy 1000 coins: 100 becomes 90 and 8000 becomes 9000.
            Until(() => GameData.coin == 9000);
            Assert.Equal(90, GameData.diamond);
            Assert.Equal("9000", Text("UITopBar/Coin/cnt"));
            Click("UIShop/BtnClose");
            Assert.Null(Start.Scenes.Find("UITopBar"));
        }

        [Fact]
        public void TheSetupWindowChangesTheHeadPicture()
        {
            LoginToMainMenu();
            Click("Bottom/btnSet");
            Click("UISetup/BtnFemale");
            Until(() => GameData.icon == 2);
            Assert.Equal("image_txk_female", Start.Scenes.Find("UISetup/Head/Sprite").GetComponent<UISprite>().spriteName);
            Assert.Equal("image_txk_female", Start.Scenes.Find("Top/Head/headSprite").GetComponent<UISprite>().spriteName);
        }

        [Fact]
        public void ActivationCodesAreAllRefused()
        {
            StartAtLogin();
            // The code is refused before login by the QR callback, and after login by
            // CG_ASK_ACTIVE, whose answer comes back from the server.
            Start.Scenes.Find("InternalMsgManager").SendMessage("GetQRString", "cc:1:code");
            Assert.Equal("Wrong QR code", Box());
            LoginToMainMenu();
            Message.CG_ASK_ACTIVE("cc:1:code");
            Until(() => Box() == "Wrong QR code");
        }

        [Fact]
        public void TheCrowdfundingGiftIsOnlyForAnAccountMarkedAsABuyer()
        {
            string account = LoginToMainMenu();
            Assert.Null(Start.Scenes.Find("Icons/JdIcon"));
            Message.CG_JD_REWARD();
            Frames(20);
            // Without the buyer mark, the reward request changes nothing and coins stay at 8000.
            Assert.Equal(8000, GameData.coin);

            MarkBuyer(account);
            // After marking the account and logging in again, the gift icon appears; claiming it
            // adds 10000 coins and removes the icon.
            StartAtLogin(true);
            Until(() => Start.Scenes.Find("Icons/JdIcon") != null);
            Click("Icons/JdIcon");
            Click("BG/BtnLeft");
            Until(() => GameData.coin == 18000 && Start.Scenes.Find("Icons/JdIcon") == null);
        }

        [Fact]
        public void TheMainMenuShowsClaimableTasksAndBlinksForFriendRequests()
        {
            LoginToMainMenu();
            Assert.Null(Start.Scenes.Find("Bottom/btnTask/Hot"));
            // A claimable task shows the Hot badge once the window is updated.
            TaskModuleData.UpdateTaskList(1, 1, 3, 1);
            GameData.beAddedList.Add("someone");
            GameData.isFriendIconBlink = true;
            Window<UIMainMenu>(WindowID.WindowID_MainMenu).UpdateWindow(true);
            Assert.NotNull(Start.Scenes.Find("Bottom/btnTask/Hot"));
            bool shown = Start.Scenes.Find("FriendIcon/blinkSp") != null;
            Frames(16);
            // The friend icon blinks, so whether its sprite is present differs after 16 frames.
            Assert.NotEqual(shown, Start.Scenes.Find("FriendIcon/blinkSp") != null);
        }
    }
}
