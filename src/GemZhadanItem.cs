/*
 * Handles a track object that ends the run or is knocked away when the player's car hits it.
 * HitZhadan reads the sprint and defense timers on Controller.instace. A hit with neither active
 * sets game-over state in GameAttribute and spawns a hit effect on the car. A hit while either is
 * active sends the object flying. It has the same lane-shift and Crasy sweep patterns as GemItem,
 * but moves by writing localPosition, so its spin does not bend its path. A player missile
 * entering its trigger destroys it. Each public Start method stops all of this component's
 * coroutines first.
 */
using UnityEngine;
using System.Collections;
using BriroFen;

/// <summary>
/// Each pickup disables the collider, so a single contact triggers HitZhadan at most once through
/// ItemGet.
/// </summary>
public class GemZhadanItem : Item
{
    public enum BombRoadEnum
    {
        Null,
        BombTypeNormal,
        BombChangeRoad,
        BombCrasy
    };

    public BombRoadEnum bombRoadType = BombRoadEnum.Null;

    public int decreaseLife = 0;

    /// <summary>
    /// Runs the base pickup handling, then resolves the collision outcome.
    /// </summary>
    public override void ItemGet()
    {
        base.ItemGet();

        HitZhadan();
    }

    /// <summary>
    /// Stopping every coroutine first halts any lane movement before the object either flies off or
    /// is hidden.
    /// </summary>
    void HitZhadan()
    {
		StopAllCoroutines();

		Vector3 effPos = transform.position;

        SoundManager.instance.PlayingSound(SoundManager.SoundType.SOUND_EXPLOSION, 1.0f);

        // An active sprint, meaning timeSprint above 0, skips the defense check and sends the
        // object flying at no cost.
        if (Controller.instace.timeSprint <= 0.0f)
        {
            // A defense hit needs both a running defense timer and at least one charge left. Each
            // hit uses one charge, and using the last one also zeroes the timer, ending the
            // defense state.
            if (Controller.instace.timeDefense > 0.0f && Controller.instace.defenseCnt > 0)
            {
                Controller.instace.defenseCnt--;
                if(Controller.instace.defenseCnt <= 0)
                    Controller.instace.timeDefense = 0.0f;

                StartCoroutine(DoCrashFly());
            }else
            {
                // Game-over path: the car's full oil is subtracted from oilChange, oil is set to 0
                // and the run is marked over before JugeGameIsSuccess is called with (true,
                // false).
                GameAttribute.gameAttribute.oilChange -= GameData.myCar.oil;
                GameAttribute.gameAttribute.isOver = true;
                GameAttribute.gameAttribute.oil = 0.0f;
                GameAttribute.gameAttribute.JugeGameIsSuccess(true, false);

                HideObj();

                // The hit effect spawns at the car and is parented to it, so it follows the car.
                GameObject obj = (GameObject)GameObject.Instantiate(effectHit, Controller.instace.transform.position, Quaternion.identity);

                obj.transform.parent = Controller.instace.transform;
                // Raises the effect 0.5 units on the car's local y after parenting.
                obj.transform.localPosition = new Vector3(obj.transform.localPosition.x, obj.transform.localPosition.y + 0.5f, obj.transform.localPosition.z);
            }
        }
        else
        {
            StartCoroutine(DoCrashFly());
        }

		// Runs on every branch, so the object cannot collide again while flying or hidden.
		this.GetComponent<Collider>().enabled = false;

    }

	/// <summary>
	/// Hides the object after a fixed 1.5-second delay.
	/// </summary>
	IEnumerator WaitForBoomEffect()
	{
		yield return new WaitForSeconds(1.5f);

		HideObj();
	}

    /// <summary>
    /// Starts the knock-away flight without stopping other coroutines, so any running lane movement
    /// keeps running alongside it.
    /// </summary>
    public void Fly()
    {
        StartCoroutine(DoCrashFly());
    }

