/*
 * Fills the bottom panel with part choices for the current level's animal. For each part category
 * the model has, it picks six sprite names, one or two from the current level and the rest from
 * other levels, and shows the selected category on the buttons. PanelGame calls UIAdjustment and
 * then setData through SendMessage, and a changeItem message switches category. Pressing a button
 * spawns a scaled copy and broadcasts onDragDown with it; releasing broadcasts onDragUp.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class PanelDown : MonoBehaviour {
	
	public GameObject animalPos;
	public GameObject[] buttons;
	public GameObject content;
	public GameObject itemInstantiate;
	
	private float k;
	
	private AnimalPiece animalPiece;
	
	/// <summary>
	/// Each dictionary maps a sprite name to 1 or -1, which refreshItem multiplies into the button
	/// image's x scale to mirror it.
	/// </summary>
	private Dictionary<string,int> listFace = new Dictionary<string, int>();
	private Dictionary<string,int> listHand = new Dictionary<string, int>();
	private Dictionary<string,int> listEar = new Dictionary<string, int>();
	private Dictionary<string,int> listTail = new Dictionary<string, int>();
	private Dictionary<string,int> listLeg = new Dictionary<string, int>();
	private Dictionary<string,int> listBody = new Dictionary<string, int>();
	
	private string currentItemName = "face";
	
	// Use this for initialization
	void Start () {
		init();
		Messenger.AddListener<string>("changeItem",onChangeItem);
		Messenger.AddListener("onRight",onRight);
		Messenger.AddListener("onWrong",onWrong);
	}
	
	void Update(){
	}
	
	private void UIAdjustment(GameObject model){
		model.transform.position = animalPos.transform.position;
		model.GetComponent<AnimalPiece>().showLine();
		LockScreen.getInstance().unlockAll();
	}
	
	private void init(){
	}
	
	void onRight(){
		
	}
	
	void onWrong(){
		
	}
	
	/// <summary>
	/// After a "right" or "wrong" clip, plays light1, light2 or light3 from frame 1, since
	/// Random.Range with ints excludes its upper bound.
	/// </summary>
	void onDone(tk2dSpriteAnimator a,tk2dSpriteAnimationClip c){
		if(c.name.Equals("right") || c.name.Equals("wrong")){
			a.PlayFromFrame("light"+Random.Range(1,4),1);
		}
	}
	
	/// <summary>
	/// Every category must have at least six buttons, since refreshItem writes to one button per
	/// entry and each list gets six entries.
	/// </summary>
	private void setData(AnimalPiece animalPiece){
		this.animalPiece = animalPiece;
		// The candidate names come from the sprite collection of the first button's pic sprite, so
		// every option has to exist in that collection.
		tk2dSpriteDefinition[] tsd = buttons[0].transform.Find("pic").GetComponent<tk2dSprite>().Collection.spriteDefinitions;
		List<string> allSprite = new List<string>();
		Dictionary<string,tk2dSprite> animalPieceList = animalPiece.GetAnimalPiece();
		for(int i=0;i<=tsd.Length-1;i++){
			allSprite.Add(tsd[i].name);
		}
		
		if(animalPieceList["face"]!=null){
			setItemSingle("face",allSprite,listFace);
		}
		
		if(animalPieceList["body"]!=null){
			setItemSingle("body",allSprite,listBody);
		}
		
		if(animalPieceList["tail"]!=null){
			setItemSingle("tail",allSprite,listTail);
		}
		
		if(animalPieceList["ear_left"]!=null){
			setItemDouble("ear",allSprite,listEar);
		}
		
		if(animalPieceList["hand_left"]!=null){
			setItemDouble("hand",allSprite,listHand);
		}
		
		if(animalPieceList["leg_left"]!=null){
			setItemDouble("leg",allSprite,listLeg);
		}
		refreshItem("face");
		// The dictionary is a fresh one from GetAnimalPiece, so clearing it leaves the model
		// untouched.
		animalPieceList.Clear();
		animalPieceList = null;
	}
	
	private void setItemDouble(string itemName,List<string> allSprite,Dictionary<string,int> currentSprite){
		List<int> arr = new List<int>();
		// right and another pick two different slots among 1 to 6 for the current level. On a tie,
		// another moves one lower, e.g. both 4 gives 3, and a tie at 1 picks another from 2 to 6.
		int right = Random.Range(1,7);
		int another = Random.Range(1,7);
		if(right==another){
			if(right >= 2){
				another = right-1;
			}else{
				another = Random.Range(2,7);
			}
		}
		
		// Collects the other levels among 1 to 23 that have either a single sprite or a left
		// sprite for this part.
		for(int i=1;i<=23;i++){
			if(i!=Exchange.levelNum){
				if(allSprite.Contains("kna"+i+"_"+itemName)){
					arr.Add(i);
				}else if(allSprite.Contains("kna"+i+"_"+itemName+"_left")){
					arr.Add(i);
				}else{
					
				}
			}
		}
		
		for(int i=1;i<=6;i++){
			if(i==right || i==another){
				// Without a single sprite, the level's left and right sprites fill the two slots.
				// With one, the same sprite appears twice; the flag suffixes keep the keys apart,
				// and the flag2 copy gets -1 so it shows mirrored.
				if(!allSprite.Contains("kna"+Exchange.levelNum+"_"+itemName)){
					if(i==right){
						currentSprite.Add("kna"+Exchange.levelNum+"_"+itemName+"_left",1);
					}else{
						currentSprite.Add("kna"+Exchange.levelNum+"_"+itemName+"_right",1);
					}
				}else{
					if(i==right){
						//正确
						currentSprite.Add("kna"+Exchange.levelNum+"_"+itemName+"_flag1",1);
					}else{
						//反向
						currentSprite.Add("kna"+Exchange.levelNum+"_"+itemName+"_flag2",-1);
					}
					
				}
			}else{
				// Each other slot takes a random remaining level and removes it, so no level
				// repeats. arr must hold at least four levels or arr[index] throws. Range(1,101)
				// yields 1 to 100, so each branch is an even chance.
				int index = Random.Range(0,arr.Count);
				if(allSprite.Contains("kna"+arr[index]+"_"+itemName)){
					if(Random.Range(1,101) >= 51){
						currentSprite.Add("kna"+arr[index]+"_"+itemName,1);
					}else{
						currentSprite.Add("kna"+arr[index]+"_"+itemName,-1);
					}
				}else{
					if(Random.Range(1,101) >= 51){
						currentSprite.Add("kna"+arr[index]+"_"+itemName+"_left",1);
					}else{
						currentSprite.Add("kna"+arr[index]+"_"+itemName+"_right",1);
					}
					
				}
				arr.RemoveAt(index);
			}
		}
		arr.Clear();
		arr = null;
	}
	
	/// <summary>
	/// Puts the current level's sprite in one random slot of six and fills the other five with
	/// different other levels, none mirrored. At least five other levels must have this sprite.
	/// </summary>
	private void setItemSingle(string itemName,List<string> allSprite,Dictionary<string,int> currentSprite){
		
		List<int> arr = new List<int>();
		
		int num = Random.Range(1,7);
		
		for(int i=1;i<=23;i++){
			if(i!=Exchange.levelNum){
				if(allSprite.Contains("kna"+i+"_"+itemName)){
					arr.Add(i);
				}
			}
		}
		
		for(int i=1;i<=6;i++){
			if(i!=num){
				int index = Random.Range(0,arr.Count);
				currentSprite.Add("kna"+arr[index]+"_"+itemName,1);
				arr.RemoveAt(index);
			}else{
				currentSprite.Add("kna"+Exchange.levelNum+"_"+itemName,1);
			}
		}
		
		arr.Clear();
		arr = null;
	}
	
	private void onChangeItem(string itemName){
		if(!currentItemName.Equals(itemName)){
			currentItemName = itemName;
			content.transform.DOKill();
			refreshItem(itemName);
		}
	}
	
	private void refreshItem(string itemName){
		int index = 0;
		Dictionary<string,int> dic;
		if(itemName.Equals("face")){
			dic = listFace;
		}else if(itemName.Equals("body")){
			dic = listBody;
		}else if(itemName.Equals("ear")){
			dic = listEar;
		}else if(itemName.Equals("hand")){
			dic = listHand;
		}else if(itemName.Equals("leg")){
			dic = listLeg;
		}else{
			dic = listTail;
		}
		// Entries go to buttons in the dictionary's enumeration order; buttons past the entry
		// count are not touched.
		foreach(KeyValuePair<string,int> pair in dic){
			index++;
			Transform gotr = buttons[index-1].transform.Find("pic");
			// The flag suffixes only keep keys unique, so they are stripped to get the real sprite
			// name.
			string spritename = pair.Key.Replace("_flag1",string.Empty);
			spritename = spritename.Replace("_flag2",string.Empty);
			gotr.GetComponent<tk2dSprite>().SetSprite(spritename);
			gotr.transform.localScale = new Vector3(1,1,1);
			gotr.GetComponent<tk2dSprite>().scale = Vector3.one;
			// The scale is reset to 1 before measuring, so the bounds give the sprite's natural
			// size; dividing by the panel's x scale turns that into panel units.
			Vector3 size = gotr.GetComponent<tk2dSprite>().GetComponent<Renderer>().bounds.size;
			float max;
			if(size.x >= size.y){
				max = size.x/transform.localScale.x;
			}else{
				max = size.y/transform.localScale.x;
			}
			//正反设置
			if(max > 1.1f){
				gotr.transform.localScale = new Vector3(1.1f/max*pair.Value,1.1f/max,1);
			}else{
				gotr.transform.localScale = new Vector3(1.1f/max*pair.Value,1.1f/max,1);
			}
			if(itemName.Equals("body") || itemName.Equals("face")){
				gotr.GetComponent<tk2dSprite>().scale = Vector3.one;
			}else{
				gotr.GetComponent<tk2dSprite>().scale = new Vector3(0.8f,0.8f,1f);
			}
		}
	}
	
	private void onButtonDown(tk2dUIItem item){
		Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		mousePos.z = 0;
		GameObject go = Instantiate(itemInstantiate);
		Transform spriteTransform = item.transform.Find("pic");
		string spriteName = spriteTransform.gameObject.GetComponent<tk2dSprite>().CurrentSprite.name;
		// The dragged copy uses the option's name with " 1" appended, so each option needs that
		// companion sprite.
		go.GetComponent<tk2dSprite>().SetSprite(spriteName+" 1");
		// The copy is offset left by half of two thirds of its scaled width. The same offset goes
		// to PanelGame so the drag keeps it.
		float length = go.GetComponent<tk2dSprite>().GetComponent<Renderer>().bounds.size.x*animalPiece.getScale()*2f/3f;
		mousePos += new Vector3(-length/2,0,0);
		go.transform.position = mousePos;
		Vector2 v2 = new Vector2(-length/2,0);
		// The name decides the drop slot in PanelGame. A part with no side gets "_right" when its
		// button is mirrored and "_left" otherwise, e.g. a mirrored "kna5_ear" becomes
		// "kna5_ear_right", and the copy's x scale is flipped to match.
		if(spriteName.Contains("ear") || spriteName.Contains("hand") || spriteName.Contains("leg")){
			float adjust = 1;
			if(spriteTransform.localScale.x < 0){
				adjust = -1;
				if(spriteName.Contains("left") || spriteName.Contains("right")){
					go.name = spriteName;
				}else{
					go.name = spriteName+"_right";
				}
			}else{
				if(spriteName.Contains("left") || spriteName.Contains("right")){
					go.name = spriteName;
				}else{
					go.name = spriteName+"_left";
				}
			}
			go.transform.localScale = new Vector3(animalPiece.getScale()*adjust,animalPiece.getScale(),1);
		}else{
			go.name = spriteName;
			go.transform.localScale = new Vector3(animalPiece.getScale(),animalPiece.getScale(),1);
		}
		
		Messenger.Broadcast<GameObject,Vector2>("onDragDown",go,v2);
	}
	
	private void onButtonUp(tk2dUIItem item){
		Messenger.Broadcast("onDragUp");
	}
	
	
}
