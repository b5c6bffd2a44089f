using UnityEngine;
using System.Collections.Generic;

public class SmellyDog : MonoBehaviour {

	private ElvoniaTools elvoniaTools;
	private static Dictionary<string, int> bq;
	
	public float scrollSpeed = 4.0f;
	
	void Start () {
		elvoniaTools = FindObjectOfType(typeof(ElvoniaTools)) as ElvoniaTools;
		Invoke ("ShowTitle", 3.0f);
	}
	
	void Update () {
	}

	//BUTTONS

	void ButtonClicked(string thisButton) {

		switch (thisButton) {
			
			//Menu Buttons
			case "Splash":
				gameObject.BroadcastMessage("ShowMenuFade", thisButton, SendMessageOptions.DontRequireReceiver);
				Invoke ("ShowTitle", 3.0f);
				break;
				
			case "Title":
				ShowTitle();
				break;
				
			case "Start":
				gameObject.BroadcastMessage("ShowMenuFade", "Start", SendMessageOptions.DontRequireReceiver);
				break;

			case "Restart":
				gameObject.BroadcastMessage("ShowMenuFade", "Start", SendMessageOptions.DontRequireReceiver);
				// The reset waits 1 second, presumably for the menu fade, before the pool is
				// cleared.
				Invoke("ResetGame", 1.0f);
				break;
				
			case "Tap":
				StartGame();
				break;

		}
	}
	
	void ShowTitle() {
		CancelInvoke("ShowTitle");
		gameObject.BroadcastMessage("ShowMenuFade", "Title", SendMessageOptions.DontRequireReceiver);
	}
	
	void MoreGames() {
		elvoniaTools.MoreGames();
	}
	
	void ResetGame() {
		CancelInvoke("ResetGame");
		elvoniaTools.state = "title";
		gameObject.BroadcastMessage("ElvoniaReset", SendMessageOptions.DontRequireReceiver);
	}
	
	void StartGame() {
		
		// Guards against double starts; the state string is the only gate.
		if (elvoniaTools.state == "playing") return;
		// A reset that Restart left waiting runs now, before the run rather than during it.
		if (IsInvoking("ResetGame")) ResetGame();
		
		// The shared start also sets the score back to 0 for the new run.
		elvoniaTools.StartGame();
		gameObject.BroadcastMessage("ShowMenu", "Game", SendMessageOptions.DontRequireReceiver);
		gameObject.BroadcastMessage("SetScrollSpeed", scrollSpeed, SendMessageOptions.DontRequireReceiver);
	}
	
	void GameOver() {
		// ElvoniaTools.GameOver() sets the state to "gameOver" before it sends this, once per run,
		// so the menu shows once.
		if (elvoniaTools.state != "gameOver") return;
		gameObject.BroadcastMessage("ShowMenu", "GameOver", SendMessageOptions.DontRequireReceiver);
	}
}
