/*
 * Handles a car obstacle that the player can ram or shoot. ItemGet runs only while oil is above
 * zero, and it leads to HitCar. HitCar picks one outcome in order: sprint, then a defense charge,
 * then a plain collision that costs oil and speed. It then disables the collider and runs
 * DoCrashFly, which tumbles the car away from the player and hides it. StartCarChangeRoad and
 * StartCrasyCarChangeRoad steer the car across lanes frame by frame through ChangeRoadEachFrame
 * and then call StartMove. Each entry point calls StopAllCoroutines first, so a collision cancels
 * any lane change in progress.
 */
using UnityEngine;
using System.Collections;
using BriroFen;

public class CarItem : Item 
{
    public enum CarItemTypeEnum
    {
        Null,

        //普通汽车
        CarTypeNormal,

        //会变道的汽车
        CarTypeChangeRoad,

        //觉醒汽车
        CarTypeCrasy
    };

    //汽车类型
    public CarItemTypeEnum carType;

    //汽车最大血量
    public int maxHp;

    //当前血量
    [HideInInspector]
    public int hp;

    //是否为变道车
    private bool isCarChangeRoad = false;

    //是否为觉醒车
    private bool isCarCrasy = false;

    /// <summary>
    /// Yaw rate in degrees per second used while turning in ChangeRoadEachFrame; at 35 it takes
    /// about 1.3 s to reach limitRotation.
    /// </summary>
    private float carRotationSpeed = 35f;
    /// <summary>
    /// Speed in units per second along the car's current heading during a lane change.
    /// </summary>
    private float forwardSpeed = 6f;
    /// <summary>
    /// Largest yaw, in degrees, the car reaches before it drives straight at that angle.
    /// </summary>
    private float limitRotation = 45f;
    /// <summary>
    /// Divides the BoxCollider's z size to give the turning radius r; a collider 3.6 deep gives r =
    /// 1.
    /// </summary>
    private float offsetRate = 3.6f;

    /// <summary>
    /// Cleared only by a plain collision, where neither sprint nor a defense charge applies;
    /// ResetData sets it back to true.
    /// </summary>
    [HideInInspector]
    public bool isComboOK = true;


	void Awake () 
    {
        // ResetData repeats this so a reused car starts with full health again.
        hp = maxHp;
	}


    public override void ItemGet()
    {
        // With no oil left the hit is ignored completely: base.ItemGet is skipped and the collider
        // stays enabled.
        if (GameAttribute.gameAttribute.oil <= 0f)
        {
            return;
        }

        base.ItemGet();

        HitCar();
    }

