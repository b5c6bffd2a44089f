// Jobs J01 to J14 of JOBS.md, each run from the start of the game as a player plays it, then the rules
// those runs do not reach.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each run steps the game frame by frame through the Play helpers, then checks Menus, Tools and
/// the lines the plugins printed to Host.printed.
/// </summary>
public class Jobs01To14 : Play
{
	/// <summary>Sits on GameControl and notes the messages its scripts get.</summary>
	class Ear : MonoBehaviour
	{
		/// <summary>
		/// Kept in arrival order, so Last() is the most recent message and Count tallies repeats.
		/// </summary>
		public List<string> heard = new List<string>();

		/// <summary>
		/// SendMessage finds these by name, so an Ear added to GameControl hears every message sent
		/// there from the moment it is added, and none sent before.
		/// </summary>
		void ButtonClicked(string button) { heard.Add("ButtonClicked " + button); }
		void BuyItem(string item) { heard.Add("BuyItem " + item); }
		void ShowMenu(string menu) { heard.Add("ShowMenu " + menu); }
		/// <summary>
		/// The float prints in its shortest form: a speed of 4 gives "SetScrollSpeed 4" and a stop
		/// gives "SetScrollSpeed 0", the strings the runs compare against.
		/// </summary>
		void SetScrollSpeed(float speed) { heard.Add("SetScrollSpeed " + speed); }
	}

	static Ear Listen() { return GameObject.Find("GameControl").AddComponent<Ear>(); }

	/// <summary>
	/// Exact matches only, so "ButtonClicked Start" and "ButtonClicked StartX" are counted apart.
	/// </summary>
	static int Count(Ear ear, string message) { return ear.heard.Count(h => h == message); }

	static void Key(KeyCode key) { Program.Hold(key, Host.frameTime); }

	static float X(string name) { return GameObject.Find(name).transform.position.x; }

	static bool Printed(string line) { return Host.printed.Contains(line); }

	/// <summary>Steps frames until the run is over, at most the given seconds.</summary>
	static void WaitForGameOver(float seconds)
	{
		// At 60 frames a second, 8 s allows at most 480 frames; the loop also stops as soon as the
		// state leaves "playing", and the assertion then fails if it became anything but
		// "gameOver", such as "paused".
		for (int i = 0; i < seconds * 60 && Tools.state == "playing"; i++) Host.Frame();
		Assert.Equal("gameOver", Tools.state);
	}

	[Fact]
	public void J01_Start_a_game()
	{
		Host.Load("ZombieJetpack");
		Host.Frame();
		Assert.Equal("ZombieJetpackSplash", Application.loadedLevelName);
		Assert.NotNull(Tools);
		Host.Frame();
		Assert.Equal("ZombieJetpack", Application.loadedLevelName);
		Assert.Equal(new Color(0.1f, 0.1f, 0.2f), Camera.main.backgroundColor);
		Host.Frame();
		Assert.Equal(new[] { "Black" }, Menus);
		// Menus, summed: Black on the first frame, Splash by 0.2 s, still no Title at 3.8 s, and
		// Title by 4.2 s.
		Wait(0.2f);
		Assert.Equal(new[] { "Splash" }, Menus);
		Wait(3.6f);
		Assert.DoesNotContain("Title", Menus);
		Wait(0.4f);
		Assert.Contains("Title", Menus);

		AudioClip music = new AudioClip();
		// A LevelData built into the running level is expected to take over the camera colour and
		// the clock start, and to start its music between 0.4 and 0.6 s later.
		Host.Build(() =>
		{
			LevelData level = new GameObject("Level").AddComponent<LevelData>();
			level.backgroundColor = Color.red;
			level.clock = 45;
			level.music = music;
		});
		Assert.Equal(Color.red, Camera.main.backgroundColor);
		Assert.Equal(45, Tools.clockStart);
		AudioSource musicSource = Tools.GetComponent<AudioSource>();
		Wait(0.4f);
		Assert.False(musicSource.isPlaying);
		Wait(0.2f);
		Assert.True(musicSource.isPlaying && musicSource.clip == music);

		Host.Build(() => new GameObject("Chooser").AddComponent<GameChooser>().gameName = "Endless");
		Host.Frame();
		Assert.Equal("Endless", Application.loadedLevelName);
		// Loading another level must not leave a second ElvoniaTools behind.
		Assert.Single(Object.FindObjectsOfType<ElvoniaTools>());
	}

