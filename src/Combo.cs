/*
 * Tracks combos and awards them in two ways: a car with isComboOK leaving this trigger calls
 * FinishCombo, and StarCombo runs the CalcCombo countdown. CalcCombo awards a combo if
 * isComboReady is still set and no car hit came before the 0.4 s run out. Both paths share
 * lastComboTime: an award within 2 s of the previous one raises comboNum, and a later one resets
 * it to 1. Score and mission counters live on GameAttribute and GameData, and this component only
 * updates them. Triggers do nothing outside the GAMESTATE_GAME_PLAY state.
 */
using UnityEngine;
using System.Collections;

public class Combo : MonoBehaviour {
    /// <summary>
    /// Set in Awake, so with several Combo components the last one to wake is the one held here.
    /// </summary>
    public static Combo instance;
    public bool isComboReady = false;
    /// <summary>
    /// Seconds left in the current CalcCombo countdown. It is set back to 0.4 after each run and on
    /// each frame where isCarHit is true.
    /// </summary>
    private float comboTime = 0.4f;
    public bool isCarHit = false;

    private float comboReadyTime = 0;
    /// <summary>
    /// Time.time of the last award, starting at 0. Example: awards at t=10 and t=11.5 give comboNum
    /// 1 then 2, but a third award at t=13.6 resets comboNum to 1.
    /// </summary>
    private float lastComboTime = 0;
    public GameObject comboEff;
    public GameObject sparkEff;
    public GameObject comboWindEff;
    /// <summary>
    /// Combo label effect from the most recent award, kept so that StopCombo can remove it.
    /// </summary>
    private GameObject eff;

    void Awake()
    {
        instance = this;
    }
	
	/// <summary>
	/// Apart from the state check this handler does nothing; combos are finished on exit instead.
	/// </summary>
	void OnTriggerEnter(Collider col)
    {
        if (GameAttribute.gameAttribute.gameState != GameState.GAMESTATE_GAME_PLAY)
        {
            return;
        }
	}
	
	void OnTriggerExit(Collider col)
    {
        if (GameAttribute.gameAttribute.gameState != GameState.GAMESTATE_GAME_PLAY)
        {
            return;
        }

        if (col.CompareTag(GameDefine.ItemTagCar))
        {
            // Assumes every car-tagged collider carries a CarItem.
            if (col.gameObject.GetComponent<CarItem>().isComboOK)
            {
                FinishCombo();
            }
        }
    }

    public void FinishCombo()
    {
        SoundManager.instance.PlayingSound(SoundManager.SoundType.SOUND_FINISH_COMBO,1);
        GameData.SendTaskMessage(ConfigData.TaskEnum.TASK_COMBO, 1);
        SoundManager.instance.PlayEncourageSound();
        GameAttribute.gameAttribute.comboAllNum ++;
        GameData.UpdateMissionTaskValue(ConfigData.TaskTypeEnum.TaskType8, ConfigData.instance.GetScoreItemByID(ConfigData.ScoreTypeEnum.PERFECT).addScore);
        GameAttribute.gameAttribute.StartComboSpeedUp();
        if (Time.time - lastComboTime <= 2.0){
            GameAttribute.gameAttribute.comboNum++;
        }
        else
        {
            GameAttribute.gameAttribute.comboNum = 1;
        }
        //刷新最大combo数
        if (GameAttribute.gameAttribute.comboNum > GameAttribute.gameAttribute.comboMaxNum)
        {
            // Score for a combo is only added when the combo sets a new maximum, and only if the
            // current task's config has useScore equal to 1.
            GameAttribute.gameAttribute.comboMaxNum = GameAttribute.gameAttribute.comboNum;
            GameData.UpdateMissionTaskValue(ConfigData.TaskTypeEnum.TaskType7, 0);

            if (ConfigData.instance.taskConfigs[GameData.GameTaskId].useScore == 1)
            {
                int mComboNum = GameAttribute.gameAttribute.comboMaxNum;

                // Score grows linearly with the new maximum. Example: with PERFECT 100,
                // PERFECT_COMBO 20 and a max of 3, the award is 100 + 20 × 2 = 140.
                int score = ConfigData.instance.GetScoreItemByID(ConfigData.ScoreTypeEnum.PERFECT).addScore +
                    ConfigData.instance.GetScoreItemByID(ConfigData.ScoreTypeEnum.PERFECT_COMBO).addScore * (mComboNum - 1);
                GameAttribute.gameAttribute.score += score;
                GameData.UpdateMissionTaskValue(ConfigData.TaskTypeEnum.TaskType8, score);
            }
        }
        GameData.UpdateMissionTaskValue(ConfigData.TaskTypeEnum.TaskType6, 0);
        lastComboTime = Time.time;
        // The label effect is shifted one unit along -z and shows "x" plus comboNum. Unlike the
        // spark and wind effects it is not parented to the controller.
        eff = (GameObject)Instantiate(comboEff, this.transform.position, Quaternion.identity );
        eff.transform.position = eff.transform.position -Vector3.forward;
        BriroFen.GameUtility.FindDeepChild(eff, "Sprite/Label").gameObject.GetComponent<UILabel>().text = "x" + GameAttribute.gameAttribute.comboNum.ToString();
        GameObject sparkObj = (GameObject)Instantiate(sparkEff, this.transform.position, Quaternion.identity);
        sparkObj.transform.position = sparkObj.transform.position - Vector3.forward;
        // Parenting the spark to the controller makes it follow the player.
        sparkObj.transform.parent = Controller.instace.transform;

        GameObject windComboEff = (GameObject)Instantiate(comboWindEff, this.transform.position, Quaternion.identity);
        windComboEff.transform.position = windComboEff.transform.position - Vector3.forward;
        windComboEff.transform.parent = Controller.instace.transform;

        Debug.Log("comboNum = " + GameAttribute.gameAttribute.comboNum + ",  comboAllNum = " + GameAttribute.gameAttribute.comboAllNum);
    }

