// Stand-ins for the ad, sign-in and Android plugins (Chartboost, AdMob, Vungle, Play Game Services,
// immersive mode). No network: each call the game makes is printed to Host.printed, and the plugin
// keeps only the state the game asks about.
using System.Collections.Generic;
using UnityEngine;

public static class Chartboost
{
	static readonly HashSet<string> cached = new HashSet<string>();

	internal static void Reset() { cached.Clear(); }

	public static void init(string appId, string appSignature, string iosAppId, string iosAppSignature, bool shouldRequestInterstitials)
	{
		Host.Print("Chartboost: init " + appId);
	}

	public static void cacheInterstitial(string location)
	{
		// Cached at once, where the real Chartboost fetches the interstitial over the network
		// first, so hasCachedInterstitial turns true only later, if at all.
		cached.Add("interstitial " + location);
		Host.Print("Chartboost: cache interstitial " + location);
	}

	public static bool hasCachedInterstitial(string location) { return cached.Contains("interstitial " + location); }

	/// <summary>A show uses up that location's cache.</summary>
	public static void showInterstitial(string location)
	{
		cached.Remove("interstitial " + location);
		Host.Print("Chartboost: show interstitial " + location);
	}

	public static void cacheMoreApps(string location)
	{
		cached.Add("more apps " + location);
		Host.Print("Chartboost: cache more apps " + location);
	}

	public static void showMoreApps(string location)
	{
		cached.Remove("more apps " + location);
		Host.Print("Chartboost: show more apps " + location);
	}
}

public enum AdMobBanner { SmartBanner }

public enum AdMobLocation { TOP_CENTER, BOTTOM_CENTER }

public static class AdMob
{
	static string banner;

	internal static void Reset() { banner = null; }

	public static void setTestDevices(string[] devices) { Host.Print("AdMob: test devices " + string.Join(", ", devices)); }

	public static void createBanner(string iosUnitId, string androidUnitId, AdMobBanner type, AdMobLocation location)
	{
		banner = location.ToString();
		Host.Print("AdMob: banner " + type + " at " + location);
	}

	/// <summary>Quiet when there is no banner to remove.</summary>
	public static void destroyBanner()
	{
		if (banner == null) return;
		banner = null;
		Host.Print("AdMob: banner removed");
	}
}

/// <summary>An advert is available once initialised.</summary>
public static class Vungle
{
	static bool started;

	internal static void Reset() { started = false; }

	public static void init(string androidAppId, string iosAppId)
	{
		started = true;
		Host.Print("Vungle: init " + androidAppId);
	}

	public static bool isAdvertAvailable() { return started; }

	public static void displayAdvert(bool showCloseButtonOnIOS) { Host.Print("Vungle: advert shown"); }
}

public enum GPGToastPlacement { GPG_TOAST_BOTTOM }

public enum GPGLeaderboardTimeScope { GPG_ALL_TIME }

/// <summary>Stand-in for the sign-in service: authenticate signs in at once.</summary>
public static class PlayGameServices
{
	static bool signedIn;

	internal static void Reset() { signedIn = false; }

	public static void authenticate()
	{
		signedIn = true;
		Host.Print("Play Games: sign-in");
	}

	public static bool isSignedIn() { return signedIn; }

	/// <summary>
	/// Does nothing here, where the real plugin places the achievement pop-ups as asked.
	/// </summary>
	public static void setAchievementToastSettings(GPGToastPlacement placement, int offset) { }

	public static void showLeaderboard(string leaderboardId, GPGLeaderboardTimeScope scope) { Host.Print("Play Games: leaderboard " + leaderboardId); }

	public static void showAchievements() { Host.Print("Play Games: achievements"); }

	public static void submitScore(string leaderboardId, long score) { Host.Print("Play Games: score " + score + " to " + leaderboardId); }

	public static void unlockAchievement(string achievementId, bool showsCompletionNotification) { Host.Print("Play Games: achievement " + achievementId); }
}

public static class ImmersiveMode
{
	public static void AddCurrentActivity() { Host.Print("Immersive mode: on"); }
}
