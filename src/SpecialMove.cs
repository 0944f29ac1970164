/*
 * Bobs moveObj up and down around its start position and sways it around the world up axis, in
 * fixed steps per frame rather than per second.
 */
using UnityEngine;


/*
 *时间  2014-03-27
 *描述  特殊火箭上下移动&旋转
 */

public class SpecialMove : MonoBehaviour
{
	public GameObject moveObj;
	public float maxOffsetY = 0.1f;
	public float maxAngle = 20f;
	public float offsetSpeed = 0.003f;
	public float rotSpeed = 0.5f;
	
	private Vector3 originPos;
	private Quaternion originRot;
	private float curOffsetY = 0f;
	private float curAngle = 0f;
	
	private bool isUp = true;
	private bool isRight = true;
	
	void Awake()
	{
		originPos = moveObj.transform.localPosition;
		originRot = moveObj.transform.localRotation;
	}
	
	void Update()
	{
		if(isUp)
		{
			// With the defaults it rises 0.003 per frame, taking 34 frames (0.102) to pass 0.1 and
			// turn.
			curOffsetY += offsetSpeed;
			if(curOffsetY >= maxOffsetY)
			{
				isUp = false;
			}
		}
		else
		{
			curOffsetY -= offsetSpeed;
			if(curOffsetY <= -maxOffsetY)
			{
				isUp = true;
			}
		}
		Vector3 pos = new Vector3(originPos.x, originPos.y + curOffsetY, originPos.z);
		moveObj.transform.localPosition = pos;
		
		if(isRight)
		{
			curAngle += rotSpeed;
			if(curAngle >= maxAngle)
            {
				isRight = false;
			}
            // Rotation is applied as a relative step and curAngle tracks the total, e.g. 40 steps
            // of 0.5 degrees reach 20 and turn the sway.
            moveObj.transform.Rotate(Vector3.up, rotSpeed, Space.World);
		}
		else
		{
			curAngle -= rotSpeed;
			if(curAngle <= -maxAngle)
			{
				isRight = true;
			}
            moveObj.transform.Rotate(Vector3.up, -rotSpeed, Space.World);
		}
	}
}