    /// <summary>
    /// Throws the object sideways, up and forward while tumbling, then hides it. The side is chosen
    /// by comparing this object's local x with the Controller's local x.
    /// </summary>
    IEnumerator DoCrashFly()
    {
		bool isLeft = true;
		// Only a strictly greater x counts as the right side; equal x flies left.
		if( this.transform.localPosition.x > Controller.instace.transform.localPosition.x )
		{
			isLeft = false;
		}

        // The flight lasts 100 frames rather than a fixed time, so its length tracks frame time.
        // At 60 fps it takes about 1.67 s and covers about 13.3 units sideways, 13.3 up and 21.7
        // forward.
        int count = 100;
        if(isLeft)
        {
            while (count > 0)
            {
                // Spins at 2000 degrees per second about an axis mostly along local z; the z sign
                // is mirrored for the right-side flight.
                this.transform.Rotate(new Vector3(0.1f, 0, 1) * Time.deltaTime * 2000);
                Vector3 nowPos = this.transform.localPosition;
                // Velocity is (-8, 8, 13) units per second in parent space, applied straight to
                // localPosition, so the spin does not change the path.
                nowPos += new Vector3(-8, 8, 13) * Time.deltaTime;
                this.transform.localPosition = nowPos;
                yield return 0;
                count--;
            }
        }
        else
        {
            while (count > 0)
            {
                this.transform.Rotate(new Vector3(0.1f, 0, -1) * Time.deltaTime * 2000);
                Vector3 nowPos = this.transform.localPosition;
                nowPos += new Vector3(8, 8, 13) * Time.deltaTime;
                this.transform.localPosition = nowPos;
                yield return 0;
                count--;
            }
        }

        HideObj();
    }

    /// <summary>
    /// Stops all coroutines, including any flight, before the one-lane shift.
    /// </summary>
    public void StartGemChangeRoad()
    {
        StopAllCoroutines();
        StartCoroutine(GemChangeRoad());
    }

    /// <summary>
    /// Picks at most one neighbouring lane with the same exact-match rules as GemItem. It slides
    /// there at 2 units per second while tilting, then snaps onto the lane.
    /// </summary>
    IEnumerator GemChangeRoad()
    {
        float bombChangeRoadSpeed = 2.0f;
        float forwardSpeed = 0.0f;
        float nowPosX = this.transform.localPosition.x;
        float targetPosX = nowPosX;

        // Only a result of 0 versus anything else matters below; lane matching uses exact float
        // equality.
        int rand_value = MyRandom.Range(0, 2);

        if (targetPosX == GameDefine.LeftPosX)
        {
            if (rand_value == 0)
            {
                targetPosX = GameDefine.SubleftPosX;
            }
        }
        else if (targetPosX == GameDefine.SubleftPosX)
        {
            if (rand_value == 0)
            {
                targetPosX = GameDefine.LeftPosX;
            }
            else
            {
                targetPosX = GameDefine.SubrightPosX;
            }
        }
        else if (targetPosX == GameDefine.SubrightPosX)
        {
            if (rand_value == 0)
            {
                targetPosX = GameDefine.SubleftPosX;
            }
            else
            {
                targetPosX = GameDefine.RightPosX;
            }
        }
        else
        {
            if (rand_value == 0)
            {
                targetPosX = GameDefine.SubrightPosX;
            }
        }

        // The midpoint between start and target x is where the tilt reverses.
        float tmpPosX = (targetPosX + nowPosX) / 2;

        // Equal start and target skips both branches, so the object stays in place without
        // rotating.
        if (targetPosX > nowPosX)
        {
            while (targetPosX > this.transform.localPosition.x)
            {
                // Before the midpoint the object yaws one way at 40 degrees per second, then the
                // other way for the rest of the move. Equal halves leave it near its starting
                // heading.
                if (tmpPosX > this.transform.localPosition.x)
                {
                    this.transform.Rotate(Vector3.up * Time.deltaTime * bombChangeRoadSpeed * 20.0f);
                }
                else
                {
                    this.transform.Rotate(Vector3.down * Time.deltaTime * bombChangeRoadSpeed * 20.0f);
                }

                // Position is changed in parent space, so rotation does not alter the sideways
                // path.
                this.transform.localPosition = this.transform.localPosition + (Vector3.right + Vector3.forward * forwardSpeed) * bombChangeRoadSpeed * Time.deltaTime;
                yield return 0;
            }

            // Snaps x exactly onto the target lane after the last step overshoots it.
            if (this.transform.localPosition.x > targetPosX)
            {
                this.transform.localPosition = new Vector3(targetPosX, this.transform.localPosition.y, this.transform.localPosition.z);
            }
        }
        else if (targetPosX < nowPosX)
        {
            // Mirror of the rightward move: the same midpoint test picks the yaw direction, and
            // the object moves along -x.
            while (targetPosX < this.transform.localPosition.x)
            {
                if (tmpPosX < this.transform.localPosition.x)
                {
                    this.transform.Rotate(Vector3.down * Time.deltaTime * bombChangeRoadSpeed * 20.0f);
                }
                else
                {
                    this.transform.Rotate(Vector3.up * Time.deltaTime * bombChangeRoadSpeed * 20.0f);
                }
                this.transform.localPosition = this.transform.localPosition + (Vector3.left + Vector3.forward * forwardSpeed) * bombChangeRoadSpeed * Time.deltaTime;
                yield return 0;
            }


            if (this.transform.localPosition.x < targetPosX)
            {
                this.transform.localPosition = new Vector3(targetPosX, this.transform.localPosition.y, this.transform.localPosition.z);
            }
        }
    }

