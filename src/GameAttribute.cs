/*
 * Holds the per-run state of a racing match as a scene singleton: score counters, speed, oil and
 * the skill multipliers. It also drives a match through its phases. StartMatch applies the car's
 * bag skills, enables the player's colliders and starts the countdown, which moves the state to
 * play and launches the per-frame speed and oil coroutines. Pause stops those coroutines and
 * Resume replays the countdown. The oil loop judges the run as a death once oil runs out,
 * JugeGameIsSuccess picks the win or lose sound from the tasks or the PK result, and RestartGame
 * resets all counters and the collaborating managers.
 */
using UnityEngine;
using BriroFen;
using System.Collections;
using System.Collections.Generic;

public class GameAttribute : MonoBehaviour
{
	/// <summary>
	/// Set to the latest instance in Awake so other scripts can reach this component statically.
	/// </summary>
	public static GameAttribute gameAttribute;

	[HideInInspector]
	public int gameState = GameState.GAMESTATE_GAME_INIT_NONE;
	[HideInInspector]
	public float score = 0;
	[HideInInspector]
	public float distance = 0;
	[HideInInspector]
	public float coin = 0;
	[HideInInspector]
	public int diamond = 0;
	[HideInInspector]
	public int gem = 0;
	[HideInInspector]
	public int gemScore = 0;
	/// <summary>
	/// Five slots, refilled with zeros in Awake and RestartGame.
	/// </summary>
	[HideInInspector]
	public List<int> gemList;
	[HideInInspector]
	public int lastGem = 0;
	[HideInInspector]
	public int gemComboCnt = 0;
	[HideInInspector]
	public int cardNum = 0;
	[HideInInspector]
	public int comboNum = 0;
	[HideInInspector]
	public int comboAllNum = 0;
	[HideInInspector]
	public int comboMaxNum = 0;
	public float speed = 0;
    [HideInInspector]
    public float lastSpeedUpTime = 0;
	[HideInInspector]
	public float starterChangeRoadSpeed = 6.0f; //大玩家初始换轨速度
	[HideInInspector]
	public float oil = 3f;
    /// <summary>
    /// Target oil level; oil is eased toward it each frame, so changes to oilChange show up
    /// gradually in oil.
    /// </summary>
    [HideInInspector]
    public float oilChange;
	[HideInInspector]
	public float changeRoadSpeed = 6.0f; //换轨速度

    #region 技能系统相关
    /// <summary>
    /// Skill multipliers stay at 1.0 (no effect) unless PassiveSetup finds a matching bag skill.
    /// </summary>
    [HideInInspector]
    public float oilSave = 1.0f;
    [HideInInspector]
    public float muteCollide = 1.0f;
    [HideInInspector]
    public float scoreAddition = 1.0f;
    [HideInInspector]
    public float disAddition = 1.0f;
    [HideInInspector]
    public float oilBoxDevelop = 1.0f;
    [HideInInspector]
    public float accAddition = 1.0f;
    [HideInInspector]
    public float coinAddition = 1.0f;
    [HideInInspector]
    public float expAddition = 1.0f;
    #endregion

    [HideInInspector]
	public int record = 0;
	[HideInInspector]
	public bool inBonusTime = false;
	[HideInInspector]
	public float perfectAddition = 0;
	[HideInInspector]
	public float totalDistance = 0;

	/// <summary>
	/// Prefab that StartCountdown instantiates each time it runs.
	/// </summary>
	public GameObject countdownEff;
	private GameObject runningCountdown;

	private bool _isOver = false;
	private bool _isSuccess = false;

    public bool isOver
    {
        get { return _isOver; }
        set { _isOver = value; }
    }

    public bool isSuccess
    {
        get { return _isSuccess; }
        set { _isSuccess = value; }
    }

    /// <summary>
    /// Makes the task window start only on the first countdown, not again on the countdown replayed
    /// by Resume.
    /// </summary>
    private bool toStart = true;

	void Awake()
	{
		gameAttribute = this;
		speed = 0;
		score = 0;
		distance = 0;
		coin = 0;
		diamond = 0;
		gem = 0;
        gemScore = 0;
        gemComboCnt = 0;
        lastGem = 0;
        gemList = new List<int>(5) { 0, 0, 0, 0, 0 };
        cardNum = 0;
		comboNum = 0;
		comboAllNum = 0;
		comboMaxNum = 0;
        // Base car oil, not yet scaled by oilBoxDevelop; PassiveSetup recomputes it if the car has
        // that skill.
        oil = GameData.myCar.oil;
        oilChange = oil;
		changeRoadSpeed = starterChangeRoadSpeed;
		inBonusTime = false;
		isOver = false;
        isSuccess = false;
		GameData.sceneName = GameDefine.SceneNameGamePlay;
        // StartGame checks for this state before the countdown begins.
        gameState = GameState.GAMESTATE_WAIT_FOR_START;
    }

