/*
 * Scene controller for the endless game, which needs the shared ElvoniaTools object and sends a
 * fixed scroll speed to all its children. UI buttons reach ButtonClicked by name and are debounced
 * with one timer. Each name becomes a ShowMenu broadcast, an ElvoniaTools call or a store link.
 * ResetGame, StartGame and GameOver are message receivers that pass the changes on to the
 * children.
 */
using UnityEngine;
using System.Collections;

public class Endless : MonoBehaviour {
	private ElvoniaTools elvoniaTools;
	
	public float scrollSpeed = 4f;
		
	private bool buttonReady = true;
	private string lastButton = string.Empty;
	
	// Use this for initialization
	void Start () {
		elvoniaTools = FindObjectOfType(typeof(ElvoniaTools)) as ElvoniaTools;
		if(elvoniaTools == null)
		{
			// For a scene named X, the scene X + "Splash" is loaded, which is expected to supply
			// ElvoniaTools.
			Application.LoadLevel(Application.loadedLevelName + "Splash");
			return;
		}
		
		Invoke("ShowTitle", 4f);
		
		// The speed is set once here. Unlike a ramp, it only changes on game over and reset.
		gameObject.BroadcastMessage("SetScrollSpeed", scrollSpeed, SendMessageOptions.DontRequireReceiver);
		
		elvoniaTools.OrientationInit(true, false);
	}
	
	private void ButtonClicked(string thisButton)
	{
		if(!buttonReady) return;
		if(lastButton == thisButton) return;
		
		lastButton = thisButton;
		
		// The lockout starts before the switch. CancelInvoke restarts the 0.5 s timer instead of
		// queueing a second one, and ButtonReady then clears both flags.
		buttonReady = false;
		CancelInvoke("ButtonReady");
		Invoke("ButtonReady", 0.5f);	
		
		switch(thisButton)
		{
			case "Splash":
				gameObject.BroadcastMessage("ShowMenu", thisButton, SendMessageOptions.DontRequireReceiver);
				Invoke("ShowTitle", 3f);
				break;
			
			case "Title":
			    ShowTitle();
				break;
			
			case "PromoClose":
			    gameObject.BroadcastMessage("ShowMenu", "Start", SendMessageOptions.DontRequireReceiver);
				break;
				
			case "Start":
			    gameObject.BroadcastMessage("ShowMenu", "Start", SendMessageOptions.DontRequireReceiver);
				break;
				
			case "Restart":
				// With autoRestart, the restart goes straight back into play. Otherwise the start
				// menu is shown and the reset is asked for 0.1 s later.
				if(elvoniaTools.autoRestart)
				{
					StartCoroutine("QuickRestartCR");
				}
				else
				{
				    gameObject.BroadcastMessage("ShowMenu", "Start", SendMessageOptions.DontRequireReceiver);
					Invoke("ResetGameDelayed", 0.1f);
				}
				break;
				
			case "Tap":
				elvoniaTools.StartGame();
				break;
			
			case "MoreGames":
				// With multiGame, it switches scenes and first sets the shared state to "title".
				if(elvoniaTools.multiGame)
				{
					elvoniaTools.state = "title";
					Application.LoadLevel("Panda");
				}
				else
				{
					elvoniaTools.MoreGames();
				}
				break;
			
			case "ShowScores":
			    elvoniaTools.SocialShow();
				break;
			
			case "Twitter":
			    print("Twitter");
			    // The score is URL-escaped so it can travel as the status query value.
			    string tData = WWW.EscapeURL("I just scored " + elvoniaTools.score + " in Zombie Jetpack, see if you can beat me! http://www.games-studio.example/moreapps #zombiejetpack");
                print(tData);

			    Application.OpenURL("http://twitter.com/home?status=" + tData);
				break;
			
			case "Facebook":
				print("Facebook");
			    Application.OpenURL("https://www.facebook.com/sharer/sharer.php?u=http%3A%2F%2Fgames-studio.example/moreapps");
				break;
			
			// Each store button opens its link through ElvoniaTools.VistURL.
			case "Apple":				
				elvoniaTools.VistURL("http://games-studio.example/ios/zj");
				break;

			case "Amazon":
				elvoniaTools.VistURL("http://games-studio.example/amazon/zj");
				break;

			case "Google":
				elvoniaTools.VistURL("http://games-studio.example/android/zj");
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
	
	private void ButtonReady()
	{
		// Turns the buttons back on and forgets the last button, so any button works again after
		// 0.5 s.
		buttonReady = true;
		lastButton = string.Empty;
	}
	
	private void ShowTitle()
	{
		CancelInvoke("ShowTitle");
		gameObject.BroadcastMessage("ShowMenu", "Title", SendMessageOptions.DontRequireReceiver);
	}
	
	private void ResetGameDelayed()
	{
		elvoniaTools.ResetGame();	
	}

	
	private void ResetGame()
	{				
		// Ignored during play, so a reset can never interrupt a running game.
		if(elvoniaTools.state == "playing") return;
		
		gameObject.BroadcastMessage("ElvoniaReset", SendMessageOptions.DontRequireReceiver);
		// Children reset first, then get the scroll speed back after game over set it to zero.
		gameObject.BroadcastMessage("SetScrollSpeed", scrollSpeed, SendMessageOptions.DontRequireReceiver);
	}
	
	private void StartGame()
	{				
	    gameObject.BroadcastMessage("ShowMenu", "Game", SendMessageOptions.DontRequireReceiver);
		gameObject.BroadcastMessage("SetScrollSpeed", scrollSpeed, SendMessageOptions.DontRequireReceiver);
	}
	
	private IEnumerator QuickRestartCR()
	{
		// A restart during play does nothing.
		if(elvoniaTools.state == "playing") yield break;
		
		elvoniaTools.ResetGame();		
		// Keeps at least 0.1 s of real time between the reset and the start.
		float done = Time.realtimeSinceStartup + 0.1f;
		while(Time.realtimeSinceStartup < done)
		{
			yield return null;	
		}		
		elvoniaTools.StartGame();		
	}
	
	private void GameOver()
	{		
		// Cleared so that the button pressed last, such as Restart, is accepted on the game-over
		// menu.
		lastButton = string.Empty;
		
		elvoniaTools.ShakeCamera(1f);
		
		Invoke("GameOverMenu", 2f);
		// Scrolling stops at once, and the game-over menu follows 2 seconds later.
		gameObject.BroadcastMessage("SetScrollSpeed", 0f, SendMessageOptions.DontRequireReceiver);
	}
	
	private void GameOverMenu()
	{
		// Cancels any other pending call, so the menu is broadcast once.
		CancelInvoke("GameOverMenu");
		gameObject.BroadcastMessage("ShowMenu", "GameOver", SendMessageOptions.DontRequireReceiver);	
	}
}
