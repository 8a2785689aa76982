/*
 * Pages through puzzle stage buttons on pages 0 to 3, re-numbering every PuzzleNumber one at a
 * time, 0.013 seconds apart, in a coroutine. Slot i on page p shows i + 25p + 1, so slot 0 on page
 * 2 shows 51. Enabling returns to page 0, and the previous and next buttons are disabled at the
 * first and last page.
 */
using UnityEngine;
using System.Collections;

public class PuzzleStageGUIManager : MonoBehaviour {
	public PuzzleNumber[] puzzleStages;

	public UIButton nextButton;
	public UIButton previousButton;

	private int curPage;

	void OnEnable()
	{
		Init();
	}

	void Init()
	{
		curPage = 0;
		ShowPage(curPage);
		previousButton.isEnabled = false;
		nextButton.isEnabled = true;
	}

	void ShowPage(int page)
	{
		StartCoroutine(ShowPageOverTime(page));
	}
	
	IEnumerator ShowPageOverTime(int page)
	{
		WaitForSeconds waitTime = new WaitForSeconds(0.013f);
		for(int i = 0; i < puzzleStages.Length; i++)
		{
			puzzleStages[i].ShowNumber(i + page * 25 + 1);
			yield return waitTime;
		}
	}

	public void NextPage()
	{
		ShowPage(++curPage);
		previousButton.isEnabled = true;
		if(curPage == 3)
		{
			nextButton.isEnabled = false;
		}
	}

	public void PreviousPage()
	{
		ShowPage(--curPage);
		if(curPage == 0)
		{
			previousButton.isEnabled = false;
		}
		nextButton.isEnabled = true;
	}
}
