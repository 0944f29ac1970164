/*
 * Runs the in-match skill panel, where three slots show the skills fitted to the current car and
 * only slot_1 can be clicked. InitSkill rebuilds the skill queue from GameData and resets each
 * slot's scale and position. A click fires the front skill through Controller and starts
 * DoSkillCountDown, which drops that skill from the queue, moves the remaining icons forward with
 * HideIcon and ShowIcon, and runs a countdown mask. When the countdown ends, UpdateSkill
 * re-enables slot_1 and shows one slot per remaining skill. Match windows reach the panel through
 * the static instance and call ShowSkill to bring it in and HideSkill to send it away.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace BriroFen
{
	public class UIMatchSkill : MonoBehaviour
	{
		/// <summary>
		/// Queue of usable skills, where index 0 is the one slot_1 fires; each use removes one
		/// until InitSkill refills it.
		/// </summary>
		private List<ConfigData.SkillItem> skills = new List<ConfigData.SkillItem>();
		/// <summary>
		/// Set in Awake so that match windows can reach ShowSkill and HideSkill without a
		/// reference.
		/// </summary>
		public static UIMatchSkill instance;
		private GameObject curSkillBtn;
		private GameObject curMask;
		private GameObject curLabel;
		private List<GameObject> slotList = new List<GameObject>();
		private List<GameObject> skillSpriteList = new List<GameObject>();
		private Vector3 SLOT_POS_1 = new Vector3(0f, -75f, 0f);
		private Vector3 SLOT_POS_2 = new Vector3(-25f, 30f, 0f);
		private Vector3 SLOT_POS_3 = new Vector3(-25f, 119f, 0f);

		private void Awake()
		{
			instance = this;
			// Only slot_1 gets the click handler, mask and countdown label; slots 2 and 3 only
			// display icons.
			this.curSkillBtn = GameUtility.FindDeepChild(gameObject, "slot_1").gameObject;
			this.curMask = GameUtility.FindDeepChild(gameObject, "slot_1/mask").gameObject;
			this.curLabel = GameUtility.FindDeepChild(gameObject, "slot_1/Label").gameObject;
			for (int i = 0; i < 3; i++)
			{
				this.slotList.Add(GameUtility.FindDeepChild(gameObject, "slot_" + (i + 1)).gameObject);
				this.skillSpriteList.Add(GameUtility.FindDeepChild(gameObject, "slot_" + (i + 1) + "/skill_" + (i + 1)).gameObject);
			}
			// InitSkill indexes slotList and skillSpriteList, so it must run after the loop above
			// fills them.
			this.InitSkill();
			UIEventListener.Get(this.curSkillBtn).onClick = this.OnSkillClick;
		}

		public void OnSkillClick(GameObject o)
		{
			if (GameAttribute.gameAttribute.gameState != GameState.GAMESTATE_GAME_PLAY)
			{
				return;
			}
			// Needs a non-empty queue; UpdateSkill hides slot_1 when the queue is empty, so it
			// cannot be clicked then.
			Controller.instace.DoSkillBySkillID(skills[0].id);
			// The collider stays off until UpdateSkill runs at the end of the countdown, so the
			// next skill cannot fire early.
			o.GetComponent<Collider>().enabled = false;
			StartCoroutine(this.DoSkillCountDown());
		}

		private IEnumerator DoSkillCountDown()
		{
			float time = 0f;
			float effTime = 0f;
			// The used skill is kept here because it leaves the queue below, but the loop still
			// checks its type.
			ConfigData.SkillItem skill = this.skills[0];
			this.curMask.GetComponent<UISprite>().fillAmount = 1f;
			// The label doubles as the timer source: effectTime is in milliseconds, is shown as
			// seconds and is then parsed back, so 5000 shows "5" and sets time and effTime to
			// 5000. With effectTime 0 or less, time stays 0 and the loop is skipped.
			this.curLabel.GetComponent<UILabel>().text = ((ConfigData.instance.GetSkillByID(skills[0].id).effectTime <= 0) ? string.Empty : (ConfigData.instance.GetSkillByID(skills[0].id).effectTime / 1000).ToString());
			if (this.curLabel.GetComponent<UILabel>().text != string.Empty)
			{
				time = float.Parse(this.curLabel.GetComponent<UILabel>().text) * 1000f;
				effTime = time;
			}
			// The removal has to come before HideIcon, whose index test relies on the reduced
			// count.
			this.skills.RemoveAt(0);
			this.HideIcon();
			this.curLabel.SetActive(true);
			this.curMask.SetActive(true);
			while (time > 0f)
			{
				// A defense skill ends early once Controller reports no defense count or no
				// defense time left.
				if (skill.type == ConfigData.SkillItemTypeEnum.EnumSkillTypeDefense && (Controller.instace.defenseCnt == 0 || Controller.instace.timeDefense == 0f))
				{
					break;
				}
				// Time only runs in the play state, so pausing freezes both the label and the
				// mask.
				if (GameState.GAMESTATE_GAME_PLAY == GameAttribute.gameAttribute.gameState)
				{
					time -= Time.deltaTime * 1000f;
					this.curLabel.GetComponent<UILabel>().text = Mathf.CeilToInt(time / 1000f).ToString();
					// The fill falls from 1 to 0; for example, 2500 of 5000 ms left gives 0.5 and
					// the label "3".
					this.curMask.GetComponent<UISprite>().fillAmount = time / effTime;
				}
				yield return 0;
			}
			this.curLabel.SetActive(false);
			this.curMask.SetActive(false);
			this.UpdateSkill();
		}

		private void HideIcon()
		{
			for (int i = 0; i < this.slotList.Count; i++)
			{
				if (this.slotList[i].activeSelf)
				{
					// After the queue shrinks, the slot at index skills.Count is the leftover one,
					// so the whole slot shrinks. For example, when 3 skills become 2, slot 3
					// vanishes while slots 1 and 2 shrink only their icons.
					if (this.skills.Count == i)
					{
						TweenScale.Begin(this.slotList[i], 0.5f, new Vector3(0f, 0f, 0f));
					}
					else
					{
						TweenScale.Begin(this.skillSpriteList[i], 0.5f, new Vector3(0f, 0f, 0f));
					}
				}
			}
			// ShowIcon runs when the 0.5 s shrink tweens have ended.
			Invoke("ShowIcon", 0.5f);
		}

		private void ShowIcon()
		{
			// Icons are reassigned before regrowing, so each remaining skill appears one slot
			// further forward.
			this.UpdateIcon();
			for (int i = 0; i < this.slotList.Count; i++)
			{
				if (this.slotList[i].activeSelf)
				{
					TweenScale.Begin(this.skillSpriteList[i], 0.5f, new Vector3(1f, 1f, 1f));
				}
			}
		}

		public void InitSkill()
		{
			// Stops a running countdown so that its end cannot call UpdateSkill on the rebuilt
			// queue.
			StopAllCoroutines();
			for (int i = 0; i < this.slotList.Count; i++)
			{
				this.skillSpriteList[i].GetComponent<UITweener>().enabled = false;
				this.slotList[i].GetComponent<UITweener>().enabled = false;
				// Scales are reset because HideIcon may have left slots or icons at zero.
				this.skillSpriteList[i].transform.localScale = Vector3.one;
				this.slotList[i].transform.localScale = Vector3.one;
			}
			for (int j = 0; j < 3; j++)
			{
				NGUITools.SetActive(this.slotList[j], true);
			}
			this.slotList[0].transform.localPosition = this.SLOT_POS_1;
			this.slotList[1].transform.localPosition = this.SLOT_POS_2;
			this.slotList[2].transform.localPosition = this.SLOT_POS_3;
			this.curLabel.SetActive(false);
			this.curMask.SetActive(false);
			this.skills.Clear();
			for (int k = 0; k < GameData.cars.Count; k++)
			{
				if (GameData.cars[k].carType == GameData.nowCarType)
				{
					for (int l = 0; l < GameData.cars[k].skills.Count; l++)
					{
						if (GameData.cars[k].skills[l] > 0)
						{
							this.skills.Add(ConfigData.instance.GetSkillByID(GameData.cars[k].skills[l]));
						}
					}
				}
			}
			this.UpdateIcon();
			this.UpdateSkill();
		}

		public void UpdateSkill()
		{
			this.skillSpriteList[0].GetComponent<UITweener>().enabled = false;
			this.skillSpriteList[1].GetComponent<UITweener>().enabled = false;
			this.slotList[2].GetComponent<UITweener>().enabled = false;
			this.slotList[0].GetComponent<Collider>().enabled = true;
			for (int i = 0; i < 3; i++)
			{
				// All slots are hidden and then one is shown per skill, so a single skill leaves
				// only slot_1 visible.
				NGUITools.SetActive(this.slotList[i], false);
			}
			for (int j = 0; j < this.skills.Count; j++)
			{
				NGUITools.SetActive(this.slotList[j], true);
			}
		}

		private void UpdateIcon()
		{
			for (int i = 0; i < this.skills.Count; i++)
			{
				this.skillSpriteList[i].GetComponent<UISprite>().spriteName = ConfigData.instance.GetSkillIconName(this.skills[i].id);
			}
		}

		public void ShowSkill(Vector3 pos)
		{
			transform.localPosition = pos;
			this.InitSkill();
		}

		public void HideSkill()
		{
			StopAllCoroutines();
			// The panel is moved far away rather than deactivated, and ShowSkill sets its local
			// position back.
			transform.position = new Vector3(-1000f, -1000f, -1000f);
		}
	}
}
