/*
 * Shows one skill slot as empty, locked or filled, and opens the inlay window when clicked.
 * UpdateItem takes a status that is 0 for empty, -1 for locked, or otherwise a skill id whose type
 * picks the icon. OnItemClick reads the stored status.
 */
using UnityEngine;

namespace BriroFen
{
	public class UISkillSlotItem : MonoBehaviour
	{
		GameObject slotFull;
		GameObject slotEmpty;
		GameObject slotLock;

		UISprite icon;
		public int slot;
		private int slot_status;

		void Awake(){
			slotFull = GameUtility.FindDeepChild (gameObject, "status_full").gameObject;
			slotEmpty = GameUtility.FindDeepChild (gameObject, "status_empty").gameObject;
			slotLock =  GameUtility.FindDeepChild (gameObject, "status_lock").gameObject;
			icon = GameUtility.FindDeepChild<UISprite> (gameObject, "status_full/icon");
			UIEventListener.Get (gameObject).onClick = this.OnItemClick;
		}

		public void OnItemClick(GameObject o){
			if (slot_status == -1) {
				// A locked slot only shows the unlock message, offset downward, with both buttons
				// closing it.
				UIManager.GetInstance ().ShowMessageBox (OTManager.Get ("unlock_after_evolve"), "", new UIEventListener.VoidDelegate ((GameObject go) => {
					UIManager.GetInstance ().CloseMessageBox (null);
				}), "", new UIEventListener.VoidDelegate ((GameObject go) => {
					UIManager.GetInstance ().CloseMessageBox (null);
				}), new Vector3 (0, -167, 0));
			} else {
				GameMonoHelper.GetInstance ().ShowUpSignal (false);
				// The car is given back to the modify window before the inlay window opens. The
				// slot is set after ShowWindow, which is enough because UISkillInlay reads it only
				// when its upgrade button is clicked.
				UIManager.GetInstance ().GetGameWindowScript<UICarModify> (WindowID.WindowID_CarModify).GiveBackCar();

				UIManager.GetInstance ().ShowWindow (WindowID.WindowID_SkillInlay, null);
				UIManager.GetInstance ().GetGameWindowScript<UISkillInlay> (WindowID.WindowID_SkillInlay).slot = slot;
			}
		}

		public void UpdateItem(int status){
			slot_status = status;
			if (status == 0) {
				NGUITools.SetActive (slotEmpty, true);
				NGUITools.SetActive (slotFull, false);
				NGUITools.SetActive (slotLock, false);
			} else if (status == -1) {
				NGUITools.SetActive (slotEmpty, false);
				NGUITools.SetActive (slotFull, false);
				NGUITools.SetActive (slotLock, true);
			} else {
				NGUITools.SetActive (slotEmpty, false);
				NGUITools.SetActive (slotFull, true);
				NGUITools.SetActive (slotLock, false);
				icon.spriteName = "skill_" + (int)ConfigData.instance.GetSkillByID (status).type;
			}
		}
	}

}
