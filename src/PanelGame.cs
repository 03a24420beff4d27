/*
 * Runs one level: spawns the level's animal model, hands it to the bottom and top panels, and
 * tracks which piece fills each body-part slot. A piece spawned by PanelDown follows the pointer
 * in Update until release. It then snaps into its slot or is destroyed. Once every slot holds a
 * current-level piece, it opens the result panel. It also handles the back key and the rest
 * dialog.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class PanelGame : MonoBehaviour {

	public GameObject panelExitInstantiate;
	public GameObject bg;
	
	private GameObject caller;
	public GameObject animalPos;
	public GameObject[] animalPiece;
	public GameObject down;
	
	public AnimalPiece animalPieceControl;
	
	/// <summary>
	/// Keys are the slots this model has; each value is the piece placed there, or null until one
	/// is.
	/// </summary>
	private Dictionary<string, GameObject> currentDone = new Dictionary<string, GameObject>();
	
	private GameObject panelResult;
	
	public GameObject panelDown,panelUp;
	public GameObject panelResultInstantiate;
	
	private float k;
	
	private Vector2 pos;
	private bool isDrag;
	private GameObject target;
	
	private Dictionary<string,tk2dSprite> list;
	
	private bool isDone;
	
	private Vector2 itemV2;

	// Use this for initialization
	void Start () {
		ADControl.getInstance().ShowTableScreenEnum(TableScreenEnum.GAME.ToString());
		// Makes this object the receiver of key events, which arrive in onKeyCode.
		setCurrentGO();
		init();
		Messenger.AddListener<GameObject,Vector2>("onDragDown",onDragDown);
		Messenger.AddListener("onDragUp",onDragUp);
		AudioManagerScript.getInstance().setBGmusic(true,"game");
		AudioManagerScript.getInstance().playEffect(3);
		AudioManagerScript.getInstance().playHaha();
		ADControl.getInstance().IsCanShowRest = true;
		// The handler is removed when the player quits from the back dialog and when the level is
		// completed.
		ADControl.getInstance().PanelRestShowCallBack += onPanelRestShow;
		
		// 关卡UI的缩放
		if (UIadaptation.IsScreenAbove16_9) {
			bg.transform.localScale = new Vector3(UIadaptation.ScreenScale_Base16_9, 1, 1);
		}
		
	}
	
	void onPanelRestShow(){
		ADControl.getInstance().IsCanShowRest = false;
		ADControl.getInstance().IsShow = true;
		GameObject panelExit = Instantiate(panelExitInstantiate);
		// In this rest dialog, only "quit" closes it and allows the rest screen again.
		panelExit.GetComponent<PanelExit>().initDelegate("xiuxi",delegate(string paras){
			if (paras.Equals("quit")) {
				Destroy(panelExit);
				ADControl.getInstance().IsCanShowRest = true;
				ADControl.getInstance().IsShow = false;
			}
		});
	}
	
	
	// Update is called once per frame
	void Update () {
		if(isDrag){
			updateDrag();
		}
	}
	
	private void updateDrag(){
		pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		// Adding itemV2 keeps the offset PanelDown chose when it spawned the piece.
		target.transform.position = pos+itemV2;
	}
	
	private void setCurrentGO(){
		keyMonitor.getInstance().CurrentReceiver = this.gameObject;
	}
	
	void onKeyCode(KeyCode kc){
		if (kc == KeyCode.A || kc == KeyCode.Escape) {
			this.onButtonBack();
		}
	}
	
	private void onButtonBack(){
		AudioManagerScript.getInstance().playOMAButton();
		// Before completion, Back asks for confirmation: "close" allows the rest screen again, and
		// "quit" unsubscribes, stops the sounds and loads the map scene. After completion, Back is
		// passed to the result panel.
		if(!isDone){
			ADControl.getInstance().IsCanShowRest = false;
			ADControl.getInstance().IsShow = true;
			GameObject panelExit = Instantiate(panelExitInstantiate);
			panelExit.GetComponent<PanelExit>().initDelegate("fanhui",delegate (string paras) {
				ADControl.getInstance().IsShow = false;
				if (paras.Equals("close")) {
					ADControl.getInstance().IsCanShowRest = true;
				}else if (paras.Equals("quit")) {
					ADControl.getInstance().PanelRestShowCallBack -= onPanelRestShow;
					
					AudioManagerScript.getInstance().stopHaha();
					AudioManagerScript.getInstance().muteEffect();
					Application.LoadLevel("map");
				}
			});
		}else{
			AudioManagerScript.getInstance().muteEffect();
			AudioManagerScript.getInstance().stopHaha();
			panelResult.SendMessage("onButtonBack");
		}
	}
	
	/// <summary>
	/// Ears, hands and legs add both sides, judged by the left part alone.
	/// </summary>
	private void setData(){
		list = animalPieceControl.GetAnimalPiece();
		if(list["face"]!=null){
			currentDone.Add("face",null);
		}
		
		if(list["body"]!=null){
			currentDone.Add("body",null);
		}
		
		if(list["ear_left"]!=null){
			currentDone.Add("ear_left",null);
			currentDone.Add("ear_right",null);
		}
		
		if(list["hand_left"]!=null){
			currentDone.Add("hand_left",null);
			currentDone.Add("hand_right",null);
		}
		
		if(list["leg_left"]!=null){
			currentDone.Add("leg_left",null);
			currentDone.Add("leg_right",null);
		}
		
		if(list["tail"]!=null){
			currentDone.Add("tail",null);
		}
	}
    
	private void init(){
		// levelNum counts from 1, so it is shifted to index the prefab array.
		GameObject go = Instantiate(animalPiece[Exchange.levelNum-1]);
		animalPieceControl = go.GetComponent<AnimalPiece>();
		// The model is placed first, the slots are built next, and only then are both panels
		// filled with options for it.
		panelDown.SendMessage("UIAdjustment",go);
		setData();
		panelDown.SendMessage("setData",animalPieceControl);
		panelUp.SendMessage("setData",animalPieceControl);
	}
	
	void onDragDown(GameObject target,Vector2 v2){
		itemV2 = v2;
		this.target = target;
		pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		isDrag = true;
		AudioManagerScript.getInstance().playHold();
	}
    
	void onDragUp(){
		if(target!=null){
			// The slot comes from the piece's name: "kna7_face" gives "face" and "kna7_ear_left"
			// gives "ear_left".
			string[] names = target.name.Split(new char[]{'_'});
			string destName;
			if(names.Length==2){
				destName = names[1];
			}else{
				destName = names[1]+"_"+names[2];
			}
		
			GameObject destGo = list[destName].gameObject;
			float distance = Vector2.Distance(target.transform.position,destGo.transform.position);
			// Within 0.8 units the piece glides to the slot at 10 units per second, since
			// SetSpeedBased turns the duration into a speed; farther away, it is destroyed.
			if(distance <= 0.8f){
				// Another piece may be taken before the move ends, so the callback keeps this one.
				GameObject target = this.target;
				target.transform.DOMove(destGo.transform.position,10).SetSpeedBased(true).OnComplete(()=>{
					AudioManagerScript.getInstance().playPut();
					// The piece takes the slot's sorting order and replaces any earlier piece
					// there, which is destroyed.
					target.GetComponent<tk2dSprite>().SortingOrder = destGo.GetComponent<tk2dSprite>().SortingOrder;
					if(currentDone[destName]!=null){
						GameObject.Destroy(currentDone[destName]);
					}
					currentDone[destName] = target;
					// Dropping the first three characters of "kna7" leaves "7", which is compared
					// with the level number. A right or a wrong piece both lead to a completion
					// check.
					if(names[0].Substring(3,names[0].Length-3).Equals(Exchange.levelNum+""))
					{
						AudioManagerScript.getInstance().playRight();
						Messenger.Broadcast("onRight");

						onCheckDone();
					}else{
						Messenger.Broadcast("onWrong");
						onCheckDone();
					}
				});
			}else{
				GameObject.Destroy(target);
			}
		}
		isDrag = false;
	}
	
	private void onCheckDone(){
		bool flag = true;
		foreach(KeyValuePair<string,GameObject> pair in currentDone){
			// Every slot must hold a piece whose name starts with the level prefix; the trailing
			// underscore stops level 1 from accepting "kna12_face".
			if(pair.Value == null || !pair.Value.name.StartsWith("kna"+Exchange.levelNum+"_")){
				flag = false;
				break;
			}
		}
		if(flag){
			isDone = true;
			transform.Find("bg2").gameObject.SetActive(false);
			AudioManagerScript.getInstance().muteEffect();
			AudioManagerScript.getInstance().stopHaha();
			AudioManagerScript.getInstance().playSuccess();
			// The placed pieces are hidden while onDone shows and animates the model's an object;
			// then input is locked and both panels are hidden.
			foreach(KeyValuePair<string,GameObject> pair in currentDone){
				pair.Value.SetActive(false);
			}
			animalPieceControl.onDone();
			LockScreen.getInstance().lockAll();
			panelUp.SetActive(false);
			panelDown.SetActive(false);
			panelResult = Instantiate(panelResultInstantiate);
			panelResult.SendMessage("init",animalPieceControl.getAn());
			ADControl.getInstance().PanelRestShowCallBack -= onPanelRestShow;
			currentDone.Clear();
			currentDone = null;
			list.Clear();
			list = null;
		}
	}
}
