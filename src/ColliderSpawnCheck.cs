/*
 * Sets isCollision once the tracked target's z reaches this object's z. The target defaults to the
 * Controller instance on first access, and SetInspctor can switch it to the PK enemy.
 */
using UnityEngine;

public class ColliderSpawnCheck : MonoBehaviour 
{

    public enum SpawnType
    {
        Player,Enemy,
    }

    [HideInInspector]
    public bool isCollision;
    [HideInInspector]
    public GameObject headParent;
    private Transform _tar;
    private Transform target
    {
        get
        {
            if(_tar==null)
            {
                _tar = Controller.instace.transform;
            }
            return _tar;
        }
    }


	void Update () 
	{
        //假如 ai 的Z 位置  大于 检测点的位置
        if (target.transform.position.z >= this.transform.position.z)
        {
            isCollision = true;
        }
	}


    public void SetInspctor(SpawnType st)
    {
        if (st == SpawnType.Player)
        {
            _tar = Controller.instace.transform;
        }
        else
        {
            _tar = GameController.instace.PK_Eenmy.transform;
        }
    }
}
