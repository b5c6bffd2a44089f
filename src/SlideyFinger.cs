/*
 * Turns button names from the UI into menu changes, game flow and outside links. It broadcasts
 * ShowMenu and SetScrollSpeed to this object's children and calls into the shared ElvoniaTools
 * instance. Accepted clicks close a 0.5-second gate held in buttonReady and lastButton, which
 * ButtonReady reopens. Restart either runs a quick reset-then-start coroutine or shows the Start
 * menu and resets shortly after, depending on autoRestart. GameOver stops scrolling at once and
 * shows the game-over menu two seconds later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SlideyFinger : MonoBehaviour {

	private static Dictionary<string, int> bp;
	
	public float scrollSpeed = 4.0f;
	
	private bool buttonReady = true;
	private string lastButton = (string.Empty);

	private ElvoniaTools elvoniaTools;
	
	void Start () {
		elvoniaTools = FindObjectOfType(typeof(ElvoniaTools)) as ElvoniaTools;
		// Without an ElvoniaTools in the scene, the level named as the current level plus "Splash"
		// is loaded, and the rest of Start is skipped.
		if (elvoniaTools == null) {
			Application.LoadLevel(Application.loadedLevelName + "Splash");
			return;
		};

		// The title menu appears after 4 seconds unless ShowTitle runs first, since ShowTitle
		// cancels any pending call to itself.
		Invoke ("ShowTitle", 4.0f);
		gameObject.BroadcastMessage("SetScrollSpeed", scrollSpeed, SendMessageOptions.DontRequireReceiver);
		
		elvoniaTools.OrientationInit(true, false);
	}

	//BUTTONS

	void ButtonClicked(string thisButton) {
		if (!buttonReady) {
			return;
		}

		// The same button name is ignored until ButtonReady or GameOver clears lastButton.
		if (lastButton == thisButton) return;
		lastButton = thisButton;

		// Cancelling before invoking keeps a single pending ButtonReady, so the 0.5-second gate
		// always counts from the latest accepted click.
		buttonReady = false;
		CancelInvoke("ButtonReady");
		Invoke ("ButtonReady", 0.5f); 

		switch (thisButton) {

			//Menu Buttons
			case "Splash":
				gameObject.BroadcastMessage("ShowMenu", thisButton, SendMessageOptions.DontRequireReceiver);
				Invoke ("ShowTitle", 3.0f);
				break;

			case "Title":
				ShowTitle();
				break;

			case "Start":
				gameObject.BroadcastMessage("ShowMenu", "Start", SendMessageOptions.DontRequireReceiver);
				break;

			case "Restart":
				if (elvoniaTools.autoRestart) {
					// The coroutine does nothing while the state is "playing"; otherwise it
					// resets, waits, and starts a new run without showing a menu.
					StartCoroutine("QuickRestartCR");
				}
				else {
					gameObject.BroadcastMessage("ShowMenu", "Start", SendMessageOptions.DontRequireReceiver);
					// ElvoniaTools resets the game 0.1 seconds after the Start menu is broadcast,
					// through ResetGameDelayed.
					Invoke("ResetGameDelayed", 0.1f);
				}
				break;

			case "Tap":
				elvoniaTools.StartGame();
				break;

			case "MoreGames":
				if (elvoniaTools.multiGame) {
					elvoniaTools.state = "title";
					Application.LoadLevel("Panda");
				}
				else {
					elvoniaTools.MoreGames();
				}
				break;

			case "ShowScores":
				elvoniaTools.SocialShow();
				break;
			
			case "Twitter":
				print ("Twitter");
				// The score is joined into the message before the whole text is URL-escaped, so
				// the result can go straight into the status query string.
				string twitStr = WWW.EscapeURL("I just scored " + elvoniaTools.score + " in Zombie Jetpack, see if you can beat me! http://www.studio.example/moreapps #zombiejetpack");
				print (twitStr);
				Application.OpenURL("http://twitter.com/home?status=" + twitStr);
				break;
			
			case "Facebook":
				print ("Facebook");
				Application.OpenURL("https://www.facebook.com/sharer/sharer.php?u=http%3A%2F%2Fstudio.example/moreapps");
				break;
			
			case "Apple":
			elvoniaTools.VistURL("http://studio.example/ios/sf");
			break;

			case "Amazon":
			elvoniaTools.VistURL("http://studio.example/amazon/sf");
			break;
			
			case "Google":
			elvoniaTools.VistURL("http://studio.example/android/sf");
			break;
			
			case "PromoGet":
			elvoniaTools.PromoGet();
			gameObject.BroadcastMessage("ShowMenu", "Start", SendMessageOptions.DontRequireReceiver);
			break;
			
			case "Exit":
			elvoniaTools.Exit();
			break;
			
			case "Resume":
			elvoniaTools.PauseGame(false);
			break;
		}
	}
	
	void ButtonReady() {
		CancelInvoke("ButtonReady");
		buttonReady = true;
		lastButton = string.Empty;
	}
	
	void ShowTitle() {
		CancelInvoke("ShowTitle");
		gameObject.BroadcastMessage("ShowMenu", "Title", SendMessageOptions.DontRequireReceiver);
	}
	
	void ResetGameDelayed() {
		elvoniaTools.ResetGame();
	}
	
	void ResetGame() {
		// While a run is playing this does nothing; otherwise children get ElvoniaReset first and
		// then the scroll speed again.
		if (elvoniaTools.state == "playing") {return;}
		gameObject.BroadcastMessage("ElvoniaReset", SendMessageOptions.DontRequireReceiver);
		gameObject.BroadcastMessage("SetScrollSpeed", scrollSpeed, SendMessageOptions.DontRequireReceiver);
	}
	
	void StartGame() {
		gameObject.BroadcastMessage("ShowMenu", "Game", SendMessageOptions.DontRequireReceiver);
		gameObject.BroadcastMessage("SetScrollSpeed", scrollSpeed, SendMessageOptions.DontRequireReceiver);
	}

	IEnumerator QuickRestartCR () {
		if (elvoniaTools.state == "playing") {yield break;}
		elvoniaTools.ResetGame();
		// Real time is used, so the 0.1-second gap between reset and start also passes when
		// Time.timeScale is 0.
		float done = Time.realtimeSinceStartup + 0.1f;
		while (Time.realtimeSinceStartup < done) {
			yield return null;
		}
		elvoniaTools.StartGame();
	}
	
	void GameOver() {
		lastButton = string.Empty;
		elvoniaTools.ShakeCamera(1.0f);
		
		Invoke("GameOverMenu", 2.0f);
		// Scrolling stops immediately with speed 0, while the game-over menu waits 2 seconds
		// through GameOverMenu.
		gameObject.BroadcastMessage("SetScrollSpeed", 0f, SendMessageOptions.DontRequireReceiver);
	}
	
	void GameOverMenu() {
		gameObject.BroadcastMessage("ShowMenu", "GameOver", SendMessageOptions.DontRequireReceiver);
	}
}