    public void StartMatch()
    {
        StartCoroutine(StartGame());
    }

    float GetInitOil()
	{
		// Base oil scaled by the oil box skill; for example 3 oil with a value of 200 gives 3 ×
		// 1.2 = 3.6.
		return GameData.myCar.oil * oilBoxDevelop;
	}

    void PassiveSetup()
    {
        List<ConfigData.SkillItem> sItems = ConfigData.instance.skillConfigs;
        int currentIndex = 0;
        // Finds the current car's slot; if no id matches, index 0 is used, and if several match,
        // the last one wins.
        for (int m = 0; m < GameData.cars.Count; m++)
        {
            if (GameData.cars[m].carId == GameData.myCar.id)
            {
                currentIndex = m;
            }
        }
        for (int i = 0; i < GameData.cars[currentIndex].bagSkills.Count; i++)
        {
            ConfigData.SkillItem tmpSkill = ConfigData.instance.GetSkillByID(GameData.cars[currentIndex].bagSkills[i]);
            switch (tmpSkill.type)
            {
                case ConfigData.SkillItemTypeEnum.EnumSkillTpyeCoinAddition:
                    // Most skill values are read in thousandths: a value of 150 gives a multiplier
                    // of 1.15.
                    coinAddition = 1 + tmpSkill.value / 1000f;
                    break;
                case ConfigData.SkillItemTypeEnum.EnumSkillTypeAccAddition:
                    // Acceleration uses tenths instead: a value of 3 gives 1.3.
                    accAddition = 1 + tmpSkill.value / 10f;
                    break;
                case ConfigData.SkillItemTypeEnum.EnumSkillTypeDevelopOilBox:
                    oilBoxDevelop = 1 + tmpSkill.value / 1000f;
                    // Oil is recomputed here because Awake set it before oilBoxDevelop was known.
                    oil = GetInitOil();
                    oilChange = oil;
                    break;
                case ConfigData.SkillItemTypeEnum.EnumSkillTypeDistanceAddition:
                    disAddition = 1 + tmpSkill.value / 1000f;
                    break;
                case ConfigData.SkillItemTypeEnum.EnumSkillTypeExpAddition:
                    expAddition = 1 + tmpSkill.value / 1000f;
                    break;
                case ConfigData.SkillItemTypeEnum.EnumSkillTypeMuteCollide:
                    // Reduction skills subtract instead: a value of 200 gives 0.8, so collisions
                    // or oil use drop by 20%.
                    muteCollide = 1 - tmpSkill.value / 1000f;
                    break;
                case ConfigData.SkillItemTypeEnum.EnumSkillTypeSaveOil:
                    oilSave = 1 - tmpSkill.value / 1000f;
                    break;
                case ConfigData.SkillItemTypeEnum.EnumSkillTypeScoreAddition:
                    scoreAddition = 1 + tmpSkill.value / 1000f;
                    break;
                case ConfigData.SkillItemTypeEnum.EnumSkillTypePerfectAddition:
                    // Moves the combo object forward by value/1000 × 1.5 units; a value of 400
                    // gives 0.6.
                    Controller.instace.combo.transform.localPosition = tmpSkill.value / 1000f * 1.5f * Vector3.forward;
                    break;
                default:
                    break;
            }
        }
    }

