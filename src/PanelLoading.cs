using UnityEngine;
using DG.Tweening;

/// <summary>
/// Loading cover: it grows over the screen and then reports "close", so the next scene opens
/// behind it. Keys stay locked until the level unlocks them.
/// </summary>
public class PanelLoading : MonoBehaviour {
	public delegate void panelClose(string paras);

	public void initDelegate(panelClose callBack){
		LockScreen.getInstance().lockAll();
		transform.localScale = new Vector3(0,0,1);
		transform.DOScale(new Vector3(1,1,1),0.3f).OnComplete(delegate {
			callBack("close");
		});
	}
}
