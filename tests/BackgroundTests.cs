using UnityEngine;
using Xunit;

public class BackgroundTests : GameTest
{
	[Fact]
	public void OneOfFiveBackgroundsWithItsColourFollowsTheTilt()
	{
		StartGame(GameType.Classic);
		GameObject background = GameObject.Find("Backdrop/Background");
		int index = int.Parse(background.renderer.material.mainTexture.name);
		Assert.InRange(index, 1, 5);
		Assert.Equal(background.GetComponent<LoadBackground>().backgroundColors[index - 1], ScoreManager.instance.streakLabel.effectColor);
		// The first tilt off upright sets the rest attitude; from then on the background drifts a unit a degree.
		Wait(2);
		Commands.Run("tilt 20 10 0");
		Wait(0.5f);
		Commands.Run("tilt 20 0 0");
		Wait(1);
		Vector3 before = background.transform.localPosition;
		Commands.Run("tilt 30 0 0");
		Wait(1);
		Assert.Equal(before.y + 10, background.transform.localPosition.y, 1);
		Assert.Equal(before.x, background.transform.localPosition.x, 1);
	}
}
