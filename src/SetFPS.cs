/*
 * Applies fpsTarget as the application's target frame rate at startup.
 */
using UnityEngine;

public class SetFPS : MonoBehaviour 
{
    public int fpsTarget;
	
    void Start () 
    {
        Application.targetFrameRate = fpsTarget;
    }
}
