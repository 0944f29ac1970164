/*
 * Runs one race: it spawns the chosen player car (and, in PK mode, the opponent's car), then adds
 * up distance, score and distance-based item drops every frame, and at game over works out rewards
 * and shows the result window. Awake waits through WaitLoading for the pattern system to finish
 * loading, then InitPlayer, then starts the endless UpdatePerDistance loop. SetGameOver switches
 * the shared game state, which stops that loop's work, then SaveData computes the bonuses and
 * ShowResult slows the car to a stop before it pays out rewards, stores records and opens the
 * result window.
 */
using UnityEngine;
using System.Collections;
using BriroFen;
using Protocol;
using System.Collections.Generic;

[ExecuteInEditMode]
public class GameController : MonoBehaviour {
	/// <summary>
	/// Static handle to the last instance that ran Awake in play mode; other scripts use it, for
	/// example to call EnemyRotate or SetGameOver.
	/// </summary>
	public static GameController instace;
	public PatternSystem patSysm;
	public CameraFollow cameraFol;
	/// <summary>
	/// Index into playerPref read from PlayerPrefs "SelectPlayer"; it is 0 when the key was never
	/// saved.
	/// </summary>
	public int selectPlayer;
	public GameObject[] playerPref;

	public GameObject pk_enemyPref;
	public CameraFollow pk_cameraFol;

	public Vector3 posStart;
	//双人车pk中的另一个car
	public GameObject PK_Eenmy;
	/// <summary>
	/// ExecuteInEditMode makes Awake also run in the editor, so all setup is guarded by isPlaying
	/// to avoid spawning cars or starting coroutines outside play mode.
	/// </summary>
	void Awake () {
		if(Application.isPlaying)
		{
			selectPlayer = PlayerPrefs.GetInt("SelectPlayer");

			instace = this;
			// A PK race also has the enemy's car on its own lane, which the race's platforms
			// follow from the start; PatternSystem has set the mode in its Awake.
			if (GameData.gameMode == GameDefine.GameModePK)
				InitEnemy();
			StartCoroutine(WaitLoading());
		}
	}

	/// <summary>
	/// Polls once per frame, so the player car is only created after the pattern system reports its
	/// level is loaded.
	/// </summary>
	System.Collections.IEnumerator WaitLoading(){
		while(!patSysm.loadingComplete)
			yield return 0;
		StartCoroutine(InitPlayer());
	}

	/// <summary>
	/// 生成对方car
	/// </summary>
	void InitEnemy()
	{
		// The opponent is placed far from the player's track (x 1000.75, y 1000) at the start z,
		// so its race shows only through pk_cameraFol.
		PK_Eenmy = (GameObject)Instantiate(pk_enemyPref, new Vector3(1000.75f,1000,posStart.z), Quaternion.identity);
		GameObject go = (GameObject)Instantiate(Resources.Load (UIResourceDefine.UIPrefabPath + "Car/car_zhujue_" + GameData.pkEnemyCarType),new Vector3(0,0.1f,0), Quaternion.identity);
		// The model goes under the first child, the same transform that PKEnemyRotate spins, so
		// only the visible car turns.
		go.transform.parent = PK_Eenmy.transform.GetChild(0);
		go.transform.localScale = new Vector3 (1, 1, 1);
		go.transform.localPosition = new Vector3 (0, -0.55f, 0);
		pk_cameraFol.target = PK_Eenmy.transform;
		pk_cameraFol.SetSkybox (ConfigData.instance.taskConfigs [GameData.GameTaskId].mapId - 1);
	}

	System.Collections.IEnumerator InitPlayer(){
		GameObject go = (GameObject)Instantiate(playerPref[selectPlayer], posStart, Quaternion.identity);

		cameraFol.target = go.transform;
		cameraFol.SetSkybox (ConfigData.instance.taskConfigs [GameData.GameTaskId].mapId - 1);

		// Waits one frame after spawning before the distance loop starts.
		yield return 0;
		StartCoroutine(UpdatePerDistance());
	}

