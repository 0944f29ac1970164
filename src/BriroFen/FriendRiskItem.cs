/*
 * Fills one friend entry with a head picture, the name and the best score among the friend's cars.
 * InitItem picks a built-in sprite for the two head flags it knows and otherwise shows a texture,
 * putting off its download until LoadHeadImg is called.
 */
using UnityEngine;
using Protocol;

namespace BriroFen
{
    public class FriendRiskItem:MonoBehaviour
    {
        const string FemaleHeadImg = "image_txk_female";
        const string MaleHeadImg = "image_txk_male";
        UISprite imgHead;
        UILabel playerName;
        UILabel score;
        UISpecialTexture headTexture;

        PFriendItem itemData;
        /// <summary>
        /// True only after InitItem has chosen the downloaded texture and before LoadHeadImg has
        /// started the download, so repeated LoadHeadImg calls fetch the picture at most once.
        /// </summary>
        bool isNeedLoadHead;

        void Awake()
        {
            imgHead = GameUtility.FindDeepChild<UISprite>(gameObject, "Head");
            headTexture = GameUtility.FindDeepChild<UISpecialTexture>(gameObject, "HeadTexture");
            playerName = GameUtility.FindDeepChild<UILabel>(gameObject, "Name");
            score = GameUtility.FindDeepChild<UILabel>(gameObject, "ScoreBg/Score");
        }

        public void InitItem(PFriendItem data)
        {
            itemData = data;
            // HeadFlag_NaN falls back to the male sprite.
            if (itemData.icon == (int)HeadFlag.HeadFlag_NaN)
            {
                headTexture.gameObject.SetActive(false);
                imgHead.gameObject.SetActive(true);
                imgHead.spriteName = MaleHeadImg;
                isNeedLoadHead = false;
            }
            else if (itemData.icon == (int)HeadFlag.HeadFlag_Nv)
            {
                headTexture.gameObject.SetActive(false);
                imgHead.gameObject.SetActive(true);
                imgHead.spriteName = FemaleHeadImg;
                isNeedLoadHead = false;
            }
            else
            {
                headTexture.gameObject.SetActive(true);
                imgHead.gameObject.SetActive(false);
                isNeedLoadHead = true;
            }
            playerName.text = itemData.name;

            // Keeps the highest card score; for example, scores 120, 340 and 90 give 340. Because
            // it starts at 0, an empty carIds list or all non-positive scores show 0.
            int maxScore = 0;
            for (int i = 0; i < itemData.carIds.Count; i++)
            {
                int scoreTemp = GameData.GetCardScoreByID(itemData.carIds[i]);
                if (scoreTemp > maxScore)
                {
                    maxScore = scoreTemp;
                }
            }
            score.text = OTManager.instance.GetOT("car_score",maxScore.ToString());
        }

        public void LoadHeadImg()
        {
            if (isNeedLoadHead)
            {
                isNeedLoadHead = false;
                AsyncImageDownload.Instance.SetAsyncImage(itemData.iconUrl, headTexture);
            }
        }
    }
}