    //汽车被主角撞到   
    private void HitCar()
    {
        // Cancels a running lane-change coroutine so it cannot keep moving the car while the crash
        // flight runs.
        StopAllCoroutines();


        // This task message is sent for every ram, whichever branch follows.
        GameData.SendTaskMessage(ConfigData.TaskEnum.TASK_DESTROY_CAR, 1);

        //衝刺中----------------
        if (Controller.instace.timeSprint > 0f)
        {
            // While sprinting the car is destroyed at no cost: it counts toward the mission
            // values, adds the DESTROY_CAR score to TaskType8 and finishes the combo.
            GameData.UpdateMissionTaskValue(ConfigData.TaskTypeEnum.TaskType3, 0f);
            GameData.UpdateMissionTaskValue(ConfigData.TaskTypeEnum.TaskType8, ConfigData.instance.GetScoreItemByID(ConfigData.ScoreTypeEnum.DESTROY_CAR).addScore);
            Combo.instance.FinishCombo();

            SoundManager.instance.PlayingSound(SoundManager.SoundType.SOUND_CHONGCI_COLLISION, 1f);
        }
        //防御模式中----------
        else
        {
            // The defense branch applies only when both the timer and the charge count are
            // positive, and each ram uses one charge.
            if (Controller.instace.timeDefense > 0f && Controller.instace.defenseCnt > 0)
            {
                Controller.instace.defenseCnt--;
                // When the last charge is used the defense timer is zeroed, so the shield ends at
                // once. For example, defenseCnt 1 drops to 0 and timeDefense becomes 0.
                if (Controller.instace.defenseCnt <= 0)
                {
                    Controller.instace.timeDefense = 0f;
                }

                GameData.UpdateMissionTaskValue(ConfigData.TaskTypeEnum.TaskType3, 0f);
                GameData.UpdateMissionTaskValue(ConfigData.TaskTypeEnum.TaskType8, ConfigData.instance.GetScoreItemByID(ConfigData.ScoreTypeEnum.DESTROY_CAR).addScore);
                Combo.instance.FinishCombo();

                SoundManager.instance.PlayingSound(SoundManager.SoundType.SOUND_CHONGCI_COLLISION, 1f);
            }
            else
            {

                // A plain collision: the combo is marked as hit and the player pays in oil and
                // speed.
                Combo.instance.isCarHit = true;

                isComboOK = false;

                GameData.UpdateMissionTaskValue(ConfigData.TaskTypeEnum.TaskType2, 0f);

                //汽車在正前方時
                if (Controller.instace.isFrontCollider)
                {
                    // The loss goes to oilChange rather than oil, and muteCollide scales it; a
                    // muteCollide of 0 cancels the loss.
                    GameAttribute.gameAttribute.oilChange -= GameData.myCar.frontColliderOil * GameAttribute.gameAttribute.muteCollide;
                    // Speed drops by a percentage. For example, speed 20, frontColliderSpeed 25
                    // and muteCollide 1 give 20 - (20*25/100)*1 = 15.
                    GameAttribute.gameAttribute.speed -= ((GameAttribute.gameAttribute.speed * GameData.myCar.frontColliderSpeed) / 100) * GameAttribute.gameAttribute.muteCollide;

                    // Stopping the named coroutine before starting it again keeps only one
                    // WaitToPlayRunSound running.
                    SoundManager.instance.StopCoroutine("WaitToPlayRunSound");
                    SoundManager.instance.StartCoroutine("WaitToPlayRunSound");
                    SoundManager.instance.PlayingSound(SoundManager.SoundType.SOUND_COLLISION, 1f);
                }
                //汽車在旁邊時
                else
                {
                    GameAttribute.gameAttribute.oilChange -= GameData.myCar.sideColliderOil * GameAttribute.gameAttribute.muteCollide;
                    // A side hit uses the same percentage formula but takes its oil and speed
                    // values from the side fields.
                    GameAttribute.gameAttribute.speed -= ((GameAttribute.gameAttribute.speed * GameData.myCar.sideColliderSpeed) / 100) * GameAttribute.gameAttribute.muteCollide;

                    SoundManager.instance.PlayingSound(SoundManager.SoundType.SOUND_SIDE_COLLISION, 1f);
                }

                {

                    // If oil is zero or below at this point, the run ends here instead of playing
                    // the hit sound.
                    if (GameAttribute.gameAttribute.oil > 0f)
                    {
                        SoundManager.instance.HitCar();
                    }
                    else
                    {
                        GameAttribute.gameAttribute.isOver = true;
                        GameAttribute.gameAttribute.JugeGameIsSuccess(true);
                    }


                    // The camera shakes only when the car is within 0.2 units of the player in
                    // world x, which means nearly head-on.
                    if (Mathf.Abs(transform.position.x - Controller.instace.transform.position.x) < 0.2f)
                    {
                        GameAttribute.gameAttribute.ActiveShakeCamera();
                    }
                }
            }
        }

        // Disabling the collider stops the flying car from being hit again while DoCrashFly runs.
        GetComponent<Collider>().enabled = false;

        StartCoroutine(DoCrashFly());

    }

