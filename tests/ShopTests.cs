/*
 * Checks the powerup menu before a game: toggles pick powerups, the gems label previews the cost,
 * and only Play spends it. Toggle fetches a powerup's UIToggle by name, and Available treats its
 * button colour state Normal as selectable.
 */
using UnityEngine;
using Xunit;

public class ShopTests : GameTest
{
	static UIToggle Toggle(string name) { return Get<UIToggle>("UI/Powerups/" + name); }

	static bool Available(string name) { return Toggle(name).GetComponent<UIButtonColor>().state == UIButtonColor.State.Normal; }

	[Fact]
	public void ChosenPowerupsShowTooltipsAndPreviewAndPlaySpendsThem()
	{
		ToPowerups(100, "UI/Main/Classic", "UI/Difficulty/Easy");
		Go("UI/Powerups/Small Bomb", "UI/Powerups/Large Boost");
		// Small Bomb and Large Boost together cost 35: the label previews 65 while the real total
		// stays 100 until Play.
		Assert.Equal(65, Preview);
		Assert.Equal(100, Gems);
		Assert.Equal("65", Get<UILabel>("UI/Gems").text);
		Assert.Equal(1, Get<UIWidget>("UI/Powerups/Large Boost/Tooltip").alpha);
		Assert.Equal("Score x4 for 20 seconds.", Get<UILabel>("UI/Powerups/Large Boost/Tooltip/Message").text);
		Go("UI/Powerups/Play");
		Wait(2);
		Assert.Equal("InGame", Application.loadedLevelName);
		Assert.Equal(65, Gems);
		// The chosen bomb lands in powerup1 and the boost in powerup3.
		Assert.Equal(PowerupType.BombSmall, PowerupManager.instance.powerup1);
		Assert.Equal(PowerupType.ScoreLarge, PowerupManager.instance.powerup3);
	}

	[Fact]
	public void UnaffordableTogglesGreyOutCountingBackTheExclusivePartner()
	{
		ToPowerups(30, "UI/Main/Classic", "UI/Difficulty/Easy");
		// With 30 gems and Small Boost chosen (20 left), Large Bomb greys out while Small Bomb and
		// Large Boost stay selectable; forcing a click on the grey Large Bomb changes nothing.
		Go("UI/Powerups/Small Boost");
		Assert.Equal(20, Preview);
		Assert.True(Available("Small Bomb"));
		Assert.False(Available("Large Bomb"));
		Assert.True(Available("Large Boost"));
		Commands.Run("click UI/Powerups/Large Bomb");
		Assert.Equal(20, Preview);
	}

	[Fact]
	public void PairsExcludeEachOtherButNotPuzzleBoosts()
	{
		ToPowerups(100, "UI/Main/Classic", "UI/Difficulty/Easy");
		// In classic each large choice unchecks its small partner, leaving a 50-gem preview and an
		// empty powerup2.
		Go("UI/Powerups/Small Bomb", "UI/Powerups/Large Bomb", "UI/Powerups/Small Boost", "UI/Powerups/Large Boost");
		Assert.False(Toggle("Small Bomb").value || Toggle("Small Boost").value);
		Assert.Equal(50, Preview);
		Assert.Equal(PowerupType.BombLarge, PowerupManager.instance.powerup1);
		Assert.Equal(PowerupType.None, PowerupManager.instance.powerup2);
		// In puzzle the boosts do not exclude each other: Small Boost costs 15 and Large Boost 20,
		// filling powerup2 with WallAim and powerup3 with ShotLarge.
		Go("UI/Powerups/Back", "UI/Difficulty/Back", "UI/Main/Puzzles", "UI/Puzzles/Stage 1", "UI/Powerups/Small Boost");
		Assert.Equal(85, Preview);
		Go("UI/Powerups/Large Boost");
		Assert.True(Toggle("Small Boost").value && Toggle("Large Boost").value);
		Assert.Equal(65, Preview);
		Assert.Equal(PowerupType.WallAim, PowerupManager.instance.powerup2);
		Assert.Equal(PowerupType.ShotLarge, PowerupManager.instance.powerup3);
	}

	[Fact]
	public void LeavingThePowerupMenuDiscardsChoicesAndEndsThePreview()
	{
		// Backing out discards the choice and restores the preview and label to 100; on return the
		// toggle is off, Play spends nothing, and AddGems adds to the real total.
		ToPowerups(100, "UI/Main/Puzzles", "UI/Puzzles/Stage 1", "UI/Powerups/Large Bomb", "UI/Powerups/Back");
		Assert.Equal(100, Preview);
		Assert.Equal("100", Get<UILabel>("UI/Gems").text);
		Go("UI/Puzzles/Stage 1");
		Assert.False(Toggle("Large Bomb").value);
		Go("UI/Powerups/Play");
		Wait(2);
		Assert.Equal(100, Gems);
		Assert.Equal(PowerupType.None, PowerupManager.instance.powerup1);
		GemManager.instance.AddGems(5);
		Assert.Equal(105, Gems);
	}
}
