// Stand-in for the Unity engine (UnityEngine): time, application, preferences, input, screen, device,
// logging, resources, WWW, the Social sign-in API and the Android bridge. Nothing is drawn, played or
// sent to another machine; what would leave the program is printed to Host.printed instead.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;

		public static float time { get { return (float)Host.time; } }
		public static float deltaTime { get { return Host.deltaTime; } }
		public static float realtimeSinceStartup { get { return (float)Host.realtime; } }
	}

	public static class Application
	{
		public static string loadedLevelName = string.Empty;
		public static int loadedLevel;
		public static int targetFrameRate = -1;
		public static bool isEditor { get { return false; } }
		public static string persistentDataPath { get; private set; }
		public static readonly List<string> openedURLs = new List<string>();

		/// <summary>Loads at the end of this frame.</summary>
		public static void LoadLevel(string name) { Host.pendingLevel = name; }

		/// <summary>Opens nothing: the URL is printed and recorded.</summary>
		public static void OpenURL(string url)
		{
			openedURLs.Add(url);
			Host.Print("Open URL: " + url);
		}

		public static void Quit()
		{
			Host.quit = true;
			Host.Print("Application quit");
		}

		internal static void Reset(string dataPath)
		{
			persistentDataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "GamePlayerData");
			Directory.CreateDirectory(persistentDataPath);
			loadedLevelName = string.Empty;
			openedURLs.Clear();
			PlayerPrefs.values = null;
		}
	}

	/// <summary>Kept in prefs.txt under persistentDataPath, written on every change, so values survive a restart.</summary>
	public static class PlayerPrefs
	{
		internal static Dictionary<string, object> values;

		static string file { get { return Path.Combine(Application.persistentDataPath, "prefs.txt"); } }

		static Dictionary<string, object> Values()
		{
			if (values != null) return values;
			values = new Dictionary<string, object>();
			if (!File.Exists(file)) return values;
			foreach (string line in File.ReadAllLines(file))
			{
				string[] part = line.Split('\t');
				if (part.Length < 3) continue;
				string text = Uri.UnescapeDataString(part[2]);
				values[Uri.UnescapeDataString(part[1])] = part[0] == "int" ? int.Parse(text, CultureInfo.InvariantCulture)
					: part[0] == "float" ? (object)float.Parse(text, CultureInfo.InvariantCulture) : text;
			}
			return values;
		}

		static T Get<T>(string key, T defaultValue)
		{
			return Values().TryGetValue(key, out object v) && v is T t ? t : defaultValue;
		}

		static void Set(string key, object value)
		{
			Values()[key] = value;
			File.WriteAllLines(file, values.Select(p => (p.Value is int ? "int" : p.Value is float ? "float" : "string") + "\t"
				+ Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(Convert.ToString(p.Value, CultureInfo.InvariantCulture))));
		}

		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }

		public static void DeleteAll()
		{
			Values().Clear();
			File.Delete(file);
		}
	}

	public enum KeyCode
	{
		None, Backspace, Tab, Return, Pause, Escape, Space,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow, DownArrow, RightArrow, LeftArrow,
		Mouse0, Mouse1, Mouse2,
		JoystickButton0, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4, JoystickButton5, JoystickButton6, JoystickButton7
	}

	public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }

	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }

	/// <summary>
	/// The host sets what is held (Host.Hold); a key is "down" on the first frame it is held. The
	/// Horizontal and Vertical axes add the arrow keys and WASD to the stick, as Unity's default input
	/// settings do.
	/// </summary>
	public static class Input
	{
		internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();
		internal static readonly Dictionary<string, float> sticks = new Dictionary<string, float>();
		public static Vector3 mousePosition;
		public static DeviceOrientation deviceOrientation;

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return held.Contains(key) && !before.Contains(key); }
		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }

		public static float GetAxis(string axisName)
		{
			sticks.TryGetValue(axisName, out float value);
			if (axisName == "Horizontal") value += Keys(KeyCode.RightArrow, KeyCode.D) - Keys(KeyCode.LeftArrow, KeyCode.A);
			if (axisName == "Vertical") value += Keys(KeyCode.UpArrow, KeyCode.W) - Keys(KeyCode.DownArrow, KeyCode.S);
			return Mathf.Clamp(value, -1f, 1f);
		}

		static float Keys(KeyCode one, KeyCode other) { return GetKey(one) || GetKey(other) ? 1f : 0f; }

		internal static void EndFrame()
		{
			before.Clear();
			before.UnionWith(held);
		}

		internal static void Reset()
		{
			held.Clear();
			before.Clear();
			sticks.Clear();
			mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
			deviceOrientation = DeviceOrientation.Unknown;
		}

		/// <summary>Host part: press or release a key or mouse button (KeyCode.Mouse0 is the left button or a touch).</summary>
		public static void Hold(KeyCode key, bool down)
		{
			if (down) held.Add(key);
			else held.Remove(key);
		}

		/// <summary>Host part: a joystick axis, from -1 to 1.</summary>
		public static void Stick(string axisName, float value) { sticks[axisName] = value; }
	}

	public static class Screen
	{
		public static int width = 1280, height = 720;
		public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
	}

	public static class SystemInfo
	{
		/// <summary>Set by the host to play a given device.</summary>
		public static string deviceModel = "Generic Android Device";
	}

	public static class Debug
	{
		public static void Log(object message) { Host.Print("Log: " + message); }
		public static void LogWarning(object message) { Host.Print("Warning: " + message); }

		public static void LogError(object message)
		{
			Host.errors.Add(message.ToString());
			Host.Print("Error: " + message);
		}

		public static void LogException(Exception exception)
		{
			System.Diagnostics.StackFrame frame = new System.Diagnostics.StackTrace(exception).GetFrames()
				.FirstOrDefault(f => f.GetMethod()?.DeclaringType?.Namespace?.StartsWith("System") != true);
			string where = frame == null ? "" : " in " + frame.GetMethod().DeclaringType?.Name + "." + frame.GetMethod().Name;
			LogError(exception.GetType().Name + where + ": " + exception.Message);
		}

		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}

	public static class Gizmos
	{
		public static Color color;
		public static void DrawSphere(Vector3 center, float radius) { }
	}

	/// <summary>The game ships no assets here, so nothing is found.</summary>
	public static class Resources
	{
		public static Object Load(string path) { return null; }
	}

	/// <summary>
	/// Reads file:// URLs (the query part is not part of a file's path) and http:// URLs on this
	/// machine; any other host is unreachable. The request is done by the time the constructor returns.
	/// </summary>
	public class WWW
	{
		public string text = string.Empty;
		public string error;
		public bool isDone;

		public WWW(string url)
		{
			try
			{
				Uri uri = new Uri(url);
				if (uri.IsFile) text = File.ReadAllText(uri.LocalPath);
				else if (uri.IsLoopback) text = new HttpClient { Timeout = TimeSpan.FromSeconds(5) }.GetStringAsync(uri).Result;
				else error = "Couldn't resolve host '" + uri.Host + "'";
			}
			catch (Exception e)
			{
				error = (e.InnerException ?? e).Message;
			}
			isDone = true;
		}

		/// <summary>Form encoding: a space becomes '+', other reserved characters %XX.</summary>
		public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
	}

	/// <summary>Stand-in for the platform's sign-in service: every request is printed and answered yes.</summary>
	public static class Social
	{
		internal static bool signedIn;
		public static readonly LocalUser localUser = new LocalUser();

		public class LocalUser
		{
			public void Authenticate(Action<bool> callback)
			{
				signedIn = true;
				Host.Print("Social: sign-in");
				callback(true);
			}
		}

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			Host.Print("Social: score " + score + " to " + board);
			callback(signedIn);
		}

		public static void ShowLeaderboardUI() { Host.Print("Social: leaderboard shown"); }
	}

	/// <summary>Stand-in for the Android bridge: each call is printed; a static string field reads as its own name.</summary>
	public class AndroidJavaObject
	{
		protected readonly string className;

		public AndroidJavaObject(string className, params object[] args)
		{
			this.className = className;
			if (GetType() == typeof(AndroidJavaObject)) Host.Print("Android: new " + className + "(" + string.Join(", ", args) + ")");
		}

		public void Call(string methodName, params object[] args) { Host.Print("Android: " + className + "." + methodName + "(" + string.Join(", ", args) + ")"); }

		public T Call<T>(string methodName, params object[] args)
		{
			Call(methodName, args);
			return Result<T>(methodName);
		}

		public T CallStatic<T>(string methodName, params object[] args) { return Call<T>(methodName, args); }
		public T GetStatic<T>(string fieldName) { return Result<T>(fieldName); }

		T Result<T>(string member)
		{
			string name = className + "." + member;
			return typeof(T) == typeof(string) ? (T)(object)name : (T)(object)new AndroidJavaClass(name);
		}

		public override string ToString() { return className; }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
