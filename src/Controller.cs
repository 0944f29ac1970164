/*
 * Drives the player car in a lane-based runner and runs its timed skills. After a 0.2 s delay from
 * Start, or at once on RestartGame, UpdateAction ticks every frame; while loading is done and the
 * game is in play, it reads input, steps the car between lanes and moves it forward at
 * GameAttribute's shared speed. Skills come from the prop loadout, from a skill id or from a gem
 * combo. Each one sets a millisecond timer and starts a string-named coroutine that counts the
 * timer down, toggles child objects and restores state when it ends. Several skills write shared
 * game state: the speed, inBonusTime and TryExitBonus.
 */
using UnityEngine;
using System.Collections;

public class Controller : MonoBehaviour 
{
	public enum DirectionInput
	{
		Null = 0,
		Left = 1,
		Right = 2,
		Up = 3,
		Down = 4,
	}

	public enum Position
	{
		Middle = 0,
		Left = 1,
		Right = 2,
		SubLeft = 3,
		SubRight = 4,
	}

	/// <summary>
	/// Static handle set in Awake. Other components, such as the trigger scripts below, reach the
	/// car through it, and a later Awake replaces it.
	/// </summary>
	public static Controller instace;
	public GameObject magnet;
    public GameObject magnetGem;
	public GameObject changeGem;
	public GameObject springShiledOver;
	public GameObject rewardOut;
	public GameObject guidedMissileCollision;
	public GameObject combo;
	
	//技能时间
	[HideInInspector]
	public float timeSprint;
	/// <summary>
	/// Skill timers are in milliseconds: every countdown coroutine subtracts 1000 × Time.deltaTime
	/// per frame, so a value of 3000 lasts about three seconds.
	/// </summary>
	[HideInInspector]
	public float timeMagnet;
	[HideInInspector]
	public float timeMultiply;
	/// <summary>
	/// Coin multiplier set by Multiply and zeroed when CancleMultiply ends, so it is 0 outside that
	/// window.
	/// </summary>
	[HideInInspector]
	public float multiplyRate;
	[HideInInspector]
	public float timeDefense;
	[HideInInspector]
	public float timeMissile;
	/// <summary>
	/// Hit count taken from the defense skill's value. CancleDefense and restarts zero it.
	/// </summary>
	[HideInInspector]
	public int defenseCnt;
	/// <summary>
	/// Written by FrontColliderCheck: true when the car it touched is at or ahead of that trigger
	/// on z.
	/// </summary>
	[HideInInspector]
	public bool isFrontCollider;

	public GameObject sprintEffectObj;
	public GameObject comboEffectObj;
	public GameObject defenseEffectObj;
	public GameObject windEffectObj;

	/// <summary>
	/// These are starting values only. Start reloads both from GameAttribute, and MoveForward and
	/// CheckLane reload them every frame.
	/// </summary>
	private float speedMove = 5.0f;
	private float speedChangeRoad = 6.0f;
	/// <summary>
	/// Stays -1 until DropItem first picks an item id.
	/// </summary>
	private int dropItemID = -1;

	/// <summary>
	/// Set by any key press and cleared once A or D records a direction, so a held key gives one
	/// lane step per press.
	/// </summary>
	private bool activeInput;

	/// <summary>
	/// Forward velocity, rebuilt each frame in MoveForward.
	/// </summary>
	private Vector3 moveDir;

	//当前站立位置
	[HideInInspector]
	public Position positionStand;

	//玩家操作
	private DirectionInput directInput;
	/// <summary>
	/// Lateral velocity set by CheckLane and added to the forward motion.
	/// </summary>
	private Vector3 direction;

	private bool isJump = false;

	public float jumpTime = 0.5f;
	public float jumpSpeed = 4f;

	void Awake()
	{
		instace = this;

		// Loads the car model prefab named by GameData.myCar.type and parents it under this
		// object. The -0.48 local y sits it below the controller's origin.
		GameObject carObj = (GameObject)Instantiate(Resources.Load(BriroFen.UIResourceDefine.UIPrefabPath + "Car/car_zhujue_" + GameData.myCar.type), new Vector3(0f, 0.1f, 0f), Quaternion.identity);
        carObj.transform.parent = this.transform;
        carObj.transform.localScale = new Vector3(1f, 1f, 1f);
        carObj.transform.localPosition = new Vector3(0f, -0.48f, 0f);
	}