	// Each controller (or, where it has none, the camera's LevelData) sends an opened game to its splash.
	[Theory]
	[InlineData("Panda", "SplashPanda", "Panda")]
	[InlineData("Cyberpunk", "SplashCyberpunk", "Cyberpunk")]
	[InlineData("SmellyDog", "SmellyDogSplash", "SmellyDog")]
	[InlineData("Halloweeen", "HalloweeenSplash", "HalloweeenLevel1")]
	public void J01_Each_game_opened_without_services_goes_through_its_splash(string game, string splash, string back)
	{
		Host.Load(game);
		Host.Frame();
		Assert.Equal(splash, Application.loadedLevelName);
		Wait(0.1f);
		// The splash hands back within 0.1 s, and not always to the scene it came from: Halloweeen
		// returns to HalloweeenLevel1.
		Assert.Equal(back, Application.loadedLevelName);
		Assert.Single(Object.FindObjectsOfType<ElvoniaTools>());
		Assert.Single(Object.FindObjectsOfType<Menu>());
	}

	[Fact]
	public void J02_Menus()
	{
		Open("Endless");
		Assert.Equal(new[] { "Title" }, Menus);
		Assert.NotNull(GameObject.Find("Copyright"));
		Assert.Null(GameObject.Find("Restart"));
		// MenuTransform gives the GameOver menu's root, so the Glow built below becomes one of its
		// children.
		Transform over = Find<Menu>("GameControl").MenuTransform("GameOver");
		UITweener extra = null;
		// Glow is in tween group 1 and starts playing backwards, so the checks below show which
		// tweens ShowMenu and a hide turn around.
		Host.Build(() =>
		{
			GameObject glow = new GameObject("Glow");
			glow.transform.parent = over;
			extra = glow.AddComponent<UITweener>();
			extra.tweenGroup = 1;
			extra.forward = false;
		});

		Send("GameControl", "ShowMenu", "GameOver");
		Host.Frame();
		// Showing GameOver reverses Title's tween and plays both GameOver tweens forward; Title
		// stays listed until 1 s later.
		Assert.False(Find<UITweener>("Title").forward);
		Assert.True(over.GetComponent<UITweener>().forward && extra.forward);
		Assert.Equal(new[] { "Title", "GameOver" }, Menus);
		Wait(1f);
		Assert.Equal(new[] { "GameOver" }, Menus);
		Assert.NotNull(GameObject.Find("Restart"));

		Send("GameControl", "ShowMenuFade", "Pause");
		Wait(0.5f);
		Assert.Contains("Fade", Menus);
		Assert.DoesNotContain("Pause", Menus);
		// Hiding GameOver reverses its own tween but leaves the group-1 Glow playing forward.
		Assert.False(over.GetComponent<UITweener>().forward);
		Assert.True(extra.forward);
		// Fade is up at 0.5 s with Pause not yet shown; by 2 s only Pause remains.
		Wait(1.5f);
		Assert.Equal(new[] { "Pause" }, Menus);

		// Fade is shown by 0.3 s and gone by 1 s, leaving Pause as it was.
		Send("GameControl", "FadeInOut");
		Wait(0.3f);
		Assert.Contains("Fade", Menus);
		Wait(0.7f);
		Assert.Equal(new[] { "Pause" }, Menus);

		// A name no menu has hides the current menu and shows nothing in its place.
		Send("GameControl", "ShowMenu", "Nowhere");
		Wait(1.1f);
		Assert.Empty(Menus);
	}

