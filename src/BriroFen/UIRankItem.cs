/*
 * Draws one entry of the ranking list. InitItem sets the trophy, rank number, name, score and head
 * picture. It records whether a custom head image still needs to be fetched, and LoadHeadImg
 * fetches it later on request. Awake caches the child widgets, so it must run before InitItem.
 */
using UnityEngine;
using Protocol;
using BriroFen;

namespace BriroFen
{
    public class UIRankItem : MonoBehaviour
    {
        private UISprite rankSp;
        private UILabel lblRank;
        private UISprite headImg;
        private UISpecialTexture headTexture;
        private UILabel lblPlayerName;
        private UILabel lblScore;

        private int icon;
        private string iconUrl;
        private bool isNeedLoadHead;

        private void Awake()
        {
            rankSp = GameUtility.FindDeepChild<UISprite>(gameObject, "RankSp");
            lblRank = GameUtility.FindDeepChild<UILabel>(gameObject, "RankSp/lblRank");

            headImg = GameUtility.FindDeepChild<UISprite>(gameObject, "HeadImg");
            headTexture = GameUtility.FindDeepChild<UISpecialTexture> (gameObject, "HeadTexture");

            lblPlayerName = GameUtility.FindDeepChild<UILabel>(gameObject, "PlayerName");
            lblScore = GameUtility.FindDeepChild<UILabel>(gameObject, "Score");
        }

        public void InitItem(int rankValue, string playerName, int iconValue, string _iconUrl, int scoreValue)
        {
            icon = iconValue;
            iconUrl = _iconUrl;

            // A rank of zero or below skips every update, so the row keeps whatever it showed
            // before.
            if (rankValue > 0)
            {
                // Ranks 1 to 3 use a numbered trophy sprite, such as "icon_trophy_2", with the
                // label hidden. Higher ranks use the plain trophy with the number shown.
                if (rankValue <= 3)
                {
                    rankSp.spriteName = "icon_trophy_"+ rankValue.ToString();
                    lblRank.gameObject.SetActive(false);
                }
                else
                {
                    rankSp.spriteName = "icon_trophy";
                    lblRank.gameObject.SetActive(true);
                    lblRank.text = rankValue.ToString();
                }

                // Icon values 1 and 2 use built-in sprites. Any other value shows the texture
                // widget and marks the image for download from iconUrl.
                if(iconValue == 1)
                {
                    headTexture.gameObject.SetActive(false);
                    headImg.gameObject.SetActive(true);
                    headImg.spriteName = "image_txk_male";
                    isNeedLoadHead = false;
                }
                else if(iconValue == 2)
                {
                    headTexture.gameObject.SetActive(false);
                    headImg.gameObject.SetActive(true);
                    headImg.spriteName = "image_txk_female";
                    isNeedLoadHead = false;
                }
                else
                {
                    headTexture.gameObject.SetActive(true);
                    headImg.gameObject.SetActive(false);
                    isNeedLoadHead = true;
                }

                lblPlayerName.text = playerName;
                lblScore.text = scoreValue.ToString();
            }
        }

        public void LoadHeadImg()
        {
            if (isNeedLoadHead)
            {
                // The flag is cleared before the request, so repeated calls from the list's
                // per-frame update start only one download.
                isNeedLoadHead = false;
                AsyncImageDownload.Instance.SetAsyncImage(iconUrl, headTexture);
            }  
        }

    }//class end.
}
