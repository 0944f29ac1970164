/*
 * Sets isCollision once the player reaches this object's z; nothing here clears the flag again.
 */
using UnityEngine;
using BriroFen;

public class RewardColliderSpawnCheck : MonoBehaviour 
{
    [HideInInspector]
    public bool isCollision;
    [HideInInspector]
    public GameObject headParent = null;
    private GameObject player;
    void Update () 
    {
        // The player is looked up from Controller.instace, so the z check starts a frame after it
        // is found.
        if (null == player)
        {
            if (null != Controller.instace)
            {
                player = Controller.instace.gameObject;
            }
        }
        else if(player.transform.position.z >= this.transform.position.z)
        {
            isCollision = true;
        }
    }
}
