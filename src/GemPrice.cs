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
	}

	public void HideTooltip()
	{
	}

	void DisableTooltip()
	{
	}

	void SetTooltipAlpha(float val)
	{
		tooltipContainer.alpha = val;
	}
}