	// Use this for initialization
	void Start () 
	{
		// Speeds come from the shared attributes. All timers and effect objects start off, so no
		// skill is active at spawn.
		speedMove = GameAttribute.gameAttribute.speed;
		speedChangeRoad = GameAttribute.gameAttribute.changeRoadSpeed;
		timeSprint = 0;
		timeMagnet = 0;
		timeDefense = 0;
		timeMissile = 0;
		defenseCnt = 0;
		timeMultiply = 0;
		multiplyRate = 0;

		dropItemID = -1;

		magnet.SetActive(false);
		guidedMissileCollision.SetActive(false);
        magnetGem.SetActive(false);
		changeGem.SetActive(false);
		sprintEffectObj.SetActive(false);
		springShiledOver.SetActive(false);
		rewardOut.SetActive(false);
		defenseEffectObj.SetActive(false);
		windEffectObj.SetActive(false);

		// The main loop starts 0.2 s later, through WaitStart.
		Invoke("WaitStart", 0.2f);
	}

	public void RestartGame()
	{
		// Stopping every coroutine ends any skill countdown, drop loop or jump before state is
		// zeroed. timeScale is reset because a stopped sprint intro may have left it at 0.01.
		StopAllCoroutines();
		Time.timeScale = 1;
		transform.position = new Vector3(0, 0, -5);
		positionStand = Position.Middle;

		timeSprint = 0;
		timeMagnet = 0;
		timeDefense = 0;
		timeMissile = 0;
		defenseCnt = 0;
		timeMultiply = 0;
		multiplyRate = 0;

		dropItemID = -1;

        defenseEffectObj.SetActive(false);
        guidedMissileCollision.SetActive(false);
        magnet.SetActive(false);
        magnetGem.SetActive(false);
        sprintEffectObj.SetActive(false);
        springShiledOver.SetActive(false);
        rewardOut.SetActive(false);
        windEffectObj.SetActive(false);

		// Removes the last sprint's lightning effect if it is still active.
		if(lightningEff != null && lightningEff.activeSelf == true)
		{
			Destroy(lightningEff);
		}

		isJump = false;
		// Restarts the main loop, which StopAllCoroutines ended.
		StartCoroutine(UpdateAction());
	}

	void WaitStart()
	{
		StartCoroutine(UpdateAction());
	}

	/// <summary>
	/// Main per-frame loop. Input is read before CheckLane so a press changes lanes in the same
	/// frame, and movement follows. While isOver is set and the state is still play, SetGameOver is
	/// called on every frame.
	/// </summary>
	IEnumerator UpdateAction()
	{
		while(true)
		{
			if(PatternSystem.instance.loadingComplete && GameState.GAMESTATE_GAME_PLAY == GameAttribute.gameAttribute.gameState)
			{
				if(!GameAttribute.gameAttribute.isOver)
				{
					KeyInput();
					CheckLane();
					MoveForward();
				}
				else
				{
					GameController.instace.SetGameOver();
				}
			}

			yield return 0;
		}


	}

	void MoveForward()
	{
		speedMove = GameAttribute.gameAttribute.speed;
		// Zeroing z before adding keeps forward speed from building up across frames. The sum with
		// the lateral direction is then scaled by deltaTime into this frame's step.
		moveDir.z = 0.0f;
        moveDir += transform.TransformDirection(Vector3.forward * speedMove);
        transform.Translate((moveDir + direction) * Time.deltaTime);
	}

