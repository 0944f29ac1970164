/*
 * Destroys its own game object time seconds after Start.
 */
using UnityEngine;

public class DestroyEffect : MonoBehaviour 
{
    public float time;

	public DestroyEffect()
	{

	}

	void Start () 
    {
        Destroy(this.gameObject, time);
	}
	
}
