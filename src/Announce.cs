/*
 * Shows a timed text announcement and a 3-2-1-0 countdown on two NGUI widgets that Start finds by
 * name, with each one run by its own coroutine. Notice sets the text and a duration, and
 * CancleAnnounce lowers announceTime by frame time until it reaches zero, then hides the label.
 * CountDown resets the sprite to "3" and restarts StartCountDown, which swaps sprite names and
 * replays the scale tween on each step. Start must run before Notice or CountDown are called.
 */
using UnityEngine;
using System.Collections;

public class Announce : MonoBehaviour {

    public enum AnnounceType
    {
        NULL,
        Speed,
        Sprint
    }

    [HideInInspector]
    public float announceTime;
    UILabel announce;
    UISprite countDown;
    TweenScale countDownEff;
    public static Announce instance;
    int countDownNum;
    // Use this for initialization
    void Start()
    {
        instance = this;
        announce = GameObject.Find("Announce").GetComponent<UILabel>();
        announce.enabled = false;
        countDown = GameObject.Find("CountDown").GetComponent<UISprite>();
        countDown.enabled = false;
        countDownEff = GameObject.Find("CountDown").GetComponent<TweenScale>();
    }

    /// <summary>
    /// 通知
    /// </summary>
    /// <param name="textType"></param>
    /// <param name="time"></param>
    public void Notice(AnnounceType textType, float time)
    {
        // Stopping by the same string name that StartCoroutine uses ends any earlier timer, so a
        // new notice restarts the duration instead of leaving two timers that both hide the label.
        StopCoroutine("CancleAnnounce");
        // AnnounceType.NULL matches neither branch, so the label keeps its previous text.
        if (textType == AnnounceType.Speed)
            announce.text = OTManager.Get("flank_ahead");
        else if (textType == AnnounceType.Sprint)
            announce.text = OTManager.Get("invincible_sprint");
        announceTime = time;
        announce.enabled = true;
        StartCoroutine("CancleAnnounce");
    }


    IEnumerator CancleAnnounce()
    {
        while (announceTime > 0)
        {
            announceTime -= 1 * Time.deltaTime;
            yield return 0;
        }
        announce.enabled = false;
    }

    /// <summary>
    /// 倒计时
    /// </summary>
    public void CountDown()
    {
        StopCoroutine("StartCountDown");
        // The "0" step resizes the sprite to 328x248, so the size is set back here before a
        // countdown runs again.
        countDown.spriteName = "3";
        countDown.width = 206;
        countDown.height = 256;
        countDown.enabled = true;
        countDownEff.ResetToBeginning();
        countDownEff.PlayForward();
        StartCoroutine("StartCountDown");
    }

    IEnumerator StartCountDown()
    {
        countDownNum = 3;
        // "3" shows for 0.9 s. Each later number shows for 1 s, and the loop ends once "0" has
        // shown.
        yield return new WaitForSeconds(0.9f);
        while (countDownNum > 0)
        {
            countDownNum--;
            countDown.spriteName = "" + countDownNum;
            if (countDownNum == 0)
            {
                countDown.width = 328;
                countDown.height = 248;
            }
            countDownEff.ResetToBeginning();
            countDownEff.PlayForward();
            yield return new WaitForSeconds(1f);
        }
        countDown.enabled = false;
    }
}
