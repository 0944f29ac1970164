/*
 * A projectile that moves in one of two ways. StartBulletFly sends it in a straight, type-specific
 * direction until 8 seconds pass or it comes within 1 unit of tarPos. StartGhasingTarget steers a
 * missile in a pitching arc toward a target transform. Both coroutines wait while play is paused
 * and hide the bullet on game over or wait-for-start. Awake maps bulletType to an AI object type,
 * which HideObj uses when handing the object back to ZhancheAILogic. ItemGet damages the player
 * for enemy types unless the player is sprinting or shielded.
 */
using UnityEngine;
using System.Collections;

//飞弹;
public class BulletItem : Item
{
    //飞行物类型
    public enum BulletTypeEnum
    {
        Null = 0,
        BulletTypePlayer,           //玩家子弹;
        BulletTypePlayerMissile,    //玩家导弹
        BulletTypePlane,            //飞机子弹;
        BulletTypeBoss,             //boss子弹;
        BulletTypeBossFlashing,     //boss闪烁子弹;
        BulletTypeBossRedLaser,     //boss红色激光;
        BulletTypeBossLaser,        //boss激光;
    }

    public BulletTypeEnum bulletType; //子弹类型
    /// <summary>
    /// Set once in Awake, so changing bulletType after Awake leaves this mapping stale.
    /// </summary>
    ZhancheAILogic.AIObjTypeEnum aiType;

    public int flySpeed = 0; //飞行速度
    public int hurtHP = 0;   //伤害血量

    public GameObject bulletHitEff; //击中效果

    void Awake()
    {
        switch (bulletType)
        {
            case BulletTypeEnum.BulletTypePlayer: aiType = ZhancheAILogic.AIObjTypeEnum.AIPlayerBullet; break;
            case BulletTypeEnum.BulletTypePlayerMissile: aiType = ZhancheAILogic.AIObjTypeEnum.AIPlayerMissile; break;
            case BulletTypeEnum.BulletTypePlane: aiType = ZhancheAILogic.AIObjTypeEnum.AIPlaneMissile; break;
            case BulletTypeEnum.BulletTypeBoss: aiType = ZhancheAILogic.AIObjTypeEnum.AIBossBullet; break;
            case BulletTypeEnum.BulletTypeBossFlashing: aiType = ZhancheAILogic.AIObjTypeEnum.AIBossFlashingBullet; break;
            case BulletTypeEnum.BulletTypeBossRedLaser: aiType = ZhancheAILogic.AIObjTypeEnum.AIBossRedLaser; break;
            case BulletTypeEnum.BulletTypeBossLaser: aiType = ZhancheAILogic.AIObjTypeEnum.AIBossLaser; break;
            // BulletTypeEnum.Null, or any unlisted value, maps to AIObjTypeEnum.Null.
            default: aiType = ZhancheAILogic.AIObjTypeEnum.Null; break;
        }
    }


    //启动导弹
    public void StartBulletFly(Vector3 tarPos, float fallSpeed = 1, float forwardSpeed = 1)
    {
        StartCoroutine(StartFly(tarPos, fallSpeed, forwardSpeed));
    }

