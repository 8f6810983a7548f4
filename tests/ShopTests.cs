/*
 * Drives the jewel shop, the coin shop and the jewel-spending window through scene objects built
 * by hand, and checks the balances, store receipts and server requests they leave. Each test boots
 * the game and wires the components' public fields with the helpers at the top. It then sends the
 * same OnClick messages the UI buttons would. Balances live in SaveData.instance and prices in
 * DiamondShop's statics, and both outlive a single test. For that reason each test sets the
 * balance it needs, and the product-info test reloads the server settings before it ends.
 */
using System.Collections.Generic;
using System.Linq;
using Cross.Android;
using UnityEngine;
using Xunit;

public class ShopTests : GameTest
{
	/// <summary>
	/// Builds the row template that both shops clone: a DiamondShopItem under the given parent with
	/// its icon, sale badge, price, amount and description widgets, each named so that Row and the
	/// assertions can find it.
	/// </summary>
	static DiamondShopItem ItemBase(GameObject parent)
	{
		DiamondShopItem item = Add<DiamondShopItem>("ItemBase", parent);
		item.itemSprite = Add<UISprite>("Icon", item.gameObject);
		item.saleSprite = Add<UISprite>("Sale", item.gameObject);
		item.velueLabel = Add<UILabel>("Price", item.gameObject);
		item.addNumLabel = Add<UILabel>("Num", item.gameObject);
		item.descriptionLabel = Add<UILabel>("Description", item.gameObject);
		return item;
	}

	/// <summary>
	/// Finds a generated row by object name directly under the grid and fails the test when the
	/// shop did not create it; rows are named by prefix and index, with DiamondShopItem_1 as the
	/// first.
	/// </summary>
	static DiamondShopItem Row(GameObject grid, string name)
	{
		Transform row = grid.transform.Find(name);
		Assert.NotNull(row);
		return row.GetComponent<DiamondShopItem>();
	}

	// The coin shop screen as a scene holds it: each row's button sends BuyCoin to its row.
	CoinShop BuildCoinShop(out GameObject grid)
	{
		// Built inactive so every field is wired before the components' start-up code runs on
		// SetActive; the short Run afterwards lets that code lay out the rows.
		GameObject root = Inactive("CoinShop");
		CoinShop shop = root.AddComponent<CoinShop>();
		grid = Make("Grid", root);
		shop.CoinShopItemBase = ItemBase(grid);
		// The button is a child of the template, so every cloned row carries its own button aimed
		// at its own row.
		Button(Make("Button", shop.CoinShopItemBase.gameObject), shop.CoinShopItemBase.gameObject, "BuyCoin");
		shop.tapJoyObject = Make("Tapjoy", root);
		shop.buySuccessWindow = Window("BuySuccess");
		shop.diamondShopWindow = Window("JewelShop");
		root.SetActive(true);
		Run(0.1f);
		return shop;
	}

	// The jewel-spending window: its yes button carries the script and billing, the plus button opens the jewel shop.
	BuyDiamondButton BuildBuyWindow(MessageWindow jewelShop, out BuyDiamondWindow window)
	{
		// The yes button holds both BuyDiamondWindow and BillingControllerCustom, so one click on
		// it reaches both; the product is fixed to lifepoint, which the direct-purchase case later
		// expects on its receipt.
		MessageWindow dialog = Window("BuyDiamondWindow");
		GameObject yes = Make("YesButton", dialog.window);
		window = yes.AddComponent<BuyDiamondWindow>();
		window.window = dialog;
		window.title = Add<UILabel>("Title", dialog.window);
		window.text = Add<UILabel>("Text", dialog.window);
		window.text2 = Add<UILabel>("Text2", dialog.window);
		window.diamondText = Add<UILabel>("Price", dialog.window);
		window.itemSprite = Add<UISprite>("Icon", dialog.window);
		window.plusButton = Make("PlusButton", dialog.window);
		Button(window.plusButton, jewelShop.gameObject, "Open");
		BillingControllerCustom billing = yes.AddComponent<BillingControllerCustom>();
		billing.BillingProductId = BillingProductId.lifepoint;
		// The life button is a separate object outside the window and only holds a reference to
		// the shared window.
		GameObject lifeButton = new GameObject("LifeButton");
		BuyDiamondButton button = lifeButton.AddComponent<BuyDiamondButton>();
		button.itemType = BuyDiamondButton.ItemType.LifeUp;
		button.buyDiamondWindow = window;
		Run(0.1f);
		return button;
	}

