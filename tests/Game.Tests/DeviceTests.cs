/*
 * Drives paths that the platform side reaches: a GM command typed into a debug window, device-name
 * messages sent to the InternalMsgManager object, and two developer components whose console
 * output is captured. Each test first resets or logs in the player, because the game keeps its
 * state in statics.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;
using static Game.Tests.TestPlayer;

namespace Game.Tests
{
    public class DeviceTests
    {
        [Fact]
        public void AGmCommandTypedInTheGmWindowReachesTheServer()
        {
            LoginToMainMenu();
            Click("Bottom/btnPlay");
            // In this screen the coin plus button opens the GM window, whereas in the main menu it
            // opens the shop.
            Click("UIRisk/Top/Coin/btnPlus");
            Type("GMWindow/Input", "additem 2 30");
            Click("GMWindow/btnOK");
            Assert.Null(Start.Scenes.Find("GMWindow"));
            // The diamonds arrive only after the server answers, so the test polls instead of
            // asserting at once.
            Until(() => GameData.diamond == 30);
        }

        [Fact]
        public void TheDeviceNameScalesTheSignalIcons()
        {
            StartAtLogin();
            GameObject plugin = Start.Scenes.Find("InternalMsgManager");
            plugin.SendMessage("GetDeviceName", "iPad mini 4");
            // Each device name sets the scale of the signal icons, and a later name replaces it; a
            // name with no special case resets the scale to one.
            Assert.Equal(Vector3.one * 1.23f, Start.Scenes.Find("GameMonoHelper/signal").transform.localScale);
            plugin.SendMessage("GetDeviceName", "iPad Pro");
            Assert.Equal(Vector3.one / 1.3f, Start.Scenes.Find("GameMonoHelper/signal_up").transform.localScale);
            plugin.SendMessage("GetDeviceName", "iPhone");
            Assert.Equal(Vector3.one, Start.Scenes.Find("GameMonoHelper/signal").transform.localScale);
            Assert.Equal("iPhone", GameData.deviceName);
        }

        [Fact]
        public void TheDeveloperToolsPrintTheConfigValuesAndDecodeNoCode()
        {
            ResetPlayer();
            StringWriter output = new StringWriter();
            TextWriter console = Console.Out;
            // Console output goes to a StringWriter and is restored in finally, so a throwing step
            // cannot leave the test runner writing into it.
            Console.SetOut(output);
            try
            {
                GameObject tools = new GameObject("DeveloperTools");
                tools.AddComponent<LuaConfigData>();
                tools.AddComponent<QRCodeCreate>();
                Engine.Step(1f / 30);
            }
            finally
            {
                Console.SetOut(console);
            }
            Assert.Contains("value = 288", output.ToString());
            Assert.Contains("QRCode = " + Environment.NewLine, output.ToString());

            // A table among the results is printed while its Lua state is open.
            Application.dataPath = Path.Combine(Application.persistentDataPath, "lua");
            Directory.CreateDirectory(Path.Combine(Application.dataPath, "uLua/MyLua"));
            File.WriteAllText(Path.Combine(Application.dataPath, "uLua/MyLua/Main.lua"), "function GetValue() return { speed = 7 } end");
            Console.SetOut(output);
            try
            {
                new GameObject("DeveloperTools").AddComponent<LuaConfigData>();
                Engine.Step(1f / 30);
            }
            finally
            {
                Console.SetOut(console);
            }
            Assert.Contains("key = speed, value = 7", output.ToString());
        }
    }
}
