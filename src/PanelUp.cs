/*
 * Drives the part-picker panel for the current level. On start it sets the right board's model
 * sprite from Exchange.levelNum and scales it for that level. setData fills the left board's
 * numbered slots, in a fixed order, with the parts the AnimalPiece reports, renames each slot
 * after its part and highlights "face". onShow slides the left board between two x positions while
 * spinning its wheels. onButton, subscribed on each filled slot, moves the highlight to the
 * pressed slot, broadcasts its name as "changeItem" and plays a per-part sound.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using System.Collections.Generic;
public class PanelUp : MonoBehaviour {
	public GameObject banLeft;
	public GameObject banRight;
	/// <summary>
	/// Flips before each slide; true means the last slide went to the -2.63 position.
	/// </summary>
	private bool isShow;
	private AnimalPiece animalPiece;
	private GameObject currentButton;
	// Use this for initialization
	void Start () {
		init ();
	}
	private void init(){
		banRight.transform.Find("model").GetComponent<tk2dSprite>().SetSprite("kna"+Exchange.levelNum);
		// This check is separate from the chain below, so only these levels get 0.9; levels
		// matched by neither keep the sprite's existing scale.
		if(Exchange.levelNum == 1||Exchange.levelNum == 4||Exchange.levelNum == 9||Exchange.levelNum == 10||Exchange.levelNum == 23){
			banRight.transform.Find("model").GetComponent<tk2dSprite>().scale = new Vector3(0.9f,0.9f,1);
		}
		if(Exchange.levelNum == 2||Exchange.levelNum == 3||Exchange.levelNum == 5||Exchange.levelNum == 6||Exchange.levelNum == 7||Exchange.levelNum == 8
		||Exchange.levelNum == 11||Exchange.levelNum == 12||Exchange.levelNum == 16||Exchange.levelNum == 17
		||Exchange.levelNum == 19||Exchange.levelNum == 20||Exchange.levelNum == 21){
			banRight.transform.Find("model").GetComponent<tk2dSprite>().scale = new Vector3(0.8f,0.8f,1);
		}else if(Exchange.levelNum == 13||Exchange.levelNum == 15||Exchange.levelNum == 18){
			banRight.transform.Find("model").GetComponent<tk2dSprite>().scale = new Vector3(0.75f,0.75f,1);
		}else if(Exchange.levelNum == 14){
			banRight.transform.Find("model").GetComponent<tk2dSprite>().scale = new Vector3(0.7f,0.7f,1);
		}else if(Exchange.levelNum == 22){
			banRight.transform.Find("model").GetComponent<tk2dSprite>().scale = new Vector3(0.6f,0.6f,1);
		}
	}
	private void onShow(){
		AudioManagerScript.getInstance().playMenu();
		// Spin direction matches the slide: negative rotation going out to -5.76, positive going
		// in to -2.63, both scaled by UIadaptation's x factor.
		if (isShow == true) {
			banLeft.transform.Find("wheel1").DOKill(false);
			banLeft.transform.Find("wheel2").DOKill(false);
			isShow = false;
			banLeft.transform.Find("wheel1").DOLocalRotate(new Vector3(0,0,-360),0.8f,RotateMode.LocalAxisAdd).SetLoops(-1);
			banLeft.transform.Find("wheel2").DOLocalRotate(new Vector3(0,0,-360),0.8f,RotateMode.LocalAxisAdd).SetLoops(-1);
			// The infinite wheel loops only stop when the move completes; a slide still under way
			// is killed first so that its completion cannot stop the new spin.
			banLeft.transform.DOKill(false);
			// SetSpeedBased makes 7 a speed in units per second, not a duration: at factor 1 the
			// 3.13-unit trip takes about 0.45 s.
			banLeft.transform.DOLocalMoveX(-5.76f*UIadaptation.getXY().x,7).SetSpeedBased(true).OnComplete(()=>{
			banLeft.transform.Find("wheel1").DOKill(false);
			banLeft.transform.Find("wheel2").DOKill(false);
			});
		}else{
			banLeft.transform.Find("wheel1").DOKill(false);
			banLeft.transform.Find("wheel2").DOKill(false);
			isShow = true;
			banLeft.transform.Find("wheel1").DOLocalRotate(new Vector3(0,0,360),0.8f,RotateMode.LocalAxisAdd).SetLoops(-1);
			banLeft.transform.Find("wheel2").DOLocalRotate(new Vector3(0,0,360),0.8f,RotateMode.LocalAxisAdd).SetLoops(-1);
			banLeft.transform.DOKill(false);
			banLeft.transform.DOLocalMoveX(-2.63f*UIadaptation.getXY().x,7).SetSpeedBased(true).OnComplete(()=>{
			banLeft.transform.Find("wheel1").DOKill(false);
			banLeft.transform.Find("wheel2").DOKill(false);
			});
		}
	}
	private void setData(AnimalPiece animalPiece){
		this.animalPiece = animalPiece;
		Dictionary<string,tk2dSprite> map = animalPiece.GetAnimalPiece(); 
		int itemCount = 0;
		// Each key must be present, since the Dictionary indexer throws on a missing one; a null
		// sprite just leaves that part out, and the next found part takes the next slot.
		if(map["face"] != null){
			itemCount++;
			setBanLeftData(banLeft.transform.Find("item"+itemCount),"face",itemCount);
		}
		if(map["body"] != null){
			itemCount++;
			setBanLeftData(banLeft.transform.Find("item"+itemCount),"body",itemCount);
		}
		if(map["ear_left"] != null){
			itemCount++;
			setBanLeftData(banLeft.transform.Find("item"+itemCount),"ear",itemCount);
		}
		if(map["hand_left"] != null){
			itemCount++;
			setBanLeftData(banLeft.transform.Find("item"+itemCount),"hand",itemCount);
		}
		if(map["leg_left"] != null){
			itemCount++;
			setBanLeftData(banLeft.transform.Find("item"+itemCount),"leg",itemCount);
		}
		if(map["tail"] != null){
			itemCount++;
			setBanLeftData(banLeft.transform.Find("item"+itemCount),"tail",itemCount);
		}
		// Slots past the last filled one are hidden; with 4 parts, item5 and item6 are
		// deactivated.
		if(itemCount<=5){
			for(int i =itemCount+1;i<=6;i++){
				banLeft.transform.Find("item"+i).gameObject.SetActive(false);
			}
		}
		// Found by "face" because setBanLeftData renamed that slot, so this needs a face part.
		currentButton = banLeft.transform.Find("face").gameObject;
		currentButton.GetComponent<tk2dSprite>().color = new Color(0.368627459f, 0.768627465f, 0.803921580f);
		currentButton.transform.DOLocalMoveX(-2.2f,0.2f);
		map.Clear ();
		map = null;
	}
	private void setBanLeftData(Transform t,string itemName,int itemCount){
		t.transform.Find("pic").GetComponent<tk2dSprite>().SetSprite("htt_sample_"+itemName);
		// Slot n sits at y = -0.92 - (n-1)*0.85; the third slot lands at -2.62. The resting x of
		// -1.97 is what onButton returns a deselected slot to.
		t.transform.localPosition = new Vector3(-1.97f,-0.92f-(itemCount-1)*0.85f,0);
		// Each call adds one more subscription, so filling the same slot twice makes every press
		// call onButton twice.
		t.GetComponent<tk2dButton>().ButtonPressedEvent+=onButton;
		// The new name is what the "face" lookup, the "changeItem" broadcast and the sound choice
		// in onButton read.
		t.name=itemName;
	}
	void onButton (tk2dButton item){ 
		if(currentButton != null){
			// The previous selection gets the unselected color back and slides back from -2.2 to
			// its resting x.
			currentButton.GetComponent<tk2dSprite>().color = new Color( 0.898039222f, 0.372549027f,  0.294117659f);
			currentButton.transform.DOLocalMoveX(-1.97f,0.2f);
		}
		currentButton = item.gameObject;
		item.GetComponent<tk2dSprite>().color = new Color(0.368627459f, 0.768627465f, 0.803921580f);
		item.transform.DOLocalMoveX(-2.2f,0.2f);
		Messenger.Broadcast<string>("changeItem",item.gameObject.name);
		AudioManagerScript.getInstance().playMenu();
		// Part names map to 1..6 in slot order and the effect index is 5+type, so "leg" plays
		// effect 10; an unmatched name keeps 1.
		int type = 1;
		if(item.gameObject.name.Equals("face")){
			type = 1;
		}else if(item.gameObject.name.Equals("body")){
			type = 2;
		}else if(item.gameObject.name.Equals("ear")){
			type = 3;
		}else if(item.gameObject.name.Equals("hand")){
			type = 4;
		}else if(item.gameObject.name.Equals("leg")){
			type = 5;
		}else if(item.gameObject.name.Equals("tail")){
			type = 6;
		}
		AudioManagerScript.getInstance().playEffect(5+type);
	}
}
