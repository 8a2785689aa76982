using UnityEngine;

public class PlatformDependant : MonoBehaviour {
	public bool iPhone;
	public bool Android;

	void Awake() {
#if UNITY_ANDROID
		if(!Android) {
			gameObject.SetActive(false);
		}
#elif UNITY_IPHONE
		if(!iPhone) {
			gameObject.SetActive(false);
		}
#else
		gameObject.SetActive(false);
#endif
	}
}
