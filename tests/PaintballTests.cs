/*
 * Calls Paintball's public methods directly on balls in a running classic game: colour setting,
 * bomb upgrade, reparenting and rigidbody removal.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PaintballTests : GameTest
{
	[Fact]
	public void ColourBombUpgradeParentAndRigidbodyCallsWorkOnBallsInPlay()
	{
		StartGame(GameType.Classic, GameDifficulty.Medium);
		PaintballLevelData data = PaintballLevelData.data;
		Paintball ball = Ball(7, 5);
		ball.SetColor(PaintColor.Blue);
		Assert.Equal(PaintColor.Blue, ball.color);
		// SetColor also sets the paint and pastel colours from the level data.
		Assert.Equal(data.GetPaintColor(PaintColor.Blue), ball.paintColor);
		Assert.Equal(data.GetPastelColor(PaintColor.Blue), ball.pastelPaintColor);
		Paintball loaded = Waiting();
		loaded.UpgradeToBomb(BombColor.Green);
		Assert.Equal(BombColor.Green, loaded.bombColor);
		Assert.Equal(data.GetBombColor(BombColor.Green), loaded.paintColor);
		// The green bomb destroys the ball it hits, so the ball reference then compares equal to
		// null.
		Fire(ball.transform.position, 2);
		Assert.True(Printed("Sound: Bomb Explosion"));
		Assert.True(ball == null);
		// After 0.1 s the shot is still moving and is the only paintball with a rigidbody.
		Fire(new Vector3(1.6f, 0, 0), 0.1f);
		Paintball shot = Object.FindObjectsOfType<Paintball>().Single(b => b.rigidbody2D != null);
		// Reparenting a moving shot makes it kinematic, so its position stays the same a second
		// later.
		shot.SetParent(PaintballManager.instance.transform);
		Vector3 at = shot.transform.position;
		Wait(1);
		Assert.Equal(at, shot.transform.position);
		Assert.Same(PaintballManager.instance.transform, shot.transform.parent);
		Assert.True(shot.rigidbody2D.isKinematic);
		// The rigidbody is still there 2.9 s after RemoveRigidbody and gone 0.2 s later.
		shot.RemoveRigidbody();
		Wait(2.9f);
		Assert.True(shot.rigidbody2D != null);
		Wait(0.2f);
		Assert.True(shot.rigidbody2D == null);
	}
}
