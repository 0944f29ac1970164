/*
 * Handles a collectible gem on the track. Picking it up through ItemGet, or the magnet coroutine
 * reaching its target, runs HitGem. HitGem plays a sound chosen by gem type and adds multiplied
 * gems. In one level type it also updates score, per-type counts and a three-in-a-row combo streak
 * kept in GameAttribute, then hides or releases the object. While the gem waits, three coroutines
 * can move it: a one-lane shift, a two-sweep Crasy move with spin, and a magnet pull. Each public
 * Start method stops every coroutine on this component first, so only the newest movement runs.
 */
using UnityEngine;
using System.Collections;
using BriroFen;
using System;

public class GemItem : Item
{
    /// <summary>
    /// Prefab spawned at the gem's position on pickup in the LevelTypeBaoshi level type; it must
    /// contain a child named "Label" with a UILabel, whose text becomes "+gemAdd".
    /// </summary>
    public GameObject labelEff;

    public enum GemChangeRoadEnum
    {
        Null,
        GemTypeNormal,
        GemTypeChangeRoad,
        GemTypeCrasy
    };

    /// <summary>
    /// Values 1 to 5 serve as ids: HitGem uses (int)gemType - 1 as the gemList index and stores
    /// (int)gemType in lastGem, where 0 means no streak.
    /// </summary>
    public enum GemTypeEnum
    {
        NULL = 0,
        GemType1 = 1,
        GemType2 = 2,
        GemType3 = 3,
        GemType4 = 4,
        GemType5 = 5
    };

    public GemTypeEnum gemType = GemTypeEnum.NULL;
    /// <summary>
    /// Base gem amount for this pickup: added to gemScore, shown on the label, and scaled by
    /// multiplyRate while timeMultiply is running.
    /// </summary>
    public int gemAdd;
    public GemChangeRoadEnum gemRoadType = GemChangeRoadEnum.Null;

    /// <summary>
    /// Runs the base pickup handling before the gem-specific effects.
    /// </summary>
    public override void ItemGet()
    {
        base.ItemGet();

        HitGem();
    }

