// Jobs J15 to J28 of JOBS.md: each run through the game's own code as a player opens and plays it.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class Jobs15To28 : Play
{
	/// <summary>Opens Halloweeen with that player level saved and goes past the promo to its Start menu.</summary>
	static ElvoniaTools HalloweeenStart(int level = 1)
	{
		PlayerPrefs.SetInt("level", level);
		ElvoniaTools tools = Open("Halloweeen");
		Tap("Start", 3f);
		Tap("PromoClose");
		return tools;
	}

	/// <summary>Quits the program and starts it again on the same saved data, on that device.</summary>
	void Relaunch(string device)
	{
		Relaunch();
		SystemInfo.deviceModel = device;
	}

	/// <summary>Starts the program on a device as far as its splash scene, where the services object wakes.</summary>
	ElvoniaTools Boot(string device)
	{
		Relaunch(device);
		Host.Load("ZombieJetpackSplash");
		return Tools;
	}

	static void WaitFor(Func<bool> done, float seconds = 20f)
	{
		for (int i = 0; i < seconds / Host.frameTime && !done(); i++) Host.Frame();
		Assert.True(done(), "still waiting after " + seconds + " s");
	}

	/// <summary>Ends a Halloweeen run from the pause menu and waits for its GameOver menu.</summary>
	static void EndLevel()
	{
		Program.Hold(KeyCode.Escape, Host.frameTime);
		Wait(1.5f);
		Tap("EndLevel", 5f);
		Assert.Equal(new[] { "GameOver" }, Menus);
	}

	static bool Printed(string line) { return Host.printed.Contains(line); }

	static GameObject Child(string name, Transform parent, float x = 0, float y = 0)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.position = new Vector3(x, y, 0);
		return go;
	}

	/// <summary>A walking enemy as a level holds it: body, box and an animated sprite; set up before it wakes.</summary>
	static T Enemy<T>(string name, float x, Action<T> setup) where T : MonoBehaviour
	{
		T enemy = null;
		Host.Build(() =>
		{
			GameObject go = Child(name, null, x, -2);
			go.AddComponent<Rigidbody2D>().fixedAngle = true;
			go.AddComponent<BoxCollider2D>();
			Child("Sprite", go.transform).AddComponent<Animator>();
			enemy = go.AddComponent<T>();
			setup(enemy);
		});
		return enemy;
	}

	[Fact]
	public void J15_Currency_and_shop()
	{
		HalloweeenStart();
		Assert.Equal(10, PlayerPrefs.GetInt("itemLevel2"));
		Tap("Hats");
		Tap("hats_pumpkin");
		Assert.Equal(0, Tools.currency);
		Assert.Equal(5, Tools.GetItemPrice("hats_pumpkin"));
		Assert.Equal("hats_witch", Find<Hats>("Player").hatSprite.sprite.name);
		Tools.AddCurrency(7); // as sweets pay
		Tap("hats_pumpkin");
		Assert.Equal(2, Tools.currency);
		Assert.Equal(0, PlayerPrefs.GetInt("itemhats_pumpkin", -1));
		Assert.Equal(0f, Find<UILabel>("hats_pumpkinPrice").color.a);
		Assert.Equal("hats_pumpkin", Find<Hats>("Player").hatSprite.sprite.name);
		Assert.Equal("hats_pumpkin", PlayerPrefs.GetString("activehat"));

		// Started again, the hat is owned and worn and the coins are kept.
		Relaunch();
		HalloweeenStart();
		Tap("Hats");
		Assert.Equal("0", Find<UILabel>("hats_pumpkinPrice").text);
		Assert.Equal(2, Tools.currency);
		Assert.Equal("hats_pumpkin", Find<Hats>("Player").hatSprite.sprite.name);
	}

	[Fact]
	public void J15_Currency_never_below_zero()
	{
		ElvoniaTools tools = Boot("Generic Android Device");
		tools.AddCurrency(3);
		tools.AddCurrency(-10);
		Assert.Equal(0, tools.currency);
		Assert.Equal(0, PlayerPrefs.GetInt("currency", -1));
	}

	[Fact]
	public void J16_Hints()
	{
		Open("Halloweeen");
		Tools.ChangeHint("HintChangeStreet");
		Tap("Start", 3f);
		Tap("PromoClose");
		Assert.NotNull(GameObject.Find("HintChangeStreet"));
		Tools.HintDone("HintOther");
		Assert.Equal("HintChangeStreet", PlayerPrefs.GetString("hint"));
		Tap("Street");
		Assert.Equal("", PlayerPrefs.GetString("hint", "unset"));
		Tap("Start");
		Assert.Equal(new[] { "Start" }, Menus);
		Assert.Null(GameObject.Find("HintChangeStreet"));

		// A spawner with four signs, each a Hint with an arrow: only the first three spawns point.
		Transform[] signs = new Transform[4];
		for (int i = 0; i < signs.Length; i++)
		{
			signs[i] = Host.Prefab("Sign" + i).transform;
			signs[i].gameObject.AddComponent<Hint>();
			Child("Arrow", signs[i]);
		}
		Spawner spawner = null;
		Host.Build(() => (spawner = Child("Spawner", null).AddComponent<Spawner>()).spawnObjects = signs);
		Tools.state = "playing";
		Send("Spawner", "SetScrollSpeed", 8f);
		Wait(2f);
		Transform[] spawned = spawner.transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).ToArray();
		Assert.Equal(4, spawned.Length);
		Assert.Equal(3, spawned.Count(t => t.GetChild(0).gameObject.activeSelf));
	}

	[Fact]
	public void J17_Music_and_sound()
	{
		HalloweeenStart();
		AudioSource speaker = null;
		Host.Build(() => (speaker = Child("Speaker", GameObject.Find("World").transform).AddComponent<AudioSource>()).gameObject.AddComponent<SoundAdjustVolume>());
		Wait(0.1f);
		// The mark on the Music button is clear while the music is on.
		UISprite muted = Find<UISprite>("MusicOn");
		Assert.Equal(0f, muted.color.a);
		Tap("Music");
		Assert.Equal(4, Tools.GetComponentsInChildren<AudioSource>().Count(s => s.volume == 0f));
		Assert.Equal(0f, speaker.volume);
		Assert.Equal(1f, muted.color.a);
		Assert.Equal(0f, PlayerPrefs.GetFloat("musicVolume", -1f));

		// Started again, the game is still muted; the toggle turns everything back on.
		Relaunch();
		HalloweeenStart();
		Assert.Equal(4, Tools.GetComponentsInChildren<AudioSource>().Count(s => s.volume == 0f));
		Tap("Music");
		Assert.Equal(4, Tools.GetComponentsInChildren<AudioSource>().Count(s => s.volume == 1f));
		Assert.Equal(1f, PlayerPrefs.GetFloat("musicVolume"));
	}

	[Fact]
	public void J17_Music_toggle_from_a_partial_volume_turns_it_on()
	{
		PlayerPrefs.SetFloat("musicVolume", 0.5f);
		ElvoniaTools tools = Boot("Generic Android Device");
		tools.MusicToggle();
		Assert.Equal(1f, tools.musicVolume);
	}

	/// <summary>Asks for an interstitial after waiting, and says what the ad stand-ins did.</summary>
	static string Interstitial(float wait = 10.1f)
	{
		Wait(wait);
		Host.printed.Clear();
		Tools.InterstitialShow();
		return string.Join("; ", Host.printed);
	}

	[Fact]
	public void J18_Ads()
	{
		StartRun("ZombieJetpack");
		Assert.True(Printed("Chartboost: init YOUR_CHARTBOOST_ANDROID_APP_ID"));
		WaitFor(() => Menus.SequenceEqual(new[] { "GameOver" }));
		Assert.True(Printed("AdMob: banner SmartBanner at TOP_CENTER"));
		Assert.True(Printed("Chartboost: show interstitial default"));
		Assert.Equal("", Interstitial(0f));

		// With Vungle set up: the 4th, 12th.. attempt is Vungle, the 8th, 16th.. video. A show uses up
		// the cached advert, so the next default attempt only caches one again.
		Tools.vungleAndroid = "VUNGLE_ID";
		Tools.AdsInit();
		string[] shown = Enumerable.Range(0, 8).Select(i => Interstitial()).ToArray();
		string show = "Chartboost: show interstitial default", cache = "Chartboost: cache interstitial default";
		Assert.Equal(new[] { show, cache, show, "Vungle: advert shown", cache, show, cache, "Chartboost: show interstitial video" }, shown);
	}

	[Fact]
	public void J18_Ads_by_platform()
	{
		Boot("Generic Android Device").BannerAdShow(true);
		Assert.True(Printed("AdMob: banner SmartBanner at BOTTOM_CENTER"));

		ElvoniaTools amazon = Boot("Amazon KFTT");
		Host.Frame();
		Assert.True(Printed("Chartboost: init YOUR_CHARTBOOST_AMAZON_APP_ID"));
		amazon.ShowAds();
		Assert.DoesNotContain(Host.printed, l => l.StartsWith("AdMob"));

		ElvoniaTools off = Boot("LG Google TV");
		Host.Frame();
		Wait(11f);
		off.ShowAds();
		Assert.DoesNotContain(Host.printed, l => l.StartsWith("AdMob") || l.StartsWith("Chartboost") || l.StartsWith("Vungle"));
	}

	[Fact]
	public void J19_Social()
	{
		HalloweeenStart(9);
		Assert.True(Printed("Play Games: sign-in"));
		Assert.Equal("google", Tools.social);
		Tap("ShowScores");
		Tap("ShowScores");
		Assert.Equal(new[] { "Play Games: leaderboard HalloweeenBoard1", "Play Games: achievements" },
			Host.printed.Where(l => l.StartsWith("Play Games: leaderboard") || l.StartsWith("Play Games: achievements")));

		// A run that ends with no score reports none; achievements follow the level (9: the first two).
		Tap("Tap");
		EndLevel();
		Assert.DoesNotContain(Host.printed, l => l.StartsWith("Play Games: score"));
		Assert.Equal(new[] { "Play Games: achievement YOUR_ACHIEVEMENT_ID_1", "Play Games: achievement YOUR_ACHIEVEMENT_ID_2" },
			Host.printed.Where(l => l.StartsWith("Play Games: achievement ")));

		Tap("Restart", 3f);
		Tap("Tap");
		Program.Hold(KeyCode.RightArrow, 1f);
		Assert.Equal(10, Tools.score);
		EndLevel();
		Assert.True(Printed("Play Games: score 10 to HalloweeenBoard1"));
	}

	[Fact]
	public void J19_Amazon_uses_the_platform_sign_in()
	{
		Relaunch("Amazon KFTT");
		HalloweeenStart();
		Assert.True(Printed("Social: sign-in"));
		Assert.Equal("gameCircle", Tools.social);
		Tap("ShowScores");
		Assert.True(Printed("Social: leaderboard shown"));
		Tap("Tap");
		Program.Hold(KeyCode.RightArrow, 1f);
		EndLevel();
		Assert.True(Printed("Social: score 10 to score"));
		Assert.DoesNotContain(Host.printed, l => l.StartsWith("Play Games"));
	}

	[Fact]
	public void J20_Promo()
	{
		Open("ZombieJetpack");
		Assert.Equal("loaded", PromoControl.status);
		Tap("Start", 3f);
		Assert.Equal(new[] { "Promo" }, Menus);
		Assert.Equal("Try our new game, free today!", Find<UILabel>("PromoDesc").text);
		Assert.Equal("Get it", Find<UILabel>("PromoYes").text);
		Tap("PromoGet");
		Assert.Equal(new[] { "http://games.example/promo/newgame" }, Application.openedURLs);
		Assert.Equal(new[] { "Start" }, Menus);
	}

	[Fact]
	public void J20_No_promo_without_a_full_offer_or_a_server()
	{
		string setting = Scenes.promoServer;
		try
		{
			string reply = Path.Combine(data, "reply.txt");
			File.WriteAllText(reply, "offer=Half price\nyes=Get it\n");
			foreach (string server in new[] { new Uri(reply).AbsoluteUri, "http://promo.invalid/" })
			{
				Relaunch();
				Scenes.promoServer = server;
				Open("ZombieJetpack");
				Tap("Start", 3f);
				Assert.Equal(new[] { "Start" }, Menus);
				Assert.Equal("", PromoControl.offer);
			}
			Assert.True(Printed("Log: Promo: Couldn't resolve host 'promo.invalid'"));
		}
		finally
		{
			Scenes.promoServer = setting;
		}
	}

	[Fact]
	public void J21_Links_and_sharing()
	{
		Open("Halloweeen");
		Tap("MoreGames");
		Assert.True(Printed("Chartboost: show more apps default"));
		Tap("Start", 3f);
		Tap("PromoClose");
		Tap("Share");
		string png = Directory.GetFiles(data, "*.png").Single();
		Assert.Equal(new byte[] { 137, 80, 78, 71 }, File.ReadAllBytes(png).Take(4));
		Assert.Contains(Host.printed, l => l.StartsWith("Android: ") && l.Contains("startActivity"));

		Tap("Tap");
		EndLevel();
		Tap("Twitter");
		Tap("Facebook");
		Tap("Google");
		Assert.Null(GameObject.Find("Apple"));
		Assert.Equal(3, Application.openedURLs.Count);
		Assert.StartsWith("http://twitter.com/home?status=I+just+scored+0+in+", Application.openedURLs[0]);
		Assert.StartsWith("https://www.facebook.com/sharer/sharer.php?u=", Application.openedURLs[1]);
		Assert.Equal("http://studio.example/android/h", Application.openedURLs[2]);
	}

	[Fact]
	public void J21_No_store_links_when_links_are_off()
	{
		Relaunch("HKC P774A");
		Open("Halloweeen");
		Tap("MoreGames");
		Send("GameControl", "ButtonClicked", "Google");
		Assert.False(Printed("Chartboost: show more apps default"));
		Assert.Empty(Application.openedURLs);
	}

	[Fact]
	public void J22_Device_builds()
	{
		Relaunch("Amazon AFTB");
		Open("ZombieJetpack");
		Assert.Equal("amazon", Tools.platform);
		Assert.False(Tools.adsOn);
		Assert.DoesNotContain(Host.printed, l => l.StartsWith("Chartboost"));
		Assert.True(Printed("Immersive mode: on"));
		Rect safe = Camera.main.rect;
		Assert.Equal(new[] { 0.05f, 0.05f, 0.9f, 0.9f }, new[] { safe.x, safe.y, safe.width, safe.height });
		Func<bool> apple = () => Find<Menu>("GameControl").MenuTransform("GameOver").Cast<Transform>().Any(b => b.name == "Apple");
		Assert.True(apple());
		Screen.width = 720;
		Screen.height = 1280;
		Host.Frame();
		Assert.Equal(1280, Find<UIRoot>("GameControl").manualHeight);

		// On an ordinary Android device the camera fills the screen and the Apple store button is gone.
		Relaunch();
		Open("ZombieJetpack");
		Assert.Equal(1f, Camera.main.rect.width);
		Assert.False(apple());
		Assert.Equal(720, Find<UIRoot>("GameControl").manualHeight);
	}

	[Fact]
	public void J22_First_matching_device_model_decides()
	{
		string[] devices = { "LG Google TV", "HKC P774A", "Amazon AFTB", "Amazon KFTT", "Nexus 7", "GameStick", "OUYA Console", "iOS", "Generic Android Device" };
		string[] builds =
		{
			"lgtv google False True", "clicknkids clicknkids False False", "firetv amazon False True", "amazon amazon True True",
			"nexus7 google True True", "gamestick gamestick False True", "ouya ouya False True", "ios ios True True", "generic android device google True True",
		};
		for (int i = 0; i < devices.Length; i++)
		{
			ElvoniaTools tools = Boot(devices[i]);
			Assert.Equal(builds[i], tools.devicemodel + " " + tools.platform + " " + tools.adsOn + " " + tools.showLinks);
		}
	}

	[Fact]
	public void J23_Halloweeen_levels()
	{
		HalloweeenStart(8);
		Assert.Equal("HalloweeenLevel1", Application.loadedLevelName);
		Find<Halloweeen>("GameControl").chanceOfParty = 100;
		Tap("Street");
		Tools.AddCurrency(10); // as sweets pay
		Tap("Level2", 3f);
		Assert.Equal("HalloweeenLevel2", Application.loadedLevelName);
		Assert.Equal(0, Tools.currency);
		Assert.Equal(new[] { 2, 90 }, new[] { Tools.lives, Tools.clockStart });

		Tap("Tap");
		Wait(2f);
		Assert.InRange(Tools.clock, 85, 88);
		Assert.Equal("" + Tools.clock, Find<UILabel>("GameClock").text);
		Program.Hold(KeyCode.RightArrow, 1f);
		Send("Door", "Collected");
		Assert.Equal("levelWon", Tools.state);
		int won = Tools.score, left = Tools.clock;
		Assert.InRange(won, 10 + 50, 10 + 200);

		// Time bonus: 4 a second at level 8; one spare life: 50. Then the score drains into XP: level up.
		WaitFor(() => Menus.Contains("AwardItem"), 40f);
		Wait(1.5f);
		Assert.Equal(won + left * 4 + 50, Tools.score);
		Assert.Equal(9, Tools.level);
		Assert.True(Printed("Play Games: score " + Tools.score + " to HalloweeenBoard2"));

		// A won party level leads to the hats, and a hat to the party.
		Tap("GameOver");
		Assert.Equal(new[] { "Hats" }, Menus);
		Tap("hats_witch", 3f);
		Assert.Equal("HalloweeenParty", Application.loadedLevelName);
		Assert.Equal("playing", Tools.state);
	}

	[Fact]
	public void J23_Clock_runs_out_and_lives_and_time_follow_the_level()
	{
		HalloweeenStart(7);
		Tap("Tap");
		Wait(81f);
		Assert.Equal(0, Tools.clock);
		Assert.Equal(1, Tools.lives);
		Assert.Equal("playing", Tools.state);

		int[] levels = { 1, 5, 7, 8, 13, 14, 18, 19 };
		string[] expected = { "0 0", "0 80", "2 80", "2 90", "3 90", "3 100", "4 100", "4 110" };
		for (int i = 0; i < levels.Length; i++)
		{
			Tools.level = levels[i];
			Tools.ResetGame();
			Assert.Equal(expected[i], Tools.lives + " " + Tools.clock);
		}
	}

	[Fact]
	public void J24_Cheats()
	{
		HalloweeenStart();
		Input.Hold(KeyCode.C, true);
		Tap("Cheats");
		Input.Hold(KeyCode.C, false);
		Assert.Equal(new[] { "Cheats" }, Menus);
		Assert.True(Tools.cheatsOn);
		Tap("CheatLevelUp");
		Tap("CheatLevelUp");
		Tap("CheatLevelDown");
		Assert.Equal(2, PlayerPrefs.GetInt("level"));
		Tap("CheatCoinsAdd");
		Tap("CheatCoinsAdd");
		Tap("CheatCoinsLess");
		Assert.Equal(10, PlayerPrefs.GetInt("currency"));
		Tap("CheatReset");
		Assert.Equal(1, Tools.level);
		Assert.Equal(1, PlayerPrefs.GetInt("level"));
		Tap("CheatRestart", 3f);
		Assert.Equal(new[] { "Start" }, Menus);
		Assert.Equal(-1, PlayerPrefs.GetInt("currency", -1));

		// Paused with cheats on, the cheat menu opens; a cheat win pays enough to level up.
		Tap("Tap");
		Program.Hold(KeyCode.Escape, Host.frameTime);
		Wait(1.5f);
		Assert.Equal(new[] { "Cheats" }, Menus);
		Tap("CheatWin");
		Assert.Equal("levelWon", Tools.state);
		Assert.Equal(1f, Time.timeScale);
		WaitFor(() => Tools.level == 2, 30f);
	}

	[Fact]
	public void J24_Cheats_button_needs_C_or_face_down()
	{
		HalloweeenStart();
		Tap("Cheats");
		Assert.True(Printed("Chartboost: show more apps default"));
		Assert.Equal(new[] { "Start" }, Menus);
		Input.deviceOrientation = DeviceOrientation.FaceDown;
		Tap("Cheats");
		Assert.Equal(new[] { "Cheats" }, Menus);
	}

	/// <summary>A body with the given script, on its own floor far from the scene's world.</summary>
	static Rigidbody2D Body(float x, Type script)
	{
		Rigidbody2D body = null;
		Host.Build(() =>
		{
			GameObject floor = Child("Floor", null, x, 49);
			floor.AddComponent<BoxCollider2D>().size = new Vector2(4, 1);
			floor.layer = LayerMask.NameToLayer("Ground");
			floor.tag = "Ground";
			GameObject go = Child(script.Name, null, x, 50);
			go.layer = LayerMask.NameToLayer("Player");
			(body = go.AddComponent<Rigidbody2D>()).fixedAngle = true;
			go.AddComponent<CircleCollider2D>();
			go.AddComponent(script);
		});
		return body;
	}

	static void Press(float seconds)
	{
		Input.Hold(KeyCode.RightArrow, true);
		Program.Hold(KeyCode.Space, seconds);
		Input.Hold(KeyCode.RightArrow, false);
	}

	[Fact]
	public void J25_Player_movement()
	{
		Open("ZombieJetpack");
		Type[] scripts = { typeof(Boost2D), typeof(Jump2D), typeof(JumpFloat2D), typeof(Hop2D), typeof(Hop2D1), typeof(HopAnalog2D) };
		Rigidbody2D[] bodies = scripts.Select((s, i) => Body(100 + 10 * i, s)).ToArray();
		bodies[1].GetComponent<Jump2D>().jumpForce = new Vector2(0, 5);
		bodies[2].GetComponent<JumpFloat2D>().jumpSounds = new[] { new AudioClip() };
		Rigidbody2D toggled = Body(170, typeof(GravityToggle)), thrust = Body(180, typeof(Thrust));
		thrust.gravityScale = 0;
		thrust.transform.localEulerAngles = new Vector3(0, 0, 90);
		GameObject finger = Child("Finger", null);
		finger.AddComponent<FollowFinger>();
		Input.mousePosition = Vector3.zero;
		Wait(0.5f);

		// Not playing: space and right do nothing (Hop2D1 stops only at game over), the toggle holds the body.
		Press(0.25f);
		Assert.All(bodies.Where(b => !b.GetComponent<Hop2D1>()), b => Assert.InRange(b.transform.position.y, 49.95f, 50.05f));
		Assert.True(toggled.isKinematic);
		Tools.state = "playing";
		Press(0.25f);
		Assert.All(bodies, b => Assert.True(b.transform.position.y > 50.5f, b.name + " did not move"));
		Assert.True(bodies[4].velocity.x > 0 && bodies[5].velocity.x > 0);
		Assert.False(toggled.isKinematic);
		Tools.state = "gameOver";
		Wait(0.1f);
		Assert.Equal(0f, bodies[4].velocity.x);

		// Thrust pushes along the way it faces, always; the finger's object follows the touch.
		Assert.True(thrust.velocity.y > 5f && Mathf.Abs(thrust.velocity.x) < 0.01f);
		Vector3 corner = Camera.main.ScreenPointToRay(Vector3.zero).origin;
		Assert.Equal(new Vector3(corner.x, corner.y, 0), finger.transform.position);
	}

	[Fact]
	public void J25_Hops_are_limited_until_landing()
	{
		Open("ZombieJetpack");
		Rigidbody2D hop = Body(100, typeof(Hop2D)), analog = Body(110, typeof(HopAnalog2D));
		Tools.state = "playing";
		Wait(0.2f);

		// Hop2D: a third push of the stick before landing gives no new hop.
		float[] rise = new float[3];
		for (int i = 0; i < rise.Length; i++)
		{
			Input.Stick("Horizontal", 1);
			Wait(0.15f);
			rise[i] = hop.velocity.y;
			Input.Stick("Horizontal", 0);
			Wait(0.15f);
		}
		Assert.Equal(rise[0], rise[1], 2);
		Assert.True(rise[2] < rise[1] - 2f);

		// HopAnalog2D at level 1: no left hop; from level 2 on, after a reset, there is.
		Tools.level = 1;
		Send("HopAnalog2D", "ElvoniaReset");
		Program.Hold(KeyCode.LeftArrow, 0.2f);
		Assert.Equal(50f, analog.transform.position.y, 2);
		Tools.level = 2;
		Send("HopAnalog2D", "ElvoniaReset");
		Program.Hold(KeyCode.LeftArrow, 0.2f);
		Assert.True(analog.velocity.y > 5f && analog.velocity.x < 0);
	}

	[Fact]
	public void J26_World_scrolling_and_spawning()
	{
		StartRun("ZombieJetpack");
		Transform scoreA = GameObject.Find("ScoreA").transform, world = GameObject.Find("World").transform;
		Transform[] crates = Enumerable.Range(0, 3).Select(i => Host.Prefab("Crate" + i).transform).ToArray();
		Spawner spawner = null;
		GameObject smoke = null;
		Host.Build(() =>
		{
			(spawner = Child("Spawner", world, 20, 0).AddComponent<Spawner>()).spawnObjects = crates;
			(smoke = Child("Smoke", world)).AddComponent<DestroyTimer>();
		});
		Send("Spawner", "SetScrollSpeed", 4f);
		float x = scoreA.position.x;
		Wait(1.1f);
		Assert.Equal(x - 4.4f, scoreA.position.x, 1);
		Assert.Equal(2, spawner.transform.Cast<Transform>().Count(t => t.gameObject.activeSelf));
		Assert.All(spawner.transform.Cast<Transform>().Where(t => t.gameObject.activeSelf), t => Assert.Equal(20f, t.position.x));

		// ScoreA wraps by 20 once it passes 20 left of where it began.
		x = scoreA.position.x;
		Wait(4f);
		Assert.Equal(x - 16f + 20f, scoreA.position.x, 1);

		WaitFor(() => Menus.SequenceEqual(new[] { "GameOver" }));
		Wait(1.5f);
		Tap("Restart");
		Assert.Equal(4f, scoreA.position.x);
		Assert.Equal(30f, GameObject.Find("Damage").transform.position.x);
		Assert.False(smoke);
		Assert.Equal(1, spawner.transform.Cast<Transform>().Count(t => t.gameObject.activeSelf));
	}

	[Fact]
	public void J26_Camera_scrolling_recycling_and_spawn_markers()
	{
		Open("ZombieJetpack");
		Transform world = GameObject.Find("World").transform;
		GameObject target = Child("Target", null), mover = null, rock = null, backdrop = null;
		Host.Build(() =>
		{
			(backdrop = Child("Backdrop", null)).AddComponent<ScrollWithCamera>().scrollMultiplier = 0.5f;
			(mover = Child("Bat", null, 0, 10)).AddComponent<Mover>();
			(rock = Child("Rock", null, 50, 20)).AddComponent<Rigidbody>();
			rock.AddComponent<Recycle>();
			GameObject coin = Host.Prefab("Coin");
			Child("Marker", world, 12, 3).AddComponent<SpawnObject>().objectToSpawn = coin.transform;
		});
		Assert.Equal(new Vector3(12, 3, 0), world.Cast<Transform>().Single(t => t.name == "Coin(Clone)").position);
		Camera.main.gameObject.AddComponent<CameraSideScroll>().follow = target.transform;
		Wait(0.1f);
		float backdropX = backdrop.transform.position.x, cameraX = Camera.main.transform.position.x;

		// The camera eases to 0.5..1 ahead of what it follows; the backdrop moves half as far as the camera.
		target.transform.position = new Vector3(10, 0, 0);
		Wait(4f);
		Assert.InRange(Camera.main.transform.position.x, 10.45f, 11f);
		Assert.Equal(backdropX + (Camera.main.transform.position.x - cameraX) / 2, backdrop.transform.position.x, 2);
		Assert.Equal(10 + 2 * Mathf.Sin(Time.time), mover.transform.position.y, 2);
		Assert.NotEqual(0f, mover.transform.localEulerAngles.z);

		// The rock fell past the player (1 point) and below -20, so it was put back up.
		Assert.Equal(1, Tools.score);
		Assert.True(rock.transform.position.y > 0f);
	}

	[Fact]
	public void J27_Enemies_and_pickups()
	{
		StartRun("Halloweeen");
		Transform effect = Host.Prefab("Poof").transform;
		NPC ghost = Enemy<NPC>("Ghost", 18, n =>
		{
			n.range = 2; n.hitsToDie = 2; n.dieObject = effect;
			n.transform.parent = GameObject.Find("Level").transform;
			n.GetComponentInChildren<Animator>().transform.rotation = Quaternion.Euler(0, 0, 10);
		});
		Host.Build(() => Child("Wall", null, -11, -1).AddComponent<BoxCollider2D>().size = new Vector2(1, 4));
		ZombieNPC zombie = Enemy<ZombieNPC>("Zombie", -8, z => { z.speed = -2; z.explodeObject = effect; });

		// The ghost walks 2 left and turns; the zombie turns at the wall.
		Wait(3f);
		Assert.True(ghost.speed > 0);
		Assert.Equal(17f, ghost.transform.position.x, 1);
		Assert.True(zombie.speed > 0);

		// Stomped twice, the ghost scores each hit and dies, falling through the ground.
		Send("Ghost", "Collected");
		Assert.Equal(10, Tools.score);
		Assert.True(ghost.speed < 0);
		Wait(0.2f);
		Send("Ghost", "Collected");
		Assert.Equal(20, Tools.score);
		Assert.False(ghost.GetComponent<BoxCollider2D>().enabled);

		// The zombie reaches the player: a chomp for a point, and it is thrown up.
		WaitFor(() => Tools.score == 21, 10f);
		Wait(0.3f);
		Assert.True(zombie.GetComponent<Rigidbody2D>().velocity.y > 0);

		Program.Hold(KeyCode.RightArrow, 1f);
		Assert.Equal(31, Tools.score);
		Assert.Equal(1, Tools.currency);
		Send("Door", "Collected");
		Assert.Equal("levelWon", Tools.state);
		WaitFor(() => ghost.transform.position.y < -4f, 10f);
		// A reset stands the ghost's sprite as the level placed it.
		Tools.ResetGame();
		Assert.Equal(10f, ghost.GetComponentInChildren<Animator>().transform.rotation.eulerAngles.z, 3);
	}

	[Fact]
	public void J27_Each_pickup_and_quick_hit_counts_once()
	{
		StartRun("Halloweeen");
		Enemy<NPC>("Ghost", 18, n => { n.hitsToDie = 3; n.dieObject = Host.Prefab("Poof").transform; });
		Send("Ghost", "Collected");
		Send("Ghost", "Collected");
		Send("Sweet", "Collected");
		Send("Sweet", "Collected");
		Assert.Equal(20, Tools.score);
		Assert.Equal(1, Tools.currency);

		// Running into a spike, with no lives at level 1, costs 10 once while the player blinks.
		Host.Build(() =>
		{
			GameObject spike = Child("Spike", null, 1.5f, -2);
			spike.AddComponent<BoxCollider2D>().size = new Vector2(1, 4);
			spike.tag = "Damage";
		});
		Program.Hold(KeyCode.RightArrow, 0.5f);
		Assert.Equal(10, Tools.score);
	}

	[Fact]
	public void J28_Effects()
	{
		StartRun("ZombieJetpack");
		ParticleSystem jet = null, spark = null;
		SpriteRenderer sign = null;
		Host.Build(() =>
		{
			(jet = Child("Jet", GameObject.Find("Player").transform).AddComponent<ParticleSystem>()).gameObject.AddComponent<ParticleBooster>();
			spark = Child("Spark", null).AddComponent<CFX_AutoDestructShuriken>().GetComponent<ParticleSystem>();
			spark.loop = false;
			spark.duration = spark.startLifetime = 0.5f;
			(sign = Child("Sign", null).AddComponent<SpriteRenderer>()).gameObject.AddComponent<ColorChanger>();
			sign.gameObject.AddComponent<SortLayers>();
		});
		GameObject debris = Host.Prefab("Debris");
		debris.AddComponent<Rigidbody2D>();
		debris.AddComponent<Explode>();
		Rigidbody2D thrown = ((GameObject)UnityEngine.Object.Instantiate(debris)).GetComponent<Rigidbody2D>();
		// After one physics step the debris flies up, spinning.
		Wait(2 * Host.frameTime);
		Assert.True(thrown.velocity.y > 0 && thrown.angularVelocity < 0);

		// Boosting fills the jet's emission; it dies away once the boost stops.
		Program.Hold(KeyCode.Mouse0, 0.2f);
		Assert.True(jet.emissionRate >= 85);
		Send("Sign", "ChangeColor", Color.red);
		Wait(0.5f);
		Assert.Equal(0f, jet.emissionRate);
		Assert.True(spark);
		Wait(0.8f);
		Assert.False(spark);
		Assert.True(sign.color.g < 0.02f);
		Assert.Equal("Foreground -1", sign.sortingLayerName + " " + sign.sortingOrder);
		Wait(2f);
		Assert.Equal(Color.white, sign.color);

		// The crash shakes the camera, which then comes back to where it was.
		Vector3 home = Camera.main.transform.position;
		WaitFor(() => Tools.state == "gameOver");
		Wait(0.5f);
		Assert.NotEqual(home, Camera.main.transform.position);
		Wait(2f);
		Assert.Equal(home, Camera.main.transform.position);
	}
}