	/// <summary>
	/// Runs for the whole scene; it adds nothing while loading, outside GAMESTATE_GAME_PLAY, after
	/// isOver or before the player passes z 0.
	/// </summary>
	System.Collections.IEnumerator UpdatePerDistance()
	{
		while(true)
		{
			//玩家正式游戏并正常运行中计算距离速度用于加入道具
			if(PatternSystem.instance.loadingComplete && GameState.GAMESTATE_GAME_PLAY == GameAttribute.gameAttribute.gameState)
			{
				if(!GameAttribute.gameAttribute.isOver)
				{
					if(Controller.instace.transform.position.z>0)
					{
						GameAttribute.gameAttribute.distance += (GameAttribute.gameAttribute.speed*Time.deltaTime);
						float tmpDis = (GameAttribute.gameAttribute.speed*Time.deltaTime);
						// Pow(x,1.5)/x reduces to sqrt(x), so points per unit grow with distance:
						// at distance 4000 with 0.5 units moved this frame, 0.5*sqrt(4)*10 = 10
						// points.
						float disToScore = tmpDis*Mathf.Pow(GameAttribute.gameAttribute.distance/1000,1.5f)/(GameAttribute.gameAttribute.distance/1000)*10;
						//积分模式增加积分//
						if (ConfigData.instance.taskConfigs[GameData.GameTaskId].useScore == 1) 
						{
							GameAttribute.gameAttribute.score += disToScore;
							GameData.UpdateMissionTaskValue (ConfigData.TaskTypeEnum.TaskType8, disToScore);
						}
						for (int i=0; i < ConfigData.instance.itemAddConfigs.Count; i++) 
						{
							// Config rows hold 1-based task IDs while GameTaskId is zero-based.
							if(ConfigData.instance.itemAddConfigs[i].taskID-1 == GameData.GameTaskId)
							{
								if(GameAttribute.gameAttribute.distance <= ConfigData.instance.itemAddConfigs[i].dis_4)
								{
									// Each fixed mark fires on the one frame whose distance falls
									// within half a frame's travel of it: at speed 20 and
									// deltaTime 0.05 the step is 1, so the window is ±0.5 around
									// the mark.
									if(Mathf.Abs(GameAttribute.gameAttribute.distance - ConfigData.instance.itemAddConfigs[i].dis_1)<GameAttribute.gameAttribute.speed*Time.deltaTime*0.5f)
									{
										AddConfigItemByDis(ConfigData.instance.itemAddConfigs[i].addItemID, ConfigData.instance.itemAddConfigs[i].dis_1);
									}
									else if(Mathf.Abs(GameAttribute.gameAttribute.distance - ConfigData.instance.itemAddConfigs[i].dis_2)<GameAttribute.gameAttribute.speed*Time.deltaTime*0.5f)
									{
										AddConfigItemByDis(ConfigData.instance.itemAddConfigs[i].addItemID, ConfigData.instance.itemAddConfigs[i].dis_2);
									}
									else if(Mathf.Abs(GameAttribute.gameAttribute.distance - ConfigData.instance.itemAddConfigs[i].dis_3)<GameAttribute.gameAttribute.speed*Time.deltaTime*0.5f)
									{
										AddConfigItemByDis(ConfigData.instance.itemAddConfigs[i].addItemID, ConfigData.instance.itemAddConfigs[i].dis_3);
									}
									else if(Mathf.Abs(GameAttribute.gameAttribute.distance - ConfigData.instance.itemAddConfigs[i].dis_4)<GameAttribute.gameAttribute.speed*Time.deltaTime*0.5f)
									{
										AddConfigItemByDis(ConfigData.instance.itemAddConfigs[i].addItemID, ConfigData.instance.itemAddConfigs[i].dis_4);
									}
								}
								else
								{
									// Past dis_4 items repeat every dis_5 units: tmpQuotient
									// counts the whole intervals passed, and the test holds while
									// the remainder is below one frame's travel. With dis_4 500,
									// dis_5 100, distance 701.5 and step 2, quotient 2 gives 201.5
									// < 202, so an item spawns.
									int tmpQuotient = Mathf.FloorToInt((GameAttribute.gameAttribute.distance - ConfigData.instance.itemAddConfigs[i].dis_4)/(ConfigData.instance.itemAddConfigs[i].dis_5));

									if(Mathf.Abs(GameAttribute.gameAttribute.distance - ConfigData.instance.itemAddConfigs[i].dis_4)< (ConfigData.instance.itemAddConfigs[i].dis_5*tmpQuotient) + (GameAttribute.gameAttribute.speed*Time.deltaTime)) 
									{
										AddConfigItemByDis(ConfigData.instance.itemAddConfigs[i].addItemID, (int)GameAttribute.gameAttribute.distance);
										Debug.Log (tmpQuotient+"abs"+Mathf.Abs(GameAttribute.gameAttribute.distance - ConfigData.instance.itemAddConfigs[i].dis_4) +"  dddd"+GameAttribute.gameAttribute.speed*Time.deltaTime);
									}
								}
							}
						}
					}
				}
			}
			yield return 0;
		}
	}

