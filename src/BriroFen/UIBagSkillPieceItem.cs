/*
 * Displays one skill-piece entry in the bag and lets the player ask the server to combine it.
 * Awake caches the child widgets by name and wires the combine button, so InitItem must run after
 * Awake. InitItem reads the item's config row and fills the texts. It treats value2 as the
 * required count and picks between two states: the partial-count label with the inactive button,
 * or the full-count label with the combine button. A click on the combine button sends the stored
 * item id through Message.CG_CAR_SKILL_COMPOUND.
 */
using UnityEngine;

namespace BriroFen
{
    public class UIBagSkillPieceItem : MonoBehaviour
    {
        private UILabel                 curCnt;// 当前数量(没满10个，用这个)
        private UILabel                 needCnt;//需求数量
        private UILabel                 curCntFull;// 当前数量(满10个，用这个)
        private GameObject              btnCombine;// 合成按钮
        private GameObject              btnNotCombine;// 没有满足合成条件
        private UILabel                 name;
        private UILabel                 desc;
        private UISprite                icon;
        private int                     item_id;// 物品id
        private int                     combineItem_id; //合成物品id
        private int                     combineNeedCnt; //合成所需数量
        private GameObject              messageBox;

        void Awake()
        {
            this.curCnt = GameUtility.FindDeepChild<UILabel>(this.gameObject, "curCnt");
            this.curCntFull = GameUtility.FindDeepChild<UILabel>(this.gameObject, "curCntFull");
            this.needCnt = GameUtility.FindDeepChild<UILabel>(this.gameObject, "needCnt");

            // The two buttons are separate sibling objects. InitItem shows exactly one of them,
            // and only BtnCombine gets a click handler.
            this.btnCombine = GameUtility.FindDeepChild(this.gameObject, "BtnCombine").gameObject;
            this.btnNotCombine = GameUtility.FindDeepChild(this.gameObject, "BtnNoCombine").gameObject;

            this.icon = GameUtility.FindDeepChild<UISprite>(this.gameObject, "Icon");
            this.name = GameUtility.FindDeepChild<UILabel>(this.gameObject, "name");
            this.desc = GameUtility.FindDeepChild<UILabel>(this.gameObject, "desc");

            UIEventListener.Get(btnCombine).onClick = OnItemClick;
        }

        public void InitItem(int itemId, int cnt)
        {
            // item_id is stored before the config lookup, so a later combine click sends this id
            // even when no config row is found.
            this.item_id = itemId; 
            ConfigData.ItemStruct item = FindItemById(itemId);
            if (item == null)
            {
                Debug.Log("找不到配置物品");
                return;
            }           
            this.icon.spriteName = "item_" + itemId;
            this.name.text = item.name;
            this.desc.text = item.desc;
            this.curCntFull.text = cnt.ToString();
            this.curCnt.text = cnt.ToString();
            // With value2 = 10 the label reads "/10)" and follows the current-count label.
            this.needCnt.text =  "/" + item.value2 + ")";

            combineItem_id = item.value1;
            combineNeedCnt = item.value2;

            // Example: with value2 = 10, cnt = 7 shows curCnt and the inactive button, while cnt
            // of 10 or more shows curCntFull and the combine button.
            if (cnt < item.value2)
            {
                NGUITools.SetActive(this.curCnt.gameObject, true);
                NGUITools.SetActive(this.curCntFull.gameObject, false);

                NGUITools.SetActive(btnNotCombine, true);
                NGUITools.SetActive(btnCombine, false);
            }
            else
            {
                NGUITools.SetActive(this.curCnt.gameObject, false);
                NGUITools.SetActive(this.curCntFull.gameObject, true);

                NGUITools.SetActive(btnNotCombine, false);
                NGUITools.SetActive(btnCombine, true);
            }
        }

        /// <summary>
        /// All three message variants are hidden first, so at most one stays visible. Any type
        /// other than 1, 2 or 3 leaves all three hidden.
        /// </summary>
        private void ShowMessageBox(int type)
        {
            // 所有类型customize设置为不可见
            NGUITools.SetActive(GameUtility.FindDeepChild(this.gameObject, "Message/Upgrade").gameObject, false);
            NGUITools.SetActive(GameUtility.FindDeepChild(this.gameObject, "Message/Tupo").gameObject, false);
            NGUITools.SetActive(GameUtility.FindDeepChild(this.gameObject, "Message/Normal").gameObject, false);

            if (type == 1)
            {
                // 设置为升级可见
                NGUITools.SetActive(GameUtility.FindDeepChild(this.gameObject, "Message/Upgrade").gameObject, true);
            }
            else if (type == 2)
            {
                // 设置为突破可见
                NGUITools.SetActive(GameUtility.FindDeepChild(this.gameObject, "Message/Tupo").gameObject, true);
            }
            else if (type == 3)
            {
                // 设置为普通可见
                NGUITools.SetActive(GameUtility.FindDeepChild(this.gameObject, "Message/Normal").gameObject, true);
            }
        }

        /// <summary>
        /// Linear search of the item config list. Id 0 returns null without scanning, and when ids
        /// repeat the first match wins.
        /// </summary>
        private ConfigData.ItemStruct FindItemById(int id)
        {
            if (id == 0)
            {
                return null;
            }
            for (int i = 0; i < ConfigData.instance.itemConfigs.Count; i++)
            {
                if (ConfigData.instance.itemConfigs[i].id == id)
                {
                    return ConfigData.instance.itemConfigs[i];
                }
            }
            return null;
        }

        public void OnItemClick(GameObject o)
        {
            Debug.Log("lickCombimne");
            Message.CG_CAR_SKILL_COMPOUND(this.item_id);
        }
    }
}
