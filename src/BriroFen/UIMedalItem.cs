/*
 * Fills one map's medal row: Awake caches the three medal_N children in order, then InitItem
 * writes the map name and, for each of the three slots, the icon, name and value of the honor
 * items that config ties to that map.
 */
using UnityEngine;
using System.Collections.Generic;

namespace BriroFen
{
	public class UIMedalItem :MonoBehaviour
	{
		GameObject medal_1,medal_2,medal_3;
		private List<GameObject> medalList = new List<GameObject>();
		private List<ConfigData.ItemStruct> medalItemList = new List<ConfigData.ItemStruct>();
		private int _mapID;

		void Awake ()
		{
			for (int i = 0; i < 3; i++) {
				GameObject medal = GameUtility.FindDeepChild(gameObject,"medal_"+(i+1)).gameObject;
				medalList.Add(medal);
			}
		}

		public void InitItem(int mapID){
			GameUtility.FindDeepChild<UILabel> (gameObject, "mapName/Label").text = "" + ConfigData.instance.GetMapName(mapID);
			for (int i = 0; i <3; i++) {
				// GetMedalItem rebuilds the filtered list on each call; index i takes the i-th
				// honor item in config order, so the map needs at least three of them.
				GameUtility.FindDeepChild<UISprite>(medalList[i].gameObject,"icon").spriteName = "item_"+GetMedalItem(mapID)[i].id;
				GameUtility.FindDeepChild<UILabel>(medalList[i].gameObject,"DescBg/name").text = ""+GetMedalItem(mapID)[i].name;
				GameUtility.FindDeepChild<UILabel>(medalList[i].gameObject,"DescBg/value").text = ""+GetMedalItem(mapID)[i].value1;
			}

		}

		List<ConfigData.ItemStruct> GetMedalItem( int mapID){
			List<ConfigData.ItemStruct> itemList = new List<ConfigData.ItemStruct>();
			for (int i = 0; i < ConfigData.instance.itemConfigs.Count; i++) {
				if(ConfigData.instance.itemConfigs[i].type == ConfigData.ItemStructTypeEnum.EnumItemTypeHonor&& ConfigData.instance.itemConfigs[i].value2==mapID){
					itemList.Add(ConfigData.instance.itemConfigs[i]);
				}
			}
			return itemList;
		}




	}
}
