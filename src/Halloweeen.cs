/*
 * Persistent game controller that drives scene loading, menu flow and the end-of-level tally,
 * sharing game state through the ElvoniaTools object. Menu buttons arrive by name in
 * ButtonClicked, which debounces them and then broadcasts ShowMenu or ShowMenuFade or loads a
 * level scene. Each load runs OnLevelWasLoaded, which rebuilds lives and the countdown clock for
 * the current XP level. A win or game over starts LevelBonusCR, which turns leftover clock and
 * lives into score, drains score into XP, then shows an unlocked item or the game-over menu. The
 * isParty and levelWon pair decides when the HalloweeenParty scene replaces the usual next step.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class Halloweeen : MonoBehaviour
{
	ElvoniaTools elvoniaTools;
	public AudioClip startSound;
	public AudioClip bonusSound;
	public AudioClip clockSound;
	public AudioClip unlockItemSound;
	public AudioClip lifeBonusSound;
	public AudioClip abortGame;
	public AudioClip buySound;

	public int cheatLevel = 3;
	/// <summary>
	/// Scene name suffixes indexed by levelID; LoadGameLevel prefixes each with
	/// elvoniaTools.gameName, and the button or item names Level1 to Level3 map to indices 0 to 2.
	/// </summary>
	public string[] levels = {"Level1","Level2","Level3"};
	int[] unlockPrices;
	/// <summary>
	/// Percent values indexed by XP level minus one; SetXPLevels divides by 100, so 150 gives 1.5
	/// XP per drain tick, and levels beyond the array reuse the last entry.
	/// </summary>
	public int[] xpMultipliers;
	/// <summary>
	/// Percent chance, rolled once per normal scene load, that the GhostParty object is kept; below
	/// XP level 4 it is always removed.
	/// </summary>
	public float chanceOfParty = 50;

	GameObject levelGO;
	GameObject sceneryGO;
	int levelID;

	/// <summary>
	/// buttonReady and lastButton together debounce ButtonClicked: the first blocks all input for
	/// 0.5 s after a click, the second rejects the same button again until it is cleared.
	/// </summary>
	bool buttonReady = true;
	string lastButton = string.Empty;
	/// <summary>
	/// Seconds left on the clock at the moment of winning; LevelBonusCR counts them down into
	/// score.
	/// </summary>
	int levelBonus;
	bool levelWon = false;

	/// <summary>
	/// True when this scene kept its GhostParty; together with levelWon it routes the next Title,
	/// GameOver or hat purchase to the party scene.
	/// </summary>
	bool isParty;

	void Awake()
	{
		// Keeps this controller alive across Application.LoadLevel so its flags, invokes and
		// coroutines span scene changes.
		DontDestroyOnLoad(transform.gameObject);

		elvoniaTools = FindObjectOfType(typeof(ElvoniaTools)) as ElvoniaTools;
		// Without a ElvoniaTools in the scene, this loads the scene named after the current one
		// plus "Splash" and destroys itself at once, so the rest of Awake never runs.
		if (elvoniaTools == null)
		{
			Application.LoadLevel(Application.loadedLevelName + "Splash");
			DestroyImmediate(gameObject);
			return;
		}

		unlockPrices = new int[levels.Length];

		// levelID is still 0 here, so the first entry of levels is loaded.
		LoadGameLevel(levelID);
		// The title follows after 4 s unless ShowTitle runs earlier and cancels this.
		Invoke("ShowTitle", 4);
		elvoniaTools.OrientationInit();

		// Clears lastButton every 2 s, so a repeated tap on one button is accepted again after at
		// most that long.
		InvokeRepeating("ResetLastButton", 2, 2);
	}

	void StartParty()
	{
		gameObject.BroadcastMessage("ShowMenuFade", "Party", SendMessageOptions.DontRequireReceiver);
		// Loading this scene with isParty and levelWon both true makes OnLevelWasLoaded take its
		// party branch.
		Application.LoadLevel("HalloweeenParty");
	}

	void BuyItem(string itemID)
	{
		// A price of 0 means free or already bought; only a nonzero price is charged, and a paid
		// item has its price set to 0 so later selections cost nothing.
		int itemPrice = elvoniaTools.GetItemPrice(itemID);
		if (itemPrice != 0)
		{
			if (itemPrice <= elvoniaTools.currency)
			{
				if (buySound) elvoniaTools.PlaySound(buySound);
				elvoniaTools.AddCurrency(-itemPrice);
				elvoniaTools.SetItemPrice(itemID, 0);
			}
			else
			{
				// Not enough currency: play the refusal sound and leave without equipping or
				// loading anything.
				if (abortGame) elvoniaTools.PlaySound(abortGame);
				return;
			}
		}

		// Any item whose ID contains hats_ is a hat; if a won level has a pending party, the party
		// scene load is requested before the hat swap is broadcast.
		if (itemID.IndexOf("hats_") != -1)
		{
			if (isParty && levelWon)
			{
				StartParty();
			}
			gameObject.BroadcastMessage("SwapHatWithEffect", itemID, SendMessageOptions.DontRequireReceiver);
			gameObject.BroadcastMessage("RefreshDisplay", SendMessageOptions.DontRequireReceiver);
		}

		switch (itemID)
		{
			case "Level1":
				levelID = 0;
				gameObject.BroadcastMessage("ShowMenuFade", "Start", SendMessageOptions.DontRequireReceiver);
				LoadGameLevel(levelID);
				Invoke("ResetGameDelayed", 0.1f);
			break;
			case "Level2":
				levelID = 1;
				gameObject.BroadcastMessage("ShowMenuFade", "Start", SendMessageOptions.DontRequireReceiver);
				LoadGameLevel(levelID);
				Invoke("ResetGameDelayed", 0.1f);
			break;
			case "Level3":
				levelID = 2;
				gameObject.BroadcastMessage("ShowMenuFade", "Start", SendMessageOptions.DontRequireReceiver);
				LoadGameLevel(levelID);
				Invoke("ResetGameDelayed", 0.1f);
			break;
		}
	}

	void ResetLastButton() { lastButton = string.Empty; }

	void LoadGameLevel(int levelID)
	{
		// Only the upper bound is checked, so an index past the last level loads nothing: with
		// three levels, levelID 3 is ignored.
		if (levels.Length > levelID)
		{
			Application.LoadLevel(elvoniaTools.gameName + levels[levelID]);
			elvoniaTools.scoreID = levelID;
		}
	}

	/// <summary>
	/// Unity message after each scene load. Looks up the new scene's Level and Scenery objects by
	/// name, then either finishes entering the party scene or sets up a normal level.
	/// </summary>
	void OnLevelWasLoaded()
	{
		levelGO = GameObject.Find("Level");
		sceneryGO = GameObject.Find("Scenery");

		// Party scene: both flags are cleared so the next load counts as a normal level, and
		// clockStart 0 keeps UpdateClock from counting.
		if (isParty && levelWon)
		{
			isParty = false;
			levelWon = false;
			gameObject.BroadcastMessage("ElvoniaReset", SendMessageOptions.DontRequireReceiver);
			elvoniaTools.clockStart = 0;
			CancelInvoke("UpdateClock");
			elvoniaTools.state = "playing";
		}
		else
		{
			levelBonus = 0;
			levelWon = false;
			isParty = true;
			// Example with chanceOfParty 50: a roll of 72 exceeds 50, so GhostParty is destroyed
			// and isParty cleared; a roll of 30 at XP level 4 or more keeps it.
			if (Random.Range(0f, 100f) > chanceOfParty || elvoniaTools.level < 4)
			{
				GameObject party = GameObject.Find("GhostParty");
				if (party) Destroy(party);
				isParty = false;
			}

			// The start sound plays only in scenes whose name contains HalloweeenLevel.
			if (Application.loadedLevelName.IndexOf("HalloweeenLevel") != -1 && startSound) elvoniaTools.PlaySound(startSound);

			ResetGame();
		}
	}

	void LevelWon()
	{
		levelWon = true;
		// The clock value at the moment of winning becomes the time bonus.
		levelBonus = elvoniaTools.clock;

		elvoniaTools.PlayMusic();

		StartCoroutine(LevelBonusCR());
    }

	/// <summary>
	/// Precondition: xpMultipliers is not empty and level is at least 1. Example with three
	/// multipliers: level 2 uses index 1, level 5 uses the last entry.
	/// </summary>
	void SetXPLevels()
	{

		if (elvoniaTools.level > xpMultipliers.Length)
			elvoniaTools.xpMult = xpMultipliers[xpMultipliers.Length-1] / 100f;
		else
			elvoniaTools.xpMult = xpMultipliers[elvoniaTools.level-1] / 100f;
	}
	
	void AddAchievements()
	{
		// Only on the google platform; each achievement is requested whenever its level threshold
		// is met, so the calls repeat on every game over.
		if (elvoniaTools.platform == "google")
		{
			if (elvoniaTools.level >= 5) elvoniaTools.SocialAddAchievement("YOUR_ACHIEVEMENT_ID_1");
			if (elvoniaTools.level >= 9) elvoniaTools.SocialAddAchievement("YOUR_ACHIEVEMENT_ID_2");
			if (elvoniaTools.level >= 15) elvoniaTools.SocialAddAchievement("YOUR_ACHIEVEMENT_ID_3");
			if (elvoniaTools.level >= 17) elvoniaTools.SocialAddAchievement("YOUR_ACHIEVEMENT_ID_4");
			if (elvoniaTools.level >= 20) elvoniaTools.SocialAddAchievement("YOUR_ACHIEVEMENT_ID_5");
		}
	}
	
	/// <summary>
	/// Runs after a win or game over. Waits use Time.realtimeSinceStartup, so the sequence keeps
	/// pace even when Time.timeScale is 0. Order: time bonus, life bonus, save, XP drain, then item
	/// award or game-over menu.
	/// </summary>
	IEnumerator LevelBonusCR()
	{
		if (levelWon)
		{
			// A win gets a 3 s pause before tallying; coming from GameOver, levelBonus is 0 so the
			// time bonus loop does nothing.
			float done = Time.realtimeSinceStartup + 3f;
			while (Time.realtimeSinceStartup < done) yield return null;
		}
	
		int bonusCounter = levelBonus;
		// One clock second per 0.1 s. Points per second are level/2 clamped to 3..10: level 4
		// gives 3, level 9 gives 4.5, level 20 gives 10.
		for (int i=0; i < levelBonus; i++)
		{
			float done = Time.realtimeSinceStartup + 0.1f;
			while (Time.realtimeSinceStartup < done) yield return null;

			elvoniaTools.AddClock(-1);
			elvoniaTools.AddScore(Mathf.Clamp(elvoniaTools.level / 2f, 3f, 10f));
			elvoniaTools.PlaySound(bonusSound);
		}
		
		float done2 = Time.realtimeSinceStartup + 0.5f;
		while (Time.realtimeSinceStartup < done2) yield return null;

		// Levels without lives (startLives 0) get no life bonus.
		if (elvoniaTools.startLives > 0)
		{
			int livesBonus = elvoniaTools.lives;
			// Starting at 1 leaves one life unconverted: with 3 lives, 2 become 10 ticks of 5
			// points each, 100 points in all.
			for (int i=1; i < livesBonus; i++)
			{
				elvoniaTools.PlaySound(lifeBonusSound);
				elvoniaTools.AddLives(-1);
				for (int j=0; j < 10; j++)
				{
					float done = Time.realtimeSinceStartup + 0.1f;
					while (Time.realtimeSinceStartup < done) yield return null;

					elvoniaTools.AddScore(5);
					elvoniaTools.PlaySound(bonusSound);
				}
				done2 = Time.realtimeSinceStartup + 0.5f;
				while (Time.realtimeSinceStartup < done2) yield return null;
			}
		}
		
		// Score after bonuses; the XP drain below lowers the shown score, and it is put back from
		// this value at the end.
		int finalScore = elvoniaTools.score;
		
		float xpCounter = finalScore;
		if (xpCounter > 0)
		{
			gameObject.BroadcastMessage("ShowMenu", "AwardXP", SendMessageOptions.DontRequireReceiver);
			done2 = Time.realtimeSinceStartup + 1f;
			while (Time.realtimeSinceStartup < done2) yield return null;
		}
		
		elvoniaTools.ResetHUD();
		elvoniaTools.AddScore();
		elvoniaTools.BannerAdShow(false);
		// Scores are saved before the drain, so the stored score includes the bonuses.
		elvoniaTools.SaveScores();
		
		int lastLevel = elvoniaTools.level;
		// xpMult must match the current level before the drain reads it.
		SetXPLevels();
		
		// Moves xpMult from score to XP every 0.05 s. Example: score 300 with xpMult 1.5 takes 200
		// ticks, about 10 s.
		while (xpCounter > 0)
		{
			float done = Time.realtimeSinceStartup + 0.05f;
			while (Time.realtimeSinceStartup < done) yield return null;

			xpCounter -= elvoniaTools.xpMult;
			elvoniaTools.AddXP(elvoniaTools.xpMult);
			elvoniaTools.AddScore(-elvoniaTools.xpMult);
		}

		elvoniaTools.AddScore(-100);
		elvoniaTools.XPDone();

		done2 = Time.realtimeSinceStartup + 1f;
		while (Time.realtimeSinceStartup < done2) yield return null;

		elvoniaTools.score = finalScore;

		if (elvoniaTools.levelledUp)
		{
			// Cleared so a level-up is awarded once. Levels 3, 12 and 20 also grant currency (5,
			// 10, 10), and level 3 changes the hint.
			elvoniaTools.levelledUp = false;
			if (elvoniaTools.level == 3)
			{
				elvoniaTools.AddCurrency(5);
				elvoniaTools.ChangeHint("HintChangeStreet");
			}
			if (elvoniaTools.level == 12) elvoniaTools.AddCurrency(10);
			if (elvoniaTools.level == 20) elvoniaTools.AddCurrency(10);
	
			gameObject.BroadcastMessage("ShowMenu", "AwardItem", SendMessageOptions.DontRequireReceiver);
			if (unlockItemSound) elvoniaTools.PlaySound(unlockItemSound);
			done2 = Time.realtimeSinceStartup + 0.75f;
			while (Time.realtimeSinceStartup < done2) yield return null;
			gameObject.BroadcastMessage("ShowItem", SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			// Goes through ButtonClicked, so it is subject to the same lockout and repeat check as
			// a tap.
			ButtonClicked("GameOver");
		}
	}

	void LoadNextLevel()
	{
		levelID++;
		// Past the last entry the game-over menu is shown and levelID stays out of range.
		if (levelID >= levels.Length)
		{
			gameObject.BroadcastMessage("ShowMenu", "GameOver", SendMessageOptions.DontRequireReceiver);			
		}
		else
		{
			LoadGameLevel(levelID);
			gameObject.BroadcastMessage("ShowMenu", "Start", SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// Blocks ButtonClicked for 0.5 s of real time after each accepted click, then clears the
	/// repeat guard.
	/// </summary>
	IEnumerator ButtonReadyCR()
	{
		buttonReady = false;
		float done = Time.realtimeSinceStartup + 0.5f;
		while (Time.realtimeSinceStartup < done) yield return null;

		buttonReady = true;
		lastButton = string.Empty;
	}

	/// <summary>
	/// Entry point for menu buttons by name. A click is dropped while the lockout runs or if it
	/// equals lastButton; an accepted one resets the HUD and starts a new lockout before acting.
	/// </summary>
	void ButtonClicked(string thisButton)
	{
		if (!buttonReady) return;
		if (lastButton == thisButton) return;
		elvoniaTools.ResetHUD();
		lastButton = thisButton;
		StartCoroutine(ButtonReadyCR());
		switch (thisButton)
		{
			case "Splash":
				gameObject.BroadcastMessage("ShowMenu", thisButton, SendMessageOptions.DontRequireReceiver);
				Invoke("ShowTitle", 3);
			break;
			case "Title":
				// After a won level with a pending party, Title enters the party scene instead of
				// the title.
				if (isParty && levelWon)
				{
					StartParty();
				}
				else
				{
					ShowTitle();
				}
			break;
			case "PromoClose":
				gameObject.BroadcastMessage("ShowMenu", "Start", SendMessageOptions.DontRequireReceiver);
			break;
			case "Start":
				gameObject.BroadcastMessage("ShowMenu", "Start", SendMessageOptions.DontRequireReceiver);
			break;
			case "Restart":
				gameObject.BroadcastMessage("ShowMenuFade", "Start", SendMessageOptions.DontRequireReceiver);
				LoadGameLevel(levelID);
				// The reset is delayed 0.1 s so it runs after the requested scene load has taken
				// effect.
				Invoke("ResetGameDelayed", 0.1f);
			break;
			case "Level1":
				levelID = 0;
				gameObject.BroadcastMessage("ShowMenuFade", "Start", SendMessageOptions.DontRequireReceiver);
				LoadGameLevel(levelID);
				Invoke("ResetGameDelayed", 0.1f);
			break;
			case "Level2":
				levelID = 1;
				gameObject.BroadcastMessage("ShowMenuFade", "Start", SendMessageOptions.DontRequireReceiver);
				LoadGameLevel(levelID);
				Invoke("ResetGameDelayed", 0.1f);
			break;
			case "Level3":
				levelID = 2;
				gameObject.BroadcastMessage("ShowMenuFade", "Start", SendMessageOptions.DontRequireReceiver);
				LoadGameLevel(levelID);
				Invoke("ResetGameDelayed", 0.1f);
			break;
			case "Tap":
				elvoniaTools.StartGame();
			break;
			
			// Cheat buttons
			case "CheatToggle":
				elvoniaTools.cheatsOn = elvoniaTools.cheatsOn?false:true;
				gameObject.BroadcastMessage("RefreshDisplay", SendMessageOptions.DontRequireReceiver);
			break;
			case "CheatLevelUp":
				// Level stays within 1..20; xp is zeroed, prefs rewritten and xpMult recomputed
				// for the new level.
				elvoniaTools.level = Mathf.Clamp(elvoniaTools.level+1, 1, 20);
				elvoniaTools.xp = 0;
				elvoniaTools.ClearAndSavePrefs();
				SetXPLevels();
			break;
			case "CheatCoinsLess":
				elvoniaTools.AddCurrency(-10);
				elvoniaTools.PlaySound(abortGame);
				gameObject.BroadcastMessage("RefreshDisplay", SendMessageOptions.DontRequireReceiver);
			break;
			case "CheatCoinsAdd":
				elvoniaTools.AddCurrency(10);
				elvoniaTools.PlaySound(buySound);
				gameObject.BroadcastMessage("RefreshDisplay", SendMessageOptions.DontRequireReceiver);
			break;
			case "CheatLevelDown":
				elvoniaTools.level = Mathf.Clamp(elvoniaTools.level-1, 1, 20);
				elvoniaTools.xp = 0;
				elvoniaTools.ClearAndSavePrefs();
				SetXPLevels();
			break;
			case "CheatWin":
				elvoniaTools.PauseGame(false);
				SetXPLevels();
				elvoniaTools.CheatWin();
			break;
			case "CheatRestart":
				elvoniaTools.PauseGame(false);
				elvoniaTools.ClearAndSavePrefs();
				
				gameObject.BroadcastMessage("ShowMenuFade", "Start", SendMessageOptions.DontRequireReceiver);
				LoadGameLevel(levelID);
				Invoke("ResetGameDelayed", 0.1f);
			break;
			case "CheatReset":
				elvoniaTools.level = 1;
				elvoniaTools.xp = 0;
				elvoniaTools.ClearAndSavePrefs();
				SetXPLevels();
				elvoniaTools.PauseGame(false);
			break;
			
			case "Cheats":
				// The cheat menu opens only with the device face down or C held; otherwise this
				// button acts as MoreGames.
				if (Input.deviceOrientation == DeviceOrientation.FaceDown || Input.GetKey(KeyCode.C))
				{
					elvoniaTools.cheatsOn = true;
					gameObject.BroadcastMessage("ShowMenu", "Cheats", SendMessageOptions.DontRequireReceiver);
				}
				else
				{
					elvoniaTools.MoreGames();
				}
			break;
			case "MoreGames":
				elvoniaTools.MoreGames();
			break;
			case "ShowScores":
				elvoniaTools.SocialShow();
			break;
			case "Twitter":
				print("Twitter");
				string str = WWW.EscapeURL("I just scored " + elvoniaTools.score + " in Zombie Jetpack, see if you can beat me! http://www.studio.example/moreapps #zombiejetpack");
				print (str);
				Application.OpenURL("http://twitter.com/home?status="+str);
			break;
			case "Facebook":
				print("Facebook");
				Application.OpenURL("https://www.facebook.com/sharer/sharer.php?u=http%3A%2F%2Fstudio.example/moreapps");
			break;
			case "Apple":
				elvoniaTools.VistURL("http://studio.example/ios/h");
			break;
			case "Amazon":
				elvoniaTools.VistURL("http://studio.example/amazon/h");
			break;
			case "Google":
				elvoniaTools.VistURL("http://studio.example/android/h");
			break;
			case "AddToSite":
				elvoniaTools.VistURL("http://www.studio.example/affiliates/");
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
			case "EndLevel":
				elvoniaTools.PauseGame(false);
				// Zeroing lives and clock first leaves no life or time bonus to tally.
				elvoniaTools.lives = 0;
				elvoniaTools.clock = 0;
				if (abortGame) elvoniaTools.PlaySound(abortGame);
				elvoniaTools.GameOver();
			break;
			case "Street":
				gameObject.BroadcastMessage("ShowMenu", "Street", SendMessageOptions.DontRequireReceiver);
				elvoniaTools.HintDone("HintChangeStreet");
			break;
			case "Hats":
				gameObject.BroadcastMessage("ShowMenu", "Hats", SendMessageOptions.DontRequireReceiver);
			break;
			case "GameOver":
				if (isParty && levelWon)
				{
					// With a pending party the hats menu is shown instead, so choosing a hat in
					// BuyItem then starts the party.
					gameObject.BroadcastMessage("ShowMenu", "Hats", SendMessageOptions.DontRequireReceiver);
				}
				else
				{
					elvoniaTools.state = "gameOver";
					gameObject.BroadcastMessage("ShowMenu", "GameOver", SendMessageOptions.DontRequireReceiver);
					elvoniaTools.ShowAds();
					AddAchievements();
				}
			break;
			case "Music":
				elvoniaTools.MusicToggle();
			break;
			case "Share":
				Share.ImageShare("I scored "+elvoniaTools.score+"!!", "See if you can beat "+elvoniaTools.score+" in #halloweeen http://studio.example/android/h");
			break;
		}
	}

	void ButtonReady() { buttonReady = true; lastButton = string.Empty; }

	void ShowTitle()
	{
		// Cancels any pending timed ShowTitle so the title is not shown twice.
		CancelInvoke("ShowTitle");
		gameObject.BroadcastMessage("ShowMenu", "Title", SendMessageOptions.DontRequireReceiver);
	}
	
	void ResetGameDelayed()
	{
		elvoniaTools.ResetGame();
	}

	void RefreshDisplay()
	{
		// BroadcastMessage reaches only this object and its children, so RefreshDisplay is relayed
		// to the Level and Scenery objects found on the last load.
		if (levelGO) levelGO.BroadcastMessage("RefreshDisplay", SendMessageOptions.DontRequireReceiver);
		if (sceneryGO) sceneryGO.BroadcastMessage("RefreshDisplay", SendMessageOptions.DontRequireReceiver);
	}

	void ResetGame()
	{
		gameObject.BroadcastMessage("ElvoniaReset", SendMessageOptions.DontRequireReceiver);
		if (levelGO) levelGO.BroadcastMessage("ElvoniaReset", SendMessageOptions.DontRequireReceiver);
		if (sceneryGO) sceneryGO.BroadcastMessage("ElvoniaReset", SendMessageOptions.DontRequireReceiver);

		// Lives by level: below 7 none, 7 to 12 two, 13 to 17 three, 18 and up four.
		elvoniaTools.startLives = 0;
		if (elvoniaTools.level >= 7) elvoniaTools.startLives = 2;
		if (elvoniaTools.level >= 13) elvoniaTools.startLives = 3;
		if (elvoniaTools.level >= 18) elvoniaTools.startLives = 4;
		elvoniaTools.AddLives(-1000);
		elvoniaTools.AddLives(elvoniaTools.startLives);

		// Clock seconds by level: below 5 none, 5 to 7 80, 8 to 13 90, 14 to 18 100, 19 and up
		// 110.
		elvoniaTools.clockStart = 0;
		if (elvoniaTools.level >= 5) elvoniaTools.clockStart = 80;
		if (elvoniaTools.level >= 8) elvoniaTools.clockStart += 10;
		if (elvoniaTools.level >= 14) elvoniaTools.clockStart += 10;
		if (elvoniaTools.level >= 19) elvoniaTools.clockStart += 10;
		
		// Cancelled before restarting so reloads never stack two one-second ticks.
		CancelInvoke("UpdateClock");
		elvoniaTools.ResetClock();
		InvokeRepeating("UpdateClock", 1, 1);
	}
	
	void UpdateClock()
	{
		if (elvoniaTools.state != "playing") return;
		if (elvoniaTools.clockStart == 0) return;
		
		elvoniaTools.AddClock(-1);
		// Running out counts as a hit: the tick stops and PlayerAttacked is broadcast. The last
		// five seconds tick audibly.
		if (elvoniaTools.clock <= 0)
		{
			CancelInvoke("UpdateClock");
			gameObject.BroadcastMessage("PlayerAttacked", SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			if (elvoniaTools.clock <= 5) elvoniaTools.PlaySound(clockSound);
		}
	}
	
	void StartGame()
	{
		gameObject.BroadcastMessage("ShowMenu", "Game", SendMessageOptions.DontRequireReceiver);
		elvoniaTools.AddClock();
		elvoniaTools.AddScore();
		elvoniaTools.AddLives();
	}

	IEnumerator QuickRestartCR()
	{
		// Ignored while a round is playing; otherwise resets, waits 0.1 s of real time and starts
		// a new round.
		if (elvoniaTools.state == "playing") yield break;

		elvoniaTools.ResetGame();
		float done = Time.realtimeSinceStartup + 0.1f;
		while (Time.realtimeSinceStartup < done) yield return null;

		elvoniaTools.StartGame();
	}

	void GameOver()
	{
		// Clearing lastButton keeps the GameOver click issued at the end of LevelBonusCR from
		// being rejected as a repeat; levelBonus 0 skips the time bonus.
		lastButton = string.Empty;
		
		levelBonus = 0;
		elvoniaTools.PlayMusic();

		StartCoroutine(LevelBonusCR());
	}
}
