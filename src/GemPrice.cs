/*
 * Holds the gem cost of one powerup toggle and drives its tooltip. Refresh switches the price, gem
 * sprite and toggle group depending on whether the special puzzle price is enabled and the game
 * type is Puzzle. OnEnable runs Refresh at once and again after 0.1 seconds. ShowTooltip and
 * HideTooltip fade the tooltip alpha over 0.3 seconds, cancelling any fade still running, and a
 * finished hide deactivates the container.
 */
using UnityEngine;

public class GemPrice : MonoBehaviour {
	public int toggleGroup;
	public int price;
	public int standardPrice;
	public string standardImage;
	public bool useSpecialPuzzlePrice;
	public int specialPuzzlePrice;
	public string specialPuzzleImage;
	public bool useCustomTooltips;
	/// <summary>
	/// Indexed by the integer value of GameInfo.gameType, so each array needs an entry at every
	/// game type index used.
	/// </summary>
	public string[] tooltipTitleNames;
	public string[] tooltipMessages;
	public UISprite tooltipTitle;
	public UILabel tooltipMessage;
	public UIWidget tooltipContainer;

	int tweenID = 0;

	void OnEnable()
	{
		Refresh();
		Invoke("Refresh", 0.1f);
	}

	void Refresh()
	{
		if(useSpecialPuzzlePrice && GameInfo.instance.gameType == GameType.Puzzle)
		{
			// Group 0 removes the toggle from any group, so in Puzzle mode selecting it does not
			// switch off other toggles.
			GetComponent<UIToggle>().group = 0;
			price = specialPuzzlePrice;
			transform.Find("Gems").GetComponent<UISprite>().spriteName = specialPuzzleImage;
		}
		else
		{
			GetComponent<UIToggle>().group = toggleGroup;
			price = standardPrice;
			transform.Find("Gems").GetComponent<UISprite>().spriteName = standardImage;
		}
	}

	public void ShowTooltip()
	{
		if(useCustomTooltips)
		{
			tooltipTitle.spriteName = tooltipTitleNames[(int)GameInfo.instance.gameType];
			tooltipMessage.text = tooltipMessages[(int)GameInfo.instance.gameType];
		}

		tooltipContainer.gameObject.SetActive(true);
		LeanTween.cancel(gameObject, tweenID);
		// Starts from the current alpha, so a show that interrupts a hide continues from wherever
		// the fade stopped.
		tweenID = LeanTween.value(gameObject, SetTooltipAlpha, tooltipContainer.alpha, 1f, 0.3f).id;
	}

	public void HideTooltip()
	{
		LeanTween.cancel(gameObject, tweenID);
		tweenID = LeanTween.value(gameObject, SetTooltipAlpha, tooltipContainer.alpha, 0f, 0.3f).setOnComplete(DisableTooltip).id;
	}

	void DisableTooltip()
	{
		tooltipContainer.gameObject.SetActive(false);
	}

	void SetTooltipAlpha(float val)
	{
		tooltipContainer.alpha = val;
	}
}
