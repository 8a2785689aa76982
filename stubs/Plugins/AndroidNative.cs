// Stand-in for the Android native plug-in (sign-in, ads and billing are not rebuilt): persistent
// singletons with named-event listeners. Sign-in answers not connected, achievements, scores,
// banners and the interstitial are printed, and the store lists no purchases and answers every
// purchase unpaid unless a test's own call makes the next one pay.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace UnionAssets.FLE
{
	public class CEvent
	{
		public string name;
		public object data;
	}

	public delegate void DataEventHandlerFunction(CEvent e);

	public class EventDispatcher : MonoBehaviour
	{
		readonly Dictionary<string, DataEventHandlerFunction> listeners = new Dictionary<string, DataEventHandlerFunction>();

		public void addEventListener(string eventName, DataEventHandlerFunction handler)
		{
			DataEventHandlerFunction all;
			listeners.TryGetValue(eventName, out all);
			listeners[eventName] = all + handler;
		}

		public void removeEventListener(string eventName, DataEventHandlerFunction handler)
		{
			DataEventHandlerFunction all;
			if (listeners.TryGetValue(eventName, out all))
				listeners[eventName] = all - handler;
		}

		public void dispatchEvent(string eventName, object data)
		{
			DataEventHandlerFunction all;
			if (listeners.TryGetValue(eventName, out all) && all != null)
				all(new CEvent { name = eventName, data = data });
		}
	}
}

public class SA_Singleton<T> : UnionAssets.FLE.EventDispatcher where T : MonoBehaviour
{
	static T cached;

	public static T instance
	{
		get
		{
			if (cached == null)
			{
				GameObject go = new GameObject(typeof(T).Name);
				cached = (T)go.AddComponent(typeof(T));
				DontDestroyOnLoad(go);
			}
			return cached;
		}
	}
}

public class GooglePlayConnectionResult
{
	public bool IsSuccess;
}

public class GooglePlayConnection : SA_Singleton<GooglePlayConnection>
{
	public void connect()
	{
		Engine.Print("Google Play: connecting");
		// Answer comes after half a second of scaled game time, so with Time.timeScale at zero it
		// never comes; the real plug-in's answer comes from Google Play services, not from a
		// game-time timer.
		Invoke("Answer", 0.5f);
	}

	void Answer()
	{
		Engine.Print("Google Play: not connected (no service here)");
		dispatchEvent("connection_result_received", new GooglePlayConnectionResult { IsSuccess = false });
	}
}

public class GooglePlayManager : SA_Singleton<GooglePlayManager>
{
	public void UnlockAchievementById(string id) { Engine.Print("Achievement unlocked: " + id); }
	public void SubmitScoreById(string leaderboardId, long score) { Engine.Print("Score submitted: " + leaderboardId + " " + score); }
	public void ShowLeaderBoardById(string id) { Engine.Print("Leaderboard shown: " + id); }
	public void ShowLeaderBoardsUI() { Engine.Print("Leaderboards shown"); }
}

public enum GADBannerSize { BANNER, SMART_BANNER }

public class GoogleMobileAdBanner
{
	public int id;
}

public class AndroidAdMobController : SA_Singleton<AndroidAdMobController>
{
	int lastBannerId;

	public event Action OnInterstitialClosed;

	// No ads are fetched here, so the unit ids are not kept.
	public void Init(string bannerUnitId, string interstitialUnitId) { }

	public GoogleMobileAdBanner CreateAdBanner(TextAnchor anchor, GADBannerSize size)
	{
		GoogleMobileAdBanner banner = new GoogleMobileAdBanner { id = ++lastBannerId };
		Engine.Print("Banner shown: " + banner.id + " (" + anchor + ", " + size + ")");
		return banner;
	}

	public void DestroyBanner(int id) { Engine.Print("Banner removed: " + id); }

	public void StartInterstitialAd()
	{
		Engine.Print("Rewarded interstitial shown");
		Invoke("CloseInterstitial", 1f);
	}

	void CloseInterstitial()
	{
		Engine.Print("Rewarded interstitial closed");
		if (OnInterstitialClosed != null)
			OnInterstitialClosed();
	}
}

public class GooglePurchaseTemplate
{
	public string SKU;
}

public class AndroidInventory
{
	public List<GooglePurchaseTemplate> purchases = new List<GooglePurchaseTemplate>();
}

public class BillingResult
{
	public GooglePurchaseTemplate purchase;

	public BillingResult(bool success) { isSuccess = success; }

	public bool isSuccess { get; private set; }
	public bool isFailure { get { return !isSuccess; } }
}

public class AndroidInAppPurchaseManager : SA_Singleton<AndroidInAppPurchaseManager>
{
	static bool payNext;
	readonly AndroidInventory stock = new AndroidInventory();

	public static event Action<BillingResult> ActionBillingSetupFinished;
	public static event Action<BillingResult> ActionRetrieveProducsFinished;

	public AndroidInventory inventory { get { return stock; } }

	/// <summary>
	/// Only tests call this: the next purchase is paid.
	/// </summary>
	public static void PayNextPurchase() { payNext = true; }

	// Products are not looked up here, so the ids are not kept.
	public void addProduct(string sku) { }

	public void loadStore()
	{
		// Billing setup, like the product lookup below, always reports success one frame later;
		// the real store passes on what Google Play billing answers, which can be a failure.
		StartCoroutine(NextFrame(() => { if (ActionBillingSetupFinished != null) ActionBillingSetupFinished(new BillingResult(true)); }));
	}

	public void retrieveProducDetails()
	{
		StartCoroutine(NextFrame(() => { if (ActionRetrieveProducsFinished != null) ActionRetrieveProducsFinished(new BillingResult(true)); }));
	}

	public void consume(string sku) { Engine.Print("Purchase consumed: " + sku); }

	public void purchase(string sku)
	{
		Engine.Print("Purchase: " + sku);
		bool paid = payNext;
		payNext = false;
		StartCoroutine(NextFrame(() =>
		{
			Engine.Print(paid ? "Purchase paid: " + sku : "Purchase not paid: " + sku);
			BillingResult result = new BillingResult(paid);
			if (paid)
				result.purchase = new GooglePurchaseTemplate { SKU = sku };
			dispatchEvent("on_product_purchased", result);
		}));
	}

	static IEnumerator NextFrame(Action action)
	{
		yield return null;
		action();
	}
}
