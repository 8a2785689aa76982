/*
 * Performs startup once per process. It connects to Google Play unless the stored count of failed
 * connection attempts is 3 or more, initialises the ad plugins and caches ads. The static flag
 * makes later instances skip Init. Every instance still listens for connection results while
 * enabled: a failure increments the persisted counter and a success resets it to 0.
 */
using UnityEngine;

public class Initializations : MonoBehaviour {
	static bool initialized = false;
	void Awake()
	{
		if(initialized)
		{
			return;
		}

		Init();
	}
	
	void OnEnable()
	{
		GooglePlayConnection.instance.addEventListener("connection_result_received", ConnectionResult);
	}
	
	void OnDisable()
	{
		GooglePlayConnection.instance.removeEventListener("connection_result_received", ConnectionResult);
	}
	
	private void ConnectionResult(UnionAssets.FLE.CEvent e) 
	{
		GooglePlayConnectionResult result = e.data as GooglePlayConnectionResult;
		if(!result.IsSuccess)
		{
			PlayerPrefs.SetInt("Google Play Authorization Attempts", PlayerPrefs.GetInt("Google Play Authorization Attempts") + 1);
		}
		else
		{
			PlayerPrefs.SetInt("Google Play Authorization Attempts", 0);
		}
	}
	
	void Init()
	{
		if(PlayerPrefs.GetInt("Google Play Authorization Attempts") < 3)
		{
			GooglePlayConnection.instance.connect();
		}

		AndroidAdMobController.instance.Init("YOUR_ADMOB_BANNER_UNIT_ID", "YOUR_ADMOB_INTERSTITIAL_UNIT_ID");

		AdBuddizBinding.SetAndroidPublisherKey("YOUR_ADBUDDIZ_PUBLISHER_KEY");
		AdBuddizBinding.CacheAds();

		initialized = true;
	}
}
