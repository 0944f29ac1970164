/*
 * Singleton spinner overlay: shown with a rotating child on StartWait and hidden on StopWait.
 */
using UnityEngine;
using System.Collections;
using BriroFen;

public class WaitingManager : MonoBehaviour
{
    public static WaitingManager instance;

    private GameObject waitObj;




    void Awake()
    {
        // Last object to wake becomes the shared instance.
        instance = this;
        waitObj = GameUtility.FindDeepChild(gameObject, "waitTexture").gameObject;
        // Starts hidden.
        this.gameObject.SetActive(false);
    }
    public void StartWait()
    {
        gameObject.SetActive(true);
        StartCoroutine("StartCircle");
    }
    IEnumerator StartCircle()
    {
        while (true)
        {
            // Turns about 500 degrees per second around the z axis, independent of frame rate.
            waitObj.transform.Rotate(Vector3.forward * Time.deltaTime * 500);
            yield return 0;
        }
    }

    public void StopWait()
    {
        // Stops every coroutine on this component, not only the spinner.
        StopAllCoroutines();
        gameObject.SetActive(false);
    }

}