	/// <summary>
	/// 旋转对方car.
	/// </summary>
	public void EnemyRotate()
	{
		StartCoroutine(PKEnemyRotate());
	}
	
	System.Collections.IEnumerator PKEnemyRotate()
	{
		float time = 1.5f;
		// UnityEngine.Random.Range with int arguments excludes the upper bound.
		int rotaDir = UnityEngine.Random.Range(0,1) == 0 ? 1:-1;
		Transform enemyCar = PK_Eenmy.transform.GetChild(0);
		Vector3 euler = Vector3.zero;
		// A spin only starts from rest: if the car is already turned, time is set to -1 and the
		// car just snaps back to zero.
		if(enemyCar.localEulerAngles.y != 0)
		{
			time = -1;
		}
		while(time > 0)
		{
			time -= Time.deltaTime;
			// time/1.5 falls from 1 to 0, so the yaw climbs from 0 to 720, two full turns in 1.5
			// seconds.
			euler.y = Mathf.Lerp(720,0,time/1.5f);
			enemyCar.localEulerAngles = euler;
			
			yield return 0;
		}
		enemyCar.localEulerAngles = Vector3.zero;
	}


	void AddConfigItemByDis(int prefabItemID, int dis)
	{
		GameObject obj = PatternSystem.instance.GetItem(prefabItemID);
		// Picks one of the lane x positions at indexes 0 to 3 and puts the item 200 units ahead of
		// the player at the player's height.
		int ranPosIndex = UnityEngine.Random.Range (0, 4);
		obj.transform.position = new Vector3 (GameDefine.PosXDefault [ranPosIndex], Controller.instace.transform.position.y, Controller.instace.transform.position.z + 200f);
		ExtraItemManager.instance.AddItem(obj);
	}

	public void SetGameOver(){
		// Setting the state first ends the distance and score work in UpdatePerDistance.
		GameAttribute.gameAttribute.gameState = GameState.GAMESTATE_GAME_OVER;

		SoundManager.instance.StopRunSound();
		SoundManager.instance.StopFireBulletSound();

		//镇车模式和镇车boss模式时，走镇车的结束逻辑。
		if (GameData.gameMode == GameDefine.GameModeZhanche || GameData.gameMode == GameDefine.GameModeZhancheBoss) {
			ZhancheAILogic.instance.OnGameOver ();
		}

		//此处当死亡后碰撞器也关闭。
		Collider[] cs = Controller.instace.gameObject.GetComponentsInChildren<Collider> ();
		for (int i = 0; i < cs.Length; i++) {
			cs [i].enabled = false;
		}

		SaveData();
		Assets.Mediation_SDK.Demo.AdSdkDemo.instance.ShowInterstitialAd();
	}

