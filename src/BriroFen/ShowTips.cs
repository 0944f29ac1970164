/*
 * Shows a tip popup in one of two layouts: BG1 with a text message, or BG2 with a reward icon and
 * count. Awake caches the child widgets that both Init methods write to.
 */
using UnityEngine;

namespace BriroFen
{
    public class ShowTips : MonoBehaviour {

        GameObject BG1,BG2;
        UILabel lblMsg, lblCnt;
        UISprite iconImg;
        TweenAlpha tweenAlpha;
        TweenPosition tweenPosition;

        void Awake()
        {
            BG1 = GameUtility.FindDeepChild(this.gameObject, "BG1").gameObject;
            BG2 = GameUtility.FindDeepChild(this.gameObject, "BG2").gameObject;
            lblMsg = GameUtility.FindDeepChild<UILabel>(this.gameObject, "BG1/Tips");
            lblCnt = GameUtility.FindDeepChild<UILabel>(this.gameObject, "BG2/Cnt");
            iconImg = GameUtility.FindDeepChild<UISprite>(this.gameObject, "BG2/Icon");
             
        }
        public void InitShowTips(string msg, float delay)
        {
            BG1.SetActive(true);
            BG2.SetActive(false);
            lblMsg.text = msg;
            // Destroys the whole popup after delay seconds, through a coroutine returned by
            // GameUtility.DelayToInvokeDo.
            StartCoroutine(GameUtility.DelayToInvokeDo(() => {
                GameObject.Destroy(this.gameObject);
            }, delay));
        }
        public void InitShowRewardTips(int icon,int cnt,float delay)
        {
            BG1.SetActive(false);
            BG2.SetActive(true);
            tweenAlpha = BG2.GetComponent<TweenAlpha>();
            tweenPosition = BG2.GetComponent<TweenPosition>();
            // The fade waits half of delay and lasts the other half, while the move spans all of
            // it: with delay 2, fading runs from 1 s to 2 s.
            tweenAlpha.duration = delay / 2f;
            tweenAlpha.delay = delay / 2f;
            tweenPosition.duration = delay;
            lblCnt.text = "x" + cnt.ToString();
            iconImg.spriteName = "item_" + icon.ToString();
        }
    }
}
