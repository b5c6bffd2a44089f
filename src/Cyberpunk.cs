/*
 * Scene controller for a scrolling game, which needs the shared ElvoniaTools object to run. It
 * broadcasts a scroll speed to all its children, raising it once a second while the state is
 * "playing". The UI sends ButtonClicked with a button name, which is debounced and then turned
 * into ShowMenu broadcasts or ElvoniaTools calls. ResetGame, StartGame and GameOver are receivers
 * for messages of those names and pass the change on to the children.
 */
using UnityEngine;
using System.Collections;

public class Cyberpunk : MonoBehaviour {
	private ElvoniaTools elvoniaTools;
	
	public float scrollSpeed = 5f;
	public float maxScrollSpeed = 10f;
	/// <summary>
	/// Kept as the lower bound of the speed ramp and as the value that ResetGame restores.
	/// </summary>
	private float origScrollSpeed;
	
	/// <summary>
	/// Debounce state for ButtonClicked: buttonReady blocks every button for a moment, while
	/// lastButton blocks the same button from repeating until it is cleared.
	/// </summary>
	private bool buttonReady = true;
	private string lastButton = string.Empty;
	
	// Use this for initialization
	void Start () {
		// Without the shared ElvoniaTools the scene cannot run, so it loads the splash scene that
		// provides it and skips the rest of setup.
		elvoniaTools = FindObjectOfType(typeof(ElvoniaTools)) as ElvoniaTools;
		if(elvoniaTools == null)
		{
			Application.LoadLevel("SplashCyberpunk");
			return;
		}
		
		// ShowTitle cancels any pending ShowTitle, so a Title press before the 4 seconds are up
		// stops the delayed second broadcast.
		Invoke("ShowTitle", 4f);
		
		origScrollSpeed = scrollSpeed;
		gameObject.BroadcastMessage("SetScrollSpeed", scrollSpeed, SendMessageOptions.DontRequireReceiver);
		// The first ramp step comes after 1 second, then one step each second.
		InvokeRepeating("UpdateScrollSpeed", 1f, 1f);
		
		elvoniaTools.OrientationInit(false, true);
	}
	
	//INFO: Base on Game type, manually setup the orientation you want
	void AdjustOrientation()
	{
		Screen.orientation = ScreenOrientation.AutoRotation;
	}
	
	private void UpdateScrollSpeed()
	{
		if(elvoniaTools.state != "playing") return;
		
		// With origScrollSpeed 5 and maxScrollSpeed 10, the speed goes 5.0, 5.1, 5.2 and so on,
		// reaches 10 after 50 playing ticks and stays there. The clamp also keeps it at or above
		// the starting speed.
		scrollSpeed = Mathf.Clamp(scrollSpeed + 0.1f, origScrollSpeed, maxScrollSpeed);
		gameObject.BroadcastMessage("SetScrollSpeed", scrollSpeed, SendMessageOptions.DontRequireReceiver);	
	}
	
	private IEnumerator ButtonReadyCR()
	{
		buttonReady = false;
		// Uses real time, so the half-second lockout still ends while Time.timeScale is zero.
		float done = Time.realtimeSinceStartup + 0.5f;
		while(Time.realtimeSinceStartup < done)
		{
			yield return null;	
		}
		
		buttonReady = true;
		// Clearing lastButton here is what lets the same button be accepted again.
		lastButton = string.Empty;
	}
	
	private void ButtonClicked(string thisButton)
	{
		if(!buttonReady) return;
		if(lastButton == thisButton) return;
		
		lastButton = thisButton;
		StartCoroutine("ButtonReadyCR");
		
		switch(thisButton)
		{
			case "Splash":
				gameObject.BroadcastMessage("ShowMenu", thisButton, SendMessageOptions.DontRequireReceiver);
				Invoke("ShowTitle", 3f);
				break;
			
			case "Title":
			    ShowTitle();
				break;
			
			case "Intro":
			    gameObject.BroadcastMessage("ShowMenu", "Intro", SendMessageOptions.DontRequireReceiver);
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
					Application.LoadLevel("ZombieJetpack");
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
		
		// This second lockout runs beside ButtonReadyCR: ButtonReady turns the buttons back on
		// after 0.5 s, but only the coroutine clears lastButton.
		buttonReady = false;
		Invoke("ButtonReady", 0.5f);
	}
	
	private void ButtonReady()
	{
		CancelInvoke("ButtonReady");
		buttonReady = true;
	}
	
	private void ShowTitle()
	{
		CancelInvoke("ShowTitle");
		gameObject.BroadcastMessage("ShowMenu", "Title", SendMessageOptions.DontRequireReceiver);
	}
	
	private void ResetGame()
	{				
		// Ignored during play, so a reset can never interrupt a running game.
		if(elvoniaTools.state == "playing") return;
		
		scrollSpeed = origScrollSpeed;
		
		
		// Children reset first, then get the original speed.
		gameObject.BroadcastMessage("ElvoniaReset", SendMessageOptions.DontRequireReceiver);
		gameObject.BroadcastMessage("SetScrollSpeed", scrollSpeed, SendMessageOptions.DontRequireReceiver);
	}
	
	private void StartGame()
	{				
	    gameObject.BroadcastMessage("ShowMenu", "Game", SendMessageOptions.DontRequireReceiver);
		gameObject.BroadcastMessage("SetScrollSpeed", scrollSpeed, SendMessageOptions.DontRequireReceiver);
		gameObject.BroadcastMessage("ElvoniaStart", SendMessageOptions.DontRequireReceiver);
	}
	
	private void ResetGameDelayed()
	{
		elvoniaTools.ResetGame();	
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
		// Cleared so that the same button pressed last time, such as Restart, is accepted on the
		// game-over menu.
		lastButton = string.Empty;
		
		Invoke("GameOverMenu", 2f);
		// Scrolling stops at once, and the game-over menu follows 2 seconds later.
		gameObject.BroadcastMessage("SetScrollSpeed", 0f, SendMessageOptions.DontRequireReceiver);
	}
	
	private void GameOverMenu()
	{		
		gameObject.BroadcastMessage("ShowMenu", "GameOver", SendMessageOptions.DontRequireReceiver);	
	}
}
