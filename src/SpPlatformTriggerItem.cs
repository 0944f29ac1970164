/*
 * Trigger for a special platform section: on collection it hides itself, writes its score, score
 * mode, top speed and, for a BOSS platform, its boss ID into SpecialPlatformManager's static
 * fields, and only then calls EnterSpecialPlatform, so those values are set beforehand.
 */
using UnityEngine;


/*
 *时间  2014-03-27
 *描述  特殊平台触发
 */

public class SpPlatformTriggerItem : Item
{
	public float speedMax;
	public int originalScore;
	public bool useSpScore;
	public GameObject enterEff;
	public SpecialPlatformManager.SpecialPlatformType type;
	public int bossAIId = 1;
	
	
	public override void ItemGet()
	{
		base.ItemGet();
		HitTrigger();
	}
	
	private void HitTrigger()
	{
		HideObj();
		
		if(type == SpecialPlatformManager.SpecialPlatformType.PLANE)
		{
			//如果是飞机的时候nothing
		}
		else if(type == SpecialPlatformManager.SpecialPlatformType.BOSS)
		{
			SpecialPlatformManager.bossID = bossAIId;
		}
		
		SpecialPlatformManager.score = originalScore;
		SpecialPlatformManager.useSpScore = useSpScore;
		SpecialPlatformManager.speed = speedMax;
		
		SpecialPlatformManager.instance.EnterSpecialPlatform(type);
	}
	
	private void BossAppear()
	{
		if(GameData.sceneName == GameDefine.SceneNameGamePlay && GameAttribute.gameAttribute.gameState == GameState.GAMESTATE_GAME_PLAY)
		{
			ZhancheAILogic.instance.StartBossAI(bossAIId);
		}

		HideObj();
	}
}
