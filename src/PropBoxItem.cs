/*
 * Prop box pickup: collecting it plays the pickup sound, applies the skill matching propType
 * through the player's Controller, and hides the box; the random type first resolves to one of the
 * five basic props.
 */
using UnityEngine;
using BriroFen;


/*
 *时间  2014-03-27
 *描述  道具盒
 */

public class PropBoxItem : Item
{
	/// <summary>
	/// Values 1 to 5 are the ones the random box can resolve to, so their numbers matter.
	/// </summary>
	public enum EPropType
	{
		Null = 0,
		EPropTypeMagnet = 1,
		EPropTypeSprint = 2,
		EPropTypeDoubleCoin = 3,
        EPropTypeShield = 4,
        EPropTypeMissile = 5,
        EpropTypeRandom = 6,
        EpropTypePKMissile = 7
	}
	
	public EPropType propType;


    public override void ItemGet()
    {
        base.ItemGet();
        HitPorpBox();
    }

    private void HitPorpBox()
	{
		EPropType type = propType;
		
        SoundManager.instance.PlayingSound(SoundManager.SoundType.SOUND_GET_ITEM, 1f);
        if (type == EPropType.EpropTypeRandom)
        {
            // % 5 + 1 maps a positive draw onto 1 to 5, Magnet to Missile, e.g. 7 gives 2 + 1 = 3,
            // EPropTypeDoubleCoin; the random box never yields the PK missile.
            int tmp = MyRandom.Range(1, 10000) % 5 + 1;
            type = (EPropType)tmp;
            Debug.Log(propType.ToString());
        }

        switch (type)
        {
            case EPropType.EPropTypeMagnet:
                Controller.instace.DoSkillByType(ConfigData.SkillItemTypeEnum.EnumSkillTypeMagnet);
                break;
            case EPropType.EPropTypeSprint:
                Controller.instace.DoSkillByType(ConfigData.SkillItemTypeEnum.EnumSkillTypeSprint);
                break;
            case EPropType.EPropTypeShield:
                Controller.instace.DoSkillByType(ConfigData.SkillItemTypeEnum.EnumSkillTypeDefense);
                break;
            case EPropType.EPropTypeDoubleCoin:
                Controller.instace.DoSkillByType(ConfigData.SkillItemTypeEnum.EnumSkillTypeCoinDouble);
                break;
            case EPropType.EPropTypeMissile:
                Controller.instace.DoSkillByType(ConfigData.SkillItemTypeEnum.EnumSkillTypeMissile);
                break;
            case EPropType.EpropTypePKMissile:
                // The PK missile fires, with its sound, only when the PK matching window exists
                // and is active; otherwise the box is used up with no effect.
                if (UIManager.GetInstance().GetGameWindow(WindowID.WindowID_Matching_PK) && UIManager.GetInstance().GetGameWindow(WindowID.WindowID_Matching_PK).isActiveAndEnabled)
                {
                    UIMatchingPK mathcingPK = UIManager.GetInstance().GetGameWindowScript<UIMatchingPK>(WindowID.WindowID_Matching_PK);
                    mathcingPK.FireMissile();
                    SoundManager.instance.PlayingSound(SoundManager.SoundType.SOUND_MISSILE_2, 1f);
                }
                break;
            default:
                break;
        }
        HideObj();
    }
}
