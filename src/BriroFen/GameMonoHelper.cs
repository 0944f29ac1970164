/*
 * Keeps one persistent MonoBehaviour that handles per-frame message processing and scene loading
 * for other code. Awake stores the object as the static instance that GetInstance returns and
 * keeps it alive across scene loads. Update polls MsgList once per frame. LoadGameScene starts a
 * coroutine that passes the scene to UILoadingManager, waits until isLoadOK is true, and then runs
 * the optional callback. SetSignalSize scales both signal objects according to the device name.
 */
using UnityEngine;
using System.Collections;
using System;

namespace BriroFen
{
    public class GameMonoHelper : MonoBehaviour
    {
        static GameMonoHelper instance;
        public GameObject signal;
        public GameObject sinag_up;

        AsyncOperation op;

        public static GameMonoHelper GetInstance()
        {
            return instance;
        }
        void Awake()
        {
            instance = this;
            GameObject.DontDestroyOnLoad(gameObject);
        }
        // Handles the oldest message from the server each frame.
        void Update()
        {
            MsgList.GetRecMsg();
        }
        public void LoadGameScene(string strSceneName, Action callBack = null)
        {
            StartCoroutine(_LoadGameScene(strSceneName, callBack));
        }
        IEnumerator _LoadGameScene(string strSceneName, Action callBack)
        {
            UILoadingManager.instance.StartLoadScene(strSceneName);
            // This is checked once per frame, so the callback runs only after the flag turns true
            // and never runs while it stays false.
            while (!UILoadingManager.isLoadOK)
            {
                yield return 0;
            }
            if (callBack != null)
                callBack();
        }
        public void ShowSignal(bool isShow)
        {
        }
        public void ShowUpSignal(bool isShow)
        {
        }
        public void SetSignalSize(string deviceName)
        {
            if (deviceName.StartsWith("iPad mini"))
            {
                signal.transform.localScale = Vector3.one * 1.23f;
                sinag_up.transform.localScale = Vector3.one * 1.23f;
            }
            else if (deviceName.StartsWith("iPad Pro"))
            {
                signal.transform.localScale = Vector3.one / 1.3f;
                sinag_up.transform.localScale = Vector3.one / 1.3f;
            }
            else
            {
                signal.transform.localScale = Vector3.one;
                sinag_up.transform.localScale = Vector3.one;
            }
        }
    }
}