	/// <summary>
	/// Lane state machine. The comparisons treat the lanes as ordered Left, SubLeft, SubRight,
	/// Right along x. Each input moves the car one lane and is consumed. While the car is short of
	/// its lane's x, lateral velocity points toward it; once the car reaches it, velocity is zeroed
	/// and x is eased onto the lane.
	/// </summary>
	void CheckLane()
	{
		speedChangeRoad = GameAttribute.gameAttribute.changeRoadSpeed;
		// Middle is never kept: the first call switches to SubLeft and drops any pending input.
		if(positionStand == Position.Middle)
		{
			positionStand = Position.SubLeft;
			directInput = DirectionInput.Null;
			if(transform.position.x > GameDefine.SubleftPosX)
			{
				// Vector3.Lerp clamps t to 1, and deltaTime × 500 reaches 1 at any deltaTime of
				// 0.002 s or more. So direction effectively jumps straight to full lane-change
				// speed.
				direction = Vector3.Lerp(direction, Vector3.left * speedChangeRoad, Time.deltaTime * 500.0f);
			}
			else
			{
				direction = Vector3.zero;
				transform.position = Vector3.Lerp(transform.position, new Vector3(GameDefine.LeftPosX, transform.position.y, transform.position.z), speedChangeRoad * Time.deltaTime);
			}
		}
		else if(positionStand == Position.SubLeft)
		{
			if(directInput == DirectionInput.Left)
			{
				positionStand = Position.Left;
				directInput = DirectionInput.Null;
			}
			else if(directInput == DirectionInput.Right)
			{
				positionStand = Position.SubRight;
				directInput = DirectionInput.Null;
			}
            // Velocity here only drives an approach from the right. Coming from Left, x is already
            // at or below SubleftPosX, so the else branch eases x rightward by speedChangeRoad ×
            // deltaTime of the gap each frame.
            if (transform.position.x > GameDefine.SubleftPosX)
            {
                direction = Vector3.Lerp(direction, Vector3.left * speedChangeRoad, Time.deltaTime * 500.0f);
            }
            else
            {
                direction = Vector3.zero;
                transform.position = Vector3.Lerp(transform.position, new Vector3(GameDefine.SubleftPosX, transform.position.y, transform.position.z), speedChangeRoad * Time.deltaTime);
            }
		}
		else if(positionStand ==  Position.SubRight)
		{
			if(directInput == DirectionInput.Left)
			{
				positionStand = Position.SubLeft;
				directInput = DirectionInput.Null;
			}
			else if(directInput == DirectionInput.Right)
			{
				positionStand = Position.Right;
				directInput = DirectionInput.Null;
			}
			// Mirror of SubLeft: coming from Right, x is at or above SubrightPosX and the else
			// branch eases it leftward.
			if(transform.position.x < GameDefine.SubrightPosX)
			{
				direction = Vector3.Lerp(direction, Vector3.right * speedChangeRoad, Time.deltaTime * 500.0f);
			}
			else
			{
				direction = Vector3.zero;
				transform.position = Vector3.Lerp(transform.position, new Vector3(GameDefine.SubrightPosX, transform.position.y, transform.position.z), speedChangeRoad * Time.deltaTime);
			}
		}
		else if(positionStand == Position.Left)
		{
			if(directInput == DirectionInput.Right)
			{
				positionStand = Position.SubLeft;
				directInput = DirectionInput.Null;
			}
			if(transform.position.x > GameDefine.LeftPosX)
			{
				direction = Vector3.Lerp(direction, Vector3.left * speedChangeRoad, Time.deltaTime * 500.0f);
			}
			else
			{
				direction = Vector3.zero;
				transform.position = Vector3.Lerp(transform.position, new Vector3(GameDefine.LeftPosX, transform.position.y, transform.position.z), speedChangeRoad * Time.deltaTime);
			}
		}
		else if(positionStand == Position.Right)
		{
			if(directInput == DirectionInput.Left)
			{
				positionStand = Position.SubRight;
				directInput = DirectionInput.Null;
			}
			if(transform.position.x < GameDefine.RightPosX)
			{
				direction = Vector3.Lerp(direction, Vector3.right * speedChangeRoad, Time.deltaTime * 500.0f);
			}
			else
			{
				direction = Vector3.zero;
				transform.position = Vector3.Lerp(transform.position, new Vector3(GameDefine.RightPosX, transform.position.y, transform.position.z), speedChangeRoad * Time.deltaTime);
			}
		}
	}

	/// <summary>
	/// Button input: 1 queues a left step and 2 a right step. Other values, and calls made outside
	/// play or before loading completes, are ignored.
	/// </summary>
	public void UIBtnClick(int type)
	{
		if(GameState.GAMESTATE_GAME_PLAY == GameAttribute.gameAttribute.gameState && PatternSystem.instance.loadingComplete)
		{
			if(1 == type)
			{
				directInput = DirectionInput.Left;
			}
			else if(2 == type)
			{
				directInput = DirectionInput.Right;
			}
		}
	}

	/// <summary>
	/// Each key press arms activeInput. While it is armed, the first frame with A or D held records
	/// a direction and disarms it. Unarmed frames clear directInput, so a direction only lasts
	/// until CheckLane consumes it in the same frame.
	/// </summary>
	void KeyInput()
	{
		if(Input.anyKeyDown)
		{
			activeInput = true;
		}

		if(activeInput)
		{
			if(Input.GetKey(KeyCode.A))
			{
				directInput = DirectionInput.Left;
				activeInput = false;
			}
			else if(Input.GetKey(KeyCode.D))
			{
				directInput = DirectionInput.Right;
				activeInput = false;
			}
		}
		else
		{
			directInput = DirectionInput.Null;
		}
	}