    public void JugeGameIsSuccess(bool isDead,bool isPKWin = false)
    {
        isSuccess = true;
        bool tmpIsHaveTask = false;

        // In PK mode only the isPKWin argument decides the result; the task list is ignored.
        if (GameData.gameMode != GameDefine.GameModePK)
        {
            if (isDead)
            {
                isSuccess = false;
            }
            else
            {
                // With no tasks and no death the result stays true. Tasks are checked in order,
                // and the loop stops at the first failure or at any TaskType0.
                for (int i = 0; i < GameData.taskDatas.Count; i++)
                {
                    tmpIsHaveTask = true;
                    ConfigData.TaskTypeEnum taskType = GameData.taskDatas[i].taskType;
                    switch (taskType)
                    {
                        case ConfigData.TaskTypeEnum.TaskType0:
                            isSuccess = true;
                            break;
                        case ConfigData.TaskTypeEnum.TaskType1:
                            // Stores the current time in milliseconds; success then depends only
                            // on whether the task window's countdown has run out.
                            GameData.taskDatas[i].taskValue = (int)(Time.time * 1000);
                            if (UIManager.GetInstance().GetGameWindowScript<UITask>(WindowID.WindowID_Task).countDown <= 0)
                            {
                                isSuccess = false;
                            }
                            break;
                        case ConfigData.TaskTypeEnum.TaskType2:
                            // TaskType2 fails when the tracked value exceeds the limit; types 3 to
                            // 8 fail when it falls short of the target.
                            if (GameData.taskDatas[i].taskValue > GameData.taskDatas[i].taskNeedValue)
                            {
                                isSuccess = false;
                            }
                            break;
                        case ConfigData.TaskTypeEnum.TaskType3:
                            if (GameData.taskDatas[i].taskValue < GameData.taskDatas[i].taskNeedValue)
                            {
                                isSuccess = false;
                            }
                            break;
                        case ConfigData.TaskTypeEnum.TaskType4:
                            if (GameData.taskDatas[i].taskValue < GameData.taskDatas[i].taskNeedValue)
                            {
                                isSuccess = false;
                            }
                            break;
                        case ConfigData.TaskTypeEnum.TaskType5:
                            if (GameData.taskDatas[i].taskValue < GameData.taskDatas[i].taskNeedValue)
                            {
                                isSuccess = false;
                            }
                            break;
                        case ConfigData.TaskTypeEnum.TaskType6:
                            if (GameData.taskDatas[i].taskValue < GameData.taskDatas[i].taskNeedValue)
                            {
                                isSuccess = false;
                            }
                            break;
                        case ConfigData.TaskTypeEnum.TaskType7:
                            if (GameData.taskDatas[i].taskValue < GameData.taskDatas[i].taskNeedValue)
                            {
                                isSuccess = false;
                            }
                            break;
                        case ConfigData.TaskTypeEnum.TaskType8:
                            if (GameData.taskDatas[i].taskValue < GameData.taskDatas[i].taskNeedValue)
                            {
                                isSuccess = false;
                            }
                            break;
                    }
                    // A TaskType0 forces success and ends the checks, even if an earlier task in
                    // the list had failed.
                    if (GameData.taskDatas[i].taskType == ConfigData.TaskTypeEnum.TaskType0)
                    {
                        isSuccess = true;
                        break;
                    }
                    if (isSuccess == false)
                    {
                        break;
                    }
                }
            }
        }
        else
        {
            isSuccess = isPKWin;
        }
        
        // All sounds are stopped first so the result sound plays alone.
        SoundManager.instance.StopAllSound();
        if (isSuccess)
        {
            SoundManager.instance.PlayingSound(SoundManager.SoundType.SOUND_GAME_WIN, 1.0f);
        }
        else
        {
            SoundManager.instance.PlayingSound(SoundManager.SoundType.SOUND_GAME_LOSE, 1.0f);
        }
    }

	public void ActiveShakeCamera()
	{
		GameController.instace.cameraFol.ActiveShake();
	}

	IEnumerator StartGame()
	{
        // Skills are applied before the countdown so oil and multipliers are final when the oil
        // and speed loops start.
        this.PassiveSetup();
		// The true argument includes inactive children, so colliders on disabled objects are
		// enabled too.
		Transform[] playerGameObjects = Controller.instace.gameObject.GetComponentsInChildren<Transform>(true);
		for(int i = 0; i < playerGameObjects.Length; i++)
		{
			Collider tmpCollider = playerGameObjects[i].GetComponent<Collider>();
			if (tmpCollider != null)
			{
				tmpCollider.enabled = true;
				tmpCollider = null;
			}
		}

		// When the state is not wait-for-start, this only waits one extra frame and then carries
		// on.
		if(GameState.GAMESTATE_WAIT_FOR_START != gameState)
		{
			yield return 0;
		}

		yield return new WaitForSeconds(1);

		if (GameData.gameMode == GameDefine.GameModeZhanche || GameData.gameMode == GameDefine.GameModeZhancheBoss)
		{
			ZhancheAILogic.instance.StartPlayerAI();
		}

        toStart = true;
        // Started by name so that StopToPause and Resume can stop and restart it with the string
        // overloads.
        StartCoroutine("StartCountdown");
	}

