/*
 * Level list entry that shows a name set by SetData; clicking its icon opens the level detail
 * window, the same for every entry.
 */
using UnityEngine;
namespace BriroFen{
	public class UILevelItem : MonoBehaviour {
		
		private UILabel lbLevelName;
		private GameObject btnLevelItem;
		
		// Use this for initialization
		void Awake () {
			lbLevelName=GameUtility.FindDeepChild<UILabel>(this.gameObject,"Label");
			btnLevelItem=GameUtility.FindDeepChild(this.gameObject,"Icon").gameObject;
			UIEventListener.Get(btnLevelItem).onClick=(a)=>{
				UIManager.GetInstance().ShowWindow(WindowID.WindowID_LevelDetail);
			};
		}
		
		public void SetData(string levelName)
		{
			lbLevelName.text=levelName;
		}
	}

}