	public void StartBeginSkill()
	{
		if(GameData.gameMode != GameDefine.GameModeKapai)
		{
			// Fires each loadout slot that holds a positive id. In GameModeKapai the loadout is
			// skipped entirely.
			for(int i = 0; i < GameData.propSkills.Count; i++)
			{
				int id = GameData.propSkills[i];

				if(id > 0)
				{
					// The list holds a skill id per type, at the type minus one.
					ConfigData.SkillItemTypeEnum type = (ConfigData.SkillItemTypeEnum)(i + 1);
					DoSkillByType(type);
				}
			}
		}
	}

	public void DoSkillByType(ConfigData.SkillItemTypeEnum type)
	{
		// Only types 1 to 5 map to loadout slots; anything else returns. The slot's id picks the
		// skill config, so effect time and value come from the equipped skill, and an id with no
		// config does nothing. In GameModeHouzidao the magnet type runs MagnetGem instead of
		// Magnet.
		if((int)type < 1 || (int)type > 5)
		{
			return;
		}

		int id = GameData.propSkills[(int)type - 1];

		ConfigData.SkillItem skill = ConfigData.instance.GetSkillByID(id);
		if(skill != null)
		{
			if(type == ConfigData.SkillItemTypeEnum.EnumSkillTypeSprint)
			{
				Sprint(skill.effectTime, skill.value);
			}
			else if(type == ConfigData.SkillItemTypeEnum.EnumSkillTypeMagnet)
			{
				if(GameData.gameMode == GameDefine.GameModeHouzidao)
				{
					MagnetGem(skill.effectTime);
				}
				else
				{
					Magnet(skill.effectTime);
				}
                
			}
			else if(type == ConfigData.SkillItemTypeEnum.EnumSkillTypeDefense)
			{
				Defense(skill.effectTime, skill.value);
			}
			else if(type == ConfigData.SkillItemTypeEnum.EnumSkillTypeMissile)
			{
				Missile(skill.effectTime);
			}
			else if(type == ConfigData.SkillItemTypeEnum.EnumSkillTypeCoinDouble)
			{
				Multiply(skill.effectTime, skill.value);
			}
		}
	}

	/// <summary>
	/// Same dispatch as DoSkillByType, but driven by the config of the given id, without the
	/// loadout. inBonusTime is set in GameModeHouzidao even when the id has no config, and the
	/// defense branch sets it in every mode.
	/// </summary>
	public void DoSkillBySkillID(int skillID)
	{
		ConfigData.SkillItem skill = ConfigData.instance.GetSkillByID(skillID);

		if(GameData.gameMode == GameDefine.GameModeHouzidao)
		{
			GameAttribute.gameAttribute.inBonusTime = true;
		}

		if(skill != null)
		{
			ConfigData.SkillItemTypeEnum type = skill.type;

			if(type == ConfigData.SkillItemTypeEnum.EnumSkillTypeSprint)
			{
				Sprint(skill.effectTime, skill.value);
			}
			else if(type == ConfigData.SkillItemTypeEnum.EnumSkillTypeMagnet)
			{
				if(GameData.gameMode == GameDefine.GameModeHouzidao)
				{
					MagnetGem(skill.effectTime);
				}
				else
				{
					Magnet(skill.effectTime);
				}
			}
			else if(type == ConfigData.SkillItemTypeEnum.EnumSkillTypeDefense)
			{
				GameAttribute.gameAttribute.inBonusTime = true;
				Defense(skill.effectTime, skill.value);
			}
			else if(type == ConfigData.SkillItemTypeEnum.EnumSkillTypeMissile)
			{
				Missile(skill.effectTime);
			}
			else if(type == ConfigData.SkillItemTypeEnum.EnumSkillTypeCoinDouble)
			{
				Multiply(skill.effectTime, skill.value);
			}
		}
	}

	/// <summary>
	/// Each gem combo type triggers the matching loadout skill through DoSkillByType. GemType3
	/// calls TryExitBonus before its defense skill starts.
	/// </summary>
	public void DoComboEff(GemItem.GemTypeEnum type)
	{
		if(GameData.gameMode == GameDefine.GameModeHouzidao)
		{
			GameAttribute.gameAttribute.inBonusTime = true;
		}

		if(type == GemItem.GemTypeEnum.GemType1)
		{
			DoSkillByType(ConfigData.SkillItemTypeEnum.EnumSkillTypeSprint);
		}
		else if(type == GemItem.GemTypeEnum.GemType2)
		{
			DoSkillByType(ConfigData.SkillItemTypeEnum.EnumSkillTypeMissile);
		}
		else if(type == GemItem.GemTypeEnum.GemType3)
		{
			GameAttribute.gameAttribute.TryExitBonus();
			DoSkillByType(ConfigData.SkillItemTypeEnum.EnumSkillTypeDefense);
		}
		else if(type == GemItem.GemTypeEnum.GemType4)
		{
			DoSkillByType(ConfigData.SkillItemTypeEnum.EnumSkillTypeMagnet);
		}
		else if(type == GemItem.GemTypeEnum.GemType5)
		{
			DoSkillByType(ConfigData.SkillItemTypeEnum.EnumSkillTypeCoinDouble);
		}
	}

