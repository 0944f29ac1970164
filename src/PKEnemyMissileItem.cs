/*
 * Missile in PK matches, flying from the player at the PK enemy (mType Player) or from the enemy
 * at the player (mType Enemy). MissileFlye picks the flight coroutine, and each flight ends in
 * HitMissile, which hides the missile, spawns the explosion and, for enemy missiles the player
 * collected, applies or blocks the hit. ItemGet clears hitTheGround so HitMissile can tell a
 * collected missile from one that reached the ground. Leaving play stops the flight and hides the
 * missile.
 */
using UnityEngine;
using System.Collections;
using BriroFen;

/*
 *时间  2014-09-01
 *描述  pk Boss AI导弹类
 */

public class PKEnemyMissileItem : Item
{
	/// <summary>
	/// 导弹类型
	/// </summary>
    public enum MissileType
    {
        Player = 0,
        Enemy,
    }

	public MissileType mType;
    private Vector3 target;
    private Vector3 rotateEuler;
    /// <summary>
    /// True unless the player has collected this missile; HitMissile sets it back to true after a
    /// collected hit so a pooled missile starts over.
    /// </summary>
    private bool hitTheGround = true;

    public override void ItemGet()
    {
        base.ItemGet();
        hitTheGround = false;
        HitMissile();
    }

    void Update()
    {
        if (GameAttribute.gameAttribute.gameState != GameState.GAMESTATE_GAME_PLAY)
        {
            StopAllCoroutines();
            HideObj();
        }
    }

    public void MissileFlye()
    {
        switch (mType)
        {
            case MissileType.Player:
                StartCoroutine(MineMissileFly());
                break;
            case MissileType.Enemy:
                StartCoroutine(EnemyMissileFly());
                break;
        }
    }

    IEnumerator EnemyMissileFly()
    {
        // The aim point is ahead of the player by GetSecondDistance(1f) minus 6 units; the missile
        // starts about 14.14 units (the square root of 200) further ahead and 5 units up, and
        // flies until below ground or 3 seconds pass.
        target = Controller.instace.transform.position + (Controller.instace.GetSecondDistance(1f) - 6f) * Vector3.forward;
        transform.position = target + Mathf.Sqrt(200f) * Vector3.forward + 5f * Vector3.up;

        float time = 0f;

        rotateEuler = transform.localEulerAngles;
        while (transform.position.y >= 0f && time < 3f)
        {
            transform.LookAt(target);
            transform.Translate(Vector3.forward * 15f * Time.deltaTime);

            // LookAt resets the roll each frame, so the new roll comes from the stored
            // rotateEuler.z plus 1200 degrees per second rather than from the transform; at 0.02 s
            // per frame it spins 24 degrees a frame.
            rotateEuler = transform.localEulerAngles + Vector3.forward * (1200f * Time.deltaTime - transform.localEulerAngles.z + rotateEuler.z);
            transform.localEulerAngles = rotateEuler;
            time += Time.deltaTime;
            yield return 0;
        }

        HitMissile();
    }

    IEnumerator MineMissileFly()
    {
        Transform tar = GameController.instace.PK_Eenmy.transform;
        // Spawns 5 units left or right of the enemy, picked at random (the int Random.Range gives
        // 0 or 1), 5 up and 8 ahead.
        transform.position =
            new Vector3(tar.position.x + (Random.Range(0, 2) == 0 ? 5 : -5), tar.position.y + 5f, tar.position.z + 8f);
        float time = 0f;

        rotateEuler = transform.localEulerAngles;

        while (time < 0.5f)
        {
            transform.LookAt(tar.position);
            // Moves only while still ahead of the enemy on Z, so for the rest of the 0.5 seconds
            // it just turns and spins in place.
            if (transform.position.z > tar.position.z)
            {
                transform.Translate(  Vector3.forward * 15f * Time.deltaTime);
            }

            
            rotateEuler = transform.localEulerAngles +Vector3.forward * ( 1200f * Time.deltaTime - transform.localEulerAngles.z + rotateEuler.z);
            transform.localEulerAngles = rotateEuler;
            time += Time.deltaTime;
            yield return 0;
        }

        HitMissile();
        yield return 0;
    }



