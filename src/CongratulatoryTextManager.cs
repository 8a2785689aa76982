using UnityEngine;

/// <summary>
/// Pops a text onto the board for a moment, then shrinks and hides it.
/// </summary>
public class CongratulatoryTextManager : MonoBehaviour {
	public static CongratulatoryTextManager instance;

	public GameObject[] comboTexts;
	public GameObject highScoreText;
	public GameObject bestTimeText;
	public GameObject dangerLabel;

	void Awake () {
		instance = this;
	}

	public void ShowComboText (int index) {
		Show(comboTexts[index]);
	}

	public void ShowHighScoreText () {
		Show(highScoreText);
	}

	public void ShowBestTimeText () {
		Show(bestTimeText);
	}

	public void ShowDangerLabel () {
		Show(dangerLabel);
	}

	/// <summary>
	/// The danger dialog stands in the label's place.
	/// </summary>
	public void DangerDialogShown () {
		dangerLabel.SetActive(false);
	}

	/// <summary>
	/// A text already showing is left to finish rather than restarted.
	/// </summary>
	void Show (GameObject text) {
		if (text.activeSelf) return;
		text.SetActive(true);
		text.transform.localScale = Vector3.one * 0.001f;
		LeanTween.scale(text, Vector3.one, 0.5f).setEase(LeanTweenType.easeOutElastic).setOnComplete(Hide).setOnCompleteParam(text);
	}

	void Hide (object text) {
		LeanTween.scale((GameObject)text, Vector3.one * 0.001f, 0.5f).setEase(LeanTweenType.easeInQuint).setDelay(1f).setOnComplete(Deactivate).setOnCompleteParam(text);
	}

	void Deactivate (object text) {
		((GameObject)text).SetActive(false);
	}
}