    /// <summary>
    /// Shared pickup routine, reached from ItemGet and from UseAbsorb. UseAbsorb calls it directly,
    /// so the base ItemGet step is skipped on a magnet pickup.
    /// </summary>
    void HitGem()
    {
        // A gem left at NULL matches no branch and plays no sound.
        if(gemType == GemTypeEnum.GemType1)
            SoundManager.instance.PlayingSound(SoundManager.SoundType.SOUND_GET_GEM1, 1.0f);
        else if (gemType == GemTypeEnum.GemType2)
            SoundManager.instance.PlayingSound(SoundManager.SoundType.SOUND_GET_GEM2, 1.0f);
        else if (gemType == GemTypeEnum.GemType3)
            SoundManager.instance.PlayingSound(SoundManager.SoundType.SOUND_GET_GEM3, 1.0f);
        else if (gemType == GemTypeEnum.GemType4)
            SoundManager.instance.PlayingSound(SoundManager.SoundType.SOUND_GET_GEM4, 1.0f);
        else if (gemType == GemTypeEnum.GemType5)
            SoundManager.instance.PlayingSound(SoundManager.SoundType.SOUND_GET_GEM5, 1.0f);

        // The gem bonus applies only while the multiply timer is positive. It is truncated to int;
        // for example, multiplyRate 150 and gemAdd 10 give (int)(150 * 10 / 100.0f) = 15 gems.
        if (Controller.instace.timeMultiply > 0)
        {
            GameAttribute.gameAttribute.gem += (int)(Controller.instace.multiplyRate * gemAdd / 100.0f);

            GameObject eff = (GameObject)GameObject.Instantiate(baojiEff, this.transform.position, Quaternion.identity);
        }

        // The current task's config decides between the per-gem scoring and combo path and the
        // mission-counter path.
        ConfigData.LevelTypeEnum type = ConfigData.instance.taskConfigs[GameData.GameTaskId].type;

        if (type == ConfigData.LevelTypeEnum.LevelTypeBaoshi)
        {
            // Score is added only for tasks whose useScore flag is 1.
            if (ConfigData.instance.taskConfigs[GameData.GameTaskId].useScore == 1)
                GameAttribute.gameAttribute.score += ConfigData.instance.GetScoreItemByID(ConfigData.ScoreTypeEnum.GET_GEM).addScore;

            // gemType must be GemType1 to GemType5 here; NULL would give index -1.
            GameAttribute.gameAttribute.gemList[(int)gemType - 1]++;
            GameAttribute.gameAttribute.gemScore += gemAdd;

            // The label instance is not parented, so it stays at the pickup point in world space.
            GameObject label = (GameObject)GameObject.Instantiate(labelEff, this.transform.position, Quaternion.identity);
            GameUtility.FindDeepChild(label, "Label").gameObject.GetComponent<UILabel>().text = "+" + gemAdd.ToString();

            // During bonus time the streak state is left untouched, neither advanced nor reset.
            if (!GameAttribute.gameAttribute.inBonusTime)
            {
                // Streak trace for three type-3 gems after a type-2: lastGem becomes 3 and the
                // count 1; the next makes the count 2; the third finds count 2 and fires the
                // combo.
                if (GameAttribute.gameAttribute.lastGem == (int)gemType)
                {
                    // The third consecutive gem of the same type triggers the combo.
                    if (GameAttribute.gameAttribute.gemComboCnt == 2)
                    {
                        Controller.instace.DoComboEff(gemType);
                        if (ConfigData.instance.taskConfigs[GameData.GameTaskId].useScore == 1)
                            GameAttribute.gameAttribute.score += ConfigData.instance.GetScoreItemByID(ConfigData.ScoreTypeEnum.GEM_COMBO).addScore;

                        SoundManager.instance.PlayEncourageSound();
                        UIManager.GetInstance().GetGameWindowScript<UIMatchingHouzidao>(WindowID.WindowID_Matching_Houzidao).PlayComboEff();
                        // Setting lastGem to 0 after a combo means the next gem, whose type is at
                        // least 1, always starts a fresh streak at 1.
                        GameAttribute.gameAttribute.gemComboCnt = 0;
                        GameAttribute.gameAttribute.lastGem = 0;
                        Debug.Log("combo!!:" + (int)gemType);
                    }
                    else
                    {
                        GameAttribute.gameAttribute.gemComboCnt++;
                    }
                }
                else
                {
                    // A gem of a different type starts a new streak counting itself.
                    GameAttribute.gameAttribute.lastGem = (int)gemType;
                    GameAttribute.gameAttribute.gemComboCnt = 1;
                }
            }
        }
        else
        {
            // In the other level types the per-type counts, combo and label are skipped, and only
            // the mission values for TaskType5 and TaskType8 are updated.
            GameData.UpdateMissionTaskValue(ConfigData.TaskTypeEnum.TaskType5, 0.0f);
            GameData.UpdateMissionTaskValue(ConfigData.TaskTypeEnum.TaskType8, ConfigData.instance.GetScoreItemByID(ConfigData.ScoreTypeEnum.GET_GEM).addScore);
        }

        // Extra items are handed back to ExtraItemManager; regular ones are only hidden.
        if (isExtra)
        {
            ExtraItemManager.instance.RemoveItem(gameObject);
        }
        else
        {
            HideObj();
        }

    }

    /// <summary>
    /// Stops any running movement, including a magnet pull, before starting the one-lane shift.
    /// </summary>
    public void StartGemChangeRoad()
    {
        StopAllCoroutines();
        StartCoroutine(GemChangeRoad());
    }

    /// <summary>
    /// Moves the gem one lane sideways at 2 units per second along its own right axis, or leaves it
    /// where it is, depending on MyRandom.
    /// </summary>
    IEnumerator GemChangeRoad()
    {
        float gemChangeRoadSpeed = 2.0f;
        float forwardSpeed = 0.0f;
        float nowPosX = this.transform.localPosition.x;
        float targetPosX = nowPosX;
        // The branches below use the result only as 0 or not 0.
        int rand_value = MyRandom.Range(0, 2);

        // Lane matching uses exact float equality, so the gem must sit exactly on a GameDefine
        // lane x. Any other x, including RightPosX, falls to the final else branch.
        if (targetPosX == GameDefine.LeftPosX)
        {
            // From LeftPosX the gem moves inward only when the random value is 0; otherwise the
            // target stays equal to the current x and no loop runs.
            if (rand_value == 0)
            {
                targetPosX = GameDefine.SubleftPosX;
            }
        }
        else if (targetPosX == GameDefine.SubleftPosX)
        {
            if (rand_value == 0)
            {
                targetPosX = GameDefine.LeftPosX;
            }
            else
            {
                targetPosX = GameDefine.SubrightPosX;
            }
        }
        else if (targetPosX == GameDefine.SubrightPosX)
        {
            if (rand_value == 0)
            {
                targetPosX = GameDefine.SubleftPosX;
            }
            else
            {
                targetPosX = GameDefine.RightPosX;
            }
        }
        else
        {
            // The outermost right position moves inward to SubrightPosX only on a 0; otherwise it
            // stays put.
            if (rand_value == 0)
            {
                targetPosX = GameDefine.SubrightPosX;
            }
        }

        float tmpPosX = (targetPosX + nowPosX) / 2;

        // When the target equals the current x, neither branch runs and the coroutine ends at
        // once.
        if (targetPosX > nowPosX)
        {
            // Translate works in the object's own space while the loop checks localPosition.x, so
            // the loop ends once the parent-space x reaches the target, one frame per step.
            while (targetPosX > this.transform.localPosition.x)
            {
                this.transform.Translate((Vector3.right + Vector3.forward * forwardSpeed) * gemChangeRoadSpeed * Time.deltaTime);
                yield return 0;
            }
            // The last frame's step can overshoot the lane, so x is snapped back exactly onto it.
            if (this.transform.localPosition.x > targetPosX)
            {
                this.transform.localPosition = new Vector3(targetPosX, this.transform.localPosition.y, this.transform.localPosition.z);
            }
        }
        else if (targetPosX < nowPosX)
        {
            while (targetPosX < this.transform.localPosition.x)
            {
                this.transform.Translate((Vector3.left + Vector3.forward * forwardSpeed) * gemChangeRoadSpeed * Time.deltaTime);
                yield return 0;
            }

            if (this.transform.localPosition.x < targetPosX)
            {
                this.transform.localPosition = new Vector3(targetPosX, this.transform.localPosition.y, this.transform.localPosition.z);
            }
        }
    }