	// Spending jewels on lives through the buy button and its window.
	[Fact]
	public void BuyButtonSpendsJewelsOnLives()
	{
		Boot();
		// 25 jewels against the life price of 10 leaves 15 after one purchase.
		SaveData.instance.data.diamondPoint = 25;
		int lives = SaveData.instance.data.chancePoint;
		BuyDiamondButton button = BuildBuyWindow(Window("JewelShop"), out BuyDiamondWindow window);

		// The first click only opens the window and fills it for the life item: title, price x10
		// and the life icon; nothing is spent yet.
		button.SendMessage("OnClick");
		Run(0.1f);
		Assert.True(window.window.openFlag);
		Assert.Equal("ライフポイントx5", window.title.text);
		Assert.Equal("x10", window.diamondText.text);
		Assert.Equal("life", window.itemSprite.spriteName);

		// The second click, on the yes button, closes the window, takes 10 jewels (25 → 15), adds
		// 5 lives and plays the purchase sound.
		window.SendMessage("OnClick");
		Assert.False(window.window.openFlag);
		Assert.Equal(15, SaveData.instance.data.diamondPoint);
		Assert.Equal(lives + 5, SaveData.instance.data.chancePoint);
		Assert.True(boot.mainManager.soundList[(int)MainManager.SoundType.BuyItem].isPlaying);
		Assert.Empty(Host.Errors);
	}

	// Rule: a price equal to the balance is paid; too few jewels send to the jewel shop, or (direct) to the unpaid store.
	[Fact]
	public void PurchaseWithEnoughAndWithTooFewJewels()
	{
		Boot();
		// Receipts outlive single tests, so the list is emptied to make the single receipt
		// asserted below this test's own.
		Device.AppStore.Purchases.Clear();
		// Closed, but its object active so that the plus button's message reaches it.
		MessageWindow jewelShop = Window("JewelShop");
		jewelShop.gameObject.SetActive(true);
		Assert.False(jewelShop.openFlag);
		BuyDiamondButton button = BuildBuyWindow(jewelShop, out BuyDiamondWindow window);
		int lives = SaveData.instance.data.chancePoint;

		// Exactly the price: 10 - 10 leaves 0, so a balance equal to the price is enough.
		SaveData.instance.data.diamondPoint = 10;
		button.SendMessage("OnClick");
		Run(0.1f);
		window.SendMessage("OnClick");
		Assert.Equal(0, SaveData.instance.data.diamondPoint);
		Assert.Equal(lives + 5, SaveData.instance.data.chancePoint);

		// With 0 jewels the same two clicks pay nothing and add nothing; the jewel shop opens
		// while the buy window stays open.
		button.SendMessage("OnClick");
		window.SendMessage("OnClick");
		Assert.True(jewelShop.openFlag);
		Assert.True(window.window.openFlag);
		Assert.Equal(0, SaveData.instance.data.diamondPoint);
		Assert.Equal(lives + 5, SaveData.instance.data.chancePoint);

		// With directFlag set, the shortfall goes to the store instead: one lifepoint receipt,
		// unpaid, so no lives are added and no payment record reaches the server.
		button.directFlag = true;
		button.SendMessage("OnClick");
		window.SendMessage("OnClick");
		Settle();
		Device.AppStore.Receipt receipt = Assert.Single(Device.AppStore.Purchases);
		Assert.Equal("lifepoint", receipt.ProductId);
		Assert.False(receipt.Paid);
		Assert.Equal(lives + 5, SaveData.instance.data.chancePoint);
		Assert.Empty(Mine("history/insertUserPayment"));

		// 49 is one short of the 50-jewel pack that the coin-shop test reads from row 2, so the
		// trade is refused: the jewel shop opens, no success window appears, nothing is spent and
		// no coins are added.
		SaveData.instance.data.diamondPoint = 49;
		CoinShop coinShop = BuildCoinShop(out GameObject grid);
		Row(grid, "CoinShopItem_2").transform.Find("Button").SendMessage("OnClick");
		Assert.True(coinShop.diamondShopWindow.openFlag);
		Assert.False(coinShop.buySuccessWindow.openFlag);
		Assert.Equal(49, SaveData.instance.data.diamondPoint);
		Assert.Equal(0, SaveData.instance.data.coinNum);
		Assert.Empty(Host.Errors);
	}

