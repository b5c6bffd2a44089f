/*
 * Persistent game-wide controller that survives scene loads. It keeps the run state ("title",
 * "playing", "paused", "gameOver", "levelWon"), score, clock, lives, XP, level, currency and item
 * prices, and saves progress to PlayerPrefs. Scene objects call its public methods. It reports
 * changes back by broadcasting messages to a GameObject named GameControl, or to HUD objects it
 * finds by name and caches. Awake restores saved values and sets up audio, then Start loads the
 * first scene and starts ads, social sign-in and promo; it also drives banner and interstitial
 * ads, leaderboards, sounds and camera shake.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ElvoniaTools : MonoBehaviour
{
	public string gameName;
	public string productName;
	/// <summary>
	/// Appended to gameName in Start to form the first scene name; left empty, the scene named
	/// gameName alone is loaded.
	/// </summary>
	public string firstLevel = string.Empty;
	public string version = "1.0";
	/// <summary>
	/// Selects which ad, social and link paths run; Awake turns "apple" into "google", and
	/// CheckSpecialBuild can overwrite it from the device model.
	/// </summary>
	public string platform= "google";
	public string adMobIDiOS = "YOUR_ADMOB_ID_IOS";
	public string adMobIDAndroid = "YOUR_ADMOB_ID_ANDROID";
	public string amazonAppKey = "YOUR_AMAZON_APP_KEY";
	public string chartboostiOS1 = "YOUR_CHARTBOOST_IOS_APP_ID";
	public string chartboostiOS2 = "YOUR_CHARTBOOST_IOS_APP_SIGNATURE";
	public string chartboostAndroid1 = "YOUR_CHARTBOOST_ANDROID_APP_ID";
	public string chartboostAndroid2 = "YOUR_CHARTBOOST_ANDROID_APP_SIGNATURE";
	public string chartboostAmazon1 = "YOUR_CHARTBOOST_AMAZON_APP_ID";
	public string chartboostAmazon2 = "YOUR_CHARTBOOST_AMAZON_APP_SIGNATURE";
	public string vungleiOS = string.Empty;
	public string vungleAndroid = string.Empty;
	[HideInInspector] public bool buttonReady = true;
	public AudioClip xpSoundClip;
	public AudioClip levelUpSoundClip;
	public Transform onscreenScorePrefab;
	public bool device2;
	/// <summary>
	/// appleScoreIDs also supplies the PlayerPrefs key suffix for best scores on every platform,
	/// indexed by scoreID; googleScoreIDs is read with the same index.
	/// </summary>
	public string[] appleScoreIDs;
	public string[] googleScoreIDs;
	
	public bool screenshot;
	public bool multiGame;
	/// <summary>
	/// Found by name on first use and cached; ResetHUD clears them so the next update searches the
	/// current scene again.
	/// </summary>
	private GameObject scoreHUD;
	private GameObject clockHUD;
	private GameObject livesHUD;
	private GameObject xpHUD;
	
	//Public vars
	[HideInInspector] public string state = "title";
	/// <summary>
	/// State that PauseGame(false) restores on resume.
	/// </summary>
	private string lastState = "title";
	[HideInInspector] public int startLives = 3;
	[HideInInspector] public int score;
	[HideInInspector] public int clock = 0;
	[HideInInspector] public int lives = 1;
	public int maxLevels = 20;
	[HideInInspector] public int level = 1;
	[HideInInspector] public string social;
	[HideInInspector] public bool levelledUp;
	[HideInInspector] public float xp;
	/// <summary>
	/// Divisor for incoming XP, recomputed from level by XPMultipler.
	/// </summary>
	[HideInInspector] public float xpMult = 10f;
	public bool adsOn = true;
	[HideInInspector] public bool showLinks = true;
	[HideInInspector] public string devicemodel = "default";
	private bool iAdConnected;
	private bool adPositionBottom;
	/// <summary>
	/// Minimum seconds between interstitial ads.
	/// </summary>
	private float adDelta = 10f;
	/// <summary>
	/// Time of the last ResetGame; a StartGame within 2 s of it sets autoRestart.
	/// </summary>
	private float restartTimer = 0;
	/// <summary>
	/// Time of the last pause toggle in Update, used as a 1 s debounce.
	/// </summary>
	private float pauseTimer = 0;
	[HideInInspector] public bool autoRestart;
	/// <summary>
	/// Score scale factor; 0 means unscaled in GetAdjustedScore.
	/// </summary>
	[HideInInspector] public int multiplier;
	[HideInInspector] public int maxMultiplier;
	[HideInInspector] public float musicVolume = 1f;
	/// <summary>
	/// Earliest real time at which the next interstitial may show.
	/// </summary>
	private float adTime;
	/// <summary>
	/// Interstitial attempts since AdsInit; its value picks which ad type runs.
	/// </summary>
	private int adCount;
	[HideInInspector] public string socialButton = string.Empty;
	/// <summary>
	/// In-memory item prices keyed by itemID, mirrored to PlayerPrefs under "item" + key.
	/// </summary>
	private Dictionary<string, int > items = new Dictionary<string, int >();
	/// <summary>
	/// Value ResetClock restores; 0 hides the clock HUD.
	/// </summary>
	[HideInInspector] public int clockStart;
	[HideInInspector] public bool newTopScore;
	[HideInInspector] public string hint = string.Empty;
	[HideInInspector] public int currency = 0;
	[HideInInspector] public bool cheatsOn;
	[HideInInspector] public int scoreID;
	
	/// <summary>
	/// audioMusic is the AudioSource already on this object; Awake adds the other three.
	/// </summary>
	private AudioSource audioMusic;
	private AudioSource audioEffects;
	private AudioSource audioBonus;
	private AudioSource audioBackground;
	
	public void ChangeHint(string newHint)
	{
		hint = newHint;
		PlayerPrefs.SetString("hint", hint);
	}
	
	public void HintDone(string newHint)
	{
		// Clears the hint only if it is still the one given, so finishing an older hint leaves a
		// newer one in place.
		if (hint == newHint)
		{
			ChangeHint(string.Empty);
		}
	}
	
	public int AddItem(string key, int value)
	{
		// An empty key returns the given value and saves nothing.
		if (key == string.Empty)
		{
			Debug.LogWarning("Need to add an itemID to the UIBuy script!!");
			return value;
		}
		// A stored value wins over the passed default, and the first call for a key saves that
		// default, so later calls with other defaults return the saved price.
		items[key] = PlayerPrefs.GetInt("item" +key, value);
		
		PlayerPrefs.SetInt("item" +key, items[key]);
		return items[key];
	}
	
	public int GetItemPrice(string key)
	{
		// Throws KeyNotFoundException unless AddItem or SetItemPrice has run for this key in this
		// session.
		return items[key];
	}
	
	public void SetItemPrice(string key, int value)
	{
		items[key] = value;
		PlayerPrefs.SetInt("item" + key, value);
	}
	
	public void MusicToggle()
	{
		if (musicVolume == 1f)
		{
			musicVolume = 0f;
		}
		else
		{
			musicVolume = 1f;
		}
		MusicAdjust(musicVolume);
	}
	
	/// <summary>
	/// Applies one volume to all four sources, so the toggle mutes effects too, then persists it
	/// and asks GameControl listeners to redraw.
	/// </summary>
	private void MusicAdjust(float newVolume)
	{
		musicVolume = newVolume;
		audioMusic.volume = musicVolume;
		audioEffects.volume = musicVolume;
		audioBonus.volume = musicVolume;
		audioBackground.volume = musicVolume;
		PlayerPrefs.SetFloat("musicVolume", musicVolume);
		
		GameObject gameControl = GameObject.Find("GameControl");
		if (gameControl)
		{
			gameControl.BroadcastMessage("RefreshDisplay", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void ResetHUD()
	{
		xpHUD = null;
		livesHUD = null;
		clockHUD = null;
		scoreHUD = null;
	}
	
	void Awake()
	{
		// Keeps this object across Application.LoadLevel so all state survives scene changes.
		DontDestroyOnLoad(this);
		useGUILayout = false;
		
		ImmersiveMode.AddCurrentActivity();
		
		if (platform == "apple")
		{
			platform = "google";
		}
		
		// Needs an AudioSource already on this object, and all four sources must exist before
		// MusicAdjust runs below.
		audioMusic = GetComponent<AudioSource>();
		audioEffects = gameObject.AddComponent<AudioSource>();
		audioBonus = gameObject.AddComponent<AudioSource>();
		audioBackground = gameObject.AddComponent<AudioSource>();
		
		//Grab Player Prefs
		level = PlayerPrefs.GetInt("level", 1);
		// XP is saved as a rounded int and loaded back as a float.
		xp = PlayerPrefs.GetInt("xp", 0);
		currency = PlayerPrefs.GetInt("currency", 0);
		musicVolume = PlayerPrefs.GetFloat("musicVolume", 1f);
		MusicAdjust(musicVolume);
		
		//Get Hint
		hint = PlayerPrefs.GetString("hint", string.Empty);
		
		//Begin XP control
		XPMultipler();
		
		//Check for Special Build
		CheckSpecialBuild ();
	}
	
	void Start()
	{
		// Loads gameName + firstLevel, e.g. "Runner" + "Menu" opens the scene "RunnerMenu".
		Application.LoadLevel(gameName + firstLevel);
		Application.targetFrameRate = 60;
		
		//Start the Ad Attack
		AdsInit();
		
		//Social Log In
		SocialInit();

		//Check to see if we need to connect to Promo Server
		PromoControl promoControl = GetComponent<PromoControl>();
		if (promoControl)
		{
			promoControl.StartPromo(gameName, platform);		
		}
	}
	
	public void ResetGame()
	{
		state = "title";
		restartTimer = Time.realtimeSinceStartup;
		GameObject gameControl = GameObject.Find("GameControl");
		if (gameControl)
		{
			gameControl.BroadcastMessage("ResetGame", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void StartGame()
	{
		if (state == "playing")
		{
			return;
		}
		
		// A start within 2 s of ResetGame counts as an immediate retry.
		if (Time.realtimeSinceStartup - restartTimer < 2f)
		{
			autoRestart = true;
		}
		
		state = "playing";
		score = 0;
		// AddScore(0) pushes the zeroed score to the HUD without playing a sound.
		AddScore(0, null);
		BannerAdHide();
		GameObject gameControl = GameObject.Find("GameControl");
		if (gameControl)
		{
			gameControl.BroadcastMessage("StartGame", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	void Update() 
	{	
		// Ignores further toggles for 1 s after each pause or resume.
		if (Time.realtimeSinceStartup - pauseTimer < 1f)
		{
			return;
		}
		if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Pause) || Input.GetKeyDown(KeyCode.Return) || eInput.rightPadRight || eInput.Select && state == "playing")
		{
			pauseTimer = Time.realtimeSinceStartup;
			
			if (state == "paused")
			{
				PauseGame(false);
			}
			else
			{
				PauseGame(true);
			}
		}
	}
	
	public void CheatWin()
	{
		clock = 10;
		// Sets score to 100 × xpMult − xp + 10, e.g. xpMult 10 and xp 20 give 990, then ends the
		// level as won.
		score = Mathf.RoundToInt((100f * xpMult) - xp + 10f);
		LevelWon();
	}
	
	public void PauseGame(bool pause)
	{
		// Pausing while paused and resuming while not paused are ignored, so lastState never
		// becomes "paused".
		if (state == "paused" && pause)
		{
			return;
		}
		
		if (state != "paused" && !pause)
		{
			return;
		}
		
		GameObject gameControl = GameObject.Find("GameControl");
		
		if (pause)
		{
			lastState = state;
			state = "paused";
			// timeScale 0 stops scaled time; the real-time timers in this class keep running.
			Time.timeScale = 0f;
			// Pausing from play shows the cheats or pause menu; pausing from any other state shows
			// the quit menu.
			if (lastState == "playing")
			{
				if (cheatsOn)
				{
					if (gameControl)
					{
						gameControl.BroadcastMessage("ShowMenu", "Cheats", SendMessageOptions.DontRequireReceiver);
					}
				}
				else
				{
					if (gameControl)
					{
						gameControl.BroadcastMessage("PauseMenu", SendMessageOptions.DontRequireReceiver);
					}
				}
			}
			else
			{
				if (gameControl)
				{
					gameControl.BroadcastMessage("QuitMenu", SendMessageOptions.DontRequireReceiver);
				}
			}
		}
		else
		{
			state = lastState;
			Time.timeScale = 1f;
			if (gameControl)
			{
				gameControl.BroadcastMessage("ReturnMenu", SendMessageOptions.DontRequireReceiver);
			}
		}	
	}
	
	public void Exit()
	{
		StartCoroutine("ExitCR");	
	}
	
	private IEnumerator ExitCR()
	{
		//Stop Game, wait 0.1 seconds and exit
		Time.timeScale = 0f;
        // Waits on real time because timeScale is 0 here, and a scaled-time wait would never
        // finish.
        float done = Time.realtimeSinceStartup + 0.1f;
        while (Time.realtimeSinceStartup < done)
        {
            yield return null;
        }
        Application.Quit();
	}
	
	private void CheckSpecialBuild()
	{
		// Matches lowercased device-model substrings in order and stops at the first match, so the
		// "amazon aftb" check must stay ahead of the general "amazon" one, which turns ads on.
		devicemodel = SystemInfo.deviceModel.ToLower();
		
		if (devicemodel.IndexOf("lg google tv") != -1)
		{
			devicemodel = "lgtv";
			adsOn = false;
		}
		else if (devicemodel.IndexOf("hkc p774a") != -1)
		{
			devicemodel = "clicknkids";
			platform = devicemodel;
			adsOn = false;
			showLinks = false;
		}
		else if (devicemodel.IndexOf("amazon aftb") != -1)
		{
			devicemodel = "firetv";
			platform = "amazon"; //Same APK as amazon
			adsOn = false;
		}
		else if (devicemodel.IndexOf("amazon") != -1 ||  devicemodel.IndexOf("widget 3000") != -1)
		{
			devicemodel = "amazon";
			platform = devicemodel;
			adsOn = true;
		}
		else if (devicemodel.IndexOf("nexus 7") != -1)
		{
			devicemodel = "nexus7";
			showLinks = true;
		}
		else if (devicemodel.IndexOf("gamestick") != -1)
		{
			devicemodel = "gamestick";
			platform = devicemodel;
			adsOn = false;
		}
		else if (devicemodel.IndexOf("ouya") != -1)
		{
			devicemodel = "ouya";
			platform = devicemodel;
			adsOn = false;
		}
		else if (devicemodel.IndexOf("ios") != -1)
		{
			devicemodel = "ios";
			platform = devicemodel;
		}
	}
	
	void iAdViewDidChange(bool iAdShowing)
	{
		iAdConnected = iAdShowing;
	}
	
	public void AdsInit()
	{
		if (!adsOn)
		{
			return;
		}
		
		// The amazon platform passes the Amazon Chartboost IDs; every other platform passes the
		// Android ones and registers AdMob test devices. The iOS IDs go in both cases.
		if (platform == "amazon")
		{
			Chartboost.init(chartboostAmazon1, chartboostAmazon2, chartboostiOS1, chartboostiOS2, true);		
		}
		else
		{
			AdMob.setTestDevices (new string[] {"TEST_DEVICE_ID_1", "TEST_DEVICE_ID_2", "TEST_DEVICE_ID_3" , "TEST_DEVICE_ID_4"});
			Chartboost.init(chartboostAndroid1, chartboostAndroid2, chartboostiOS1, chartboostiOS2, true);
		}
		
		// Caches the "default" and "video" interstitials and the more-apps page so later show
		// calls can find them.
		Chartboost.cacheInterstitial("default");
		Chartboost.cacheMoreApps("default");
		
		Chartboost.cacheInterstitial("video");
		
		// Vungle starts only when an Android app ID is set.
		if (vungleAndroid != string.Empty)
		{
			Vungle.init(vungleAndroid, vungleiOS);
		}		
		
		//Set counter and delta
		adCount = 0;
		// The first interstitial cannot show until adDelta seconds after init.
		adTime = Time.realtimeSinceStartup + adDelta;
	}
	
	public void InterstitialShow()
	{
		if (!adsOn)
		{
			return;
		}

		//Don't show if delta not passed
		if (Time.realtimeSinceStartup < adTime)
		{
			return;
		}
		
		// Each attempt past the delay restarts the delay and bumps the counter, even when nothing
		// is cached to show.
		UpdateAdCounter();
		
		// Outside amazon, every 4th attempt is a video: counts 4, 12 and 20 use Vungle when an ad
		// is ready, while 8 and 16 use the Chartboost video. Other counts use the default
		// interstitial, and a missing cache starts caching instead of showing.
		if (platform != "amazon" && adCount > 0 && adCount % 4 == 0 )
		{
			if (Vungle.isAdvertAvailable() && adCount % 8 != 0)
			{
				Vungle.displayAdvert(true);
			}
			else
			{
				if (Chartboost.hasCachedInterstitial("video"))
				{
					Chartboost.showInterstitial("video");
				}		
				else
				{
					Chartboost.cacheInterstitial("video");	
				}
			}
		}
		else
		{
			if (Chartboost.hasCachedInterstitial("default"))
			{
				Chartboost.showInterstitial("default");
			}
			else
			{
				Chartboost.cacheInterstitial("default");
			}
		}
	}
	
	private void UpdateAdCounter()
	{
		//Update Delta
		adTime = Time.realtimeSinceStartup + adDelta;
		//Update Counter
		adCount++;
	}
	
	public void BannerAdShow(bool bottom)
	{
		if (!adsOn)
		{
			return;
		}
		
		// Stops the repeating hide started by BannerAdHide so the new banner is not destroyed.
		CancelInvoke("BannerAdHideAgain");
		
		adPositionBottom = bottom;
		
		AdMobShow();
	}
	
	private void AdMobShow()
	{
		if (!adsOn)
		{
			return;
		}
		
		// Banners are created only on the google platform.
		if (platform == "google")
		{
			if (adPositionBottom)
			{
				AdMob.createBanner(adMobIDiOS, adMobIDAndroid, AdMobBanner.SmartBanner, AdMobLocation.BOTTOM_CENTER);
			}
			else
			{
				AdMob.createBanner(adMobIDiOS, adMobIDAndroid, AdMobBanner.SmartBanner, AdMobLocation.TOP_CENTER);	
			}
		}
	}
	
	public void BannerAdHide()
	{
		CancelInvoke("AdMobShow");
		// Destroys the banner every 2 s, starting after 0.1 s, until BannerAdShow cancels it.
		InvokeRepeating("BannerAdHideAgain", 0.1f, 2f);
	}
	
	private void BannerAdHideAgain()
	{
		if (!adsOn)
		{
			return;
		}
		
		if (platform != "amazon")
		{
			AdMob.destroyBanner();	
		}
	}
	
	private void RefreshDisplay()
	{

	}
	
	#region Social Stuff
	
	void SocialInit()
	{	
		// amazon signs in through Unity's Social API with a callback; any other platform uses Play
		// Games and sets social to "google" right away, before sign-in finishes.
		if (platform == "amazon")
		{
			Social.localUser.Authenticate(SocialProcessAuthentication);
		}
		else
		{
			PlayGameServices.authenticate();
			PlayGameServices.setAchievementToastSettings(GPGToastPlacement.GPG_TOAST_BOTTOM,50);
			social = "google";
		}
	}
	
	void SocialProcessAuthentication (bool success)
	{
		if (success) 
		{
			if (platform == "apple")
			{
				social = "gameCenter";		
			}
			else
			{
				social = "gameCircle";
			}
			RefreshDisplay();
		}
		else 
		{
			Debug.Log("Failed to authenticate");
			social = "none";
			RefreshDisplay();
		}
	}
	
	public void ClearPrefs()
	{
		PlayerPrefs.DeleteAll();
	}
	
	public int GetBestScore()
	{
		// An empty or too short appleScoreIDs array throws IndexOutOfRangeException here.
		return PlayerPrefs.GetInt("bestScore" + appleScoreIDs[scoreID], 0);
	}
	
	public int GetBestScore(int whichID)
	{
		return PlayerPrefs.GetInt("bestScore" + appleScoreIDs[whichID], 0);
	}
	
	void SocialSave()
	{	
		// The local best updates first; a zero score then returns before any online report.
		if (score > GetBestScore(scoreID))
		{
			newTopScore = true;
			PlayerPrefs.SetInt("bestScore" + appleScoreIDs[scoreID], score);
		}
		
		if (score == 0)
		{
			return;
		}
		
		if (social == "gameCenter")
		{
			// gameCenter reports to the board for scoreID, while gameCircle always reports to the
			// single "score" board.
			Social.ReportScore(Mathf.CeilToInt(score), appleScoreIDs[scoreID], SocialProcessScore);
		}
		else if (social == "gameCircle")
		{
			Social.ReportScore(Mathf.CeilToInt(score), "score", SocialProcessScore);
		}
		
		if (social == "google")
		{
			PlayGameServices.submitScore(googleScoreIDs[scoreID], Mathf.CeilToInt(score));
		}
	}
	
	void SocialProcessScore(bool result) 
	{
		MonoBehaviour.print("GameCenter result: " + result);
	}
	
	public void SocialShow()
	{
		if (social == "gameCenter" || social == "gameCircle")
		{
			Social.ShowLeaderboardUI();
		}
		else if (social == "google")
		{
			if (PlayGameServices.isSignedIn())
			{
				// Each press alternates between leaderboard and achievements; socialButton names
				// the next view, and GameControl listeners are told to redraw.
				if (socialButton == string.Empty)
				{
					PlayGameServices.showLeaderboard(googleScoreIDs[scoreID], GPGLeaderboardTimeScope.GPG_ALL_TIME);
					socialButton = "Achievements";
				}
				else
				{
					PlayGameServices.showAchievements();
					socialButton = string.Empty;
				}

				GameObject gameControl = GameObject.Find("GameControl");
				if (gameControl)
				{
					gameControl.BroadcastMessage("RefreshDisplay", SendMessageOptions.DontRequireReceiver);
				}
			}
			else
			{
				//Login to google play
				PlayGameServices.authenticate();
			}
		}
	}
	
	public void SocialAddAchievement(string id)
	{
		// Without a Play Games sign-in the unlock is dropped.
		if (PlayGameServices.isSignedIn())
		{
			PlayGameServices.unlockAchievement(id, true);
		}
	}
	#endregion
	
	public void SetMultiplier(int newMultiplier)
	{
		multiplier = newMultiplier;
		// maxMultiplier keeps the highest value in this scene; OnLevelWasLoaded resets it.
		if (multiplier > maxMultiplier)
		{
			maxMultiplier =  multiplier;
		}
		
	}
	
	private int GetAdjustedScore(float howMuch)
	{
		//adjust number
		int newHowMuch = Mathf.RoundToInt(howMuch);
		// With multiplier 0, 2.4 gives 2; with multiplier 3, it gives round(7.2) = 7.
		if (multiplier != 0)
		{
			newHowMuch = Mathf.RoundToInt(howMuch * multiplier);
		}
		
		return newHowMuch;
	}
	
	public void ShowScore(float howMuch, Vector3 showPos)
	{
		// Spawns a label at showPos with the same adjusted amount AddScore would add, e.g. "+7";
		// zero or negative amounts spawn nothing.
		if (onscreenScorePrefab && howMuch > 0)
		{
			Transform scoreAdded = Instantiate(onscreenScorePrefab, showPos, Quaternion.identity) as Transform;
			scoreAdded.gameObject.BroadcastMessage("ChangeScore", "+" + GetAdjustedScore(howMuch), SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void AddScore(float howMuch = 0, AudioClip scoreSound = null)
	{
		score += GetAdjustedScore(howMuch);
		// Negative amounts can lower the score, but never below 0.
		if (score < 0)
		{
			score = 0;
		}

		//PLAY SCORE SOUND
		if (howMuch > 0)
		{
			// Only gains play the sound.
			PlaySound(scoreSound);
		}
		
		//UPDATE UI
		//GameScore script in game scene should listen for "UpdateLabel"
		if (scoreHUD == null)
		{
			scoreHUD = GameObject.Find("GameScore");
		}
		if (scoreHUD)
		{
			// The score is sent as a string.
			scoreHUD.BroadcastMessage("UpdateLabel", string.Empty + score, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void ResetClock()
	{
		clock = clockStart;
		// AddClock(0) only refreshes the HUD.
		AddClock(0);
	}
	
	public void AddClock(int howMuch = 0)
	{
		clock += howMuch;
		if (clock <= 0)
		{
			clock = 0;
		}
		
		//Update Clock UI
		if (clockHUD == null)
		{
			clockHUD = GameObject.Find("GameClock");
		}
		
		if (clockHUD)
		{
			// With clockStart 0 the clock HUD is deactivated instead of updated.
			if (clockStart == 0)
			{
				clockHUD.SetActive(false);
			}
			else
			{
				clockHUD.BroadcastMessage("UpdateLabel", string.Empty + clock, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	public void AddLives(int howMuch = 0)
	{
		lives += howMuch;
		if (lives <= 0)
		{
			lives = 0;
		}
		
		//Update Lives UI
		if (livesHUD == null)
		{
			livesHUD = GameObject.Find("GameLives");
		}
		
		if (livesHUD)
		{
			// Unlike score and clock, UpdateLabel carries no value here.
			livesHUD.BroadcastMessage("UpdateLabel", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void AddCurrency(int howMuch)
	{
		currency += howMuch;
		if (currency <= 0)
		{
			currency = 0;
		}
		
		PlayerPrefs.SetInt("currency", currency);
	}
	
	private void LevelUp()
	{
		level++;
		// Level caps at maxLevels; at the cap the call still resets xp and replays the level-up
		// effects.
		if (level > maxLevels)
		{
			level = maxLevels;
		}
		
		// XP above 100 is dropped, not carried into the new level.
		xp = 0f;
		XPMultipler();
		
		//Update Level UI
		GameObject gameControl = GameObject.Find("GameControl");
		if (gameControl)
		{
			gameControl.BroadcastMessage("SetXPLevels", SendMessageOptions.DontRequireReceiver);
		}
		
		PlayerPrefs.SetInt("level", level);
		PlayerPrefs.SetInt("xp", Mathf.RoundToInt(xp));
		
		//Play Level UP Sound
		if (levelUpSoundClip)
		{
			PlaySound(levelUpSoundClip);
		}
		
		//Show Level UP Overlay, use levelledUp bool
		levelledUp = true;
		RefreshDisplay();
	}
	
	private void XPMultipler()
	{
		// 2 × level clamped to 2.5–100: level 1 gives 2.5, level 10 gives 20, and level 50 or
		// higher gives 100.
		xpMult = Mathf.Clamp(2f * level, 2.5f, 100f);
	}
	
	public void ClearAndSavePrefs()
	{
		PlayerPrefs.DeleteAll();
		// Level and XP are written back after the wipe and best scores are set to 0; other keys,
		// such as currency, items, hint and volume, stay cleared.
		SavePrefs();
	}
	
	private void SavePrefs()
	{
		//Save Level
		PlayerPrefs.SetInt("level", level);
		//Save XP
		PlayerPrefs.SetInt("xp", Mathf.RoundToInt(xp));
		
		//Save Scores
		for (int i = 0; i < appleScoreIDs.Length; i++)
		{
			PlayerPrefs.SetInt("bestScore" + appleScoreIDs[i], 0);		
		}
	}
	
	public void AddXP(float howMuch)
	{
		//Add XP Amount
		xp += howMuch / xpMult;
		if (xp <= 0)
		{
			xp = 0;
		}
		PlayerPrefs.SetInt("xp", Mathf.RoundToInt(xp));
		
		//Start XP Sound
		audioBonus.pitch = 1 + (xp / 100);
		if (!audioBonus.isPlaying)
		{
			audioBonus.loop = true;
			audioBonus.clip = xpSoundClip;
			audioBonus.Play();
		}
		//Check if leveling Up
		if (xp >= 100f)
		{
			// LevelUp resets xp, so the HUD update below shows the new level starting from zero.
			LevelUp();
		}
		
		//Update XP UI
		if (xpHUD == null)
		{
			xpHUD = GameObject.Find("GameXP");
		}
		if (xpHUD)
		{
			xpHUD.BroadcastMessage("UpdateLabel", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void XPDone()
	{
		audioBonus.Stop();
	}
	
	public void GameOver()
	{
		// Only a running game can end, so repeated calls are ignored.
		if (state != "playing")
		{
			return;
		}
		
		state = "gameOver";
		GameObject gameControl = GameObject.Find("GameControl");
		if (gameControl)
		{
			gameControl.BroadcastMessage("GameOver", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void SaveScores()
	{
		SocialSave();
	}
	
	public void LevelWon()
	{
		if (state != "playing")
		{
			return;
		}
		
		state = "levelWon";
		GameObject gameControl = GameObject.Find("GameControl");
		if (gameControl)
		{
			gameControl.BroadcastMessage("LevelWon", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void ShowAds()
	{
		BannerAdShow(false);
		InterstitialShow();
	}
	
	public void VistURL(string whichURL)
	{
		// Links stay disabled on builds where CheckSpecialBuild cleared showLinks.
		if (!showLinks)
		{
			return;
		}
		Application.OpenURL(whichURL);
	}
	
	public void MoreGames()
	{
		if (!showLinks)
		{
			return;
		}
		Chartboost.showMoreApps("default");
	}
	
	public void PromoGet()
	{
		if (!showLinks)
		{
			return;
		}
		Application.OpenURL(PromoControl.offerURL);
	}
	
	public void ButtonTimer(float delayTime)
    {
        StartCoroutine(ButtonTimerCR(delayTime));
    }

    private IEnumerator ButtonTimerCR(float delayTime)
    {
        // Counts in real time, so the delay still ends while the game is paused.
        buttonReady = false;
        float done = Time.realtimeSinceStartup + delayTime;
        while (Time.realtimeSinceStartup < done)
        {
            yield return null;
        }
        buttonReady = true;
    }
	
	public void PlaySound(AudioClip myClip)
	{
		audioEffects.PlayOneShot(myClip);
	}
	
	public void PlayMusic(AudioClip music = null)
	{
		audioMusic.clip = music;
		audioMusic.loop = true;
		audioMusic.Play();
	}
	
	public void PlayBGSound(AudioClip music)
	{
		audioBackground.clip = music;
		audioBackground.loop = true;
		audioBackground.Play();
	}
	
	private float cameraShake;
	private Transform mainCamera;
	private Vector3 mainCameraOrigPos;
	
	public void ShakeCamera(float howMuch)
	{
		CancelInvoke("UpdateCameraShake");
		cameraShake = howMuch;
		// Restarting mid-shake records the current, possibly offset position as the new center.
		mainCamera = Camera.main.transform;
		mainCameraOrigPos = mainCamera.position;
		InvokeRepeating("UpdateCameraShake", 0, 0.01f);
	}
	
	private void UpdateCameraShake()
	{
		//Decrement
		cameraShake -= 0.005f;
		// Shrinks by 0.005 per 0.01 s tick, so 0.1 lasts 20 ticks; the last tick uses a zero
		// offset and puts the camera back at its recorded position.
		if (cameraShake <= 0)
		{
			cameraShake = 0f;
			CancelInvoke("UpdateCameraShake");
		}
		
		//Move camera
		mainCamera.position = mainCameraOrigPos + new Vector3(Random.Range(-cameraShake, cameraShake), Random.Range(-cameraShake, cameraShake), Random.Range(-cameraShake, cameraShake));
	}
	
	public void OrientationInit(bool portrait = false, bool landscape = false)
	{
	}
	
	private void AdjustOrientation()
	{
		//Allow autorotation
		Screen.orientation = ScreenOrientation.AutoRotation;
	}
	
	/// <summary>
	/// Clears per-scene results and broadcasts MakeScreenSafe to this object and its children after
	/// each scene load.
	/// </summary>
	private void OnLevelWasLoaded(int mylevel)
	{
		newTopScore = false;
		maxMultiplier = 0;
		BroadcastMessage("MakeScreenSafe", SendMessageOptions.DontRequireReceiver);
	}
}
