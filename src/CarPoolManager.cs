/*
 * Keeps a pool of nine car models on the UI layer that survives scene loads, and moves the
 * selected car into a fixed display spot or parks cars at x = -1000. InitCar builds the pool once
 * from numbered prefabs; later calls only reactivate and park the cars. MoveCarOut records a
 * direction and slides the current car away along the camera's right axis. A non-instant ShowCar
 * then starts the next car 2.5 units on the opposite side and slides it in. changeFinished stays
 * false while a slide-in is pending, so overlapping slide-ins are not started.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using BriroFen;

public class CarPoolManager : MonoBehaviour 
{
    /// <summary>
    /// Awake sets this to the most recently awakened instance, and other code reaches the manager
    /// through it.
    /// </summary>
    static public CarPoolManager instance;

    public List<GameObject> carListPool = new List<GameObject>();

    public Camera uicam;
    /// <summary>
    /// MoveCarOut sets the sign. The outgoing car leaves toward +direction along the camera's right
    /// axis, and the incoming car enters from -direction. While it is zero, a non-instant ShowCar
    /// does nothing.
    /// </summary>
    public int loadDirection;
    public bool changeFinished = true;

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(this.gameObject);
    }

    //根据载入的类型  载入对应的预设
    public void InitCar()
    {
        Debug.Log(UIManager.GetInstance().UIRoot.GetComponent<UIRoot>().activeHeight + " ===== " + UIManager.GetInstance().UIRoot.GetComponent<UIRoot>().manualHeight);
        
        // The pool is only built on the first call. Later calls reactivate the existing cars and
        // park them off screen.
        if (carListPool.Count == 0)
        {
            carListPool.Clear();
            for (int i = 0; i < 9; i++)
            {
                // Prefabs are numbered 1 to 9, so pool index i holds car i+1. This matches the
                // carType-1 lookup in ShowCar and MoveCarOut.
                string path = UIResourceDefine.UIPrefabPath + "Car/car_zhujue_" + (i+1);
                GameObject tempPrefab = Resources.Load<GameObject>(path);
                GameObject carObj = (GameObject)Instantiate(tempPrefab, new Vector3(0, 0.1f, 0), Quaternion.Euler(0, -40, 0));
                if (carObj != null)
                {
                    // Each child is set to the UI layer as well, because setting the root's layer
                    // does not change its children.
                    carObj.layer = LayerMask.NameToLayer("UI");
                    Transform[] childs = carObj.GetComponentsInChildren<Transform>();
                    foreach (Transform child in childs)
                    {
                        child.gameObject.layer = LayerMask.NameToLayer("UI");
                    }
                    carObj.transform.parent = this.transform;
                    carObj.transform.position = new Vector3(-1000, 0.3f, 9.89f);
                    carObj.transform.localEulerAngles = new Vector3(6.1f, -136.9f, 3.6f);
                    carObj.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                }
                carListPool.Add(carObj);
            }
        }
        else
        {
            for (int i = 0; i < carListPool.Count; i++ )
            {
                carListPool[i].SetActive(true);
                carListPool[i].transform.position = new Vector3(-1000, 0.1f, 0);
            }
        }
    }

    public void HideCar()
    {
        for (int i = 0; i < carListPool.Count; i++ )
        {
            carListPool[i].SetActive(false);
            carListPool[i].transform.position = new Vector3(-1000, 0.1f, 0);
        }
    }

    public void ShowCar(int carType, bool instantly)
    {
		if(instantly)
		{
			// Cancels any slide in progress and resets the slide state, then parks every car
			// before the chosen one is placed.
			StopAllCoroutines();
			loadDirection = 0;
			changeFinished = true;
			for (int i = 0; i < carListPool.Count; i++ )
			{
				carListPool[i].transform.position = new Vector3(-1000, 0.1f, 0);
			}
		}
		
        Transform currCar = carListPool[carType-1].transform;
        if(instantly)
        {
            // The display spot is divided by UIManager.ratio. For example, a ratio of 2 gives (0,
            // -0.167, 4.84).
            currCar.position = new Vector3(0, -0.334f, 9.68f) / UIManager.ratio;
        }
        else
        {
            if (loadDirection != 0 && changeFinished)
            {
                currCar.position = new Vector3(0, -0.334f, 9.68f) / UIManager.ratio - uicam.transform.right.normalized * loadDirection * 2.5f;
                // Closed at once, so a second ShowCar during the first wait starts no slide.
                changeFinished = false;
                StartCoroutine(loadCar(carListPool[carType - 1].transform, loadDirection));
            }
        }
    }

    public void MoveCarOut(int carType,  int direction)
    {
        
        loadDirection = direction;
        StartCoroutine(unloadCar(carListPool[carType-1].transform, loadDirection));
    }

    IEnumerator loadCar(Transform lastCar, int direction)
    {
        float countdown = 0;
        float time = 0.25f;

        // Waits 0.25 s first, the same length as the slide in unloadCar.
        while (countdown < time)
        {
            countdown += Time.deltaTime;
            yield return 0;
        }

        countdown = 0;
        Vector3 targetPos = new Vector3(0, -0.334f, 9.68f) / UIManager.ratio ;
        Vector3 startPos = lastCar.transform.position;
        changeFinished = false;

        while (true)
        {
            countdown += Time.deltaTime;
            if(countdown>=time)
            {
                lastCar.transform.position = targetPos;
                changeFinished = true;
                break;
            }

            // The fraction countdown/time rises from 0 toward 1; after 0.1 s it is 0.4. The final
            // step snaps the car exactly to targetPos.
            Vector3 lerpPos = Vector3.Slerp(startPos, targetPos, countdown / time);
            lastCar.transform.position = lerpPos;
            yield return 0;
        }

    }

    IEnumerator unloadCar(Transform lastCar, int direction)
    {
        float countdown = 0;
        float time = 0.25f;

        Vector3 targetPos = new Vector3(0, -0.334f, 9.68f) / UIManager.ratio + uicam.transform.right.normalized * direction * 2.5f;
        Vector3 startPos = lastCar.transform.position;

        while (true)
        {
            countdown += Time.deltaTime;
            if (countdown >= time)
            {
                // Once the slide-out ends, the car is parked at x = -1000 instead of being left at
                // targetPos.
                lastCar.transform.position = new Vector3(-1000, 0.1f, 0);
                break;
            }

            Vector3 lerpPos = Vector3.Slerp(startPos, targetPos, countdown / time);
            lastCar.transform.position = lerpPos;
            yield return 0;
        }
    }
}