    //車が跳ぶ
    public void Fly()
    {
        // Starts the flight alone: no scoring, no StopAllCoroutines, and the collider stays
        // enabled.
        StartCoroutine(DoCrashFly());
    }
    //車が跳ぶ
    IEnumerator DoCrashFly()
    {
        // A car directly in line with the player, at equal x, counts as left and flies left.
        bool isLeft = true;
        //右
        if (transform.localPosition.x > Controller.instace.transform.localPosition.x)
            isLeft = false;

        // The flight lasts 100 frames, but each step is scaled by deltaTime, so the distance
        // depends on frame rate. At 60 fps it lasts about 1.67 s and moves about 13.3 units
        // sideways, 13.3 up and 21.7 forward.
        int count = 100;
        if (isLeft)
        {
            while (count > 0)
            {
                // Spins at 2000 degrees per second, mostly about z, with a slight tilt about x.
                transform.Rotate(new Vector3(0.1f, 0f, 1f) * Time.deltaTime * 2000f);

                Vector3 nowPos = transform.localPosition;
                nowPos += new Vector3(-8f, 8f, 13f) * Time.deltaTime;
                transform.localPosition = nowPos;

                yield return 0;
                count--;
            }
        }
        else
        {
            while (count > 0)
            {
                transform.Rotate(new Vector3(0.1f, 0f, -1f) * Time.deltaTime * 2000f);

                Vector3 nowPos = transform.localPosition;
                nowPos += new Vector3(8f, 8f, 13f) * Time.deltaTime;
                transform.localPosition = nowPos;

                yield return 0;
                count--;
            }
        }

        // The car is hidden only after all 100 frames have run.
        HideObj();
    }


    //変り修正する
    public void StartCarChangeRoad()
    {
        // Repeated calls are ignored until ResetData clears the flag, so the lane change runs at
        // most once per use.
        if (isCarChangeRoad == true)
            return;
        isCarChangeRoad = true;

        StopAllCoroutines();
        StartCoroutine(CarChangeRoad());
    }

    /// <summary>
    /// Moves the car by at most one lane, then resumes normal movement through StartMove.
    /// </summary>
    IEnumerator CarChangeRoad()
    {
        float rotateAngle = 0f;
        float notRotateMoveX = 0f;
        float nowPosX = transform.localPosition.x;
        float targetPosX = nowPosX;
        int rand_value = MyRandom.Range(0, 2);
        // Lanes are matched by exact float equality with the GameDefine positions. Any other x
        // falls into the last branch and is treated as the right lane. On an outer lane the car
        // moves inward only when rand_value is 0; on an inner lane it goes to one neighbour or the
        // other.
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

        // The midpoint is where the car stops turning out and starts straightening. For example,
        // moving from x -1 to x 1 gives a midpoint of 0.
        float tmpPosX = (targetPosX + nowPosX) / 2f;

        if (targetPosX > nowPosX)
        {
            {
                rotateAngle = 0f;
                notRotateMoveX = 0f;
                tmpPosX = (targetPosX + nowPosX) / 2f;

                // The loop steps once per frame until x reaches the target; any overshoot is then
                // snapped back to the exact lane position.
                while (targetPosX > transform.localPosition.x)
                {
                    ChangeRoadEachFrame(tmpPosX, ref rotateAngle, ref notRotateMoveX);

                    yield return 0;
                }
                if (transform.localPosition.x > targetPosX)
                    transform.localPosition = new Vector3(targetPosX, transform.localPosition.y, transform.localPosition.z);
            }
        }
        else if (targetPosX < nowPosX)
        {
            {
                rotateAngle = 0f;
                notRotateMoveX = 0f;
                tmpPosX = (targetPosX + nowPosX) / 2f;

                while (targetPosX < transform.localPosition.x)
                {
                    ChangeRoadEachFrame(tmpPosX, ref rotateAngle, ref notRotateMoveX, false);

                    yield return 0;
                }
                if (transform.localPosition.x < targetPosX)
                    transform.localPosition = new Vector3(targetPosX, transform.localPosition.y, transform.localPosition.z);
            }
        }


        // When the target equals the current lane, neither loop runs and StartMove is called at
        // once.
        StartMove();
    }


