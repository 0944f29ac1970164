/*
 * Sends the player into a reward coin area. It hides the pickup, sets the speed, and moves the
 * player far back to z -9980. It then hands the saved position to PatternSystem.
 */
using UnityEngine;
using BriroFen;

public class GemBananaItem : Item 
{
    public GameObject enterEff;


    public override void ItemGet()
    {
        base.ItemGet();

        HitBanana();
    }
    private void HitBanana()
    {
        // The position is saved before the player is moved so the reward platform can use it.
        HideObj();

        GameAttribute.gameAttribute.speed = 10;

        EffectManager.instance.PlayEffect(EffectManager.EffectType.EffECT_ENTER_REWARD);

        //主人公の現在位置を保存しておく
        Vector3 playPos = Controller.instace.gameObject.transform.position;

        //現在位置をTitleシーンに移動する
        Controller.instace.transform.position = new Vector3(
            0,
            0,
            -9980
        );

        //工リアに突入する
        PatternSystem.instance.EnterRewardPlatform(playPos, GameData.SpeedMax, SpecialPlatformManager.SpecialPlatformType.REWARD_COIN);
    }
}
