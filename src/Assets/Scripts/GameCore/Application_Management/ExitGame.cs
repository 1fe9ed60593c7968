using UnityEngine;

//退出提示 (Resources/ExitGame), opened by ApplicationManager on the Back key
public class ExitGame : MonoBehaviour {
	
	//-true:想关闭程序
	public void ClickYes(){
		Application.Quit();
	}
	
	//-false：取消退出提示
	public void ClickNo(){
		ApplicationManager.Instance.isTooltipShow = false;
		Time.timeScale = 1.0f;
		Destroy(gameObject);
	}
}
