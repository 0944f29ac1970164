/*
 * Missile shown in a PK match, not derived from Item. Fly launches it from the player and
 * Fly(target) homes it onto a given object; both end by returning it to the PK window through
 * AddObj(1, ...), or destroying it when that window is not active, and report result 1 when
 * GameData.isPKRobot is 1.
 */
using UnityEngine;
using System.Collections;
using BriroFen;

/*
 *时间  2014-08-26
 *描述  单机pk导弹类
 */

public class PKMissileItem : MonoBehaviour
{
    /// <summary>
    /// 发射
    /// </summary>
    public void MissileFly()
    {
        StartCoroutine(Fly());
    }

    /// <summary>
    /// 发射导弹给玩家
    /// </summary>
    public void MissileFly(GameObject target)
    {
        StartCoroutine(Fly(target));
    }
    /// <summary>
    /// AI发射导弹
    /// </summary>
    IEnumerator Fly()
    {
        float time = 0f;
        transform.position = Controller.instace.transform.position;
        transform.localScale = Vector3.one * 2f;
        // Yaw jitters by up to 1.5 degrees, and the negative X angle of 15 to 20 degrees tilts the
        // nose upward.
        Vector3 tmpEuler = Vector3.up * Random.Range(-1.5f, 1.5f) - Random.Range(15f, 20f) * Vector3.right;
        // Flies until 50 units from the player or 1 second; at 60 units per second with a still
        // player, 50 units come after about 0.83 seconds.
        while (Vector3.Distance(transform.position, Controller.instace.transform.position) < 50f
            && time < 1f)
        {
            tmpEuler.z += 1200F * Time.deltaTime;
            // Roll spins at 1200 degrees per second while the pitch drops by 10 degrees per
            // second.
            tmpEuler.x += 10F * Time.deltaTime;
            transform.eulerAngles = tmpEuler;
            transform.Translate(Vector3.forward * 60f * Time.deltaTime);
            time += Time.deltaTime;
            yield return 0;
        }

        //发射本地对象只影响本地
        if (GameData.isPKRobot == 1)
        {
            Message.CG_UP_MISSILE_RESULT(1);
        }

        // The missile is pooled, or destroyed without the window.
        if (UIManager.GetInstance().GetGameWindow(WindowID.WindowID_Matching_PK) && UIManager.GetInstance().GetGameWindow(WindowID.WindowID_Matching_PK).isActiveAndEnabled)
        {
            UIMatchingPK plane = UIManager.GetInstance().GetGameWindowScript<UIMatchingPK>(WindowID.WindowID_Matching_PK);

            plane.AddObj(1, gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }


    IEnumerator Fly(GameObject target)
    {
        // Starts on the target's Z at x 0 and the fixed height -0.844.
        transform.position = new Vector3(0, -0.844f, target.transform.position.z);
        bool isLoop = true;
        while (isLoop)
        {
            Vector3 targetPos =
            UIManager.GetInstance().GetGameWindow(WindowID.WindowID_Matching_PK).transform.InverseTransformPoint(target.transform.position);


            transform.LookAt(target.transform.position);
            transform.Translate(Vector3.forward * 0.5f * Time.deltaTime);

            // Creeping at 0.5 units per second, it arrives once within 0.6 units; Destroy takes
            // effect after the frame, so the report below still runs.
            if (Vector3.Distance(transform.position, target.transform.position) < 0.6f)
            {
                isLoop = false;
                if (UIManager.GetInstance().GetGameWindow(WindowID.WindowID_Matching_PK) && UIManager.GetInstance().GetGameWindow(WindowID.WindowID_Matching_PK).isActiveAndEnabled)
                {
                    UIMatchingPK plane = UIManager.GetInstance().GetGameWindowScript<UIMatchingPK>(WindowID.WindowID_Matching_PK);

                    plane.AddObj(1, gameObject);
                }
                else
                {
                    Destroy(gameObject);
                }

                if (GameData.isPKRobot == 1)
                {
                    Message.CG_UP_MISSILE_RESULT(1);
                }
            }

            yield return 0;

        }


        yield return 0;
    }
}