    IEnumerator StartFly(Vector3 tarPos, float fallSpeed = 1, float forwardSpeed = 1)
    {
        bool isRun = true;

        float time = 0;

        while (isRun)
        {
            while (GameAttribute.gameAttribute.gameState != GameState.GAMESTATE_GAME_PLAY)
            {
                if (GameAttribute.gameAttribute.gameState == GameState.GAMESTATE_GAME_OVER ||
                    GameAttribute.gameAttribute.gameState == GameState.GAMESTATE_WAIT_FOR_START)
                {
                    HideObj();
                }
                yield return 0;
            }


            time += Time.deltaTime;
            if (bulletType == BulletTypeEnum.BulletTypePlayer) //玩家的子弹
            {
                // Translate works in local space here, so player shots travel along their own
                // forward axis.
                transform.Translate(Vector3.forward * Time.deltaTime * flySpeed);
            }
            else if (bulletType == BulletTypeEnum.BulletTypePlayerMissile) //玩家的导弹
            {
                transform.Translate(Vector3.forward * Time.deltaTime * flySpeed);
            }
            else if (bulletType == BulletTypeEnum.BulletTypePlane)  //飞机子弹
            {
                // Example: with fallSpeed 1, forwardSpeed 1 and flySpeed 10, the local velocity is
                // (0, -10, -10), about 14.1 units per second, sloping down and backward.
                transform.Translate(((Vector3.down * fallSpeed) + (forwardSpeed * Vector3.back)) * Time.deltaTime * flySpeed);
            }
            else if (bulletType == BulletTypeEnum.BulletTypeBoss)
            {
                // All the boss bullet types fly along their own local back direction.
                transform.Translate(Vector3.back * Time.deltaTime * flySpeed);
            }
            else if (bulletType == BulletTypeEnum.BulletTypeBossFlashing)
            {
                transform.Translate(Vector3.back * Time.deltaTime * flySpeed);
            }
            else if (bulletType == BulletTypeEnum.BulletTypeBossRedLaser)
            {
                transform.Translate(Vector3.back * Time.deltaTime * flySpeed);
            }
            else if (bulletType == BulletTypeEnum.BulletTypeBossLaser)
            {
                transform.Translate(Vector3.back * Time.deltaTime * flySpeed);
            }

            // The (int) cast truncates, so 7.99 seconds keeps flying and the cutoff falls at 8
            // full seconds; tarPos is compared in world space.
            if ((int)time >= 8 || Vector3.Distance(transform.position, tarPos) < 1)
            {
                isRun = false;
                HideObj();
            }

            yield return 0;
        }
    }

    //探测追赶车；
    public void StartGhasingTarget(Transform target, float offsetX)
    {
        StartCoroutine(ChasingTarget(target, offsetX));
    }

    IEnumerator ChasingTarget(Transform target, float offsetX)
    {
        // The player controller's distance behind the target in z sets the starting pitch.
        float curDistance = target.position.z - Controller.instace.transform.position.z;
        bool lockTarget = false;

        #region 导弹倾角
        // Lerp clamps its fraction to 0..1, so pitch runs from -10 to -30 (nose up). Example:
        // curDistance 15 with offsetX 0 gives 0.5 and -20; curDistance 45 clamps to -30.
        float eulerX = -Mathf.Lerp(10, 30, (curDistance - offsetX) / 30);

        float dis = (target.position.z - transform.position.z);
        float speed = Mathf.Sin(-eulerX * Mathf.Deg2Rad);

        // Example: eulerX -30 gives sin 30° = 0.5. With flySpeed 20 the denominator is 20*1.5/2-6
        // = 9, so a z gap of 45 gives flyTime 5.
        float flyTime = (target.position.z - transform.position.z) / (flySpeed * (Mathf.Sin(-eulerX * Mathf.Deg2Rad) + 1) / 2 - 6);

        // Pitch rate in degrees per second: 30*8/5 = 48, which levels a -30 pitch in about 0.625
        // seconds.
        float frameRotate = -eulerX * 8 / flyTime;
        #endregion
        // Subtracting one step here cancels the first loop addition, so the first moved frame uses
        // about the starting pitch.
        eulerX -= frameRotate * Time.deltaTime;

        float time = 0;
        while (true)
        {
            while (GameAttribute.gameAttribute.gameState != GameState.GAMESTATE_GAME_PLAY)
            {
                if (GameAttribute.gameAttribute.gameState == GameState.GAMESTATE_GAME_OVER ||
                    GameAttribute.gameAttribute.gameState == GameState.GAMESTATE_WAIT_FOR_START)
                {
                    HideObj();
                }
                yield return 0;
            }
            eulerX += frameRotate * Time.deltaTime;

            // LookAt supplies the yaw toward the target; while unlocked, the next line keeps that
            // yaw but replaces pitch with eulerX and clears roll.
            transform.LookAt(target);
            if (!lockTarget)
            {
                // Once the pitch climbs past level, the lock stays on, and the missile then keeps
                // LookAt's full aim, only taking off the roll.
                if (eulerX > 0)
                {
                    lockTarget = true;
                }
                transform.localEulerAngles = Vector3.right * eulerX + Vector3.up * transform.localEulerAngles.y;
            }
            else
            {
                transform.localEulerAngles -= transform.eulerAngles.z * Vector3.forward;
            }

            transform.Translate(Vector3.forward * Time.deltaTime * flySpeed);

            // Like the other bullets, a missile that has met nothing lives for at most 8 whole
            // seconds.
            time += Time.deltaTime;
            if ((int)time >= 8)
            {
                HideObj();
            }

            yield return 0;
        }
    }


