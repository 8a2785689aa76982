using UnityEngine;

/// <summary>
/// Pulses a widget's alpha between 1 and 0.3 to draw the eye to it.
/// </summary>
public class FlashUI : MonoBehaviour {
	UIWidget widget;
	bool flashing;
	float startTime;

	public void StartFlashing () {
		widget = GetComponent<UIWidget>();
		startTime = Time.time;
		flashing = true;
	}

	public void StopFlashing () {
		flashing = false;
		GetComponent<UIWidget>().alpha = 1f;
	}

	void Update () {
		if (flashing) {
			widget.alpha = 1f - Mathf.PingPong(Time.time - startTime, 0.7f);
		}
	}
}
