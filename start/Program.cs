using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;
using UnityEngine;

namespace Start
{
    /// <summary>
    /// Starts the game against a server: Start [server-ip] [port]. It builds the login scene,
    /// runs 30 frames a second, and takes commands on standard input:
    ///   click NAME-OR-PATH    click an active object (its UIEventListener.onClick); NAME#N: the Nth one
    ///   press NAME-OR-PATH    tap a button that acts while held (its onPress, down for one frame)
    ///   type NAME TEXT        type text into an active input
    ///   send NAME MESSAGE [ARG]  what a phone plugin sends an object (SendMessage)
    ///   show                  the shown windows and the text of their labels
    ///   wait SECONDS          let the game run
    ///   quit
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            Console.OutputEncoding = System.Text.Encoding.UTF8;
            ConfigData.server_ip = args.Length > 0 ? args[0] : "127.0.0.1";
            ConfigData.server_port = args.Length > 1 ? int.Parse(args[1]) : 5000;
            Application.dataPath = Path.Combine(FindRoot(), "src");
            Application.persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "racing-game");
            Engine.sceneBuilder = Scenes.Build;
            Scenes.Build(GameDefine.SceneNameLogin);

            BlockingCollection<string> commands = new BlockingCollection<string>();
            new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null) commands.Add(line);
                commands.Add("quit");
            }) { IsBackground = true }.Start();

            while (true)
            {
                string line;
                if (commands.TryTake(out line, 33))
                {
                    if (line.Trim() == "quit") break;
                    // As in Unity, a script's exception in a click or a press is logged and the game goes on.
                    try
                    {
                        Console.WriteLine(Run(line.Trim(), commands));
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
                Engine.Step(1f / 30);
            }
            SocketManager.ClearInstance();
        }

        static string Run(string line, BlockingCollection<string> commands)
        {
            string[] words = line.Split(new[] { ' ' }, 3);
            GameObject target = words.Length > 1 ? Scenes.Find(words[1]) : null;
            switch (words[0])
            {
                case "click":
                    return Scenes.Click(target) ? "clicked " + words[1] : "nothing to click: " + line;
                case "press":
                    return Scenes.Press(target) ? "pressed " + words[1] : "nothing to press: " + line;
                case "type":
                    UIInput input = target == null ? null : target.GetComponent<UIInput>();
                    if (input == null) return "no input: " + line;
                    input.value = words.Length > 2 ? words[2] : "";
                    return "typed into " + words[1];
                case "send":
                    if (target == null) return "no object: " + line;
                    target.SendMessage(words[2].Split(' ')[0], words[2].Contains(" ") ? words[2].Substring(words[2].IndexOf(' ') + 1) : "");
                    return "sent " + words[2];
                case "show":
                    return Scenes.Screen();
                case "wait":
                    int frames = (int)(float.Parse(words[1]) * 30);
                    for (int i = 0; i < frames; i++)
                    {
                        Thread.Sleep(33);
                        Engine.Step(1f / 30);
                    }
                    return "waited " + words[1] + " s";
                default:
                    return "commands: click NAME, press NAME, type NAME TEXT, send NAME MESSAGE [ARG], show, wait SECONDS, quit";
            }
        }

        static string FindRoot()
        {
            string dir = AppContext.BaseDirectory;
            while (!Directory.Exists(Path.Combine(dir, "src", "uLua"))) dir = Path.GetDirectoryName(dir);
            return dir;
        }
    }
}
