/*
 * Drives whole races through the scene harness. Each test logs a new account in, opens a mission
 * of the first map and waits for play. It then moves items into the car's path, presses the lane,
 * jump and skill buttons, and checks the game's counters and windows. The helpers share one
 * pattern: change a position or a value, then step frames with Frames or Until so the engine's
 * update and trigger passes act on it. Every race but the timed-objective one begins in StartRace,
 * and the special levels pass their own start button to it.
 */
using System.Collections.Generic;
using System.Linq;
using BriroFen;
using UnityEngine;
using Xunit;
using static Game.Tests.TestPlayer;

namespace Game.Tests
{
    public class RaceTests
    {
        /// <summary>Logs in, starts a level of map 1 from its mission window, and waits for the race to run.</summary>
        static void StartRace(string mission = "Mission_1", string start = "Content/btnStart")
        {
            LoginToMainMenu();
            // The map checks a mission's front mission and the car when it is clicked. So these
            // two missions first get a record of 1 on tasks 0 to 17 (Mission_7) or 0 to 23
            // (Mission_boss), and the first car's id becomes 9.
            if (mission == "Mission_7" || mission == "Mission_boss")
            {
                for (int task = 0; task < (mission == "Mission_7" ? 18 : 24); task++) GameData.SetMapLevelRecord(task, 1);
                GameData.cars[0].carId = 9;
            }
            Click("Bottom/btnPlay");
            Click("Missions/" + mission);
            // Two frames let the mission window open before its start button is looked up.
            Frames(2);
            Click(start);
            // Until steps 1/30 s per frame, so 1500 frames give the countdown up to 50 s of game
            // time. The null check covers the frames before the race scene has made its
            // GameAttribute.
            Until(() => GameAttribute.gameAttribute != null && GameAttribute.gameAttribute.gameState == GameState.GAMESTATE_GAME_PLAY, 1500);
        }

        /// <summary>Puts an item in the car's lane just ahead of it, where the engine's trigger pass meets it.</summary>
        static void Meet<T>() where T : Item
        {
            // Takes the first object FindObjectsOfType returns; if none exists the index throws
            // and the test fails.
            Meet(Object.FindObjectsOfType<T>()[0]);
        }

        static void Meet(Item item)
        {
            Vector3 car = Controller.instace.transform.position;
            // The item takes the car's lane but sits at ground height, 1.5 ahead: a car at (-2,
            // 0.4, 40) puts it at (-2, 0, 41.5).
            item.transform.position = new Vector3(car.x, 0, car.z + 1.5f);
            // Two frames give the car time to move onto the item and the trigger pass time to run.
            Frames(2);
        }

        static void DriveTo(float z)
        {
            // Waits up to 1500 frames of driving, failing the test if the car never gets that far.
            Until(() => Controller.instace.transform.position.z >= z, 1500);
        }

        static void Press(string button)
        {
            // Fails the test with the button's path when Start.Scenes.Press reports it could not
            // press it.
            Assert.True(Start.Scenes.Press(Start.Scenes.Find(button)), "could not press " + button);
        }

