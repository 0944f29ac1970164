/*
 * Gives a boss item hit points that drop each time a player bullet or player missile enters its
 * trigger. At zero or below it plays its explosion effect, may add the boss-destroy score, and
 * hides itself. It then either ends the game as a failure or, on the special platform, marks the
 * boss as out. Awake and ResetData both refill hp from maxHP, so a reset boss starts again at full
 * health.
 */
using UnityEngine;

public class BossItem : Item
{
    /// <summary>
    /// Left at 0, the first player hit already drops hp to zero or below and destroys the boss.
    /// </summary>
    public int maxHP = 0;

    [HideInInspector]
    public int hp;

    void Awake()
    {
        hp = maxHP;
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag(GameDefine.ItemTagBullet))
        {
            BulletItem bullet = col.GetComponent<BulletItem>();
            // Only player shots hurt the boss; any other bullet type passes through and is not
            // hidden here.
            if (bullet.bulletType == BulletItem.BulletTypeEnum.BulletTypePlayer ||
                bullet.bulletType == BulletItem.BulletTypeEnum.BulletTypePlayerMissile)
            {
                hp -= bullet.hurtHP;

                // Example: with maxHP 100 and hurtHP 30, the fourth hit takes hp from 10 to -20
                // and runs the destroy path.
                if (hp <= 0)
                {
                    if (!SpecialPlatformManager.instance.isSpPlatform)
                    {
                        PlayBombEffect();
                        // Score is added only when the current task config has useScore set to 1,
                        // and the same amount is fed to TaskType8 mission progress.
                        if (ConfigData.instance.taskConfigs[GameData.GameTaskId].useScore == 1)
                        {
                            GameAttribute.gameAttribute.score += ConfigData.instance.GetScoreItemByID(ConfigData.ScoreTypeEnum.DESTROY_BOSS).addScore;
                            GameData.UpdateMissionTaskValue(ConfigData.TaskTypeEnum.TaskType8, ConfigData.instance.GetScoreItemByID(ConfigData.ScoreTypeEnum.DESTROY_BOSS).addScore);
                        }

                        HideObj();
                        // In normal play, the boss's death ends the run through
                        // JugeGameIsSuccess(false).
                        GameAttribute.gameAttribute.isOver = true;
                        GameAttribute.gameAttribute.JugeGameIsSuccess(false);
                    }
                    else
                    {
                        PlayBombEffect();
                        if (ConfigData.instance.taskConfigs[GameData.GameTaskId].useScore == 1)
                        {
                            GameAttribute.gameAttribute.score += ConfigData.instance.GetScoreItemByID(ConfigData.ScoreTypeEnum.DESTROY_BOSS).addScore;
                            GameData.UpdateMissionTaskValue(ConfigData.TaskTypeEnum.TaskType8, ConfigData.instance.GetScoreItemByID(ConfigData.ScoreTypeEnum.DESTROY_BOSS).addScore);
                        }
                        HideObj();
                        // On the special platform the run goes on; isSpOut is set instead of
                        // ending the game.
                        SpecialPlatformManager.instance.isSpOut = true;
                    }
                }

                // The bullet is hidden on every player hit, whether or not that hit killed the
                // boss.
                bullet.HideObj();
            }
        }
    }

    void PlayBombEffect()
    {
        if (null != effectHit)
        {
            GameObject Hiteffect = (GameObject)Instantiate(effectHit, transform.position, Quaternion.identity);
            // The effect is placed under the boss's parent rather than under the boss, which is
            // about to be hidden.
            Hiteffect.transform.parent = transform.parent;
        }
    }

    public override void ResetData()
    {
        base.ResetData();
        hp = maxHP;
    }
}