    //[疯狂汽车]开启变换车道
    public void StartCrasyCarChangeRoad()
    {
        // Like the plain lane change, this runs at most once per use until ResetData.
        if (isCarCrasy == true)
            return;
        isCarCrasy = true;

        StopAllCoroutines();
        StartCoroutine(CrasyChangeRoad());

    }

    //每帧的[疯狂]车道更换
    void ChangeRoadEachFrame(float tmpPosX,ref float rotateAngle,ref float notRotateMoveX,bool isToRight = true)
    {
        // Fetched every frame, so the car must have a BoxCollider.
        BoxCollider bc = GetComponent<BoxCollider>();

        float r = bc.size.z / offsetRate;

        // For example, at 60 fps move is 6/60 = 0.1 units this frame.
        float move = forwardSpeed * Time.deltaTime;

        float rotateSpeed = Time.deltaTime * carRotationSpeed;
        if (isToRight)
        {
            if (tmpPosX > transform.localPosition.x)
            {
                if (rotateAngle < limitRotation)
                {
                    transform.Rotate(Vector3.up * Time.deltaTime * carRotationSpeed);
                    rotateAngle += rotateSpeed;
                }
                else
                {
                    // With rotateSpeed at 0 the r terms cancel, since sin 0 = 0 and cos 0 - 1 = 0,
                    // so only the heading term move*sin(rotateAngle) counts. At 45 degrees and
                    // move 0.1 that is about 0.07 per frame.
                    rotateSpeed = 0f;
                    notRotateMoveX += ((r * (float)System.Math.Sin(System.Math.PI * rotateSpeed / 180f)) + (move * (float)System.Math.Sin(System.Math.PI * rotateAngle / 180f)));
                }
            }
            else
            {
                if (notRotateMoveX > 0f)
                {
                    rotateSpeed = 0f;
                    notRotateMoveX -= ((r * (float)System.Math.Sin(System.Math.PI * rotateSpeed / 180f)) + (move * (float)System.Math.Sin(System.Math.PI * rotateAngle / 180f)));
                }
                else 
                {
                    if (rotateAngle > 0f)
                    {
                        transform.Rotate(Vector3.down * Time.deltaTime * carRotationSpeed);
                        rotateAngle -= rotateSpeed;
                    }
                    else
                    {
                        // Once rotateAngle is zero or below, it is set to this frame's small
                        // rotateSpeed without rotating. The next step then still has a positive x
                        // component, so the caller's loop keeps approaching the target.
                        rotateAngle = rotateSpeed;
                    }
                }
            }

            // The x offset combines the arc from this frame's rotation with the forward move along
            // the heading. The z offset does the same with cosines, so the car also keeps
            // advancing forward. The offset is added to world position.
            Vector3 nextPos = new Vector3(
                    (r * (float)System.Math.Sin(System.Math.PI * rotateSpeed / 180f)) + (move * (float)System.Math.Sin(System.Math.PI * rotateAngle / 180f)),
                    0,
                    (r * (float)System.Math.Cos(System.Math.PI * rotateSpeed / 180f) - r) + (move * (float)System.Math.Cos(System.Math.PI * rotateAngle / 180f))
            );
            transform.position += nextPos;
        }
        else
        {
            if (tmpPosX < transform.localPosition.x)
            {
                if (rotateAngle < limitRotation)
                {
                    transform.Rotate(Vector3.down * Time.deltaTime * carRotationSpeed);
                    rotateAngle += rotateSpeed;
                }
                else
                {
                    rotateSpeed = 0f;
                    notRotateMoveX += ((r * (float)System.Math.Sin(System.Math.PI * rotateSpeed / 180f)) + (move * (float)System.Math.Sin(System.Math.PI * rotateAngle / 180f)));
                }
            }
            else
            {
                if (notRotateMoveX > 0f)
                {
                    rotateSpeed = 0f;
                    notRotateMoveX -= ((r * (float)System.Math.Sin(System.Math.PI * rotateSpeed / 180f)) + (move * (float)System.Math.Sin(System.Math.PI * rotateAngle / 180f)));
                }
                else
                {
                    if (rotateAngle > 0f)
                    {
                        transform.Rotate(Vector3.up * Time.deltaTime * carRotationSpeed);
                        rotateAngle -= rotateSpeed;
                    }
                    else
                    {
                        rotateAngle = rotateSpeed;
                    }
                }
            }

            Vector3 nextPos = new Vector3(
                    (r * (float)System.Math.Sin(System.Math.PI * rotateSpeed / 180f)) * -1 +
                    (move * (float)System.Math.Sin(System.Math.PI * rotateAngle / 180f)) * -1,
                    0,
                    (r * (float)System.Math.Cos(System.Math.PI * rotateSpeed / 180f) - r) +
                    (move * (float)System.Math.Cos(System.Math.PI * rotateAngle / 180f))
            );
            transform.position += nextPos;
        }
    }

