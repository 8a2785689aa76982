/*
 * Shows one tip at a time from the tips array, fading the chosen tip in and all others out. Next,
 * previous and page-tab calls all go through SetTip. Each call then turns the previous and next
 * buttons on or off at the first and last tips. Enabling the object resets it to the first tip.
 */
using UnityEngine;

public class TipsGUIManager : MonoBehaviour 
{
	
	/// <summary>
	/// Each fade cancels the tip's running tween and starts from its current alpha. A fade cut off
	/// halfway reverses smoothly over 0.15 s.
	/// </summary>
	[System.Serializable]
	public class TipFader
	{
		public UITexture tip;
		private int tweenID;

		public void FadeIn()
		{
			LeanTween.cancel(tip.gameObject, tweenID);
			tweenID = LeanTween.value( tip.gameObject, AdjustTipAlpha, tip.alpha, 1.0f, 0.15f ).id;
		}
		public void FadeOut()
		{
			LeanTween.cancel(tip.gameObject, tweenID);
			tweenID = LeanTween.value( tip.gameObject, AdjustTipAlpha, tip.alpha, 0.0f, 0.15f ).id;
		}
		private void AdjustTipAlpha( float val )
		{
			tip.alpha = val;
		}
		
	}
	
    public TipFader[] tips;
	
    public UITexture curTip;
    public UIButton previousButton;
    public UIButton nextButton;
    private int tipIndex;

	void OnEnable() 
	{
		Init();
    }
	
    private void Init()
    {
        tipIndex = 0;
        SetTip(tipIndex);

        previousButton.isEnabled = false;
        nextButton.isEnabled = true;
    }

    private void SetTip(int index)
    {
        for (int a = 0; a < tips.Length; a++)
        {
            if (a == index)
            {
                tips[a].FadeIn();
            }
            else
            {
                tips[a].FadeOut();
            }
        }
    }

    public void NextTip()
    {
        // There is no bounds check here. The index stays in range only because the next button is
        // turned off at the last tip.
        SetTip(++tipIndex);

        if (tipIndex >= tips.Length - 1)
        {
            nextButton.isEnabled = false;
        }

        previousButton.isEnabled = true;
    }

    public void PreviousTip()
    {
        SetTip(--tipIndex);

        if (tipIndex <= 0)
        {
            previousButton.isEnabled = false;
        }

        nextButton.isEnabled = true;
    }

    /// <summary>
    /// Pages are counted from one, so page 1 is index 0. For example, with 3 tips, GoToPage(3) sets
    /// index 2, turns next off and previous on. Choosing the current page does nothing.
    /// </summary>
    public void GoToPage(int index)
    {
		if( index-1 == tipIndex ) 
			return;
		
        tipIndex = index - 1;
        SetTip(tipIndex);

        if (tipIndex <= 0)
        {
            previousButton.isEnabled = false;
        }
        else 
		{
			previousButton.isEnabled = true;
		}

        if (tipIndex >= tips.Length - 1)
        {
            nextButton.isEnabled = false;
        }
        else
        {
            nextButton.isEnabled = true;
        }
    }
}
