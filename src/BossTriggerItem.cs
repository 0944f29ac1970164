/*
 * When the player collects this item, it stops the background music, plays the boss-appear sound,
 * spawns the alarm effect, raises the speed cap to 25 and restarts the speed check. After three
 * seconds of unpaused play it starts the boss AI with bossAIId and hides itself.
 */
using UnityEngine;
using System.Collections;

public class BossTriggerItem : Item
{
    public int bossAIId = 0;

    public GameObject JingbaoEff;   //警报特效

    public override void ItemGet()
    {
        base.ItemGet();

        SoundManager.instance.StopBackMusic();
        SoundManager.instance.PlayingSound(SoundManager.SoundType.SOUND_BOSS_APPEAR, true, 1f);

        GameObject Jingbao = (GameObject)Instantiate(JingbaoEff, transform.position, Quaternion.identity);

        HitBossTrigger();
    }

    void HitBossTrigger()
    {
        Debug.Log("start boss ai");
        // Stopping the check before starting it again by name makes it restart under the new
        // SpeedMax.
        GameAttribute.gameAttribute.StopSpeedCheck();
        GameData.SpeedMax = 25f;

        GameAttribute.gameAttribute.StartCoroutine("StartSpeedCheck");

        StartCoroutine("BossAppear");
    }

    IEnumerator BossAppear()
    {
        float time = 3.0f;
        while (time > 0)
        {
            // The countdown freezes only in the gameplay scene while the game is not in the play
            // state; in other scenes it keeps running.
            while (GameData.sceneName == GameDefine.SceneNameGamePlay && GameAttribute.gameAttribute.gameState != GameState.GAMESTATE_GAME_PLAY)
            {
                yield return 0;
            }
            time -= Time.deltaTime;

            yield return 0;
        }

        ZhancheAILogic.instance.StartBossAI(bossAIId);
        HideObj();
    }
}
