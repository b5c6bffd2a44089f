using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Scene controller that turns button names into game actions, mostly by broadcasting messages down
/// its own hierarchy.
/// </summary>
public class ZombieJetpack : MonoBehaviour {
	private ElvoniaTools elvoniaTools = null;

	// Scroll speed.
	public float scrollSpeed = 4;
	
	private bool buttonReady = true;
	private string lastButton = "";
	
	void Start () {
		elvoniaTools = FindObjectOfType(typeof(ElvoniaTools)) as ElvoniaTools;
		
		// Without the shared tools object the scene cannot run, so the matching splash scene is
		// loaded instead, named by adding "Splash" to this scene's name.
		if (elvoniaTools == null) {
			Application.LoadLevel(Application.loadedLevelName + "Splash");
		} else {
			Invoke ("ShowTitle", 4);
		
			// Set the scroll speed.
			gameObject.BroadcastMessage("SetScrollSpeed", scrollSpeed, SendMessageOptions.DontRequireReceiver);
			
			// Allow landscape mode left or right.
			elvoniaTools.OrientationInit(true, false);
		}
	}
	
	// Let the user press a button again.
	IEnumerator ButtonReadyCR () {
		buttonReady = false;
		// Uses real time rather than scaled time, so the half-second lockout still ends when the
		// game is paused or time scale is zero.
		var done = Time.realtimeSinceStartup+0.5f;
		while (Time.realtimeSinceStartup<done) { yield return null; }
		buttonReady = true;
		// Clearing the last button lets the same button be pressed again once the lockout ends.
		lastButton = "";
	}
	
	// Handle a button press.
	void ButtonClicked (string thisButton) {
		// Deal with a spamming player.
		if (!buttonReady) return;
		// A repeat of the same button is ignored until the coroutine clears it, even after the
		// lockout would otherwise allow it.
		if (lastButton==thisButton) return;
		
		lastButton = thisButton;
		// Started by name, so it can be stopped with StopCoroutine by the same string.
		StartCoroutine("ButtonReadyCR");
		
		// Start doing something!
		switch (thisButton) {
			// Splash screen has been tapped.
			case "Splash":
				gameObject.BroadcastMessage("ShowMenu", thisButton, SendMessageOptions.DontRequireReceiver);
				// The title follows three seconds after the splash is tapped; ShowTitle cancels
				// any pending call, so a tap on Title first does not show it twice.
				Invoke("ShowTitle",3);
				break;
			// Title screen has been tapped.
			case "Title":
				ShowTitle();
				break;
			// Promo has got closed.
			case "PromoClose":
				gameObject.BroadcastMessage("ShowMenu", "Start", SendMessageOptions.DontRequireReceiver);
				break;
			
			// Show the menu.
			case "Start":
				gameObject.BroadcastMessage("ShowMenu", "Start", SendMessageOptions.DontRequireReceiver);
				break;
			// Quick Restart...now!
			case "Restart":
				if (elvoniaTools.autoRestart) {
					StartCoroutine("QuickRestartCR");
				} else {
					gameObject.BroadcastMessage("ShowMenu", "Start", SendMessageOptions.DontRequireReceiver);
					// The short delay lets the menu broadcast take effect before the reset runs.
					Invoke("ResetGameDelayed",0.1f);
				}
				break;
			// Start the game!
			case "Tap":
				elvoniaTools.StartGame();
				break;
	
			// More games.
			case "MoreGames":
				if (elvoniaTools.multiGame) {
					elvoniaTools.state = "title";
					Application.LoadLevel("Panda");
				} else {
					elvoniaTools.MoreGames();
				}
				break;
			
			case "ShowScores":
				elvoniaTools.SocialShow();
				break;
			
			// Twitter.
			case "Twitter":
				print("Twitter");
				// The whole message is escaped, so spaces, the link and the hash tag survive as
				// one query value.
				string twitterURL = WWW.EscapeURL("I just scored "+elvoniaTools.score+" in Zombie Jetpack, see if you can beat me! http://www.games.example/moreapps #zombiejetpack");
				print(twitterURL);
				Application.OpenURL("http://twitter.com/home?status="+twitterURL);
				break;
			// Facebook.
			case "Facebook":
				print("Facebook");
				Application.OpenURL("https://www.facebook.com/sharer/sharer.php?u=http%3A%2F%2Fgames.example/moreapps");
				break;
			
			// Vist the store and get the game!
			case "Apple":
				elvoniaTools.VistURL("http://games.example/ios/zj");
				break;
			case "Amazon":
				elvoniaTools.VistURL("http://games.example/amazon/zj");
				break;
			case "Google":
				elvoniaTools.VistURL("http://games.example/android/zj");
				break;
			case "PromoGet":
				elvoniaTools.PromoGet();
				gameObject.BroadcastMessage("ShowMenu", "Start", SendMessageOptions.DontRequireReceiver);
				break;
			
			// Exit out of the app. Android.
			case "Exit":
				elvoniaTools.Exit();
				break;
			
			// Hide a menu.
			case "Resume":
				elvoniaTools.PauseGame(false);
				break;
		}
	}
	
	// Let the user press a button again.
	void ButtonReady () {
		buttonReady = true;
	}
	
	// Show the game title.
	void ShowTitle () {
		// Cancels the pending timed call from Start or the splash case, so a manual call does not
		// show the title a second time.
		CancelInvoke("ShowTitle");
		gameObject.BroadcastMessage("ShowMenu", "Title", SendMessageOptions.DontRequireReceiver);
	}
	
	// Reset the level.
	void ResetGameDelayed () {
		elvoniaTools.ResetGame();
	}
	
	void ResetGame () {
		// A reset during play is ignored.
		if (elvoniaTools.state == "playing") return;

		// Let everything know a new game is about to start.
		gameObject.BroadcastMessage("ElvoniaReset", SendMessageOptions.DontRequireReceiver);

		// Set the scroll speed back to normal.
		gameObject.BroadcastMessage("SetScrollSpeed", scrollSpeed, SendMessageOptions.DontRequireReceiver);
	}
	
	// Show the game menu.
	void StartGame () {
		gameObject.BroadcastMessage("ShowMenu", "Game", SendMessageOptions.DontRequireReceiver);
		gameObject.BroadcastMessage("SetScrollSpeed", scrollSpeed, SendMessageOptions.DontRequireReceiver);
	}
	
	// Reset and start again right away.
	IEnumerator QuickRestartCR () {
		// A restart that comes in during play does nothing.
		if (elvoniaTools.state == "playing") yield break;
		elvoniaTools.ResetGame();
	
		// Let render issues go.
		var done = Time.realtimeSinceStartup+0.1f;
		while (Time.realtimeSinceStartup<done) yield return null;
		elvoniaTools.StartGame();
	}
	
	// Game is over, lets shake up the camera and show the GameOverMenu.
	void GameOver () {
		// Clears the last button so the game over menu accepts any button, including one pressed
		// just before.
		lastButton = "";
		
		elvoniaTools.ShakeCamera(1);
		Invoke("GameOverMenu",2);
		// Stops scrolling right away; the menu appears two seconds later, after the shake.
		gameObject.BroadcastMessage("SetScrollSpeed", 0f, SendMessageOptions.DontRequireReceiver);		
	}
	
	// Show the game over menu.
	void GameOverMenu () {
		// Guards against a second pending call showing the menu and ads twice.
		CancelInvoke("GameOverMenu");
		
		// Show the Game Over Menu.
		gameObject.BroadcastMessage("ShowMenu", "GameOver", SendMessageOptions.DontRequireReceiver);
		
		// Show ads.
		elvoniaTools.ShowAds();
	}
}
