using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;
using Cross.Android;
using UnityEngine;
using Xunit;

public class ShopTests : GameTest
{
	JsonNode savedOthers;

	public override void Dispose()
	{
		if (savedOthers != null) ServerData()["othersList"] = savedOthers;
		base.Dispose();
	}

	static JsonObject ServerData()
	{
		return (JsonObject)typeof(GameServer).GetField("data", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Server);
	}

	// Runs frames for the given real time, so that replies on their way arrive and are handled.
	void Settle(int ms = 500)
	{
		Stopwatch watch = Stopwatch.StartNew();
		while (watch.ElapsedMilliseconds < ms) Run(1f / 30f);
	}

	// Runs frames until the condition holds, for at most ten seconds of real time.
	void WaitFor(System.Func<bool> condition)
	{
		Stopwatch watch = Stopwatch.StartNew();
		while (!condition() && watch.ElapsedMilliseconds < 10000) Run(1f / 30f);
		Assert.True(condition(), "not reached in 10 s");
	}

	// Boots and waits until the start-up replies (user status, shop settings) have been handled.
	void BootAnswered()
	{
		Boot();
		WaitFor(() => !boot.mainManager.LoadUserStatusFirst && PlayerPrefs.HasKey(DiamondShop.HeartPriceKey));
		Settle();
	}

	IEnumerable<ServerRequest> MyRequests(string path)
	{
		return Server.Requests.Where(r => r.Path == path && r.Form.GetValueOrDefault("device_id") == Global.deviceId);
	}

	static GameObject Child(string name, GameObject parent)
	{
		GameObject g = new GameObject(name);
		g.transform.SetParent(parent.transform, false);
		return g;
	}

	static T Add<T>(string name, GameObject parent) where T : Component
	{
		return Child(name, parent).AddComponent<T>();
	}

	static MessageWindow Dialog(string name)
	{
		GameObject g = new GameObject(name);
		MessageWindow w = g.AddComponent<MessageWindow>();
		w.window = Child("Window", g);
		w.label = Add<UILabel>("Label", w.window);
		w.Close();
		return w;
	}

	// A closed dialog whose own object stays active, so a button's message can reach it.
	static MessageWindow Reachable(string name)
	{
		MessageWindow w = Dialog(name);
		w.gameObject.SetActive(true);
		return w;
	}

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

	static DiamondShopItem Row(GameObject grid, string name)
	{
		Transform row = grid.transform.Find(name);
		Assert.NotNull(row);
		return row.GetComponent<DiamondShopItem>();
	}

	// The coin shop screen as a scene holds it: each row's button sends BuyCoin to its row.
	CoinShop BuildCoinShop(out GameObject grid)
	{
		GameObject root = new GameObject("CoinShop");
		root.SetActive(false);
		CoinShop shop = root.AddComponent<CoinShop>();
		grid = Child("Grid", root);
		shop.CoinShopItemBase = ItemBase(grid);
		TouchMessage button = Add<TouchMessage>("Button", shop.CoinShopItemBase.gameObject);
		button.sendObjects.Add(new CountDown.SendObject { sendObject = shop.CoinShopItemBase.gameObject, methodName = "BuyCoin" });
		shop.tapJoyObject = Child("Tapjoy", root);
		shop.buySuccessWindow = Dialog("BuySuccess");
		shop.diamondShopWindow = Dialog("JewelShop");
		root.SetActive(true);
		Run(0.1f);
		return shop;
	}

	// The jewel-spending window: its yes button carries the window's script (and the store
	// billing for a direct buy), the plus button opens the jewel shop.
	BuyDiamondButton BuildBuyWindow(MessageWindow jewelShop, out BuyDiamondWindow window)
	{
		MessageWindow dialog = Dialog("BuyDiamondWindow");
		GameObject yes = Child("YesButton", dialog.window);
		window = yes.AddComponent<BuyDiamondWindow>();
		window.window = dialog;
		window.title = Add<UILabel>("Title", dialog.window);
		window.text = Add<UILabel>("Text", dialog.window);
		window.text2 = Add<UILabel>("Text2", dialog.window);
		window.diamondText = Add<UILabel>("Price", dialog.window);
		window.itemSprite = Add<UISprite>("Icon", dialog.window);
		window.plusButton = Child("PlusButton", dialog.window);
		window.plusButton.AddComponent<TouchMessage>().sendObjects.Add(
			new CountDown.SendObject { sendObject = jewelShop.gameObject, methodName = "Open" });
		BillingControllerCustom billing = yes.AddComponent<BillingControllerCustom>();
		billing.BillingProductId = BillingProductId.lifepoint;
		GameObject lifeButton = new GameObject("LifeButton");
		BuyDiamondButton button = lifeButton.AddComponent<BuyDiamondButton>();
		button.itemType = BuyDiamondButton.ItemType.LifeUp;
		button.buyDiamondWindow = window;
		Run(0.1f);
		return button;
	}

