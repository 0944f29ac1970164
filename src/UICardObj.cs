/*
 * Shows a panel of cards to memorize, then flips them face down and reveals them one by one as
 * hits arrive. OpenKapaiContainer copies the card ids and sizes the background at 130 per card. It
 * then starts ShowKapai, which builds one sprite and rotation tween per card, lays them out from
 * layoutArr, waits three seconds and flips every card to card_8. HitKapai reveals the next card in
 * order on each right hit; outside a special platform, a wrong hit reveals the rest and closes the
 * round. CloseCard stops everything, moves the panel off-screen, empties the lists and counters,
 * and destroys the card objects.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using BriroFen;

public class UICardObj : MonoBehaviour 
{
    public static UICardObj instance;
    public UIAtlas iconAtlas;
    /// <summary>
    /// All card sprites are parented under this bg child, which lets CloseCard destroy them by
    /// walking its children.
    /// </summary>
    GameObject kapaiBg;
    UISprite kapaiBGSprite;

    public GameObject wrongEff;
    public GameObject rightEff;

    /// <summary>
    /// These three lists run in parallel: index i is the same card's sprite, tween and id.
    /// </summary>
    List<UISprite> kapaiSpriteList = new List<UISprite>();
    List<TweenRotation> kapaiTweens = new List<TweenRotation>();
    List<int> kapaiList = new List<int>();

    /// <summary>
    /// Row n gives the layout for n+1 cards as (first row count, second row count), where 0 means a
    /// single row. For example, 5 cards use {2,3} and 9 cards use {3,6}. Only 1 to 9 cards have a
    /// row.
    /// </summary>
    private int[,] layoutArr = new int[,] { { 1, 0 }, { 2, 0 }, { 3, 0 }, { 4, 0 }, { 2, 3 }, { 3, 3 }, { 3, 4 }, { 3, 5 }, { 3, 6 } };

    void Awake()
    {
        instance = this;
        this.kapaiBg = GameUtility.FindDeepChild(this.gameObject, "bg").gameObject;
    }

    public void ShowCard(Vector3 pos)
    {
        this.gameObject.transform.localPosition = pos;  
    }

    public void CloseCard()
    {
        // Stopping a pending ShowKapai keeps it from writing to the lists that are cleared next.
        this.StopAllCoroutines();
        this.transform.position = new Vector3(-1000, -1000, -1000);
        kapaiSpriteList.Clear();
        kapaiTweens.Clear();
        kapaiList.Clear();

        // Destroy takes effect at the end of the frame, so childCount stays fixed during this loop
        // and every child is removed.
        for (int i = 0; i < this.kapaiBg.transform.childCount; i++)
        {
            GameObject instance = this.kapaiBg.transform.GetChild(i).gameObject;
            Object.Destroy(instance);
        }
        hitCnt = 0;
        hitRightCnt = 0;
    }
    #region MyRegion

    public void OpenKapaiContainer(List<int> kapai)
    {
        // Ids are added to what is already there, so the panel must have been closed first to
        // start from an empty list.
        for (int i = 0; i < kapai.Count; ++i)
        {
            kapaiList.Add(kapai[i]);
        }
        kapaiBGSprite = this.kapaiBg.GetComponent<UISprite>();
        // For example, 4 cards give a width of 520, and the background is shifted left by 260 to
        // center it.
        kapaiBGSprite.width = 130 * kapaiList.Count;
        kapaiBGSprite.height = 120;
        this.kapaiBg.transform.localPosition = new Vector3(-kapaiBGSprite.width / 2, 440, 0);
        NGUITools.SetActive(this.kapaiBg.gameObject, true);
        StartCoroutine(ShowKapai(kapaiList));
    }

    IEnumerator ShowKapai(List<int> kapaiList)
    {
        for (int i = 0; i < kapaiList.Count; ++i)
        {
            GameObject kapai = new GameObject();
            UISprite kapaiSprite = kapai.gameObject.AddComponent<UISprite>();
            TweenRotation kapaiTween = kapai.gameObject.AddComponent<TweenRotation>();
            kapaiTween.duration = 0.3f;
            kapaiTween.delay = 3;
            kapaiTween.from = new Vector3(0, 0, 0);
            kapaiTween.to = new Vector3(0, 90, 0);
            kapaiSprite.atlas = this.iconAtlas;
            // The sprite number is the id plus one, so id 0 shows card_1.
            kapaiSprite.spriteName = "card_" + (kapaiList[i] + 1).ToString();
            kapaiSprite.height = 120;
            kapaiSprite.width = 120;
            kapaiSpriteList.Add(kapaiSprite);
            kapaiTweens.Add(kapaiTween);
            GameUtility.AddChildToTarget(this.kapaiBg.transform, kapai.transform);
            // Cards draw one depth above the background so they appear in front of it.
            kapaiSprite.depth = kapaiBGSprite.depth + 1;
        }
        // Example with 5 cards: the width is 650 and the layout is {2,3}. The first row sits at x
        // 260 and 390 at y -60; the second row sits at 195, 325 and 455 at y -185. With 4 cards in
        // one row, x is 65, 195, 325 and 455.
        if (this.layoutArr[kapaiSpriteList.Count - 1, 1] == 0)
        {
            for (int i = 0; i < kapaiList.Count; i++)
            {
                kapaiSpriteList[i].transform.localPosition = new Vector3(65 + (kapaiBGSprite.width - this.layoutArr[kapaiSpriteList.Count - 1, 0] * 130) / 2 + 130 * i, -60, 0);
            }
        }
        else
        {
            int i = 0;
            for (i = 0; i < this.layoutArr[kapaiSpriteList.Count - 1, 0]; i++)
            {
                kapaiSpriteList[i].transform.localPosition = new Vector3(65 + (kapaiBGSprite.width - this.layoutArr[kapaiSpriteList.Count - 1, 0] * 130) / 2 + 130 * i, -60, 0);
            }
            for (; i < kapaiSpriteList.Count; i++)
            {
                kapaiSpriteList[i].transform.localPosition = new Vector3(65 + (kapaiBGSprite.width - this.layoutArr[kapaiSpriteList.Count - 1, 1] * 130) / 2 + 130 * (i - this.layoutArr[kapaiSpriteList.Count - 1, 0]), -185, 0);
            }
        }

        // After three seconds the delays are cleared and every card is flipped.
        yield return new WaitForSeconds(3);
        for (int i = 0; i < kapaiList.Count; ++i)
        {
            kapaiTweens[i].delay = 0;
            PositivePlay(i);
        }
        yield return 0;
    }

    private void PositivePlay(int index)
    {
        // The callback is bound by method name with the card index as its one parameter, so each
        // tween's end knows its card.
        EventDelegate EFinished = new EventDelegate(this, "PositiveFinished");
        EFinished.parameters[0] = new EventDelegate.Parameter(index);
        kapaiTweens[index].onFinished.Add(EFinished);
        kapaiTweens[index].PlayForward();
    }

    void PositiveFinished(int index)
    {
        // At 90 degrees the face changes to card_8 and the tween plays back to 0, which completes
        // the turn.
        this.kapaiSpriteList[index].spriteName = "card_8";
        // The handler goes before the turn back, whose end would call it again.
        kapaiTweens[index].onFinished.Clear();
        kapaiTweens[index].PlayReverse();
    }

    /// <summary>
    /// Same turn as PositivePlay, but it ends on the card's own face from kapaiList.
    /// </summary>
    private void NagativePlay(int index)
    {
        EventDelegate EFinished = new EventDelegate(this, "NagativeFinished");
        EFinished.parameters[0] = new EventDelegate.Parameter(index);
        kapaiTweens[index].onFinished.Add(EFinished);
        kapaiTweens[index].PlayForward();
    }

    void NagativeFinished(int index)
    {
        this.kapaiSpriteList[index].spriteName = "card_" + (kapaiList[index] + 1).ToString();
        kapaiTweens[index].onFinished.Clear();
        kapaiTweens[index].PlayReverse();
    }

    /// <summary>
    /// hitCnt counts hits on a special platform and hitRightCnt counts right hits otherwise. Each
    /// one indexes the next card to reveal.
    /// </summary>
    int hitCnt = 0;
    int hitRightCnt = 0;
    public void HitKapai(bool isRight)
    {
        // Hits are ignored while no cards exist, for example before ShowKapai builds them or after
        // CloseCard.
        if (this.kapaiSpriteList.Count == 0)
        {
            return;
        }
        if (!SpecialPlatformManager.instance.isSpPlatform)
        {
            if (isRight)
            {
                NagativePlay(hitRightCnt);
                PlayRightEff(hitRightCnt);
                hitRightCnt++;
            }
            else
            {
                // A wrong hit reveals every card from the current position on and attaches
                // wrongEff to the player. It then schedules PlayBombEff and CloseCard for two
                // seconds later.
                for (int i = hitRightCnt; i < kapaiList.Count; ++i)
                {
                    NagativePlay(i);
                }
                GameObject instance = (GameObject)GameObject.Instantiate(this.wrongEff, Controller.instace.transform.position, Quaternion.identity);
                instance.transform.parent = Controller.instace.transform;
                Invoke("PlayBombEff", 2);
                Invoke("CloseCard", 2);
            }
            // For example, the third right hit on 3 cards makes the counts equal, which closes the
            // panel and plays the encourage sound.
            if (hitRightCnt == kapaiList.Count)
            {
                Invoke("CloseCard", 2);
                SoundManager.instance.PlayEncourageSound();
            }
        }
        else
        {
            if (isRight)
            {
                NagativePlay(hitCnt);
                PlayRightEff(hitCnt);
            }
            else
            {

            }
            // Every hit advances the position whether right or wrong, but only right hits reveal a
            // card. For example, four hits on 4 cards close the panel.
            hitCnt++;
            if (hitCnt == kapaiList.Count)
            {
                Invoke("CloseCard", 2);
            }
        }


    }

    private void PlayRightEff(int hitIndex)
    {
        // The effect is parented to the hit card and placed 20 units below its center.
        GameObject instance = (GameObject)GameObject.Instantiate(this.rightEff, this.transform.position, Quaternion.identity);
        instance.transform.parent = this.kapaiSpriteList[hitIndex].gameObject.transform;
        instance.transform.localScale = Vector3.one;
        instance.transform.localPosition = new Vector3(0, -20, 0);
    }



    #endregion
}