    private void HitMissile()
    {
        // Hiding first parks the missile at posStart, so each effect below is placed from the
        // enemy, the stored target or the player.
        StopAllCoroutines();
        HideObj();

        if (mType == MissileType.Player)
        {
            GameController.instace.EnemyRotate();
            GameObject obj =
                (GameObject)Instantiate(effectHit,
                GameController.instace.PK_Eenmy.transform.position, Quaternion.identity);
            obj.transform.parent = GameController.instace.PK_Eenmy.transform;
            obj.transform.localPosition = new Vector3(obj.transform.localPosition.x, obj.transform.localPosition.y + 0.5f, obj.transform.localPosition.z);
            GetComponent<Collider>().enabled = false;
        }
        else
        {
            GetComponent<Collider>().enabled = false;
            SoundManager.instance.PlayingSound(SoundManager.SoundType.SOUND_EXPLOSION, 1f);

            // Not collected: the explosion is spawned unparented at the ground aim point.
            if (hitTheGround)
            {
                Instantiate(effectHit, target, Quaternion.identity);
                hitTheGround = true;
            }
            else
            {
                GameObject obj =
                    (GameObject)Instantiate(effectHit,
                    Controller.instace.transform.position, Quaternion.identity);
                obj.transform.parent = Controller.instace.transform;
                obj.transform.localPosition = new Vector3(obj.transform.localPosition.x, obj.transform.localPosition.y + 0.5f, obj.transform.localPosition.z);

                // A collected missile reports result 0 when a sprint or a shield charge blocks it,
                // and 1 when it lands; only a landed hit costs speed.
                if (Controller.instace.timeSprint <= 0f)
                {
                    if (Controller.instace.timeDefense > 0f && Controller.instace.defenseCnt > 0)
                    {
                        // Each blocked hit uses one shield charge, and the last charge ends the
                        // shield timer at once.
                        Controller.instace.defenseCnt--;
                        if (Controller.instace.defenseCnt <= 0)
                        {
                            Controller.instace.timeDefense = 0f;
                        }

                        // Message.CG_UP_MISSILE_RESULT is called only when GameData.isPKRobot is
                        // 0, and the PK window is told only when it exists and is active.
                        if (GameData.isPKRobot == 0)
                        {
                            Message.CG_UP_MISSILE_RESULT(0);
                        }

                        if (UIManager.GetInstance().GetGameWindow(WindowID.WindowID_Matching_PK) && UIManager.GetInstance().GetGameWindow(WindowID.WindowID_Matching_PK).isActiveAndEnabled)
                        {

                            UIManager.GetInstance().GetGameWindowScript<UIMatchingPK>(WindowID.WindowID_Matching_PK).HitByEnemy(0);
                        }
                    }
                    else
                    {
                        if (GameData.isPKRobot == 0)
                        {
                            Message.CG_UP_MISSILE_RESULT(1);
                        }

                        if (UIManager.GetInstance().GetGameWindow(WindowID.WindowID_Matching_PK) && UIManager.GetInstance().GetGameWindow(WindowID.WindowID_Matching_PK).isActiveAndEnabled)
                        {

                            UIManager.GetInstance().GetGameWindowScript<UIMatchingPK>(WindowID.WindowID_Matching_PK).HitByEnemy(1);
                        }
                        // Cuts speed by frontColliderSpeed percent, e.g. speed 40 with 25 gives 40
                        // - 40 * 25 / 100 = 30.
                        GameAttribute.gameAttribute.speed -= GameAttribute.gameAttribute.speed * GameData.myCar.frontColliderSpeed / 100f;
                    }
                }
                else
                {

                    if (GameData.isPKRobot == 0)
                    {
                        Message.CG_UP_MISSILE_RESULT(0);
                    }

                    if (UIManager.GetInstance().GetGameWindow(WindowID.WindowID_Matching_PK) && UIManager.GetInstance().GetGameWindow(WindowID.WindowID_Matching_PK).isActiveAndEnabled)
                    {

                        UIManager.GetInstance().GetGameWindowScript<UIMatchingPK>(WindowID.WindowID_Matching_PK).HitByEnemy(0);
                    }
                }
                hitTheGround = true;
            }
        }
        
    }

    public override void HideObj()
    {
        base.HideObj();

        // With the PK window active the missile is handed back to it through AddObj(3, ...);
        // otherwise it stays parked.
        if (UIManager.GetInstance().GetGameWindow(WindowID.WindowID_Matching_PK) && UIManager.GetInstance().GetGameWindow(WindowID.WindowID_Matching_PK).isActiveAndEnabled)
        {
            UIMatchingPK plane = UIManager.GetInstance().GetGameWindowScript<UIMatchingPK>(WindowID.WindowID_Matching_PK);
            plane.AddObj(3, gameObject);
        }
    }
}