	// Job 9: spending jewels on lives through the buy button and its window.
	[Fact]
	public void BuyButtonSpendsJewelsOnLives()
	{
		BootAnswered();
		SaveData.instance.data.diamondPoint = 25;
		int lives = SaveData.instance.data.chancePoint;
		BuyDiamondButton button = BuildBuyWindow(Dialog("JewelShop"), out BuyDiamondWindow window);

		button.SendMessage("OnClick");
		Run(0.1f);
		Assert.True(window.window.openFlag);
		Assert.Equal("ライフポイントx5", window.title.text);
		Assert.Equal("x10", window.diamondText.text);
		Assert.Equal("life", window.itemSprite.spriteName);

		window.SendMessage("OnClick");
		Assert.False(window.window.openFlag);
		Assert.Equal(15, SaveData.instance.data.diamondPoint);
		Assert.Equal(lives + 5, SaveData.instance.data.chancePoint);
		Assert.True(boot.mainManager.soundList[(int)MainManager.SoundType.BuyItem].isPlaying);
		Assert.Empty(Host.Errors);
	}

	// Rule: a price equal to the balance is paid; too few jewels spend nothing and send the player
	// to the jewel shop, or (direct buy) to the store, whose unpaid answer adds nothing; the coin
	// shop opens the jewel shop instead.
	[Fact]
	public void PurchaseWithEnoughAndWithTooFewJewels()
	{
		BootAnswered();
		Device.AppStore.Purchases.Clear();
		MessageWindow jewelShop = Reachable("JewelShop");
		Assert.False(jewelShop.openFlag);
		BuyDiamondButton button = BuildBuyWindow(jewelShop, out BuyDiamondWindow window);
		int lives = SaveData.instance.data.chancePoint;

		SaveData.instance.data.diamondPoint = 10;
		button.SendMessage("OnClick");
		Run(0.1f);
		window.SendMessage("OnClick");
		Assert.Equal(0, SaveData.instance.data.diamondPoint);
		Assert.Equal(lives + 5, SaveData.instance.data.chancePoint);

		button.SendMessage("OnClick");
		window.SendMessage("OnClick");
		Assert.True(jewelShop.openFlag);
		Assert.True(window.window.openFlag);
		Assert.Equal(0, SaveData.instance.data.diamondPoint);
		Assert.Equal(lives + 5, SaveData.instance.data.chancePoint);

		button.directFlag = true;
		button.SendMessage("OnClick");
		window.SendMessage("OnClick");
		Settle();
		Device.AppStore.Receipt receipt = Assert.Single(Device.AppStore.Purchases);
		Assert.Equal("lifepoint", receipt.ProductId);
		Assert.False(receipt.Paid);
		Assert.Equal(lives + 5, SaveData.instance.data.chancePoint);
		Assert.Empty(MyRequests("user/insertUserPayment"));

		SaveData.instance.data.diamondPoint = 49;
		CoinShop coinShop = BuildCoinShop(out GameObject grid);
		Row(grid, "CoinShopItem_2").transform.Find("Button").SendMessage("OnClick");
		Assert.True(coinShop.diamondShopWindow.openFlag);
		Assert.False(coinShop.buySuccessWindow.openFlag);
		Assert.Equal(49, SaveData.instance.data.diamondPoint);
		Assert.Equal(0, SaveData.instance.data.coinNum);
		Assert.Empty(Host.Errors);
	}

	// Job 10: the jewel shop lists the server's products; a purchase reaches the store, comes
	// back unpaid and adds no jewels.
	[Fact]
	public void JewelShopPurchaseReachesStoreAndStaysUnpaid()
	{
		BootAnswered();
		Device.AppStore.Purchases.Clear();
		int payments = GrowthPush.Events.Count(e => e == "Payment");
		GameObject root = new GameObject("DiamondShop");
		root.SetActive(false);
		DiamondShop shop = root.AddComponent<DiamondShop>();
		GameObject grid = Child("Grid", root);
		shop.diamondShopItemBase = ItemBase(grid);
		shop.diamondShopItemBase.billingControllerCustom = shop.diamondShopItemBase.gameObject.AddComponent<BillingControllerCustom>();
		shop.diamondShopItemBase.buyButtonController = Add<BuyButtonController>("BuyButton", shop.diamondShopItemBase.gameObject);
		shop.rewardObject = Child("Reward", grid);
		shop.tapJoyObject = Child("Tapjoy", grid);
		root.SetActive(true);
		Run(0.2f);

		Assert.False(shop.diamondShopItemBase.gameObject.activeSelf);
		DiamondShopItem first = Row(grid, "DiamondShopItem_1");
		Assert.Equal("x10", first.addNumLabel.text);
		Assert.Equal("￥120", first.velueLabel.text);
		Assert.False(first.saleSprite.gameObject.activeSelf);
		Assert.True(Row(grid, "DiamondShopItem_6").saleSprite.gameObject.activeSelf);
		Assert.True(shop.rewardObject.activeSelf);
		Assert.False(shop.tapJoyObject.activeSelf);

		DiamondShopItem second = Row(grid, "DiamondShopItem_2");
		Assert.Equal("x52", second.addNumLabel.text);
		second.buyButtonController.SendMessage("OnClick");
		Settle();
		Device.AppStore.Receipt receipt = Assert.Single(Device.AppStore.Purchases);
		Assert.Equal("diamond2", receipt.ProductId);
		Assert.False(receipt.Paid);
		Assert.Equal(0, SaveData.instance.data.diamondPoint);
		Assert.Equal(0, SaveData.instance.data.isPurchase);
		Assert.Empty(MyRequests("user/insertUserPayment"));
		Assert.Equal(payments, GrowthPush.Events.Count(e => e == "Payment"));
		Assert.Empty(Host.Errors);
	}