    /// <summary>
    /// Stops any lane movement so the magnet pull alone drives the gem toward targetObj.
    /// </summary>
    public void StartMagnet(GameObject targetObj)
    {
        StopAllCoroutines();
        StartCoroutine(UseAbsorb(targetObj));
    }

    /// <summary>
    /// Chases a target that may itself be moving, re-aiming every frame, until it is within 0.6
    /// units. Then it collects the gem through HitGem and ends.
    /// </summary>
    IEnumerator UseAbsorb(GameObject targetObj)
    {
        bool isLoop = true;
        while (isLoop)
        {
            Vector3 targetPos = targetObj.transform.position;

            this.transform.LookAt(targetPos);
            // The step is 60 units per second scaled by smoothDeltaTime; at about 0.0167 s per
            // frame that is roughly 1 unit per frame.
            this.transform.Translate(Vector3.forward * 60 * Time.smoothDeltaTime);

            if (Vector3.Distance(this.transform.position, targetObj.transform.position) < 0.6f)
            {
                isLoop = false;
                HitGem();
            }

            yield return 0;
        }
    }

    /// <summary>
    /// Stops any other movement before starting the Crasy sweep.
    /// </summary>
    public void StartCrasyCarChangeRoad()
    {
        StopAllCoroutines();
        StartCoroutine(CrasyChangeRoad());
    }

