// What every test starts from: a fresh engine with the start program's scenes and its own prefs folder,
// and a player's taps, keys and waits.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play
{
	protected readonly string data = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

	protected Play()
	{
		Host.scenes = Scenes.Get;
		Relaunch();
	}

	/// <summary>Starts the program again on this test's saved data: a fresh engine and no promo fetched yet.</summary>
	protected void Relaunch()
	{
		Host.Reset(data);
		PromoControl.status = PromoControl.offer = PromoControl.yesString = PromoControl.offerURL = string.Empty;
	}

	protected static ElvoniaTools Tools { get { return UnityEngine.Object.FindObjectOfType(typeof(ElvoniaTools)) as ElvoniaTools; } }

	/// <summary>Opens a game as the start program does, through its splash; after 6 s its title is up.</summary>
	protected static ElvoniaTools Open(string game, float seconds = 6f)
	{
		Host.Load(game + "Splash");
		Host.Run(seconds);
		return Tools;
	}

	protected static void Wait(float seconds) { Host.Run(seconds); }

	/// <summary>Taps a button that is on screen, then waits.</summary>
	protected static void Tap(string button, float wait = 2f)
	{
		Assert.True(Program.Click(button), button + " is not on screen; shown: " + string.Join(", ", Program.Buttons().Select(b => b.name)));
		Host.Run(wait);
	}

	protected static string[] Menus { get { return Program.Menus(); } }

	protected static T Find<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }

	/// <summary>Calls a script's method as a message, the way the game's objects reach each other.</summary>
	protected static void Send(string objectName, string method, object value = null)
	{
		GameObject.Find(objectName).BroadcastMessage(method, value, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>Opens a game and plays to the start of a run: Start, Promo closed where the game has one, Tap.</summary>
	protected static ElvoniaTools StartRun(string game)
	{
		ElvoniaTools tools = Open(game, game == "SmellyDog" ? 7f : 6f);
		Tap("Start", 3f);
		if (Program.Click("PromoClose")) Wait(2f);
		Tap("Tap", 1f);
		return tools;
	}
}
