using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using BriroFen;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Plays the engine's part for the tests: a fresh player over the game's data folder, the
    /// start's scenes, clicks and typing, frames until something holds, and the server stand-in
    /// in its own process.
    /// </summary>
    public static class TestPlayer
    {
        public static readonly string Root = FindRoot();
        static readonly Lazy<int> serverPort = new Lazy<int>(StartServer);
        static Process server;
        static int accounts;

        static string FindRoot()
        {
            string dir = AppContext.BaseDirectory;
            while (!Directory.Exists(Path.Combine(dir, "src", "uLua"))) dir = Path.GetDirectoryName(dir);
            return dir;
        }

        static int StartServer()
        {
            ProcessStartInfo info = new ProcessStartInfo("dotnet", "\"" + typeof(GameServer.Program).Assembly.Location + "\" 0")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                UseShellExecute = false,
            };
            server = Process.Start(info);
            AppDomain.CurrentDomain.ProcessExit += (s, e) => { if (!server.HasExited) server.Kill(); };
            string line = server.StandardOutput.ReadLine();
            return int.Parse(line.Substring(line.LastIndexOf(':') + 1));
        }

        /// <summary>A command typed on the server stand-in's console, and its answer.</summary>
        public static string ServerCommand(string line)
        {
            server.StandardInput.WriteLine(line);
            return server.StandardOutput.ReadLine();
        }

        /// <summary>A GM command through the game's chat, answered by the server.</summary>
        public static void Gm(string command, Func<bool> done)
        {
            ChatManager.SendChatMsg(command);
            Until(done);
        }

        /// <summary>The active row under a list whose label "name" shows the given text.</summary>
        public static GameObject Row(string list, string name)
        {
            foreach (UILabel label in Start.Scenes.Find(list).GetComponentsInChildren<UILabel>())
                if (label.name == "name" && label.text == name) return label.transform.parent.gameObject;
            return null;
        }

        /// <summary>A fresh player: no objects, nothing from the last connection, and no saved data unless kept.</summary>
        public static void ResetPlayer(bool keepSave = false)
        {
            SocketManager.ClearInstance();
            Engine.Reset();
            Engine.sceneBuilder = Start.Scenes.Build;
            Application.dataPath = Path.Combine(Root, "src");
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);
            if (!keepSave) PlayerPrefs.DeleteAll();
            ConfigData.LANGUAGE = Language.EN_US;
            ConfigData.server_ip = "127.0.0.1";
            ConfigData.server_port = serverPort.Value;
            GameData.cars.Clear();
            GameData.isLoginOK = false;
            ((LinkedList<MsgList.MsgStruct>)typeof(MsgList).GetField("recMsgList", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
        }

        /// <summary>A fresh player at the login scene.</summary>
        public static void StartAtLogin(bool keepSave = false)
        {
            ResetPlayer(keepSave);
            Start.Scenes.Build(GameDefine.SceneNameLogin);
            Engine.Step(1f / 30);
        }

        /// <summary>An account name no other test uses.</summary>
        public static string NewAccount()
        {
            return "p" + Environment.ProcessId % 10000 + "x" + Interlocked.Increment(ref accounts);
        }

        /// <summary>Runs frames, giving the server time to answer, until the condition holds.</summary>
        public static void Until(Func<bool> condition, int maxFrames = 600)
        {
            for (int i = 0; i < maxFrames && !condition(); i++)
            {
                Thread.Sleep(5);
                Engine.Step(1f / 30);
            }
            Assert.True(condition(), "the game did not get there");
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                Thread.Sleep(2);
                Engine.Step(1f / 30);
            }
        }

        public static void Click(string path)
        {
            Assert.True(Start.Scenes.Click(Start.Scenes.Find(path)), "could not click " + path);
        }

        public static void Click(GameObject row, string child)
        {
            Assert.True(Start.Scenes.Click(row.transform.Find(child).gameObject), "could not click " + child);
        }

        public static int BagCount(int itemId)
        {
            Protocol.PBagItem item = GameData.bagDB.Find(b => b.itemId == itemId);
            return item == null ? 0 : item.cnt;
        }

        public static string Text(string path)
        {
            return Start.Scenes.Find(path).GetComponent<UILabel>().text;
        }

        public static void Type(string path, string text)
        {
            Start.Scenes.Find(path).GetComponent<UIInput>().value = text;
        }

        /// <summary>The text of the message box on screen, or null.</summary>
        public static string Box()
        {
            GameObject label = Start.Scenes.Find("UILoginMessageBox/BG/Label");
            return label == null ? null : label.GetComponent<UILabel>().text;
        }

        public static T Window<T>(WindowID id) where T : UIBaseWindow
        {
            return UIManager.GetInstance().GetGameWindowScript<T>(id);
        }

        /// <summary>Signs up and logs in a new account through the login windows, and waits for the main menu.</summary>
        public static string LoginToMainMenu()
        {
            string account = NewAccount();
            StartAtLogin();
            Click("InputAccBtn");
            Click("SignUpBtn");
            Type("SignUpWin/Account", account);
            Type("SignUpWin/Password", "secret1");
            Type("SignUpWin/ConfirmPassWord", "secret1");
            Click("SignUpWin/SignUpBtn");
            Frames(20);
            Click("SignUpWin/ReturnBtn");
            Type("ManulInputWin/Account", account);
            Type("ManulInputWin/Password", "secret1");
            Click("SignInBtn");
            Until(() => Engine.loadedScene == GameDefine.SceneNameUI && Start.Scenes.Find("UIMainMenu") != null);
            return account;
        }
    }
}
