/*
 * Shows one upgradeable skill and performs its level-up. InitItem looks up the config row by id
 * and lights one level pip per level below the current one. It fills either the max panel or the
 * current/next comparison with effect time and scaled values, and stores the id, type, cost,
 * required car level, item kind and slot for OnBtnClick. OnBtnClick checks coins and car level,
 * spends the coins and writes the next skill id into the car, bag or prop store, then saves. It
 * sends the level-up message and refreshes the upgrade and top bar windows if they are open.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace BriroFen
{
	public class UISkillItem : MonoBehaviour
	{
		UILabel lbItemName;
		UISprite spIcon;
		GameObject btnUpgrade;
		GameObject btnMax;
		GameObject lvMax;
		GameObject lvNotMax;

		public GameObject UpEff;
		/// <summary>
		/// Pip sprites Level_1 to Level_10, filled in Awake, with index 0 holding Level_1.
		/// </summary>
		private List<GameObject> levelSpList = new List<GameObject>();

		private int skill_ID;
		private int skill_Type;
		private int lvUpNeedCoin;
		private int lvUpNeedCarLv;
		/// <summary>
		/// Kind of skill row set by InitItem: 1 inlaid, 2 bag, 3 prop, as OnBtnClick dispatches on
		/// it.
		/// </summary>
		private int itemType;
		/// <summary>
		/// Inlaid slot, used in place of the skill type when itemType is 1.
		/// </summary>
		private int slot;

		void Awake(){
			btnUpgrade = GameUtility.FindDeepChild (gameObject, "BtnUp").gameObject;
			btnMax = GameUtility.FindDeepChild (gameObject, "BtnMax").gameObject;
			lvMax = GameUtility.FindDeepChild (gameObject, "max").gameObject;
			lvNotMax = GameUtility.FindDeepChild (gameObject, "notMax").gameObject;
			// The pip list has exactly ten entries, which bounds the levels InitItem can show.
			for (int i = 0; i < 10; i++) {
				GameObject levelSp = GameUtility.FindDeepChild(gameObject, "Level/Level_" + (i+1)+"/Sprite").gameObject;
				levelSpList.Add(levelSp);
			}
			UIEventListener.Get (btnUpgrade).onClick = this.OnBtnClick;
		}

		public void InitItem(int skillID , int type ,int slotIndex){
			itemType = type;
			slot = slotIndex;
			ConfigData.SkillItem curitem = FindSkillItemById(skillID);
			// An unknown id returns before the skill fields are stored, so skill_ID and skill_Type
			// keep their previous values. On a fresh item those values are 0, and OnBtnClick's
			// guard ignores the click.
			if(curitem ==null){
				Debug.Log("配置表中找不到对应技能"+skillID);
				return;
			}
			// A lvUpNextId of 0 yields null here and marks the skill as max level; only the
			// not-max branch reads nextItem.
			ConfigData.SkillItem nextItem = FindSkillItemById(curitem.lvUpNextId);
			GameUtility.FindDeepChild<UILabel> (gameObject, "name").text = curitem.name;
			GameUtility.FindDeepChild<UISprite> (gameObject, "Icon").spriteName = "skill_" + (int)curitem.type;
			skill_ID = curitem.id;
			skill_Type = (int)curitem.type;
			lvUpNeedCoin = curitem.lvUpNeedCoin;
			lvUpNeedCarLv = curitem.lvUpNeedLv;

			// Lights lv-1 pips and clears the rest up to Level_10: for lv 4, indices 0 to 2 are
			// shown and 3 to 9 hidden. lv must be between 1 and 11 to stay inside the list.
			for (int i = 1; i < curitem.lv; i++) {
				NGUITools.SetActive(levelSpList[i-1].gameObject,true);
			}

			for (int i = curitem.lv; i < 11; i++) {
				NGUITools.SetActive(levelSpList[i-1].gameObject,false);
			}

			// Max level: the cost button gives way to the max marker and only current values are
			// shown.
			if(curitem.lvUpNextId==0){
				NGUITools.SetActive(lvMax,true);
				NGUITools.SetActive(lvNotMax,false);
				NGUITools.SetActive(btnMax,true);
				NGUITools.SetActive(btnUpgrade,false);
				// With both a duration and a value, desc_1 shows the time and desc_2 the raw value
				// with its unit; Sprint shows the time only.
				if(curitem.effectTime>0 && curitem.value>0){
					NGUITools.SetActive(GameUtility.FindDeepChild(lvMax,"desc_1").gameObject,true);
					GameUtility.FindDeepChild<UILabel> (lvMax, "desc_1/desc").text = OTManager.Get("string_duration");
					// effectTime is in milliseconds: 2500 becomes 2.5 followed by the localized
					// seconds string.
					GameUtility.FindDeepChild<UILabel> (lvMax, "desc_1/maxVal").text = 1f*curitem.effectTime/1000+OTManager.Get("string_second");

					if(curitem.type!=ConfigData.SkillItemTypeEnum.EnumSkillTypeSprint){
						NGUITools.SetActive(GameUtility.FindDeepChild(lvMax,"desc_2").gameObject,true);
						GameUtility.FindDeepChild<UILabel> (lvMax, "desc_2/desc").text = GetSkillEffectName(curitem);
						GameUtility.FindDeepChild<UILabel> (lvMax, "desc_2/maxVal").text = curitem.value.ToString () + GetSkillEffectValUnit(curitem);
					}else{
						NGUITools.SetActive(GameUtility.FindDeepChild(lvMax,"desc_2").gameObject,false);
					}
				}else{
					NGUITools.SetActive(GameUtility.FindDeepChild(lvMax,"desc_1").gameObject,true);
					NGUITools.SetActive(GameUtility.FindDeepChild(lvMax,"desc_2").gameObject,false);
					
					if(curitem.effectTime>0){
						GameUtility.FindDeepChild<UILabel> (lvMax, "desc_1/desc").text = OTManager.Get("string_duration");
						GameUtility.FindDeepChild<UILabel> (lvMax, "desc_1/maxVal").text = 1f*curitem.effectTime/1000+OTManager.Get("string_second");
					}else{
						GameUtility.FindDeepChild<UILabel> (lvMax, "desc_1/desc").text = GetSkillEffectName(curitem);
						if(curitem.type == ConfigData.SkillItemTypeEnum.EnumSkillTypeAccAddition){
							// AccAddition values are scaled by 0.36 with two decimals (50 shows
							// 18.00); other types are scaled by 0.1 with one decimal (75 shows
							// 7.5).
							GameUtility.FindDeepChild<UILabel> (lvMax, "desc_1/maxVal").text = (curitem.value *0.36f).ToString ("0.00") + GetSkillEffectValUnit(curitem);
						}else{
							GameUtility.FindDeepChild<UILabel> (lvMax, "desc_1/maxVal").text = (curitem.value *0.1f).ToString ("0.0") + GetSkillEffectValUnit(curitem);
						}

					}
				}
			
			}else{
				NGUITools.SetActive(lvMax,false);
				NGUITools.SetActive(lvNotMax,true);
				NGUITools.SetActive(btnMax,false);
				NGUITools.SetActive(btnUpgrade,true);
				GameUtility.FindDeepChild<UILabel> (btnUpgrade, "LblCost").text = curitem.lvUpNeedCoin.ToString ();
				
				if(curitem.effectTime>0 && curitem.value>0){
					// When time and value both exist, the compared figure is whichever one
					// changes: equal durations compare values, while differing ones compare
					// durations.
					if(curitem.effectTime == nextItem.effectTime){//时间相同，显示描述和数值
						GameUtility.FindDeepChild<UILabel> (lvNotMax, "desc").text = GetSkillEffectName(curitem);
						GameUtility.FindDeepChild<UILabel> (lvNotMax, "curVal").text = curitem.value.ToString () + GetSkillEffectValUnit(curitem);
						GameUtility.FindDeepChild<UILabel> (lvNotMax, "nextVal").text = nextItem.value.ToString () + GetSkillEffectValUnit(nextItem);
					}else{//时间不同，显示时间
						GameUtility.FindDeepChild<UILabel> (lvNotMax, "desc").text = OTManager.Get("string_duration");
						GameUtility.FindDeepChild<UILabel> (lvNotMax, "curVal").text = 1f*curitem.effectTime/1000+OTManager.Get("string_second");
						GameUtility.FindDeepChild<UILabel> (lvNotMax, "nextVal").text = 1f*nextItem.effectTime/1000+OTManager.Get("string_second");
					}
				}else if(curitem.effectTime>0){
					GameUtility.FindDeepChild<UILabel> (lvNotMax, "desc").text = OTManager.Get("string_duration");
					GameUtility.FindDeepChild<UILabel> (lvNotMax, "curVal").text = 1f*curitem.effectTime/1000+OTManager.Get("string_second");
					GameUtility.FindDeepChild<UILabel> (lvNotMax, "nextVal").text = 1f*nextItem.effectTime/1000+OTManager.Get("string_second");
				}else{
					GameUtility.FindDeepChild<UILabel> (lvNotMax, "desc").text = GetSkillEffectName(curitem);
					GameUtility.FindDeepChild<UILabel> (lvNotMax, "curVal").text = curitem.value.ToString () + GetSkillEffectValUnit(curitem);
					GameUtility.FindDeepChild<UILabel> (lvNotMax, "nextVal").text = nextItem.value.ToString () + GetSkillEffectValUnit(nextItem);
					// The text set just above is replaced here, so curVal and nextVal end up with
					// the scaled figures, as on the max panel.
					if(curitem.type == ConfigData.SkillItemTypeEnum.EnumSkillTypeAccAddition){
						GameUtility.FindDeepChild<UILabel> (lvNotMax, "curVal").text = (curitem.value *0.36f).ToString ("0.00") + GetSkillEffectValUnit(curitem);
						GameUtility.FindDeepChild<UILabel> (lvNotMax, "nextVal").text = (nextItem.value*0.36f).ToString ("0.00") + GetSkillEffectValUnit(nextItem);
					}else{
						GameUtility.FindDeepChild<UILabel> (lvNotMax, "curVal").text = (curitem.value *0.1f).ToString ("0.0") + GetSkillEffectValUnit(curitem);
						GameUtility.FindDeepChild<UILabel> (lvNotMax, "nextVal").text = (nextItem.value*0.1f).ToString ("0.0") + GetSkillEffectValUnit(nextItem);
					}
				}
			}


		
		}


		public void PlayUpgradeEff()
		{
			StartCoroutine(PlayEff());
		}

		public IEnumerator PlayEff(){
			// The effect is spawned at this item, parented to it, scaled by 2.27 and centered. It
			// is kept inactive until the end of the frame, then enabled.
			GameObject eff = (GameObject)Instantiate (UpEff,transform.position,Quaternion.identity); 
			eff.transform.parent = transform;
			eff.transform.localScale=new Vector3(2.27f,2.27f,2.27f);
			eff.transform.localPosition = Vector3.zero;
			eff.SetActive(false);
			yield return new WaitForEndOfFrame();
			eff.SetActive(true);
			yield return 0;
		}
		/// <summary>
		/// Unit suffix after a value: empty for Sprint, Magnet and AccAddition, the localized time
		/// word for Defense, meters for Missile, and a percent sign for CoinDouble and any type not
		/// listed.
		/// </summary>
		string GetSkillEffectValUnit(ConfigData.SkillItem item){
			string s = string.Empty;
		 if(item.type == ConfigData.SkillItemTypeEnum.EnumSkillTypeSprint){
				s += string.Empty;
		}else if(item.type == ConfigData.SkillItemTypeEnum.EnumSkillTypeMagnet){
				s += string.Empty;
		}else if(item.type == ConfigData.SkillItemTypeEnum.EnumSkillTypeDefense){
				s += OTManager.Get("string_time");
		}else if(item.type == ConfigData.SkillItemTypeEnum.EnumSkillTypeMissile){
				s += OTManager.Get("string_meter");
		}else if(item.type == ConfigData.SkillItemTypeEnum.EnumSkillTypeCoinDouble){
				s += "%";
		}else if(item.type == ConfigData.SkillItemTypeEnum.EnumSkillTypeAccAddition){
				s += string.Empty;
		}else
		{
			s += "%";
		}
			return s;
		}

		/// <summary>
		/// Localized label for a skill's effect; Sprint and Magnet share the duration label, and a
		/// type not listed gives an empty string.
		/// </summary>
		string GetSkillEffectName(ConfigData.SkillItem item){
			string s = string.Empty;
			
			if(item.type == ConfigData.SkillItemTypeEnum.EnumSkillTypeSprint){
				s += OTManager.Get("string_duration");
			}else if(item.type == ConfigData.SkillItemTypeEnum.EnumSkillTypeMagnet){
				s += OTManager.Get("string_duration");
			}else if(item.type == ConfigData.SkillItemTypeEnum.EnumSkillTypeDefense){
				s += OTManager.Get("string_defense");
			}else if(item.type == ConfigData.SkillItemTypeEnum.EnumSkillTypeMissile){
				s += OTManager.Get("string_missile");
			}else if(item.type == ConfigData.SkillItemTypeEnum.EnumSkillTypeCoinDouble){
				s += OTManager.Get("string_coin_double");
			}else if(item.type == ConfigData.SkillItemTypeEnum.EnumSkillTypeSaveOil){
				s += OTManager.Get("save_oil");
			}
			else if(item.type == ConfigData.SkillItemTypeEnum.EnumSkillTypeMuteCollide){
				s += OTManager.Get("mute_collide");
			}else if(item.type == ConfigData.SkillItemTypeEnum.EnumSkillTypePerfectAddition){
				s += OTManager.Get("perfect_addition");
			}else if(item.type == ConfigData.SkillItemTypeEnum.EnumSkillTypeScoreAddition){
				s += OTManager.Get("score_addition");
			}else if(item.type == ConfigData.SkillItemTypeEnum.EnumSkillTypeDistanceAddition){
				s += OTManager.Get("distance_addition");
			}else if(item.type == ConfigData.SkillItemTypeEnum.EnumSkillTypeDevelopOilBox){
				s += OTManager.Get("develop_oilbox");
			}
			else if(item.type == ConfigData.SkillItemTypeEnum.EnumSkillTypeAccAddition){
				s += OTManager.Get("acc_addition");
			}else if(item.type == ConfigData.SkillItemTypeEnum.EnumSkillTpyeCoinAddition){
				s += OTManager.Get("coin_addition");
			}else if(item.type == ConfigData.SkillItemTypeEnum.EnumSkillTypeExpAddition){
				s += OTManager.Get("exp_addition");
			}
			return s;
		}
	
		/// <summary>
		/// Returns the first skill config matching both level and type, or null.
		/// </summary>
		private ConfigData.SkillItem FindSkillItem(int type, int lv)
		{
			for (int i = 0; i < ConfigData.instance.skillConfigs.Count; i++) {
				if(ConfigData.instance.skillConfigs[i].lv ==  lv && (int)ConfigData.instance.skillConfigs[i].type == type ){
					return ConfigData.instance.skillConfigs[i];
				}
			}
			return null;
		}

		private ConfigData.SkillItem FindSkillItemById(int skillId)
		{
			// Id 0 is the no-next-level marker, so it returns null without searching; otherwise
			// the first config with that id wins.
			if(skillId == 0)
				return null;
			for (int i = 0; i < ConfigData.instance.skillConfigs.Count; i++) {
				if(ConfigData.instance.skillConfigs[i].id ==  skillId ){
					return ConfigData.instance.skillConfigs[i];
				}
			}
			return null;
		}

		public void OnBtnClick(GameObject obj)
		{
			Debug.Log(skill_Type+" "+skill_ID);
			// Both are 0 until a successful InitItem, so clicks on an uninitialized row do
			// nothing.
			if(skill_ID==0 || skill_Type==0)
				{return;}
			// Coins are checked before car level; either shortfall shows a message box whose two
			// buttons both just close it, and nothing is spent.
			if(GameData.coin < lvUpNeedCoin){
				UIManager.GetInstance().ShowMessageBox(OTManager.Get("coins_not_enough"), "", delegate(GameObject go) {
					UIManager.GetInstance().CloseMessageBox(null);
				},"", delegate(GameObject go) {
					UIManager.GetInstance().CloseMessageBox(null);
				});
				return;
			}
			if(GameData.GetCarLV()<lvUpNeedCarLv){
				UIManager.GetInstance().ShowMessageBox(OTManager.Get("level_not_enough"), "", delegate(GameObject go) {
					UIManager.GetInstance().CloseMessageBox(null);
				},"", delegate(GameObject go) {
					UIManager.GetInstance().CloseMessageBox(null);
				});
				return;
			}
			// Coins are deducted here whatever itemType is. The branches below write lvUpNextId,
			// the id of the next level, into the store for that kind and save it.
			GameData.coin -= lvUpNeedCoin;
			if(itemType == 1)//镶嵌技能
			{
				// The inlaid branch passes the item's slot, where the others pass the skill type.
				GameData.SetNowCarSkill(slot,ConfigData.instance.GetSkillByID(skill_ID).lvUpNextId);
				ConfigData.instance.SaveCars();
			}
			else if(itemType == 2)//背包技能
			{
				GameData.SetNowCarBagSkill(skill_Type,ConfigData.instance.GetSkillByID(skill_ID).lvUpNextId);
				ConfigData.instance.SaveCars();
			}else if(itemType == 3){ //prop技能
				GameData.SetPropSkill(skill_Type,ConfigData.instance.GetSkillByID(skill_ID).lvUpNextId);
				ConfigData.instance.SavePropSkill();
			}
			// The message carries the kind, the slot for inlaid skills or the type otherwise, and
			// the pre-upgrade skill id.
			Message.CG_SKILL_LV_UP(itemType, itemType == 1 ? slot : skill_Type, skill_ID);

			// The upgrade window is refreshed with the old skill_ID, and the level-up sound plays
			// only when that window is open. The top bar is refreshed likewise only when it is
			// open.
			if (UIManager.GetInstance ().GetGameWindow (WindowID.WindowID_SkillUpgrade) != null && UIManager.GetInstance ().GetGameWindow (WindowID.WindowID_SkillUpgrade).isActiveAndEnabled) {
				UIManager.GetInstance ().GetGameWindowScript<UISkillUpgrade> (WindowID.WindowID_SkillUpgrade).UpdateWindow (skill_ID);
				SoundManager.instance.PlayingSound (SoundManager.SoundType.SOUND_SKILL_UP, 1);
			}
			if (UIManager.GetInstance ().GetGameWindow (WindowID.WindowID_TopBar) != null && UIManager.GetInstance ().GetGameWindow (WindowID.WindowID_TopBar).isActiveAndEnabled) {
				UIManager.GetInstance ().GetGameWindowScript<UITopBar> (WindowID.WindowID_TopBar).UpdateWindow ();
			}
			Debug.Log ("Item clicked.");
		}
	}

}
