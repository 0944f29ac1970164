/*
 * Rebuilds the skill list for the current car. FillInlayItem clears the grid, then adds the inlaid
 * skills and the bag skills. It then adds one piece entry for each piece config whose skill type
 * the car has neither inlaid nor in its bag, showing the count owned in the bag. ShowWindow
 * triggers the rebuild each time the window opens. The slot property is set from outside and read
 * only by the upgrade button, which opens the upgrade window for that slot.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace BriroFen
{
	public class UISkillInlay : UIBaseWindow
	{
		const int SKILL_PIECE_FIRST_ID = 5;
		GameObject btnClose;
		GameObject btnToUpgrade;
		UIGrid inlayGrid;

		public GameObject  inlayTemplate;	// 镶嵌技能
		public GameObject  bagSkillTemplate; // 非镶嵌技能
		public GameObject  bagSkillPieceTemplate;	// 技能碎片
		int _slot;
		public int slot{
			get{ return _slot;}
			set{_slot = value;}
		}



		public override void InitWindowOnAwake()
		{
			windowID = WindowID.WindowID_SkillInlay;
			
			base.InitWindowOnAwake();
			
			InitWindowData();
			btnClose = GameUtility.FindDeepChild(gameObject, "BtnClose").gameObject; 
			btnToUpgrade = GameUtility.FindDeepChild(gameObject, "BtnToUpgrade").gameObject; 
			inlayGrid = GameUtility.FindDeepChild<UIGrid>(gameObject, "ItemScrollView/UIGrid");
			
			UIEventListener.Get(btnClose).onClick = delegate(GameObject go) {
				UIManager.GetInstance().ReturnWindow();
			};
			
			UIEventListener.Get(btnToUpgrade).onClick = delegate(GameObject go) {
				UIManager.GetInstance().ShowWindow(WindowID.WindowID_SkillUpgrade, null);
				UIManager.GetInstance().GetGameWindowScript<UISkillUpgrade>(WindowID.WindowID_SkillUpgrade).SetViewIndex(2, _slot);
				UIManager.GetInstance().GetGameWindowScript<UISkillUpgrade>(WindowID.WindowID_SkillUpgrade).UpdateWindow(-1);
			};
		}
		
		public override void ShowWindow()
		{
			base.ShowWindow();
			UpdateWindow();
		}
		
		public void UpdateWindow()
		{
			StartCoroutine (FillInlayItem ());
		}

		IEnumerator FillInlayItem(){
			// Destroy is deferred until the end of the frame, so childCount stays fixed during
			// this loop, and the wait below lets the old rows disappear before Reposition.
			for (int i = 0; i <inlayGrid.transform.childCount; i++) {
				Destroy (inlayGrid.transform.GetChild (i).gameObject);
			}
			Debug.Log (inlayGrid.transform.childCount);
			yield return new WaitForEndOfFrame ();
			inlayGrid.GetComponent<UIGrid> ().Reposition ();
			int curIndex = 0;
			// Picks the cars entry whose carId matches myCar.id; with several matches the last one
			// wins, and with none index 0 is used.
			for (int i = 0; i < GameData.cars.Count; i++) {
				if(GameData.cars[i].carId == GameData.myCar.id){
					curIndex = i;
				}
			}

			// Collects the skill types already present, inlaid or in the bag, so the piece loop
			// can skip any piece whose skill type is among them.
			List<int> hasSkills = new List<int> ();

			for (int i = 0; i < GameData.cars[curIndex].skills.Count; i++) {
				if(GameData.cars[curIndex].skills[i]>0){
					GameObject item = NGUITools.AddChild (inlayGrid.gameObject, inlayTemplate);
					UIInlayItem itemScript = item.GetComponent<UIInlayItem> ();
					// Inlaid entries get their 1-based slot, e.g. skills[0] becomes slot 1; zero
					// ids mark empty slots and are skipped.
					itemScript.InitItem(GameData.cars[curIndex].skills[i],i+1);
					hasSkills.Add((int)ConfigData.instance.GetSkillByID(GameData.cars[curIndex].skills[i]).type);
				}		
			}

			for (int i = 0; i < GameData.cars[curIndex].bagSkills.Count; i++) {

				if(GameData.cars[curIndex].bagSkills[i]>0){
					ConfigData.SkillItem si = ConfigData.instance.GetSkillByID(GameData.cars[curIndex].bagSkills[i]);
					GameObject item = NGUITools.AddChild (inlayGrid.gameObject, bagSkillTemplate);
					UIBagSkillItem itemScript = item.GetComponent<UIBagSkillItem> ();

					itemScript.InitItem(GameData.cars[curIndex].bagSkills[i]);
					// Passive bag skills keep their row but lose the inlay button.
					if(si.isPassive ==1){
						itemScript.CloseBtnInlay();
					}
					hasSkills.Add((int)si.type);
				}		
			}

			for (int i = 0; i < ConfigData.instance.skillPiecesConfigs.Count; i++) {
				bool IsHas = false;


				ConfigData.ItemStruct itemStruct = ConfigData.instance.skillPiecesConfigs[i];
				ConfigData.SkillItem skillItem = ConfigData.instance.GetSkillByID(itemStruct.value1);

				for (int j = 0; j < hasSkills.Count; j++) {
					if(hasSkills[j] == (int)skillItem.type){
						IsHas=true;
						break;
					}
				}
				if(IsHas==true){
					continue;
				}
				GameObject item = NGUITools.AddChild (inlayGrid.gameObject, bagSkillPieceTemplate);
				UIBagSkillPieceItem itemScript = item.GetComponent<UIBagSkillPieceItem> ();

				// The count is the cnt of the last matching bag record, or 0 when the piece is not
				// in the bag; a zero count still adds the row.
				Protocol.PRecordItem tmpItem = new Protocol.PRecordItem();
				tmpItem.value=0;
				tmpItem.id = itemStruct.id;
				for (int j = 0; j < GameData.bagDB.Count; j++) {
					if(itemStruct!=null&&GameData.bagDB[j].itemId == tmpItem.id)
					{
						tmpItem.value = GameData.bagDB[j].cnt;
					}
				}
				if(tmpItem.value!=0){
					itemScript.InitItem(tmpItem.id, tmpItem.value);
				}else{
					itemScript.InitItem(tmpItem.id, 0);	
				}

			}

			inlayGrid.GetComponent<UIGrid> ().Reposition ();
		}
		
		public override void InitWindowData()
		{
			base.InitWindowData();
			
			windowData.windowType = UIWindowType.Normal;
			windowData.showMode = UIWindowShowMode.HideOther;
			 
		}
	}

}
