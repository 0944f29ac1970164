/*
 * Holds a mission's map and level numbers. On a tooltip event it shows them in the shared
 * UITooltip, and it hides the tooltip when the event ends.
 */
using UnityEngine;

namespace BriroFen
{
    public class MissionStarItem : MonoBehaviour
    {
        public int mapID;
        public int levelID;
        public bool isCanPlay = false;
        [HideInInspector]
        public int needLv = 0;
        public int starLevel = 0;
        private UISprite mission_Normal;
        private UISprite mission_Disable;
        private UISprite mission_Current;

        private UISprite star_1;
        private UISprite star_2;
        private UISprite star_3;

        private void OnTooltip(bool isShow)
        {
            if (isShow)
            {
				// The text has no separator before the level part, so mapID 2 and levelID 5 give
				// "mapID: 2levelID:5".
				string str = "mapID: " + this.mapID + "levelID:" + this.levelID;  
				UITooltip.Show(str);
            }
            else
            {
                UITooltip.Hide();
            }

        }
    }
}