	/// <summary>
	/// Type 0 shows the spring shield and any other value shows the reward area. Restarting
	/// CanclePowerHit by name makes a new pulse end 0.2 s from now; StopCoroutine with a string can
	/// only stop coroutines started with that string.
	/// </summary>
	public void PowerHit(int type)
	{
		SoundManager.instance.PlayingSound(SoundManager.SoundType.SOUND_CHONGJIBO, 1f);

		if(type == 0)
		{
			//释放弹簧防护罩
			StopCoroutine("CanclePowerHit");
			springShiledOver.SetActive(true);
			StartCoroutine("CanclePowerHit");
		}
		else
		{
			//释放奖励范围
			StopCoroutine("CanclePowerHit");
			rewardOut.SetActive(true);
			StartCoroutine("CanclePowerHit");
		}
	}

	IEnumerator CanclePowerHit()
	{
		// WaitForSeconds uses scaled time, so this 0.2 s pulse stretches whenever timeScale is
		// lowered.
		yield return new WaitForSeconds(0.2f);
		springShiledOver.SetActive(false);
		rewardOut.SetActive(false);
	}

	/// <summary>
	/// Milliseconds left on the changeGem display. ChangeGem sets 200, and CancleChangeGem counts
	/// it down at 1000 per second, about 0.2 s, even outside play state.
	/// </summary>
	float gemChangeTime = 200.0f;
	void ChangeGem()
	{
		StopCoroutine("CancleChangeGem");
		changeGem.SetActive(true);
		gemChangeTime = 200f;
		StartCoroutine("CancleChangeGem");
	}

	IEnumerator CancleChangeGem()
	{
		while(gemChangeTime > 0.0f)
		{
			gemChangeTime -= 1000.0f * Time.deltaTime;
			yield return 0;
		}

		gemChangeTime = 0f;
		changeGem.SetActive(false);
	}

	public void Jump()
	{
		// Ignored while a jump is running, so jumps never overlap.
		if(isJump == true)
		{
			return;
		}

		StartCoroutine(CancleJump());
	}

	/// <summary>
	/// Rises at jumpSpeed for jumpTime seconds, falls for the same time, then snaps y to 0 and
	/// plays the landing sound. With the defaults of 0.5 and 4, the car peaks about 2 units up and
	/// lands after about 1 s; the snap removes any leftover y from uneven frame steps.
	/// </summary>
	IEnumerator CancleJump()
	{
		float time = 0f;
		isJump = true;

		while(isJump == true)
		{
			time += Time.deltaTime;
			if(time < jumpTime)
			{
				transform.Translate(Vector3.up * Time.deltaTime * jumpSpeed);
			}
			else if(time >= jumpTime && time <= 2 * jumpTime)
			{
				transform.Translate(Vector3.down * Time.deltaTime * jumpSpeed);
			}
			else
			{
				isJump = false;
				Vector3 pos = transform.position;
				pos.y = 0;
				transform.position = pos;
				SoundManager.instance.PlayingSound(SoundManager.SoundType.SOUND_JUMP, 1f);
			}

			yield return 0;
		}
	}

	void Sprint(float time, float speed)
	{
		GameData.SendTaskMessage(ConfigData.TaskEnum.TASK_SPRINT, 1);
		StopCoroutine("CancleSprint");
		// CancleSprint reads the speed at its first step, so this assignment must come before
		// StartCoroutine. In GameModeKapai the skill value is replaced by SpeedMax, or by
		// highSpeed when SpeedMax is 0. The second sprint sound starts 0.12 s later through
		// PlaySprintSound.
		GameAttribute.gameAttribute.speed = speed;

		if(GameData.gameMode == GameDefine.GameModeKapai)
		{
			GameAttribute.gameAttribute.speed = GameData.SpeedMax;

			if(GameAttribute.gameAttribute.speed == 0)
			{
				GameAttribute.gameAttribute.speed = GameData.myCar.highSpeed;
			}
		}

		timeSprint = time;
		StartCoroutine("CancleSprint");
		sprintEffectObj.SetActive(true);
		SoundManager.instance.StopSound(SoundManager.SoundType.SOUND_GET_SPRINT2);
		SoundManager.instance.PlayingSound(SoundManager.SoundType.SOUND_GET_SPRINT, 1.0f);
		Invoke("PlaySprintSound", 0.12f);
	}