	// The jewel shop lists the server's products; a purchase reaches the store unpaid and adds nothing.
	[Fact]
	public void JewelShopPurchaseReachesStoreAndStaysUnpaid()
	{
		Boot();
		Device.AppStore.Purchases.Clear();
		// GrowthPush's event list outlives single tests, so the Payment count is taken first and
		// later compared against it.
		int payments = GrowthPush.Events.Count(e => e == "Payment");
		GameObject root = Inactive("DiamondShop");
		DiamondShop shop = root.AddComponent<DiamondShop>();
		GameObject grid = Make("Grid", root);
		shop.diamondShopItemBase = ItemBase(grid);
		shop.diamondShopItemBase.billingControllerCustom = shop.diamondShopItemBase.gameObject.AddComponent<BillingControllerCustom>();
		shop.diamondShopItemBase.buyButtonController = Add<BuyButtonController>("BuyButton", shop.diamondShopItemBase.gameObject);
		shop.rewardObject = Make("Reward", grid);
		shop.tapJoyObject = Make("Tapjoy", grid);
		root.SetActive(true);
		Run(0.2f);

		// Once the rows are built, the template itself is hidden and only the numbered clones
		// remain visible.
		Assert.False(shop.diamondShopItemBase.gameObject.activeSelf);
		DiamondShopItem first = Row(grid, "DiamondShopItem_1");
		Assert.Equal("x10", first.addNumLabel.text);
		Assert.Equal("￥120", first.velueLabel.text);
		Assert.False(first.saleSprite.gameObject.activeSelf);
		// Row 6 is marked on sale and row 1 is not; the reward entry shows while the Tapjoy entry
		// stays hidden.
		Assert.True(Row(grid, "DiamondShopItem_6").saleSprite.gameObject.activeSelf);
		Assert.True(shop.rewardObject.activeSelf);
		Assert.False(shop.tapJoyObject.activeSelf);

		DiamondShopItem second = Row(grid, "DiamondShopItem_2");
		Assert.Equal("x52", second.addNumLabel.text);
		// Without a paid answer the store records the diamond2 purchase, but the game adds no
		// jewels, keeps isPurchase at 0, sends no payment record and raises no Payment event.
		second.buyButtonController.SendMessage("OnClick");
		Settle();
		Device.AppStore.Receipt receipt = Assert.Single(Device.AppStore.Purchases);
		Assert.Equal("diamond2", receipt.ProductId);
		Assert.False(receipt.Paid);
		Assert.Equal(0, SaveData.instance.data.diamondPoint);
		Assert.Equal(0, SaveData.instance.data.isPurchase);
		Assert.Empty(Mine("history/insertUserPayment"));
		Assert.Equal(payments, GrowthPush.Events.Count(e => e == "Payment"));

		// Only a paid answer, which only the test can give, runs the success path.
		Device.AppStore.PayNextPurchase();
		second.buyButtonController.SendMessage("OnClick");
		// isPurchase turns 1 on the success path, so waiting on it marks the paid receipt as
		// handled; that second receipt, index 1, then credits row 2's 52 jewels and sends one
		// payment record and one event.
		RunUntil(() => SaveData.instance.data.isPurchase == 1);
		Assert.True(Device.AppStore.Purchases[1].Paid);
		Assert.Equal("diamond2", Assert.Single(Mine("history/insertUserPayment")).Form["product_id"]);
		Assert.Equal(52, SaveData.instance.data.diamondPoint);
		Assert.Equal(payments + 1, GrowthPush.Events.Count(e => e == "Payment"));
		Assert.Empty(Host.Errors);
	}

