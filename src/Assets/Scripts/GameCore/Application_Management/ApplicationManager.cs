/*
 * Scene-surviving singleton: Start keeps the first instance across scene loads and destroys later
 * copies. Outside the Loading scene, Escape opens one ExitGame prompt, placed per scene, and
 * freezes the game. isTooltipShow blocks another prompt until something sets it false. The class
 * also shows and hides a single loading tip.
 */
using UnityEngine;

public class ApplicationManager : MonoBehaviour {
	
	//-true:想关闭程序
	//-false：取消退出提示
	public bool isTooltipShow = false;
	
	private static ApplicationManager _instance; 
	private GameObject loadingTip; //the shown LoadingTip (Resources/LoadingTip); it destroys itself after ~8 s
	
	public static ApplicationManager Instance {
		get {
			return _instance;
		}
	}
	
	void Start (){
		DontDestroyOnLoad (this.gameObject);
		if (_instance == null) {
			_instance = this;
		} else {
			Destroy(this.gameObject);	
		}
	}

    void Update()
    {
        if (GameGlobal.currentSceneName != "Loading")
        {
            if (Input.GetKeyDown(KeyCode.Escape) && !isTooltipShow)
            {
                isTooltipShow = true;
                GameObject Etobj = GameObject.Instantiate(Resources.Load("ExitGame"),new Vector3(0,0,0),Quaternion.identity) as GameObject;
				if (GameGlobal.currentSceneName == "Shop")
				{
					Etobj.transform.position = new Vector3(0f,0f,-500f);
					Etobj.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
				}
				else if (GameGlobal.currentSceneName == "HunterSpace")
				{
					Etobj.transform.position = new Vector3(0,0,50);
					Etobj.transform.localScale = new Vector3(0.7f,0.7f,1.0f);
				}

                // With timeScale 0, deltaTime-driven updates stop; nothing in this class restores
                // it.
                Time.timeScale = 0.0f;
            }
        }
    }

    void OnApplicationPause(bool pauseStatus){
	}
	
	public void ShowLoadingTip(){
		// The null check keeps a single tip. After the tip destroys itself the field compares
		// equal to null, so a new one can be made.
		if (loadingTip == null) loadingTip = GameObject.Instantiate(Resources.Load("LoadingTip")) as GameObject;
	}
	
	public void HideLoadingTip(){
		if (loadingTip != null) Destroy(loadingTip);
	}
}