	void PlaySprintSound()
	{
		SoundManager.instance.PlayingSound(SoundManager.SoundType.SOUND_GET_SPRINT2, true, 1.0f);
	}

	/// <summary>
	/// Kept in a field so RestartGame can destroy a lightning effect that is still active.
	/// </summary>
	GameObject lightningEff;
	/// <summary>
	/// Outside GameModePK, time is slowed to 0.01, and WaitForSeconds(0.02), measured in scaled
	/// time, lasts about 2 s of real time; in PK mode the pause is 3 s at normal speed. The speed
	/// captured as tmp is reapplied on each playing frame, overriding any other change during the
	/// sprint. On expiry, speed drops to SpeedMax (or highSpeed), a bonus exit is tried and the
	/// spring shield pulses.
	/// </summary>
	IEnumerator CancleSprint()
	{
		float tmp = GameAttribute.gameAttribute.speed;
		GameObject prefab = Resources.Load<GameObject>("Effect/Effect_Lightning");
		lightningEff = Instantiate(prefab, new Vector3(0f, 0f, 0f), Quaternion.identity) as GameObject;
		lightningEff.transform.position = new Vector3(0f, -300f, 0f);

		if(GameData.gameMode != GameDefine.GameModePK)
		{
			Time.timeScale = 0.01f;
			lightningEff.GetComponent<DestroyEffect>().time = 1f;
			yield return new WaitForSeconds(0.02f);
		}
		else
		{
			Time.timeScale = 1f;
			lightningEff.GetComponent<DestroyEffect>().time = 3f;
			yield return new WaitForSeconds(3f);
		}


		Time.timeScale = 1f;

		while(timeSprint > 0)
		{
			if(GameState.GAMESTATE_GAME_PLAY == GameAttribute.gameAttribute.gameState)
			{
				timeSprint -= 1000f * Time.deltaTime;
				GameAttribute.gameAttribute.speed = tmp;
			}

			yield return 0;
		}



		float speedMax = GameData.SpeedMax;

		if(speedMax == 0)
		{
			speedMax = GameData.myCar.highSpeed;
		}

		GameAttribute.gameAttribute.speed = speedMax;
		GameAttribute.gameAttribute.lastSpeedUpTime = 0;
		timeSprint = 0;
		sprintEffectObj.SetActive(false);

		GameAttribute.gameAttribute.TryExitBonus();
		SoundManager.instance.StopSound(SoundManager.SoundType.SOUND_GET_SPRINT2);

		PowerHit(0);

		prefab = Resources.Load<GameObject>("Effect/Effect_car_zhendang");
		GameObject eff = (GameObject)Instantiate(prefab, instace.transform.position, Quaternion.identity);
		eff.transform.parent = instace.transform;
	}

	/// <summary>
	/// Restarts both the magnet countdown and the item drop loop, so a second magnet replaces the
	/// remaining time instead of adding to it.
	/// </summary>
	void Magnet(float time)
	{
		GameData.SendTaskMessage(ConfigData.TaskEnum.TASK_MAGNET, 1);
        StopCoroutine("CancleMagnet");
		magnet.SetActive(true);
		timeMagnet = time;
		StopCoroutine("DropItem");
		StartCoroutine("CancleMagnet");
		StartCoroutine("DropItem");
	}

	/// <summary>
	/// Counts in two phases, only in play state. Items drop until 1200 ms remain, then the drop
	/// loop stops and the magnet stays on for the rest. With 5000 ms, drops last about 3.8 s of
	/// play and the magnet about 5 s.
	/// </summary>
	IEnumerator CancleMagnet()
	{
		while(timeMagnet > 1200f)
		{
			if(GameAttribute.gameAttribute.gameState == GameState.GAMESTATE_GAME_PLAY)
			{
				timeMagnet -= 1000f * Time.deltaTime;
			}

			yield return 0;
		}

		StopCoroutine("DropItem");
		while(timeMagnet > 0f)
		{
            if (GameAttribute.gameAttribute.gameState == GameState.GAMESTATE_GAME_PLAY)
			{
				timeMagnet -= 1000f * Time.deltaTime;
			}

			yield return 0;
		}

		magnet.SetActive(false);
	}

