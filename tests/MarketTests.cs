/*
 * Checks the store and its transactions: coin-paid purchases, packs, gifts, transactions run
 * together, in-app purchases answered through OpenIABEventManager, and the store's own find, give,
 * take and equip calls. Every test first calls Play.Start, which opens a new save folder, so the
 * store begins with no coins. Outcome attaches handlers to Success and Fail before it calls
 * Excecute, so its string shows which events fired during the call and what the call returned.
 */
using System.IO;
using Market;
using OnePF;
using Xunit;

public class MarketTests
{
	/// <summary>Runs the transaction and tells which events it raised and what it returned, e.g. "success True".</summary>
	static string Outcome(ITransaction transaction)
	{
		// Event names are appended in the order they fire; an event raised only after Excecute
		// returns would still reach these handlers but would be missing from the returned string.
		string said = "";
		transaction.Success += t => said += "success ";
		transaction.Fail += t => said += "fail ";
		bool result = transaction.Excecute();
		return said + result;
	}

	[Fact]
	public void VirtualPurchasesChargePriceTimesQuantityAndRefuseTooFewCoinsOrAnOwnedBuyOnceTicket()
	{
		Play.Start();
		Store store = Play.Store;
		TicketSkater rider2 = store.FindSkaterTicket(eSkaterType.skater1);
		// Owning one rider2 makes it bought, so the buy-once purchase below has to be refused.
		store.GiveCoins(200);
		store.Give(rider2, 1);
		// Owned and buy-once: refused even for free.
		Assert.Equal("fail False", Outcome(new TransactionVirtual(0, 1, rider2, store.FindCoin(), true)));
		Assert.Equal(1, rider2.Quantity);
		// Not buy-once: three levels at 50 each.
		TicketPowerUpUpgrade iman = store.FindPowerUpUpgradeTicket("iman");
		// 50 × 3 = 150 is taken from 200, which leaves 50.
		Assert.Equal("success True", Outcome(new TransactionVirtual(50, 3, iman, store.FindCoin(), false)));
		Assert.Equal(3, iman.Quantity);
		Assert.Equal(50, Play.Coins);
		// 50 × 2 = 100 is more than the 50 left, so the purchase is refused before anything
		// changes and the quantity and coins stay as they were.
		Assert.Equal("fail False", Outcome(new TransactionVirtual(50, 2, iman, store.FindCoin(), false)));
		Assert.Equal(3, iman.Quantity);
		Assert.Equal(50, Play.Coins);
	}

	[Fact]
	public void EachVirtualPackIsPaidAndOpenedOnItsOwnAndFailsWhenOneCannotBePaid()
	{
		Play.Start();
		Store store = Play.Store;
		TicketPowerUpUpgrade iman = store.FindPowerUpUpgradeTicket("iman");
		// Contents: a ticket, a currency, and a name that is neither (skipped).
		TicketPack pack = new TicketPack("pack", "", "Pack", "", 0, new[]
		{
			new PackItem { item = "iman", quantity = 1 }, new PackItem { item = "coin", quantity = 10 }, new PackItem { item = "gem", quantity = 5 }
		});
		// Two packs: 250 − 100 = 150, plus 10 coin = 160, then − 100 = 60, plus 10 = 70, and each
		// opening adds one iman.
		store.GiveCoins(250);
		Assert.Equal("success True", Outcome(new TransactionVirtualPack(100, 2, pack, store.FindCoin(), false)));
		Assert.Equal(2, pack.Quantity);
		Assert.Equal(2, iman.Quantity);
		Assert.Equal(70, Play.Coins);
		// Three packs with 200 coins: 200 -> 110 -> 20, then the third can't be paid.
		store.GiveCoins(130);
		// The two packs that were paid stay opened: the failure of the third undoes neither their
		// coins nor their tickets.
		Assert.Equal("fail False", Outcome(new TransactionVirtualPack(100, 3, pack, store.FindCoin(), false)));
		Assert.Equal(4, pack.Quantity);
		Assert.Equal(4, iman.Quantity);
		Assert.Equal(20, Play.Coins);
		// Owned and buy-once: refused, nothing opened.
		Assert.Equal("fail False", Outcome(new TransactionVirtualPack(0, 1, pack, store.FindCoin(), true)));
		Assert.Equal(4, iman.Quantity);
	}

