/*
 * Keeps a label showing the gem count, refreshed while enabled by both the committed and the
 * preview change events of GemManager. ShowAddedGems fades a separate label from fully visible to
 * invisible over two seconds with a quadratic ease-in.
 */
using UnityEngine;

public class MainMenuGems : MonoBehaviour {
	public UILabel addedGems;

	private UILabel label;

	void Awake()
	{
		label = GetComponent<UILabel>();
		label.text = GemManager.instance.GetGems().ToString();
	}

	void OnEnable()
	{
		GemManager.instance.Changed += ChangedGems;
		GemManager.instance.ChangedPreview += ChangedGems;
	}

	void OnDisable()
	{
		GemManager.instance.Changed -= ChangedGems;
		GemManager.instance.ChangedPreview -= ChangedGems;
	}

	void ChangedGems(int newGems, int changed)
	{
		label.text = newGems.ToString();
	}

	public void ShowAddedGems()
	{
		LeanTween.value(gameObject, SetAddedGemsAlpha, 1.0f, 0.0f, 2.0f).setEase(LeanTweenType.easeInQuad);
	}

	void SetAddedGemsAlpha(float val)
	{
		addedGems.alpha = val;
	}
}
