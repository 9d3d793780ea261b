// Stand-in for the Heyzap ad SDK: no ad network is reached; a shown interstitial prints a line.
using System.Collections.Generic;
using UnityEngine;

public static class HeyzapAds
{
	public const int FLAG_DISABLE_AUTOMATIC_FETCHING = 1;
	internal static bool showing;

	public static void start(string publisherId, int flags) => Debug.Log("[ads] started");

	/// <summary>True only while an ad shows: the ad takes the back button.</summary>
	public static bool onBackPressed() => showing;
}

public static class HZInterstitialAd
{
	public delegate void AdDisplayListener(string state, string tag);
	static AdDisplayListener listener;
	static readonly HashSet<string> available = new HashSet<string>();

	public static void setDisplayListener(AdDisplayListener l) => listener = l;

	public static void fetch(string tag)
	{
		available.Add(tag);
		listener?.Invoke("available", tag);
	}

	public static bool isAvailable(string tag) => available.Contains(tag);

	/// <summary>Uses the fetched ad of that tag up.</summary>
	public static void show(string tag)
	{
		if (!available.Remove(tag)) return;
		Debug.Log("[ad] interstitial " + tag);
		HeyzapAds.showing = true;
		listener?.Invoke("show", tag);
		HeyzapAds.showing = false;
		listener?.Invoke("hide", tag);
	}
}