        [Fact]
        public void ARaceStartsAfterTheCountdownAndTheCarSteersIntoTheCoinsATrafficCarAndTheBonusPlatform()
        {
            StartRace();
            // A normal mission runs in the GameModePutong mode, with the normal match window and
            // the task window open.
            Assert.Equal(GameDefine.GameModePutong, GameData.gameMode);
            Assert.NotNull(Start.Scenes.Find("UIMatchingNormal"));
            Assert.NotNull(Start.Scenes.Find("UITask"));
            // Thirty frames, one second at 1/30 s, are enough for the car to be moving forward.
            Frames(30);
            Assert.True(GameAttribute.gameAttribute.speed > 0);
            Assert.True(Controller.instace.transform.position.z > 0);

            // The start's level 1-1: a car in the left lane at z 100, coins there at z 203, the bonus trigger in the
            // right lane at z 160.
            DriveTo(40);
            Press("Bottom/btnLeft");
            Frames(15);
            // After fifteen frames the car has settled in the left lane, to one decimal place.
            Assert.Equal(GameDefine.LeftPosX, Controller.instace.transform.position.x, 1);
            // Oil is read before the traffic car at z 100 so the front-collision cost can be
            // checked after it.
            float oil = GameAttribute.gameAttribute.oilChange;
            DriveTo(110);
            Assert.True(oil - GameAttribute.gameAttribute.oilChange >= GameData.myCar.frontColliderOil);
            // The crash counts toward the first daily task, the one that counts destroyed cars.
            Assert.Equal(1, TaskModuleData.dailyList[0].taskValue);
            // Back to the middle lane so the jump is not taken in the traffic lane.
            Press("Bottom/btnRight");
            DriveTo(135);
            Click("Center/btnJump");
            Frames(8);
            // Eight frames after the jump the car is above 0.6, so it is in the air.
            Assert.True(Controller.instace.transform.position.y > 0.6f);
            DriveTo(145);
            Press("Bottom/btnRight");
            // Two more presses steer toward the right lane, where the bonus trigger lies at z 160.
            Press("Bottom/btnRight");
            Until(() => SpecialPlatformManager.instance.isSpPlatform);
            // The car's z is not above 0 while on the bonus platform, so z above 0 together with
            // the flag being clear means it is back on the road.
            Until(() => Controller.instace.transform.position.z > 0 && !SpecialPlatformManager.instance.isSpPlatform, 1500);
            Assert.True(GameAttribute.gameAttribute.score >= 100);
            // Back on the road, the speed lines follow the speed again.
            float speed = GameAttribute.gameAttribute.speed;
            // Only platforms with z above -1000 are kept, leaving out any placed far back from the
            // road.
            Platform[] road = System.Array.FindAll(Object.FindObjectsOfType<Platform>(), p => p.transform.position.z > -1000);
            // Each forced speed is checked over every kept platform. At 0 every Tx_suduxian child
            // is off and at 60 every one is on, as 60 is above 25 and 0 is not.
            foreach (float shown in new[] { 0f, 60f })
            {
                GameAttribute.gameAttribute.speed = shown;
                Frames(1);
                Assert.All(road, p => Assert.Equal(shown > 25, p.transform.Find("Tx_suduxian").gameObject.activeSelf));
            }
            // The real speed goes back so the rest of the race drives as before.
            GameAttribute.gameAttribute.speed = speed;
            // Three left presses end in the left lane, where the coins at z 203 lie.
            for (int lane = 0; lane < 3; lane++) Press("Bottom/btnLeft");
            DriveTo(210);
            Assert.True(GameAttribute.gameAttribute.coin >= 5);
        }

        [Fact]
        public void DiamondsOilAndThePropBoxsSkillsArePickedUp()
        {
            StartRace();
            Meet<DiamondItem>();
            // One diamond met gives exactly one.
            Assert.Equal(1, GameAttribute.gameAttribute.diamond);
            // Oil is set 10 below the car's full oil so the tank's refill can be seen; after the
            // tank it is back at full to within 0.5.
            GameAttribute.gameAttribute.oilChange = GameData.myCar.oil - 10;
            Meet<OilTankItem>();
            Assert.Equal(GameData.myCar.oil, GameAttribute.gameAttribute.oilChange, 0.5f);

            // With a shield, meeting a traffic car costs no oil yet still counts one toward the
            // combo.
            Meet(PropBox(PropBoxItem.EPropType.EPropTypeShield));
            float oil = GameAttribute.gameAttribute.oilChange;
            Meet<CarItem>();
            Assert.Equal(oil, GameAttribute.gameAttribute.oilChange, 0.5f);
            Assert.Equal(1, GameAttribute.gameAttribute.comboAllNum);

            Meet(PropBox(PropBoxItem.EPropType.EPropTypeDoubleCoin));
            float coin = GameAttribute.gameAttribute.coin;
            // The pattern item at index 0 is met under double coin. With multiplyRate 200 the coin
            // total rises by 200 / 100 = 2.
            Meet(PatternSystem.instance.GetItem(0).GetComponent<Item>());
            Assert.Equal(coin + Controller.instace.multiplyRate / 100f, GameAttribute.gameAttribute.coin);

            Meet(PropBox(PropBoxItem.EPropType.EPropTypeMagnet));
            // Two more frames let the magnet turn on and start pulling items into
            // ExtraItemManager's children.
            Frames(2);
            Assert.True(Controller.instace.magnet.activeSelf);
            Assert.True(ExtraItemManager.instance.transform.childCount > 0);

            Meet(PropBox(PropBoxItem.EPropType.EPropTypeMissile));
            Assert.True(Controller.instace.guidedMissileCollision.activeSelf);
            // A second missile box restarts the countdown, which still runs at one speed.
            Meet(PropBox(PropBoxItem.EPropType.EPropTypeMissile));
            // After 30 frames, one second of game time, the countdown is lower by 1000 within 50,
            // whether one box or two were met.
            float time = Controller.instace.timeMissile;
            Frames(30);
            Assert.Equal(time - 1000, Controller.instace.timeMissile, 50f);

            // A homing missile whose target has gone returns to its pool.
            CarItem target = Object.FindObjectsOfType<CarItem>()[0];
            // A missile is fired at a traffic car, then the car is hidden so the missile loses its
            // target.
            ZhancheAILogic.instance.Missile(target.transform, 0);
            target.HideObj();
            // Up to 300 frames are allowed for the missile to land back in playerMissilePool.
            Until(() => ZhancheAILogic.instance.playerMissilePool.Count > 0, 300);
        }