    //[疯狂汽车]换车道
    IEnumerator CrasyChangeRoad()
    {
        float rotateAngle = 0f;
        float notRotateMoveX = 0f;
        float nowPosX = transform.localPosition.x;
        float targetPosX = nowPosX;
        float tmpPosX = 0f;

        if (nowPosX == GameDefine.LeftPosX)
        {
            {
                targetPosX = GameDefine.RightPosX;

                rotateAngle = 0f;
                notRotateMoveX = 0f;
                tmpPosX = (targetPosX + nowPosX) / 2f;

                while (targetPosX > transform.localPosition.x)
                {
                    ChangeRoadEachFrame(tmpPosX, ref rotateAngle, ref notRotateMoveX);

                    yield return 0;
                }
                if (transform.position.x > targetPosX)
                    transform.localPosition = new Vector3(targetPosX, transform.localPosition.y, transform.localPosition.z);


                // The second leg resets the turn state and takes its midpoint from where the first
                // leg ended, not from the starting lane.
                targetPosX = GameDefine.LeftPosX;
                nowPosX = transform.localPosition.x;
                rotateAngle = 0f;
                notRotateMoveX = 0f;
                tmpPosX = (targetPosX + nowPosX) / 2f;

                while (targetPosX < transform.localPosition.x)
                {
                    ChangeRoadEachFrame(tmpPosX, ref rotateAngle, ref notRotateMoveX, false);

                    yield return 0;
                }
                if (transform.position.x < targetPosX)
                    transform.localPosition = new Vector3(targetPosX, transform.localPosition.y, transform.localPosition.z);
            }
        }
        else if (nowPosX == GameDefine.SubleftPosX)
        {
            // This is compared only with 0: a 0 sends the car to the left edge first, and any
            // other value sends it to the right edge first.
            int randValue = MyRandom.Range(0, 2);

            if (randValue == 0)
            {
                targetPosX = GameDefine.LeftPosX;
                rotateAngle = 0f;
                notRotateMoveX = 0f;
                tmpPosX = (targetPosX + nowPosX) / 2f;

                while (targetPosX < transform.localPosition.x)
                {
                    ChangeRoadEachFrame(tmpPosX, ref rotateAngle, ref notRotateMoveX, false);

                    yield return 0;
                }
                if (transform.position.x < targetPosX)
                    transform.localPosition = new Vector3(targetPosX, transform.localPosition.y, transform.localPosition.z);


                targetPosX = GameDefine.RightPosX;
                nowPosX = transform.localPosition.x;
                rotateAngle = 0f;
                notRotateMoveX = 0f;
                tmpPosX = (targetPosX + nowPosX) / 2f;

                while (targetPosX > transform.localPosition.x)
                {
                    ChangeRoadEachFrame(tmpPosX, ref rotateAngle, ref notRotateMoveX);

                    yield return 0;
                }
                if (transform.position.x > targetPosX)
                    transform.localPosition = new Vector3(targetPosX, transform.localPosition.y, transform.localPosition.z);
            }
            else
            {
                targetPosX = GameDefine.RightPosX;

                rotateAngle = 0f;
                notRotateMoveX = 0f;
                tmpPosX = (targetPosX + nowPosX) / 2f;

                while (targetPosX > transform.localPosition.x)
                {
                    ChangeRoadEachFrame(tmpPosX, ref rotateAngle, ref notRotateMoveX);

                    yield return 0;
                }
                if (transform.position.x > targetPosX)
                    transform.localPosition = new Vector3(targetPosX, transform.localPosition.y, transform.localPosition.z);


                targetPosX = GameDefine.LeftPosX;
                nowPosX = transform.localPosition.x;
                rotateAngle = 0f;
                notRotateMoveX = 0f;
                tmpPosX = (targetPosX + nowPosX) / 2f;

                while (targetPosX < transform.localPosition.x)
                {
                    ChangeRoadEachFrame(tmpPosX, ref rotateAngle, ref notRotateMoveX, false);

                    yield return 0;
                }
                if (transform.position.x < targetPosX)
                    transform.localPosition = new Vector3(targetPosX, transform.localPosition.y, transform.localPosition.z);
            }
        }
        else if (nowPosX == GameDefine.SubrightPosX)
        {
            int randValue = MyRandom.Range(0, 2);

            if (randValue == 0)
            {
                targetPosX = GameDefine.LeftPosX;
                rotateAngle = 0f;
                notRotateMoveX = 0f;
                tmpPosX = (targetPosX + nowPosX) / 2f;

                while (targetPosX < transform.localPosition.x)
                {
                    ChangeRoadEachFrame(tmpPosX, ref rotateAngle, ref notRotateMoveX, false);

                    yield return 0;
                }
                if (transform.position.x < targetPosX)
                    transform.localPosition = new Vector3(targetPosX, transform.localPosition.y, transform.localPosition.z);


                targetPosX = GameDefine.RightPosX;
                nowPosX = transform.localPosition.x;
                rotateAngle = 0f;
                notRotateMoveX = 0f;
                tmpPosX = (targetPosX + nowPosX) / 2f;

                while (targetPosX > transform.localPosition.x)
                {
                    ChangeRoadEachFrame(tmpPosX, ref rotateAngle, ref notRotateMoveX);

                    yield return 0;
                }
                if (transform.position.x > targetPosX)
                    transform.localPosition = new Vector3(targetPosX, transform.localPosition.y, transform.localPosition.z);
            }
            else
            {
                targetPosX = GameDefine.RightPosX;

                rotateAngle = 0f;
                notRotateMoveX = 0f;
                tmpPosX = (targetPosX + nowPosX) / 2f;

                while (targetPosX > transform.localPosition.x)
                {
                    ChangeRoadEachFrame(tmpPosX, ref rotateAngle, ref notRotateMoveX);

                    yield return 0;
                }
                if (transform.position.x > targetPosX)
                    transform.localPosition = new Vector3(targetPosX, transform.localPosition.y, transform.localPosition.z);


                targetPosX = GameDefine.LeftPosX;
                nowPosX = transform.localPosition.x;
                rotateAngle = 0f;
                notRotateMoveX = 0f;
                tmpPosX = (targetPosX + nowPosX) / 2f;

                while (targetPosX < transform.localPosition.x)
                {
                    ChangeRoadEachFrame(tmpPosX, ref rotateAngle, ref notRotateMoveX, false);

                    yield return 0;
                }
                if (transform.position.x < targetPosX)
                    transform.localPosition = new Vector3(targetPosX, transform.localPosition.y, transform.localPosition.z);
            }
        }
        else
        {
            {
                targetPosX = GameDefine.LeftPosX;
                rotateAngle = 0f;
                notRotateMoveX = 0f;
                tmpPosX = (targetPosX + nowPosX) / 2f;

                while (targetPosX < transform.localPosition.x)
                {
                    ChangeRoadEachFrame(tmpPosX, ref rotateAngle, ref notRotateMoveX, false);

                    yield return 0;
                }
                if (transform.position.x < targetPosX)
                    transform.localPosition = new Vector3(targetPosX, transform.localPosition.y, transform.localPosition.z);


                targetPosX = GameDefine.RightPosX;
                nowPosX = transform.localPosition.x;
                rotateAngle = 0f;
                notRotateMoveX = 0f;
                tmpPosX = (targetPosX + nowPosX) / 2f;

                while (targetPosX > transform.localPosition.x)
                {
                    ChangeRoadEachFrame(tmpPosX, ref rotateAngle, ref notRotateMoveX);

                    yield return 0;
                }
                if (transform.position.x > targetPosX)
                    transform.localPosition = new Vector3(targetPosX, transform.localPosition.y, transform.localPosition.z);
            }
        }

        // StartMove runs once, after both legs have finished.
        StartMove();
    }

