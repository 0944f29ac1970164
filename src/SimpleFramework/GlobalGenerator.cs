/*
 * Makes sure a GameObject named GameManager exists and starts the app facade only when that object
 * had to be created.
 */
using UnityEngine;

namespace SimpleFramework {
	public class GlobalGenerator : MonoBehaviour {
		void Awake() {        //Generator 管理程序总入口 Awake在Start之前执行
			InitGameMangager();        //初始化游戏管理器，在Awake时就初始化，所有脚本都可以在Start函数访问initGameManager
		}

		public void InitGameMangager() {        //初始化游戏管理器
			string manager_name = "GameManager";        //为物体起的游戏管理器名字
			GameObject go = GameObject.Find(manager_name);        //查找名为GameManager的游戏物体
			// If an object with that name already exists, startup is skipped, so a second
			// generator does nothing.
			if (go == null) {
				go = new GameObject(manager_name);        //动态的创建一个名为GameManager的游戏物体
				go.name = manager_name;        //创建游戏物体名字
				AppFacade.Instance.StartUp();        //启动游戏
			}
		}
	}
}