	IEnumerator StartCountdown()
	{
		gameState = GameState.GAMESTATE_COUNTDOWN;
		int seconds = 3;
		// The effect is kept so StopToPause can destroy it if the countdown is interrupted.
		runningCountdown = (GameObject)Instantiate(countdownEff, this.transform.position, Quaternion.identity);
		runningCountdown.transform.localPosition = new Vector3(0, 176, 0);

		SoundManager.instance.PlayingSound(SoundManager.SoundType.SOUND_COUNTDOWN, 1.0f);
		// Three one-second waits plus 0.8 s, so play starts about 3.8 s after the countdown
		// begins.
		while (0 < seconds)
		{
			yield return new WaitForSeconds(1);
			seconds -= 1;
		}
		yield return new WaitForSeconds(0.8f);
		gameState = GameState.GAMESTATE_GAME_PLAY;
		if (toStart)
		{
            UIManager.GetInstance().GetGameWindowScript<UITask>(WindowID.WindowID_Task).StartTask();
            toStart = false;
		}
		SoundManager.instance.PlayRunSound();
		SoundManager.instance.StopCarReady();
		StartCoroutine("StartSpeedCheck");
		// The oil loop runs only for tasks whose config has useOil set to 1.
		if (ConfigData.instance.taskConfigs[GameData.GameTaskId].useOil == 1)
		{
			StartCoroutine("StartOilCheck");
		}
		if(GameData.gameMode == GameDefine.GameModePK)
		{
			UIMatchingPK UIPK = UIManager.GetInstance().GetGameWindowScript<UIMatchingPK>(WindowID.WindowID_Matching_PK);
			UIPK.StartEnmeyCarEngine();
		}
	}

    public void StopSpeedCheck()
    {
        StopCoroutine("StartSpeedCheck");
    }

	/// <summary>
	/// Runs once per frame until stopped. It accelerates toward the cap, and above the cap it
	/// decays only after speedDownTime milliseconds have passed since the last combo boost.
	/// </summary>
	IEnumerator StartSpeedCheck()
	{
        float speedMax = GameData.SpeedMax;
        // A SpeedMax of 0 means no mode cap, so the car's highSpeed is used.
        if (speedMax == 0)
        {
            speedMax = GameData.myCar.highSpeed;
        }

		while (true)
		{
			//当前速度小于速度上限，开始加速
			if (speed < speedMax)
			{
				// For example, aSpeed 10, a 0.02 s frame and accAddition 1.3 add 0.26 per frame.
				speed += GameData.myCar.aSpeed * Time.deltaTime * accAddition;
                //判断加速是否越界
                if (speed >= speedMax)
                {
                    speed = speedMax;
                }
            }
			//书评速度大于速度上限，并且处于速度超过上限一段时间后的状态（为了增加b++的可玩性）
			else if (speed > speedMax && 1000 * (Time.time - lastSpeedUpTime) > GameData.myCar.speedDownTime)
			{
				speed -= GameData.myCar.aSpeed * Time.deltaTime * accAddition;
			}
            // The wind effect is shown whenever speed is at or above the cap, including combo
            // overspeed.
            if (speed >= speedMax)
            {
                Controller.instace.windEffectObj.SetActive(true);
            }
            else
            {
                Controller.instace.windEffectObj.SetActive(false);
            }
			yield return 0;
		}
	}

    public void StopOilCheck()
    {
        StopCoroutine("StartOilCheck");
    }

	/// <summary>
	/// Each frame, oil eases toward oilChange, faster when falling (8) than when rising (5). Both
	/// values then burn expendOil × deltaTime × oilSave. Once oil reaches zero or below, the run
	/// ends as a death.
	/// </summary>
	IEnumerator StartOilCheck()
	{
		float plusOilSpeed = 5;
		float minusOilSpeed = 8;
		while (0 < oil)
		{
            // Oil use is suspended while the player is behind z = 0.
            while (Controller.instace.transform.position.z < 0)
            {
                yield return 0;
            }
			if (oilChange > oil)
			{
				oil = Mathf.Lerp(oil, oilChange, plusOilSpeed * Time.deltaTime);
			}
			else if (oilChange < oil)
			{
				oil = Mathf.Lerp(oil, oilChange, minusOilSpeed * Time.deltaTime);
			}

			oil -= GameData.myCar.expendOil * Time.deltaTime * oilSave;
			oilChange -= GameData.myCar.expendOil * Time.deltaTime * oilSave;
			yield return 0;
		}
        // Running dry counts as dying, so the run is a failure in every mode except PK, where
        // isPKWin is passed as false.
        JugeGameIsSuccess(true,false);
		isOver = true;
		yield return 0;
    }