    public void PlayBulletHit()
    {
        // With no effect assigned, nothing spawns; a spawned effect is not parented and stays
        // where the hit happened.
        if (null != bulletHitEff)
        {
            GameObject effect = (GameObject)Instantiate(bulletHitEff, transform.position, Quaternion.identity);
        }
    }

    public override void ItemGet()
    {
        // Once oil is at or below zero, further hits are ignored entirely, so no more damage or
        // game-over calls come from bullets.
        if (GameAttribute.gameAttribute.oil <= 0)
        {
            return;
        }
        base.ItemGet();

        HitBullet();
    }

    void HitBullet()
    {
        // Player shots and BossRedLaser are not listed, so for them ItemGet runs only the base
        // behaviour and the bullet is not hidden here.
        if (bulletType == BulletTypeEnum.BulletTypePlane   ||
            bulletType == BulletTypeEnum.BulletTypeBoss    ||
            bulletType == BulletTypeEnum.BulletTypeBossFlashing ||
            bulletType == BulletTypeEnum.BulletTypeBossLaser)
        {
            // While sprinting, the player takes no damage, but the camera still shakes and the
            // bullet is still removed.
            if(Controller.instace.timeSprint <= 0)
            {
                // Each shielded hit uses up one defenseCnt. Example: defenseCnt 2 absorbs two
                // hits, and the second one also zeroes timeDefense to end the shield.
                if(Controller.instace.timeDefense >0 && Controller.instace.defenseCnt>0)
                {
                    Controller.instace.defenseCnt--;
                    if(Controller.instace.defenseCnt<=0)
                    {
                        Controller.instace.timeDefense = 0;
                    }
                }
                else
                {
                    if (!SpecialPlatformManager.instance.isSpPlatform)
                    {
                        // The damage goes into oilChange rather than directly into oil, and
                        // TaskType2 mission progress is updated with 0.
                        GameAttribute.gameAttribute.oilChange -= hurtHP;

                        GameData.UpdateMissionTaskValue(ConfigData.TaskTypeEnum.TaskType2, 0);
                    }
                    else
                    {
                        // On the special platform a hit costs score instead of oil.
                        SpecialPlatformManager.score -= SpecialPlatformManager.instance.hitByBossMinusScore;
                    }
                    // Speed drops by frontColliderSpeed percent of itself. Example: speed 30 with
                    // frontColliderSpeed 20 becomes 30 - 6 = 24.
                    GameAttribute.gameAttribute.speed -= GameAttribute.gameAttribute.speed * GameData.myCar.frontColliderSpeed / 100;

                    // Stopping and then starting by name restarts the run-sound wait from its
                    // beginning.
                    SoundManager.instance.StopCoroutine("WaitToPlayRunSound");
                    SoundManager.instance.StartCoroutine("WaitToPlayRunSound");



                    if (GameAttribute.gameAttribute.oil <= 0)
                    {
                        GameAttribute.gameAttribute.isOver = true;
                        // Running out of oil passes true here, while the boss-death path in
                        // BossItem passes false.
                        GameAttribute.gameAttribute.JugeGameIsSuccess(true);
                    }
                }

            }

            

            GameAttribute.gameAttribute.ActiveShakeCamera();
            HideObj();
        }
    }

    public override void HideObj()
    {
        base.HideObj();
        // Every hide goes through this override, whether from a timeout, reaching the target, a
        // pause check or a hit, and each one hands the object back to ZhancheAILogic under the
        // aiType set in Awake.
        ZhancheAILogic.instance.AddObj(aiType, gameObject);
    }
}
