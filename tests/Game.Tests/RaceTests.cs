using BriroFen;
using UnityEngine;
using Xunit;
using static Game.Tests.TestPlayer;

namespace Game.Tests
{
    public class RaceTests
    {
        /// <summary>Logs in, sets up the save, and starts the given level from the mission window until the race runs.</summary>
        static void StartRace(int mission = 1)
        {
            LoginToMainMenu();
            Click("Bottom/btnPlay");
            Click("Missions/Mission_1");
            Frames(2);
            Click("Content/btnStart");
            Until(() => GameAttribute.gameAttribute != null && GameAttribute.gameAttribute.gameState == GameState.GAMESTATE_GAME_PLAY, 1500);
        }

        [Fact]
        public void ARaceStartsWithItsHudAfterTheCountdown()
        {
            StartRace();
            Assert.Equal(GameDefine.GameModePutong, GameData.gameMode);
            Assert.NotNull(Start.Scenes.Find("UIMatchingNormal"));
            Assert.NotNull(Start.Scenes.Find("UITask"));
            Assert.NotNull(Controller.instace);
            Frames(30);
            Assert.True(GameAttribute.gameAttribute.speed > 0);
            Assert.True(Controller.instace.transform.position.z > 0);
        }
    }
}
