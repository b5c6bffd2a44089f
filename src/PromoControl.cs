using UnityEngine;
using System.Collections;

/// <summary>
/// Asks the promo server for an offer for this game and platform. Once one has loaded, Menu shows the
/// Promo menu in place of the first Start menu, LabelData shows its text and PromoGet opens its link.
/// </summary>
public class PromoControl : MonoBehaviour
{
	// Address of the promo server; empty means no promo.
	public string promoServer = string.Empty;

	// "loaded" once an offer is in, "done" once it has been shown.
	public static string status = string.Empty;
	public static string offer = string.Empty;
	public static string yesString = string.Empty;
	public static string offerURL = string.Empty;

	public void StartPromo(string gameName, string platform)
	{
		if (promoServer == string.Empty)
		{
			return;
		}
		StartCoroutine(GetPromoCR(promoServer + "?game=" + WWW.EscapeURL(gameName) + "&platform=" + WWW.EscapeURL(platform)));
	}

	/// <summary>
	/// The reply holds lines of key=value: offer, yes and url. An error, or a reply without an offer and
	/// a link, shows nothing.
	/// </summary>
	private IEnumerator GetPromoCR(string url)
	{
		WWW www = new WWW(url);
		yield return www;

		if (!string.IsNullOrEmpty(www.error))
		{
			Debug.Log("Promo: " + www.error);
			yield break;
		}

		string newOffer = string.Empty;
		string newYes = string.Empty;
		string newURL = string.Empty;
		foreach (string line in www.text.Split('\n'))
		{
			int split = line.IndexOf('=');
			if (split < 0)
			{
				continue;
			}
			string key = line.Substring(0, split).Trim();
			string value = line.Substring(split + 1).Trim();
			if (key == "offer") newOffer = value;
			if (key == "yes") newYes = value;
			if (key == "url") newURL = value;
		}

		if (newOffer == string.Empty || newURL == string.Empty)
		{
			yield break;
		}
		offer = newOffer;
		yesString = newYes;
		offerURL = newURL;
		status = "loaded";
	}

	public static void PromoDone()
	{
		status = "done";
	}
}
