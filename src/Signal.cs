/*
 * Drives three GameObjects, A, B and C, as a small light panel by switching them on and off from
 * coroutines. Game events enter through StartSignal, which picks a per-event coroutine. Those
 * coroutines call DoSignal, which checks the priority table against the signal still playing and,
 * if the new one may interrupt, restarts the single DoSignalStep coroutine that plays a two-phase
 * pattern from P0 and P1. StartAsyncSignal and StartUISignal run fixed timed sequences that write
 * A, B and C directly, with no priority check. The shared doingSignalType field lets one signal
 * block or preempt another, and it returns to Null when a step pattern or the over signal
 * finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Signal : MonoBehaviour
{
    /// <summary>
    /// 信号类型
    /// 自身类型，低优先级,发出死亡,开始游戏信号,不可打断
    /// </summary>
    public enum ESignalType
    {
        /// <summary>
        /// The numeric order of the members after Null is the index into signalTypeLevel (value
        /// minus one), so inserting or reordering members here shifts every priority. Null must
        /// stay at zero because DoSignal treats it as no signal playing.
        /// </summary>
        Null,

        ESTypeDead,
        ESTypeOver,
        ESTypeSprint,
        ESTypeRightCardSet,
        ESTypeSpecialThing,
        ESTypeWrongCard,
        ESTypeCollision,
        ESTypeFiredByMissile,
        ESTypeJump,
        EStypeCombo,

        ESTypeObstacleDead,
        ESTypeHitCoin,
        ESTypteFireBullet,
        ESTypeRightCard,
        ESTypeHitGem,
        ESTypeSpeedUp,
        ESTypeSpeedDown,
        ESTypeDefense,
        ESTypeCoinMultiply,
        ESTypeMagnet,
        ESTypeRewardStage,
    }
    /// <summary>
    /// UI信号类型
    /// </summary>
    public enum EUISignalType
    {
        /// <summary>
        /// StartUISignal handles only the four non-Null members; Null falls to its default case and
        /// does nothing.
        /// </summary>
        Null,

        EUISTypeLvUp,
        EUISTypeMaxLv1,
        EUISTypeMaxLv2,
        EUISTypeLigthFlash
    }
    /// <summary>
    /// 异步信号类型
    /// </summary>
    public enum EAsyncSignalType
    {
        /// <summary>
        /// StartAsyncSignal starts a sequence for Game or UI; Null starts nothing.
        /// </summary>
        Null,

        EAsyncSignalTypeGame,
        EAsyncSignalTypeUI,
    }
    //单例
    public static Signal instance;

    //ABC三个GameObject
    public GameObject A, B, C;

    //正在进行的信号类型
    private ESignalType doingSignalType;
    //信号类型的优先等级
    private int[] signalTypeLevel = new int[] {
        1, 1, 2, 2, 2, 3, 7, 7, 8, 8, 8, 9, 9, 9, 9, 12, 12, 20, 20, 20, 20
    };

    //一个信号的周期时间
    private float tWs = 200;
    //ABC中一个的发光时长
    private float ts = 100;

    //记录每个信号的持续时长
    private float t1 = 35;

    //UI信号一个的发光时长
    private float t_UI = 100;

    //结束信号
    private float t_over = 400;

    //时间间隔
    private float timeSpace = 0.1f;

    //信号亮灭状态0/1亮灭
    private int[] P0 = new int[8] {
        1/*闪烁*/,2/*向左闪颜色*/,3/*向右闪颜色*/,4/*向左闪*/,5/*向右闪*/,6/*向反向闪*/,1/*向右闪*/,0/*熄灭*/
    };
    /// <summary>
    /// Each entry of P0 and P1 is a 3-bit mask read by DoSignalStep: bit 4 is A, bit 2 is B, bit 1
    /// is C, and a set bit turns that object off. P0 gives the first t1 milliseconds of a pattern
    /// and P1 the next t1, both picked at index step minus one. So step 3 plays P0 value 3 (A on, B
    /// and C off), then P1 value 6 (A and B off, C on).
    /// </summary>
    private int[] P1 = new int[8] {
        2/*闪烁*/,4/*向左闪颜色*/,6/*向右闪颜色*/, 1/*向左闪灭*/, 3/*向右闪灭*/,5/*向右闪反*/,5/*向右闪灭*/,0/*熄灭*/
    };
    /// <summary>
    /// Both Awake and OnEnable assign the static instance, so after a disable and re-enable, or
    /// with several copies, the most recently enabled component is the one other code reaches
    /// through instance.
    /// </summary>
    void Awake()
    {
        instance = this;
    }
    void OnEnable()
    {
        instance = this;
    }
    /// <summary>
    /// 开始发出异步信号
    /// </summary>
    /// <param name="type"></param>
    public void StartAsyncSignal(EAsyncSignalType type)
    {
        // Each call starts a new coroutine without stopping earlier ones, so overlapping calls run
        // side by side and whichever writes last in a frame sets the lights.
        if (type == EAsyncSignalType.EAsyncSignalTypeGame)
        {
            StartCoroutine(DoAsyncSignal());
        }
        else if (type == EAsyncSignalType.EAsyncSignalTypeUI)
        {
            StartCoroutine(DoUIAsyncSignal());
        }
    }
    /// <summary>
    /// 游戏界面挤死信号
    /// </summary>
    /// <returns></returns>
    IEnumerator DoAsyncSignal()
    {
        // Time is counted in milliseconds by adding Time.deltaTime × 1000 each frame. With tWs at
        // 200, this first loop shows all on, all off, all on, all off for about 200 ms each and
        // exits once time reaches 800. This sequence neither reads nor changes doingSignalType.
        float time = 0;

        while (true)
        {
            if (time < tWs)                   //Blink
            {
                NGUITools.SetActive(A, true);
                NGUITools.SetActive(B, true);
                NGUITools.SetActive(C, true);
            }
            else if (time >= tWs && time < tWs * 2)
            {
                NGUITools.SetActive(A, false);
                NGUITools.SetActive(B, false);
                NGUITools.SetActive(C, false);
            }
            else if (time >= tWs * 2 && time < tWs * 3)
            {
                NGUITools.SetActive(A, true);
                NGUITools.SetActive(B, true);
                NGUITools.SetActive(C, true);
            }
            else if (time >= tWs * 3 && time < tWs * 4)
            {
                NGUITools.SetActive(A, false);
                NGUITools.SetActive(B, false);
                NGUITools.SetActive(C, false);
            }
            else
            {
                NGUITools.SetActive(A, false);
                NGUITools.SetActive(B, false);
                NGUITools.SetActive(C, false);
                break;
            }
            time += Time.deltaTime * 1000;
            yield return null;
        }
        // The second phase walks six 100 ms ts steps: B alone, B and C, C alone, A and C, A alone,
        // A and B. That is about 600 ms in total before all three go dark.
        time = 0;
        while (true)
        {
            if (time < ts)                   //LeftBlink
            {
                NGUITools.SetActive(A, false);
                NGUITools.SetActive(B, true);
                NGUITools.SetActive(C, false);
            }
            else if (time >= ts && time < ts * 2)
            {
                NGUITools.SetActive(A, false);
                NGUITools.SetActive(B, true);
                NGUITools.SetActive(C, true);
            }
            else if (time >= ts * 2 && time < ts * 3)
            {
                NGUITools.SetActive(A, false);
                NGUITools.SetActive(B, false);
                NGUITools.SetActive(C, true);
            }
            else if (time >= ts * 3 && time < ts * 4)
            {
                NGUITools.SetActive(A, true);
                NGUITools.SetActive(B, false);
                NGUITools.SetActive(C, true);
            }
            else if (time >= ts * 4 && time < ts * 5)      //RightBlink
            {
                NGUITools.SetActive(A, true);
                NGUITools.SetActive(B, false);
                NGUITools.SetActive(C, false);
            }
            else if (time >= ts * 5 && time < ts * 6)
            {
                NGUITools.SetActive(A, true);
                NGUITools.SetActive(B, true);
                NGUITools.SetActive(C, false);
            }
            else
            {
                NGUITools.SetActive(A, false);
                NGUITools.SetActive(B, false);
                NGUITools.SetActive(C, false);
                break;
            }
            time += Time.deltaTime * 1000;
            yield return null;
        }
        // A 0.1 s dark pause separates the two runs of the six-step sweep.
        yield return new WaitForSeconds(0.1f);

        // This loop is a separate copy of the sweep above, so editing one does not change the
        // other.
        time = 0;
        while (true)
        {
            if (time < ts)                   //LeftBlink
            {
                NGUITools.SetActive(A, false);
                NGUITools.SetActive(B, true);
                NGUITools.SetActive(C, false);
            }
            else if (time >= ts && time < ts * 2)
            {
                NGUITools.SetActive(A, false);
                NGUITools.SetActive(B, true);
                NGUITools.SetActive(C, true);
            }
            else if (time >= ts * 2 && time < ts * 3)
            {
                NGUITools.SetActive(A, false);
                NGUITools.SetActive(B, false);
                NGUITools.SetActive(C, true);
            }
            else if (time >= ts * 3 && time < ts * 4)
            {
                NGUITools.SetActive(A, true);
                NGUITools.SetActive(B, false);
                NGUITools.SetActive(C, true);
            }
            else if (time >= ts * 4 && time < ts * 5)      //RightBlink
            {
                NGUITools.SetActive(A, true);
                NGUITools.SetActive(B, false);
                NGUITools.SetActive(C, false);
            }
            else if (time >= ts * 5 && time < ts * 6)
            {
                NGUITools.SetActive(A, true);
                NGUITools.SetActive(B, true);
                NGUITools.SetActive(C, false);
            }
            else
            {
                NGUITools.SetActive(A, false);
                NGUITools.SetActive(B, false);
                NGUITools.SetActive(C, false);
                break;
            }
            time += Time.deltaTime * 1000;
            yield return null;
        }
    }
    /// <summary>
    /// UI界面挤死信号
    /// </summary>
    /// <returns></returns>
    IEnumerator DoUIAsyncSignal()
    {
        // Plays the same 800 ms four-phase blink as DoAsyncSignal, followed by two runs of a
        // different six-step sweep. Like the game version, it ignores doingSignalType.
        float time = 0;

        while (true)
        {
            if (time < tWs)                   //Blink
            {
                NGUITools.SetActive(A, true);
                NGUITools.SetActive(B, true);
                NGUITools.SetActive(C, true);
            }
            else if (time >= tWs && time < tWs * 2)
            {
                NGUITools.SetActive(A, false);
                NGUITools.SetActive(B, false);
                NGUITools.SetActive(C, false);
            }
            else if (time >= tWs * 2 && time < tWs * 3)
            {
                NGUITools.SetActive(A, true);
                NGUITools.SetActive(B, true);
                NGUITools.SetActive(C, true);
            }
            else if (time >= tWs * 3 && time < tWs * 4)
            {
                NGUITools.SetActive(A, false);
                NGUITools.SetActive(B, false);
                NGUITools.SetActive(C, false);
            }
            else
            {
                NGUITools.SetActive(A, false);
                NGUITools.SetActive(B, false);
                NGUITools.SetActive(C, false);
                break;
            }
            time += Time.deltaTime * 1000;
            yield return null;
        }
        time = 0;
        // Each 100 ms step lights A and C, then A, then A and B, then B, then B and C, then C,
        // before all three go dark.
        while (true)
        {
            if (time < ts)                   //RightBlink
            {
                NGUITools.SetActive(A, true);
                NGUITools.SetActive(B, false);
                NGUITools.SetActive(C, true);
            }
            else if (time >= ts && time < ts * 2)
            {
                NGUITools.SetActive(A, true);
                NGUITools.SetActive(B, false);
                NGUITools.SetActive(C, false);
            }
            else if (time >= ts * 2 && time < ts * 3)
            {
                NGUITools.SetActive(A, true);
                NGUITools.SetActive(B, true);
                NGUITools.SetActive(C, false);
            }
            else if (time >= ts * 3 && time < ts * 4)      //LeftBlink
            {
                NGUITools.SetActive(A, false);
                NGUITools.SetActive(B, true);
                NGUITools.SetActive(C, false);
            }
            else if (time >= ts * 4 && time < ts * 5)
            {
                NGUITools.SetActive(A, false);
                NGUITools.SetActive(B, true);
                NGUITools.SetActive(C, true);
            }
            else if (time >= ts * 5 && time < ts * 6)
            {
                NGUITools.SetActive(A, false);
                NGUITools.SetActive(B, false);
                NGUITools.SetActive(C, true);
            }
            else
            {
                NGUITools.SetActive(A, false);
                NGUITools.SetActive(B, false);
                NGUITools.SetActive(C, false);
                break;
            }
            time += Time.deltaTime * 1000;
            yield return null;
        }
        // A 0.1 s pause comes first, then the same sweep runs again from a reset time.
        yield return new WaitForSeconds(0.1f);
        time = 0;
        while (true)
        {
            if (time < ts)                   //RightBlink
            {
                NGUITools.SetActive(A, true);
                NGUITools.SetActive(B, false);
                NGUITools.SetActive(C, true);
            }
            else if (time >= ts && time < ts * 2)
            {
                NGUITools.SetActive(A, true);
                NGUITools.SetActive(B, false);
                NGUITools.SetActive(C, false);
            }
            else if (time >= ts * 2 && time < ts * 3)
            {
                NGUITools.SetActive(A, true);
                NGUITools.SetActive(B, true);
                NGUITools.SetActive(C, false);
            }
            else if (time >= ts * 3 && time < ts * 4)      //LeftBlink
            {
                NGUITools.SetActive(A, false);
                NGUITools.SetActive(B, true);
                NGUITools.SetActive(C, false);
            }
            else if (time >= ts * 4 && time < ts * 5)
            {
                NGUITools.SetActive(A, false);
                NGUITools.SetActive(B, true);
                NGUITools.SetActive(C, true);
            }
            else if (time >= ts * 5 && time < ts * 6)
            {
                NGUITools.SetActive(A, false);
                NGUITools.SetActive(B, false);
                NGUITools.SetActive(C, true);
            }
            else
            {
                NGUITools.SetActive(A, false);
                NGUITools.SetActive(B, false);
                NGUITools.SetActive(C, false);
                break;
            }
            time += Time.deltaTime * 1000;
            yield return null;
        }
    }
    /// <summary>
    /// 开始发出信号
    /// 自身信号和对比有优先权，按类型开始发出
    /// </summary>
    /// <param name="type"></param>
    public void StartSignal(ESignalType type)
    {
        // Most cases only start a coroutine; the priority decision is made later in DoSignal, each
        // time that coroutine emits a step. Null or any unlisted value hits the default case and
        // does nothing.
        switch (type)
        {
            case ESignalType.ESTypeDead://   自身类型
                StartCoroutine(DoTDeadSig());
                break;
            case ESignalType.ESTypeOver:
                // Over first stops every coroutine on this component, including running step
                // patterns, async and UI sequences, and the timed sprint, defense, multiply and
                // magnet loops, so priority cannot block it. DoTOverSig then resets
                // doingSignalType, which a stopped DoSignalStep would otherwise leave set.
                StopAllCoroutines();
                StartCoroutine(DoTOverSig());
                break;
            case ESignalType.ESTypeSprint:
                StartCoroutine(DoTSprintSig());
                break;
            case ESignalType.ESTypeRightCardSet:
                StartCoroutine(DoTRightCardSetSig());
                break;
            case ESignalType.ESTypeSpecialThing:
                StartCoroutine(DoTSpecialThingSig());
                break;
            case ESignalType.ESTypeWrongCard:
                StartCoroutine(DoTWrongCardSig());
                break;
            case ESignalType.ESTypeCollision:
                StartCoroutine(DoTCollisonSig());
                break;
            case ESignalType.ESTypeFiredByMissile:
                StartCoroutine(DoTFiredByMissileSig());
                break;
            case ESignalType.ESTypeJump:
                StartCoroutine(DoTJumpSig());
                break;
            case ESignalType.ESTypeObstacleDead:
                StartCoroutine(DoTObstacleDeadSig());
                break;
            case ESignalType.ESTypeHitCoin://   对比类型
                StartCoroutine(DoTHitCoinSig());
                break;
            case ESignalType.ESTypteFireBullet:
                StartCoroutine(DoTFireBulletSig());
                break;
            case ESignalType.ESTypeRightCard:
                StartCoroutine(DoTRightCardSig());
                break;
            case ESignalType.ESTypeHitGem:
                StartCoroutine(DoTHitGemSig());
                break;
            case ESignalType.ESTypeSpeedUp:
                StartCoroutine(DoTSpeedUpSig());
                break;
            case ESignalType.ESTypeSpeedDown:
                StartCoroutine(DoTSpeedDownSig());
                break;
            case ESignalType.ESTypeDefense:
                StartCoroutine(DoTDefenseSig());
                break;
            case ESignalType.ESTypeCoinMultiply:
                StartCoroutine(DoTCoinMultiplySig());
                break;
            case ESignalType.ESTypeMagnet:
                StartCoroutine(DoTMagnetSig());
                break;
            case ESignalType.ESTypeRewardStage:
                StartCoroutine(DoTRewardStageSig());
                break;
            case ESignalType.EStypeCombo:
                StartCoroutine(DoCombo());
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// 自身类型信号------------------------------------
    /// 游戏结束
    /// </summary>
    IEnumerator DoTDeadSig()
    {
        // Emits step 3 twice, 0.1 s apart. Each emission lasts about 2 × t1 = 70 ms, so the lights
        // stay dark for roughly 30 ms before the second one.
        for (int i = 0; i < 2; i++)
        {
            DoSignal(ESignalType.ESTypeDead, 3);

            yield return new WaitForSeconds(timeSpace);
        }
    }
    IEnumerator DoTOverSig()
    {
        // Holds all three on for t_over (400 ms) of accumulated frame time, then switches them off
        // and clears doingSignalType. It does not go through DoSignal, so doingSignalType is never
        // set to Over.
        float time = 0;
        while (true)
        {
            if (time < t_over)
            {
                NGUITools.SetActive(A, true);
                NGUITools.SetActive(B, true);
                NGUITools.SetActive(C, true);
            }
            else
            {
                NGUITools.SetActive(A, false);
                NGUITools.SetActive(B, false);
                NGUITools.SetActive(C, false);
                //EndSignal
                doingSignalType = ESignalType.Null;
                break;
            }
            time += Time.deltaTime * 1000;
            yield return new WaitForEndOfFrame();
        }
        yield return 0;
    }
    /// <summary>
    /// 加速
    /// </summary>
    /// <returns></returns>
    IEnumerator DoTSprintSig()
    {
        // Re-emits step 4 every timeSpace while Controller.instace.timeSprint is above zero. The
        // condition is read once per iteration, so the loop ends at most about 0.1 s after the
        // timer runs out, and nothing is shown if the timer is already zero or below.
        while (Controller.instace.timeSprint > 0)
        {
            DoSignal(ESignalType.ESTypeSprint, 4);
            yield return new WaitForSeconds(timeSpace);
        }
    }
    /// <summary>
    /// 右边有一组卡牌
    /// </summary>
    /// <returns></returns>
    IEnumerator DoTRightCardSetSig()
    {
        // Repeats step 4 for one second measured with Time.time, which gives about ten pulses at
        // the 0.1 s spacing. Both Time.time and WaitForSeconds follow Time.timeScale, so a changed
        // time scale stretches or shrinks this window.
        float startTime = Time.time;
        while (Time.time - startTime < 1)
        {
            DoSignal(ESignalType.ESTypeRightCardSet, 4);
            yield return new WaitForSeconds(timeSpace);
        }
    }
    /// <summary>
    /// 特殊台子
    /// </summary>
    /// <returns></returns>
    IEnumerator DoTSpecialThingSig()
    {
        // Step 6 lights C alone for t1, then B alone for t1; this coroutine plays it twice.
        for (int i = 0; i < 2; i++)
        {
            DoSignal(ESignalType.ESTypeSpecialThing, 6);
            yield return new WaitForSeconds(timeSpace);
        }
    }
    /// <summary>
    /// 错误牌
    /// </summary>
    /// <returns></returns>
    IEnumerator DoTWrongCardSig()
    {
        // Emits four step-4 pulses spaced by timeSpace, then a final step 3 straight after the
        // last wait. All five share the type's level 3, so each passes the equal-level check in
        // DoSignal and replaces the previous pulse if it is still playing.
        for (int i = 0; i < 4; i++)
        {
            DoSignal(ESignalType.ESTypeWrongCard, 4);
            yield return new WaitForSeconds(timeSpace);
        }
        DoSignal(ESignalType.ESTypeWrongCard, 3);
    }
    /// <summary>
    /// 碰撞
    /// </summary>
    /// <returns></returns>
    IEnumerator DoTCollisonSig()
    {
        // A single step-4 pulse. At level 7, it is dropped while a lower-numbered signal such as
        // Dead, Sprint or WrongCard is still playing.
        DoSignal(ESignalType.ESTypeCollision, 4);
        yield return 0;
    }
    /// <summary>
    /// 被导弹锁定
    /// </summary>
    /// <returns></returns>
    IEnumerator DoTFiredByMissileSig()
    {
        DoSignal(ESignalType.ESTypeFiredByMissile, 4);
        yield return 0;
    }
    /// <summary>
    /// 跳动的方块
    /// </summary>
    /// <returns></returns>
    IEnumerator DoTJumpSig()
    {
        // Jump has level 8, so it replaces a running Combo or ObstacleDead pattern and is replaced
        // by them in turn.
        for (int i = 0; i < 2; i++)
        {
            DoSignal(ESignalType.ESTypeJump, 6);
            yield return new WaitForSeconds(timeSpace);
        }
    }
    /// <summary>
    /// 障碍物死亡
    /// </summary>
    /// <returns></returns>
    IEnumerator DoTObstacleDeadSig()
    {
        DoSignal(ESignalType.ESTypeObstacleDead, 6);
        yield return 0;
    }

    //以下为对比类型------------------------------------

    /// <summary>
    /// 获取钞票
    /// </summary>
    /// <returns></returns>
    IEnumerator DoTHitCoinSig()
    {
        // Step 1 plays P0 value 1 (A and B on, C off), then P1 value 2 (A and C on, B off). At
        // level 9, it is ignored while any lower-numbered signal such as Collision or Jump is
        // still playing.
        DoSignal(ESignalType.ESTypeHitCoin, 1);
        yield return 0;
    }
    /// <summary>
    /// 开始射击子弹
    /// </summary>
    /// <returns></returns>
    IEnumerator DoTFireBulletSig()
    {
        DoSignal(ESignalType.ESTypteFireBullet, 1);
        yield return 0;
    }
    /// <summary>
    /// 正确的牌
    /// </summary>
    /// <returns></returns>
    IEnumerator DoTRightCardSig()
    {
        for (int i = 0; i < 2; i++)
        {
            DoSignal(ESignalType.ESTypeRightCard, 1);
            yield return new WaitForSeconds(timeSpace);
        }
    }
    /// <summary>
    /// 碰撞玫瑰
    /// </summary>
    /// <returns></returns>
    IEnumerator DoTHitGemSig()
    {
        DoSignal(ESignalType.ESTypeHitGem, 1);
        yield return 0;
    }
    /// <summary>
    /// 喝了辣椒酱，速度暴涨
    /// </summary>
    /// <returns></returns>
    IEnumerator DoTSpeedUpSig()
    {
        for (int i = 0; i < 2; i++)
        {
            DoSignal(ESignalType.ESTypeSpeedUp, 1);
            yield return new WaitForSeconds(timeSpace);
        }
    }
    /// <summary>
    /// 道具，喝辣椒酱，速度降低
    /// </summary>
    /// <returns></returns>
    IEnumerator DoTSpeedDownSig()
    {
        // Step 2 lights A and C for t1, then B and C for t1, twice over. SpeedDown shares level 12
        // with SpeedUp.
        for (int i = 0; i < 2; i++)
        {
            DoSignal(ESignalType.ESTypeSpeedDown, 2);
            yield return new WaitForSeconds(timeSpace);
        }
    }
    /// <summary>
    /// 防护罩
    /// </summary>
    /// <returns></returns>
    IEnumerator DoTDefenseSig()
    {
        // Works like the sprint loop but is driven by timeDefense and uses step 5. At level 20 it
        // yields to every other game signal, so its pulses are skipped while anything else plays
        // and resume on a later iteration once doingSignalType is Null again.
        while (Controller.instace.timeDefense > 0)
        {
            DoSignal(ESignalType.ESTypeDefense, 5);
            yield return new WaitForSeconds(timeSpace);
        }

    }
    /// <summary>
    /// 金币加多倍
    /// </summary>
    /// <returns></returns>
    IEnumerator DoTCoinMultiplySig()
    {
        // Works like the defense loop but is driven by timeMultiply.
        while (Controller.instace.timeMultiply > 0)
        {
            DoSignal(ESignalType.ESTypeCoinMultiply, 5);
            yield return new WaitForSeconds(timeSpace);
        }

    }
    /// <summary>
    /// 磁铁
    /// </summary>
    /// <returns></returns>
    IEnumerator DoTMagnetSig()
    {

        // Works like the defense loop but is driven by timeMagnet; all three timed loops share
        // level 20 and can replace one another's pulses.
        while (Controller.instace.timeMagnet > 0)
        {
            DoSignal(ESignalType.ESTypeMagnet, 5);
            yield return new WaitForSeconds(timeSpace);
        }
    }
    /// <summary>
    /// 奖励关卡
    /// </summary>
    /// <returns></returns>
    IEnumerator DoTRewardStageSig()
    {
        yield return 0;
    }
    /// <summary>
    /// 连击
    /// </summary>
    /// <returns></returns>
    IEnumerator DoCombo()
    {
        // Combo sits at level 8 (index 9), alongside Jump and ObstacleDead.
        DoSignal(ESignalType.EStypeCombo, 4);
        yield return 0;
    }

    /// <summary>
    /// 按照level产生信号
    /// </summary>
    /// <param name="signalType"></param>
    /// <param name="step"></param>
    private void DoSignal(ESignalType signalType, int step)
    {
        // Lower numbers in signalTypeLevel mean higher priority. A new signal is accepted when
        // nothing is playing, or when its level is less than or equal to the level of the signal
        // playing.
        bool doCoroute = false;
        //可优先级打断
        if (doingSignalType != ESignalType.Null)
        {
            // Indexing subtracts one because Null (0) has no entry. Example: HitCoin (12) reads
            // index 11, level 9. If Dead (1) is playing, index 0 gives level 1; 9 <= 1 fails and
            // the coin pulse is dropped. Dead arriving during HitCoin passes 1 <= 9 and takes
            // over.
            int comparedLevel = signalTypeLevel[((int)signalType) - 1];
            int doingLevel = signalTypeLevel[((int)doingSignalType) - 1];
            if (comparedLevel <= doingLevel)
            {
                doCoroute = true;
            }
        }
        else
        {
            doCoroute = true;
        }
        if (doCoroute)
        {
            // The playing type is recorded before the restart, so later calls compare against the
            // new one. The string forms of StopCoroutine and StartCoroutine are paired because
            // Unity's StopCoroutine(string) only stops coroutines started by name, which keeps at
            // most one DoSignalStep running.
            doingSignalType = signalType;
            StopCoroutine("DoSignalStep");
            StartCoroutine("DoSignalStep", step);
        }
    }
    /// <summary>
    /// 产生某个光信号
    /// </summary>
    /// <param name="value"></param>
    IEnumerator DoSignalStep(int value)
    {
        // Only steps 1 to 7 play. Any other value does nothing, leaving the lights and
        // doingSignalType as they were.
        if (value > 0 && value < 8)
        {
            int p0 = P0[value - 1];
            int p1 = P1[value - 1];
            // Each mask is split into the bits for A (4), B (2) and C (1), and a set bit turns
            // that object off. Example, step 5: P0 value 5 leaves only B on for the first t1 ms,
            // then P1 value 3 leaves only A on.
            int bitP01 = p0 & 4;
            int bitP02 = p0 & 2;
            int bitP03 = p0 & 1;

            int bitP11 = p1 & 4;
            int bitP12 = p1 & 2;
            int bitP13 = p1 & 1;

            float time = 0;
            while (true)
            {

                // t1 is 35 ms, so the whole pattern lasts about 70 ms of accumulated frame time.
                // At around 33 ms per frame, each phase covers only one or two frames.
                if (time < t1)
                {
                    NGUITools.SetActive(A, bitP01 == 0 ? true : false);
                    NGUITools.SetActive(B, bitP02 == 0 ? true : false);
                    NGUITools.SetActive(C, bitP03 == 0 ? true : false);
                }
                else if (time >= t1 && time < t1 * 2)
                {
                    NGUITools.SetActive(A, bitP11 == 0 ? true : false);
                    NGUITools.SetActive(B, bitP12 == 0 ? true : false);
                    NGUITools.SetActive(C, bitP13 == 0 ? true : false);
                }
                else
                {
                    NGUITools.SetActive(A, false);
                    NGUITools.SetActive(B, false);
                    NGUITools.SetActive(C, false);
                    //EndSignal
                    doingSignalType = ESignalType.Null;
                    break;
                }
                time += Time.deltaTime * 1000;
                yield return null;
            }
        }
    }

    //-----------------------以下为UI界面特有的特效-----------------------

    //  UI界面信号
    public void StartUISignal(EUISignalType type)
    {
        // UI sequences write the lights through DoUISigStep and never touch doingSignalType, so
        // game-signal priority neither blocks them nor is blocked by them.
        switch (type)
        {
            case EUISignalType.EUISTypeLvUp:
                StartCoroutine(DoUISigLvUp());
                break;
            case EUISignalType.EUISTypeMaxLv1:
                StartCoroutine(DoUISigMaxLv1());
                break;
            case EUISignalType.EUISTypeMaxLv2:
                StartCoroutine(DoUISigMaxLv2());
                break;
            case EUISignalType.EUISTypeLigthFlash:
                StartCoroutine(DoUISigLightFlash());
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Runs three t_UI (100 ms) phases using masks 1, 2 and 3 (A and B on, then A and C on, then A
    /// alone). Mask 7 then turns all three off as the loop exits.
    /// </summary>
    IEnumerator DoUISigLvUp()
    {
        float time = 0;

        while (true)
        {
            if (time < t_UI)
            {
                DoUISigStep(1);
            }
            else if (time >= t_UI && time < t_UI * 2)
            {
                DoUISigStep(2);
            }
            else if (time >= t_UI * 2 && time < t_UI * 3)
            {
                DoUISigStep(3);
            }
            else
            {
                DoUISigStep(7);
                break;
            }
            time += Time.deltaTime * 1000;
            yield return null;
        }
    }
    /// <summary>
    /// Uses masks 3, 2 and 4 for 100 ms each (A alone, then A and C, then B and C), then clears all
    /// three with 7.
    /// </summary>
    IEnumerator DoUISigMaxLv1()
    {
        float time = 0;

        while (true)
        {
            if (time < t_UI)
            {
                DoUISigStep(3);
            }
            else if (time >= t_UI && time < t_UI * 2)
            {
                DoUISigStep(2);
            }
            else if (time >= t_UI * 2 && time < t_UI * 3)
            {
                DoUISigStep(4);
            }
            else
            {
                DoUISigStep(7);
                break;
            }
            time += Time.deltaTime * 1000;
            yield return null;
        }
    }
    /// <summary>
    /// Uses masks 2, 5 and 3 for 100 ms each (A and C, then B alone, then A alone), then clears all
    /// three with 7.
    /// </summary>
    IEnumerator DoUISigMaxLv2()
    {
        float time = 0;

        while (true)
        {
            if (time < t_UI)
            {
                DoUISigStep(2);
            }
            else if (time >= t_UI && time < t_UI * 2)
            {
                DoUISigStep(5);
            }
            else if (time >= t_UI * 2 && time < t_UI * 3)
            {
                DoUISigStep(3);
            }
            else
            {
                DoUISigStep(7);
                break;
            }
            time += Time.deltaTime * 1000;
            yield return null;
        }
    }
    /// <summary>
    /// Mask 6 lights C alone for 100 ms, then mask 7 turns everything off.
    /// </summary>
    IEnumerator DoUISigLightFlash()
    {
        float time = 0;

        while (true)
        {
            if (time < t_UI)
            {
                DoUISigStep(6);
            }
            else
            {
                DoUISigStep(7);
                break;
            }
            time += Time.deltaTime * 1000;
            yield return null;
        }
    }
    /// <summary>
    /// Reads value as a 3-bit mask with the same meaning as P0 and P1: bit 4 for A, 2 for B, 1 for
    /// C, and a set bit turns that object off. So 0 lights all three, 7 clears them, and higher
    /// bits are ignored.
    /// </summary>
    private void DoUISigStep(int value)
    {
        int a = value & 4;
        int b = value & 2;
        int c = value & 1;
        NGUITools.SetActive(A, a == 0 ? true : false);
        NGUITools.SetActive(B, b == 0 ? true : false);
        NGUITools.SetActive(C, c == 0 ? true : false);
    }
}
