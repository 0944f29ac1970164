/*
 * Plays the tutorial for a fresh account that owns no car. After each tapped guide button it
 * checks that GameData.guideStep advances, from 1 to 5, and that the guide shows the right prompt.
 * Each guide button is a cloned object that appears only after the previous step, so the test
 * waits for it before tapping.
 */
using UnityEngine;
using Xunit;
using static Game.Tests.TestPlayer;

namespace Game.Tests
{
    public class GuideTests
    {
        [Fact]
        public void TheTutorialLeadsANewPlayerThroughActivatingStartingPlayingAndUpgrading()
        {
            LoginToMainMenu(activate: false);
            Frames(2);
            // NewAccount gives a fresh suffix, so the server has not already given this nickname
            // to another account.
            Type("UISetNickname/Nickname", "Guide" + NewAccount());
            Click("UISetNickname/ConfirmBtn");
            Until(() => Start.Scenes.Find("GuideManager/tips") != null);
            Assert.Equal("Tap to activate the car", Text("GuideManager/tips/Label"));
            Assert.Equal(1, GameData.guideStep);

            Click("GuideManager/btnActivate(Clone)");
            Assert.Single(GameData.cars);
            Assert.Equal(2, GameData.guideStep);
            // The step is saved in PlayerPrefs as well as held in GameData.
            Assert.Equal(2, UnityEngine.PlayerPrefs.GetInt(GameDefine.REG_GUIDE_STEP));
            Assert.Equal("Tap to start", Text("GuideManager/tips/Label"));

            Click("GuideManager/btnPlay(Clone)");
            Until(() => Start.Scenes.Find("GuideManager/Mission_1(Clone)") != null);
            Click("GuideManager/Mission_1(Clone)");
            Until(() => Start.Scenes.Find("GuideManager/btnStart(Clone)") != null);
            Click("GuideManager/btnStart(Clone)");
            Assert.Equal(3, GameData.guideStep);
            // The longer limit covers loading the race scene.
            Until(() => GameAttribute.gameAttribute != null && GameAttribute.gameAttribute.gameState == GameState.GAMESTATE_GAME_PLAY, 1500);

            // The cars of level 1-1 meet the guide's trigger ahead of the car, one for each step.
            foreach (string press in new[] { "btnLeft(Clone)", "btnRight(Clone)" })
            {
                Until(() => Start.Scenes.Find("GuideManager/" + press) != null, 1500);
                // While a steering button is shown, the guide pauses the game with timeScale 0;
                // pressing the button resumes it at 1.
                Assert.Equal(0f, Time.timeScale);
                Assert.True(Start.Scenes.Press(Start.Scenes.Find("GuideManager/" + press)));
                Assert.Equal(1f, Time.timeScale);
            }
            Until(() => Start.Scenes.Find("GuideManager/btnJump(Clone)") != null, 1500);
            Click("GuideManager/btnJump(Clone)");
            Assert.Equal(4, GameData.guideStep);

            Until(() => Start.Scenes.Find("GuideManager/btnBack(Clone)") != null, 1500);
            Click("GuideManager/btnBack(Clone)");
            // Back returns to the UI scene, where the upgrade part of the guide continues.
            Until(() => Engine.loadedScene == GameDefine.SceneNameUI);
            foreach (string clone in new[] { "btnBack(Clone)", "btnCarModify(Clone)", "btnToUpgrade(Clone)", "btnUpgrade(Clone)" })
            {
                Until(() => Start.Scenes.Find("GuideManager/" + clone) != null);
                Click("GuideManager/" + clone);
            }
            Assert.Equal(5, GameData.guideStep);
        }
    }
}
