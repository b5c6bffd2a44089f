/*
 * Routes button names to menu changes, game start, restart, sharing and exit, and passes state to
 * its children through BroadcastMessage. Start checks for ElvoniaTools, schedules the title and
 * begins a once-per-second speed ramp. ButtonClicked drops repeats of the same button and any
 * click within half a second of the last one. ResetGame, StartGame and GameOver broadcast reset,
 * speed and menu changes down the hierarchy.
 */
using UnityEngine;
using System.Collections;

public class Panda : MonoBehaviour
{
	public float scrollSpeed = 5f;
	public float maxScrollSpeed = 10f;
	private ElvoniaTools elvoniaTools;
	private float origScrollSpeed;
	private bool buttonReady = true;
	/// <summary>
	/// Name of the last handled button. A repeat of it is ignored until ButtonReadyCR or GameOver
	/// clears it.
	/// </summary>
	private string lastButton = string.Empty;

	// Use this for initialization
	void Start ()
	{
		// ElvoniaTools is expected to persist from the splash scene; without it every later call
		// here would fail.
		elvoniaTools = FindObjectOfType(typeof(ElvoniaTools)) as ElvoniaTools;
		
		if (elvoniaTools == null)
		{
			// went straight to jungle..?  load splash
			Application.LoadLevel("SplashPanda");
			// Return stops the title invoke and speed setup from running against a missing
			// ElvoniaTools.
			return;
		}
		
		Invoke("ShowTitle", 4f);
		
		// Kept as the floor for the ramp and as the value ResetGame restores.
		origScrollSpeed = scrollSpeed;
		gameObject.BroadcastMessage("SetScrollSpeed", scrollSpeed, SendMessageOptions.DontRequireReceiver);
		InvokeRepeating("UpdateScrollSpeed", 1f, 1f);

		elvoniaTools.OrientationInit(true, false);
}
	
	void UpdateScrollSpeed ()
	{
		if (elvoniaTools.state != "playing") return;
		
		// Each second of play adds 0.1, capped at maxScrollSpeed. Starting from 5, it reaches 10
		// after 50 seconds.
		scrollSpeed = Mathf.Clamp(scrollSpeed + 0.1f, origScrollSpeed, maxScrollSpeed);
		gameObject.BroadcastMessage("SetScrollSpeed", scrollSpeed, SendMessageOptions.DontRequireReceiver);
	}

	IEnumerator ButtonReadyCR ()
	{
		buttonReady = false;
		// Real time is used so the half-second wait still ends when the time scale is zero.
		float done = Time.realtimeSinceStartup+0.5f;
		while (Time.realtimeSinceStartup < done)
			yield return null;
		
		buttonReady = true;
		lastButton = string.Empty;
	}
		
	void ButtonClicked (string thisButton)
	{
		if (buttonReady == false) return;
		// A second click on the same button is dropped until lastButton is cleared.
		if (lastButton == thisButton) return;
		lastButton = thisButton;
		
		StartCoroutine("ButtonReadyCR");

		switch (thisButton)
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
				gameObject.BroadcastMessage("RandomHat", SendMessageOptions.DontRequireReceiver);
				if (elvoniaTools.autoRestart == true)
					StartCoroutine("QuickRestartCR");
				else
				{
					gameObject.BroadcastMessage("ShowMenu", "Start", SendMessageOptions.DontRequireReceiver);
					// The short delay lets the Start menu show before ElvoniaTools resets the
					// game.
					Invoke("ResetGameDelayed", 0.1f);
				}
				break;
			case "Tap":
				elvoniaTools.StartGame();
				break;
			case "MoreGames":
				if (elvoniaTools.multiGame == true)
				{
				// State is set to title before leaving the scene, because ElvoniaTools survives
				// the load.
				elvoniaTools.state = "title";
					Application.LoadLevel("Cyberpunk");
				}
				else
					elvoniaTools.MoreGames();
				break;
			case "ShowScores":
				elvoniaTools.SocialShow();
				break;
			case "Twitter":
				print ("Twitter");
				// The share message, with the current score, is URL-escaped before it is added to
				// the status parameter.
				string twitterLink = WWW.EscapeURL("I just scored "+elvoniaTools.score+" in Zombie Jetpack, see if you can beat me! http://www.elvonia.com/moreapps #zombiejetpack");
				print (twitterLink);
				Application.OpenURL ("http://twitter.com/home?status=" + twitterLink);
				break;
			case "Facebook":
				print ("Facebook");
				Application.OpenURL ("https://www.facebook.com/sharer/sharer.php?u=http%3A%2F%2Fezone.com/moreapps");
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
			default:
				break;
		}
		
		// Blocks further clicks until ButtonReady runs 0.5 s later.
		buttonReady = false;
		Invoke("ButtonReady", 0.5f);
	}
	
	void ButtonReady ()
	{
		CancelInvoke("ButtonReady");
		buttonReady = true;
	}
	
	void ShowTitle ()
	{
		CancelInvoke("ShowTitle");
		gameObject.BroadcastMessage("ShowMenu", "Title", SendMessageOptions.DontRequireReceiver);
	}
	
	void ResetGame ()
	{
		// Ignored during play, so a reset cannot clear a running game.
		if (elvoniaTools.state == "playing") return;
		scrollSpeed = origScrollSpeed;
		// Objects get ElvoniaReset before the new speed, so they start from a clean state.
		gameObject.BroadcastMessage("ElvoniaReset", SendMessageOptions.DontRequireReceiver);
		gameObject.BroadcastMessage("SetScrollSpeed", scrollSpeed, SendMessageOptions.DontRequireReceiver);
	}
	
	void StartGame ()
	{
		gameObject.BroadcastMessage("ShowMenu", "Game", SendMessageOptions.DontRequireReceiver);
		gameObject.BroadcastMessage("SetScrollSpeed", scrollSpeed, SendMessageOptions.DontRequireReceiver);
		gameObject.BroadcastMessage("ElvoniaStart", SendMessageOptions.DontRequireReceiver);
	}
	
	void ResetGameDelayed ()
	{
		elvoniaTools.ResetGame();
	}
	
	IEnumerator QuickRestartCR ()
	{
		// Only restarts from a non-playing state. It waits 0.1 s of real time between the reset
		// and the start.
		if (elvoniaTools.state == "playing") yield break;
		
		elvoniaTools.ResetGame();
		float done = Time.realtimeSinceStartup+0.1f;
		while (Time.realtimeSinceStartup < done)
			yield return null;

		elvoniaTools.StartGame();
	}

	void GameOver ()
	{
		// Clearing lastButton lets the same button, such as Restart, work again on the next menu.
		lastButton = string.Empty;
		// Scrolling stops at once, and the game-over menu appears 2 s later.
		Invoke("GameOverMenu", 2f);
		gameObject.BroadcastMessage("SetScrollSpeed", 0f, SendMessageOptions.DontRequireReceiver);
	}
	
	void GameOverMenu ()
	{
		gameObject.BroadcastMessage("ShowMenu", "GameOver", SendMessageOptions.DontRequireReceiver);
	}

}
