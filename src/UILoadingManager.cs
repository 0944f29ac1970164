/*
 * Loading screen that switches scenes behind a progress bar and a spinning icon. StartLoadScene
 * begins an async load held back from activating and moves the bar one percent per frame toward
 * the real progress, then fills it to 100. After 60 extra frames for the gameplay scene only, it
 * sets isLoadOK, lets the scene activate and hides itself a second later.
 */
using UnityEngine;
using System.Collections;

public class UILoadingManager : MonoBehaviour {

	public static bool isLoadOK=false;
	public static UILoadingManager instance=null;

	string loadSceneName=string.Empty;
	
	UISprite loadTexture;
	UIProgressBar loadingPro;
	UILabel desc2;
	UILabel desc1;
	
	void Awake () {
		
		loadTexture=GameObject.Find("GUI/Loading/loadTexture").GetComponent<UISprite>();
		desc2=GameObject.Find("GUI/Loading/desc_2").GetComponent<UILabel>();
		desc1=GameObject.Find("GUI/Loading/desc_1").GetComponent<UILabel>();
		loadingPro=GameObject.Find("GUI/Loading/loadingPro").GetComponent<UIProgressBar>();
		
		this.gameObject.SetActive(false);
		instance=this;
	}
	
	public void StartLoadScene(string sceneName)
	{	
		isLoadOK=false;
		loadSceneName=sceneName;

		desc1.text=OTManager.Get("loading_without_network");
		desc2.text=OTManager.instance.GetLoadTip();
		this.gameObject.SetActive(true);
		StartCoroutine(StartLoading());
		StartCoroutine(SetLoadTextureRotation());
	}
	
	IEnumerator SetLoadTextureRotation()
	{
		while(true)
		{
			// Spins about 500 degrees a second around the screen axis until StopAllCoroutines ends
			// it.
			loadTexture.transform.Rotate(Vector3.forward * Time.deltaTime * 500);
			yield return 0;
		}
	}

	IEnumerator StartLoading ()
	{
		int displayProgress = 0;
		int toProgress = 0;
		AsyncOperation op = Application.LoadLevelAsync (loadSceneName);
		op.allowSceneActivation = false;
		// With activation held, Unity reports progress only up to 0.9, so 0.9 marks a finished
		// load; at 0.45 the bar creeps one step a frame up to 45.
		while (op.progress < 0.9f) {
			toProgress = (int)(op.progress * 100);
			while (displayProgress < toProgress) {
				++displayProgress;
				loadingPro.value=displayProgress/100f;
				yield return new WaitForEndOfFrame ();
			}
			// Waits a frame when the load has not moved, rather than spinning.
			yield return new WaitForEndOfFrame ();
		}
		
		toProgress = 100;
		while (displayProgress < toProgress) {
			++displayProgress;
			loadingPro.value=displayProgress/100f;
			yield return new WaitForEndOfFrame ();
		}

		int count=0;
		if(loadSceneName==GameDefine.SceneNameGamePlay){
			count=60;
		}
		for(int i = 0; i < count; ++i){
			yield return 0;
		}
		
		isLoadOK=true;
		op.allowSceneActivation = true;
		StopAllCoroutines();
		Invoke("SetLoadingFalse",1f);
	}

	void SetLoadingFalse()
	{
		this.gameObject.SetActive(false);
	}
}
