/*
 * Enemy plane that flies at the player from ahead, fires four missiles with target markers, then
 * veers away and returns to the ZhancheAILogic pool. DoPlaneAI drives the pass and starts Attack
 * once when the player is in range; Attack sets attackOver, which switches DoPlaneAI to the
 * leaving motion. quater keeps the model child's rotation so a reused plane gets its pose back,
 * and aimList holds the markers still out so HideObj can return them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class PlaneItem : Item
{
    //瞄准器
    private GameObject aim;
    private bool attackOver = false;

    private int leaveDirection = 1;

    //飞机飞to场景
    //暂时使用
    private bool firstGenerate = true;


    private Quaternion quater = Quaternion.identity;

    //瞄准器列表
    private List<GameObject> aimList = new List<GameObject>();
	
    public IEnumerator DoPlaneAI()
    {
        // Each pass starts 300 units ahead of the player at height 2 and ends once the plane is 50
        // units behind the player's starting Z.
        transform.position = new Vector3(0, 2, Controller.instace.transform.position.z + 300f);

        transform.parent = ZhancheAILogic.instance.transform;

        Vector3 planeTarPos = new Vector3(0, 2, Controller.instace.transform.position.z - 50f);
        attackOver = false;
        leaveDirection = 1;

        // The first run records the model's pose; later runs of a pooled plane restore it, undoing
        // the previous leaving turn.
        if (firstGenerate)
        {
            quater = transform.GetChild(0).localRotation;
            firstGenerate = false;
        }
        else
        {
            transform.GetChild(0).localRotation = quater;
        }
        //param
        float rotateSpeed = 75f;


        float horizontalSpeed = 0f;
        bool planeFlag = true;
        bool fireFlag = true;
        SoundManager.instance.PlayingSound(SoundManager.SoundType.SOUND_HELICOPTER, 1f);
        //将飞机到指定的位置，相对于玩家位置
        while (planeFlag)
        {
            while (GameAttribute.gameAttribute.gameState != GameState.GAMESTATE_GAME_PLAY)
            {
                if (GameAttribute.gameAttribute.gameState == GameState.GAMESTATE_GAME_OVER ||
                    GameAttribute.gameAttribute.gameState == GameState.GAMESTATE_WAIT_FOR_START)
                {
                    // HideObj stops all of this plane's coroutines, so this loop does not resume
                    // after game over or the wait for start.
                    HideObj();
                }
                yield return 0;
            }

            //相当于离开接近玩家到一段距离  
            if (transform.position.z < planeTarPos.z)
            {
                planeFlag = false;
            }

            //够不着玩家的后面
            if (attackOver)
            {
                horizontalSpeed += Time.deltaTime * 2;
                // horizontalSpeed grows by 2 per second and is used as a per-frame distance, so
                // the sideways drift accelerates; it goes against leaveDirection while the plane
                // climbs 5 units per second.
                transform.Translate(Vector3.back * Time.deltaTime * 100f + Vector3.right * horizontalSpeed * (-leaveDirection) + Vector3.up * Time.deltaTime * 5f, Space.World);
                //small roate
                transform.GetChild(0).Rotate(Vector3.up * rotateSpeed * Time.deltaTime * leaveDirection);
            }
            else
            {
                transform.Translate(Vector3.back * Time.deltaTime * 100f, Space.World);
            }


            // Within 80 units of the player the attack starts; fireFlag keeps it from starting
            // twice.
            if (fireFlag && Vector3.Distance(transform.position,Controller.instace.transform.position) < 80f)
            {
                //飞机开始发射，向玩家的位置
                StartCoroutine(Attack());

                fireFlag = false;
                quater = transform.GetChild(0).rotation;
            }

            yield return 0;
        }
        HideObj();
    }

    #region Attack


    /// <summary>
    /// 攻击玩家方式
    /// </summary>
    public IEnumerator Attack()
    {
        aimList.Clear();

        Vector3 startAimPos = new Vector3(Controller.instace.transform.position.x, -0.5f, transform.position.z);
        Vector3 startPos = new Vector3(Controller.instace.transform.position.x, transform.position.y, transform.position.z);

        //init missile engze
        float sfall = 0.4f;
        // Four shots 0.05 seconds apart, paused outside play; each marker sits 15.5 units behind
        // the plane at the player's X, the missile aims 0.8 below it, and sfall runs 0.4, 0.6,
        // 0.8, 1.0 while bforward runs 4, 6, 8, 10.
        float bforward = 4f;

        //发射4枚导弹
        for (int i = 0; i < 4; ++i)
        {
            while (GameAttribute.gameAttribute.gameState != GameState.GAMESTATE_GAME_PLAY)
            {
                yield return 0;
            }

            GameObject aim = ZhancheAILogic.instance.GetObj(ZhancheAILogic.AIObjTypeEnum.AIPlaneAim);
            aim.transform.parent = ZhancheAILogic.instance.transform;

            //之前的相对位置
            aim.transform.position = new Vector3(Controller.instace.transform.position.x,
                -0.5f, transform.position.z - 15.5f);

            aimList.Add(aim);

            GameObject missile = ZhancheAILogic.instance.GetObj(ZhancheAILogic.AIObjTypeEnum.AIPlaneMissile);

            missile.transform.position = new Vector3(Controller.instace.transform.position.x, transform.position.y, transform.position.z);
            missile.transform.parent = ZhancheAILogic.instance.transform;
            missile.GetComponent<BulletItem>().StartBulletFly(new Vector3(aim.transform.position.x, aim.transform.position.y - 0.8f, aim.transform.position.z), sfall, bforward);
            sfall += 0.2f;
            bforward += 2f;
            yield return new WaitForSeconds(0.05f);
        }

        //做完之后，离开
        attackOver = true;

        // MyRandom picks the leaving side: 0 gives 1, anything else -1.
        leaveDirection = MyRandom.Range(0, 2) == 0 ? 1 : -1;

        while (aimList.Count > 0)
        {
            ZhancheAILogic.instance.AddObj(ZhancheAILogic.AIObjTypeEnum.AIPlaneAim, aimList[0]);
            // Aims are returned to the pool one per second, in firing order, and leave the list,
            // so HideObj does not return them again.
            aimList.RemoveAt(0);
            yield return new WaitForSeconds(1f);
        }

        yield return 0;
    }
    #endregion

    public override void HideObj()
    {
        // Unlike Item.HideObj this neither parks the plane nor disables a collider; it hands the
        // plane and every marker still listed back to ZhancheAILogic.
        StopAllCoroutines();
        AddObj();

        for (int a = 0; a < aimList.Count; ++a)
        {
            ZhancheAILogic.instance.AddObj(ZhancheAILogic.AIObjTypeEnum.AIPlaneAim, aimList[a]);
        }
        aimList.Clear();
    }

    public void AddObj()
    {
        transform.GetChild(0).localRotation = quater;
        ZhancheAILogic.instance.AddObj(ZhancheAILogic.AIObjTypeEnum.AIPlane, gameObject);
    }
}