	// Job 11: the coin shop lists the server's coin packs and trades jewels for coins.
	[Fact]
	public void CoinShopTradesJewelsForCoins()
	{
		BootAnswered();
		SaveData.instance.data.diamondPoint = 60;
		CoinShop shop = BuildCoinShop(out GameObject grid);

		Assert.Null(grid.transform.Find("CoinShopItem_4"));
		DiamondShopItem row = Row(grid, "CoinShopItem_2");
		Assert.Equal("x5500", row.addNumLabel.text);
		Assert.Equal("50", row.velueLabel.text);
		Assert.Equal("+10%", row.descriptionLabel.text);

		row.transform.Find("Button").SendMessage("OnClick");
		Assert.Equal(10, SaveData.instance.data.diamondPoint);
		Assert.Equal(5500, SaveData.instance.data.coinNum);
		Assert.True(shop.buySuccessWindow.openFlag);
		Assert.Equal("ジュエルと交換しました！", shop.buySuccessWindow.text);
		Assert.False(shop.diamondShopWindow.openFlag);
		WaitFor(() => MyRequests("history/insertUserItems").Any());
		IReadOnlyDictionary<string, string> form = MyRequests("history/insertUserItems").Last().Form;
		Assert.Equal("1", form["item_category"]);
		Assert.Equal("5500", form["user_state01"]);
		Assert.Equal("60", form["coin_before"]);
		Assert.Equal("10", form["coin_after"]);
		Assert.Empty(Host.Errors);
	}

	// Product-info rule: the server's others-list ids set the shop's prices and flags; what it
	// leaves out keeps its default (life refill 600 s); id 118 on sale touches no other sale flag.
	[Fact]
	public void ProductInfoIdsSetShopPricesAndFlags()
	{
		BootAnswered();
		Assert.Equal(600, DiamondShop.HeartRecoverNum);
		Assert.False(DiamondShop.HeartRecoverSale);
		Assert.Equal(10, DiamondShop.HeartPrice);
		Assert.True(DiamondShop.SaleFlag);
		Run(0.1f);
		Assert.Equal(600f, SaveData.instance.data.addChanceTimer);

		savedOthers = ServerData()["othersList"].DeepClone();
		ServerData()["othersList"] = JsonNode.Parse("[" +
			"{ \"id\": 116, \"volume\": 20, \"priceJp\": 1, \"deleteFlg\": 0 }," +
			"{ \"id\": 117, \"volume\": 15, \"priceJp\": 1, \"deleteFlg\": 2 }," +
			"{ \"id\": 118, \"volume\": 300, \"priceJp\": 0, \"deleteFlg\": 2 }," +
			"{ \"id\": 120, \"volume\": 250, \"priceJp\": 0, \"deleteFlg\": 2 }]");
		DiamondShop.LoadProductInfo();
		WaitFor(() => DiamondShop.HeartRecoverNum == 300);
		Assert.Equal(20, DiamondShop.StageUnlockDiamondNum);
		Assert.False(DiamondShop.StageUnlockDiamond);
		Assert.False(DiamondShop.StageUnlockSale);
		Assert.Equal(15, DiamondShop.HeartPrice);
		Assert.False(DiamondShop.HeartPriceTypeDiamond);
		Assert.True(DiamondShop.HeartSale);
		Assert.Equal(300, DiamondShop.HeartRecoverNum);
		Assert.True(DiamondShop.HeartRecoverSale);
		Assert.Equal(250, DiamondShop.GachaPrice);
		Assert.True(DiamondShop.GachaSale);
		Assert.Equal(15, BuyDiamondButton.GetPrice(BuyDiamondButton.ItemType.LifeUp));
		Assert.Equal(BuyDiamondButton.CurrencyType.Coin, BuyDiamondButton.itemList[(int)BuyDiamondButton.ItemType.LifeUp].currency);
		Assert.Equal(20, BuyDiamondButton.GetPrice(BuyDiamondButton.ItemType.StagePlayUnlock));
		Run(0.1f);
		Assert.Equal(300f, SaveData.instance.data.addChanceTimer);

		// The server's own settings again, so the shared shop state is as other tests expect it.
		ServerData()["othersList"] = savedOthers;
		savedOthers = null;
		DiamondShop.LoadProductInfo();
		WaitFor(() => DiamondShop.GachaPrice == 100);
	}
}