	[Fact]
	public void J03_Buttons()
	{
		Open("ZombieJetpack");
		Ear ear = Listen();
		Tap("Start");
		Assert.Equal(new[] { "ButtonClicked Start" }, ear.heard.Where(h => h.StartsWith("ButtonClicked")));
		Assert.Equal(new[] { "Promo" }, Menus);

		// With actionMethod changed, PromoClose sends BuyItem with its own name instead of
		// ButtonClicked, so nothing closes the promo.
		Find<eUIButton>("PromoClose").actionMethod = "BuyItem";
		Tap("PromoClose");
		Assert.Equal("BuyItem PromoClose", ear.heard.Last());
		Assert.Equal(0, Count(ear, "ButtonClicked PromoClose"));
		Assert.Equal(new[] { "Promo" }, Menus);

		// A CheckForPress pad turns a key press into one "ButtonClicked Tap", which starts the run
		// from the Promo menu.
		Host.Build(() => new GameObject("Pad").AddComponent<CheckForPress>());
		Key(KeyCode.LeftArrow);
		Assert.Equal(1, Count(ear, "ButtonClicked Tap"));
		Assert.Equal("playing", Tools.state);
	}

	// With keys, Right on the selected button moves the selection to its right neighbour; confirm presses it.
	[Fact]
	public void J03_Keys_move_the_selection()
	{
		Open("ZombieJetpack");
		Transform title = Find<Menu>("GameControl").MenuTransform("Title");
		eUIButton start = title.Cast<Transform>().First(t => t.name == "Start").GetComponent<eUIButton>();
		start.selectOnRight = title.Cast<Transform>().First(t => t.name == "MoreGames").GetComponent<eUIButton>();
		// Selected while switched off, Start holds the selection idle.
		start.enabled = false;
		UICamera.selectedObject = start.gameObject;
		start.showDelay = 0;
		start.enabled = true;
		Ear ear = Listen();
		// Half a second with the selection held brings no message: selecting alone clicks nothing.
		Wait(0.5f);
		Assert.Empty(ear.heard);
		// Right moves the selection to selectOnRight, MoreGames, still without a click.
		Key(KeyCode.RightArrow);
		Host.Frame();
		Assert.Equal(start.selectOnRight.gameObject, UICamera.selectedObject);
		Assert.Empty(ear.heard);
		Wait(0.5f);
		// Space then clicks the selected MoreGames once.
		Key(KeyCode.Space);
		Host.Frame();
		Assert.Equal(new[] { "ButtonClicked MoreGames" }, ear.heard.Where(h => h.StartsWith("ButtonClicked")));
	}

	[Fact]
	public void J04_Play_a_run_ZombieJetpack()
	{
		StartRun("ZombieJetpack");
		Assert.Equal("playing", Tools.state);
		Assert.Equal(new[] { "Game" }, Menus);
		float x = X("ScoreB");
		Wait(1f);
		// ScoreB moves 4 units left in 1 s, matching the scroll speed of 4 sent again on reset
		// below; the check is to one decimal.
		Assert.Equal(x - 4f, X("ScoreB"), 1);
		Assert.Equal(1, Tools.score);
		Ear ear = Listen();

		// A zombie walks into the player: a chomp is worth a point.
		Host.Build(() =>
		{
			GameObject zombie = new GameObject("Zombie");
			zombie.transform.parent = GameObject.Find("World").transform;
			// Parented to World at x -2.4, so it scrolls along with the level toward the player.
			zombie.transform.position = new Vector3(-2.4f, -2, 0);
			zombie.AddComponent<Rigidbody2D>().fixedAngle = true;
			zombie.AddComponent<BoxCollider2D>();
			new GameObject("Sprite").AddComponent<Animator>().transform.parent = zombie.transform;
			zombie.AddComponent<ZombieNPC>().explodeObject = Host.Prefab("Splat").transform;
		});
		Wait(1f);
		Assert.Equal(2, Tools.score);

		WaitForGameOver(8f);
		// The stop is sent once however long the run has been over.
		Assert.Equal(1, Count(ear, "SetScrollSpeed 0"));
		// The GameOver menu comes between 1.9 and 2.1 s after the run ends, with the banner and
		// interstitial calls printed by then.
		Wait(1.9f);
		Assert.DoesNotContain("GameOver", Menus);
		Wait(0.2f);
		Assert.Contains("GameOver", Menus);
		Assert.True(Printed("AdMob: banner SmartBanner at TOP_CENTER") && Printed("Chartboost: show interstitial default"));

		Wait(1f);
		// Restart goes back to the Start menu in the title state, with Damage back at x 30 and
		// scrolling sent again at 4.
		Tap("Restart");
		Assert.Equal(new[] { "Start" }, Menus);
		Assert.Equal("title", Tools.state);
		Assert.Equal(30f, X("Damage"), 3);
		Assert.Equal("SetScrollSpeed 4", ear.heard.Last());
		Assert.Empty(Host.errors);
	}

