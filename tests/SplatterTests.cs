/*
 * Checks that popped balls spawn splash effects and paint marks on the Splatters texture, and that
 * the marks stay when game over clears the effects.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SplatterTests : GameTest
{
	[Fact]
	public void PoppedBallsSplatAndLeaveMarksThatOutlastTheSplatsClearedWhenTheBoardFreezes()
	{
		StartGame(GameType.Classic);
		Texture2D marks = (Texture2D)GameObject.Find("Splatters").renderer.material.mainTexture;
		// The marks texture starts fully transparent.
		Assert.DoesNotContain(marks.GetPixels(), c => c.a > 0);
		Paint(PaintColor.Purple, 6, 5, 6, 6);
		Waiting().SetColor(PaintColor.Purple);
		Fire(Ball(6, 5).transform.position);
		SplatterEffect[] splats = Object.FindObjectsOfType<SplatterEffect>();
		// One splash per popped ball, each using a purple splash texture.
		Assert.Equal(3, splats.Length);
		Assert.All(splats, s => Assert.StartsWith("Purple Splash", s.animationObj.renderer.material.mainTexture.name));
		Color purple = PaintballLevelData.data.GetPaintColor(PaintColor.Purple);
		Assert.Contains(marks.GetPixels(), c => c == purple);
		// Game over removes every splash within a second, but the purple marks stay in the
		// texture.
		GameManager.instance.GameOver(false);
		Wait(1);
		Assert.Empty(Object.FindObjectsOfType<SplatterEffect>());
		Assert.Contains(marks.GetPixels(), c => c == purple);
	}
}