	// The coin shop lists the server's coin packs and trades jewels for coins.
	[Fact]
	public void CoinShopTradesJewelsForCoins()
	{
		Boot();
		// 60 jewels cover the 50-jewel pack on row 2 and leave 10.
		SaveData.instance.data.diamondPoint = 60;
		CoinShop shop = BuildCoinShop(out GameObject grid);

		// The served list yields three coin rows, so no fourth row exists.
		Assert.Null(grid.transform.Find("CoinShopItem_4"));
		DiamondShopItem row = Row(grid, "CoinShopItem_2");
		// Row 2 reads 5500 coins for 50 jewels with a +10% label.
		Assert.Equal("x5500", row.addNumLabel.text);
		Assert.Equal("50", row.velueLabel.text);
		Assert.Equal("+10%", row.descriptionLabel.text);

		// The trade happens on the click itself: 60 - 50 = 10 jewels, 5500 coins, and the success
		// window opens instead of the jewel shop.
		row.transform.Find("Button").SendMessage("OnClick");
		Assert.Equal(10, SaveData.instance.data.diamondPoint);
		Assert.Equal(5500, SaveData.instance.data.coinNum);
		Assert.True(shop.buySuccessWindow.openFlag);
		Assert.Equal("ジュエルと交換しました！", shop.buySuccessWindow.text);
		Assert.False(shop.diamondShopWindow.openFlag);
		// The item-history request is sent later, so the test waits for it; coin_before and
		// coin_after carry the jewel balances 60 and 10, and user_state01 carries the 5500 coins
		// gained.
		RunUntil(() => Mine("history/insertUserItems").Any());
		IReadOnlyDictionary<string, string> form = Mine("history/insertUserItems").Last().Form;
		Assert.Equal("1", form["item_category"]);
		Assert.Equal("5500", form["user_state01"]);
		Assert.Equal("60", form["coin_before"]);
		Assert.Equal("10", form["coin_after"]);
		Assert.Empty(Host.Errors);
	}

	// Product-info rule: the others-list ids set prices and flags; what it leaves out keeps its default.
	[Fact]
	public void ProductInfoIdsSetShopPricesAndFlags()
	{
		Boot();
		// Before any product-info load the shop statics hold these defaults, and the life-refill
		// timer in the save follows HeartRecoverNum at 600.
		Assert.Equal(600, DiamondShop.HeartRecoverNum);
		Assert.False(DiamondShop.HeartRecoverSale);
		Assert.Equal(10, DiamondShop.HeartPrice);
		Assert.True(DiamondShop.SaleFlag);
		Run(0.1f);
		Assert.Equal(600f, SaveData.instance.data.addChanceTimer);

		// Each entry's id picks a setting and its volume gives the value. In this data deleteFlg 2
		// turned a sale flag on, and deleteFlg 0 on id 116 left both of its flags off. The priceJp
		// of 1 on id 117 made the life price coin-priced.
		Serve("othersList", "[" +
			"{ \"id\": 116, \"volume\": 20, \"priceJp\": 1, \"deleteFlg\": 0 }," +
			"{ \"id\": 117, \"volume\": 15, \"priceJp\": 1, \"deleteFlg\": 2 }," +
			"{ \"id\": 118, \"volume\": 300, \"priceJp\": 0, \"deleteFlg\": 2 }," +
			"{ \"id\": 120, \"volume\": 250, \"priceJp\": 0, \"deleteFlg\": 2 }]");
		DiamondShop.LoadProductInfo();
		// The load answers asynchronously, so the test waits until the refill count changes from
		// 600 to 300.
		RunUntil(() => DiamondShop.HeartRecoverNum == 300);
		Assert.Equal(20, DiamondShop.StageUnlockDiamondNum);
		Assert.False(DiamondShop.StageUnlockDiamond);
		Assert.False(DiamondShop.StageUnlockSale);
		Assert.Equal(15, DiamondShop.HeartPrice);
		Assert.False(DiamondShop.HeartPriceTypeDiamond);
		Assert.True(DiamondShop.HeartSale);
		Assert.Equal(300, DiamondShop.HeartRecoverNum);
		// No entry sets ContinueDiamondNum, so it keeps 10.
		Assert.Equal(10, DiamondShop.ContinueDiamondNum);
		Assert.True(DiamondShop.HeartRecoverSale);
		Assert.Equal(250, DiamondShop.GachaPrice);
		Assert.True(DiamondShop.GachaSale);
		// BuyDiamondButton reads the same statics: the life item now costs 15 in coins and a stage
		// unlock costs 20.
		Assert.Equal(15, BuyDiamondButton.GetPrice(BuyDiamondButton.ItemType.LifeUp));
		Assert.Equal(BuyDiamondButton.CurrencyType.Coin, BuyDiamondButton.itemList[(int)BuyDiamondButton.ItemType.LifeUp].currency);
		Assert.Equal(20, BuyDiamondButton.GetPrice(BuyDiamondButton.ItemType.StagePlayUnlock));
		Run(0.1f);
		// Once a frame has run, the life-refill timer follows the new HeartRecoverNum.
		Assert.Equal(300f, SaveData.instance.data.addChanceTimer);

		// The server's own settings again, so the shared shop state is as other tests expect it.
		Restore();
		DiamondShop.LoadProductInfo();
		RunUntil(() => DiamondShop.GachaPrice == 100);
	}
}