	private void SaveData()
	{
		int tickBonus = 0;
		int expBonus = 0;
		// The coin bonus is scaled by level type: for example 100 coins with addition 1 give 50 on
		// endless levels, 33 on gem levels and 300 on card levels.
		tickBonus += (int)(GameAttribute.gameAttribute.coin*GameAttribute.gameAttribute.coinAddition);
		ConfigData.LevelTypeEnum tmpLevelTypeEnum = ConfigData.instance.taskConfigs[GameData.GameTaskId].type;
		if(tmpLevelTypeEnum == ConfigData.LevelTypeEnum.LevelTypeWuxian)
		{
			GameAttribute.gameAttribute.record = (int)(GameAttribute.gameAttribute.distance*GameAttribute.gameAttribute.disAddition);
			tickBonus = Mathf.RoundToInt(tickBonus*0.5f);
		}
		else if(tmpLevelTypeEnum == ConfigData.LevelTypeEnum.LevelTypeBaoshi)
		{
			GameAttribute.gameAttribute.record = GameAttribute.gameAttribute.gemScore;
			// Gem levels also give experience from the gem score, capped at 1500; 2400 gems with
			// addition 1 give 200.
			expBonus += (int)(GameAttribute.gameAttribute.gemScore/12*GameAttribute.gameAttribute.expAddition);
			if(expBonus>1500)
				expBonus = 1500;
			tickBonus = Mathf.RoundToInt(tickBonus*0.333f);
		}
		else if(tmpLevelTypeEnum == ConfigData.LevelTypeEnum.LevelTypeShenmi)
		{
			GameAttribute.gameAttribute.record = GameAttribute.gameAttribute.cardNum;
			tickBonus*=3;
		}
		//增加积分gui的成绩计算//
		if (ConfigData.instance.taskConfigs[GameData.GameTaskId].useScore == 1) {
			//增加分数的增加百分比//
			GameAttribute.gameAttribute.record = Mathf.CeilToInt(GameAttribute.gameAttribute.score*GameAttribute.gameAttribute.scoreAddition);

		}
		GameAttribute.gameAttribute.StopSpeedCheck();
		GameAttribute.gameAttribute.StopOilCheck();
		StartCoroutine(ShowResult(GameAttribute.gameAttribute.record, tickBonus, expBonus));
	}

