using UnityEngine;

namespace SimpleFramework {
	/// <summary>
	/// The game's start: makes the Lua script manager over the game's Lua folder and has the
	/// config read from it.
	/// </summary>
	public class AppFacade {
		private static AppFacade instance = new AppFacade();
		public LuaScriptMgr luaMgr;

		public static AppFacade Instance {
			get { return instance; }
		}

		public void StartUp() {
			luaMgr = new LuaScriptMgr();
			ConfigData.instance.StartReadLuaConfig(luaMgr);
		}
	}
}