    /// <summary>
    /// Sweeps the gem across to the far outer lane and back at 3 units per second while spinning 30
    /// degrees per second about the up axis. Because Translate uses the object's own axes, the spin
    /// also turns the direction of travel. No final snap is applied, so x can end just past
    /// LeftPosX or RightPosX.
    /// </summary>
    IEnumerator CrasyChangeRoad()
    {
        float gemChangeRoadSpeed = 3.0f;
        float forwardSpeed = 0.0f;
        float nowPosX = this.transform.localPosition.x;
        float targetPosX = nowPosX;

        // Starting on LeftPosX, the gem goes right to RightPosX and then back left to LeftPosX.
        if (nowPosX == GameDefine.LeftPosX)
        {
            targetPosX = GameDefine.RightPosX;
            while (targetPosX > this.transform.localPosition.x)
            {
                // The yaw direction flips with each sweep: up while moving right, down while
                // moving left.
                this.transform.Rotate(Vector3.up * Time.deltaTime * gemChangeRoadSpeed * 10.0f);
                this.transform.Translate((Vector3.right + Vector3.forward * forwardSpeed) * gemChangeRoadSpeed * Time.deltaTime);
                yield return 0;
            }

            targetPosX = GameDefine.LeftPosX;
            while (targetPosX < this.transform.localPosition.x)
            {
                this.transform.Rotate(Vector3.down * Time.deltaTime * gemChangeRoadSpeed * 10.0f);
                this.transform.Translate((Vector3.left + Vector3.forward * forwardSpeed) * gemChangeRoadSpeed * Time.deltaTime);
                yield return 0;
            }
        }
        else if (nowPosX == GameDefine.SubleftPosX)
        {
            // From either inner lane, MyRandom picks which outer lane is reached first; the gem
            // then crosses to the other outer lane and stays there.
            int randValue = MyRandom.Range(0, 2);
            if (randValue == 0)
            {
                targetPosX = GameDefine.LeftPosX;
                while (targetPosX < this.transform.localPosition.x)
                {
                    this.transform.Rotate(Vector3.down * Time.deltaTime * gemChangeRoadSpeed * 10.0f);
                    this.transform.Translate((Vector3.left + Vector3.forward * forwardSpeed) * gemChangeRoadSpeed * Time.deltaTime);
                    yield return 0;
                }

                targetPosX = GameDefine.RightPosX;
                while (targetPosX > this.transform.localPosition.x)
                {
                    this.transform.Rotate(Vector3.up * Time.deltaTime * gemChangeRoadSpeed * 10.0f);
                    this.transform.Translate((Vector3.right + Vector3.forward * forwardSpeed) * gemChangeRoadSpeed * Time.deltaTime);
                    yield return 0;
                }
            }
            else
            {
                targetPosX = GameDefine.RightPosX;
                while (targetPosX > this.transform.localPosition.x)
                {
                    this.transform.Rotate(Vector3.up * Time.deltaTime * gemChangeRoadSpeed * 10.0f);
                    this.transform.Translate((Vector3.right + Vector3.forward * forwardSpeed) * gemChangeRoadSpeed * Time.deltaTime);
                    yield return 0;
                }

                targetPosX = GameDefine.LeftPosX;
                while (targetPosX < this.transform.localPosition.x)
                {
                    this.transform.Rotate(Vector3.down * Time.deltaTime * gemChangeRoadSpeed * 10.0f);
                    this.transform.Translate((Vector3.left + Vector3.forward * forwardSpeed) * gemChangeRoadSpeed * Time.deltaTime);
                    yield return 0;
                }
            }
        }
        else if (nowPosX == GameDefine.SubrightPosX)
        {
            int randValue = MyRandom.Range(0, 2);
            if (randValue == 0)
            {
                targetPosX = GameDefine.LeftPosX;
                while (targetPosX < this.transform.localPosition.x)
                {
                    this.transform.Rotate(Vector3.down * Time.deltaTime * gemChangeRoadSpeed * 10.0f);
                    this.transform.Translate((Vector3.left + Vector3.forward * forwardSpeed) * gemChangeRoadSpeed * Time.deltaTime);
                    yield return 0;
                }

                targetPosX = GameDefine.RightPosX;
                while (targetPosX > this.transform.localPosition.x)
                {
                    this.transform.Rotate(Vector3.up * Time.deltaTime * gemChangeRoadSpeed * 10.0f);
                    this.transform.Translate((Vector3.right + Vector3.forward * forwardSpeed) * gemChangeRoadSpeed * Time.deltaTime);
                    yield return 0;
                }
            }
            else
            {
                targetPosX = GameDefine.RightPosX;
                while (targetPosX > this.transform.localPosition.x)
                {
                    this.transform.Rotate(Vector3.up * Time.deltaTime * gemChangeRoadSpeed * 10.0f);
                    this.transform.Translate((Vector3.right + Vector3.forward * forwardSpeed) * gemChangeRoadSpeed * Time.deltaTime);
                    yield return 0;
                }

                targetPosX = GameDefine.LeftPosX;
                while (targetPosX < this.transform.localPosition.x)
                {
                    this.transform.Rotate(Vector3.down * Time.deltaTime * gemChangeRoadSpeed * 10.0f);
                    this.transform.Translate((Vector3.left + Vector3.forward * forwardSpeed) * gemChangeRoadSpeed * Time.deltaTime);
                    yield return 0;
                }
            }
        }
        else
        {
            // RightPosX, and any x not on a lane, sweeps left to LeftPosX first and then back to
            // RightPosX.
            targetPosX = GameDefine.LeftPosX;
            while (targetPosX < this.transform.localPosition.x)
            {
                this.transform.Rotate(Vector3.down * Time.deltaTime * gemChangeRoadSpeed * 10.0f);
                this.transform.Translate((Vector3.left + Vector3.forward * forwardSpeed) * gemChangeRoadSpeed * Time.deltaTime);
                yield return 0;
            }

            targetPosX = GameDefine.RightPosX;
            while (targetPosX > this.transform.localPosition.x)
            {
                this.transform.Rotate(Vector3.up * Time.deltaTime * gemChangeRoadSpeed * 10.0f);
                this.transform.Translate((Vector3.right + Vector3.forward * forwardSpeed) * gemChangeRoadSpeed * Time.deltaTime);
                yield return 0;
            }
        }
    }

    /// <summary>
    /// Makes the rigidbody kinematic without gravity, so only these scripts move the gem. It also
    /// clears isExtra, so a reused gem is hidden rather than handed to ExtraItemManager unless it
    /// is marked again.
    /// </summary>
    public override void ResetProperty()
    {
        m_rigid.isKinematic = true;
        m_rigid.useGravity = false;
        this.isExtra = false;
    }
}
