/*
 * Stores coins, cars and today's task progress in PlayerPrefs, builds the login scene, and checks
 * two things: that the config tables and text strings were read, and that GameData was restored
 * from the stored values.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ConfigTests
    {
        [Fact]
        public void TheLoginSceneReadsMainLuaAndRestoresTheLocalSave()
        {
            TestPlayer.ResetPlayer();
            PlayerPrefs.SetInt(GameDefine.REG_COIN, 1234);
            // '!' separates the two cars and '@' separates their fields; the asserts below read
            // the second field as carId and the third field, split on '#', as the skills.
            PlayerPrefs.SetString(GameDefine.REG_CARS, "1@3@1#0#-1!2@33@0#-1#-1");
            // Today's task progress, as a race leaves it.
            PlayerPrefs.SetString(GameDefine.REG_DAILY_TASK_PROCESS, "1@1@3@1");

            Start.Scenes.Build(GameDefine.SceneNameLogin);

            ConfigData config = ConfigData.instance;
            Assert.True(config.isConfReadOK);
            Assert.Equal(9 * 32, config.carConfigs.Count);
            Assert.Equal(91, config.taskConfigs.Count);
            Assert.Equal("Finish the race", OTManager.Get("condition_hp"));
            Assert.Equal("Needs 9 stars", OTManager.Get("need_star_enough", "9"));
            Assert.Equal(1234, GameData.coin);
            Assert.Equal(2, GameData.cars.Count);
            Assert.Equal(new[] { 1, 0, -1 }, GameData.cars[0].skills);
            Assert.Equal(33, GameData.cars[1].carId);
        }
    }
}