    public void StopCombo()
    {
        // This also ends a running CalcCombo. When called from inside CalcCombo, that coroutine
        // stops at its next yield, with comboTime already reset to 0.4.
        StopAllCoroutines();
        if (eff != null && eff.gameObject.activeSelf)
        {
            eff.SetActive(false);
            Destroy(eff);
        }
    }
	
	/// <summary>
	/// Each call starts its own CalcCombo. Two at once would share comboTime and count it down
	/// twice per frame.
	/// </summary>
	public void StarCombo()
    {
        StartCoroutine(CalcCombo());
	}
	
	public IEnumerator CalcCombo()
    {

        // The loop yields once per frame. It subtracts that frame's deltaTime unless a car hit is
        // flagged; a hit instead resets the timer and clears isComboReady.
        while (comboTime > 0)
        {
            if (!isCarHit)
            {
                comboTime -= Time.deltaTime;
            }
            else
            {
                //如果碰撞到car
                comboTime = 0.4f;
                isComboReady = false;
                StopCombo();
            }
            yield return new WaitForEndOfFrame();
        }

		// Mirrors FinishCombo's scoring without its sounds, task message or extra effects, so
		// scoring changes belong in both.
		if (isComboReady && !isCarHit) {
            // This path is reached only if the countdown ran out with isComboReady still true and
            // no car hit flagged.
            GameAttribute.gameAttribute.comboAllNum ++;
            GameData.UpdateMissionTaskValue(ConfigData.TaskTypeEnum.TaskType8 , ConfigData.instance.GetScoreItemByID(ConfigData.ScoreTypeEnum.PERFECT).addScore);
            GameAttribute.gameAttribute.StartComboSpeedUp();
			if(Time.time - lastComboTime <= 2.0){
                GameAttribute.gameAttribute.comboNum ++;
			}
			else
			{
				GameAttribute.gameAttribute.comboNum = 1;
			}
			//刷新最大combo数
			if (GameAttribute.gameAttribute.comboNum > GameAttribute.gameAttribute.comboMaxNum){
				GameAttribute.gameAttribute.comboMaxNum = GameAttribute.gameAttribute.comboNum;
                GameData.UpdateMissionTaskValue(ConfigData.TaskTypeEnum.TaskType7, 0);

                if (ConfigData.instance.taskConfigs[GameData.GameTaskId].useScore == 1)
                {
                    int mComboNum = GameAttribute.gameAttribute.comboMaxNum;

                    int score = ConfigData.instance.GetScoreItemByID(ConfigData.ScoreTypeEnum.PERFECT).addScore +
                        ConfigData.instance.GetScoreItemByID(ConfigData.ScoreTypeEnum.PERFECT_COMBO).addScore * (mComboNum - 1);
                    GameAttribute.gameAttribute.score += score;
                    GameData.UpdateMissionTaskValue(ConfigData.TaskTypeEnum.TaskType8, score);
                }
			}
            GameData.UpdateMissionTaskValue(ConfigData.TaskTypeEnum.TaskType6, 0);
            lastComboTime = Time.time;
			// This effect is placed at the trigger's position with no -z offset.
			eff = (GameObject)Instantiate(comboEff,this.transform.position,Quaternion.identity);
            BriroFen.GameUtility.FindDeepChild(eff, "Sprite/Label").gameObject.GetComponent<UILabel>().text = "x" + GameAttribute.gameAttribute.comboNum.ToString();
			Debug.Log("comboNum = " + GameAttribute.gameAttribute.comboNum + ",  comboAllNum = " + GameAttribute.gameAttribute.comboAllNum);
		}
		// Awarded or not, the next countdown lasts 0.4 s again.
		comboTime = 0.4f;
	}
}