	[Fact]
	public void GiftsAreFreeAndAMultipleSucceedsOnlyWhenEveryChildDoes()
	{
		Play.Start();
		Store store = Play.Store;
		TicketSkater rider4 = store.FindSkaterTicket(eSkaterType.skater3), rider5 = store.FindSkaterTicket(eSkaterType.skater4);
		TicketPowerUpUpgrade iman = store.FindPowerUpUpgradeTicket("iman");
		// A gift costs nothing, so a new save still has 0 coins afterwards.
		Assert.Equal("success True", Outcome(new TransactionGift(1, rider4, true)));
		Assert.True(rider4.IsBought());
		Assert.Equal(0, Play.Coins);
		Assert.Equal("fail False", Outcome(new TransactionGift(1, rider4, true)));
		// A quantity of 0 fails even when the ticket is not buy-once, as Give(iman, 0) does below.
		Assert.Equal("fail False", Outcome(new TransactionGift(0, iman, false)));
		Assert.Equal(1, rider4.Quantity);

		store.GiveCoins(100);
		// The 100 coins are exactly the price of rider5, so both children succeed and the balance
		// ends at 0.
		ITransaction[] both = { new TransactionGift(2, iman, false), new TransactionVirtual(100, 1, rider5, store.FindCoin(), true) };
		Assert.Equal("success True", Outcome(new TransactionMultiple(both)));
		Assert.Equal(2, iman.Quantity);
		Assert.True(rider5.IsBought());
		Assert.Equal(0, Play.Coins);
		// The gift goes through, the purchase can't be paid: Fail and no Success.
		ITransaction[] oneShort = { new TransactionGift(1, iman, false), new TransactionVirtual(100, 1, store.FindSkaterTicket(eSkaterType.skater5), store.FindCoin(), true) };
		// The store now holds 0 coins. The gift has already raised iman from 2 to 3, and that is
		// not undone when the purchase fails.
		Assert.Equal("fail False", Outcome(new TransactionMultiple(oneShort)));
		Assert.Equal(3, iman.Quantity);
		Assert.False(store.FindSkaterTicket(eSkaterType.skater5).IsBought());
	}

	[Fact]
	public void InAppPurchasesGiveOnlyWhenTheirOwnProductIsPaid()
	{
		Play.Start();
		Store store = Play.Store;
		Ticket removeads = store.FindTicket("removeads"), coins1 = store.FindTicket("coins1");
		int given = 0;
		// buyRemoveAds does not run its callback on its own, so given is still 0; it changes only
		// when billing answers a purchase.
		store.buyRemoveAds(t => given++);
		Assert.Equal(0, given);
		Assert.False(removeads.IsBought());
		// Billing answers unpaid: the purchase started (True) and failed.
		Assert.Equal("fail True", Outcome(new TransactionRemoveAds(removeads, true)));
		Assert.False(removeads.IsBought());

		TransactionRemoveAds paid = new TransactionRemoveAds(removeads, true);
		paid.Success += t => given++;
		// An answer for another sku leaves the waiting removeads purchase untouched.
		OpenIABEventManager.purchaseSucceeded(new Purchase { Sku = "coins2" });
		Assert.Equal(0, given);
		Assert.False(removeads.IsBought());
		// Only the matching sku completes the purchase: given goes up by one and the ticket
		// becomes owned.
		OpenIABEventManager.purchaseSucceeded(new Purchase { Sku = "removeads" });
		Assert.Equal(1, given);
		Assert.Equal(1, removeads.Quantity);
		// Answered once: a second answer gives nothing more.
		OpenIABEventManager.purchaseSucceeded(new Purchase { Sku = "removeads" });
		Assert.Equal(1, removeads.Quantity);
		// Now the ticket is owned and buy-once, so Excecute refuses at once and returns False
		// without starting a billing purchase, unlike the unpaid case above.
		Assert.Equal("fail False", Outcome(new TransactionRemoveAds(removeads, true)));

		TicketSkater rider6 = store.FindSkaterTicket(eSkaterType.skater5);
		TicketPowerUpUpgrade iman = store.FindPowerUpUpgradeTicket("iman");
		ITransaction[] items = { new TransactionGift(1, rider6, true), new TransactionGift(2, iman, false) };
		// Billing answers unpaid, so none of the items are applied.
		Assert.Equal("fail True", Outcome(new TransactionIAPPack(coins1, items, false)));
		Assert.False(rider6.IsBought());
		Assert.Equal(0, coins1.Quantity);
		// The same items array can be reused because the refused pack never applied its gifts.
		TransactionIAPPack pack = new TransactionIAPPack(coins1, items, false);
		pack.Success += t => given++;
		// Paying for coins1 applies each item: rider6 becomes bought and iman goes from 0 to 2 on
		// this new save.
		OpenIABEventManager.purchaseSucceeded(new Purchase { Sku = "coins1" });
		Assert.Equal(2, given);
		Assert.Equal(1, coins1.Quantity);
		Assert.True(rider6.IsBought());
		Assert.Equal(2, iman.Quantity);
	}

