using UnityEngine;

/// <summary>
/// Hands the back key to the screen that currently takes it.
/// </summary>
public class keyMonitor {
	private static keyMonitor km = new keyMonitor();
	public GameObject CurrentReceiver;

	public static keyMonitor getInstance(){
		return km;
	}

	public void receiverKeyCode(KeyCode kc){
		if(CurrentReceiver != null){
			CurrentReceiver.SendMessage("onKeyCode",kc);
		}
	}
}
