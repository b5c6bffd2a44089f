// The start: does the Unity player's part and no more. It opens the splash scene of the game named on
// the command line, runs frames, passes typed input on to the game and prints the screen as text after
// each command. DEVICE_MODEL, if set, is the device it plays.
//   wait S        run S seconds
//   click NAME    tap the button of that name on screen
//   click NAME KEY  the same, with the key held during the tap
//   key NAME      press a key (a Unity KeyCode name) for one frame
//   hold NAME S   hold a key, or Mouse0 for a touch, for S seconds
//   quit
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		if (args.Length != 1 || Scenes.Get(args[0]) == null)
		{
			Console.Error.WriteLine("usage: dotnet run --project example -- <" + string.Join("|", Scenes.games) + ">");
			return 2;
		}
		Host.scenes = Scenes.Get;
		Host.Reset(Environment.GetEnvironmentVariable("GAME_DATA"));
		SystemInfo.deviceModel = Environment.GetEnvironmentVariable("DEVICE_MODEL") ?? SystemInfo.deviceModel;
		Host.Load(args[0] + "Splash");
		Host.Frame();
		Show();
		string line;
		while (!Host.quit && (line = Console.ReadLine()) != null)
		{
			string[] word = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (word.Length == 0) continue;
			if (word[0] == "quit") break;
			try
			{
				Command(word);
			}
			catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
			{
				Console.WriteLine("? " + line.Trim() + "  (wait S | click NAME [KEY] | key NAME | hold NAME S | quit)");
				continue;
			}
			Show();
		}
		return 0;
	}

	static void Command(string[] word)
	{
		switch (word[0])
		{
			case "wait":
				Host.Run(float.Parse(word[1], CultureInfo.InvariantCulture));
				break;
			case "click":
				KeyCode? held = word.Length > 2 ? Enum.Parse<KeyCode>(word[2], true) : null;
				if (held != null) Input.Hold(held.Value, true);
				if (!Click(word[1])) Console.WriteLine("No button " + word[1] + " on screen");
				if (held != null) Input.Hold(held.Value, false);
				break;
			case "key":
				Hold(Enum.Parse<KeyCode>(word[1], true), Host.frameTime);
				break;
			case "hold":
				Hold(Enum.Parse<KeyCode>(word[1], true), float.Parse(word[2], CultureInfo.InvariantCulture));
				break;
			default:
				throw new FormatException();
		}
	}

	/// <summary>A tap on a shown button: the touch goes down on it for a frame, then up.</summary>
	public static bool Click(string name)
	{
		eUIButton button = Buttons().FirstOrDefault(b => b.name == name);
		if (button == null) return false;
		Input.Hold(KeyCode.Mouse0, true);
		UICamera.Press(button.gameObject, true);
		Host.Frame();
		Input.Hold(KeyCode.Mouse0, false);
		UICamera.Press(button.gameObject, false);
		Host.Frame();
		return true;
	}

	public static void Hold(KeyCode key, float seconds)
	{
		Input.Hold(key, true);
		Host.Run(seconds);
		Input.Hold(key, false);
		Host.Frame();
	}

	/// <summary>Buttons that are shown: active and grown past their show delay.</summary>
	public static eUIButton[] Buttons()
	{
		return UnityEngine.Object.FindObjectsOfType<eUIButton>().Where(b => b.transform.localScale.x > 0.5f).ToArray();
	}

	/// <summary>The menus on screen.</summary>
	public static string[] Menus()
	{
		Menu menu = UnityEngine.Object.FindObjectOfType(typeof(Menu)) as Menu;
		return menu ? menu.menus.Where(m => m && m.gameObject.activeSelf).Select(m => m.name).ToArray() : new string[0];
	}

	static void Show()
	{
		ElvoniaTools tools = UnityEngine.Object.FindObjectOfType(typeof(ElvoniaTools)) as ElvoniaTools;
		Console.WriteLine("== " + Time.realtimeSinceStartup.ToString("0.0", CultureInfo.InvariantCulture) + " s  scene " + Application.loadedLevelName
			+ (tools ? "  state " + tools.state + "  score " + tools.score : "") + (Time.timeScale == 0 ? "  (paused)" : ""));
		Console.WriteLine("Menus:   " + string.Join(", ", Menus()));
		Console.WriteLine("Buttons: " + string.Join(", ", Buttons().Select(b => b.name)));
		Console.WriteLine("Labels:  " + string.Join("  ", UnityEngine.Object.FindObjectsOfType<UILabel>().Select(l => l.name + " \"" + l.text.Replace("\n", " / ") + "\"")));
		// Repeated lines are collapsed, as the Unity console does.
		foreach (IGrouping<string, string> same in Host.printed.GroupBy(l => l))
		{
			(same.Key.StartsWith("Error: ") ? Console.Error : Console.Out).WriteLine("  " + same.Key + (same.Count() > 1 ? "  (x" + same.Count() + ")" : ""));
		}
		Host.printed.Clear();
	}
}