        static PropBoxItem PropBox(PropBoxItem.EPropType type)
        {
            // The pattern item at index 11 serves as the prop box; setting propType chooses which
            // skill meeting it gives.
            PropBoxItem box = PatternSystem.instance.GetItem(11).GetComponent<PropBoxItem>();
            box.propType = type;
            return box;
        }

        [Fact]
        public void APausedRaceContinuesAfterACountdownOrGoesBackToTheMap()
        {
            StartRace();
            Click("Top/BtnPause");
            // The pause button moves the state to GAMESTATE_GAME_PAUSE at once, with no frames
            // stepped.
            Assert.Equal(GameState.GAMESTATE_GAME_PAUSE, GameAttribute.gameAttribute.gameState);
            Click("Content/btnContinue");
            // Continue does not resume at once; Until steps frames until the state is play again.
            Until(() => GameAttribute.gameAttribute.gameState == GameState.GAMESTATE_GAME_PLAY);
            Click("Top/BtnPause");
            Click("Content/btnBack");
            // Going back loads the UI scene with the map window UIRisk.
            Until(() => Engine.loadedScene == GameDefine.SceneNameUI && Start.Scenes.Find("UIRisk") != null);
        }

        [Fact]
        public void TheFinishGivesTheLevelsRewardsAndTheResultGoesBackOrReplays()
        {
            StartRace();
            // Coins are read before the finish to measure the level's reward.
            int coin = GameData.coin;
            Until(() => Start.Scenes.Find("UIMatchResult") != null, 1500);
            Assert.True(GameAttribute.gameAttribute.isSuccess);
            Assert.NotNull(Start.Scenes.Find("WinContent"));
            // A won race records 1 on task 0, leaves 4 of the level's 5 plays for today, and pays
            // 100 coins.
            Assert.Equal(1, GameData.GetMapLevelRecord(0));
            Assert.Equal(4, GameData.GetLevelCanPlayCnt(0));
            Assert.Equal(coin + 100, GameData.coin);

            Click("WinContent/btnReplay");
            Until(() => GameAttribute.gameAttribute.gameState == GameState.GAMESTATE_GAME_PLAY, 1500);
            Until(() => Start.Scenes.Find("UIMatchResult") != null, 1500);
            // A replay uses another play, leaving 3.
            Assert.Equal(3, GameData.GetLevelCanPlayCnt(0));
            Click("WinContent/btnBack");
            Until(() => Engine.loadedScene == GameDefine.SceneNameUI && Start.Scenes.Find("UIRisk") != null);
        }
    
