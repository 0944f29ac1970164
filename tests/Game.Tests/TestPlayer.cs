using System;
using System.Collections.Generic;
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
        static GameServer.Server server;
        // The statics the game starts a process with.
        static Dictionary<FieldInfo, object> statics;
        static int accounts;

        static string FindRoot()
        {
            string dir = AppContext.BaseDirectory;
            while (!Directory.Exists(Path.Combine(dir, "src", "uLua"))) dir = Path.GetDirectoryName(dir);
            return dir;
        }

        static int StartServer()
        {
            server = new GameServer.Server(GameServer.Config.Load(), 0);
            server.Start();
            return server.Port;
        }

        /// <summary>Marks an account as a buyer of the crowdfunding gift, as only a test may.</summary>
        public static void MarkBuyer(string account)
        {
            server.MarkBuyer(account);
        }

        /// <summary>A GM command through the game's chat, answered by the server.</summary>
        public static void Gm(string command, Func<bool> done)
        {
            ChatManager.SendChatMsg(command);
            Until(done);
        }

        /// <summary>The active row under a list whose label (by default "name") shows the given text.</summary>
        public static GameObject Row(string list, string text, string label = "name")
        {
            foreach (UILabel l in Start.Scenes.Find(list).GetComponentsInChildren<UILabel>())
                if (l.name == label && l.text == text) return l.transform.parent.gameObject;
            return null;
        }

        /// <summary>A second player: a bare connection to the server stand-in that sends requests.</summary>
        public class RawClient : IDisposable
        {
            readonly System.Net.Sockets.TcpClient tcp = new System.Net.Sockets.TcpClient("127.0.0.1", ConfigData.server_port);

            public RawClient(string account)
            {
                Send(MsgType.CG_ASK_REGISTER, w => { WriteMsg.writeString(account); WriteMsg.writeString("secret1"); WriteMsg.writeString(""); });
                Send(MsgType.CG_ASK_LOGIN, w => { WriteMsg.writeString(account); WriteMsg.writeString("secret1"); WriteMsg.writeInt(1); WriteMsg.writeString(""); });
                // The first car, as the client reports it once activated.
                Send(MsgType.CG_CAR_USE, w => WriteMsg.writeInt(1));
            }

            public void Send(int type, Action<object> body)
            {
                WriteMsg.startWrite();
                body(null);
                byte[] data = WriteMsg.endWrite();
                WriteMsg.startWrite();
                WriteMsg.writeShort((short)(8 + data.Length)); WriteMsg.writeShort((short)type); WriteMsg.writeUint(0); WriteMsg.writeBytes(data);
                tcp.GetStream().Write(WriteMsg.endWrite());
                Thread.Sleep(50);
            }

            public void Dispose() { tcp.Dispose(); }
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
            // The game keeps its state in statics, as a fresh process starts them.
            if (statics == null)
            {
                statics = new Dictionary<FieldInfo, object>();
                foreach (Type type in new[] { typeof(GameData), typeof(TaskModuleData), typeof(InternalMsgManager), typeof(MsgList), typeof(GameModel) })
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                        if (!field.IsLiteral && !field.IsInitOnly) statics[field] = field.GetValue(null);
            }
            foreach (KeyValuePair<FieldInfo, object> field in statics)
                field.Key.SetValue(null, field.Value is System.Collections.ICollection ? Activator.CreateInstance(field.Value.GetType()) : field.Value);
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

        public static void Click(string path, bool required = true)
        {
            if (!required) { Start.Scenes.Click(Start.Scenes.Find(path)); return; }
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

        /// <summary>
        /// Signs up a new account, or logs in the given one, on a fresh device through the login windows, and waits for the main
        /// menu; a new account activates its first car there unless told not to.
        /// </summary>
        public static string LoginToMainMenu(string account = null, bool activate = true)
        {
            StartAtLogin();
            Click("InputAccBtn");
            if (account == null)
            {
                account = NewAccount();
                Click("SignUpBtn");
                Type("SignUpWin/Account", account);
                Type("SignUpWin/Password", "secret1");
                Type("SignUpWin/ConfirmPassWord", "secret1");
                Click("SignUpWin/SignUpBtn");
                Frames(20);
                Click("SignUpWin/ReturnBtn");
            }
            Type("ManulInputWin/Account", account);
            Type("ManulInputWin/Password", "secret1");
            Click("SignInBtn");
            Until(() => Engine.loadedScene == GameDefine.SceneNameUI && Start.Scenes.Find("UIMainMenu") != null);
            if (activate && GameData.cars.Count == 0) Click("Bottom/btnActivate");
            return account;
        }
    }
}