	System.Collections.IEnumerator ShowResult(int val, int coin, int exp)
	{
		// animation
		Vector3 moveDir = Vector3.zero;
		bool complete = false;
		// Read before any record is written, so a stored record of 0 means the task was never
		// cleared.
		bool isFistTime = GameData.GetMapLevelRecord(GameData.GameTaskId)==0?true:false;
		while(!complete)
		{
			float speedMove = GameAttribute.gameAttribute.speed;
			GameAttribute.gameAttribute.speed -= 0.2f;
			moveDir.z = 0;
			moveDir += transform.TransformDirection(Vector3.forward * speedMove);
			Controller.instace.transform.Translate(moveDir * Time.deltaTime);
			// Speed drops by 0.2 each frame and the car keeps sliding until the speed it moved
			// with is below 0.2; from speed 10 that takes about 50 frames.
			if(speedMove < 0.2f)
			{
				complete = true;
			}		
			yield return 0;
		}
		if(GameAttribute.gameAttribute.isSuccess || GameData.gameMode == GameDefine.GameModeHouzidao || GameData.gameMode == GameDefine.GameModeKapai || GameData.gameMode == GameDefine.GameModeWuxian)
		{
			// PK races get no rewards or records here.
			if(GameData.gameMode != GameDefine.GameModePK)
			{
				ConfigData.TaskItem taskItem = ConfigData.instance.taskConfigs[GameData.GameTaskId];
				int getHonor = isFistTime?taskItem.firstHonor:taskItem.againHonor;
				// Experience is set from the task config and replaces the value passed in, while
				// coins are added to the coin bonus.
				exp = isFistTime?taskItem.firstExp:taskItem.againExp;
				coin += isFistTime?taskItem.firstCoin:taskItem.againCoin;
				GameData.coin += coin;
				GameData.exp += exp;
				GameData.honor += getHonor;
				ConfigData.TaskItem item = ConfigData.instance.taskConfigs[GameData.GameTaskId];


				int smallId = 0;
				ConfigData.DropItem di;
				if(isFistTime)
				{
					di = ConfigData.instance.GetDropItemByID(item.firstDropId);
					smallId = di==null?0:di.id;
				}
				else
				{
					di = ConfigData.instance.GetDropItemByID(item.againDropId);
					smallId = di==null?0:di.id;
				}
				List<PBagItem> gainItemList = new List<PBagItem>();
				if(smallId!=0)
				{
					int ranItem = ConfigData.instance.GetRandomDropItem(smallId);
					if(ranItem!=0)
					{
						GameData.AddBagItem(ranItem,1);
						PBagItem pbi = new PBagItem();
						pbi.itemId = ranItem;
						pbi.cnt = 1;
						gainItemList.Add(pbi);
					}
				}
				int p_cnt = GameData.GetLevelPlayCnt (GameData.GameTaskId);
				p_cnt++;
				GameData.SetLevelPlayCnt (GameData.GameTaskId, p_cnt);

				UIManager.GetInstance().ShowWindow(WindowID.WindowID_MatchResult, null);
				// The window is shown before the record is updated, so it receives the previous
				// best record.
				UIManager.GetInstance().GetGameWindowScript<UIMatchResult>(WindowID.WindowID_MatchResult).SetMatchResult(GameAttribute.gameAttribute.isSuccess,ConfigData.instance.taskConfigs[GameData.GameTaskId].type, GameData.taskDatas, GameData.GetMapLevelRecord(GameData.GameTaskId), val, coin, exp, getHonor, gainItemList, WindowID.WindowID_Risk);
				// In these modes the latest result always overwrites the record; in other modes a
				// repeat run keeps the higher value, and a first clear stores the score or 1 as a
				// cleared mark.
				if(GameData.gameMode == GameDefine.GameModeHouzidao || GameData.gameMode == GameDefine.GameModeKapai || GameData.gameMode == GameDefine.GameModeWuxian)
				{
					GameData.SetMapLevelRecord(GameData.GameTaskId, val);
				}
				else
				{
					if(!isFistTime)
					{
						if(GameData.GetMapLevelRecord(GameData.GameTaskId)<val)
						{
							GameData.SetMapLevelRecord(GameData.GameTaskId, val);
						}
					}
					else
					{
						if(item.useScore == 1)
							GameData.SetMapLevelRecord(GameData.GameTaskId, val);
						else
							GameData.SetMapLevelRecord(GameData.GameTaskId, 1);
					}
				}
				// The server message uses the 1-based task ID.
				Message.CG_PLAY_GAME_RESULT(GameData.GameTaskId + 1, coin, exp, val);

				if(ConfigData.instance.taskConfigs[GameData.GameTaskId].type == ConfigData.LevelTypeEnum.LevelTypeNormal)
				{
					//普通关卡胜利时。
					GameData.SendTaskMessage(ConfigData.TaskEnum.TASK_PASS_NORMAL, 1);
				}
				else if(ConfigData.instance.taskConfigs[GameData.GameTaskId].type == ConfigData.LevelTypeEnum.LevelTypeShenmi)
				{
					//卡牌关卡胜利时。
					GameData.SendTaskMessage(ConfigData.TaskEnum.TASK_PASS_KAPAI, 1);
				}
				else if(ConfigData.instance.taskConfigs[GameData.GameTaskId].type ==ConfigData.LevelTypeEnum.LevelTypeWuxian)
				{
					//无限关卡胜利时。
					GameData.SendTaskMessage(ConfigData.TaskEnum.TASK_PASS_WUXIAN, 1);
				}
				else if(ConfigData.instance.taskConfigs[GameData.GameTaskId].type == ConfigData.LevelTypeEnum.LevelTypeBaoshi)
				{
					//宝石关卡胜利时。
					GameData.SendTaskMessage(ConfigData.TaskEnum.TASK_PASS_GEM, 1);
				}
			}
		}
		// Only normal levels show a loss screen, with all rewards set to zero.
		if(ConfigData.instance.taskConfigs[GameData.GameTaskId].type == ConfigData.LevelTypeEnum.LevelTypeNormal && !GameAttribute.gameAttribute.isSuccess)
		{
			// lose
			UIManager.GetInstance().ShowWindow(WindowID.WindowID_MatchResult, null);
			UIManager.GetInstance().GetGameWindowScript<UIMatchResult>(WindowID.WindowID_MatchResult).SetMatchResult(GameAttribute.gameAttribute.isSuccess,ConfigData.instance.taskConfigs[GameData.GameTaskId].type, GameData.taskDatas, 0, 0, 0, 0, 0, null, WindowID.WindowID_Risk);
		}
	}
}
