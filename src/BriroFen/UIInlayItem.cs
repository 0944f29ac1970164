/*
 * Shows one skill equipped in a car slot and lets the player unload it. InitItem records the slot
 * and fills name, description and icon from the skill config. The unload button opens a
 * confirmation box, and confirming sends CG_CAR_SKILL_TAKE_OFF for that slot.
 */
using UnityEngine;

namespace BriroFen
{
    public class UIInlayItem : MonoBehaviour
    {
        private UILabel         skillName;
        private UILabel         desc;
        private UISprite        icon;
        private GameObject      btnUnload;
        private int             skill_type;
        private int             slot;

        void Awake()
        {
            this.skillName = GameUtility.FindDeepChild<UILabel>(this.gameObject, "name");
            this.desc = GameUtility.FindDeepChild<UILabel>(this.gameObject, "desc");
            this.icon = GameUtility.FindDeepChild<UISprite>(this.gameObject, "Icon");
            this.btnUnload = GameUtility.FindDeepChild(this.gameObject, "BtnInlayDone").gameObject;
            UIEventListener.Get(this.btnUnload).onClick = OnClickUnLoad;
            
        }
        
        /// <summary>
        /// The slot is stored before the lookup, so an unknown skill keeps the old texts but still
        /// changes which slot the unload button sends.
        /// </summary>
        public void InitItem(int skillID, int slotIndex)
        {
            this.slot = slotIndex;
            ConfigData.SkillItem skillConfig = ConfigData.instance.GetSkillByID(skillID);
            if (skillConfig == null)
            {
                Debug.Log("配置表中找不到技能");
                return;
            }
            this.skillName.text = skillConfig.name;
            this.desc.text = skillConfig.desc;
            // The icon name uses the skill's numeric type; type 4 gives "skill_4".
            this.icon.spriteName = "skill_" + ((int)skillConfig.type).ToString(); 
        }

        public void OnClickUnLoad(GameObject go)
        {
            string msg = string.Empty;
            msg += OTManager.Get("is_unload_skill", this.skillName.text);
            // Confirm and cancel both close the box, but only confirm sends the take-off request.
            // The name in the message comes from the label.
            UIManager.GetInstance().ShowMessageBox(msg, string.Empty, obj =>
            {
                Message.CG_CAR_SKILL_TAKE_OFF(slot);
                UIManager.GetInstance().CloseMessageBox();
            }, string.Empty, boj => { UIManager.GetInstance().CloseMessageBox();},
            new Vector3(0, 0, 0), 0f, NGUIText.Alignment.Center);
        }
    }
}
