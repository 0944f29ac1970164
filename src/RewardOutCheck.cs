/*
 * Sets the manager's isSpOut once the player reaches this object's z while a special platform is
 * active.
 */
using UnityEngine;
using BriroFen;

public class RewardOutCheck : MonoBehaviour 
{
    GameObject player;
    [HideInInspector]
    public bool isCollision;
    void Update () 
    {
        // Finding the player takes one frame, and the check begins on the next frame.
        if (null == player)
        {
            if (null != Controller.instace)
            {
                player = Controller.instace.gameObject;
            }
        }
        else if(player.transform.position.z >= this.transform.position.z && SpecialPlatformManager.instance.isSpPlatform)
        {
            SpecialPlatformManager.instance.isSpOut = true;
        }
    }
}