	/// <summary>
	/// Every 0.2 s of play, spawns one falling item per PosXDefault lane, 3 units up and ahead by
	/// the distance covered in 1.2 s, but never less than 30. It uses item 16, or in
	/// GameModeHouzidao a fresh MyRandom.Range(45, 50) id per item. The distance is computed once,
	/// when the loop starts; for example, 13.44 is raised to 30.
	/// </summary>
	IEnumerator DropItem()
	{
		float distance = GetSecondDistance(1.2f);
		dropItemID = 16;
		distance = distance >= 30f ? distance : 30f;

		while(true)
		{
			if(GameAttribute.gameAttribute.gameState == GameState.GAMESTATE_GAME_PLAY)
			{
				int i = 0;
				while(i < GameDefine.PosXDefault.Length)
				{
					if(GameData.gameMode == GameDefine.GameModeHouzidao)
					{
						dropItemID = MyRandom.Range(45, 50);
					}

					GameObject item = PatternSystem.instance.GetItem(dropItemID);
					item.transform.position = new Vector3(GameDefine.PosXDefault[i], 3f, transform.position.z + distance);

					Vector3 euler = Vector3.zero;
					euler.y = Random.Range(-180f, 180f);
					item.transform.eulerAngles = euler;
					item.transform.parent = ExtraItemManager.instance.transform;

					Item citem = item.GetComponent<Item>();

					citem.StartFall();

					ExtraItemManager.instance.AddItem(item);
					i++;
				}
			}

			yield return new WaitForSeconds(0.2f);
		}
	}

	//猴子道的磁铁

	float gemMagTime = 200.0f;
	/// <summary>
	/// Magnet used in GameModeHouzidao. It has the same drop loop and 1200 ms phase split as
	/// Magnet, but toggles magnetGem, sets inBonusTime and tries to exit the bonus when it ends.
	/// </summary>
	void MagnetGem(float time)
	{
		StopCoroutine("DropItem");
		StopCoroutine("CancleMagnetGem");
		magnetGem.SetActive(true);
		gemMagTime = time;
		GameAttribute.gameAttribute.inBonusTime = true;
		StartCoroutine("CancleMagnetGem");
		StartCoroutine("DropItem");
	}

	IEnumerator CancleMagnetGem()
	{
		while (gemMagTime > 1200f)
		{
			if(GameAttribute.gameAttribute.gameState == GameState.GAMESTATE_GAME_PLAY)
			{
				gemMagTime -= 1000.0f * Time.deltaTime;
			}

			yield return 0;
		}

		StopCoroutine("DropItem");
		while(gemMagTime > 0.0f)
		{
            if (GameAttribute.gameAttribute.gameState == GameState.GAMESTATE_GAME_PLAY)
            {
                gemMagTime -= 1000.0f * Time.deltaTime;
            }

			yield return 0;
		}

		gemMagTime = 0;

		GameAttribute.gameAttribute.TryExitBonus();
		magnetGem.SetActive(false);
	}

	/// <summary>
	/// Restarts the countdown and the coin row spawner; a new call replaces both time and rate.
	/// </summary>
	void Multiply(float time, float rate)
	{
		StopCoroutine("ShowMultiplyItem");
		GameData.SendTaskMessage(ConfigData.TaskEnum.TASK_DOUBLE_COIN, 1);
		StopCoroutine("CancleMultiply");
		timeMultiply = time;
		multiplyRate = rate;
		StartCoroutine("CancleMultiply");
		StartCoroutine("ShowMultiplyItem");
	}

	/// <summary>
	/// Counts only in play state. At zero the rate resets to 0 and the spawner is stopped.
	/// </summary>
	IEnumerator CancleMultiply()
	{
		while(timeMultiply > 0f)
		{
			if(GameAttribute.gameAttribute.gameState == GameState.GAMESTATE_GAME_PLAY)
			{
				timeMultiply -= 1000f * Time.deltaTime;
			}

			yield return 0;
		}

		timeMultiply = 0;
		multiplyRate = 0;
		GameAttribute.gameAttribute.TryExitBonus();
		StopCoroutine("ShowMultiplyItem");
	}

