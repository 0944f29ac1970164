/*
 * Sets isCollision once the player's z reaches this object's z. The controller is looked up every
 * frame until Controller.instace exists, and only then are positions compared.
 */
using UnityEngine;

public class GameOverCheck : MonoBehaviour {
    GameObject player;
    [HideInInspector]
    public bool isCollision = false;

    void Update()
    {
        if (null == player) {
            if (null != Controller.instace)
            {
                player = Controller.instace.gameObject;
            }
        }
        else
        {
            if (player.transform.position.z >= this.transform.position.z)
            {
                isCollision = true;
                // Moving this object 999 units further along z keeps the check from firing again
                // on the next frames. isCollision itself is never cleared here.
                this.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z + 999);
            }
        }
    }
}
