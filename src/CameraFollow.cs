/*
 * Each LateUpdate puts the camera at the target's position plus offset, after the target has moved
 * that frame. shakeTime counts down from the 0.3 seconds ActiveShake sets, and RestartGame clears
 * it and snaps the camera into place.
 */
using UnityEngine;

/// <summary>
/// Keeps the camera behind its target at the offset it starts with.
/// </summary>
public class CameraFollow : MonoBehaviour
{
    public Transform target;
    public Vector3 offset = new Vector3(0, 3, -6);
    public int skyboxIndex;
    public float shakeTime;

    void LateUpdate()
    {
        if (shakeTime > 0)
            shakeTime -= Time.deltaTime;
        if (target != null)
            transform.position = target.position + offset;
    }

    public void ActiveShake()
    {
        shakeTime = 0.3f;
    }

    public void RestartGame()
    {
        shakeTime = 0;
        if (target != null)
            transform.position = target.position + offset;
    }

    public void SetSkybox(int index)
    {
        skyboxIndex = index;
    }
}