    //被主角的子弹击中
    void OnTriggerEnter(Collider col)
    {
        //子弹
        if (col.CompareTag(GameDefine.ItemTagBullet))
        {
            // Only player bullets and player missiles do damage; any other bullet type passes
            // through untouched.
            BulletItem bi = col.GetComponent<BulletItem>();

            if (bi.bulletType == BulletItem.BulletTypeEnum.BulletTypePlayer || bi.bulletType == BulletItem.BulletTypeEnum.BulletTypePlayerMissile)
            {
                // For example, with maxHp 3 and hurtHP 1 the third bullet destroys the car. A
                // single hit with hurtHP of 3 or more destroys it at once.
                hp -= bi.hurtHP;
                if (hp <= 0)
                {
                    PlayBombEffect();
                    GameData.UpdateMissionTaskValue(ConfigData.TaskTypeEnum.TaskType3, 0f);
                    GameData.UpdateMissionTaskValue(ConfigData.TaskTypeEnum.TaskType8, ConfigData.instance.GetScoreItemByID(ConfigData.ScoreTypeEnum.DESTROY_CAR).addScore);
                    // A bullet kill sends its own task message and does not send TASK_DESTROY_CAR,
                    // which only HitCar sends.
                    GameData.SendTaskMessage(ConfigData.TaskEnum.TASK_DESTROY_CAR_BULLET, 1);
                    HideObj();
                }
                else
                {
                    // A hit that does not destroy the car only plays the bullet's hit effect.
                    bi.PlayBulletHit();
                }

                // The bullet is hidden on every player hit, whether or not the car was destroyed.
                bi.HideObj();
            }
        }
    }

    //汽車爆破
    private void PlayBombEffect()
    {
        // Without an effectHit prefab there is no explosion and no explosion sound either.
        if (null != effectHit)
        {
            GameObject g = Instantiate(effectHit, transform.position, Quaternion.identity) as GameObject;
            // The explosion is attached to the car's parent, not to the car itself.
            g.transform.parent = transform.parent;

            SoundManager.instance.PlayingSound(SoundManager.SoundType.SOUND_CAR_EXPLOSION, 1f);
        }
    }

    //リソースリセット
    public override void ResetData()
    {
        base.ResetData();

        hp = maxHp;
        isCarChangeRoad = false;
        isCarCrasy = false;

        // Together with hp and the two lane-change flags, this lets a pooled car be used again
        // from a clean state.
        isComboOK = true;
    }
}
