/*
 * Runs the HUD window for this match mode. Holding the left or right button repeats UIBtnClick(1)
 * or (2) to Controller, and the pause button opens the pause window only during play or countdown.
 * A per-frame coroutine mirrors speed, oil, score or gem count, and the gem combo from
 * GameAttribute. Showing the window places and rebuilds the shared UIMatchSkill panel, while
 * hiding or destroying the window sends that panel away.
 */
using System;
using System.Collections;
using UnityEngine;

namespace BriroFen
{
	public class UIMatchingHouzidao : UIBaseWindow
	{
		private GameObject btnRight;
		private GameObject btnLeft;
		private GameObject btnJump;
		private GameObject btnPause;
		private GameObject gemContainer;
		private GameObject gem_1;
		private GameObject gem_2;
		private GameObject gem_3;
		private UILabel lblSpeed;
		private UISlider lifePro;
		private UILabel infLabel;
		private UILabel infValue;
		public GameObject comboEff;
		/// <summary>
		/// Time.time of the last repeated click; it is reset to 0 on release so that the next press
		/// fires on its first frame.
		/// </summary>
		private float left_btn_press_time;
		private float right_btn_press_time;
		private bool left_btn_press_state;
		private bool right_btn_press_state;
		/// <summary>
		/// Seconds between repeated clicks while a side button is held.
		/// </summary>
		public float multi_change_time = 0.35f;
		/// <summary>
		/// The oil value that counts as a full life bar.
		/// </summary>
		private float intialOil;

		public override void InitWindowOnAwake()
		{
			this.windowID = WindowID.WindowID_Matching_Houzidao;
			base.InitWindowOnAwake();
			this.btnRight = GameUtility.FindDeepChild(gameObject, "Bottom/btnRight").gameObject;
			this.btnLeft = GameUtility.FindDeepChild(gameObject, "Bottom/btnLeft").gameObject;
			this.btnPause = GameUtility.FindDeepChild(gameObject, "Top/BtnPause").gameObject;
			this.gemContainer = GameUtility.FindDeepChild(gameObject, "Top/GemContainer").gameObject;
			this.gem_1 = GameUtility.FindDeepChild(gameObject, "Top/GemContainer/gem_1").gameObject;
			this.gem_2 = GameUtility.FindDeepChild(gameObject, "Top/GemContainer/gem_2").gameObject;
			this.gem_3 = GameUtility.FindDeepChild(gameObject, "Top/GemContainer/gem_3").gameObject;
			this.lblSpeed = GameUtility.FindDeepChild(gameObject, "Top/Speed").gameObject.GetComponent<UILabel>();
			this.lifePro = GameUtility.FindDeepChild(gameObject, "Top/LifeBg").gameObject.GetComponent<UISlider>();
			this.infLabel = GameUtility.FindDeepChild<UILabel>(gameObject, "Top/InfCon/LabelInf");
			this.infValue = GameUtility.FindDeepChild<UILabel>(gameObject, "Top/InfCon/Label");
			UIEventListener.Get(this.btnRight).onPress = this.RightBtnPress;
			UIEventListener.Get(this.btnLeft).onPress = this.LeftBtnPress;
			UIEventListener.Get(this.btnPause).onClick = delegate(GameObject a)
			{
				if (GameAttribute.gameAttribute.gameState != GameState.GAMESTATE_GAME_PLAY && GameAttribute.gameAttribute.gameState != GameState.GAMESTATE_COUNTDOWN)
				{
					return;
				}
				UIManager.GetInstance().ShowWindow(WindowID.WindowID_MatchPause);
			};
			// InitWindowData records the starting oil here, so the bar's full mark is whatever oil
			// GameAttribute holds when the window wakes.
			this.InitWindowData();
		}

		private void Update()
		{
			float now = Time.time;
			// A press fires at once and then again each time more than multi_change_time has
			// passed; holding for 1 s with 0.35 gives clicks near 0, 0.35 and 0.70 s.
			if (this.left_btn_press_state && now - this.left_btn_press_time > this.multi_change_time)
			{
				this.left_btn_press_time = now;
				Controller.instace.UIBtnClick(1);
			}
			if (this.right_btn_press_state && now - this.right_btn_press_time > this.multi_change_time)
			{
				this.right_btn_press_time = now;
				Controller.instace.UIBtnClick(2);
			}
		}

		private void LeftBtnPress(GameObject btn, bool isPressed)
		{
			this.left_btn_press_state = isPressed;
			if (!isPressed)
			{
				this.left_btn_press_time = 0f;
			}
		}

		private void RightBtnPress(GameObject btn, bool isPressed)
		{
			this.right_btn_press_state = isPressed;
			if (!isPressed)
			{
				this.right_btn_press_time = 0f;
			}
		}

		public void OpenGemContainer()
		{
			NGUITools.SetActive(this.gemContainer, true);
		}

