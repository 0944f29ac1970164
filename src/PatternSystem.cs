/*
 * Streams a road of recycled platform segments, and the items placed on them, ahead of the player.
 * There is a normal track, an optional PK enemy track offset to x=1000, and a reward track
 * starting at z=-10000. Awake builds one pool per prefab, and StartGame reads the task's map and
 * level before running the chain InitPlatform → SetPosStart. That chain places three segments,
 * fills their items from level data and starts watcher coroutines. Each watcher polls a trigger's
 * isCollision flag, clears it, moves the rearmost segment three lengths forward, refills it and
 * restarts itself. EnterRewardPlatform runs the same cycle on the reward track until
 * WaitCheckRewardOut moves the player back and restarts the normal watchers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using BriroFen;

[System.Serializable]
public class PatternSystem : MonoBehaviour {

	/// <summary>
	/// Set in Awake, so the most recently awakened component is the one other code reaches.
	/// </summary>
	public static PatternSystem instance;
	public GameObject spawnObj_Pref;
	public GameObject gameOverObj_Pref;
	public GameObject rewardSpawnObj_Pref;
	public GameObject rewardOutObj_Pref;
	public GameObject pool_Pref;
	/// <summary>
	/// Becomes true only in SetPosStart, after all three starting segments have their items and a
	/// further one-second wait has passed.
	/// </summary>
	public bool loadingComplete = false;
	
	/////////////////////////////////////////////////////////////
	/*** 	非静态        */
	/////////////////////////////////////////////////////////////
	private GameObject spawnObj_Obj;
	private GameObject reward_spawnObj_Obj;
	/// <summary>
	/// Trigger polled by WaitCheckPlatform; its headParent is moved forward one platform length on
	/// every recycle so the next hit comes one segment later.
	/// </summary>
	private ColliderSpawnCheck colSpawnCheck;
	private RewardColliderSpawnCheck reward_colSpawnCheck;
	private GameObject gameOverObj_Obj;
	private GameObject rewardOutObj_Obj;
	private GameOverCheck gameOverCheck;
	private RewardOutCheck rewardOutCheck;
	private GameObject patternPoolObj;
	private GameObject rewardPatternPoolObj;

	/// <summary>
	/// PK counterparts of the normal spawn and game-over objects, created only when the game mode
	/// is PK.
	/// </summary>
	private ColliderSpawnCheck pk_colSpawnCheck;
	public GameObject pk_gameOverObj_Obj;
	private GameObject pk_spawnObj_Obj;
	private GameOverCheck pk_gameOverCheck;

	[HideInInspector]
	private Vector3 platformPosStart = new Vector3(0,0,-20);
	[HideInInspector]
	private Vector3 reward_platformPosStart = new Vector3(0,0,-10000);
	private int mapIndex;
	private int levelIndex;

	private int rewardType;
	private int rewardTime;

	/// <summary>
	/// Index into the current level's platforms list that supplies the next segment's item layout;
	/// advanced at the end of SetPlatformPatternItem.
	/// </summary>
	private int platIndex;
	private int rewardPlatIndex;
	private int gameMode;
	/// <summary>
	/// Ring index of the rearmost segment in platform_objs, the one recycled next; it cycles 0, 1,
	/// 2 and also picks the matching entry of item_objs.
	/// </summary>
	private int first_platform_index;
	private int pk_first_platform_index;
	private int first_reward_platform_index;

	[HideInInspector]
	public Vector3 leftItemPosStart;
	[HideInInspector]
	public Vector3 subleftItemPosStart;
	[HideInInspector]
	public Vector3 subrightItemPosStart;
	[HideInInspector]
	public Vector3 rightItemPosStart;

	/// <summary>
	/// Local slot positions per lane: slot i has z = 123 - i, so slots 0 to 123 run from the far
	/// end down to z 0.
	/// </summary>
	private List<Vector3> defaultPosItem_Left = new List<Vector3>();
	private List<Vector3> defaultPosItem_SubLeft = new List<Vector3>();
	private List<Vector3> defaultPosItem_SubRight = new List<Vector3>();
	private List<Vector3> defaultPosItem_Right = new List<Vector3>();
	/// <summary>
	/// Also sizes each PlatformItem lane array, so entry i of a lane array maps to slot i of the
	/// matching position list.
	/// </summary>
	public static int itemCount_each_platform = 124;
	/// <summary>
	/// Number of live segments per track and the size of every ring index.
	/// </summary>
	private static int amount_platform_spawn = 3;
	public List<GameObject> item_Pref = new List<GameObject>();
	public List<GameObject> platform_Pref = new List<GameObject>();
	public float platform_length = 124;

	/// <summary>
	/// Read by GetModeWuxianPlatIndex: each distance band owns modeWuxianPatternCountEach
	/// consecutive pattern indices.
	/// </summary>
	public int modeWuxianPatternCount = 5;		// 无限模式车牌库数量
	public int modeWuxianPatternCountEach = 2;		// 无限模式车牌库每个距离下数量
	public int modeWuxianRewardPatternCount = 1;		// 付费车牌库数量
	/// <summary>
	/// Distance thresholds scanned from last to first. The first one the player has reached picks
	/// the band, so with an ascending list that is the highest band reached.
	/// </summary>
	public List<float> modeWuxianPatternDistance = new List<float>();

	[HideInInspector]
	public List<Color> colorArr = new List<Color>();

	[HideInInspector]
	public List<MapItem> maps = new List<MapItem>();
	
	/// <summary>
	/// One pool per platform_Pref entry, same index, created in Awake.
	/// </summary>
	private List<Pool> platformPools = new List<Pool>();
	private List<Pool> itemPools = new List<Pool>();
	
	/// <summary>
	/// The three live segments of each track, kept in ring order by the first_*_index fields.
	/// </summary>
	private List<GameObject> platform_objs = new List<GameObject>();
	private List<GameObject> pk_platform_objs = new List<GameObject>();
	private List<GameObject> reward_platform_objs = new List<GameObject>();
	/// <summary>
	/// Parallel to platform_objs: entry k lists the items parented to segment k, so they can be
	/// returned to pools before segment k is refilled.
	/// </summary>
	private List<Item_Type> item_objs = new List<Item_Type>();
	private List<Item_Type> reward_objs = new List<Item_Type>();
	private List<Item_Type> reward_item_objs = new List<Item_Type>();

	[HideInInspector]
	private Vector3 posStart = new Vector3(-1000,-1000,-1000);

    /// <summary>
    /// Distance band seen on the previous call; a change rebuilds the random bag below.
    /// </summary>
    private int lastDisIndex = 0;
    /// <summary>
    /// Refilled only when empty and drawn from once per call, so each index of a band comes up
    /// before the bag is refilled.
    /// </summary>
    private RandomItem<int> modeWuxianMyRandomList = new RandomItem<int>(false);

	/// <summary>
	/// Player position and speed saved on entering the reward track and restored on leaving it.
	/// </summary>
	private Vector3 bonusEnterPos;
	private float bonusEnterSpeed;
	private GameObject player;

    /// <summary>
    /// Field initializers have run by now, so SettingVariableFirst sees platform_length as 124
    /// rather than any Inspector value.
    /// </summary>
    public PatternSystem() {
		SettingVariableFirst();
	}



	/// <summary>
	/// Builds the four lane slot lists from the lane x positions in GameDefine. Example: the left
	/// lane's slot 0 lies at z 123 and slot 123 at z 0.
	/// </summary>
	private void SettingVariableFirst() {
		leftItemPosStart = new Vector3(GameDefine.LeftPosX, 0, (int)platform_length-1);
		subleftItemPosStart = new Vector3(GameDefine.SubleftPosX, 0, (int)platform_length-1);
		subrightItemPosStart = new Vector3(GameDefine.SubrightPosX, 0, (int)platform_length-1);
		rightItemPosStart = new Vector3(GameDefine.RightPosX, 0, (int)platform_length-1);

		// Count guards keep the lists from being filled twice if this runs again.
		if (defaultPosItem_Left.Count <= 0) {
			for(int i=0;i<itemCount_each_platform;i++) {
				defaultPosItem_Left.Add(new Vector3(leftItemPosStart.x, leftItemPosStart.y, leftItemPosStart.z-i));
			}
		}
		if (defaultPosItem_SubLeft.Count <= 0) {
			for(int i=0;i<itemCount_each_platform;i++) {
				defaultPosItem_SubLeft.Add(new Vector3(subleftItemPosStart.x, subleftItemPosStart.y, subleftItemPosStart.z-i));
			}
		}
		if (defaultPosItem_SubRight.Count <= 0) {
			for(int i=0;i<itemCount_each_platform;i++) {
				defaultPosItem_SubRight.Add(new Vector3(subrightItemPosStart.x, subrightItemPosStart.y, subrightItemPosStart.z-i));
			}
		}
		if (defaultPosItem_Right.Count <= 0) {
			for(int i=0;i<itemCount_each_platform;i++) {
				defaultPosItem_Right.Add(new Vector3(rightItemPosStart.x, rightItemPosStart.y, rightItemPosStart.z-i));
			}
		}
	}
	
	/// <summary>
	/// Pools must exist before StartGame, which fills pool 0 and whose coroutines draw from the
	/// pools.
	/// </summary>
	private void Awake() {
		instance = this;
		for (int i = 0; i < platform_Pref.Count; i++) {
			Pool newPool = new Pool();
			platformPools.Add(newPool);
		}
		
		for (int i = 0; i < item_Pref.Count; i++) {
			Pool newPool = new Pool();
			itemPools.Add (newPool);	
		}

		StartGame();

	}
	
	private void StartGame() {
		// An out-of-range task id leaves the road unbuilt and loadingComplete false.
		if (GameData.GameTaskId < 0 || GameData.GameTaskId >= ConfigData.instance.taskConfigs.Count) {
			return;
		}
		// Config map and level ids are 1-based; the maps and levels lists are 0-based.
		mapIndex = ConfigData.instance.taskConfigs[GameData.GameTaskId].mapId-1;
		Application.LoadLevelAdditive("CityScene");
		levelIndex = ConfigData.instance.taskConfigs[GameData.GameTaskId].levelId-1;

		// These index maps directly, so the config must match the serialized maps data.
		rewardType = maps[ mapIndex ].levels[ levelIndex ].rewardType;
		rewardTime = maps[ mapIndex ].levels[ levelIndex ].rewardTime;
		gameMode = maps[ mapIndex ].levels[ levelIndex ].mode;
		
		platIndex = 0;
		rewardPlatIndex = 0;
		GameData.gameMode = gameMode;
		GameData.SpeedMax = maps[ mapIndex ].levels[ levelIndex ].speed;

		GameData.StartTaskSystem(GameData.GameTaskId);


		// Preloads three copies of platform_Pref[0] into pool 0 only (the outer loop runs once),
		// so InitPlatform's first draws need no instantiation.
		int poolAmount = amount_platform_spawn;
		for (int i = 0; i < 1; i++) {
			for (int j = 0; j < poolAmount; j++) {
				GameObject pref = (GameObject)Instantiate(platform_Pref[i], posStart, Quaternion.identity);
				this.platformPools[i].pool.Add(pref);
			}
		}

		RenderSettings.fogColor = new Color(0.600f, 0.651f, 0.671f, 1f);
		RenderSettings.fogMode = FogMode.Linear;
		RenderSettings.fogStartDistance = 12;
		RenderSettings.fogEndDistance = 250;

		// The window is hidden only if it exists and is active.
		if (UIManager.GetInstance().GetGameWindow(WindowID.WindowID_Risk)
		    && UIManager.GetInstance().GetGameWindow(WindowID.WindowID_Risk).isActiveAndEnabled) {
			UIManager.GetInstance().HideWindow(WindowID.WindowID_Risk);
		}

		// Shown once per component lifetime; RestartGame does not call StartGame again.
		if (isFirstGame && Application.isPlaying) {
			UIManager.GetInstance ().ShowWindow (WindowID.WindowID_CarPlace);
			isFirstGame = false;
		}
		
		StartCoroutine(InitPlatform());
	}

	/// <summary>
	/// Reward segments and reward triggers are created on the first entry only; later entries reuse
	/// them.
	/// </summary>
	private bool isFirstReward = true;
	private bool isFirstGame = true;

	private int bonusEnterPlatIndex = 0;
	/// <summary>
	/// Switches play onto the reward track. The enum value is stored as rewardType, which later
	/// selects level rewardType-1 of maps[3]. The reward pattern cursor restarts at 0 each entry.
	/// </summary>
	public void EnterRewardPlatform(Vector3 pos,float speed, SpecialPlatformManager.SpecialPlatformType type = SpecialPlatformManager.SpecialPlatformType.REWARD_COIN){
		SpecialPlatformManager.instance.isSpPlatform = true;
		SpecialPlatformManager.instance.isSpOut = false;
		rewardType = (int)type;
		isRewardOut = false;
		bonusEnterPos = pos;
		bonusEnterSpeed = speed;
		rewardPlatIndex = 0;
		GameAttribute.gameAttribute.inBonusTime = true;

		if (gameMode == GameDefine.GameModeHouzidao)
		{
			UIManager.GetInstance().GetGameWindowScript<UIMatchingHouzidao>(WindowID.WindowID_Matching_Houzidao).CloseGemContainer();
		}

		// Records the normal pattern cursor at the moment of entry.
		bonusEnterPlatIndex = platIndex;


		StartCoroutine(InitRewardPlatform());

	}

	/// <summary>
	/// Counts play-time milliseconds, pausing while the state is not play, then raises isSpOut for
	/// WaitCheckRewardOut. Example: rTime 5000 ends after about five seconds of play.
	/// </summary>
	IEnumerator RewardCountDown(int rTime){
		float time = 0;
		bool flag = true;
		while (flag) {
			if(GameAttribute.gameAttribute.gameState==GameState.GAMESTATE_GAME_PLAY){
				if(time>=rTime){
					SpecialPlatformManager.instance.isSpOut = true;	
					flag = false;
					break;

				}
				// deltaTime is in seconds, so ×1000 makes rTime a millisecond limit.
				time +=Time.deltaTime*1000;
			}
			yield return 0;
		}
	}

	IEnumerator InitRewardPlatform()
	{
		int i;

		// Three pooled segments plus the reward spawn and exit triggers are built once, one
		// segment per frame.
		if (isFirstReward) {
			for (i=0;i<amount_platform_spawn;i++) {
				int platformID = GetPlatID();
				
				GameObject platform = GetPlatform(platformID);
				this.reward_platform_objs.Add(platform);
				
				yield return 0;
			}			
			reward_spawnObj_Obj = (GameObject)Instantiate(rewardSpawnObj_Pref, Vector3.zero, Quaternion.identity);
			reward_colSpawnCheck = reward_spawnObj_Obj.GetComponentInChildren<RewardColliderSpawnCheck>();
			reward_colSpawnCheck.headParent = reward_spawnObj_Obj;
			
			rewardOutObj_Obj = (GameObject)Instantiate(rewardOutObj_Pref, Vector3.zero, Quaternion.identity);
			rewardOutCheck = rewardOutObj_Obj.GetComponent<RewardOutCheck>();
			isFirstReward = false;	
		}
		
		
		// Appends three item holders per entry; the fill routine reads entries 0 to 2 by segment
		// index.
		if(SpecialPlatformManager.instance.isSpPlatform){
			for (i=0;i<amount_platform_spawn;i++) {				
				Item_Type item_Type = new Item_Type();
				this.reward_objs.Add(item_Type);
				
				yield return 0;
			}
		}
		
		// Clears trigger flags left from a previous reward run, so the watchers do not fire at
		// once.
		reward_colSpawnCheck.isCollision = false;
		rewardOutCheck.isCollision = false;
		yield return 0;
		
		StartCoroutine(SetRewardPosStart());
	}

	/// <summary>
	/// Draws three segments, and PK segments in PK mode, one per frame to spread the cost, then
	/// creates the triggers and the pool parent.
	/// </summary>
	IEnumerator InitPlatform()
	{
		int i;

		for (i=0;i<amount_platform_spawn;i++) {
			// 垃圾接口，请忽视。现已写死
			int platformID = GetPlatID();

			GameObject platform = GetPlatform(platformID);
			this.platform_objs.Add(platform);
			
			yield return 0;
		}

		// The PK track gets its own three segments from the same pool.
		if (GameData.gameMode==GameDefine.GameModePK) {
			for (i=0;i<amount_platform_spawn;i++) {
				int platformID = GetPlatID();
				
				GameObject platform = GetPlatform(platformID);
				this.pk_platform_objs.Add(platform);
				
				yield return 0;
			}
		}
		
		for (i=0;i<amount_platform_spawn;i++) {
			Item_Type item_type = new Item_Type();
			this.item_objs.Add(item_type);
			
			yield return 0;
		}

		// In this mode reward item holders exist from the start.
		if (GameData.gameMode == GameDefine.GameModeHouzidao) {
			for (i = 0; i < amount_platform_spawn; i++) {
				Item_Type item_type = new Item_Type();
				this.reward_objs.Add(item_type);
				
				yield return 0;
			}
		}
		
		spawnObj_Obj = (GameObject)Instantiate(spawnObj_Pref, Vector3.zero, Quaternion.identity);
		colSpawnCheck = spawnObj_Obj.GetComponentInChildren<ColliderSpawnCheck>();
		// Recycle routines move headParent, so the whole spawned object advances and not just the
		// child holding the check.
		colSpawnCheck.headParent = spawnObj_Obj;
		
		gameOverObj_Obj = (GameObject)Instantiate(gameOverObj_Pref, Vector3.zero, Quaternion.identity);
		gameOverCheck = gameOverObj_Obj.GetComponent<GameOverCheck>();

		// Parent for parked pooled objects; AddPlatform and AddItem need it, so no recycling may
		// run before this line.
		patternPoolObj = (GameObject)Instantiate(pool_Pref, Vector3.zero, Quaternion.identity);

		if (GameData.gameMode==GameDefine.GameModePK) {
			pk_spawnObj_Obj = (GameObject)Instantiate(spawnObj_Pref, Vector3.zero, Quaternion.identity);
			pk_spawnObj_Obj.name = "pk_spawnObj_Obj";

			pk_colSpawnCheck = pk_spawnObj_Obj.GetComponentInChildren<ColliderSpawnCheck>();
			pk_colSpawnCheck.SetInspctor(ColliderSpawnCheck.SpawnType.Enemy);
			pk_colSpawnCheck.headParent = pk_spawnObj_Obj;
			
			pk_gameOverObj_Obj = (GameObject)Instantiate(gameOverObj_Pref, Vector3.zero, Quaternion.identity);
			pk_gameOverCheck = pk_gameOverObj_Obj.GetComponent<GameOverCheck>();
		}
		

		yield return 0;
		
		StartCoroutine(SetPosStart());
	}
	
	private bool isRewardOut = false;
	public float curHitCarPos = 0;

	/// <summary>
	/// Lays out the segments, places the triggers, fills items and starts the watchers. RestartGame
	/// runs it again on the existing segment objects.
	/// </summary>
	IEnumerator SetPosStart()
	{
		bool isPK = (GameData.gameMode==GameDefine.GameModePK)?true:false;

		for (int i = 0; i < amount_platform_spawn; i++) {
			GameObject platform = platform_objs[i];
			platform.transform.parent = null;
			platform.transform.position = new Vector3(platformPosStart.x, platformPosStart.y, platformPosStart.z+i*platform_length);

			if (isPK) {
				platform = pk_platform_objs[i];
				platform.transform.parent = null;
				// PK segments share the normal z values but sit at x 1000, y 1000.
				platform.transform.position = new Vector3(1000, 1000, platformPosStart.z+i*platform_length);
			}

			yield return 0;
		}
		
		
		Vector3 pos = Vector3.zero;
		// Head trigger at z 124×3/2 = 186; reaching it runs the first recycle.
		pos.z += (this.platform_length * amount_platform_spawn)/2;
		colSpawnCheck.headParent.transform.position = pos;
		if (isPK) {
			pk_colSpawnCheck.headParent.transform.position = new Vector3(1000, 1000, pos.z);
		}

		// Default end is effectively unreachable, which the endless modes in the following check
		// keep.
		pos = new Vector3(0,-0.55f,1000000000f);
		if (gameMode == GameDefine.GameModeWuxian || gameMode == GameDefine.GameModeZhancheBoss || gameMode==GameDefine.GameModeHouzidao || gameMode==GameDefine.GameModeKapai) {

		}else {
			int count = maps[ mapIndex ].levels[ levelIndex ].platforms.Count;
			// Finite levels end two segments before the last pattern. Example: 10 platforms gives
			// z 124×8 = 992.
			pos.z = platform_length * (count - 2);
		}
		gameOverObj_Obj.transform.position = pos;
		if (isPK) {
			pk_gameOverObj_Obj.transform.position = new Vector3(1000,999.5f,pos.z);
		}
		GameAttribute.gameAttribute.totalDistance = pos.z;
		
		// Filled one after another because each fill advances the shared platIndex.
		for (int i = 0; i < amount_platform_spawn; i++) {			
			yield return StartCoroutine(SetPlatformPatternItem(i,false));			
		}
		
		yield return new WaitForSeconds(1f);
		
		loadingComplete = true;
		
		StartCoroutine(CheckSpeed());
		StartCoroutine(WaitCheckPlatform());
		if (isPK) {
			StartCoroutine(PKWaitCheckEnemyPlatform());
		}
		StartCoroutine(WaitCheckGameOver());
	}


	/// <summary>
	/// Resets the reward ring and lays reward segments at z -10000, -9876 and -9752.
	/// </summary>
	IEnumerator SetRewardPosStart()
	{
		first_reward_platform_index = 0;
		
		for (int i = 0; i < amount_platform_spawn; i++) {
			GameObject platform = reward_platform_objs[i];
			platform.transform.parent = null;
			platform.transform.position = new Vector3(reward_platformPosStart.x, reward_platformPosStart.y, reward_platformPosStart.z+i*platform_length);
			
			yield return 0;
		}
		
		
		Vector3 pos = new Vector3(0,0,-10000f);
		// Reward head trigger at -10000 + 186 = -9814.
		pos.z += (this.platform_length * amount_platform_spawn)/2;
		reward_spawnObj_Obj.transform.position = pos;

		pos = new Vector3(0,0,1000000000f);

		// Exit trigger at -10000 + 124×(count-2) of the chosen reward level.
		int count = maps[ 3 ].levels[ rewardType-1 ].platforms.Count;
		pos.z = -10000 + platform_length * (count - 2);

		rewardOutObj_Obj.transform.position = pos;

		
		for (int i = 0; i < amount_platform_spawn; i++) {			
			yield return StartCoroutine(SetPlatformPatternItem(i,true));			
		}

		StartCoroutine("WaitCheckRewardPlatform");
		StartCoroutine("WaitCheckRewardOut");

	}
	
	/// <summary>
	/// Fires once. Outside PK it ends and judges the game; in PK it sends the success message
	/// instead.
	/// </summary>
	IEnumerator WaitCheckGameOver()
	{
		bool flag = true;
		
		while (flag) {
			if (gameOverCheck.isCollision) {
				gameOverCheck.isCollision = false;
				flag = false;
				if (gameMode != GameDefine.GameModePK) {
					GameAttribute.gameAttribute.isOver = true;
					GameAttribute.gameAttribute.JugeGameIsSuccess(false, false);
				}else {
					Message.CG_PK_SEND_SUCCESS();
				}
				break;
			}
			
			yield return 0;
		}
	}
	

	
	
	IEnumerator WaitCheckRewardOut()
	{
		bool flag = true;
		
		while (flag) {
			if (SpecialPlatformManager.instance.isSpOut) {

				// Caches the player object on first need.
				if(null == player && null != Controller.instace)
				{
					player = Controller.instace.gameObject;
				}
				EffectManager.instance.PlayEffect(EffectManager.EffectType.EffECT_ENTER_REWARD);
				// The effect plays for half a second before the player is moved back.
				yield return new WaitForSeconds(0.5f);
				
				SpecialPlatformManager.instance.isSpPlatform = false;
				if (gameMode == GameDefine.GameModeHouzidao)
				{
					GameAttribute.gameAttribute.TryExitBonus();
					UIManager.GetInstance().GetGameWindowScript<UIMatchingHouzidao>(WindowID.WindowID_Matching_Houzidao).OpenGemContainer();
				}

				// Keeps the player's lane x and restores y and z from the moment of entry.
				player.transform.position = new Vector3(player.transform.position.x, bonusEnterPos.y, bonusEnterPos.z);

				// Restarts the speed check with the speed saved on entry.
				GameAttribute.gameAttribute.StopSpeedCheck();
				GameData.SpeedMax = bonusEnterSpeed;
				GameAttribute.gameAttribute.StartCoroutine("StartSpeedCheck");
				bonusEnterPos = Vector3.zero;

				first_reward_platform_index = 0;


				// Loads the effect by resource path and parents it to the player so it follows the
				// car.
				GameObject prefab = Resources.Load<GameObject>("Effect/Effect_car_zhendang");
				GameObject eff = (GameObject)GameObject.Instantiate(prefab, Controller.instace.transform.position, Quaternion.identity);
				eff.transform.parent = Controller.instace.transform;
				Controller.instace.PowerHit(1);
				
				SpecialPlatformManager.instance.OnSpOver();
				
				// This stops every coroutine on this component, including the reward watchers and
				// this one. The speed check and the normal watchers are then started again, as
				// SetPosStart starts them.
				StopAllCoroutines();
				
				StartCoroutine(CheckSpeed());
				StartCoroutine(WaitCheckPlatform());
				if (GameData.gameMode == GameDefine.GameModePK) {
					StartCoroutine(PKWaitCheckEnemyPlatform());
				}
				StartCoroutine(WaitCheckGameOver());
				break;
			}
			
			yield return 0;
		}
	}	
	
	/// <summary>
	/// Polls once per frame and stops after one hit; SetPosPlatform restarts it, so only one
	/// recycle runs at a time.
	/// </summary>
	IEnumerator WaitCheckPlatform()
	{
		bool flag = true;
		
		while (flag) {
			if (colSpawnCheck.isCollision) {
				colSpawnCheck.isCollision = false;
				StartCoroutine(SetPosPlatform());
				break;
			}
			
			yield return 0;
		}
	}

	/// <summary>
	/// PK version of WaitCheckPlatform, driving SetPKPosPlatform.
	/// </summary>
	IEnumerator PKWaitCheckEnemyPlatform()
	{
		bool flag = true;
		
		while (flag) {
			if (pk_colSpawnCheck.isCollision) {
				pk_colSpawnCheck.isCollision = false;
				StartCoroutine(SetPKPosPlatform());
				break;
			}
			
			yield return 0;
		}
	}

	/// <summary>
	/// Reward version, driving SetRewardPosPlatform.
	/// </summary>
	IEnumerator WaitCheckRewardPlatform()
	{
		bool flag = true;
		
		while (flag) {
			if (reward_colSpawnCheck.isCollision) {
				reward_colSpawnCheck.isCollision = false;
				StartCoroutine(SetRewardPosPlatform());
				break;
			}
			
			yield return 0;
		}
	}
	
	
	/// <summary>
	/// Advances the head trigger one length and moves the rearmost segment three lengths forward.
	/// Example: a segment at -20 goes to 352. It then refills the segment's items and advances the
	/// ring.
	/// </summary>
	IEnumerator SetPosPlatform()
	{
		Vector3 pos = Vector3.zero;
		pos.z = colSpawnCheck.headParent.transform.position.z;		
		pos.z += platform_length;
		colSpawnCheck.headParent.transform.position = pos;

		
		GameObject platform = platform_objs[first_platform_index];

		int platformID = platform.GetComponent<Platform> ().platformID;

		Vector3 target_pos = platform.transform.position;
		target_pos.z += amount_platform_spawn*platform_length;
		// Returning it before GetPlatform lets the pool hand an object back instead of
		// instantiating, possibly the very same segment.
		AddPlatform (platformID, platform);


		platformID = GetPlatID();

		platform_objs[first_platform_index] = GetPlatform(platformID);
		platform_objs[first_platform_index].transform.parent = null;
		platform_objs[first_platform_index].transform.position = target_pos;

		// Runs before the ring index advances because it uses first_platform_index as the item
		// slot.
		yield return StartCoroutine(SetPlatformPatternItem(first_platform_index,false));

		first_platform_index++;
		if (first_platform_index >= amount_platform_spawn) {
			first_platform_index = 0;
		}

		Debug.Log(" set pos platform!!!!!!!!!!!!!!!!");
		yield return 0;
		
		StartCoroutine(WaitCheckPlatform());
	}

	/// <summary>
	/// Same recycle on the PK track, with x and y held at 1000 and no item fill.
	/// </summary>
	IEnumerator SetPKPosPlatform()
	{
		Vector3 pos = Vector3.zero;
		pos.z = pk_colSpawnCheck.headParent.transform.position.z;		
		pos.z += platform_length;
		pk_colSpawnCheck.headParent.transform.position = new Vector3(1000, 1000, pos.z);
		
		GameObject pk_platform = pk_platform_objs[pk_first_platform_index];
		Vector3 target_pos = pk_platform.transform.position;
		target_pos.z += amount_platform_spawn*platform_length;

		int pk_platformID = pk_platform.GetComponent<Platform> ().platformID;
		AddPlatform (pk_platformID, pk_platform);
		
		pk_platformID = GetPlatID();
		pk_platform_objs[pk_first_platform_index] = GetPlatform(pk_platformID);
		pk_platform_objs[pk_first_platform_index].transform.parent = null;
		pk_platform_objs[pk_first_platform_index].transform.position = new Vector3(1000, 1000, target_pos.z);

		pk_first_platform_index++;
		if (pk_first_platform_index >= amount_platform_spawn) {
			pk_first_platform_index = 0;
		}
		
		yield return 0;
		StartCoroutine(PKWaitCheckEnemyPlatform());
	}

	
	/// <summary>
	/// Reward recycle: reuses the old segment's platformID, and advances the ring only while the
	/// special platform is active.
	/// </summary>
	IEnumerator SetRewardPosPlatform()
	{
		Vector3 pos = Vector3.zero;
		pos.z = reward_colSpawnCheck.headParent.transform.position.z;		
		pos.z += platform_length;
		reward_colSpawnCheck.headParent.transform.position = pos;
		

		GameObject platform = reward_platform_objs[first_reward_platform_index];
		int platformID = platform.GetComponent<Platform> ().platformID;

		Vector3 target_pos = platform.transform.position;
		target_pos.z += amount_platform_spawn*platform_length;
		AddPlatform (platformID, platform);

		Debug.Log ("firstindex"+first_reward_platform_index);
		reward_platform_objs[first_reward_platform_index] = GetPlatform (platformID);
		reward_platform_objs[first_reward_platform_index].transform.parent = null;
		reward_platform_objs [first_reward_platform_index].transform.position = target_pos;
		
		yield return StartCoroutine(SetPlatformPatternItem(first_reward_platform_index, true));
		if (SpecialPlatformManager.instance.isSpPlatform) {
			first_reward_platform_index++;
			if (first_reward_platform_index >= amount_platform_spawn) {
				first_reward_platform_index = 0;
			}
		}


		
		Debug.Log(" set pos platform!!!!!!!!!!!!!!!!");
		yield return 0;
		
		StartCoroutine(WaitCheckRewardPlatform());
	}
	/////////////////////////////////////////////////////////////
	/*** 	public       */
	/////////////////////////////////////////////////////////////
	public int GetPlatID() {
		// Always 0, so every segment comes from platform_Pref[0] and pool 0.
		return 0;
	}
	
	/// <summary>
	/// Takes the oldest pooled object and resets its rotation, or instantiates when the pool is
	/// empty. An out-of-range id instantiates prefab 0 outside any pool.
	/// </summary>
	public GameObject GetPlatform(int platformID) {
		GameObject g = null;
		
		if (platformID >= 0 && platformID < platformPools.Count) {
			Pool pool = platformPools[platformID];
			if (pool.pool.Count > 0) {
				g = pool.pool[0];
				g.transform.rotation = Quaternion.identity;
				pool.pool.RemoveAt(0);
			} else {
				g = (GameObject)Instantiate(platform_Pref[platformID], posStart, Quaternion.identity);
			}
		} else {
			g = (GameObject)Instantiate(platform_Pref[0], posStart, Quaternion.identity);
		}
		
		return g;
	}
	
	/// <summary>
	/// Parks the object under patternPoolObj at posStart and appends it to its pool; objects with
	/// out-of-range ids are destroyed.
	/// </summary>
	public void AddPlatform(int platformID, GameObject obj) {
		if (platformID >= 0 && platformID < platformPools.Count) {
			obj.transform.parent = patternPoolObj.transform;
			obj.transform.localPosition = posStart;
			platformPools[platformID].pool.Add(obj);
		} else {
			Destroy(obj);
		}
	}
	
	/// <summary>
	/// Same pool lookup as GetPlatform. The collider is re-enabled and the Item reset on every
	/// fetch because AddItem disables the collider.
	/// </summary>
	public GameObject GetItem(int itemID) {
		GameObject g;
		if (itemID >= 0 && itemID < itemPools.Count) {
			Pool pool = itemPools[itemID];
			if (pool.pool.Count > 0) {
				g = pool.pool[0];
				g.transform.rotation = Quaternion.identity;
				pool.pool.RemoveAt(0);
			} else {
				g = (GameObject)Instantiate(item_Pref[itemID], posStart, Quaternion.identity);
			}
		} else {
			g = (GameObject)Instantiate(item_Pref[0], posStart, Quaternion.identity);
		}
		g.GetComponent<Collider>().enabled = true;
		g.GetComponent<Item>().ResetData();
		
		return g;
	}
	
	public void AddItem(int itemID, GameObject obj) {
		if (itemID >= 0 && itemID < itemPools.Count) {
			obj.transform.parent = patternPoolObj.transform;
			obj.transform.localPosition = posStart;
			// Collider disabled so parked items cannot be hit.
			obj.GetComponent<Collider>().enabled = false;
			itemPools[itemID].pool.Add(obj);
		} else {
			Destroy(obj);
		}
	}
	
	/// <summary>
	/// Files the item under the ring slot after the rearmost, so it is pooled when that segment is
	/// next refilled. Example: first_platform_index 2 wraps to slot 0.
	/// </summary>
	public void AddItemToPlatform(GameObject item) {
		int i = this.first_platform_index+1;
		if (i >= amount_platform_spawn) {
			i = 0;
		}
		this.item_objs[i].left_item_objs.Add(item);
	}
	
	/// <summary>
	/// Returns the segment's previous items to their pools, then places new ones from the pattern
	/// at index. A lane entry is an item code; code-1 is the prefab index, so 0 or out-of-range
	/// means empty. Example: appear_rate 30 against a drawn rate of 45 skips the slot.
	/// </summary>
	IEnumerator SetPlatformPatternItem(int platform_index,bool isRewardPlatform = false)
	{
		// Picks the reward or normal pattern cursor.
		int index = isRewardPlatform?rewardPlatIndex:platIndex;
		bool poolEmpty = true;
		int tmp_mapIndex;
		int tmp_levelIndex;
		
		if (isRewardPlatform) {
			tmp_mapIndex = 3;
			tmp_levelIndex = this.rewardType -1;
		}else{
			// Map and level are re-read from the task config on every normal fill.
			mapIndex = ConfigData.instance.taskConfigs[GameData.GameTaskId].mapId-1;
			tmp_mapIndex = mapIndex;
			levelIndex = ConfigData.instance.taskConfigs[GameData.GameTaskId].levelId-1;
			tmp_levelIndex = levelIndex;
		}

		List<Item_Type> tmpList = isRewardPlatform?reward_objs:item_objs;

		int i;
		for (i = 0; i < tmpList[ platform_index ].left_item_objs.Count; i++) {
			GameObject item = tmpList[ platform_index ].left_item_objs[i];
			if (item != null) {        
				// Item coroutines are stopped before the item goes back to its pool.
				item.GetComponent<Item>().StopAllCoroutines();
				int itemID = item.GetComponent<Item>().itemID;
				AddItem(itemID, item);
			}
		}
		tmpList[ platform_index ].left_item_objs.Clear();
		
		for (i = 0; i < tmpList[ platform_index ].subleft_item_objs.Count; i++) {
			GameObject item = tmpList[ platform_index ].subleft_item_objs[i];
			if (item != null) {        
				item.GetComponent<Item>().StopAllCoroutines();
				int itemID = item.GetComponent<Item>().itemID;
				AddItem(itemID, item);
			}
		}
		tmpList[ platform_index ].subleft_item_objs.Clear();
		
		for (i = 0; i < tmpList[ platform_index ].subright_item_objs.Count; i++) {
			GameObject item = tmpList[ platform_index ].subright_item_objs[i];
			if (item != null) {        
				item.GetComponent<Item>().StopAllCoroutines();
				int itemID = item.GetComponent<Item>().itemID;
				AddItem(itemID, item);
			}
		}
		tmpList[ platform_index ].subright_item_objs.Clear();
		
		for (i = 0; i < tmpList[ platform_index ].right_item_objs.Count; i++) {
			GameObject item = tmpList[ platform_index ].right_item_objs[i];
			if (item != null) {        
				item.GetComponent<Item>().StopAllCoroutines();
				int itemID = item.GetComponent<Item>().itemID;
				AddItem(itemID, item);
			}
		}
		tmpList[ platform_index ].right_item_objs.Clear();
		
		for (i = 0; i < maps[ tmp_mapIndex ].levels[ tmp_levelIndex ].platforms[ index ].leftItems.Length; i++) {
			int item_index = (maps[ tmp_mapIndex ].levels [ tmp_levelIndex ].platforms [ index ].leftItems [ i ] - 1);
			if (item_index >= 0 && item_index < item_Pref.Count) {
				int rate = MyRandom.Range(0,100);
				if (item_Pref[ item_index ].GetComponent<Item>().appear_rate > rate) {
					// Checked before GetItem, so a frame is yielded only when a new instance had
					// to be made.
					poolEmpty = (itemPools [ item_index ].pool.Count==0)?true:false;
					GameObject item = GetItem(item_index);
					item.transform.parent = isRewardPlatform ? reward_platform_objs[ platform_index ].transform:platform_objs[ platform_index ].transform;
					item.transform.localPosition = new Vector3(defaultPosItem_Left[i].x, defaultPosItem_Left[i].y, defaultPosItem_Left[i].z);
					tmpList[platform_index].left_item_objs.Add(item);	

					if (poolEmpty) {
						yield return 0;
					}
				}
			}
		}
		
		for (i = 0; i < maps[ tmp_mapIndex ].levels[ tmp_levelIndex ].platforms[ index ].subleftItems.Length; i++) {
			int item_index = (maps[ tmp_mapIndex ].levels [ tmp_levelIndex ].platforms [ index ].subleftItems [ i ] - 1);
			if (item_index >= 0 && item_index < item_Pref.Count) {
				int rate = MyRandom.Range(0,100);
				if (item_Pref[ item_index ].GetComponent<Item>().appear_rate > rate) {
					poolEmpty = (itemPools [ item_index ].pool.Count==0)?true:false;

					GameObject item = GetItem(item_index);
					item.transform.parent = isRewardPlatform ? reward_platform_objs[ platform_index ].transform:platform_objs[ platform_index ].transform;
					item.transform.localPosition = new Vector3(defaultPosItem_SubLeft[i].x, defaultPosItem_SubLeft[i].y, defaultPosItem_SubLeft[i].z);
					tmpList[platform_index].left_item_objs.Add(item);

					if (poolEmpty) {
						yield return 0;
					}
				}
			}
		}
		for (i = 0; i < maps[ tmp_mapIndex ].levels[ tmp_levelIndex ].platforms[ index ].subrightItems.Length; i++) {
			int item_index = (maps[ tmp_mapIndex ].levels [ tmp_levelIndex ].platforms [ index ].subrightItems [ i ] - 1);
			if (item_index >= 0 && item_index < item_Pref.Count) {
				int rate = MyRandom.Range(0,100);
				if (item_Pref[ item_index ].GetComponent<Item>().appear_rate > rate) {
					poolEmpty = (itemPools [ item_index ].pool.Count==0)?true:false;
					
					GameObject item = GetItem(item_index);
					item.transform.parent = isRewardPlatform ? reward_platform_objs[ platform_index ].transform:platform_objs[ platform_index ].transform;
					item.transform.localPosition = new Vector3(defaultPosItem_SubRight[i].x, defaultPosItem_SubRight[i].y, defaultPosItem_SubRight[i].z);
					tmpList[platform_index].left_item_objs.Add(item);
					
					if (poolEmpty) {
						yield return 0;
					}
				}
			}
		}
		for (i = 0; i < maps[ tmp_mapIndex ].levels[ tmp_levelIndex ].platforms[ index ].rightItems.Length; i++) {
			int item_index = (maps[ tmp_mapIndex ].levels [ tmp_levelIndex ].platforms [ index ].rightItems [ i ] - 1);
			if (item_index >= 0 && item_index < item_Pref.Count) {
				int rate = MyRandom.Range(0,100);
				if (item_Pref[ item_index ].GetComponent<Item>().appear_rate > rate) {
					poolEmpty = (itemPools [ item_index ].pool.Count==0)?true:false;
					GameObject item = GetItem(item_index);
					item.transform.parent = isRewardPlatform ? reward_platform_objs[ platform_index ].transform:platform_objs[ platform_index ].transform;
					item.transform.localPosition = new Vector3(defaultPosItem_Right[i].x, defaultPosItem_Right[i].y, defaultPosItem_Right[i].z);
					tmpList[platform_index].left_item_objs.Add(item);					

					if (poolEmpty) {
						yield return 0;
					}
				}
			}
		}
		
		if (isRewardPlatform) {
			// The reward pattern wraps to the first platform after the last.
			rewardPlatIndex++;

			if (rewardPlatIndex >= maps[ tmp_mapIndex ].levels[ tmp_levelIndex ].platforms.Count) {
				rewardPlatIndex = 0;
			}

		}else {
			
			// Endless-style modes draw a random pattern from the current distance band instead of
			// stepping.
			if (gameMode == GameDefine.GameModeWuxian || gameMode==GameDefine.GameModeHouzidao) {
                platIndex = GetModeWuxianPlatIndex();
			}else {
				platIndex++;
			}
			
			// Near the end, this mode jumps back. Example: with 20 patterns, reaching 18 resets to
			// 14.
			if (gameMode == GameDefine.GameModeKapai && platIndex >= maps [tmp_mapIndex].levels [tmp_levelIndex].platforms.Count - 2) {
				platIndex = maps [tmp_mapIndex].levels [tmp_levelIndex].platforms.Count - 6;
			}
			// Other modes stay on the last pattern once they run past the end.
			if (platIndex >= maps [tmp_mapIndex].levels [tmp_levelIndex].platforms.Count) {
				platIndex = maps [tmp_mapIndex].levels [tmp_levelIndex].platforms.Count - 1;
			}
		}



	}
	
	
	/// <summary>
	/// Runs until StopAllCoroutines. Each frame it shows each live segment's child effect when
	/// speed is above 25 and hides it otherwise.
	/// </summary>
	public IEnumerator CheckSpeed()
	{
		bool flag = true;
		
		while (flag) {
			for (int i=0;i<platform_objs.Count;i++) {
				GameObject speedEff = platform_objs[i].transform.FindChild("Tx_suduxian").gameObject;
				if (GameAttribute.gameAttribute.speed > 25) {
					speedEff.SetActive(true);
				}else {
					speedEff.SetActive(false);
				}
			}
			

			yield return 0;
		}
	}

    /// <summary>
    /// Maps distance to a band and draws from that band's indices. Example: thresholds [0, 500,
    /// 1500], 2 per band and distance 800 give band 1, so indices 2 and 3. Below every threshold,
    /// band 0's indices 0 and 1 are used.
    /// </summary>
    private int GetModeWuxianPlatIndex() {
        int from = 0;
        int to = 0;
        int step = 0;
        for (int i = modeWuxianPatternDistance.Count - 1; i >= 0; --i) {
            if(GameAttribute.gameAttribute.distance >= modeWuxianPatternDistance[i]) {
                from = i;
                to = i + 1;
                step = i;
                break;
            }
        }
        if (to == 0) {
            to = 1;
        }
        // A band change discards any undrawn indices of the old band.
        if (lastDisIndex != step) {
            lastDisIndex = step;
            modeWuxianMyRandomList = new RandomItem<int>(false);
        }

        if (modeWuxianMyRandomList.IsEmpty()) {
            for (int i = from * modeWuxianPatternCountEach; i < to * modeWuxianPatternCountEach; ++i) {
                modeWuxianMyRandomList.AddItem(i);
            }
        }

        int index = modeWuxianMyRandomList.GetItem();
		
		return index;
	}
	



	/// <summary>
	/// For each goal card, builds a row of four lanes with the goal in a random lane and other card
	/// ids, possibly repeated, in the rest. Row i is 90 + 30i ahead of the player; for example, row
	/// 2 sits 150 ahead. Card ids are used directly as item prefab indices.
	/// </summary>
	public void OnCardTriggerEnter ()
	{
		float startDistance = 90; 
		float yDis = 30;

		for (int i = 0; i < GameData.GoalCardItemIDs.Count; ++i) {
			int carItemID = GameData.GoalCardItemIDs[i];
			List<int> tempList = new List<int> (4);
            for (int j = 0; j < 4; j++) {
                tempList.Add(-1);
            }
			
			int temp = MyRandom.Range (0, 4);
			tempList [temp] = carItemID;
			
			// Every card id except the goal's, so only the random lane holds the goal.
			List<int> tempList2 = new List<int> (GameData.CardItemIDs.Count - 1);
			for (int n = 0; n < GameData.CardItemIDs.Count; n++) {
				if (carItemID != GameData.CardItemIDs [n]) {
					tempList2.Add (GameData.CardItemIDs [n]);
				}
			}

			for(int k=0;k<tempList.Count;k++) {
				if (tempList[k] == -1) {
					temp = MyRandom.Range (0, tempList2.Count);
					tempList [k] = (tempList2 [temp]);
				}
			}

			GameObject item;
			
			item = GetItem (tempList [0]);
			item.transform.parent = ExtraItemManager.instance.transform;
			item.transform.position = new Vector3 (leftItemPosStart.x, leftItemPosStart.y, Controller.instace.transform.position.z + startDistance + i*yDis);
			ExtraItemManager.instance.AddItem (item);

			item = GetItem (tempList [1]);
			item.transform.parent = ExtraItemManager.instance.transform;
			item.transform.position = new Vector3 (subleftItemPosStart.x, subleftItemPosStart.y, Controller.instace.transform.position.z + startDistance + i*yDis);
			ExtraItemManager.instance.AddItem (item);

			item = GetItem (tempList [2]);
			item.transform.parent = ExtraItemManager.instance.transform;
			item.transform.position = new Vector3 (subrightItemPosStart.x, subrightItemPosStart.y, Controller.instace.transform.position.z + startDistance + i*yDis);
			ExtraItemManager.instance.AddItem(item);

			item = GetItem (tempList [3]);
			item.transform.parent = ExtraItemManager.instance.transform;
			item.transform.position = new Vector3 (rightItemPosStart.x, rightItemPosStart.y, Controller.instace.transform.position.z + startDistance + i*yDis);
			ExtraItemManager.instance.AddItem (item);
		}
	}

	/// <summary>
	/// Resets the normal and PK rings and pattern cursors, stops every coroutine, hides the speed
	/// effects and reruns SetPosStart on the existing segment objects.
	/// </summary>
	public void RestartGame ()
	{
		first_platform_index = 0;
		pk_first_platform_index = 0;

		platIndex = 0;
		rewardPlatIndex = 0;
		lastDisIndex = 0;
		modeWuxianMyRandomList = new RandomItem<int>(false);
		GameData.SpeedMax = maps [mapIndex].levels [levelIndex].speed;
		StopAllCoroutines ();

		for (int i=0;i<platform_objs.Count;i++) {
			GameObject speedEff = platform_objs[i].transform.FindChild("Tx_suduxian").gameObject;
			speedEff.SetActive(false);
		}
		StartCoroutine(SetPosStart());

	}
	
	/////////////////////////////////////////////////////////////
	/*** 	other       */
	/////////////////////////////////////////////////////////////
	[System.Serializable]
	public class PlatformItem {
		/// <summary>
		/// Per-lane item codes, one per slot; a code minus 1 is an item_Pref index.
		/// </summary>
		public int[] leftItems;
		public int[] subleftItems;
		public int[] subrightItems;
		public int[] rightItems;
		
		public PlatformItem() {
			leftItems = new int[PatternSystem.itemCount_each_platform];
			subleftItems = new int[PatternSystem.itemCount_each_platform];
			subrightItems = new int[PatternSystem.itemCount_each_platform];
			rightItems = new int[PatternSystem.itemCount_each_platform];
		}
	}
	
	[System.Serializable]
	public class LevelItem {
		/// <summary>
		/// mode is compared with GameDefine mode constants; speed is copied to GameData.SpeedMax.
		/// </summary>
		public int mode;
		public int speed;
		public List<PlatformItem> platforms = new List<PlatformItem>();

		public int rewardType;
		public int rewardTime;
	
		public LevelItem() {
			mode = 0;
			speed = 0;
			// A new level starts with one empty pattern, so its platforms list is never empty.
			platforms.Add(new PlatformItem());
		}
	}
	
	[System.Serializable]
	public class MapItem {
		public List<LevelItem> levels = new List<LevelItem>();
		
		public MapItem() {
			levels.Add(new LevelItem());
		}
	}
	
	[System.Serializable]
	public class Pool {
		/// <summary>
		/// Used first-in first-out: objects are taken from index 0 and returned to the end.
		/// </summary>
		public List<GameObject> pool = new List<GameObject>();
	}

	[System.Serializable]
	public class Item_Type {
		/// <summary>
		/// Items currently parented to one segment, grouped by lane, kept so they can be returned
		/// to pools on refill.
		/// </summary>
		public List<GameObject> left_item_objs = new List<GameObject>();
		public List<GameObject> subleft_item_objs = new List<GameObject>();
		public List<GameObject> subright_item_objs = new List<GameObject>();
		public List<GameObject> right_item_objs = new List<GameObject>();
	}
}
