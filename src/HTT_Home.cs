/*
 * Plays an intro video once per app run, then builds the home screen; on later loads of this scene
 * it goes straight to the home screen. The static isMovie flag makes the difference: the first
 * Start loads and plays the video, and OnVideoEnd removes it and calls init. init registers this
 * object as the key receiver and subscribes four handlers to ADControl callbacks. onStart and a
 * successful onMiniGame remove those four subscriptions before control leaves the screen. Exit and
 * rest panels are made from panelExitInstantiate and report the user's choice back through a
 * string callback.
 */
using UnityEngine;
using DG.Tweening;

public class HTT_Home : MonoBehaviour {
	public GameObject panelExitInstantiate;
	public GameObject bg;
	public GameObject buttonStart;
	/// <summary>
	/// Static, so it survives scene reloads; once set, every later Start skips the video.
	/// </summary>
	public static bool isMovie = false;
	public GameObject videoControlInstantiate;
	public MediaPlayerCtrl videoControl;
	public GameObject buttonIcon;  
	public GameObject buttonParent;
	public GameObject buttonOma;
	public GameObject buttonApps;

	// Use this for initialization
	void Start () {
		if(!isMovie){
			isMovie = true;
			GameObject videoControlP = Instantiate(videoControlInstantiate);
			if(UIadaptation.IsScreenAbove16_9){
				// Stretches only the width of the video quad by the screen factor; a factor of
				// 1.25 gives 16 by 7.2.
				videoControlP.transform.localScale = new Vector3(12.8f*UIadaptation.ScreenScale_Base16_9,7.2f,1f);
			}
			videoControl = videoControlP.GetComponent<MediaPlayerCtrl>();
			// Hooked before Load, so the ready and end events of this load reach the handlers.
			videoControl.OnEnd += OnVideoEnd;
			videoControl.OnReady += OnVideoReady;
			videoControl.OnVideoFirstFrameReady += OnVideoFirstFrameReady;
			videoControl.Load("htt.mp4");
		}else{
			init();
		}
	}
	
