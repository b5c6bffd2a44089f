// The scenes, as the Unity player would load them from the build: plain objects with the scripts and
// inspector values that the game's code needs. No art: sprites and sounds stay empty.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Scenes
{
	public static readonly string[] games = { "ZombieJetpack", "Panda", "Cyberpunk", "Endless", "SlideyFinger", "FlappyAlien", "SmellyDog", "Halloweeen" };

	/// <summary>The setting that points the promo control at the promo server's stand-in reply.</summary>
	public static string promoServer = new Uri(Path.Combine(AppContext.BaseDirectory, "PromoServer.txt")).AbsoluteUri;

	// Menu name, then its buttons; a name after '|' is a label showing that LabelData value.
	static readonly string[] menus =
	{
		"Black", "Fade", "Splash Splash", "Title Start MoreGames |Copyright",
		"Start Tap ShowScores MoreGames |Best |Social", "Game",
		"GameOver Restart ShowScores Twitter Facebook Apple Amazon Google |ScoreLastBest |NewBest",
		"Pause Resume", "Quit Exit Resume", "Promo PromoGet PromoClose |PromoDesc |PromoYes",
	};

	static readonly string[] halloweeenMenus =
	{
		"Black", "Fade", "Splash Splash", "Title Start MoreGames |Copyright",
		"Start Tap Street Hats Cheats Music ShowScores Share |Level |Coins |Best |HintChangeStreet",
		"Game |Street", "Street Level1 Level2 Level3 Start |Coins", "Hats hats_witch hats_pumpkin Start |Coins",
		"Cheats CheatToggle CheatLevelUp CheatLevelDown CheatCoinsAdd CheatCoinsLess CheatWin CheatRestart CheatReset Resume |Cheats |Level",
		"AwardXP |Level", "AwardItem GameOver |Level", "Party",
		"GameOver Restart Title Street Hats Share Twitter Facebook ShowScores Apple Amazon Google |ScoreLastBest |NewBest",
		"Pause Resume EndLevel", "Quit Exit Resume", "Promo PromoGet PromoClose |PromoDesc |PromoYes",
	};

	// Prices of the things a Halloweeen button buys; the price label's text is the inspector's price.
	static readonly string[] prices = { "Level1 0", "Level2 10", "Level3 20", "hats_witch 0", "hats_pumpkin 5" };

	/// <summary>What builds the named scene, or null when the game has no such scene.</summary>
	public static Action Get(string scene)
	{
		string game = scene.Replace("Splash", "");
		if (scene != game) return games.Contains(game) ? () => Splash(game) : null;
		if (games.Contains(scene)) return () => Game(scene);
		if (new[] { "HalloweeenLevel1", "HalloweeenLevel2", "HalloweeenLevel3", "HalloweeenParty" }.Contains(scene)) return () => HalloweeenLevel(scene);
		return null;
	}

	static GameObject Make(string name, Transform parent, float x = 0, float y = 0, params Type[] scripts)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, 0);
		foreach (Type script in scripts) go.AddComponent(script);
		return go;
	}

	static GameObject Box(string name, Transform parent, float x, float y, float width, float height, string tag, bool trigger)
	{
		GameObject go = Make(name, parent, x, y, typeof(BoxCollider2D), typeof(ResetObject));
		go.tag = tag;
		go.layer = Math.Max(0, LayerMask.NameToLayer(tag));
		go.GetComponent<BoxCollider2D>().size = new Vector2(width, height);
		go.GetComponent<BoxCollider2D>().isTrigger = trigger;
		return go;
	}

	static void Camera(string game)
	{
		GameObject camera = Make("Main Camera", null, 0, 1, typeof(Camera), typeof(UIScreenSafe));
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0, 1, -10);
		if (game == null) return;
		LevelData level = camera.AddComponent<LevelData>();
		level.gameName = game;
		level.backgroundColor = new Color(0.1f, 0.1f, 0.2f);
		level.clock = game == "Halloweeen" ? 60 : 0;
	}

	/// <summary>The services object, which survives every load, and a camera.</summary>
	static void Splash(string game)
	{
		Camera(null);
		Make("Immersive Mode", null, 0, 0, typeof(ImmersiveModeInitializer));
		GameObject services = Make("ElvoniaTools", null, 0, 0, typeof(AudioSource));
		ElvoniaTools tools = services.AddComponent<ElvoniaTools>();
		tools.gameName = game;
		tools.productName = game;
		tools.appleScoreIDs = new[] { game + "1", game + "2", game + "3" };
		tools.googleScoreIDs = new[] { game + "Board1", game + "Board2", game + "Board3" };
		GameObject popUp = Host.Prefab("OnScreenScore");
		popUp.AddComponent<UIOnScreenScore>().myTextMesh = popUp.AddComponent<TextMesh>();
		tools.onscreenScorePrefab = popUp.transform;
		// FlappyAlien and SmellyDog have no promo buttons, so their builds do not ask for one.
		if (game != "FlappyAlien" && game != "SmellyDog") services.AddComponent<PromoControl>().promoServer = promoServer;
	}

	/// <summary>
	/// GameControl holds the menus and, under an Overlay child that the menus leave alone, the world that
	/// must hear its broadcasts: ground, the player and the scrolling Score triggers and Damage obstacle.
	/// </summary>
	static void Game(string game)
	{
		Camera(game == "Halloweeen" ? null : game);
		GameObject control = Make("GameControl", null, 0, 0, typeof(UIRootAdjustment), typeof(Menu), typeof(ElvoniaTools).Assembly.GetType(game));
		foreach (string spec in game == "Halloweeen" ? halloweeenMenus : menus)
		{
			// SlideyFinger's promo can only be taken: it has no close.
			Menu(game == "SlideyFinger" ? spec.Replace(" PromoClose", "") : spec, control.transform);
		}
		GameObject world = Make("World", control.transform);
		world.tag = "Overlay";

		if (game == "Halloweeen")
		{
			control.GetComponent<Halloweeen>().xpMultipliers = new[] { 100, 150, 200, 250, 300 };
			GameObject hero = Player(world.transform, 0, -2, typeof(HalloweeenPlayer), typeof(HopAnalog2D));
			hero.GetComponent<HopAnalog2D>().myJumpMultiplier = 1.5f;
			Hats(hero);
			LevelUpAward award = Make("Award", control.transform.Cast<Transform>().First(t => t.name == "AwardItem")).AddComponent<LevelUpAward>();
			GameObject prize = Host.Prefab("Prize");
			prize.AddComponent<SpriteRenderer>();
			award.awardPrefabs = new[] { prize.transform };
			return;
		}

		// Things pass at the player's height: on the ground, or where a resting finger holds it (mid-screen).
		float lane = game == "SlideyFinger" ? 1 : -2;
		GameObject ground = Box("Ground", world.transform, 0, -3, 60, 1, "Ground", false);
		Box("ScoreA", world.transform, 4, lane + 0.5f, 1, 4, "Score", true).AddComponent<Scroll2D>().wrapDistance = 20;
		Box("ScoreB", world.transform, 14, lane + 0.5f, 1, 4, "Score", true).AddComponent<Scroll2D>().wrapDistance = 20;
		Box("Damage", world.transform, 30, lane, 1, 1, "Damage", false).AddComponent<Scroll2D>().wrapDistance = 40;

		switch (game)
		{
			case "ZombieJetpack":
				Player(world.transform, -4, -2, typeof(ZombiePlayer), typeof(Boost2D), typeof(GravityToggle));
				break;
			case "Panda":
				GameObject panda = Player(world.transform, -4, -2, typeof(PandaPlayer), typeof(JumpFloat2D));
				panda.GetComponent<JumpFloat2D>().jumpSounds = new[] { new AudioClip() };
				Hats(panda);
				ActivatedByPlayer platform = ground.AddComponent<ActivatedByPlayer>();
				platform.startObject = Make("Idle", ground.transform);
				platform.activatedObject = Make("Activated", ground.transform);
				break;
			case "Cyberpunk":
				Player(world.transform, -4, -2, typeof(CyberpunkPlayer), typeof(Jump2D)).GetComponent<Jump2D>().jumpForce = new Vector2(0, 6);
				break;
			case "Endless":
				Player(world.transform, -4, -2, typeof(EndlessPlayer), typeof(Hop2D1));
				break;
			case "SlideyFinger":
				// The finger holds the player up, so it has no gravity; ZombiePlayer keeps its x.
				Player(world.transform, -4, -2, typeof(FollowFinger), typeof(ZombiePlayer)).GetComponent<Rigidbody2D>().gravityScale = 0;
				break;
			default:
				Player(world.transform, -4, -2, typeof(ZombiePlayer), typeof(Jump2D)).GetComponent<Jump2D>().jumpForce = new Vector2(0, 5);
				break;
		}
	}

	static void Menu(string spec, Transform control)
	{
		string[] parts = spec.Split(' ');
		GameObject menu = Make(parts[0], control, 0, 0, typeof(UITweener));
		if (parts[0] == "Game") Hud(menu.transform);
		foreach (string part in parts.Skip(1))
		{
			if (part == "|HintChangeStreet")
			{
				Make(part.Substring(1), menu.transform, 0, 0, typeof(UIHint), typeof(UILabel)).GetComponent<UILabel>().text = "Try another street!";
			}
			else if (part.StartsWith("|"))
			{
				GameObject label = Make(part.Substring(1), menu.transform, 0, 0, typeof(UILabel), typeof(LabelData));
				label.GetComponent<LabelData>().data = part.Substring(1);
				label.GetComponent<LabelData>().id = 1;
			}
			else
			{
				GameObject button = Make(part, menu.transform, 0, 0, typeof(UISprite), typeof(eUIButton));
				string price = prices.FirstOrDefault(p => p.StartsWith(part + " "));
				if (price != null)
				{
					UIBuyItem buy = button.AddComponent<UIBuyItem>();
					buy.priceLabel = Make(part + "Price", button.transform, 0, 0, typeof(UILabel)).GetComponent<UILabel>();
					buy.priceLabel.text = price.Split(' ')[1];
				}
				if (part == "Music") Make("MusicOn", button.transform, 0, 0, typeof(UISprite), typeof(LabelData)).GetComponent<LabelData>().data = "MusicOn";
				if (part == "Apple") button.AddComponent<HidePlatform>().hideGoogle = true;
			}
		}
	}

	/// <summary>The in-game labels that ElvoniaTools finds by name.</summary>
	static void Hud(Transform menu)
	{
		Make("GameScore", menu, 0, 0, typeof(UILabel), typeof(UIChanger)).GetComponent<UILabel>().text = "0";
		Make("GameClock", menu, 0, 0, typeof(UILabel), typeof(UIClock));
		GameObject lives = Make("GameLives", menu);
		UISprite[] hearts = new UISprite[4];
		for (int i = 0; i < hearts.Length; i++) hearts[i] = Make("Life" + i, lives.transform, 0, 0, typeof(UISprite)).GetComponent<UISprite>();
		UILives hud = lives.AddComponent<UILives>();
		hud.hudSprites = hearts;
		hud.colorActive = Color.white;
		hud.colorInactive = new Color(0.5f, 0.5f, 0.5f);
		GameObject xp = Make("GameXP", menu, 0, 0, typeof(UISprite));
		xp.GetComponent<UISprite>().width = 200;
		xp.AddComponent<UIXP>();
		Make("Multiplier", menu, 0, 0, typeof(UILabel), typeof(LabelData)).GetComponent<LabelData>().data = "Multiplier";
	}

	static GameObject Player(Transform world, float x, float y, params Type[] scripts)
	{
		GameObject player = Make("Player", world, x, y);
		player.tag = "Player";
		player.layer = LayerMask.NameToLayer("Player");
		player.AddComponent<Rigidbody2D>().fixedAngle = true;
		if (scripts.Contains(typeof(CyberpunkPlayer))) player.AddComponent<BoxCollider2D>();
		else player.AddComponent<CircleCollider2D>();
		Make("Sprite", player.transform, 0, 0, typeof(SpriteRenderer), typeof(Animator));
		player.AddComponent<ResetObject>();
		foreach (Type script in scripts) player.AddComponent(script);
		return player;
	}

	static void Hats(GameObject player)
	{
		Hats hats = player.AddComponent<Hats>();
		hats.hatSprite = Make("Hat", player.transform, 0, 0.5f, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
		hats.hats = new[] { "hats_witch", "hats_pumpkin", "hats_bat" }.Select(n => new Sprite { name = n }).ToArray();
		hats.hatName = "hats_witch";
	}

	/// <summary>A Halloweeen street: ground, a sweet to collect and the door that wins the level.</summary>
	static void HalloweeenLevel(string scene)
	{
		Camera("Halloweeen");
		GameObject level = Make("Level", null);
		Box("Ground", level.transform, 5, -3, 40, 1, "Ground", false);
		Box("Fall", level.transform, 5, -12, 200, 1, "Fall", true);
		if (scene == "HalloweeenParty") return;
		Box("Sweet", level.transform, 3, -1, 1, 4, "Pickup", true).AddComponent<Pickup>().currency = 1;
		Box("Door", level.transform, 9, -1, 1, 4, "Pickup", true).AddComponent<Pickup>().winLevel = true;
		Make("GhostParty", level.transform);
		Make("Scenery", null);
	}
}
