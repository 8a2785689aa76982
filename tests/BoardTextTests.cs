/*
 * Checks the board's texts: a new-high-score text once the saved best is passed, and a combo text
 * after four bursting shots in a row.
 */
using UnityEngine;
using Xunit;

public class BoardTextTests : GameTest
{
	static bool Showing(string text) { return GameObject.Find("UI/Texts/" + text) != null; }

	[Fact]
	public void BeatingTheBestShowsNewHighScoreAndAStreakOfFourAComboText()
	{
		PlayerPrefs.SetFloat("High Score Classic", 5);
		StartGame(GameType.Classic);
		// Four pairs with a gap between them; each shot at a pair's first ball makes a three that
		// bursts.
		Paint(PaintColor.Purple, 6, 0, 6, 1, 6, 3, 6, 4, 6, 6, 6, 7, 6, 9, 6, 10);
		for (int i = 0; i < 4; i++)
		{
			Assert.False(Showing("Combo 1"));
			Waiting().SetColor(PaintColor.Purple);
			Fire(Ball(6, 3 * i).transform.position);
			if (i == 0)
				Assert.True(Showing("High Score"));
		}
		Assert.True(Showing("Combo 1"));
		Assert.Equal("Nice!", LabelText("UI/Texts/Combo 1"));
	}

	[Fact]
	public void ASurvivalScorePastTheSavedRecordShowsNewHighScore()
	{
		PlayerPrefs.SetInt("Best Score Survival", 5);
		StartGame(GameType.Survival);
		Paint(PaintColor.Purple, 6, 0, 6, 1);
		Waiting().SetColor(PaintColor.Purple);
		Assert.False(Showing("High Score"));
		Fire(Ball(6, 0).transform.position);
		Assert.True(Showing("High Score"));
	}
}
