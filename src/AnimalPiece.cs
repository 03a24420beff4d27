/*
 * Holds the sprites for one animal's body parts, a line sprite and an object named an, and hides
 * every part's renderer at start. The panels read the parts by key. showLine fades the line in to
 * red while a tween runs. onDone hides the line, detaches an from the model, shows it and plays
 * its animator.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class AnimalPiece : MonoBehaviour {
	
	public tk2dSprite face;
	public tk2dSprite body;
	public tk2dSprite hand_left;
	public tk2dSprite hand_right;
	public tk2dSprite ear_left;
	public tk2dSprite ear_right;
	public tk2dSprite leg_left;
	public tk2dSprite leg_right;
	public tk2dSprite tail;
	public tk2dSprite line;
	public GameObject an;
	
	private float scale = 1;
	
	// Use this for initialization
	void Start () {
		// The x scale is copied to y so the model scales evenly; getScale later returns this value
		// to size the dragged pieces.
		scale = transform.localScale.x;
		transform.localScale = new Vector3(scale,scale,1);
		if(face!=null){
			face.GetComponent<Renderer>().enabled = false;
		}
		if(body!=null){
			body.GetComponent<Renderer>().enabled = false;
		}
		if(hand_left!=null){
			hand_left.GetComponent<Renderer>().enabled = false;
		}
		if(hand_right!=null){
			hand_right.GetComponent<Renderer>().enabled = false;
		}
		if(ear_left!=null){
			ear_left.GetComponent<Renderer>().enabled = false;
		}
		if(ear_right!=null){
			ear_right.GetComponent<Renderer>().enabled = false;
		}
		if(leg_left!=null){
			leg_left.GetComponent<Renderer>().enabled = false;
		}
		if(leg_right!=null){
			leg_right.GetComponent<Renderer>().enabled = false;
		}
		if(tail!=null){
			tail.GetComponent<Renderer>().enabled = false;
		}
		// Unlike the parts, an is not null-checked, so every model must assign it.
		an.GetComponent<tk2dSprite>().SortingOrder = 41;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Builds a new dictionary on each call with the same nine keys. A value is null where the
	/// model lacks that part, and callers test those nulls to decide which slots exist.
	/// </summary>
	public Dictionary<string,tk2dSprite> GetAnimalPiece(){
		Dictionary<string,tk2dSprite> dic = new Dictionary<string, tk2dSprite>();
		
		dic.Add("face",face);
		dic.Add("body",body);
		dic.Add("hand_left",hand_left);
		dic.Add("hand_right", hand_right);
		dic.Add("ear_left", ear_left);
		dic.Add("ear_right", ear_right);
		dic.Add("leg_left", leg_left);
		dic.Add("leg_right", leg_right);
		dic.Add("tail", tail);
		return dic;
	}
	
	public float getScale(){
		return scale;
	}
	
	public void showLine(){
		Color start = new Color(Color.red.r,Color.red.g,Color.red.b,0);
		line.GetComponent<tk2dSprite>().SortingOrder = 20;
		// Elapsed time is summed by hand so the fade lasts 0.5 s, matching the tween. Color.Lerp
		// clamps its t, so the line stays fully red after that.
		float deltaAdjustedCurrentTime = 0.0f;
		line.gameObject.SetActive(true);
		line.GetComponent<tk2dSprite>().color = start;
		line.transform.DOScaleZ(1,0.5f).OnUpdate(()=>{
			deltaAdjustedCurrentTime += Time.deltaTime;
			line.GetComponent<tk2dSprite>().color = Color.Lerp(start,Color.red,deltaAdjustedCurrentTime / 0.5f);
		});
	}
	
	public void onDone(){
		line.gameObject.SetActive(false);
		an.transform.parent = null;
		an.SetActive(true);
		an.GetComponent<tk2dSpriteAnimator>().Play();
	}
	
	public GameObject getAn(){
		return an;
	}
}