    /// <summary>
    /// Only works when there is no mode speed cap. It adds comboAddSpeed percent of the gap between
    /// highSpeed and limitSpeed: with limit 120, high 100 and 25, speed rises by 5, clamped to
    /// limitSpeed.
    /// </summary>
    public void StartComboSpeedUp()
    {
        if (GameData.SpeedMax == 0)
        {
            // Recording the time delays the decay in StartSpeedCheck so the boost lasts.
            lastSpeedUpTime = Time.time;
            speed += (GameData.myCar.limitSpeed - GameData.myCar.highSpeed) * GameData.myCar.comboAddSpeed / 100f;
            if (speed > GameData.myCar.limitSpeed)
            {
                speed = GameData.myCar.limitSpeed;
            }
        }
    }

	#region PauseResume
	public void Pause()
	{
		// Pausing is allowed only during play or the countdown; any other state is ignored.
		if (GameState.GAMESTATE_GAME_PLAY != gameState &&
			gameState != GameState.GAMESTATE_COUNTDOWN)
		{
			return;
		}
		gameState = GameState.GAMESTATE_GAME_PAUSE;
		StopToPause();
	}

	public void Resume()
	{
		if (GameState.GAMESTATE_GAME_PAUSE != gameState)
		{
			return;
		}
		// Resuming replays the full countdown, which restarts the speed check and, where the task
		// uses oil, the oil check.
		StartCoroutine("StartCountdown");
	}

	public void StopToPause()
	{
		// The string overload is used because these coroutines were started by name.
		StopCoroutine("StartCountdown");
		StopOilCheck();
        StopSpeedCheck();
		if (null != runningCountdown)
		{
			Destroy(runningCountdown);
		}
		SoundManager.instance.StopSound(SoundManager.SoundType.SOUND_COUNTDOWN);
		// Stops SoundManager's pending run-sound coroutine so the engine sound does not start
		// while paused.
		SoundManager.instance.StopCoroutine("WaitToPlayRunSound");
		SoundManager.instance.StopRunSound();
		SoundManager.instance.StopFireBulletSound();
	}
	#endregion

	public void RestartGame()
	{
		// Stops the countdown, speed and oil loops at once; the state goes back to wait-for-start.
		StopAllCoroutines();
		SoundManager.instance.StopAllSound();

		gameState = GameState.GAMESTATE_WAIT_FOR_START;
		speed = 0;
		score = 0;
		distance = 0;
		coin = 0;
		diamond = 0;
		gem = 0;
        gemList.Clear();
        // The cleared list is then replaced by a fresh five-zero list.
        gemList = new List<int>(5) { 0, 0, 0, 0, 0 };
        gemScore = 0;
        gemComboCnt = 0;
        lastGem = 0;
        cardNum = 0;
		comboNum = 0;
		comboAllNum = 0;
		comboMaxNum = 0;
        // GetInitOil keeps the oil box bonus from the earlier PassiveSetup.
        oil = GetInitOil();
        oilChange = oil;
		inBonusTime = false;
		changeRoadSpeed = starterChangeRoadSpeed;
		isOver = false;
        isSuccess = false;

		//任务重置
		for (int i = 0; i < GameData.taskDatas.Count; i++)
		{
			// Task progress is zeroed before the task system is restarted at the end of this
			// method.
			GameData.taskDatas[i].taskValue = 0;
		}

		//占车核心逻辑重置
		if (GameData.gameMode == GameDefine.GameModeZhanche || GameData.gameMode == GameDefine.GameModeZhancheBoss || SpecialPlatformManager.instance.isSpPlatform)
		{
			ZhancheAILogic.instance.OnGameOver();
		}

		//道具重置
		UICardObj.instance.CloseCard();
        //task重置
        UIManager.GetInstance().GetGameWindowScript<UITask>(WindowID.WindowID_Task).ResetData();

        UIMatchSkill.instance.InitSkill();
		ExtraItemManager.instance.RestartGame();
		PatternSystem.instance.RestartGame();
		GameController.instace.cameraFol.RestartGame();
		Controller.instace.RestartGame();

        // Done after the collaborator resets so the task system restarts on a cleared scene.
        GameData.StartTaskSystem(GameData.GameTaskId);
        UIManager.GetInstance().HideWindow(WindowID.WindowID_MatchResult);
	}

    /// <summary>
    /// 尝试退出奖励模式
    /// </summary>
    public void TryExitBonus()
    {
        // Bonus time ends only when the magnet, missile, multiply and sprint timers are all zero
        // and the player is not on a special platform; otherwise nothing changes.
        if (Controller.instace.timeMagnet != 0 ||
                    Controller.instace.timeMissile != 0 ||
                    Controller.instace.timeMultiply != 0 ||
                    Controller.instace.timeSprint != 0 ||
                    SpecialPlatformManager.instance.isSpPlatform)
        {
            return;
        }
        else
        {
            inBonusTime = false;
        }
    }
}
