/*
 * Title screen that swings two parts while idle and plays a short sequence before loading the map.
 * Start unlocks input, scales to the screen, takes key input, starts the swing and restores the
 * sound settings from PlayerPrefs. onStart locks input, winds both parts back to zero rotation,
 * then hides the face, plays the "daodi" animation, tips the dot and loads the map with input
 * unlocked again.
 */
using UnityEngine;
using DG.Tweening;

public class PanelHome : MonoBehaviour {
	public GameObject panelExitInstantiate;
	public GameObject ban;
	public GameObject dot;
	public GameObject mouse;
	public GameObject face;
	public tk2dSpriteAnimator animal;
	public tk2dSpriteAnimator button;
	
	// Use this for initialization
	void Start () {
		LockScreen.getInstance().unlockAll();
		UIAdjustment();
		setCurrentGO();
		init();
		initSound();
		AudioManagerScript.getInstance().playEffect(1);
		AudioManagerScript.getInstance().playLvdai(false);
		ADControl.getInstance().IsCanShowRest = true;
	}
	
	void UIAdjustment(){
		// Scales uniformly only when getXY's x is at least its y; otherwise the transform is left
		// as it is.
		if(UIadaptation.getXY().x >= UIadaptation.getXY().y){
			transform.localScale = new Vector3(UIadaptation.getOnly(), UIadaptation.getOnly(), 1);
		}else{

		}
	}
	
	
	void setCurrentGO(){
		keyMonitor.getInstance().CurrentReceiver = gameObject;
	}

	void onKeyCode(KeyCode kc){
		if(kc == KeyCode.A || kc == KeyCode.Escape){
			onQuit();
		}
	}
	
	void onStart(){   
		// Input stays locked for the whole sequence, until the unlock just before the map loads.
		LockScreen.getInstance().lockAll();
		ban.transform.DOKill();
		dot.transform.DOKill();  

		// SetSpeedBased makes 30 a rate in degrees per second, so a part 60 degrees off needs 2
		// seconds.
		dot.transform.DOLocalRotate(new Vector3(0f, 0f, 0f), 30).SetSpeedBased();
		ban.transform.DOLocalRotate(new Vector3(0f, 0f, 0f), 30).SetSpeedBased().OnComplete(delegate { 
			AudioManagerScript.getInstance().playHome();
			face.SetActive(false);
			mouse.SetActive(true);
			button.Stop();
			ban.GetComponent<MeshRenderer>().enabled = false;
			animal.GetComponent<Renderer>().sortingOrder = 0;
			animal.Stop();
			animal.PlayFromFrame("daodi",1);
			dot.transform.DOLocalRotate(new Vector3(0f, 0f, -50f), 0.25f).OnComplete(delegate { 
				LockScreen.getInstance().unlockAll();
				Application.LoadLevel("map");
			});
		});
   
		
	}

	void init(){   
		// LocalAxisAdd swings relative to the current angle, adding 30 degrees and returning over
		// 2 seconds each way, forever.
		ban.transform.DOLocalRotate(new Vector3(0f, 0f, 30f), 2, RotateMode.LocalAxisAdd).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutCubic);
		dot.transform.DOLocalRotate(new Vector3(0f, 0f, -20f), 2, RotateMode.LocalAxisAdd).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutCubic);
	}
	  
	void initSound(){    
		// The values are stored as strings and parsed back to bool; missing keys default to
		// "true", so sound starts on.
		Exchange.isBGSound = bool.Parse(PlayerPrefs.GetString("bgSound","true"));
		Exchange.isEffect = bool.Parse(PlayerPrefs.GetString("effectSound","true")); 
		AudioManagerScript.getInstance().setBGmusic(Exchange.isBGSound,"home");   
	}
	
	void onQuit(){
		AudioManagerScript.getInstance().playButton("nor");
		ADControl.getInstance().IsCanShowRest = false;
		ADControl.getInstance().IsShow = true;
		GameObject panelExit = Instantiate(panelExitInstantiate);
		panelExit.GetComponent<PanelExit>().initDelegate("tuichu",delegate(string paras){
			ADControl.getInstance().IsShow = false;
			
			if(paras.Equals("close")){
				ADControl.getInstance().IsCanShowRest = true;
			}
			else if(paras.Equals("quit")){
				Application.Quit();
			}
		});
	}

}
