/*
 * Shows one skill entry in the bag and lets the player inlay it into the slot chosen in the skill
 * inlay window. InitItem loads the skill config by id and fills the icon, name and description.
 * Clicking BtnInlay builds a confirmation text that also names the skill currently in that slot of
 * the player's car. Confirming sends the inlay request with the slot, skill type and id.
 */
using UnityEngine;

namespace BriroFen
{
    public class UIBagSkillItem : MonoBehaviour
    {
        UILabel name;
        UILabel desc;
        UISprite icon;
        GameObject btnInlay;

        int skill_id;
        int item_type;

        ConfigData.SkillItem _itemData;

        void Awake()
        {
            name = GameUtility.FindDeepChild<UILabel>(gameObject, "name");
            desc = GameUtility.FindDeepChild<UILabel>(gameObject, "desc");
            icon = GameUtility.FindDeepChild<UISprite>(gameObject, "Icon");
            btnInlay = GameUtility.FindDeepChild<Transform>(gameObject, "BtnInlay").gameObject;

            UIEventListener.Get(btnInlay).onClick = OnItemClick;
        }

        /// <summary>
        /// Calls Awake again so the widget references exist even when InitItem runs before Unity
        /// has called Awake; this also reassigns the click handler. If the id has no config, the
        /// item keeps its previous data.
        /// </summary>
        public void InitItem(int skillID)
        {
            Awake();
            ConfigData.SkillItem skillItem = ConfigData.instance.GetSkillByID(skillID);
            if (skillItem == null)
            {
                Debug.Log("找不到技能配置数据");
                return;

            } 

            _itemData = skillItem;

            skill_id = _itemData.id;
            // The icon sprite is picked by skill type rather than id, e.g. type 2 gives skill_2.
            icon.spriteName = "skill_" + (int)_itemData.type;
            name.text = _itemData.name;
            desc.text = _itemData.desc;
        }

        public void CloseBtnInlay()
        {
            NGUITools.SetActive(btnInlay, false);
        }

        void OnItemClick(GameObject o)
        {
            string tips = string.Empty;
            tips += OTManager.Get("is_inlay_skill", _itemData.name);

            // Finds the list index of the car whose carId equals the player's car id. If none
            // matches, index 0 is used.
            int myIndex = 0;
            for (int i = 0; i < GameData.cars.Count; i++)
            {
                if (GameData.cars[i].carId == GameData.myCar.id)
                {
                    myIndex = i;
                }
            }

            // Slot numbers from UISkillInlay start at 1, so slot 1 reads skills[0]. A positive id
            // there means the slot is occupied, which adds the replace warning.
            int replaceSkillId = GameData.cars[myIndex].skills[UIManager.GetInstance().GetGameWindowScript<UISkillInlay>(WindowID.WindowID_SkillInlay).slot - 1];
            if (replaceSkillId > 0)
            {
                ConfigData.SkillItem replaceItem = ConfigData.instance.GetSkillByID(replaceSkillId);
                if (replaceItem != null)
                    tips += OTManager.Get("skill_will_replace", replaceItem.name);
            }

            UIManager.GetInstance().ShowMessageBox(tips, string.Empty, delegate (GameObject a) {
                // The slot is read again on confirm, so the request uses the inlay window's slot
                // at that moment.
                Message.CG_CAR_SKILL_INLAY(UIManager.GetInstance().GetGameWindowScript<UISkillInlay>(WindowID.WindowID_SkillInlay).slot, (int)_itemData.type, _itemData.id);

                UIManager.GetInstance().CloseMessageBox();
            }, string.Empty, delegate (GameObject a) {
                UIManager.GetInstance().CloseMessageBox();
            }, new Vector3(0, 0, 0), 0F, NGUIText.Alignment.Center);
        }
    }
}