	/// <summary>
	/// Every 0.2 s of play, places one item per lane 30 units ahead at ground level and starts its
	/// check-out. Outside GameModeHouzidao the item is cast to CoinItem and its CoinAnimation runs
	/// 5× faster; the cast throws if the pooled item is not a CoinItem.
	/// </summary>
	IEnumerator ShowMultiplyItem()
	{
		int tmpItemID = 16;
		float distance = 30;

		while(true)
		{
			if(GameAttribute.gameAttribute.gameState == GameState.GAMESTATE_GAME_PLAY)
			{
				int i = 0;

				while(i < GameDefine.PosXDefault.Length)
				{
					if(GameData.gameMode == GameDefine.GameModeHouzidao)
					{
						tmpItemID = MyRandom.Range(45, 50);
					}

					GameObject item = PatternSystem.instance.GetItem(tmpItemID);
					item.transform.position = new Vector3(GameDefine.PosXDefault[i], 0f, transform.position.z + distance);
					item.transform.parent = ExtraItemManager.instance.transform;

					Item citem = item.GetComponent<Item>();

					if(GameData.gameMode != GameDefine.GameModeHouzidao)
					{
						CoinItem ccitem = (CoinItem)citem;
						ccitem.m_anim["CoinAnimation"].speed = 5f;
					}

					citem.StartCheckOut();

					ExtraItemManager.instance.AddItem(item);
					i++;
				}
			}

			yield return new WaitForSeconds(0.2f);
		}
	}

	/// <summary>
	/// Restarting replaces both the time and the hit count.
	/// </summary>
	void Defense(float time, int cnt)
	{
		GameData.SendTaskMessage(ConfigData.TaskEnum.TASK_DEFENCE, 1);
		StopCoroutine("CancleDefense");
		timeDefense = time;
		defenseCnt = cnt;
		defenseEffectObj.SetActive(true);
		StartCoroutine("CancleDefense");
	}

	/// <summary>
	/// Unlike the magnet and multiplier countdowns, this one keeps running outside play state. At
	/// expiry the shield clears, the spring shield pulses and the shake effect is attached to the
	/// car.
	/// </summary>
	IEnumerator CancleDefense()
	{
		while(timeDefense > 0)
		{
			timeDefense -= 1000f * Time.deltaTime;
			yield return 0;
		}
		timeDefense = 0;
		defenseCnt = 0;
		defenseEffectObj.SetActive(false);

		PowerHit(0);

		GameObject prefab = Resources.Load<GameObject>("Effect/Effect_car_zhendang");

		GameObject eff = (GameObject)Instantiate(prefab, transform.position, Quaternion.identity);
		eff.transform.parent = transform;
	}

	void Missile(float time)
	{
		timeMissile = time;

		GameData.SendTaskMessage(ConfigData.TaskEnum.TASK_MISSILE, 1);

		// Adds (d − z) along forward to the local position, so local z becomes d, the distance
		// covered in 5 s, while x and y are unchanged.
		guidedMissileCollision.transform.localPosition += (-guidedMissileCollision.transform.localPosition.z + GetSecondDistance(5f)) * Vector3.forward;
		guidedMissileCollision.SetActive(true);
		StopCoroutine("MissileFire");
		StartCoroutine("MissileFire");
	}

	/// <summary>
	/// Counts down in every game state. At zero it tries a bonus exit and disables the missile
	/// trigger.
	/// </summary>
	IEnumerator MissileFire()
	{
		while(timeMissile > 0)
		{
			timeMissile -= 1000f * Time.deltaTime;

			yield return 0;
		}

		timeMissile = 0;
		GameAttribute.gameAttribute.TryExitBonus();
		guidedMissileCollision.SetActive(false);
	}

	/// <summary>
	/// Distance covered in the given seconds, accelerating at the car's aSpeed from the current
	/// speed and capped at the top speed. Example: speed 18, aSpeed 2, top 20, 5 s: reaching the
	/// top takes 1 s and covers 19, then 4 s at 20 adds 80, for 99. Below the cap it is v·t +
	/// a·t²/2; speed 10, aSpeed 2 over 1.2 s gives 13.44.
	/// </summary>
	public float GetSecondDistance(float second)
	{
		float curSpeed = GameAttribute.gameAttribute.speed;
		float aSpeed = GameData.myCar.aSpeed;
		float distance = 0f;

		// When SpeedMax is 0, the car's highSpeed is the top speed.
		float maxSpeed = GameData.SpeedMax == 0f ? GameData.myCar.highSpeed : GameData.SpeedMax;
		// Time needed to reach top speed.
		float accedTime = (maxSpeed - curSpeed) / aSpeed;

		if (accedTime < second) {
			distance = curSpeed * accedTime + accedTime * accedTime * aSpeed / 2;
			distance += maxSpeed * (second - accedTime);
		} else {
			distance = curSpeed * second + aSpeed * second * second / 2;
		}

		return distance;
	}
}
