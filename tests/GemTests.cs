using UnityEngine;
using Xunit;

public class GemTests : GameTest
{
	[Fact]
	public void PaidPackDuringPreviewIsKeptWhenTheMenuCloses()
	{
		GemManager gems = GemManager.instance;
		gems.SetGems(100);
		gems.StartPreview();
		gems.RemoveGems(30);
		gems.AddGemsPermanent(250);
		Assert.Equal(320, gems.GetPreviewGems());
		gems.EndPreview();
		Assert.Equal(350, gems.GetGems());
	}
}
