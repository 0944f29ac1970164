/*
 * Runs the HUD window for the card mode. Holding a side button repeats UIBtnClick to Controller,
 * the centre button jumps, pause opens only during play or countdown, and a per-frame coroutine
 * shows the score or the finished cards. OpenKapaiContainer lays out a panel of cards, each
 * showing its own sprite, and after three seconds ShowKapai turns every card to sprite card_8 with
 * PositivePlay. HitKapai then reveals cards in order: a right hit turns the next card back, while
 * a wrong hit turns all the remaining ones and closes the panel two seconds later, as revealing
 * the last card also does. CloseKapaiContainer clears the shared lists and card objects and resets
 * the hit counter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace BriroFen
{
	public class UIMatchingKapai : UIBaseWindow
	{
		private GameObject btnRight;
		private GameObject btnLeft;
		private GameObject btnJump;
		private GameObject btnPause;
		private GameObject kapaiBg;
		private UISprite kapaiBGSprite;
		private UILabel lblKapai;
		/// <summary>
		/// kapaiSpriteList, kapaiTweens and kapaiList move in step, so index i is the same card in
		/// all three.
		/// </summary>
		private List<UISprite> kapaiSpriteList = new List<UISprite>();
		private List<TweenRotation> kapaiTweens = new List<TweenRotation>();
		private List<int> kapaiList = new List<int>();
		/// <summary>
		/// Row n-1 gives the card counts of the first and second line for n cards, where 0 means a
		/// single line; 7 cards go 3 on top and 4 below. Only counts 1 to 9 are covered.
		/// </summary>
		private int[,] layoutArr = new int[,]
		{
			{
				1,
				0
			},
			{
				2,
				0
			},
			{
				3,
				0
			},
			{
				4,
				0
			},
			{
				2,
				3
			},
			{
				3,
				3
			},
			{
				3,
				4
			},
			{
				3,
				5
			},
			{
				3,
				6
			}
		};
		public UIAtlas kaiPaiUIAtalas;
		public GameObject rightEff;
		public GameObject wrongEff;
		public GameObject bombEff;
		private UILabel infLabel;
		private UILabel infValue;
		private float left_btn_press_time;
		private float right_btn_press_time;
		private bool left_btn_press_state;
		private bool right_btn_press_state;
		public float multi_change_time = 0.35f;
		/// <summary>
		/// Set by OpenKapaiContainer, and CloseKapaiContainer hides the panel only once it is set.
		/// </summary>
		private bool isKapaiOpen;
		/// <summary>
		/// Cards revealed by right hits so far; the next right hit reveals the card at this index.
		/// </summary>
		private int hitCnt;

		public override void InitWindowOnAwake()
		{
			this.windowID = WindowID.WindowID_Matching_Kapai;
			base.InitWindowOnAwake();
			this.InitWindowData();
			this.btnRight = GameUtility.FindDeepChild(gameObject, "Bottom/btnRight").gameObject;
			this.btnLeft = GameUtility.FindDeepChild(gameObject, "Bottom/btnLeft").gameObject;
			this.btnJump = GameUtility.FindDeepChild(gameObject, "Center/btnJump").gameObject;
			this.btnPause = GameUtility.FindDeepChild(gameObject, "Top/BtnPause").gameObject;
			this.kapaiBg = GameUtility.FindDeepChild(gameObject, "Center/KapaiBg").gameObject;
			this.lblKapai = GameUtility.FindDeepChild<UILabel>(gameObject, "Top/InfCon/LabelKapai");
			this.infLabel = GameUtility.FindDeepChild<UILabel>(gameObject, "Top/InfCon/LabelInf");
			this.infValue = GameUtility.FindDeepChild<UILabel>(gameObject, "Top/InfCon/Label");
			UIEventListener.Get(this.btnRight).onPress = this.RightBtnPress;
			UIEventListener.Get(this.btnLeft).onPress = this.LeftBtnPress;
			UIEventListener.Get(this.btnJump).onClick = (GameObject a) => {
				Controller.instace.Jump();
			};
			UIEventListener.Get(this.btnPause).onClick = delegate(GameObject a)
			{
				if (GameAttribute.gameAttribute.gameState != GameState.GAMESTATE_GAME_PLAY && GameAttribute.gameAttribute.gameState != GameState.GAMESTATE_COUNTDOWN)
				{
					return;
				}
				UIManager.GetInstance().ShowWindow(WindowID.WindowID_MatchPause);
			};
		}

		private void Update()
		{
			float now = Time.time;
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

		public override void InitWindowData()
		{
			base.InitWindowData();
			this.windowData.showMode = UIWindowShowMode.DoNothing;
		}

		public void OpenKapaiContainer(List<int> kapai)
		{
			this.isKapaiOpen = true;
			for (int i = 0; i < kapai.Count; i++)
			{
				// Cards are appended, so the list holds only this round's cards if
				// CloseKapaiContainer has run since the last round.
				this.kapaiList.Add(kapai[i]);
			}
			this.kapaiBGSprite = this.kapaiBg.GetComponent<UISprite>();
			// Each card takes 130 px, so 3 cards give a 390-wide panel placed at x -195.
			this.kapaiBGSprite.width = 130 * this.kapaiList.Count;
			this.kapaiBGSprite.height = 120;
			this.kapaiBg.transform.localPosition = new Vector3(-this.kapaiBGSprite.width / 2, 440f, 0f);
			NGUITools.SetActive(this.kapaiBg, true);
			StartCoroutine(this.ShowKapai(this.kapaiList));
		}

		private IEnumerator ShowKapai(List<int> kapaiList)
		{
			for (int i = 0; i < kapaiList.Count; i++)
			{
				GameObject kapai = new GameObject();
				UISprite kapaiSprite = kapai.AddComponent<UISprite>();
				TweenRotation kapaiTween = kapai.AddComponent<TweenRotation>();
				kapaiTween.duration = 0.3f;
				kapaiTween.delay = 3f;
				kapaiTween.from = new Vector3(0f, 0f, 0f);
				// Turning 0 to 90 degrees about Y leaves the card edge-on; the finish handlers
				// swap the sprite there and play the tween back, which looks like a flip.
				kapaiTween.to = new Vector3(0f, 90f, 0f);
				kapaiSprite.atlas = this.kaiPaiUIAtalas;
				kapaiSprite.spriteName = "card_" + (kapaiList[i] + 1).ToString();
				kapaiSprite.height = 120;
				kapaiSprite.width = 120;
				this.kapaiSpriteList.Add(kapaiSprite);
				this.kapaiTweens.Add(kapaiTween);
				GameUtility.AddChildToTarget(this.kapaiBg.transform, kapai.transform);
				// One depth above the panel, so the cards draw over it.
				kapaiSprite.depth = this.kapaiBGSprite.depth + 1;
			}
			// The layout row is chosen by card count, and a second entry of 0 means one line at y
			// -60.
			if (this.layoutArr[this.kapaiSpriteList.Count - 1, 1] == 0)
			{
				for (int j = 0; j < kapaiList.Count; j++)
				{
					// Cards are centred on the panel 130 apart, with 65 to the first centre; 3
					// cards on a 390 panel land at x 65, 195 and 325.
					this.kapaiSpriteList[j].transform.localPosition = new Vector3(65 + (this.kapaiBGSprite.width - this.layoutArr[this.kapaiSpriteList.Count - 1, 0] * 130) / 2 + 130 * j, -60f, 0f);
				}
			}
			else
			{
				int j;
				for (j = 0; j < this.layoutArr[this.kapaiSpriteList.Count - 1, 0]; j++)
				{
					this.kapaiSpriteList[j].transform.localPosition = new Vector3(65 + (this.kapaiBGSprite.width - this.layoutArr[this.kapaiSpriteList.Count - 1, 0] * 130) / 2 + 130 * j, -60f, 0f);
				}
				while (j < this.kapaiSpriteList.Count)
				{
					// The second line sits at y -185 and restarts its column count. Five cards use
					// [2,3] on a 650 panel, putting the top two at x 260 and 390 and the bottom
					// three at 195, 325 and 455.
					this.kapaiSpriteList[j].transform.localPosition = new Vector3(65 + (this.kapaiBGSprite.width - this.layoutArr[this.kapaiSpriteList.Count - 1, 1] * 130) / 2 + 130 * (j - this.layoutArr[this.kapaiSpriteList.Count - 1, 0]), -185f, 0f);
					j++;
				}
			}
			// The cards' own sprites stay in view for 3 s before every card is turned.
			yield return new WaitForSeconds(3f);
			for (int k = 0; k < kapaiList.Count; k++)
			{
				// The delay is cleared so the turn starts at once.
				this.kapaiTweens[k].delay = 0f;
				this.PositivePlay(k);
			}
			yield return 0;
		}

		private void PositivePlay(int index)
		{
			// The index goes in as the handler's parameter so PositiveFinished knows which card
			// finished.
			EventDelegate eventDelegate = new EventDelegate(this, "PositiveFinished");
			eventDelegate.parameters[0] = new EventDelegate.Parameter(index);
			this.kapaiTweens[index].onFinished.Add(eventDelegate);
			this.kapaiTweens[index].PlayForward();
		}

		private void PositiveFinished(int index)
		{
			// The sprite is swapped while the card is edge-on.
			this.kapaiSpriteList[index].spriteName = "card_8";
			// The handler goes before the turn back, whose end would call it again.
			this.kapaiTweens[index].onFinished.Clear();
			this.kapaiTweens[index].PlayReverse();
		}

		private void NagativePlay(int index)
		{
			EventDelegate eventDelegate = new EventDelegate(this, "NagativeFinished");
			eventDelegate.parameters[0] = new EventDelegate.Parameter(index);
			this.kapaiTweens[index].onFinished.Add(eventDelegate);
			this.kapaiTweens[index].PlayForward();
		}

		private void NagativeFinished(int index)
		{
			// Restores the card's own sprite, the same name ShowKapai gave it.
			this.kapaiSpriteList[index].spriteName = "card_" + (this.kapaiList[index] + 1).ToString();
			this.kapaiTweens[index].onFinished.Clear();
			this.kapaiTweens[index].PlayReverse();
		}

		public void HitKapai(bool isRight)
		{
			// Hits are ignored unless cards are on show.
			if (this.kapaiSpriteList.Count == 0)
			{
				return;
			}
			if (isRight)
			{
				// Right hits reveal cards strictly in order, starting from index 0.
				this.NagativePlay(this.hitCnt);
				this.PlayRightEff(this.hitCnt);
				this.hitCnt++;
			}
			else
			{
				// A wrong hit reveals every card not yet hit and leaves hitCnt unchanged.
				for (int i = this.hitCnt; i < this.kapaiList.Count; i++)
				{
					this.NagativePlay(i);
				}
				GameObject eff = (GameObject)Instantiate(this.wrongEff, Controller.instace.transform.position, Quaternion.identity);
				eff.transform.parent = Controller.instace.transform;
				// Both run 2 s later, after the 0.3 s turns out and back have ended; the close
				// also sets hitCnt back to 0.
				Invoke("PlayBombEff", 2f);
				Invoke("CloseKapaiContainer", 2f);
			}
			// With 3 cards, the third right hit makes hitCnt 3 and closes the panel after 2 s.
			if (this.hitCnt == this.kapaiList.Count)
			{
				Invoke("CloseKapaiContainer", 2f);
				SoundManager.instance.PlayEncourageSound();
			}
		}

		private void PlayBombEff()
		{
			GameObject eff = (GameObject)Instantiate(this.bombEff, Controller.instace.transform.position, Quaternion.identity);
			eff.transform.parent = Controller.instace.transform;
		}

		private void PlayRightEff(int hitIndex)
		{
			GameObject eff = (GameObject)Instantiate(this.rightEff, transform.position, Quaternion.identity);
			// The effect is parented to the hit card, 20 units below its centre.
			eff.transform.parent = this.kapaiSpriteList[hitIndex].transform;
			eff.transform.localScale = Vector3.one;
			eff.transform.localPosition = new Vector3(0f, -20f, 0f);
		}

		public override void ShowWindow()
		{
			base.ShowWindow();
			StartCoroutine(this.SynGamedata());
		}

		private IEnumerator SynGamedata()
		{
			while (true)
			{
				if (ConfigData.instance.taskConfigs[GameData.GameTaskId].useScore == 1)
				{
					this.infLabel.text = OTManager.instance.GetOT("integral");
					this.infValue.text = Mathf.CeilToInt(GameAttribute.gameAttribute.score).ToString();
				}
				else
				{
					// Tasks that do not use score show the number of finished cards instead.
					this.infLabel.text = OTManager.instance.GetOT("finished_card");
					this.infValue.text = GameAttribute.gameAttribute.cardNum.ToString();
				}
				yield return 0;
			}
		}

		public void CloseKapaiContainer()
		{
			this.kapaiSpriteList.Clear();
			this.kapaiTweens.Clear();
			this.kapaiList.Clear();
			// Destroy takes effect at the end of the frame, so childCount stays fixed while this
			// loop runs.
			for (int i = 0; i < this.kapaiBg.transform.childCount; i++)
			{
				Destroy(this.kapaiBg.transform.GetChild(i).gameObject);
			}
			// Resetting the counter lets the next OpenKapaiContainer start revealing from the
			// first card.
			this.hitCnt = 0;
			if (this.isKapaiOpen)
			{
				NGUITools.SetActive(this.kapaiBg, false);
			}
		}
	}
}
