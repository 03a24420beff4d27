/*
 * Result panel that shows which levels are done and lets the player go back, replay or move on.
 * init takes the piece won in this level, records the level as done in PlayerPrefs, then fills one
 * slot per finished level from the ans array. It takes key input and locks input while the panel
 * slides up from below. Each of the three buttons removes the rest-panel handler added in Start
 * before loading another scene.
 */
using UnityEngine;
using DG.Tweening;

public class PanelResult : MonoBehaviour {
	public GameObject panelExitInstantiate;
	public GameObject txInstantiate;
	public GameObject bg;
	GameObject caller;
	public GameObject[] ans;
	public GameObject AnInstantiate;
	public GameObject content;
	public GameObject down;
	public GameObject up;

	// Use this for initialization
	void Start () {
		if(UIadaptation.IsScreenAbove16_9){
			// Stretches only the background's width by the screen factor.
			bg.transform.localScale = new Vector3(UIadaptation.ScreenScale_Base16_9 ,1,1);
		}
		ADControl.getInstance().IsCanShowRest = true;
		ADControl.getInstance().PanelRestShowCallBack += onPanelRestShow; 
	}

	void onPanelRestShow(){
		ADControl.getInstance().IsCanShowRest = false;
		ADControl.getInstance().IsShow = true;
		GameObject panelExit = Instantiate(panelExitInstantiate);
		panelExit.GetComponent<PanelExit>().initDelegate("xiuxi",delegate(string paras){
			if(paras.Equals("quit")){
				Destroy(panelExit);
				ADControl.getInstance().IsCanShowRest = true;
				ADControl.getInstance().IsShow = false;
			}
		});
	}

	void UIAdjustment(){
	}
	
	void setCurrentGO(){
		// The previous key receiver is kept in caller before this panel takes over key input.
		caller = keyMonitor.getInstance().CurrentReceiver;
		keyMonitor.getInstance().CurrentReceiver = gameObject;
	}
	
	void onKeyCode (KeyCode kc){
		if(kc == KeyCode.A || kc == KeyCode.Escape){
			onButtonBack();
		}
	}

	void init(GameObject target){
		LockScreen.getInstance().lockAll();
		setCurrentGO();
		UIAdjustment();
		// Marks the current level first, so the loop below always includes it.
		PlayerPrefs.SetInt("KNA_DONE_"+Exchange.levelNum,1);
		// Levels are 1-based while ans is 0-based, so level i uses slot ans[i-1]; levels with no
		// saved flag are skipped.
		for (int i = 1; i <= ans.Length; i++)
		{
			if(PlayerPrefs.GetInt("KNA_DONE_"+i,0) == 0)
				continue;
			if(Exchange.levelNum == i){
				Vector3 pos = target.transform.position;
				Vector3 scale = target.transform.localScale;
				target.name = "kna"+i;
				// The won piece shrinks to its slot's scale times the down object's x scale and
				// flies there in 0.5 s, then an effect plays at its spot for 0.7 s.
				target.transform.DOScale(ans[i-1].transform.localScale*down.transform.localScale.x,0.5f);
				target.transform.DOMove(ans[i-1].transform.position,0.5f).SetEase(Ease.Linear).OnComplete(delegate {
					GameObject txInstantiateP = Instantiate(txInstantiate);	
					txInstantiateP.transform.position = target.transform.position;
					Destroy(txInstantiateP,0.7f);
				});
			}else{
				// Other finished levels get a new instance under content, placed and scaled like
				// their slot and playing the animation named after the level.
				GameObject anInstantiateP = Instantiate(AnInstantiate);
				anInstantiateP.transform.parent = content.transform;
				anInstantiateP.gameObject.name = "kna" + i;  
				anInstantiateP.transform.localPosition = ans[i-1].transform.localPosition;
				anInstantiateP.transform.localScale = ans[i-1].transform.localScale;
				anInstantiateP.GetComponent<tk2dSpriteAnimator>().PlayFromFrame("kna"+i,1);
			}
		}

		// Starts 7.68 units below its place and slides up in 0.5 s; input unlocks only when the
		// slide ends.
		transform.localPosition = new Vector3(0,-7.68f,0);
		transform.DOLocalMoveY(0f,0.5f).OnComplete(delegate{
			LockScreen.getInstance().unlockAll();
		});

	}
	

	void onButtonBack(){
		ADControl.getInstance().PanelRestShowCallBack -= onPanelRestShow;
		AudioManagerScript.getInstance().playOMAButton();
		Application.LoadLevel("map");
	}
	

	void onButtonNext(){
		ADControl.getInstance().PanelRestShowCallBack -= onPanelRestShow;
		AudioManagerScript.getInstance().playOMAButton();
		Exchange.levelNum++;
		// Wraps after level 23: 23 becomes 24, which is reset to 1.
		if(Exchange.levelNum >= 24)
			Exchange.levelNum = 1;
		Application.LoadLevel("game");
	}

	void onButtonRetry(){
		ADControl.getInstance().PanelRestShowCallBack -= onPanelRestShow;
		AudioManagerScript.getInstance().playOMAButton();
		Application.LoadLevel("game");
	}


}