	// Starting again within 2 s of a reset marks a quick player: the next Restart skips the Start menu.
	[Fact]
	public void J04_Restart_soon_after_a_reset_restarts_at_once()
	{
		StartRun("ZombieJetpack");
		Tools.GameOver();
		Wait(3.5f);
		Tap("Restart", 1.5f);
		Tap("Tap", 1f);
		// The tap came soon enough after the reset to set autoRestart, so the second Restart skips
		// Start and goes straight into a run.
		Assert.True(Tools.autoRestart);
		Tools.GameOver();
		Wait(3.5f);
		Tap("Restart", 1f);
		Assert.Equal("playing", Tools.state);
		Assert.Contains("Game", Menus);
		Assert.DoesNotContain("Start", Menus);
	}

	[Fact]
	public void J05_Play_a_run_Panda()
	{
		Open("Panda");
		Panda panda = Find<Panda>("GameControl");
		// Lowered from the default so the cap is reached within the 4.5 s waited below.
		panda.maxScrollSpeed = 5.3f;
		SpriteRenderer hat = Find<SpriteRenderer>("Hat");
		Assert.Equal("hats_witch", hat.sprite.name);
		Tap("Start", 3f);
		Tap("PromoClose");
		Tap("Tap", 0.1f);
		Find<PandaPlayer>("Player").explodeObject = Host.Prefab("Boom").transform;
		// Standing on the platform scores once.
		Assert.Equal(1, Tools.score);
		// On landing, the platform's Activated child is found and Idle is not.
		Assert.True(GameObject.Find("Activated") && !GameObject.Find("Idle"));
		Wait(2.5f);
		// From the starting 5, the speed has risen by 0.2 after 2.5 s; 2 s later it stops at
		// maxScrollSpeed 5.3 instead of climbing further.
		Assert.Equal(5.2f, panda.scrollSpeed, 3);
		Assert.Equal(2, Tools.score);
		Wait(2f);
		Assert.Equal(5.3f, panda.scrollSpeed, 3);

		WaitForGameOver(6f);
		Wait(2.2f);
		Assert.Contains("GameOver", Menus);
		Wait(1f);
		Tap("Restart");
		Assert.Equal(new[] { "Start" }, Menus);
		Assert.Equal("title", Tools.state);
		// The reset brings the speed back to 5 and the Sprite child back to the player's x.
		Assert.Equal(5f, panda.scrollSpeed);
		Assert.Equal(X("Player"), X("Sprite"));
		// A hat drawn from the list (the seeded draw is not the witch's); the saved hat stays.
		Assert.Contains(hat.sprite, Find<Hats>("Player").hats);
		Assert.NotEqual("hats_witch", hat.sprite.name);
		Assert.Equal("hats_witch", PlayerPrefs.GetString("activehat"));

		// With multiGame on, MoreGames loads the next game, Cyberpunk, in the title state.
		Tools.multiGame = true;
		Tap("MoreGames");
		Assert.Equal("Cyberpunk", Application.loadedLevelName);
		Assert.Equal("title", Tools.state);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void J06_Play_a_run_Cyberpunk()
	{
		StartRun("Cyberpunk");
		Find<CyberpunkPlayer>("Player").explodeObject = Host.Prefab("Boom").transform;
		Cyberpunk cyberpunk = Find<Cyberpunk>("GameControl");
		Assert.Equal(new[] { "Game" }, Menus);
		float speed = cyberpunk.scrollSpeed;
		Wait(2f);
		Assert.True(Find<Animator>("Sprite").GetBool("grounded"));
		// After 2 s the player stands grounded and the speed has risen by 0.2.
		Assert.Equal(speed + 0.2f, cyberpunk.scrollSpeed, 3);
		Assert.Equal(1, Tools.score);

		// The line a unit ahead of the player (at x -4) sees the obstacle before the bodies touch (at -3).
		WaitForGameOver(8f);
		// Ended by the line ahead, Damage is still to the right of x -2.9, short of the bodies
		// touching at -3.
		Assert.True(X("Damage") > -2.9f);
		Wait(2.2f);
		Assert.Contains("GameOver", Menus);
		Wait(1f);
		Tap("Restart");
		Assert.Equal(new[] { "Start" }, Menus);
		Assert.Equal(5f, cyberpunk.scrollSpeed);
		Assert.Equal(30f, X("Damage"), 3);
		// The exploded sprite is back on the player.
		Assert.Equal(X("Player"), X("Sprite"));

		Tools.multiGame = true;
		// From Cyberpunk, MoreGames loads ZombieJetpack, so the three games follow one another.
		Tap("MoreGames");
		Assert.Equal("ZombieJetpack", Application.loadedLevelName);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void J07_Endless_run_and_store_links()
	{
		StartRun("Endless");
		Assert.Equal(new[] { "Game" }, Menus);
		Wait(1.5f);
		Assert.Equal(1, Tools.score);
		WaitForGameOver(8f);
		// Scrolling halts at game over.
		float x = X("ScoreA");
		Wait(3.5f);
		Assert.Equal(x, X("ScoreA"));
		Assert.Equal(new[] { "GameOver" }, Menus);
		// Each store button opens its link, recorded in Application.openedURLs in the order
		// tapped.
		Tap("Google");
		Tap("Amazon");
		Assert.Equal(new[] { "http://games-studio.example/android/zj", "http://games-studio.example/amazon/zj" }, Application.openedURLs);
		Tap("Restart");
		Assert.Equal(new[] { "Start" }, Menus);
		Assert.Equal("title", Tools.state);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void J08_Play_a_run_SlideyFinger()
	{
		// SlideyFinger's promo has no close button, so the player takes the offer.
		Open("SlideyFinger");
		Tap("Start", 3f);
		Tap("PromoGet");
		Tap("Tap", 1f);
		// The resting finger, mid-screen, holds the player where the obstacles pass.
		Assert.Equal(new Vector2(-4, 1), (Vector2)GameObject.Find("Player").transform.position);
		Assert.Equal(new[] { "Game" }, Menus);
		Assert.Equal(0, Tools.score);
		Wait(1.5f);
		// A point comes between 1 and 1.5 s into the run.
		Assert.Equal(1, Tools.score);
		// Paused twice, the Resume button resumes both times.
		for (int i = 0; i < 2; i++)
		{
			// Escape pauses; after 1.5 s the Resume button is up to tap.
			Key(KeyCode.Escape);
			Wait(1.5f);
			Tap("Resume");
			Assert.Equal("playing", Tools.state);
		}
		WaitForGameOver(8f);
		Wait(3.5f);
		Assert.Equal(new[] { "GameOver" }, Menus);
		Tap("Restart");
		Assert.Equal(new[] { "Start" }, Menus);
		Assert.Equal(30f, X("Damage"), 3);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void J09_Play_a_run_FlappyAlien()
	{
		StartRun("FlappyAlien");
		Assert.Equal("playing", Tools.state);
		Assert.Equal(new[] { "Game" }, Menus);
		float x = X("Damage");
		Wait(1f);
		Assert.Equal(x - 4f, X("Damage"), 1);
		// The player runs into the obstacle and ends the run through ElvoniaTools.
		WaitForGameOver(14f);
		Host.Frame();
		// Unlike ZombieJetpack's 2 s wait, the GameOver menu is up one frame after the run ends.
		Assert.Contains("GameOver", Menus);
		Wait(1.5f);
		Tap("Restart");
		Assert.Equal(new[] { "Start" }, Menus);
		Assert.Equal("title", Tools.state);
		Assert.Equal(30f, X("Damage"), 3);
		Assert.Empty(Host.errors);
	}

	// The end of a run told twice ends it once.
	[Fact]
	public void J09_Game_over_told_twice_ends_the_run_once()
	{
		StartRun("ZombieJetpack");
		Ear ear = Listen();
		Tools.GameOver();
		Tools.GameOver();
		Wait(3f);
		// Within 3 s of both calls, the menu, the stop and the banner each come exactly once.
		Assert.Equal(1, Count(ear, "ShowMenu GameOver"));
		Assert.Equal(1, Count(ear, "SetScrollSpeed 0"));
		Assert.Equal(1, Host.printed.Count(p => p.StartsWith("AdMob: banner")));
	}

	[Fact]
	public void J10_Play_a_run_SmellyDog()
	{
		Open("SmellyDog", 7f);
		Assert.Equal(new[] { "Title" }, Menus);
		// Start first shows Fade; the Start menu comes only after the fade, 3.5 s on.
		Tap("Start", 0.5f);
		Assert.Contains("Fade", Menus);
		Assert.DoesNotContain("Start", Menus);
		Wait(3f);
		Assert.Equal(new[] { "Start" }, Menus);
		Ear ear = Listen();
		Tap("Tap", 1f);
		Assert.Equal("playing", Tools.state);
		Assert.Equal(new[] { "Game" }, Menus);
		Assert.Contains("SetScrollSpeed 4", ear.heard);

		WaitForGameOver(14f);
		Host.Frame();
		Assert.Equal(1, Count(ear, "ShowMenu GameOver"));
		Assert.Contains("GameOver", Menus);
		Wait(1.5f);
		Tap("Restart", 0.5f);
		// Restart here waits: the state is still gameOver 0.5 s after the tap and title by 1.1 s;
		// the Start menu is up 1 s later.
		Assert.Equal("gameOver", Tools.state);
		Wait(0.6f);
		Assert.Equal("title", Tools.state);
		Assert.Equal(30f, X("Damage"), 3);
		Wait(1f);
		Assert.Equal(new[] { "Start" }, Menus);

		// A pad press a moment after Restart starts the next run from 0; the waiting reset comes first.
		Wait(1f);
		Tap("Tap", 1f);
		WaitForGameOver(14f);
		Wait(1.5f);
		// The pad lets RightArrow press Tap while the reset after Restart is still pending.
		Host.Build(() => new GameObject("Pad").AddComponent<CheckForPress>());
		Tap("Restart", 0.5f);
		Key(KeyCode.RightArrow);
		// The score reads 0 at once, so the pending reset ran before the new run counted anything.
		Assert.Equal(0, Tools.score);
		Wait(1f);
		Assert.Equal("playing", Tools.state);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void J11_Pause_resume_quit()
	{
		Open("ZombieJetpack");
		Key(KeyCode.Escape);
		// Escape on the title stops time and, after 1.5 s, shows Quit; Resume brings back time and
		// Title.
		Assert.Equal(0f, Time.timeScale);
		Wait(1.5f);
		Assert.Equal(new[] { "Quit" }, Menus);
		Tap("Resume");
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(new[] { "Title" }, Menus);

		Tap("Start", 3f);
		Tap("PromoClose");
		Tap("Tap", 1f);
		Key(KeyCode.Escape);
		Assert.Equal("paused", Tools.state);
		Assert.Equal(0f, Time.timeScale);
		float x = X("ScoreA");
		Wait(0.5f);
		// A second Escape 0.5 s into the pause is ignored: still paused, and ScoreA has not moved
		// with time stopped.
		Key(KeyCode.Escape);
		Assert.Equal("paused", Tools.state);
		Assert.Equal(x, X("ScoreA"));
		Wait(0.6f);
		Assert.Equal(new[] { "Pause" }, Menus);
		// Once Pause is up, Escape resumes; the Game menu is back 1.1 s later.
		Key(KeyCode.Escape);
		Assert.Equal("playing", Tools.state);
		Assert.Equal(1f, Time.timeScale);
		Wait(1.1f);
		Assert.Equal(new[] { "Game" }, Menus);

		Tools.GameOver();
		// After the run is over, Escape leads to Quit, and Exit ends the program through
		// Host.quit.
		Key(KeyCode.Escape);
		Wait(1.5f);
		Assert.Equal(new[] { "Quit" }, Menus);
		Tap("Exit");
		Assert.True(Host.quit);
	}

	[Fact]
	public void J12_Score_and_HUD()
	{
		StartRun("ZombieJetpack");
		// Saved after the run has started, so the Best label must read it when it is built, not at
		// launch.
		PlayerPrefs.SetInt("bestScoreZombieJetpack1", 42);
		// No clock in this game, so no clock label.
		Assert.Null(GameObject.Find("GameClock"));
		Assert.NotNull(GameObject.Find("GameScore"));
		Tools.SetMultiplier(3);
		// 2.4 points at multiplier 3 is 7.2, kept and shown as 7.
		Tools.AddScore(2.4f);
		Assert.Equal(7, Tools.score);
		Assert.Equal("7", Find<UILabel>("GameScore").text);

		Tools.level = 4;
		Tools.currency = 12;
		Tools.cheatsOn = true;
		// Each key is a LabelData data name with the text its label should show; "Other" is a name
		// with no meaning here, so that label keeps "as set".
		Dictionary<string, string> shows = new Dictionary<string, string>
		{
			{ "Best", "42" }, { "Copyright", "v1.0 (c) 2014 Elvonia.com" }, { "ScoreLastBest", "Last: 7\nBest: 42" },
			{ "PromoDesc", "Try our new game, free today!" }, { "PromoYes", "Get it" }, { "Social", "google" },
			{ "Level", "Level 4" }, { "Cheats", "on" }, { "Score", "7" }, { "Multiplier", "x3" }, { "Coins", "12" },
			{ "Street", "Creepy St" }, { "Other", "as set" },
		};
		Host.Build(() =>
		{
			foreach (string key in shows.Keys.Append("NewBest"))
			{
				LabelData label = new GameObject("Label" + key).AddComponent<LabelData>();
				label.gameObject.AddComponent<UILabel>().text = "as set";
				label.data = key;
				label.id = 1;
			}
		});
		foreach (KeyValuePair<string, string> show in shows) Assert.Equal(show.Value, Find<UILabel>("Label" + show.Key).text);
		// With 7 below the best of 42, the NewBest label is not found.
		Assert.Null(GameObject.Find("LabelNewBest"));

		// Taking away more than the score holds leaves it at 0, not negative.
		Tools.AddScore(-10);
		Assert.Equal(0, Tools.score);
		Assert.Equal("0", Find<UILabel>("GameScore").text);

		// 2 points at multiplier 3 pop up as "+6"; within 1 s the pop-up rises from y 1 past 1.9
		// and fades below alpha 0.9, and it is gone by 3 s.
		Tools.ShowScore(2, new Vector3(1, 1, 0));
		UIOnScreenScore popUp = Object.FindObjectsOfType<UIOnScreenScore>().Single();
		Assert.Equal("+6", popUp.myTextMesh.text);
		Wait(1f);
		Assert.True(popUp.transform.position.y > 1.9f);
		Assert.True(popUp.myTextMesh.color.a < 0.9f);
		Wait(2f);
		Assert.Empty(Object.FindObjectsOfType<UIOnScreenScore>());

		// With the lives added, the first icon is white, the second grey at 0.5, and no third or
		// fourth icon is found.
		Tools.AddLives(1);
		Assert.Equal(Color.white, Find<UISprite>("Life0").color);
		Assert.Equal(new Color(0.5f, 0.5f, 0.5f), Find<UISprite>("Life1").color);
		Assert.Null(GameObject.Find("Life2"));
		Assert.Null(GameObject.Find("Life3"));

		// 125 XP is expected to leave the XP bar at width 100, no wider.
		Tools.AddXP(125);
		Assert.Equal(100, Find<UISprite>("GameXP").width);
	}

	// A level with a clock shows it, counting down to no lower than 0.
	[Fact]
	public void J12_Clock_label_counts_when_the_level_has_a_clock()
	{
		Open("ZombieJetpack");
		Tools.clockStart = 30;
		// The clock is set and reset before Start, so the run begins with 30 on the label.
		Tools.ResetClock();
		Tap("Start", 3f);
		Tap("PromoClose");
		Tap("Tap", 1f);
		Assert.Equal("30", Find<UILabel>("GameClock").text);
		Tools.AddClock(-5);
		Assert.Equal("25", Find<UILabel>("GameClock").text);
		// 25 less 40 would be -15; the label stops at 0.
		Tools.AddClock(-40);
		Assert.Equal("0", Find<UILabel>("GameClock").text);
	}

	[Fact]
	public void J13_Best_score_kept()
	{
		StartRun("Halloweeen");
		// One sweet collected is worth 10 points.
		Send("Sweet", "Collected");
		Assert.Equal(10, Tools.score);
		Tools.GameOver();
		// 6 s is enough for the GameOver menu, which shows last and best as 10 with NewBest found.
		Wait(6f);
		Assert.Contains("GameOver", Menus);
		Assert.Equal("Last: 10\nBest: 10", Find<UILabel>("ScoreLastBest").text);
		Assert.NotNull(GameObject.Find("NewBest"));

		// The program starts again on the same saved data; a worse run keeps the best.
		Relaunch();
		StartRun("Halloweeen");
		Tools.GameOver();
		Wait(6f);
		Assert.Contains("GameOver", Menus);
		Assert.Equal("Last: 0\nBest: 10", Find<UILabel>("ScoreLastBest").text);
		// The 0-point run keeps the saved 10 as best and shows no NewBest.
		Assert.Null(GameObject.Find("NewBest"));
	}

	[Fact]
	public void J14_XP_and_levels()
	{
		StartRun("Halloweeen");
		Tools.AddScore(100);
		Tools.GameOver();
		// 100 points and 12 s after game over take the player to level 2, saved with the XP count
		// back at 0, and an award prize placed under Award.
		Wait(12f);
		Assert.Equal(2, Tools.level);
		Assert.Equal(2, PlayerPrefs.GetInt("level"));
		Assert.Equal(0, PlayerPrefs.GetInt("xp"));
		Assert.Contains("AwardItem", Menus);
		Assert.Equal("Award", GameObject.Find("Prize(Clone)").transform.parent.name);

		Host.Build(() =>
		{
			// At level 2 a lock showing from 2 stays, one showing until 2 is hidden, and one
			// showing from 3 is hidden.
			new GameObject("FromLevel2").AddComponent<LevelLock>().startShowing = 2;
			new GameObject("BeforeLevel2").AddComponent<LevelLock>().stopShowing = 2;
			new GameObject("FromLevel3").AddComponent<LevelLock>().startShowing = 3;
		});
		Assert.NotNull(GameObject.Find("FromLevel2"));
		Assert.Null(GameObject.Find("BeforeLevel2"));
		Assert.Null(GameObject.Find("FromLevel3"));
	}

	// At the top level more XP levels up no further, and the award past the end of the list is the last one.
	[Fact]
	public void J14_Top_level_stays_at_maxLevels()
	{
		// Saved before the run so the game starts at level 20.
		PlayerPrefs.SetInt("level", 20);
		StartRun("Halloweeen");
		Tools.AddScore(300);
		Tools.GameOver();
		Wait(16f);
		// 300 more points leave the level at 20 in play and in the saved data, yet the award is
		// still given.
		Assert.Equal(20, Tools.level);
		Assert.Equal(20, PlayerPrefs.GetInt("level"));
		Assert.Contains("AwardItem", Menus);
		Assert.Equal("Award", GameObject.Find("Prize(Clone)").transform.parent.name);
	}
}
