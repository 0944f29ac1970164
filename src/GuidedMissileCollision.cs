/*
 * Hands a car, or a gem-bomb-tagged object in GameModeHouzidao, to ZhancheAILogic.instance.Missile
 * with this trigger's local z, then plays the missile sound.
 */
using UnityEngine;

public class GuidedMissileCollision : MonoBehaviour 
{
	void OnTriggerEnter(Collider col)
	{
		if(col.CompareTag(GameDefine.ItemTagCar) || (GameData.gameMode == GameDefine.GameModeHouzidao && col.CompareTag(GameDefine.ItemGemBomb)))
		{
            ZhancheAILogic.instance.Missile(col.gameObject.transform, gameObject.transform.localPosition.z);
			SoundManager.instance.PlayingSound(SoundManager.SoundType.SOUND_MISSILE_2, 1f);
		}
	}
}
