/*
 * Moves this object back and forth along local x between GameDefine.LeftPosX and
 * GameDefine.RightPosX at offsetSpeed units per second, heading first toward a side chosen at
 * random in Start.
 */
using UnityEngine;

public class BossBulletFlashingMove : MonoBehaviour
{
    float targetPosX;
    public float offsetSpeed = 2;

    void Start()
    {
        int state = MyRandom.Range(0, 2);
        // A result of 0 sends it left first, and any other value sends it right.
        if (state == 0)
        {
            targetPosX = GameDefine.LeftPosX;
        }
        else
        {
            targetPosX = GameDefine.RightPosX;
        }
    }
    void Update()
    {
        // targetPosX only ever holds one of the two bound values, so an exact float compare is
        // enough to pick the direction.
        if (targetPosX == GameDefine.LeftPosX)
        {
            if (transform.localPosition.x > targetPosX)
            {
                Vector3 offsetLocalPos = new Vector3(-Time.deltaTime * offsetSpeed, 0, 0);
                transform.localPosition += offsetLocalPos;
            }
            else
            {
                // Once the bound is reached or passed, the target flips without clamping, so the
                // object can overshoot by up to one frame's step.
                targetPosX = GameDefine.RightPosX;
            }
        }
        else
        {
            if (transform.localPosition.x < targetPosX)
            {
                Vector3 offsetLocalPos = new Vector3(Time.deltaTime * offsetSpeed, 0, 0);
                transform.localPosition += offsetLocalPos;
            }
            else
            {
                targetPosX = GameDefine.LeftPosX;
            }
        }
    }
}
