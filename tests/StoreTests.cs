/*
 * Drives the skater selection and the store through Play, tapping buttons by name and checking
 * texts, visibility, coins and store tickets. Each test begins from a fresh start at skater
 * selection. Purchases are checked again after Play.Restart to show that they persist. Unpaid
 * billing must leave coins and tickets unchanged.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StoreTests
{
	/// <summary>
	/// This is the shared setup: each test begins at the skater selection of a freshly started
	/// game.
	/// </summary>
	static void ToSkaterSelection()
	{
		Play.Start();
		Play.ToSkaterSelection();
	}

	[Fact]
	public void NextAndPreviousStepOverTheSevenSkatersClampedAtBothEnds()
	{
		ToSkaterSelection();
		// Rider 1 is the first skater, so Previous leaves it in place; it is owned, so it shows
		// Play with no padlock and no Buy.
		Play.Do("tap btn_prev");
		Assert.Equal("Rider 1", Play.Text("_nombre"));
		Assert.Equal("Street", Play.Text("_nombre2"));
		Assert.False(Play.Shown("_candado"));
		Assert.False(Play.Shown("btn_buy"));
		Assert.True(Play.Shown("btn_play"));
		Play.Do("tap btn_next");
		Assert.Equal("Rider 2", Play.Text("_nombre"));
		Assert.True(Play.Shown("_candado"));
		Assert.Equal("500", Play.Text("_valor"));
		Assert.False(Play.Shown("btn_play"));
		// Four more steps go from Rider 2 to Rider 6, whose price is 5000 in the current number
		// format.
		Play.Do("tap btn_next", "tap btn_next", "tap btn_next", "tap btn_next");
		Assert.Equal("Rider 6", Play.Text("_nombre"));
		Assert.Equal(5000.ToString("n0"), Play.Text("_valor"));
		// The seventh is blocked: its own padlock, and neither Play nor Buy.
		Play.Do("tap btn_next", "tap btn_next");
		Assert.Equal("Rider 7", Play.Text("_nombre"));
		Assert.Equal("Legend", Play.Text("_nombre2"));
		Assert.True(Play.Shown("_candadoBloqueado"));
		Assert.False(Play.Shown("_candado"));
		Assert.False(Play.Shown("btn_buy"));
		Assert.False(Play.Shown("btn_play"));
		Assert.Equal(eSkaterType.skaterBlocked, Configuration.Instance.getSkaterType());
		Play.Do("tap btn_prev");
		Assert.Equal("Rider 6", Play.Text("_nombre"));
		Assert.False(Play.Shown("_candadoBloqueado"));
		// Only one preview at a time.
		Assert.Single(Object.FindObjectsOfType<Skater>());
	}

	[Fact]
	public void BuyingASkaterNeedsEnoughCoinsAndThenPlayShows()
	{
		ToSkaterSelection();
		// 499 is one coin short of Rider 2's price of 500, so the first Buy leaves the coins and
		// the padlock as they were.
		Play.Store.GiveCoins(499);
		Play.Do("tap btn_next", "tap btn_buy");
		Assert.Equal(499, Play.Coins);
		Assert.True(Play.Shown("_candado"));
		Assert.False(Play.Shown("btn_play"));
		Assert.False(Play.Store.FindSkaterTicket(eSkaterType.skater1).IsBought());
		Play.Store.GiveCoins(1);
		Play.Do("tap btn_buy");
		Assert.Equal(0, Play.Coins);
		Assert.Equal("0", Play.Text("_coins"));
		Assert.False(Play.Shown("_candado"));
		Assert.False(Play.Shown("btn_buy"));
		Assert.True(Play.Shown("btn_play"));
		// After a restart the ticket still reads as bought, so the purchase was stored.
		Play.Restart();
		Assert.True(Play.Store.FindSkaterTicket(eSkaterType.skater1).IsBought());
		// The last skater shown is the one played.
		Play.ToRun();
		Assert.Equal("Rider 2", Game.Instance.getSkater().GetComponent<Skater>()._nombre);
	}

	[Fact]
	public void UpgradesAreBoughtWithCoinsUpToLevelFive()
	{
		ToSkaterSelection();
		Play.Store.GiveCoins(10000);
		Play.Do("tap btn_store", "wait 0.1");
		// These are the upgrade prices per level; levels 1 to 5 cost 3850 coins in all.
		int[] prices = { 100, 250, 500, 1000, 2000 };
		float coins = 10000;
		foreach (string id in new[] { "iman", "multiplicador" })
		{
			string button = id == "iman" ? "btn_buyIman" : "btn_buyMultiplicador";
			UpgradeLevelBar bar = Play.Get<UpgradeLevelBar>(button);
			GameObject[] levels = (GameObject[])Play.Field(bar, "_levels");
			TextMesh price = (TextMesh)Play.Field(bar, "_valor");
			Assert.Equal("100", price.text);
			for (int level = 1; level <= 6; level++)
			{
				Play.Do("tap " + button);
				// The sixth tap comes at level 5, so it charges nothing and the level stays at 5.
				if (level <= 5) coins -= prices[level - 1];
				Assert.Equal(coins, Play.Coins);
				Assert.Equal(System.Math.Min(level, 5), Play.Store.FindPowerUpUpgradeTicket(id).Quantity);
				Assert.Equal(System.Math.Min(level, 5), levels.Count(l => l.activeSelf));
				// The price shown is that of the next level, for example 250 after the first tap,
				// and it is 0 once level 5 is reached.
				Assert.Equal(level < 5 ? prices[level].ToString("n0") : "0", price.text);
			}
			Assert.True(((GameObject)Play.Field(bar, "_upgraded")).activeSelf);
		}
		// Both upgrades were bought at full cost: 10000 − 2 × 3850 = 2300 coins are left.
		Assert.Equal(10000 - 2 * 3850, Play.Coins);
		Play.Restart();
		Assert.Equal(5, Play.Store.FindPowerUpUpgradeTicket("iman").Quantity);
		Assert.Equal(5, Play.Store.FindPowerUpUpgradeTicket("multiplicador").Quantity);
	}

	[Fact]
	public void CoinPacksRemoveAdsAndUnlockAllAnsweredUnpaidGiveNothing()
	{
		ToSkaterSelection();
		Play.Do("tap btn_store", "wait 0.1");
		foreach (string product in new[] { "coins1", "coins2", "coins3", "coins4", "removeads", "unlockall" })
		{
			// Coin packs use btn_buy plus the product name, and the other two use btn_ plus the
			// name; each purchase must be logged as not paid.
			Play.Do("tap btn_" + (product.StartsWith("coins") ? "buy" : "") + product, "wait 0.1");
			Assert.Contains("Billing: purchase of " + product + " not paid", Play.Log);
		}
		// The unpaid purchases gave no coins, and they left the remove-ads and unlock-all buttons
		// shown and their tickets unbought.
		Assert.Equal(0, Play.Coins);
		Assert.Equal("0", Play.Text("_coins"));
		Assert.True(Play.Shown("btn_removeads"));
		Assert.True(Play.Shown("btn_unlockall"));
		Assert.False(Play.Store.FindTicket("removeads").IsBought());
		Assert.False(Play.Store.FindTicket("unlockall").IsBought());
		Assert.False(Play.Store.FindSkaterTicket(eSkaterType.skater5).IsBought());
		Assert.Equal(0, Play.Store.FindPowerUpUpgradeTicket("iman").Quantity);
	}

	[Fact]
	public void SkaterSelectionOpensTheStoreWhoseBackGoesToWhereItCameFrom()
	{
		ToSkaterSelection();
		Play.Do("tap btn_store", "wait 0.1");
		Assert.Equal("SceneStore", Play.Scene);
		// Back returns to the scene the store was opened from, and a second Back leaves skater
		// selection for the main menu.
		Play.Do("tap btn_back", "wait 0.1");
		Assert.Equal("SceneSkaterSelection", Play.Scene);
		Play.Do("tap btn_back", "wait 0.1");
		Assert.Equal("SceneMainMenu", Play.Scene);
	}
}
