/*
 * Checks the map and mission windows of the first map through the scene harness. Each test logs in
 * and opens the map with OpenMap, or writes level records, car ids, play counts and the login day
 * straight into GameData. Every step is followed by clicks and message-box checks, and the box's
 * left button is clicked to move on. The last test counts daily task messages and claims a task
 * from the task window.
 */
using BriroFen;
using UnityEngine;
using Xunit;
using static Game.Tests.TestPlayer;

namespace Game.Tests
{
    public class RiskTests
    {
        static void OpenMap()
        {
            LoginToMainMenu();
            Click("Bottom/btnPlay");
            Frames(2);
        }

        [Fact]
        public void TheMapOpensOnTheCurrentChapterAndTheNextNeedsItsStars()
        {
            OpenMap();
            Assert.Null(Start.Scenes.Find("UITopBar"));
            // A new account starts on the first chapter with 0 of 27 stars, and the next chapter
            // is refused until it has 9.
            Assert.Equal("Kingdom of Rose", Text("Top/dikuang_chapter/Label"));
            Assert.Equal("0/27", Text("Bottom/StarBg/Label"));
            Click("UIRisk/Center/btnRight");
            Assert.Equal("Needs 9 stars", Box());
            Click("BG/BtnLeft");

            // A record of 1 on each of tasks 0 to 8 makes the count 9/27 and opens the second
            // chapter.
            for (int task = 0; task < 9; task++) GameData.SetMapLevelRecord(task, 1);
            Click("UIRisk/Center/btnRight");
            Assert.Equal("Kingdom of Buck", Text("Top/dikuang_chapter/Label"));
            Assert.NotNull(Start.Scenes.Find("Charpter_2"));
            Click("UIRisk/Center/btnLeft");
            Assert.Equal("9/27", Text("Bottom/StarBg/Label"));
            // Back on the first chapter, Mission_1's star_3 is shown for its record of 1.
            Assert.True(Start.Scenes.Find("Missions/Mission_1/star_3").activeSelf);
            Click("UIRisk/btnBack");
            Assert.NotNull(Start.Scenes.Find("UIMainMenu"));
        }

        [Fact]
        public void AMissionOpensAfterItsFrontMissionAndAtItsCarLevelAndItsStarsUnlockInTurn()
        {
            OpenMap();
            Click("Missions/Mission_3");
            Assert.Equal("Finish the previous mission first", Box());
            Click("BG/BtnLeft");

            GameData.SetMapLevelRecord(0, 1);
            // The map list is built while the first car has id 2, then the id goes back to 1
            // before the click. The refusal therefore comes from the car checked when Mission_2 is
            // clicked.
            GameData.cars[0].carId = 2;
            Window<UIRisk>(WindowID.WindowID_Risk).UpdateMapList();
            GameData.cars[0].carId = 1;
            Click("Missions/Mission_2");
            Assert.Equal("The car needs level 2", Box());
            Click("BG/BtnLeft");

            Click("Missions/Mission_1");
            Frames(2);
            UIMissionConfirm confirm = Window<UIMissionConfirm>(WindowID.WindowID_Mission_Confirm);
            // The confirm window opens on task 1 with 5 plays left and a 90 s goal.
            Assert.Equal(1, confirm.taskID);
            Assert.Equal("5", Text("Content/TiliBg/LeftCnt"));
            Assert.Equal("Finish within 90 s", Text("Content/MissionTask/taskTarget_1/Label"));
            // The third star tab is refused while its front mission is unfinished; the second tab
            // leaves the window on task 1.
            Click("Content/Tab/StarTab3");
            Assert.Equal("Finish the previous mission first", Box());
            Click("BG/BtnLeft");
            Click("Content/Tab/StarTab2");
            Assert.Equal(1, confirm.taskID);
        }

        [Fact]
        public void StartingALevelLoadsTheRaceUnlessTodaysPlaysAreUsedUntilTheNextDay()
        {
            OpenMap();
            Click("Missions/Mission_1");
            Frames(2);
            // Five plays recorded for level 0 use up today's plays, so starting is refused.
            GameData.SetLevelPlayCnt(0, 5);
            Click("Content/btnStart");
            Assert.Equal("No plays left today", Box());
            Click("BG/BtnLeft");

            // Moving the last login day back by one makes CheckDayChange see a new day and restore
            // all 5 plays.
            GameData.loginDay = System.DateTime.Now.DayOfYear - 1;
            GameData.CheckDayChange();
            Assert.Equal(5, GameData.GetLevelCanPlayCnt(0));
            Click("Content/btnStart");
            Assert.Equal(0, GameData.GameTaskId);
            Until(() => Engine.loadedScene == GameDefine.SceneNameGamePlay);
        }

        [Fact]
        public void ASpecialLevelStartsWithoutAPlayCountAndItsRecordIsClearedInANewWeek()
        {
            OpenMap();
            Click("Missions/Mission_Wuxian");
            Frames(2);
            // The special mission opens on task 81 and starts straight from its special start
            // button.
            Assert.Equal(81, Window<UIMissionConfirm>(WindowID.WindowID_Mission_Confirm).taskID);
            Click("SpecialContent/btnStart");
            Assert.Equal(81, GameData.GameTaskId);
            Until(() => Engine.loadedScene == GameDefine.SceneNameGamePlay);

            // Its record is cleared in a new week, whichever day the first login falls on.
            GameData.SetMapLevelRecord(80, 3);
            // A login day seven days back is always in a different week, so CheckDayChange clears
            // the special level's record.
            GameData.loginDay = System.DateTime.Now.DayOfYear - 7;
            GameData.CheckDayChange();
            Assert.Equal(0, GameData.GetMapLevelRecord(80));
        }

        [Fact]
        public void TaskProgressIsCountedSavedClaimedAndGoesToTheMap()
        {
            LoginToMainMenu();
            // Two destroyed cars leave the first daily task open and a third completes it (status
            // 1). The progress is then saved to PlayerPrefs as a string.
            GameData.SendTaskMessage(ConfigData.TaskEnum.TASK_DESTROY_CAR, 2);
            Assert.Equal(0, TaskModuleData.dailyList[0].status);
            GameData.SendTaskMessage(ConfigData.TaskEnum.TASK_DESTROY_CAR, 1);
            Assert.Equal(1, TaskModuleData.dailyList[0].status);
            Assert.StartsWith("1@1@3@1", PlayerPrefs.GetString(GameDefine.REG_DAILY_TASK_PROCESS));

            Click("Bottom/btnTask");
            Frames(2);
            Assert.NotNull(Start.Scenes.Find("tab1/Hot"));
            // Claiming pays 200 coins on top of a new account's 8000 and sets the task's status to
            // 2.
            Click(Row("DailyView/UIGrid", "Destroy 3 cars"), "BtnGet");
            Assert.Equal(8200, GameData.coin);
            Assert.Equal(2, TaskModuleData.dailyList[0].status);
            Frames(2);
            Assert.NotNull(Start.Scenes.Find("ShowTips(Clone)"));
            // The go button of an unfinished task opens the map.
            Click(Row("DailyView/UIGrid", "Pass 2 normal levels"), "BtnGo");
            Assert.NotNull(Start.Scenes.Find("UIRisk"));
        }
    }
}