		public void PlayComboEff()
		{
			for (int i = 0; i < 3; i++)
			{
				GameObject eff = (GameObject)Instantiate(this.comboEff, transform.position, Quaternion.identity);
				eff.transform.parent = this.gemContainer.transform;
				eff.transform.localScale = Vector3.one;
				// The three effects stack at y 90, 0 and -90 inside the gem container.
				eff.transform.localPosition = new Vector3(-2f, 90 - i * 90, 0f);
			}
		}

		public void CloseGemContainer()
		{
			NGUITools.SetActive(this.gemContainer, false);
		}

		public override void ShowWindow()
		{
			base.ShowWindow();
			// Places the shared skill panel for this layout; ShowSkill also rebuilds its queue.
			UIMatchSkill.instance.ShowSkill(new Vector3(-294f, -48f, 0f));
			// SynGamedata loops forever and never exits by itself.
			StartCoroutine(this.SynGamedata());
		}

		public override void HideWindow(Action action = null)
		{
			base.HideWindow(action);
			// HideSkill also stops any skill countdown that is running.
			UIMatchSkill.instance.HideSkill();
		}

		protected override void BeforeDestroyWindow()
		{
			base.BeforeDestroyWindow();
			UIMatchSkill.instance.HideSkill();
		}

		private IEnumerator SynGamedata()
		{
			while (true)
			{
				// Speed is multiplied by 3.6 and shown with one decimal, so 10 becomes "36.0".
				this.lblSpeed.text = (GameAttribute.gameAttribute.speed * 3.60f).ToString("0.0");
				// Fraction of the starting oil; 30 left of 60 gives 0.5.
				this.lifePro.value = GameAttribute.gameAttribute.oil / this.intialOil;
				// Tasks with useScore 1 show the score rounded up, and others show gems gained.
				if (ConfigData.instance.taskConfigs[GameData.GameTaskId].useScore == 1)
				{
					this.infLabel.text = OTManager.instance.GetOT("integral");
					this.infValue.text = Mathf.CeilToInt(GameAttribute.gameAttribute.score).ToString();
				}
				else
				{
					this.infLabel.text = OTManager.instance.GetOT("gain_gem");
					this.infValue.text = GameAttribute.gameAttribute.gemScore.ToString();
				}
				if (GameAttribute.gameAttribute.lastGem == 0)
				{
					// When lastGem is 0, all three gems are hidden but the container is left as it
					// is.
					NGUITools.SetActive(this.gem_1, false);
					NGUITools.SetActive(this.gem_2, false);
					NGUITools.SetActive(this.gem_3, false);
				}
				else if (!GameAttribute.gameAttribute.inBonusTime)
				{
					// In bonus time the gem display is left untouched. Otherwise the container
					// opens and gemComboCnt gems show, and counts outside 1 to 3 keep the previous
					// visibility.
					NGUITools.SetActive(this.gemContainer, true);
					if (GameAttribute.gameAttribute.gemComboCnt == 1)
					{
						NGUITools.SetActive(this.gem_1, true);
						NGUITools.SetActive(this.gem_2, false);
						NGUITools.SetActive(this.gem_3, false);
					}
					else if (GameAttribute.gameAttribute.gemComboCnt == 2)
					{
						NGUITools.SetActive(this.gem_1, true);
						NGUITools.SetActive(this.gem_2, true);
						NGUITools.SetActive(this.gem_3, false);
					}
					else if (GameAttribute.gameAttribute.gemComboCnt == 3)
					{
						NGUITools.SetActive(this.gem_1, true);
						NGUITools.SetActive(this.gem_2, true);
						NGUITools.SetActive(this.gem_3, true);
					}
					// All three gems share the colour of the last gem; an id outside 1 to 5 gives
					// the bare name "image_Gem-".
					string spriteName = "image_Gem-" + this.GetIconName(GameAttribute.gameAttribute.lastGem);
					this.gem_3.GetComponent<UISprite>().spriteName = spriteName;
					this.gem_2.GetComponent<UISprite>().spriteName = spriteName;
					this.gem_1.GetComponent<UISprite>().spriteName = spriteName;
				}
				yield return 0;
			}
		}

		public override void InitWindowData()
		{
			base.InitWindowData();
			this.windowData.showMode = UIWindowShowMode.DoNothing;
			// Read once, so the full mark does not follow later changes to oil.
			this.intialOil = GameAttribute.gameAttribute.oil;
		}

		private string GetIconName(int gemID)
		{
			if (gemID == 1)
			{
				return "pin";
			}
			if (gemID == 2)
			{
				return "green";
			}
			if (gemID == 3)
			{
				return "blue";
			}
			if (gemID == 4)
			{
				return "red";
			}
			if (gemID == 5)
			{
				return "yellow";
			}
			return string.Empty;
		}
	}
}