        [Theory]
        [InlineData("Mission_Wuxian", 4)]
        [InlineData("Mission_Houzidao", 5)]
        [InlineData("Mission_Kapai", 6)]
        public void ASpecialLevelRunsUntilTheOilRunsOutAndKeepsItsRecord(string mission, int mode)
        {
            StartRace(mission, "SpecialContent/btnStart");
            // Each special mission sets its game mode: 4, 5 or 6 as in the data rows.
            Assert.Equal(mode, GameData.gameMode);
            Frames(60);
            // The jump check is skipped in the GameModeHouzidao mode.
            if (mode != GameDefine.GameModeHouzidao)
            {
                Click("Center/btnJump");
                Frames(8);
                Assert.True(Controller.instace.transform.position.y > 0.6f);
            }
            // Emptying the oil ends the race as a loss with the special result content, and the
            // play is counted once for the level's task.
            GameAttribute.gameAttribute.oil = 0;
            Until(() => Start.Scenes.Find("UIMatchResult") != null, 1500);
            Assert.False(GameAttribute.gameAttribute.isSuccess);
            Assert.NotNull(Start.Scenes.Find("SpecialContent"));
            Assert.Equal(1, GameData.GetLevelPlayCnt(GameData.GameTaskId));
        }

        [Fact]
        public void AChariotLevelFiresThePlayersBulletsMeetsAPlaneAndFinishes()
        {
            StartRace("Mission_7");
            Assert.Equal(GameDefine.GameModeZhanche, GameData.gameMode);
            // The player's bullets appear on their own within 600 frames.
            Until(() => Object.FindObjectsOfType<BulletItem>().Length > 0, 600);
            // Meeting the plane trigger brings a plane that fires BulletTypePlane bullets.
            Meet<PlaneTriggerItem>();
            PlaneItem plane = Object.FindObjectsOfType<PlaneItem>()[0];
            Until(() => System.Array.Exists(Object.FindObjectsOfType<BulletItem>(), b => b.bulletType == BulletItem.BulletTypeEnum.BulletTypePlane));
            Until(() => Start.Scenes.Find("UIMatchResult") != null, 1500);
            Assert.True(GameAttribute.gameAttribute.isSuccess);
            // The plane's aims are each back in their pool once.
            List<GameObject> aims = ZhancheAILogic.instance.planeAimPool;
            Assert.Equal(4, aims.Count);
            Assert.Equal(aims.Count, aims.Distinct().Count());
        }
    
        [Fact]
        public void TheCarsSkillFiresOnceUntilItsCountdownEndsAndASprintDestroysACar()
        {
            StartRace();
            // slot_1 is the car's skill: it starts a sprint above the car's speed limit and marks
            // the third daily task as done.
            Click("slot_1");
            Assert.True(Controller.instace.timeSprint > 0);
            Assert.True(GameAttribute.gameAttribute.speed > GameData.myCar.limitSpeed);
            Assert.Equal(1, TaskModuleData.dailyList[2].status);
            // A second click on the skill is refused while its countdown runs.
            Assert.False(Start.Scenes.Click(Start.Scenes.Find("slot_1")));
            float oil = GameAttribute.gameAttribute.oilChange;
            // During the sprint, meeting a traffic car costs no oil and counts toward the combo.
            Meet<CarItem>();
            Assert.Equal(oil, GameAttribute.gameAttribute.oilChange, 0.5f);
            Assert.Equal(1, GameAttribute.gameAttribute.comboAllNum);
            // The time scale returns to 1 within 200 frames.
            Until(() => Time.timeScale == 1f, 200);
        }

        [Fact]
        public void ATimedObjectiveCountsDownInTheTaskWindowAndFailsTheRaceWhenItRunsOut()
        {
            LoginToMainMenu();
            // Task 0 gets a record of 1 before the map opens, then the second star tab is chosen
            // for the race.
            GameData.SetMapLevelRecord(0, 1);
            Click("Bottom/btnPlay");
            Click("Missions/Mission_1");
            Frames(2);
            Click("Content/Tab/StarTab2");
            Click("Content/btnStart");
            Until(() => GameAttribute.gameAttribute != null && GameAttribute.gameAttribute.gameState == GameState.GAMESTATE_GAME_PLAY, 1500);
            // Soon after the race starts the task window's label reads 89 and a fraction, counting
            // down.
            Assert.StartsWith("89.", Text("Task_1/LabelNow_1"));
            // The window's countdown is set to 100 so that it runs out within the wait below.
            Window<UITask>(WindowID.WindowID_Task).countDown = 100;
            Until(() => Start.Scenes.Find("UIMatchResult") != null, 1500);
            Assert.False(GameAttribute.gameAttribute.isSuccess);
            Assert.NotNull(Start.Scenes.Find("LoseContent"));

            // With five plays recorded for level 1, replaying from the loss window is refused with
            // a message box.
            GameData.SetLevelPlayCnt(1, 5);
            Click("LoseContent/btnReplay");
            Assert.Equal("No plays left today", Box());
        }
    
