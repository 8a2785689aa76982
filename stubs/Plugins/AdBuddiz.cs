// Stand-in for the AdBuddiz interstitial plug-in: caching and showing are printed, and each is
// reported a frame later from a persistent hidden object.
using System;
using System.Collections;
using UnityEngine;

public static class AdBuddizBinding
{
	public static void SetAndroidPublisherKey(string key) { Engine.Print("Interstitial publisher key set"); }

	public static void CacheAds()
	{
		Engine.Print("Interstitial caching");
		AdBuddizManager.Report(false);
	}

	public static void ShowAd()
	{
		Engine.Print("Interstitial shown");
		AdBuddizManager.Report(true);
	}
}

public class AdBuddizManager : MonoBehaviour
{
	static AdBuddizManager host;

	public static event Action didCacheAd;
	public static event Action didShowAd;

	internal static void Report(bool shown)
	{
		if (host == null)
		{
			GameObject go = new GameObject("~AdBuddizManager");
			DontDestroyOnLoad(go);
			host = go.AddComponent<AdBuddizManager>();
		}
		host.StartCoroutine(NextFrame(shown));
	}

	static IEnumerator NextFrame(bool shown)
	{
		yield return null;
		Action done = shown ? didShowAd : didCacheAd;
		if (done != null)
			done();
	}
}
