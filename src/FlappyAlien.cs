using UnityEngine;

public class FlappyAlien : MonoBehaviour {
	private ElvoniaTools elvoniaTools;	
	public float scrollSpeed = 4f;
	
	
	private bool buttonReady = true;
	
	// Use this for initialization
	void Start () {
		elvoniaTools = FindObjectOfType(typeof(ElvoniaTools)) as ElvoniaTools;
		
		// With no splash check here, this depends on a ElvoniaTools object already being in the
		// scene.
		Invoke("ShowTitle", 3f);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	private void ButtonClicked(string thisButton)
	{
		// There is no repeat-button check here; only the half-second lockout stops double taps.
		if(!buttonReady) return;
		
		switch(thisButton)
		{
			case "Splash":
				gameObject.BroadcastMessage("ShowMenu", thisButton, SendMessageOptions.DontRequireReceiver);
				Invoke("ShowTitle", 3f);
				break;
			
			case "Title":
			    ShowTitle();
				break;
				
			case "Start":
			    gameObject.BroadcastMessage("ShowMenu", "Start", SendMessageOptions.DontRequireReceiver);
				break;
				
			case "Restart":
			    gameObject.BroadcastMessage("ShowMenu", "Start", SendMessageOptions.DontRequireReceiver);
				Invoke("ResetGame", 0.1f);
				break;
				
			case "Tap":
				StartGame();
				break;
		}
		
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
	
	private void MoreGames()
	{
		elvoniaTools.MoreGames();	
	}
	
	private void ResetGame()
	{		
		elvoniaTools.state = "title";
		gameObject.BroadcastMessage("ElvoniaReset", SendMessageOptions.DontRequireReceiver);
	}
	
	private void StartGame()
	{				
		// Ignores Tap while playing, so taps during play cannot restart the run.
		if(elvoniaTools.state == "playing") return;
		
		elvoniaTools.StartGame();
		
	    gameObject.BroadcastMessage("ShowMenu", "Game", SendMessageOptions.DontRequireReceiver);
		gameObject.BroadcastMessage("ElvoniaReset", SendMessageOptions.DontRequireReceiver);
		gameObject.BroadcastMessage("SetScrollSpeed", scrollSpeed, SendMessageOptions.DontRequireReceiver);
	}
	
	private void GameOver()
	{
		// Handled when ElvoniaTools.GameOver() sends it: the state is already "gameOver", and it
		// sends once per run, so the menu shows once.
		if(elvoniaTools.state != "gameOver") return;
		gameObject.BroadcastMessage("ShowMenu", "GameOver", SendMessageOptions.DontRequireReceiver);	
	}
}
