using UnityEngine;

/// <summary>
/// The quit ("tuichu"), back ("fanhui") and rest ("xiuxi") prompt. It takes the back key while
/// open, reports "close" or "quit" and closes itself.
/// </summary>
public class PanelExit : MonoBehaviour {
	public delegate void panelClose(string paras);
	public tk2dSprite title;
	public GameObject buttonClose;
	private panelClose callBack;
	private GameObject caller;

	public void initDelegate(string type,panelClose callBack){
		this.callBack = callBack;
		title.SetSprite(type);
		// The rest prompt can only be dismissed, so it has no close button.
		buttonClose.SetActive(!type.Equals("xiuxi"));
		caller = keyMonitor.getInstance().CurrentReceiver;
		keyMonitor.getInstance().CurrentReceiver = gameObject;
	}

	void onKeyCode(KeyCode kc){
		if((kc == KeyCode.A || kc == KeyCode.Escape) && buttonClose.activeSelf){
			onClose();
		}
	}

	void onClose(){
		report("close");
	}

	void onQuit(){
		report("quit");
	}

	private void report(string paras){
		AudioManagerScript.getInstance().playButton();
		keyMonitor.getInstance().CurrentReceiver = caller;
		Destroy(gameObject);
		callBack(paras);
	}
}
