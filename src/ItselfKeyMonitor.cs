using UnityEngine;

/// <summary>
/// Persists across scenes and forwards Escape or A as Escape, only while the screen is unlocked.
/// </summary>
public class ItselfKeyMonitor : MonoBehaviour {
	// Use this for initialization
	void Start () {
		DontDestroyOnLoad(this);
	}
	
	// Update is called once per frame
	void Update () {
		if(!LockScreen.getInstance().isLocking()){
			if(Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.A)){
				keyMonitor.getInstance().receiverKeyCode(KeyCode.Escape);
			}
		}
	}

}
