/*
 * Checks the launcher's loaded and spare balls and its bomb button. Swapping exchanges the two, a
 * bomb spends a stored bomb and clears what it hits, and with no bombs the button routes through
 * the buy menu and its gem check.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LauncherTests : GameTest
{
	[Fact]
	public void TappingTheSpareSwapsAndABombBurstsWhatItHits()
	{
		StartGame(GameType.Classic, GameDifficulty.Medium);
		BombManager.instance.SetBombs(3);
		Paintball loaded = Waiting(), spare = Waiting(true);
		Swap();
		Assert.Same(spare, Waiting());
		Assert.Same(loaded, Waiting(true));
		Click("UI/Bomb");
		Wait(0.5f);
		Assert.Equal(2, BombManager.instance.GetBombs());
		Assert.True(Waiting().isBomb);
		Fire(Ball(7, 5).transform.position, 2);
		Assert.True(Printed("Sound: Bomb Explosion"));
		Assert.Null(Ball(7, 5));
		// The starting board is 8 rows of 12; after the bomb there are two fewer stuck balls, and
		// the bomb itself is not among them.
		Assert.Equal(8 * 12 - 2, Stuck().Count);
		Assert.DoesNotContain(Stuck(), b => b.isBomb);
	}

	[Fact]
	public void WithNoBombsTheButtonOffersThemAndTooFewGemsShowTheNoticeThenPlayGoesOn()
	{
		StartGame(GameType.Classic);
		GemManager.instance.SetGems(20);
		Click("UI/Bomb");
		Wait(1);
		Assert.True(MenuOpen("Menus/Buy Bombs"));
		Assert.Equal(GameState.Paused, PlayState);
		// With only 20 gems the purchase fails: the not-enough-gems notice replaces the buy menu,
		// closes itself, play resumes and no gems are spent.
		Click("Menus/Buy Bombs/Buy");
		Wait(1);
		Assert.True(MenuOpen("Menus/Not Enough Gems"));
		Assert.False(MenuOpen("Menus/Buy Bombs"));
		Wait(1.5f);
		Assert.Equal(GameState.Playing, PlayState);
		Assert.False(MenuOpen("Menus/Not Enough Gems"));
		Assert.Equal(20, GemManager.instance.GetGems());
		GemManager.instance.SetGems(100);
		Click("UI/Bomb");
		Wait(1);
		Click("Menus/Buy Bombs/Buy");
		Wait(1);
		// Starting with no bombs, one purchase gives 5 bombs for 30 gems.
		Assert.Equal(5, BombManager.instance.GetBombs());
		Assert.Equal(70, GemManager.instance.GetGems());
		Assert.Equal(GameState.Playing, PlayState);
		Assert.False(MenuOpen("Menus/Buy Bombs"));
	}
}
