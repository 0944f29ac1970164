using UnityEngine;
using Xunit;
using static Game.Tests.TestPlayer;

namespace Game.Tests
{
    public class GuideTests
    {
        [Fact]
        public void TheTutorialLeadsANewPlayerFromActivatingACarToStartingAGame()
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
            Until(() => Engine.loadedScene == GameDefine.SceneNameGamePlay);
        }
    }
}
