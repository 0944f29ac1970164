/*
 * Runs PK matches against a raw client that logs in as a second account, sends PK messages and is
 * disposed at the end of each test. MatchAndRace has that client ask to be matched before the
 * player opens the PK window, so the player is paired with it and not with a robot, then waits for
 * the race to run. The other tests send the client's position, missile and finish messages and
 * check the race, the score and the result window.
 */
using BriroFen;
using UnityEngine;
using Xunit;
using static Game.Tests.TestPlayer;

namespace Game.Tests
{
    public class PKTests
    {
        static void AskMatch(RawClient other)
        {
            // 90 is the same task id that the robot race reports as GameTaskId.
            other.Send(MsgType.CG_ASK_PK_MATCHING, w => { WriteMsg.writeInt(90); WriteMsg.writeInt(0); });
        }

        /// <summary>Opens the PK window, is matched with a waiting player and waits for the PK race to run.</summary>
        static RawClient MatchAndRace()
        {
            LoginToMainMenu();
            RawClient other = new RawClient(NewAccount());
            AskMatch(other);
            Click("Bottom/btnPK");
            Click("EnemyInf/btnStartMatch");
            // The race starts loading only after the window is marked as matched, hence the second
            // wait.
            Until(() => Window<UIPK>(WindowID.WindowID_PK).isMatched);
            Until(() => GameAttribute.gameAttribute != null && GameAttribute.gameAttribute.gameState == GameState.GAMESTATE_GAME_PLAY, 1500);
            Assert.Equal(GameDefine.GameModePK, GameData.gameMode);
            Assert.NotNull(GameController.instace.PK_Eenmy);
            return other;
        }

        [Fact]
        public void AWaitingPlayerIsMatchedAndOthersRaceARobot()
        {
            LoginToMainMenu();
            Click("Bottom/btnPK");
            Click("EnemyInf/btnStartMatch");
            // With no waiting player, the server matches a robot.
            Until(() => GameData.isPKRobot == 1, 1500);
            Until(() => Engine.loadedScene == GameDefine.SceneNameGamePlay);
            Assert.Equal(90, GameData.GameTaskId);
            // The robot's side of a missile that reaches it comes back from the server.
            Until(() => GameAttribute.gameAttribute != null && GameAttribute.gameAttribute.gameState == GameState.GAMESTATE_GAME_PLAY, 1500);
            Click("Center/btnFire");
            Until(() => System.Array.Exists(Object.FindObjectsOfType<PKEnemyMissileItem>(), m => m.mType == PKEnemyMissileItem.MissileType.Player));
        }

        [Fact]
        public void ThePKRaceMovesTheEnemyAndTheFirstToFinishWins()
        {
            using (RawClient other = MatchAndRace())
            {
                Assert.Equal(0, GameData.isPKRobot);
                // The enemy reports 50 of 248, so the bar shows 50/248, about 0.202, checked to 3
                // decimals.
                other.Send(MsgType.CG_PK_SEND_POS, w => { WriteMsg.writeInt(50); WriteMsg.writeInt(248); });
                Until(() => GameController.instace.PK_Eenmy.transform.position.z > 10);
                // With no newer report, the enemy's bar stops at the reported distance.
                Frames(60);
                Assert.Equal(50f / 248, Start.Scenes.Find("Top/EnemyProBg").GetComponent<UISlider>().value, 3);
                int score = GameData.pkScore;
                Until(() => Start.Scenes.Find("PKWinContent") != null, 1500);
                // Winning adds 20 to the PK score; losing, whether the other finishes first or the
                // player leaves early, takes 20 away.
                Assert.Equal(score + 20, GameData.pkScore);
            }
        }

        [Fact]
        public void MissilesAreFiredAtTheEnemyAndComeFromIt()
        {
            using (RawClient other = MatchAndRace())
            {
                Click("Center/btnFire");
                Assert.NotEmpty(Object.FindObjectsOfType<PKMissileItem>());
                Frames(150);
                other.Send(MsgType.CG_PK_FIRE_MISSILE, w => { });
                Until(() => Object.FindObjectsOfType<PKEnemyMissileItem>().Length > 0);
                // It comes down on the car, which carries its explosion.
                Until(() => Controller.instace.transform.Find("Explosion(Clone)") != null);
            }
        }

        [Fact]
        public void APKRaceIsLostWhenTheOtherFinishesFirstAndShowsTheLosersTitle()
        {
            using (RawClient other = MatchAndRace())
            {
                int score = GameData.pkScore;
                other.Send(MsgType.CG_PK_SEND_SUCCESS, w => { });
                Until(() => Start.Scenes.Find("PKLoseContent") != null);
                Assert.Equal(score - 20, GameData.pkScore);
                Assert.Equal("word_1", Start.Scenes.Find("PKLoseContent/pkName").GetComponent<UISprite>().spriteName);
            }
        }

        [Fact]
        public void LeavingAPKRaceEarlyLosesIt()
        {
            using (RawClient other = MatchAndRace())
            {
                int score = GameData.pkScore;
                Click("Top/BtnPause");
                Click("PauseContent/btnBack");
                // Leaving through the pause window counts as a loss and returns to the PK window.
                Until(() => GameData.pkScore == score - 20 && Start.Scenes.Find("UIPK") != null);
            }
        }
    }
}
