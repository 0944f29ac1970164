/*
 * Awake sets up the window's buttons: OK logs the typed text, sends it through
 * ChatManager.SendChatMsg and hides the window, while Cancel only hides it.
 */
using UnityEngine;

public class GMWindow : MonoBehaviour {

    public static GMWindow instance;

    public GameObject btnOK;
    public GameObject btnCancel;

    public UIInput input;

    void Awake()
    {
        instance = this;
        UIEventListener.Get(btnOK).onClick = a =>
        {
            Debug.Log(input.value);
            ChatManager.SendChatMsg(input.value);
            NGUITools.SetActive(gameObject, false);

        };

        UIEventListener.Get(btnCancel).onClick = a =>
        {
            NGUITools.SetActive(gameObject, false);

        };
    }

}
