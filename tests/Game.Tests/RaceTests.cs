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
            if (mission == "Mission_7" || mission == "Mission_boss")
            {
                for (int task = 0; task < (mission == "Mission_7" ? 18 : 24); task++) GameData.SetMapLevelRecord(task, 1);
                GameData.cars[0].carId = 9;
            }
            Click("Bottom/btnPlay");
            Click("Missions/" + mission);
            Frames(2);
            Click(start);
            Until(() => GameAttribute.gameAttribute != null && GameAttribute.gameAttribute.gameState == GameState.GAMESTATE_GAME_PLAY, 1500);
        }

        /// <summary>What the engine does when a pickup or a car enters the player's front trigger.</summary>
        static void HitFront<T>() where T : Item
        {
            HitFront(Object.FindObjectsOfType<T>()[0]);
        }

        static void HitFront(Item item)
        {
            Controller.instace.GetComponentInChildren<FrontColliderCheck>().SendMessage("OnTriggerEnter", item.GetComponent<Collider>());
        }

        [Fact]
        public void ARaceStartsAfterTheCountdownAndTheCarSteersAndJumps()
        {
            StartRace();
            Assert.Equal(GameDefine.GameModePutong, GameData.gameMode);
            Assert.NotNull(Start.Scenes.Find("UIMatchingNormal"));
            Assert.NotNull(Start.Scenes.Find("UITask"));
            Frames(30);
            Assert.True(GameAttribute.gameAttribute.speed > 0);
            Assert.True(Controller.instace.transform.position.z > 0);

            GameObject left = Start.Scenes.Find("Bottom/btnLeft");
            UIEventListener.Get(left).onPress(left, true);
            Frames(30);
            UIEventListener.Get(left).onPress(left, false);
            Assert.True(Controller.instace.transform.position.x < 0);
            Click("Center/btnJump");
            Frames(8);
            Assert.True(Controller.instace.transform.position.y > 0.6f);
        }

        [Fact]
        public void CoinsAreCollectedAndACarHitCostsOil()
        {
            StartRace();
            HitFront<CoinItem>();
            Assert.Equal(1, GameAttribute.gameAttribute.coin);
            float oil = GameAttribute.gameAttribute.oilChange;
            HitFront<CarItem>();
            Assert.True(GameAttribute.gameAttribute.oilChange < oil);
        }

        [Fact]
        public void DiamondsOilAndThePropBoxsSkillsArePickedUp()
        {
            StartRace();
            HitFront<DiamondItem>();
            Assert.Equal(1, GameAttribute.gameAttribute.diamond);
            GameAttribute.gameAttribute.oilChange = GameData.myCar.oil - 10;
            HitFront<OilTankItem>();
            Assert.Equal(GameData.myCar.oil, GameAttribute.gameAttribute.oilChange);

            HitFront(PropBox(PropBoxItem.EPropType.EPropTypeShield));
            float oil = GameAttribute.gameAttribute.oilChange;
            HitFront<CarItem>();
            Assert.Equal(oil, GameAttribute.gameAttribute.oilChange);
            Assert.Equal(1, GameAttribute.gameAttribute.comboAllNum);

            HitFront(PropBox(PropBoxItem.EPropType.EPropTypeDoubleCoin));
            float coin = GameAttribute.gameAttribute.coin;
            HitFront(PatternSystem.instance.GetItem(0).GetComponent<Item>());
            Assert.Equal(coin + Controller.instace.multiplyRate / 100f, GameAttribute.gameAttribute.coin);

            HitFront(PropBox(PropBoxItem.EPropType.EPropTypeMagnet));
            Frames(2);
            Assert.True(Controller.instace.magnet.activeSelf);
            Assert.True(ExtraItemManager.instance.transform.childCount > 0);

            HitFront(PropBox(PropBoxItem.EPropType.EPropTypeMissile));
            Assert.True(Controller.instace.guidedMissileCollision.activeSelf);
        }

        static PropBoxItem PropBox(PropBoxItem.EPropType type)
        {
            PropBoxItem box = PatternSystem.instance.GetItem(11).GetComponent<PropBoxItem>();
            box.propType = type;
            return box;
        }

        [Fact]
        public void APausedRaceContinuesAfterACountdownOrGoesBackToTheMap()
        {
            StartRace();
            Click("Top/BtnPause");
            Assert.Equal(GameState.GAMESTATE_GAME_PAUSE, GameAttribute.gameAttribute.gameState);
            Click("Content/btnContinue");
            Until(() => GameAttribute.gameAttribute.gameState == GameState.GAMESTATE_GAME_PLAY);
            Click("Top/BtnPause");
            Click("Content/btnBack");
            Until(() => Engine.loadedScene == GameDefine.SceneNameUI && Start.Scenes.Find("UIRisk") != null);
        }

        [Fact]
        public void TheFinishGivesTheLevelsRewardsAndTheResultGoesBackOrReplays()
        {
            StartRace();
            int coin = GameData.coin;
            Until(() => Start.Scenes.Find("UIMatchResult") != null, 1500);
            Assert.True(GameAttribute.gameAttribute.isSuccess);
            Assert.NotNull(Start.Scenes.Find("WinContent"));
            Assert.Equal(1, GameData.GetMapLevelRecord(0));
            Assert.Equal(4, GameData.GetLevelCanPlayCnt(0));
            Assert.Equal(coin + 100, GameData.coin);

            Click("WinContent/btnReplay");
            Until(() => GameAttribute.gameAttribute.gameState == GameState.GAMESTATE_GAME_PLAY, 1500);
            Until(() => Start.Scenes.Find("UIMatchResult") != null, 1500);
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
            Assert.Equal(mode, GameData.gameMode);
            Frames(60);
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
            Until(() => Object.FindObjectsOfType<BulletItem>().Length > 0, 600);
            HitFront<PlaneTriggerItem>();
            PlaneItem plane = Object.FindObjectsOfType<PlaneItem>()[0];
            Until(() => System.Array.Exists(Object.FindObjectsOfType<BulletItem>(), b => b.bulletType == BulletItem.BulletTypeEnum.BulletTypePlane));
            Until(() => Start.Scenes.Find("UIMatchResult") != null, 1500);
            Assert.True(GameAttribute.gameAttribute.isSuccess);
        }
    
        [Fact]
        public void TheCarsSkillFiresOnceUntilItsCountdownEndsAndASprintDestroysACar()
        {
            StartRace();
            Click("slot_1");
            Assert.True(Controller.instace.timeSprint > 0);
            Assert.Equal(1, TaskModuleData.dailyList[2].status);
            Assert.False(Start.Scenes.Click(Start.Scenes.Find("slot_1")));
            float oil = GameAttribute.gameAttribute.oilChange;
            HitFront<CarItem>();
            Assert.Equal(oil, GameAttribute.gameAttribute.oilChange);
            Assert.Equal(1, GameAttribute.gameAttribute.comboAllNum);
        }

        [Fact]
        public void ATimedObjectiveCountsDownInTheTaskWindowAndFailsTheRaceWhenItRunsOut()
        {
            LoginToMainMenu();
            GameData.SetMapLevelRecord(0, 1);
            Click("Bottom/btnPlay");
            Click("Missions/Mission_1");
            Frames(2);
            Click("Content/Tab/StarTab2");
            Click("Content/btnStart");
            Until(() => GameAttribute.gameAttribute != null && GameAttribute.gameAttribute.gameState == GameState.GAMESTATE_GAME_PLAY, 1500);
            Assert.StartsWith("89.", Text("Task_1/LabelNow_1"));
            Window<UITask>(WindowID.WindowID_Task).countDown = 100;
            Until(() => Start.Scenes.Find("UIMatchResult") != null, 1500);
            Assert.False(GameAttribute.gameAttribute.isSuccess);
            Assert.NotNull(Start.Scenes.Find("LoseContent"));

            GameData.SetLevelPlayCnt(1, 5);
            Click("LoseContent/btnReplay");
            Assert.Equal("No plays left today", Box());
        }
    
        [Fact]
        public void InCardModeARightCardCountsAndAWrongOneEndsTheRace()
        {
            StartRace("Mission_Kapai", "SpecialContent/btnStart");
            HitFront<CardTriggerItem>();
            Assert.Equal(3, GameData.GoalCardItemIDs.Count);
            Frames(2);
            CardItem[] cards = Object.FindObjectsOfType<CardItem>();
            float firstRow = System.Linq.Enumerable.Min(cards, c => c.transform.position.z);
            HitFront(System.Array.Find(cards, c => c.itemID == GameData.GoalCardItemIDs[0] && c.transform.position.z == firstRow));
            Assert.Equal(1, GameAttribute.gameAttribute.cardNum);
            HitFront(System.Array.Find(cards, c => c.itemID != GameData.GoalCardItemIDs[0] && c.transform.position.z > firstRow + 10));
            Assert.True(GameAttribute.gameAttribute.isOver);
            Until(() => Start.Scenes.Find("UIMatchResult") != null, 1500);
        }
    
        [Fact]
        public void TheBossLevelEndsWhenTheBossIsShotDown()
        {
            StartRace("Mission_boss");
            Assert.Equal(GameDefine.GameModeZhancheBoss, GameData.gameMode);
            HitFront<BossTriggerItem>();
            Until(() => Object.FindObjectsOfType<BossItem>().Length > 0 && Object.FindObjectsOfType<BulletItem>().Length > 0, 600);
            BossItem boss = Object.FindObjectsOfType<BossItem>()[0];
            BulletItem bullet = System.Array.Find(Object.FindObjectsOfType<BulletItem>(), b => b.bulletType == BulletItem.BulletTypeEnum.BulletTypePlayer);
            for (int shot = 0; shot < 3; shot++) boss.SendMessage("OnTriggerEnter", bullet.GetComponent<Collider>());
            Assert.True(GameAttribute.gameAttribute.isOver);
            Until(() => Start.Scenes.Find("UIMatchResult") != null, 1500);
            Assert.True(GameAttribute.gameAttribute.isSuccess);
        }
    
        [Fact]
        public void ABonusPlatformTakesTheCarOutAndBackWithItsScore()
        {
            StartRace();
            HitFront<SpPlatformTriggerItem>();
            Assert.True(SpecialPlatformManager.instance.isSpPlatform);
            Assert.True(Controller.instace.transform.position.z < -9000);
            Until(() => Controller.instace.transform.position.z > 0 && !SpecialPlatformManager.instance.isSpPlatform, 1500);
            Assert.True(GameAttribute.gameAttribute.score >= 100);
        }
    }
}
