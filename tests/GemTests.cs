/*
 * Checks gem totals through the Android store's packs and GemManager's preview.
 */
using UnityEngine;
using Xunit;

public class GemTests : GameTest
{
	[Fact]
	public void StoreConsumesOldPurchasesAndAnUnpaidPackAddsNothing()
	{
		// A purchase already in the inventory at start is consumed and adds no gems to the 100.
		SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.purchases.Add(new GooglePurchaseTemplate { SKU = "pro_pack" });
		ToMainMenu();
		Assert.True(Printed("Purchase consumed: pro_pack"));
		Go("UI/Main/Marketplace", "UI/Marketplace/Starter");
		Assert.True(Printed("Purchase not paid: starter_pack"));
		Assert.Equal(100, Gems);
	}

	[Fact]
	public void PaidPackAddsItsGemsAndIsConsumed()
	{
		ToMainMenu();
		AndroidInAppPurchaseManager.PayNextPurchase();
		Go("UI/Main/Marketplace", "UI/Marketplace/Master");
		Assert.Equal(2100, Gems);
		Assert.Equal("2100", Get<UILabel>("UI/Gems").text);
		Assert.True(Printed("Purchase consumed: master_pack"));
	}

	[Fact]
	public void PaidPackDuringPreviewIsKeptWhenTheMenuCloses()
	{
		GemManager gems = GemManager.instance;
		gems.SetGems(100);
		gems.StartPreview();
		// Preview spending is dropped when the preview ends but permanent gems stay: 100 - 30 +
		// 250 = 320 in preview, 100 + 250 = 350 after.
		gems.RemoveGems(30);
		gems.AddGemsPermanent(250);
		Assert.Equal(320, gems.GetPreviewGems());
		gems.EndPreview();
		Assert.Equal(350, gems.GetGems());
	}
}
