/*
 * Moves the game onto and off a special platform through a single manager instance.
 * EnterSpecialPlatform pauses the speed check and puts the static speed in place of
 * GameData.SpeedMax. It then parks the player at z -9980, starts the boss AI and music for BOSS,
 * restarts the check, and gives PatternSystem the old position and old max speed. OnSpOver can add
 * the platform score to the game score with a popup, restores the music and calls ResetData. The
 * static score, bossID, speed and useSpScore values are class-wide and outlive any one instance.
 */
using UnityEngine;
using System.Collections;
using BriroFen;

public class SpecialPlatformManager : MonoBehaviour {

    public static SpecialPlatformManager instance;
    [HideInInspector]
    public bool isSpPlatform = false;
    [HideInInspector]
    public bool isSpOut = false;
    public GameObject SpResultEff;

    public int wrongCardMinusScore;
    public int hitByBossMinusScore;

    private SpecialPlatformType curType;

    private static int _score = 0;
    private static int _bossID = 1;
    private static float _speed = 1;
    private static bool _useSpScore = false;
    /// <summary>
    /// Reading the score raises _score to 10000 and stores that value. For example, _score 2500
    /// reads as 10000, and a later read also returns 10000.
    /// </summary>
    public static int score
    {
        get 
        {
            //socre最低10000
            if (_score < 10000)
            {
                _score = 10000;
            }
            return _score;
        }
        set 
        {
            _score = value;
        }
    }
    public static int bossID
    {
       get 
       {
           return _bossID;
       }
       set 
       {
           _bossID = value;
       }
    }

    public static float speed
    {
        get
        {
            return _speed;
        }
        set
        {
            _speed = value;
        }
    }

    public static bool useSpScore
    {
        get
        {
            return _useSpScore;
        }
        set
        {
            _useSpScore = value;
        }
    }

    void Awake()
    {
        // Other scripts reach the manager through instance, and the last Awake to run wins.
        instance = this;
    }

    public void DoBossAI(int bossID)
    {
        ZhancheAILogic.instance.StartPlayerAI();
        ZhancheAILogic.instance.StartBossAI(bossID);
    }

    public void DoPlaneAI()
    {
        this.StartCoroutine("PlaneAI");
    }

    public void EnterSpecialPlatform(SpecialPlatformType type)
    {
        curType = type;

        GameAttribute.gameAttribute.StopSpeedCheck();

        // The old SpeedMax is kept so PatternSystem receives it together with the recycle
        // position.
        float tempSpeed = GameData.SpeedMax;
        GameData.SpeedMax = speed;
        // A speed of 0 or less still becomes SpeedMax, but the current GameAttribute speed is left
        // as it is.
        if (speed > 0)
        {
            GameAttribute.gameAttribute.speed = speed;
        }

        // The position is read before the player is moved to z -9980, so PatternSystem gets the
        // place the player came from.
        Vector3 playerRecylePos = Controller.instace.gameObject.transform.position;
        Controller.instace.transform.position = new Vector3(0, 0, -9980);


        EffectManager.instance.PlayEffect(EffectManager.EffectType.EffECT_ENTER_REWARD);

        if (type == SpecialPlatformType.REWARD_COIN)
        {
        }
        else if (type == SpecialPlatformType.REWARD_GEM)
        {
        }
        else if (type == SpecialPlatformType.BOSS)
        {
            DoBossAI(bossID);
            SoundManager.instance.StopBackMusic();
            SoundManager.instance.PlayingSound(SoundManager.SoundType.SOUND_BOSS_APPEAR, true, 1);
        }
        else if (type == SpecialPlatformType.PLANE)
        {
        }
        else if (type == SpecialPlatformType.CARD)
        {
        }

        // The coroutine is started by name on GameAttribute, so it runs on that object and not on
        // this manager.
        GameAttribute.gameAttribute.StartCoroutine("StartSpeedCheck");

        PatternSystem.instance.EnterRewardPlatform(playerRecylePos, tempSpeed, type);
        
    }

    public void OnSpOver()
    {
        if (useSpScore)
        {
            // This read goes through the clamping getter, so at least 10000 is added. A _score of
            // 0 still adds 10000, and the label shows the same value.
            GameAttribute.gameAttribute.score += score;
            GameObject SpResultShow = (GameObject)GameObject.Instantiate(this.SpResultEff, this.transform.position, Quaternion.identity);
            SpResultShow.transform.parent = UIManager.GetInstance().UIRoot;
            SpResultShow.transform.localScale = Vector3.one;
            SpResultShow.transform.localPosition = Vector3.zero;
            GameUtility.FindDeepChild(SpResultShow, "Label").gameObject.GetComponent<UILabel>().text = "积分 + " + score.ToString();
        }
        SoundManager.instance.StartBackMusic();
        SoundManager.instance.StopSound(SoundManager.SoundType.SOUND_BOSS_APPEAR);
        SoundManager.instance.StopFireBulletSound();

        // ResetData runs whether or not the score was used. It zeroes _score and closes the AI and
        // the cards.
        ResetData();
    }

    public void ResetData()
    {
        // The backing field is zeroed directly, and the next read of score brings it back to
        // 10000.
        _score = 0;
        curType = SpecialPlatformType.NONE;
        ZhancheAILogic.instance.OnGameOver();
        UICardObj.instance.CloseCard();
    }

    public IEnumerator BossAI()
    {
        yield return 0;
    }

    /// <summary>
    /// NONE means no platform is active, and ResetData returns curType to it.
    /// </summary>
    public enum SpecialPlatformType
    {
        NONE,
        REWARD_GEM,
        REWARD_COIN,
        BOSS,
        PLANE,
        CARD
    }
}