	[Fact]
	public void StoreFindsGivesTakesAndEquipsItsTicketsAndCoins()
	{
		Play.Start();
		Store store = Play.Store;
		Currency coin = store.FindCoin();
		TicketPowerUpUpgrade iman = store.FindPowerUpUpgradeTicket("iman");
		TicketSkater rider1 = store.FindSkaterTicket(eSkaterType.skater0);
		Assert.Same(coin, store.FindCurrency("coin"));
		Assert.Null(store.FindCurrency("gem"));
		Assert.Same(iman, store.FindTicket("iman"));
		// The generic lookup also filters by type: the id "S0" finds the skater ticket, and asking
		// for a TicketPowerUpUpgrade with it gives null.
		Assert.Same(rider1, store.FindTicket<TicketSkater>("S0"));
		Assert.Null(store.FindTicket<TicketPowerUpUpgrade>("S0"));
		Assert.Null(store.FindTicket("gem"));
		// FindTicketIAP returns the same object that FindTicket does.
		Assert.Same(store.FindTicket("coins3"), store.FindTicketIAP("coins3"));

		// Give by name: a ticket first, then a currency.
		Assert.True(store.Give("coin", 30));
		Assert.True(store.Give("iman", 2));
		Assert.False(store.Give("gem", 1));
		Assert.False(store.Give(iman, 0));
		Assert.Equal(30, Play.Coins);
		Assert.Equal(2, iman.Quantity);
		// Enough counts equality as enough: 30 of 30 is true.
		Assert.True(store.Enough(coin, 30));
		Assert.False(store.Enough(coin, 31));
		// Taking more than the stock fails and leaves the stock unchanged.
		Assert.False(store.Take(coin, 31));
		Assert.Equal(30, Play.Coins);
		Assert.True(store.Take(coin, 30));
		Assert.Equal(0, Play.Coins);

		Assert.False(store.Equip(store.FindTicket("removeads")));
		Assert.True(store.Equip(iman));
		Assert.True(store.IsEquipped(iman));
		// Only 2 iman are held, so taking 3 fails.
		Assert.False(store.Take(iman, 3));
		Assert.True(store.Take(iman, 1));
		Assert.True(store.IsEquipped(iman));
		// Taking the last one unequips it: given back, it is not equipped.
		Assert.True(store.Take(iman, 1));
		Assert.False(store.IsEquipped(iman));
		Assert.True(store.Give(iman, 1));
		Assert.False(store.IsEquipped(iman));
		Assert.False(store.Unequip(iman));
		Assert.True(store.Equip(rider1));
		Assert.True(store.Unequip(rider1));
		Assert.False(store.IsEquipped(rider1));

		// GiveCoins and TakeCoins save at once.
		store.GiveCoins(100);
		store.TakeCoins(40);
		Assert.Equal(60, Play.Coins);
		// The file holds the stock as a quoted string under the currency id, and it is read right
		// after TakeCoins with no waiting.
		Assert.Contains("\"coin\":{\"Stock\":\"60\"}", File.ReadAllText(Path.Combine(Play.Save, "store.json")));
	}
}
