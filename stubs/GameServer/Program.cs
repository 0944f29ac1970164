// Plain stand-in for the game server: a console program on 127.0.0.1 that answers each request
// the client sends with the reply the client decodes, from the accounts it keeps while it runs.
// Usage: GameServer [port] (default 5000). The game's config is read from src/uLua/MyLua/Main.lua.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 5000;
            Server server = new Server(Config.Load(), port);
            server.Start();
            Console.WriteLine("listening on 127.0.0.1:" + server.Port);
            string line;
            while ((line = Console.ReadLine()) != null && line != "quit")
                Console.WriteLine("unknown command: " + line);
        }
    }

    /// <summary>One connected client.</summary>
    public class Session
    {
        readonly NetworkStream stream;
        public Account account;

        public Session(TcpClient client) { stream = client.GetStream(); }

        public void Send(int type, Writer body)
        {
            byte[] frame = Writer.Frame(type, body.ToArray());
            lock (this) stream.Write(frame, 0, frame.Length);
        }

        public byte[] ReadFrame(out int type)
        {
            byte[] header = ReadExactly(8);
            type = 0;
            if (header == null) return null;
            Reader r = new Reader(header);
            int length = r.Short();
            type = r.Short();
            return length < 8 ? null : ReadExactly(length - 8);
        }

        byte[] ReadExactly(int count)
        {
            byte[] buffer = new byte[count];
            int read = 0;
            while (read < count)
            {
                int n = stream.Read(buffer, read, count - read);
                if (n <= 0) return null;
                read += n;
            }
            return buffer;
        }
    }

    public partial class Server
    {
        readonly TcpListener listener;
        readonly object gate = new object();
        readonly Config config;
        readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();
        readonly List<Session> sessions = new List<Session>();
        readonly Dictionary<int, Action<Session, Reader>> handlers = new Dictionary<int, Action<Session, Reader>>();

        public Server(Config config, int port)
        {
            this.config = config;
            listener = new TcpListener(IPAddress.Loopback, port);
            handlers[Msg.CG_ASK_REGISTER] = Register;
            handlers[Msg.CG_ASK_LOGIN] = Login;
            AddCharacterHandlers();
            AddTaskHandlers();
            AddRelationHandlers();
            AddPKHandlers();
        }

        public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

        public void Start()
        {
            listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    new Thread(() => Serve(new Session(client))) { IsBackground = true }.Start();
                }
            }) { IsBackground = true }.Start();
        }

        void Serve(Session session)
        {
            lock (gate) sessions.Add(session);
            try
            {
                int type;
                byte[] body;
                while ((body = session.ReadFrame(out type)) != null)
                {
                    Action<Session, Reader> handler;
                    lock (gate)
                        try
                        {
                            if (handlers.TryGetValue(type, out handler) && (session.account != null || type == Msg.CG_ASK_REGISTER || type == Msg.CG_ASK_LOGIN))
                                handler(session, new Reader(body));
                        }
                        catch (Exception e)
                        {
                            Console.Error.WriteLine("message " + type + ": " + e.Message);
                        }
                }
            }
            catch (IOException)
            {
            }
            lock (gate)
            {
                sessions.Remove(session);
                waiting.Remove(session);
            }
        }

        /// <summary>Marks an account as a buyer of the crowdfunding gift: a purchase, set only by a test's own call.</summary>
        internal void MarkBuyer(string name)
        {
            lock (gate) accounts[name].jdBuyer = true;
        }

        Session SessionOf(Account account)
        {
            return sessions.Find(s => s.account == account);
        }

        void Register(Session session, Reader r)
        {
            string name = r.Str(), pwd = r.Str();
            int code = 1;
            if (accounts.ContainsKey(name)) code = 2;
            else accounts[name] = config.NewAccount(name, pwd, 1);
            session.Send(Msg.GC_ASK_REGISTER, new Writer().Int(code));
        }

        void Login(Session session, Reader r)
        {
            string name = r.Str(), pwd = r.Str();
            int type = r.Int();
            Account account;
            if (!accounts.TryGetValue(name, out account) && type != 1)
                accounts[name] = account = config.NewAccount(name, pwd, type);
            if (account == null || account.pwd != pwd)
            {
                session.Send(Msg.GC_ASK_LOGIN, new Writer().Int(3));
                return;
            }
            Session other = SessionOf(account);
            if (other != null && other != session)
            {
                other.account = null;
                other.Send(Msg.GC_DISCONNECT_NOTIFY, new Writer().Int(1));
            }
            session.account = account;
            session.Send(Msg.GC_ASK_LOGIN, new Writer().Int(account.loggedIn ? 1 : 5));
            account.loggedIn = true;
            session.Send(Msg.GC_HUMAN_INFO, account.Info(new Writer()));
        }
    }

    public static class Msg
    {
        public const int CG_ASK_REGISTER = 10001, GC_ASK_REGISTER = 10002, CG_ASK_LOGIN = 10003, GC_ASK_LOGIN = 10004;
        public const int GC_HUMAN_INFO = 10005, CG_CHANGE_NAME = 10006, GC_CHANGE_NAME = 10007, GC_NOW_CAR_INFO = 10008;
        public const int CG_ASK_ACTIVE = 10010, GC_ASK_ACTIVE = 10011, GC_DISCONNECT_NOTIFY = 10013;
        public const int CG_CAR_SKILL_INLAY = 10020, CG_CAR_SKILL_TAKE_OFF = 10021, CG_CAR_SKILL_COMPOUND = 10022;
        public const int CG_CHANGE_ICON = 10027, GC_CHANGE_ICON = 10028, CG_ASK_LOGIN_OK_LATER = 10029;
        public const int GC_HUMAN_RESOURCE_CHANGE = 10030, CG_CHARGE_BUY = 10033, CG_JD_REWARD = 10034, GC_JD_REWARD = 10035;
        public const int CG_PLAY_GAME_RESULT = 10016, CG_CAR_UP = 10018, GC_CAR_UP_RESULT = 10019, CG_SKILL_LV_UP = 10023, GC_SKILL_LV_UP_RESULT = 10024;
        public const int CG_CAR_USE = 10025, GC_CAR_USE_RESULT = 10026, CG_SET_GUIDSTEP = 10031, GC_SET_GUIDSTEP = 10032;
        public const int CG_CHAT = 10100, CG_ASK_PLAY_GAME = 10014, GC_ASK_PLAY_GAME_REPLY = 10015;
        public const int CG_ASK_PK_MATCHING = 10120, GC_ASK_PK_MATCHING = 10121, CG_PK_SEND_POS = 10122, GC_PK_SEND_POS = 10123;
        public const int CG_PK_FIRE_MISSILE = 10124, GC_PK_FIRE_MISSILE = 10125, CG_UP_MISSILE_RESULT = 10126, GC_UP_MISSILE_RESULT = 10127;
        public const int CG_PK_SEND_SUCCESS = 10128, GC_PK_SEND_SUCCESS = 10129, CG_QUICK_PK = 10131;
        public const int CG_FRIEND_LIST = 10200, GC_FRIEND_LIST = 10201, CG_FRIEND_SEARCH = 10202, CG_FRIEND_FIND = 10203, CG_FRIEND_ADD = 10204;
        public const int GC_FRIEND_OP = 10205, CG_FRIEND_ADD_ALL = 10206, GC_FRIEND_ADD_TIP = 10207, CG_FRIEND_ADD_REPLY = 10208, CG_FRIEND_DELETE = 10209;
        public const int GC_FRIEND_MAPLEVEL_PROGRESS_LIST = 10210, CG_BILLBOARD_LIST = 10280, GC_BILLBOARD_LIST = 10281;
        public const int CG_GET_BILLBOARD_REWARD = 10282, GC_GET_BILLBOARD_REWARD = 10283;
        public const int GC_ACTIVITY_TYPE_LIST = 10300, CG_ACTIVITY_LIST = 10301, GC_ACTIVITY_LIST = 10302, CG_ACTIVITY_SIGN_ON = 10303, GC_ACTIVITY_SIGN_ON = 10304;
        public const int CG_GET_TASK_REWARD = 10253, GC_GET_TASK_REWARD = 10254;
    }
}