        [Fact]
        public void InCardModeARightCardCountsAndAWrongOneEndsTheRace()
        {
            StartRace("Mission_Kapai", "SpecialContent/btnStart");
            // The race shows three goal cards before any card row is reached.
            Until(() => GameData.GoalCardItemIDs.Count == 3, 1500);
            CardItem[] cards = Object.FindObjectsOfType<CardItem>();
            // The nearest row is the one with the smallest z among all cards.
            float firstRow = System.Linq.Enumerable.Min(cards, c => c.transform.position.z);
            // Steers into the first-row card whose id matches the first goal card.
            SteerTo(System.Array.Find(cards, c => c.itemID == GameData.GoalCardItemIDs[0] && c.transform.position.z == firstRow));
            Until(() => GameAttribute.gameAttribute.cardNum == 1, 600);
            // The second row is the smallest z more than 10 beyond the first row.
            float secondRow = System.Linq.Enumerable.Min(System.Array.FindAll(cards, c => c.transform.position.z > firstRow + 10), c => c.transform.position.z);
            // A wrong card there ends the race and leaves the count at 1.
            SteerTo(System.Array.Find(cards, c => c.itemID != GameData.GoalCardItemIDs[0] && c.transform.position.z == secondRow));
            Until(() => GameAttribute.gameAttribute.isOver, 600);
            Assert.Equal(1, GameAttribute.gameAttribute.cardNum);
            // The goal cards turn face up once and stay still.
            Frames(20);
            // After 20 more frames the card window holds three flip tweens, and none of them is
            // still running.
            TweenRotation[] flips = Start.Scenes.Find("UIMatchingKapai").GetComponentsInChildren<TweenRotation>();
            Assert.Equal(3, flips.Length);
            Assert.DoesNotContain(flips, t => t.enabled);
            Until(() => Start.Scenes.Find("UIMatchResult") != null, 1500);
        }

        /// <summary>Steers lane by lane into the item's lane.</summary>
        static void SteerTo(Item item)
        {
            float[] lanes = GameDefine.PosXDefault;
            // Lanes are matched by x within 0.1 of an entry in GameDefine.PosXDefault, for both
            // the car and the item.
            int from = System.Array.FindIndex(lanes, x => Mathf.Abs(x - Controller.instace.transform.position.x) < 0.1f);
            int to = System.Array.FindIndex(lanes, x => Mathf.Abs(x - item.transform.position.x) < 0.1f);
            // One press per lane step toward the target: from lane 0 to lane 2 this presses right
            // twice.
            for (int lane = from; lane != to; lane += to > from ? 1 : -1) Press(to > from ? "Bottom/btnRight" : "Bottom/btnLeft");
        }

        [Fact]
        public void TheBossLevelEndsWhenTheBossIsShotDown()
        {
            StartRace("Mission_boss");
            Assert.Equal(GameDefine.GameModeZhancheBoss, GameData.gameMode);
            Meet<BossTriggerItem>();
            // The boss trigger brings a boss that the bullets fire at; the level ends as a win
            // once the boss is shot down.
            Until(() => Object.FindObjectsOfType<BossItem>().Length > 0 && Object.FindObjectsOfType<BulletItem>().Length > 0, 600);
            Until(() => GameAttribute.gameAttribute.isOver, 600);
            Until(() => Start.Scenes.Find("UIMatchResult") != null, 1500);
            Assert.True(GameAttribute.gameAttribute.isSuccess);
        }
    }
}
