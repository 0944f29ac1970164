/*
 * Runs the player's automatic fire, player missiles, the plane spawn and a config-driven boss, and
 * pools all of their objects. GetObj hands out a pooled or newly instantiated object per
 * AIObjTypeEnum and resets its collider and Item data. AddObj parks the object at posStart and
 * puts it back in its pool. StartBossAI moves the boss every frame and later plays the configured
 * attack patterns through OnBossFire, aimed at three of the four lanes. OnGameOver stops every
 * coroutine on this component and returns the boss. Other scripts reach it through the static
 * instance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using BriroFen;

public class ZhancheAILogic : MonoBehaviour {

	/// <summary>
	/// Set in Awake; each new Awake replaces it, and it is null until the first Awake runs.
	/// </summary>
	public static ZhancheAILogic instance;
	
	//子弹
	public GameObject playerBulletPref;
	//跟踪导弹
	public GameObject playerMissilePref;
	//战机
	public GameObject planePref;
	//瞄准器
	public GameObject planeAimPref;
	//战机发射的导弹
	public GameObject planeMissilePref;

	//Boss机体预制体
	public GameObject bossPref;
	//敌方BOSS发射的子弹
	public GameObject bossBulletPref;
	/// <summary>
	/// The two laser prefabs need a ParticleSystem in a child, since OnBossFire plays it and AddObj
	/// stops it.
	/// </summary>
	public GameObject bossFlashingBulletPref;
	public GameObject bossRedLaserPref;
	public GameObject bossLaserPref;
	
	/// <summary>
	/// The active boss. StartBossAI sets it, DoBossMoveAI moves it each frame, OnBossFire spawns
	/// shots at its z, and OnGameOver returns it to bossPool.
	/// </summary>
	private GameObject bossObj;
	/// <summary>
	/// True while the boss x is at least 0.4. OnBossFire then shifts its three target lanes one
	/// step to the right.
	/// </summary>
	private bool bossIsRight = false;
	private GameObject aim;
	private GameObject plane;

	/// <summary>
	/// Seconds DoPlayerAI waits after each shot. The wait only happens after a shot fired in play
	/// state.
	/// </summary>
	public float playerBulletIntervalTime = 1;

	/// <summary>
	/// Each pool holds objects parked at posStart. NonSerialized keeps Unity from saving them, so
	/// every run starts empty. GetObj takes index 0 and AddObj appends, so the oldest returned
	/// object is reused first.
	/// </summary>
	[System.NonSerialized]
	public List<GameObject> playerBulletPool = new List<GameObject>();
	[System.NonSerialized]
	public List<GameObject> playerMissilePool = new List<GameObject>();
	[System.NonSerialized]
	public List<GameObject> planePool = new List<GameObject>();
	[System.NonSerialized]
	public List<GameObject> planeAimPool = new List<GameObject>();
	[System.NonSerialized]
	public List<GameObject> planeMissilePool = new List<GameObject>();
	[System.NonSerialized]
	public List<GameObject> bossPool = new List<GameObject>();
	[System.NonSerialized]
	public List<GameObject> bossBulletPool = new List<GameObject>();
	[System.NonSerialized]
	public List<GameObject> bossFlashingBulletPool = new List<GameObject>();
	[System.NonSerialized]
	public List<GameObject> bossRedLaserPool = new List<GameObject>();
	[System.NonSerialized]
	public List<GameObject> bossLaserPool = new List<GameObject>();

	void Awake() {
		ZhancheAILogic.instance = this;
	}

	/// <summary>
	/// Far point where AddObj parks returned objects. They stay active and parented rather than
	/// being deactivated.
	/// </summary>
	private static Vector3 posStart = new Vector3(-1000, -1000, -1000);

	/// <summary>
	/// Each value except Null selects one pool and one prefab in GetObj, and one pool in AddObj.
	/// </summary>
	public enum AIObjTypeEnum {
		Null = 0,
		AIPlayerBullet = 1,
		AIPlayerMissile = 2,
		AIPlane = 3,
		AIPlaneAim = 4,
		AIPlaneMissile = 5,
		AIBoss = 6,
		AIBossBullet = 7,
		AIBossFlashingBullet = 8,
		AIBossRedLaser = 9,
		AIBossLaser = 10,
	}

	/// <summary>
	/// Stopping by name before starting means a repeat call restarts the loop, including its
	/// 5-second delay, instead of running two loops. The string form is needed for
	/// StopCoroutine(string) to find it.
	/// </summary>
	public void StartPlayerAI()
	{
		StopCoroutine( "DoPlayerAI" );
		StartCoroutine( "DoPlayerAI" );
	}

	/// <summary>
	/// After 5 seconds and one fire sound, it loops until the game is over. In play state it fires
	/// one bullet in the player's lane and waits playerBulletIntervalTime; in any other state it
	/// waits one frame and checks again. If the position matches none of the four lanes, posX stays
	/// 0.
	/// </summary>
	IEnumerator DoPlayerAI()
	{
		yield return new WaitForSeconds(5);
		SoundManager.instance.PlayFireBulletSound();
		while (!GameAttribute.gameAttribute.isOver)
		{
			if (GameAttribute.gameAttribute.gameState == GameState.GAMESTATE_GAME_PLAY)
			{
				GameObject bullet = GetObj(AIObjTypeEnum.AIPlayerBullet);
				float posX = 0;
				if (Controller.instace.positionStand == Controller.Position.Left)
				{
					posX = GameDefine.LeftPosX;
				}
				else if (Controller.instace.positionStand == Controller.Position.SubLeft)
				{
					posX = GameDefine.SubleftPosX;
				}
				else if (Controller.instace.positionStand == Controller.Position.SubRight)
				{
					posX = GameDefine.SubrightPosX;
				}
				else if (Controller.instace.positionStand == Controller.Position.Right)
				{
					posX = GameDefine.RightPosX;
				}

				// The bullet spawns at the player's current z and flies 50 units ahead in the same
				// lane at height 0.5.
				bullet.transform.position = new Vector3(posX, 0.5f, Controller.instace.transform.position.z);
				bullet.transform.parent = this.transform;

				Vector3 tarPos = new Vector3(posX, 0.5f, Controller.instace.transform.position.z + 50);
				bullet.GetComponent<BulletItem>().StartBulletFly(tarPos, 1, 1);

				yield return new WaitForSeconds(playerBulletIntervalTime);
			}
			else
			{
				// Waiting a single frame keeps a paused game from blocking the coroutine while it
				// polls the state.
				yield return 0;
			}
		}
	}

	/// <summary>
	/// Instantiates a new missile on every call rather than taking one from playerMissilePool. It
	/// flies 100 units ahead in the player's current lane.
	/// </summary>
	public void StartPlayerMissile()
	{
		GameObject missile = Instantiate(playerMissilePref, Vector3.zero, Quaternion.identity) as GameObject;
		float posX = 0;
		if (Controller.instace.positionStand == Controller.Position.Left)
		{
			posX = GameDefine.LeftPosX;
		}
		else if (Controller.instace.positionStand == Controller.Position.SubLeft)
		{
			posX = GameDefine.SubleftPosX;
		}
		else if (Controller.instace.positionStand == Controller.Position.SubRight)
		{
			posX = GameDefine.SubrightPosX;
		}
		else if (Controller.instace.positionStand == Controller.Position.Right)
		{
			posX = GameDefine.RightPosX;
		}
		missile.transform.position = new Vector3(posX, 0.5f, Controller.instace.transform.position.z);
		missile.transform.parent = this.transform;
		Vector3 tarPos = new Vector3(posX, 0.5f, Controller.instace.transform.position.z + 100);
		missile.GetComponent<BulletItem>().StartBulletFly(tarPos, 1, 1);
	}

	public void Missile(Transform target, float offsetX)
	{
		int midPos = LayerMask.NameToLayer("Default");

		// Taken from the pool, so it may still sit at posStart until it is repositioned below.
		GameObject missile = GetObj (AIObjTypeEnum.AIPlayerMissile);

		missile.transform.parent = this.transform;
		// Keeps only the player's x and z, so the height is 0. For example, a player at (1.5, 2,
		// 40) gives (1.5, 0, 40).
		missile.transform.position = (Controller.instace.transform.position.x * Vector3.right + Controller.instace.transform.position.z * Vector3.forward);

		missile.GetComponent<BulletItem>().StartGhasingTarget(target, offsetX);
	}
 	

	/// <summary>
	/// Only runs in the two Zhanche modes. DoPlaneAI runs on the PlaneItem, so StopAllCoroutines in
	/// OnGameOver does not stop it.
	/// </summary>
	public void StartPlaneAI()
	{
		if (GameData.gameMode != GameDefine.GameModeZhanche 
			&& GameData.gameMode != GameDefine.GameModeZhancheBoss) {
			return;
		}
		GameObject plane = GetObj (AIObjTypeEnum.AIPlane);
		plane.GetComponent<PlaneItem>().StartCoroutine("DoPlaneAI");
	}

	//bossAIId从1开始
	public void StartBossAI(int bossAIId)
	{
		// bossAIId counts from 1, so id 1 reads bossAIConfigs[0]. The boss starts at x 0, 30 units
		// ahead of the player, with bossIsRight cleared. Movement starts now, and firing starts
		// after DelayToInvokeDo's delay of 2.
		bossObj = GetObj ( AIObjTypeEnum.AIBoss);
		bossObj.transform.position = new Vector3(0, 0, Controller.instace.transform.position.z + 30);
		bossObj.transform.parent = transform;
		bossIsRight = false;
		StartCoroutine(DoBossMoveAI());
		StartCoroutine(GameUtility.DelayToInvokeDo(()=>{
			StartCoroutine(DoBossFireAI(bossAIId));
		}, 2));
	}

	/// <summary>
	/// Runs until stopped, idling while not in play state. Each frame it relocks z to the player's
	/// z + 30 and y to 0. It moves x at 2 units per second, turning back at 1 and -1. For example,
	/// at x 1.0 heading right it flips and the next frame gives 1 - 2·deltaTime.
	/// </summary>
	IEnumerator DoBossMoveAI()
	{
		bool isToRight = true;
		while(true) {
			while(GameAttribute.gameAttribute.gameState != GameState.GAMESTATE_GAME_PLAY) {
				yield return 0;
			}
			if(isToRight) {
				if(bossObj.transform.position.x >= 1) {
					isToRight = false;
				}
			}
			// This is a separate check, not an else, so a flip made just above is seen in the same
			// frame.
			if(!isToRight) {
				if(bossObj.transform.position.x <= -1) {
					isToRight = true;
				}
			}
			if(isToRight) {
				bossObj.transform.position = new Vector3(bossObj.transform.position.x, 0, Controller.instace.transform.position.z + 30) + Vector3.right * Time.deltaTime * 2;
			}
			else {
				bossObj.transform.position = new Vector3(bossObj.transform.position.x, 0, Controller.instace.transform.position.z + 30) + Vector3.left * Time.deltaTime * 2;
			}
			// With x swinging between about -1 and 1, bossIsRight holds on roughly the right 30%
			// of the sweep, from 0.4 to 1.
			if(bossObj.transform.position.x >= 0.4) {
				bossIsRight = true;
			}
			else {
				bossIsRight = false;
			}
			yield return 0;
		}
	}

	/// <summary>
	/// Stage 1 runs once and stage 2 repeats forever. Within a stage, every aiType listed in one
	/// entry fires in the same frame, then the loop waits 2 seconds before the next entry. The
	/// config is looked up again on each access using bossAIId - 1.
	/// </summary>
	IEnumerator  DoBossFireAI(int bossAIId)
	{
		//第一阶段
		for(int i = 0; i < ConfigData.instance.bossAIConfigs[bossAIId-1].aiStage1.Count; ++i) {
			for(int j = 0; j < ConfigData.instance.bossAIConfigs[bossAIId-1].aiStage1[i].ai.Count; ++j) {
				OnBossFire(ConfigData.instance.bossAIConfigs[bossAIId-1].aiStage1[i].ai[j]);
			}
			yield return new WaitForSeconds(2);
		}
		while(true) {
			//第二阶段
			for(int i = 0; i < ConfigData.instance.bossAIConfigs[bossAIId-1].aiStage2.Count; ++i) {
				for(int j = 0; j < ConfigData.instance.bossAIConfigs[bossAIId-1].aiStage2[i].ai.Count; ++j) {
					OnBossFire(ConfigData.instance.bossAIConfigs[bossAIId-1].aiStage2[i].ai[j]);
				}
				yield return new WaitForSeconds(2);
			}
		}
	}

	/// <summary>
	/// Lanes depend on bossIsRight: on the right, SubLeft, SubRight and Right; otherwise Left,
	/// SubLeft and SubRight. Types 1–3 fire a column of 1, 3 or 6 bullets in one random lane. Type
	/// 4 fires columns of 3 in every lane but one, and type 5 fires columns of 2 in all three
	/// lanes. Types 6–7 do the same with flashing bullets. Types 8–9 fire a red laser plus a laser
	/// in one lane, or in all lanes but one. Any other value fires nothing.
	/// </summary>
	void OnBossFire(int aiType)
	{
		float[] position = new float[3];
		if(bossIsRight) {
			position[0] = GameDefine.SubleftPosX;
			position[1] = GameDefine.SubrightPosX;
			position[2] = GameDefine.RightPosX;
		}
		else {
			position[0] = GameDefine.LeftPosX;
			position[1] = GameDefine.SubleftPosX;
			position[2] = GameDefine.SubrightPosX;
		}
		
		switch(aiType) {
		case 1: {
			int tarPosIndex = MyRandom.Range(0, position.Length);
			GameObject bullet = GetObj (AIObjTypeEnum.AIBossBullet);
			bullet.transform.position = new Vector3(position[tarPosIndex], 0.5f, bossObj.transform.position.z);
			bullet.transform.parent = this.transform;
			// Every shot flies toward a point 50 units behind the player in its lane.
			Vector3 tarPos = new Vector3(position[tarPosIndex], 0.5f, Controller.instace.transform.position.z - 50);
			bullet.GetComponent<BulletItem>().StartBulletFly(tarPos, 1, 1);
		}
			break;
		case 2: {
			int tarPosIndex = MyRandom.Range(0, position.Length);
			float interval = 2;
			for(int i = 0; i < 3; ++i) {
				GameObject bullet = GetObj (AIObjTypeEnum.AIBossBullet);
				// Bullet i spawns 2·i units further from the player than the boss. With the boss
				// at z 130, the three bullets start at 130, 132 and 134.
				bullet.transform.position = new Vector3(position[tarPosIndex], 0.5f, bossObj.transform.position.z + interval * i);
				bullet.transform.parent = this.transform;
				Vector3 tarPos = new Vector3(position[tarPosIndex], 0.5f, Controller.instace.transform.position.z - 50);
				bullet.GetComponent<BulletItem>().StartBulletFly(tarPos, 1, 1);
			}
		}
			break;
		case 3: {
			int tarPosIndex = MyRandom.Range(0, position.Length);
			float interval = 2;
			for(int i = 0; i < 6; ++i) {
				GameObject bullet = GetObj (AIObjTypeEnum.AIBossBullet);
				bullet.transform.position = new Vector3(position[tarPosIndex], 0.5f, bossObj.transform.position.z + interval * i);
				bullet.transform.parent = this.transform;
				Vector3 tarPos = new Vector3(position[tarPosIndex], 0.5f, Controller.instace.transform.position.z - 50);
				bullet.GetComponent<BulletItem>().StartBulletFly(tarPos, 1, 1);
			}
		}
			break;
		case 4: {
			int tarPosIndex = MyRandom.Range(0, position.Length);
			float interval = 2;
			for(int k = 0; k < 3; ++k) {
				// Skipping one random lane leaves a gap. For example, tarPosIndex 1 fires lanes 0
				// and 2, three bullets each, six in all.
				if(k != tarPosIndex) {
					for(int i = 0; i < 3; ++i) {
						GameObject bullet = GetObj (AIObjTypeEnum.AIBossBullet);
						bullet.transform.position = new Vector3(position[k], 0.5f, bossObj.transform.position.z + interval * i);
						bullet.transform.parent = this.transform;
						Vector3 tarPos = new Vector3(position[k], 0.5f, Controller.instace.transform.position.z - 50);
						bullet.GetComponent<BulletItem>().StartBulletFly(tarPos, 1, 1);
					}
				}
			}
		}
			break;
		case 5: {
			float interval = 2;
			for(int k = 0; k < 3; ++k) {
				for(int i = 0; i < 2; ++i) {
					GameObject bullet = GetObj (AIObjTypeEnum.AIBossBullet);
					bullet.transform.position = new Vector3(position[k], 0.5f, bossObj.transform.position.z + interval * i);
					bullet.transform.parent = this.transform;
					Vector3 tarPos = new Vector3(position[k], 0.5f, Controller.instace.transform.position.z - 50);
					bullet.GetComponent<BulletItem>().StartBulletFly(tarPos, 1, 1);
				}
			}
		}
			break;
		case 6: {
			int tarPosIndex = MyRandom.Range(0, position.Length);
			GameObject bullet = GetObj (AIObjTypeEnum.AIBossFlashingBullet);
			bullet.transform.position = new Vector3(position[tarPosIndex], 0.5f, bossObj.transform.position.z);
			bullet.transform.parent = this.transform;
			Vector3 tarPos = new Vector3(position[tarPosIndex], 0.5f, Controller.instace.transform.position.z - 50);
			bullet.GetComponent<BulletItem>().StartBulletFly(tarPos, 1, 1);
		}
			break;
		case 7: {
			int tarPosIndex = MyRandom.Range(0, position.Length);
			float interval = 2;
			for(int k = 0; k < 3; ++k) {
				if(k != tarPosIndex) {
					for(int i = 0; i < 2; ++i) {
						GameObject bullet = GetObj (AIObjTypeEnum.AIBossFlashingBullet);
						bullet.transform.position = new Vector3(position[k], 0.5f, bossObj.transform.position.z + interval * i);
						bullet.transform.parent = this.transform;
						Vector3 tarPos = new Vector3(position[k], 0.5f, Controller.instace.transform.position.z - 50);
						bullet.GetComponent<BulletItem>().StartBulletFly(tarPos, 1, 1);
					}
				}
			}
		}
			break;
		case 8: {
			int tarPosIndex = MyRandom.Range(0, position.Length);
			// One target is shared, so both lasers travel together in the same lane.
			Vector3 tarPos = new Vector3(position[tarPosIndex], 0.5f, Controller.instace.transform.position.z - 50);
			GameObject laser1 = GetObj (AIObjTypeEnum.AIBossRedLaser);
			laser1.transform.position = new Vector3(position[tarPosIndex], 0.5f, bossObj.transform.position.z);
			laser1.transform.parent = this.transform;
			// AddObj stops this particle effect when the laser is returned, so a reused laser must
			// start it again.
			laser1.GetComponentInChildren<ParticleSystem>().Play();
			laser1.GetComponent<BulletItem>().StartBulletFly(tarPos, 1, 1);
			GameObject laser2 = GetObj (AIObjTypeEnum.AIBossLaser);
			laser2.transform.position = new Vector3(position[tarPosIndex], 0.5f, bossObj.transform.position.z);
			laser2.transform.parent = this.transform;
			laser2.GetComponentInChildren<ParticleSystem>().Play();
			laser2.GetComponent<BulletItem>().StartBulletFly(tarPos, 1, 1);
			break;
		}
		case 9: {
			int tarPosIndex = MyRandom.Range(0, position.Length);
			for(int i = 0; i < 3; ++i) {
				if(i != tarPosIndex) {
					Vector3 tarPos = new Vector3(position[i], 0.5f, Controller.instace.transform.position.z - 50);
					GameObject laser1 = GetObj (AIObjTypeEnum.AIBossRedLaser);
					laser1.transform.position = new Vector3(position[i], 0.5f, bossObj.transform.position.z);
					laser1.transform.parent = this.transform;
					laser1.GetComponentInChildren<ParticleSystem>().Play();
					laser1.GetComponent<BulletItem>().StartBulletFly(tarPos, 1, 1);
					GameObject laser2 = GetObj (AIObjTypeEnum.AIBossLaser);
					laser2.transform.position = new Vector3(position[i], 0.5f, bossObj.transform.position.z);
					laser2.transform.parent = this.transform;
					laser2.GetComponentInChildren<ParticleSystem>().Play();
					laser2.GetComponent<BulletItem>().StartBulletFly(tarPos, 1, 1);
				}
			}
			break;
		}
		default:
			break;
		}
	}

	public void OnGameOver()
	{
		// This stops DoPlayerAI, the boss move and fire coroutines and the delayed fire start,
		// since all were started on this component.
		StopAllCoroutines ();
		// AddObj ignores null, so this works even when no boss was spawned.
		AddObj (AIObjTypeEnum.AIBoss, bossObj);
	}

	/// <summary>
	/// Picks the pool and prefab for aiType. It reuses the oldest pooled object or instantiates a
	/// new one at the origin with no parent. It then re-enables any Collider and calls
	/// Item.ResetData, so state from an earlier use does not carry over. Callers must set position
	/// and parent, because a reused object is still at posStart.
	/// </summary>
	public GameObject GetObj(AIObjTypeEnum aiType)
	{
		List<GameObject> pool = null;
		GameObject perfObj = null;
		switch (aiType) {
		case AIObjTypeEnum.AIPlayerBullet:
			pool = playerBulletPool;
			perfObj = playerBulletPref;
			break;
		case AIObjTypeEnum.AIPlayerMissile:
			pool = playerMissilePool;
			perfObj = playerMissilePref;
			break;
		case AIObjTypeEnum.AIPlane:
			pool = planePool;
			perfObj = planePref;
			break;
		case AIObjTypeEnum.AIPlaneAim:
			pool = planeAimPool;
			perfObj = planeAimPref;
			break;
		case AIObjTypeEnum.AIPlaneMissile:
			pool = planeMissilePool;
			perfObj = planeMissilePref;
			break;
		case AIObjTypeEnum.AIBoss:
			pool = bossPool;
			perfObj = bossPref;
			break;
		case AIObjTypeEnum.AIBossBullet:
			pool = bossBulletPool;
			perfObj = bossBulletPref;
			break;
		case AIObjTypeEnum.AIBossFlashingBullet:
			pool = bossFlashingBulletPool;
			perfObj = bossFlashingBulletPref;
			break;
		case AIObjTypeEnum.AIBossRedLaser:
			pool = bossRedLaserPool;
			perfObj = bossRedLaserPref;
			break;
		case AIObjTypeEnum.AIBossLaser:
			pool = bossLaserPool;
			perfObj = bossLaserPref;
			break;
		default:
			break;
		}
		GameObject obj;
		if (pool.Count > 0) {
			obj = pool [0];
			pool.RemoveAt (0);
		}
		else {
			obj = Instantiate(perfObj, Vector3.zero, Quaternion.identity) as GameObject;
		}
		if (obj.GetComponent<Collider>() != null) {
			obj.GetComponent<Collider>().enabled = true;
		}
		if (obj.GetComponent<Item>() != null) {
			obj.GetComponent<Item>().ResetData();
		}
		return obj;
	}

	/// <summary>
	/// Null is ignored. Laser types get their child particles stopped before being stored.
	/// Duplicates are not checked, so the same object added twice is stored twice.
	/// </summary>
	public void AddObj(AIObjTypeEnum aiType, GameObject obj)
	{
		if (null == obj)
			return;
		List<GameObject> pool = null;
		switch (aiType) {
		case AIObjTypeEnum.AIPlayerBullet:
			pool = playerBulletPool;
			break;
		case AIObjTypeEnum.AIPlayerMissile:
			pool = playerMissilePool;
			break;
		case AIObjTypeEnum.AIPlane:
			pool = planePool;
			break;
		case AIObjTypeEnum.AIPlaneAim:
			pool = planeAimPool;
			break;
		case AIObjTypeEnum.AIPlaneMissile:
			pool = planeMissilePool;
			break;
		case AIObjTypeEnum.AIBoss:
			pool = bossPool;
			break;
		case AIObjTypeEnum.AIBossBullet:
			pool = bossBulletPool;
			break;
		case AIObjTypeEnum.AIBossFlashingBullet:
			pool = bossFlashingBulletPool;
			break;
		case AIObjTypeEnum.AIBossRedLaser:
			pool = bossRedLaserPool;
			obj.GetComponentInChildren<ParticleSystem>().Stop();
			break;
		case AIObjTypeEnum.AIBossLaser:
			pool = bossLaserPool;
			obj.GetComponentInChildren<ParticleSystem>().Stop();
			break;
		default:
			break;
		}
		// Moving the object to posStart takes it out of play while it stays active and keeps its
		// parent.
		obj.transform.position = posStart;
		pool.Add (obj);
	}
}
