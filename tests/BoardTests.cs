/*
 * Fires shots at a Medium Classic board of 8 rows of 12, checking counts after bursts and falls
 * and where stray shots stick.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Medium boards draw no blue, so blue balls painted in are the only ones.
/// </summary>
public class BoardTests : GameTest
{
	static int Blue() { return Stuck().Count(b => b.color == PaintColor.Blue); }

	[Fact]
	public void ThreeOfAColourBurstTwoDoNot()
	{
		StartGame(GameType.Classic, GameDifficulty.Medium);
		Paint(PaintColor.Blue, 7, 2, 7, 8, 7, 9);
		Waiting().SetColor(PaintColor.Blue);
		Fire(Ball(7, 2).transform.position);
		Assert.Equal(8 * 12 + 1, Stuck().Count);
		Assert.Equal(4, Blue());
		Waiting().SetColor(PaintColor.Blue);
		Fire(Ball(7, 8).transform.position);
		// The shot joins (7, 8) and (7, 9); the three burst, leaving 97 - 3 = 95 balls.
		Assert.Equal(8 * 12 - 1, Stuck().Count);
		Assert.Equal(2, Blue());
	}

	[Fact]
	public void ARingBurstsWhatHungFromItFallsAndAnchoredBallsStay()
	{
		StartGame(GameType.Classic, GameDifficulty.Medium);
		Paint(PaintColor.Blue, 5, 4, 5, 5, 6, 4, 6, 6, 7, 4, 7, 5);
		Paintball centre = Ball(6, 5);
		Waiting().SetColor(PaintColor.Blue);
		Fire(Ball(7, 4).transform.position);
		Assert.True(centre == null);
		// 96 plus the shot, minus the six ring balls, the shot and the centre hanging only from
		// them, gives 89.
		Assert.Equal(8 * 12 - 7, Stuck().Count);
		Assert.Equal(0, Blue());
		Assert.Equal((int)((7 * 10 + 25) * 1.25f), ScoreManager.instance.GetScore());
	}

	[Fact]
	public void AShotOffTheWallLandsOnACellAndATakenCellPutsItARowDown()
	{
		StartGame(GameType.Classic, GameDifficulty.Medium);
		Waiting().SetColor(PaintColor.Blue);
		Fire(new Vector3(-0.1375f, -5.5f, 0));
		Paintball shot = Stuck().Single(b => b.color == PaintColor.Blue);
		Vector3 p = shot.transform.localPosition;
		Assert.Equal(8, Row(shot));
		Assert.True(p.x > 1.6f);
		Assert.Equal(-8 * 0.275f, p.y, 3);
		// Row 8 is even, so x is a multiple of 0.275; the 0.1 shift stops a value just under one
		// from wrapping to 0.275.
		Assert.Equal(0, Mathf.Repeat(p.x + 0.1f, 0.275f) - 0.1f, 3);
		Paintball spare = Waiting(true);
		spare.transform.position = Ball(7, 2).transform.position;
		PaintballManager.instance.StickPaintball(spare);
		// Cell (7, 2) is taken, so the ball goes a row down, to (8, 3) at 3 * 0.275 = 0.825.
		Assert.Same(spare, Ball(8, 3));
		Assert.Equal(0.825f, spare.transform.position.x, 3);
	}
}