	void onPanelRestShow(){
		// Blocks further rest prompts while this panel is open; only the "quit" reply below
		// restores the flags and destroys the panel.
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

	void onIconShow(Sprite sprite){  
		buttonIcon.SetActive(true);
		// Scales by 97 over the texture's pixel size, so every icon ends up the size a 97-pixel
		// texture would have; a 194-pixel-wide texture gets 0.5.
		float scaleX = 97f/sprite.texture.width;
		float scaleY = 97f/sprite.texture.height;
		buttonIcon.transform.Find("sprite").GetComponent<SpriteRenderer>().sprite = sprite;
		buttonIcon.transform.Find("sprite").transform.localScale = new Vector3(scaleX , scaleY  , 1f);
	}
	
	void onMiniGame(string str){
		if(str.Equals("success")){
			// On success, drops key input and unsubscribes all four ADControl handlers that init
			// added, matching onStart.
			keyMonitor.getInstance().CurrentReceiver = null;
			AudioManagerScript.getInstance().muteEffect();
			ADControl.getInstance().MiniGameCallBack -= onMiniGame;
			ADControl.getInstance().IconShowCallBack -= onIconShow;
			ADControl.getInstance().PanelRestShowCallBack -= onPanelRestShow;
			ADControl.getInstance().HomeButtonCallBack -= onHomeButton;
		}
	}
	
	/// <summary>
	/// Each button name reads obs[0]; for the string cases, "1" shows the button or enables the
	/// sound and anything else leaves it hidden or turns the sound off.
	/// </summary>
	void onHomeButton (string buttonName ,object[] obs){  
		if(buttonName.Equals("leftTop")){
			string str = obs[0] as string;
			if(str.Equals("1"))
				buttonParent.SetActive(true);
		}
		if(buttonName.Equals("rightTop")){
			string str = obs[0] as string;
			if(str.Equals("1"))
				buttonOma.SetActive(true);
		}
		if(buttonName.Equals("rightBottom")){
			string str = obs[0] as string;
			if(str.Equals("1"))
				buttonApps.SetActive(true);
		}  
		if(buttonName.Equals("leftBottom") && obs != null){
			Sprite sprite = obs[0] as Sprite; 
			buttonIcon.SetActive(true);
			// Same fit as onIconShow, but to 99 instead of 97.
			float scaleX = 99f/sprite.texture.width;
			float scaleY = 99f/sprite.texture.height;
			buttonIcon.transform.Find("sprite").GetComponent<SpriteRenderer>().sprite = sprite;
			buttonIcon.transform.Find("sprite").transform.localScale = new Vector3(scaleX , scaleY  , 1f);
		}
		if(buttonName.Equals("effect")){
			string str = obs[0] as string;
			if(str.Equals("1")){
				Exchange.isEffect = true;
			}else{
				Exchange.isEffect = false;
				// Turning effects off also mutes any effect that is already playing.
				AudioManagerScript.getInstance().muteEffect();
			}
		}
		if(buttonName.Equals("bg")){
			string str = obs[0] as string;
			if(str.Equals("1")){
				Exchange.isBGSound = true;
				AudioManagerScript.getInstance().setBGmusic(true,"home");
			}else{
				Exchange.isBGSound = false;
				AudioManagerScript.getInstance().setBGmusic(false,"home");
			}
		}
	}

	void OnVideoFirstFrameReady ()
	{
		if(UIadaptation.IsScreenAbove16_9){
			// Reapplies the stretch made at instantiation once the first frame arrives.
			videoControl.transform.localScale = new Vector3(12.8f*UIadaptation.ScreenScale_Base16_9,7.2f,1f);
		}
	} 

	
	void OnVideoReady ()
	{    
		//Play Audio  
		videoControl.SetVolume(0.4f);

		// Resets the sorting layer and order so the video draws in the default layer at order 0.
		videoControl.GetComponent<MeshRenderer>().sortingLayerName = "Default";
		videoControl.GetComponent<MeshRenderer>().sortingOrder = 0;
		videoControl.Play();
	} 
	
	void OnVideoEnd ()
	{
		// Unloads before destroying the object, then builds the home screen in the video's place.
		videoControl.UnLoad();
		Destroy(videoControl.gameObject);
		init();
	}  
	
	// Update is called once per frame
	void Update () {
		
	}

	void onKeyCode (KeyCode kc) {
		if(kc == KeyCode.Escape){
			onQuit();
		}
	}
	
	/// <summary>
	/// Must run once per scene load; it adds handlers with +=, which the leaving paths remove.
	/// </summary>
	void init(){
		ADControl.getInstance().ShowTableScreenEnum(TableScreenEnum.HOME.ToString());
		AudioManagerScript.getInstance().setListener(true);
		keyMonitor.getInstance().CurrentReceiver = gameObject;
		// Endless yoyo between the current scale and 1.1, one second each way, until onStart kills
		// it.
		buttonStart.transform.DOScale(new Vector3(1.1f,1.1f,1),  1).SetLoops(-1, LoopType.Yoyo);
		if(UIadaptation.IsScreenAbove16_9){
			bg.transform.localScale = new Vector3(UIadaptation.ScreenScale_Base16_9 ,1,1);
		}
		AudioManagerScript.getInstance().setBGmusic(Exchange.isBGSound,"home");
		AudioManagerScript.getInstance().playEffect(1);  
		ADControl.getInstance().IsCanShowRest = true;
		ADControl.getInstance().PanelRestShowCallBack += onPanelRestShow;

		// All four ad buttons start hidden; onHomeButton turns them on when ADControl reports "1"
		// or an icon.
		buttonIcon.SetActive(false);
		buttonParent.SetActive(false);
		buttonOma.SetActive(false);
		buttonApps.SetActive(false);
		ADControl.getInstance().MiniGameCallBack += onMiniGame;
		ADControl.getInstance().IconShowCallBack += onIconShow;
		ADControl.getInstance().HomeButtonCallBack += onHomeButton;
	}
	
	void onStart(){
		ADControl.getInstance().MiniGameCallBack -= onMiniGame;
		ADControl.getInstance().IconShowCallBack -= onIconShow;
		ADControl.getInstance().PanelRestShowCallBack -= onPanelRestShow;
		ADControl.getInstance().HomeButtonCallBack -= onHomeButton;
		AudioManagerScript.getInstance().playOMAButton();
		// Stops the endless pulse first, so the short pulse below starts from whatever scale the
		// loop reached.
		buttonStart.transform.DOKill();
		float scaleX = buttonStart.transform.localScale.x;
		// Two yoyo loops grow the button by 10% and return it in 0.2 s in total, then load the
		// map.
		buttonStart.transform.DOScale(new Vector3(scaleX * 1.1f, scaleX * 1.1f, 1), 0.1f).SetLoops(2, LoopType.Yoyo).OnComplete(delegate {
			Application.LoadLevel("map"); 
		});
		// Disabling the collider stops a second tap from starting another pulse and load.
		buttonStart.GetComponent<BoxCollider>().enabled = false;
	}
	
	void onQuit(){
		AudioManagerScript.getInstance().playOMAButton();
		ADControl.getInstance().IsCanShowRest = false;
		ADControl.getInstance().IsShow = true;
		GameObject panelExit = Instantiate(panelExitInstantiate);
		panelExit.GetComponent<PanelExit>().initDelegate("tuichu",delegate(string paras){
			// Cleared on either reply; only "close" re-allows rest prompts, and "quit" ends the
			// app.
			ADControl.getInstance().IsShow = false;

			if(paras.Equals("close")){
				ADControl.getInstance().IsCanShowRest = true;
			}
			else if(paras.Equals("quit")){
				Application.Quit();
			}
		});
	}
	
	void showGameCenter(){
		AudioManagerScript.getInstance().playOMAButton();
		ADControl.getInstance().ShowGameCenter();
	}
	
	void showGameRecommend(){
		AudioManagerScript.getInstance().playOMAButton();
		ADControl.getInstance().ShowGameRecommend();
	}
	
	void showIconAD(){
		AudioManagerScript.getInstance().playOMAButton();
		ADControl.getInstance().ShowIconAD();
	}
	
	void showParentsCenter(){
		AudioManagerScript.getInstance().playOMAButton();
		ADControl.getInstance().ShowParentsCenter();
	}

}
