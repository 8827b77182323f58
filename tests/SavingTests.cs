/*
 * Checks what the save keeps between sessions: coins, owned tickets, best score, sound and input
 * mode. Play.Restart reopens the same save folder, and passing reset wipes it.
 */
using System.IO;
using Market;
using Xunit;

public class SavingTests
{
	static Store Store => Play.Store;

	[Fact]
	public void CoinsTicketsAndSettingsSurviveARestart()
	{
		Play.Start();
		Play.Do("tap btn_sound", "tap btn_options", "tap btn_inputButtons", "tap btn_back");
		Store.GiveCoins(1600);
		Store.buySkater(Store.FindSkaterTicket(eSkaterType.skater2));
		Store.buyPowerUp(Store.FindPowerUpUpgradeTicket("iman"));
		Configuration.Instance.reportScore(1234);
		Play.Restart();
		// 1600 minus the two purchases leaves 500, so together they cost 1100.
		Assert.Equal(500, Play.Coins);
		Assert.True(Store.FindSkaterTicket(eSkaterType.skater2).IsBought());
		Assert.False(Store.FindSkaterTicket(eSkaterType.skater1).IsBought());
		Assert.Equal(1, Store.FindPowerUpUpgradeTicket("iman").Quantity);
		Assert.Equal(0, Store.FindPowerUpUpgradeTicket("multiplicador").Quantity);
		Assert.Equal(1234, Configuration.Instance.getBestScore());
		Assert.True(Play.Shown("noSound"));
		Play.Do("tap btn_options", "wait 0.1");
		Assert.True(Play.Shown("ok_buttons"));
		Assert.False(Play.Shown("ok_gestures"));
	}

	[Fact]
	public void AStoreFileWithAnotherKeyIsIgnored()
	{
		Play.Start();
		Store.GiveCoins(700);
		Store.buySkater(Store.FindSkaterTicket(eSkaterType.skater1));
		string file = Path.Combine(Play.Save, "store.json");
		// The file is renamed to a different store key, so the next start has to ignore the whole
		// store file.
		File.WriteAllText(file, File.ReadAllText(file).Replace("\"skater-store-1\"", "\"skater-store-0\""));
		Play.Restart();
		Assert.Equal(0, Play.Coins);
		Assert.False(Store.FindSkaterTicket(eSkaterType.skater1).IsBought());
		// With the file ignored, the store's starting state holds one skater0.
		Assert.Equal(1, Store.FindSkaterTicket(eSkaterType.skater0).Quantity);
	}

	[Fact]
	public void MainsResetWipesTheStoreAndTheSettings()
	{
		Play.Start();
		Play.Do("tap btn_sound");
		Store.GiveCoins(700);
		Store.buySkater(Store.FindSkaterTicket(eSkaterType.skater1));
		Configuration.Instance.reportScore(99);
		// A reset start has to show all the defaults at once: no coins, skater1 not bought, a best
		// score of 0 and sound on.
		Play.Restart(reset: true);
		Assert.Equal(0, Play.Coins);
		Assert.False(Store.FindSkaterTicket(eSkaterType.skater1).IsBought());
		Assert.Equal(0, Configuration.Instance.getBestScore());
		Assert.False(Play.Shown("noSound"));
		// What was wiped is what the next start reads.
		Play.Restart();
		Assert.Equal(0, Play.Coins);
		Assert.False(Store.FindSkaterTicket(eSkaterType.skater1).IsBought());
		Assert.True(Configuration.Instance.getSound());
	}
}
