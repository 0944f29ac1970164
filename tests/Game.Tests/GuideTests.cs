using UnityEngine;
using Xunit;
using static Game.Tests.TestPlayer;

namespace Game.Tests
{
    public class GuideTests
    {
        // A traffic car entering the guide's trigger in front of the player's car.
        static void CarAhead()
        {
            CarItem car = Object.FindObjectsOfType<CarItem>()[0];
            Controller.instace.GetComponentInChildren<GuideCheckCollision>().SendMessage("OnTriggerEnter", car.GetComponent<Collider>());
        }

        [Fact]
        public void TheTutorialLeadsANewPlayerThroughActivatingStartingPlayingAndUpgrading()
        {
            LoginToMainMenu();
            Frames(2);
            Type("UISetNickname/Nickname", "Guide" + NewAccount());
            Click("UISetNickname/ConfirmBtn");
            Until(() => Start.Scenes.Find("GuideManager/tips") != null);
            Assert.Equal("Tap to activate the car", Text("GuideManager/tips/Label"));
            Assert.Equal(1, GameData.guideStep);

            Click("GuideManager/btnActivate(Clone)");
            Assert.Equal(2, GameData.guideStep);
            Assert.Equal(2, UnityEngine.PlayerPrefs.GetInt(GameDefine.REG_GUIDE_STEP));
            Assert.Equal("Tap to start", Text("GuideManager/tips/Label"));

            Click("GuideManager/btnPlay(Clone)");
            Until(() => Start.Scenes.Find("GuideManager/Mission_1(Clone)") != null);
            Click("GuideManager/Mission_1(Clone)");
            Until(() => Start.Scenes.Find("GuideManager/btnStart(Clone)") != null);
            Click("GuideManager/btnStart(Clone)");
            Assert.Equal(3, GameData.guideStep);
            Until(() => GameAttribute.gameAttribute != null && GameAttribute.gameAttribute.gameState == GameState.GAMESTATE_GAME_PLAY, 1500);

            foreach (string press in new[] { "btnLeft(Clone)", "btnRight(Clone)" })
            {
                CarAhead();
                Assert.Equal(0f, Time.timeScale);
                GameObject button = Start.Scenes.Find("GuideManager/" + press);
                UIEventListener.Get(button).onPress(button, true);
                Assert.Equal(1f, Time.timeScale);
            }
            CarAhead();
            Click("GuideManager/btnJump(Clone)");
            Assert.Equal(4, GameData.guideStep);

            Until(() => Start.Scenes.Find("GuideManager/btnBack(Clone)") != null, 1500);
            Click("GuideManager/btnBack(Clone)");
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
