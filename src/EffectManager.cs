/*
 * A singleton that persists across scene loads. It maps an effect type to a Resources path, loads
 * that prefab, and instantiates it at the world origin with no rotation.
 */
using UnityEngine;

public class EffectManager : MonoBehaviour 
{
    static public EffectManager instance;

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(this.gameObject);
    }

    public enum EffectType
    {
        NONE,
        EffECT_ENTER_REWARD,
    }

   
    public void PlayEffect(EffectType type)
    {
        string path = string.Empty;
        switch(type)
        {

            case EffectType.EffECT_ENTER_REWARD:                  //gamereadyPanel 进入奖励panel 音符特效
                path += "Effect/Effect_Enter_Reward";
                break;

        }

        GameObject goF = Resources.Load<GameObject>(path);
        // The new instance is neither stored nor parented, so this manager keeps no reference to
        // it.
        GameObject go = (GameObject)Instantiate(goF, new Vector3(0, 0, 0), Quaternion.identity);
    }
	
}