    /// <summary>
    /// Stops all coroutines before starting the Crasy sweep.
    /// </summary>
    public void StartCrasyCarChangeRoad()
    {
        StopAllCoroutines();
        StartCoroutine(CrasyChangeRoad());
    }

    /// <summary>
    /// Sweeps between the two outer lanes at 3 units per second with a 30-degree-per-second yaw
    /// whose direction flips on each sweep. Unlike the GemItem version, position is set directly,
    /// so the path stays along x. There is no final snap, so x may end slightly past an outer lane.
    /// </summary>
    IEnumerator CrasyChangeRoad()
    {
        float bombChangeRoadSpeed = 3.0f;
        float forwardSpeed = 0.0f;
        float nowPosX = this.transform.localPosition.x;
        float targetPosX = nowPosX;

        // From LeftPosX the object goes to RightPosX and back, ending on the left.
        if (nowPosX == GameDefine.LeftPosX)
        {
            targetPosX = GameDefine.RightPosX;
            while (targetPosX > this.transform.localPosition.x)
            {
                this.transform.Rotate(Vector3.up * Time.deltaTime * bombChangeRoadSpeed * 10.0f);
                this.transform.localPosition = this.transform.localPosition + (Vector3.right + Vector3.forward * forwardSpeed) * bombChangeRoadSpeed * Time.deltaTime;
                yield return 0;
            }

            targetPosX = GameDefine.LeftPosX;
            while (targetPosX < this.transform.localPosition.x)
            {
                this.transform.Rotate(Vector3.down * Time.deltaTime * bombChangeRoadSpeed * 10.0f);
                this.transform.localPosition = this.transform.localPosition + (Vector3.left + Vector3.forward * forwardSpeed) * bombChangeRoadSpeed * Time.deltaTime;
                yield return 0;
            }
        }
        else if (nowPosX == GameDefine.SubleftPosX)
        {
            // From an inner lane, MyRandom decides which outer lane is reached first. The object
            // then ends on the opposite outer lane.
            int randValue = MyRandom.Range(0, 2);
            if (randValue == 0)
            {
                targetPosX = GameDefine.LeftPosX;
                while (targetPosX < this.transform.localPosition.x)
                {
                    this.transform.Rotate(Vector3.down * Time.deltaTime * bombChangeRoadSpeed * 10.0f);
                    this.transform.localPosition = this.transform.localPosition + (Vector3.left + Vector3.forward * forwardSpeed) * bombChangeRoadSpeed * Time.deltaTime;
                    yield return 0;
                }

                targetPosX = GameDefine.RightPosX;
                while (targetPosX > this.transform.localPosition.x)
                {
                    this.transform.Rotate(Vector3.up * Time.deltaTime * bombChangeRoadSpeed * 10.0f);
                    this.transform.localPosition = this.transform.localPosition + (Vector3.right + Vector3.forward * forwardSpeed) * bombChangeRoadSpeed * Time.deltaTime;
                    yield return 0;
                }
            }
            else
            {
                targetPosX = GameDefine.RightPosX;
                while (targetPosX > this.transform.localPosition.x)
                {
                    this.transform.Rotate(Vector3.up * Time.deltaTime * bombChangeRoadSpeed * 10.0f);
                    this.transform.localPosition = this.transform.localPosition + (Vector3.right + Vector3.forward * forwardSpeed) * bombChangeRoadSpeed * Time.deltaTime;
                    yield return 0;
                }

                targetPosX = GameDefine.LeftPosX;
                while (targetPosX < this.transform.localPosition.x)
                {
                    this.transform.Rotate(Vector3.down * Time.deltaTime * bombChangeRoadSpeed * 10.0f);
                    this.transform.localPosition = this.transform.localPosition + (Vector3.left + Vector3.forward * forwardSpeed) * bombChangeRoadSpeed * Time.deltaTime;
                    yield return 0;
                }
            }
        }
        else if (nowPosX == GameDefine.SubrightPosX)
        {
            int randValue = MyRandom.Range(0, 2);
            if (randValue == 0)
            {
                targetPosX = GameDefine.LeftPosX;
                while (targetPosX < this.transform.localPosition.x)
                {
                    this.transform.Rotate(Vector3.down * Time.deltaTime * bombChangeRoadSpeed * 10.0f);
                    this.transform.localPosition = this.transform.localPosition + (Vector3.left + Vector3.forward * forwardSpeed) * bombChangeRoadSpeed * Time.deltaTime;
                    yield return 0;
                }

                targetPosX = GameDefine.RightPosX;
                while (targetPosX > this.transform.localPosition.x)
                {
                    this.transform.Rotate(Vector3.up * Time.deltaTime * bombChangeRoadSpeed * 10.0f);
                    this.transform.localPosition = this.transform.localPosition + (Vector3.right + Vector3.forward * forwardSpeed) * bombChangeRoadSpeed * Time.deltaTime;
                    yield return 0;
                }
            }
            else
            {
                targetPosX = GameDefine.RightPosX;
                while (targetPosX > this.transform.localPosition.x)
                {
                    this.transform.Rotate(Vector3.up * Time.deltaTime * bombChangeRoadSpeed * 10.0f);
                    this.transform.localPosition = this.transform.localPosition + (Vector3.right + Vector3.forward * forwardSpeed) * bombChangeRoadSpeed * Time.deltaTime;
                    yield return 0;
                }

                targetPosX = GameDefine.LeftPosX;
                while (targetPosX < this.transform.localPosition.x)
                {
                    this.transform.Rotate(Vector3.down * Time.deltaTime * bombChangeRoadSpeed * 10.0f);
                    this.transform.localPosition = this.transform.localPosition + (Vector3.left + Vector3.forward * forwardSpeed) * bombChangeRoadSpeed * Time.deltaTime;
                    yield return 0;
                }
            }
        }
        else
        {
            // RightPosX, and any off-lane x, goes to LeftPosX first and then ends back at
            // RightPosX.
            targetPosX = GameDefine.LeftPosX;
            while (targetPosX < this.transform.localPosition.x)
            {
                this.transform.Rotate(Vector3.down * Time.deltaTime * bombChangeRoadSpeed * 10.0f);
                this.transform.localPosition = this.transform.localPosition + (Vector3.left + Vector3.forward * forwardSpeed) * bombChangeRoadSpeed * Time.deltaTime;
                yield return 0;
            }

            targetPosX = GameDefine.RightPosX;
            while (targetPosX > this.transform.localPosition.x)
            {
                this.transform.Rotate(Vector3.up * Time.deltaTime * bombChangeRoadSpeed * 10.0f);
                this.transform.localPosition = this.transform.localPosition + (Vector3.right + Vector3.forward * forwardSpeed) * bombChangeRoadSpeed * Time.deltaTime;
                yield return 0;
            }
        }
    }

    /// <summary>
    /// Only colliders tagged as bullets are handled; each such collider must carry a BulletItem
    /// component.
    /// </summary>
    void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag(GameDefine.ItemTagBullet))
        {
            BulletItem bullet = col.GetComponent<BulletItem>();
            // Only player missiles destroy this object; other bullet types pass through with no
            // effect.
            if( bullet.bulletType == BulletItem.BulletTypeEnum.BulletTypePlayerMissile)
            {
                // Plays the explosion effect, then hides both this object and the missile.
                PlayBombEffect();
                HideObj();
                bullet.HideObj();
            }
        }
    }
}
