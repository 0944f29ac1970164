/*
 * Collects a coin. It plays a sound and adds score only when the current task's useScore is 1. It
 * adds coins, scaled when the multiplier is active, updates TaskType4, and then hides or returns
 * the coin. StartMagnet pulls the coin toward a target and collects it through HitCoin directly,
 * bypassing ItemGet.
 */
using UnityEngine;
using System.Collections;

public class CoinItem : Item 
{
    public int coinAdd;

    public Animation m_anim;

    public override void ItemGet()
    {
        base.ItemGet();

        HitCoin();
    }
    private void HitCoin()
    {
        SoundManager.instance.PlayingSound(SoundManager.SoundType.SOUND_GET_COIN, 1f);
        if (ConfigData.instance.taskConfigs[GameData.GameTaskId].useScore == 1)
        {
            GameAttribute.gameAttribute.score += ConfigData.instance.GetScoreItemByID(ConfigData.ScoreTypeEnum.GET_COIN).addScore;
            GameData.UpdateMissionTaskValue(ConfigData.TaskTypeEnum.TaskType8, ConfigData.instance.GetScoreItemByID(ConfigData.ScoreTypeEnum.GET_COIN).addScore);
        }

        if (Controller.instace.timeMultiply > 0f)
        {
            // multiplyRate is a percentage. For example, a rate of 200 with coinAdd 5 adds 10
            // coins.
            GameAttribute.gameAttribute.coin += Controller.instace.multiplyRate * coinAdd / 100f;
            GameObject g = Instantiate(baojiEff, transform.position, Quaternion.identity) as GameObject;
        }
        else
        {
            GameAttribute.gameAttribute.coin += coinAdd;
        }
        
        
        GameData.UpdateMissionTaskValue(ConfigData.TaskTypeEnum.TaskType4, 0f);

        if (isExtra)
        {
            ExtraItemManager.instance.RemoveItem(gameObject);
        }
        else
        {
            HideObj();
        }
    }

    //コインを吸収する
    public void StartMagnet(GameObject targetObj)
    {
        StartCoroutine(UseAbsorb(targetObj));
    }
    /// <summary>
    /// Each frame the coin faces the target and moves 30 units per second toward it. When it comes
    /// within 0.6 units it is collected and the loop stops.
    /// </summary>
    IEnumerator UseAbsorb(GameObject targetObj)
    {
        bool isLoop = true;

        while (isLoop)
        {
            Vector3 targetPos = targetObj.transform.position;
            transform.LookAt(targetPos);
            transform.Translate(Vector3.forward * 30f * Time.smoothDeltaTime);

            if (Vector3.Distance(this.transform.position, targetObj.transform.position) < 0.6f)
            {
                isLoop = false;
                this.HitCoin();
            }

            yield return 0;
        }
    }

    //リソースリセット
    public override void ResetProperty()
    {
        // This override does not call base.ResetProperty. It restores only physics, animation
        // speed and the extra flag.
        m_rigid.isKinematic = true;
        m_rigid.useGravity = false;

        m_anim["CoinAnimation"].speed = 1f;

        isExtra = false;
    }
}
