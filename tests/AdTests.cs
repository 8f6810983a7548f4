using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Reward videos, the offer wall, banners, MainManager's special ad and the referrer interstitial.
public class AdTests : GameTest
{
	/// <summary>
	/// xUnit builds a new instance for each test, so these fields hold the static values as they
	/// were before that test changed them.
	/// </summary>
	readonly int bannerCount = BannerObject.bannerviewCount;
	readonly DiamondShop.UnityAdsType adsType = DiamondShop.unityAdsType;
	readonly int[] shares = { DiamondShop.UnityAdsParcent, DiamondShop.AdColonyParcent, DiamondShop.AdLovinParcent };

	/// <summary>
	/// Clearing the controller keeps a banner registered by one test from being seen by the next.
	/// </summary>
	public override void Dispose()
	{
		DiamondShop.UnityAdsParcent = shares[0];
		DiamondShop.AdColonyParcent = shares[1];
		DiamondShop.AdLovinParcent = shares[2];
		DiamondShop.unityAdsType = adsType;
		BannerObject.bannerviewCount = bannerCount;
		BannerObject.controller = null;
		base.Dispose();
	}

	// The reward video panel: button, info window with the heart gauge, loading and got-item windows.
	UnityAdsButton AdsButton(bool withAdColony)
	{
		// The object stays inactive until every field is wired, so the button's start-up code sees
		// a complete panel.
		GameObject go = Inactive("Unity Ads Button");
		UnityAdsButton b = go.AddComponent<UnityAdsButton>();
		Set(b, "buttonObject", Make("Button", go));
		GameObject start = Make("StartButton", go);
		// The x of 120 is a marker: the timing test checks whether the button left it there or
		// moved it to 0.
		start.transform.localPosition = new Vector3(120f, -300f, 0f);
		Set(b, "buttonObjectCenter", start);
		Set(b, "loadWindow", Window("LoadWindow", go));
		MessageWindow got = Window("GetItemWindow", go);
		Set(b, "getItemWindow", got);
		Set(b, "getItemSprite", Add<UISprite>("Icon", got.window));
		MessageWindow info = Window("InfoWindow", go);
		// Opened here so the grant test can see it close once the life is given.
		info.Open();
		Set(b, "infoWindow", info);
		Set(b, "heartSprite", Add<UISprite>("Heart", info.window));
		Set(b, "infoLabel", Add<UILabel>("Info", info.window));
		Set(b, "restNumLabel", Add<UILabel>("Rest", info.window));
		Set(b, "animationFilter", Make("Filter", go));
		// Without this child, an AdColony share of 100 still ends in the Unity Ads category, as
		// one theory case expects.
		if (withAdColony) b.adColony = Add<AdColonyButton>("AdColony", go);
		go.SetActive(true);
		return b;
	}

	// Each Unity Ads video adds a heart; at the maximum the life is granted and the day's showing used.
	[Fact]
	public void UnityAdsVideoFillsGaugeAndGrantsLife()
	{
		Boot();
		Assert.Equal(100, DiamondShop.UnityAdsParcent);
		SaveData.Data d = SaveData.instance.data;
		d.chancePoint = 2;
		d.unityAdsHeartNum = 3;
		d.unityAdsDaily = 0;
		UnityAdsButton b = AdsButton(false);
		Run(3f);
		UISprite heart = Get<UISprite>(b, "heartSprite");
		// Three hearts give 0.6 and four give 0.8, which puts the maximum at five, leaving two and
		// then one to go.
		Assert.Equal(0.6f, heart.fillAmount, 3);
		Assert.Equal("あと2回でライフ1つゲット！", Get<UILabel>(b, "restNumLabel").text);

		int before = Server.Requests.Count;
		// The loading window opens during the click, but the heart count moves only after the stub
		// video finishes on a later frame.
		b.SendMessage("OnClick");
		GameObject loading = Get<MessageWindow>(b, "loadWindow").gameObject;
		Assert.True(loading.activeSelf);
		Assert.Equal(3, d.unityAdsHeartNum);
		Run(1f);
		Assert.False(loading.activeSelf);
		Assert.Equal(4, d.unityAdsHeartNum);
		Assert.Equal(0.8f, heart.fillAmount, 3);
		Assert.Equal("あと1回でライフ1つゲット！", Get<UILabel>(b, "restNumLabel").text);

		b.SendMessage("OnClick");
		// Two records are expected since before was taken: one for the fourth heart and one for
		// the fifth.
		RunUntil(() => Mine("history/insertUserAction", before).Length == 2);
		Assert.Equal(0, d.unityAdsHeartNum);
		Assert.Equal(3, d.chancePoint);
		Assert.Equal(1, d.unityAdsDaily);
		Assert.True(Get<MessageWindow>(b, "getItemWindow").openFlag);
		Assert.Equal("life", Get<UISprite>(b, "getItemSprite").spriteName);
		Assert.False(Get<MessageWindow>(b, "infoWindow").openFlag);
		ServerRequest[] sent = Mine("history/insertUserAction", before);
		// Sorted because the two requests need not arrive in click order.
		Assert.Equal(new[] { "4", "5" }, sent.Select(r => r.Form["action_state02"]).OrderBy(v => v));
		Assert.All(sent, r => Assert.Equal("106", r.Form["action_category"]));
		Assert.Empty(Host.Errors);
	}

	// One roll of 0-99 picks AdColony, AppLovin or Unity Ads by share, whose video at the maximum grants the life.
	[Theory]
	[InlineData(100, 0, 0, true, "107")]
	[InlineData(0, 100, 0, true, "106")]
	[InlineData(0, 0, 100, true, "106 loading")]
	[InlineData(100, 0, 0, false, "106")]
	[InlineData(0, 0, 0, true, "")]
	public void VideoSharesPickTheNetwork(int adColony, int appLovin, int unity, bool hasAdColony, string expect)
	{
		// The cases set 0-or-100 shares so the roll's outcome is fixed; all zero means no network
		// is picked.
		Boot();
		DiamondShop.AdColonyParcent = adColony;
		DiamondShop.AdLovinParcent = appLovin;
		DiamondShop.UnityAdsParcent = unity;
		SaveData.Data d = SaveData.instance.data;
		d.chancePoint = 1;
		// One heart short of the maximum, so a single video grants the life.
		d.unityAdsHeartNum = DiamondShop.UnityAdsHeartMaxNum - 1;
		UnityAdsButton b = AdsButton(hasAdColony);
		Run(0.2f);

		int before = Server.Requests.Count;
		GameObject loading = Get<MessageWindow>(b, "loadWindow").gameObject;
		b.SendMessage("OnClick");
		// Read before time advances; only the Unity Ads case, whose video ends on a later frame,
		// expects the loading window still open, and expect records that as " loading".
		bool loaded = loading.activeSelf;
		Run(0.2f);
		Assert.False(loading.activeSelf);
		if (expect != "") RunUntil(() => Mine("history/insertUserAction", before).Length == 1);
		ServerRequest[] sent = Mine("history/insertUserAction", before);
		string got = string.Join(" ", sent.Select(r => r.Form["action_category"]));
		if (loaded) got += " loading";
		Assert.Equal(expect, got);
		Assert.All(sent, r => Assert.Equal(DiamondShop.UnityAdsHeartMaxNum.ToString(), r.Form["action_state02"]));
		// With a video played, lives go from 1 to 2 and the hearts reset to 0; with none, both
		// stay.
		Assert.Equal(expect == "" ? 1 : 2, d.chancePoint);
		Assert.Equal(expect == "" ? DiamondShop.UnityAdsHeartMaxNum - 1 : 0, d.unityAdsHeartNum);
	}

	// The video button shows by the server's timing type and daily limit, never with full lives or in Cage.
	[Theory]
	[InlineData("Daily", 0, 2, "", true)]
	[InlineData("Daily", 3, 2, "", false)]
	[InlineData("Daily", 0, 5, "", false)]
	[InlineData("AnyTime", 9, 4, "", true)]
	[InlineData("AnyTime", 0, 2, "Cage", false)]
	[InlineData("Start", 9, 2, "", true)]
	[InlineData("None", 0, 2, "", false)]
	public void VideoButtonFollowsTimingAndDailyLimit(string type, int daily, int lives, string level, bool shown)
	{
		Boot();
		// The default timing type is Daily with three showings a day, so a daily count of 3 hides
		// the button.
		Assert.Equal(DiamondShop.UnityAdsType.Daily, DiamondShop.unityAdsType);
		Assert.Equal(3, DiamondShop.UnityAdsDailyDispNum);
		DiamondShop.unityAdsType = (DiamondShop.UnityAdsType)Enum.Parse(typeof(DiamondShop.UnityAdsType), type);
		SaveData.instance.data.unityAdsDaily = daily;
		SaveData.instance.data.chancePoint = lives;
		if (level != "") Host.SetLoadedLevel(level);
		UnityAdsButton b = AdsButton(false);
		Run(0.1f);
		Assert.Equal(shown, Get<GameObject>(b, "buttonObject").activeSelf);
		// The start button keeps its marker x when the video button shows or a named level is
		// loaded, and is moved to 0 otherwise.
		Assert.Equal(shown || level != "" ? 120f : 0f, Get<GameObject>(b, "buttonObjectCenter").transform.localPosition.x);
	}

	// The offer wall (Tapjoy, for English) turns earned points into jewels with a message on closing.
	[Fact]
	public void OfferWallTurnsEarnedPointsIntoJewels()
	{
		Boot();
		MainManager m = boot.mainManager;
		m.tapJoyMessageObject = Make("TapjoyMessage", m.gameObject);
		m.tapJoyMessageWindow = Window("TapjoyWindow", m.tapJoyMessageObject);
		m.tapJoyMessageWindowTitle = Add<UILabel>("Title", m.tapJoyMessageObject);
		m.tapJoyMessageObject.SetActive(false);
		// English selects the Tapjoy wall rather than CA Reward.
		PlayerPrefs.SetInt(MainManager.settingLanguageKey, MainManager.languageEnglish);
		SaveData.Data d = SaveData.instance.data;
		d.diamondPoint = 7;
		d.tapJoyPoints = 0;
		Add<TapjoyPlacement>("Tapjoy", null);
		TapjoyShowOfferButton button = Add<TapjoyShowOfferButton>("OfferButton", null);
		Run(0.2f);
		// The static balance survives earlier tests, so it is topped up to exactly 30 whatever it
		// held.
		TapjoyUnity.Tapjoy.Credit(30 - TapjoyUnity.Tapjoy.Balance);
		int opened = CARWall.Opened, before = Server.Requests.Count;

		button.SendMessage("OnClick");
		RunUntil(() => Mine("history/insertUserAction", before).Length == 1);
		// 7 jewels plus the 30 earned points give 37, the value also sent as action_state03.
		Assert.Equal(37, d.diamondPoint);
		Assert.Equal(30, d.tapJoyPoints);
		Assert.Equal(0, TapjoyUnity.Tapjoy.Balance);
		// The CA Reward wall must not open for an English player.
		Assert.Equal(opened, CARWall.Opened);
		Assert.True(m.tapJoyMessageWindow.openFlag);
		Assert.Equal("x30", m.tapJoyMessageWindow.text);
		Assert.Equal("You got Jewel!", m.tapJoyMessageWindowTitle.text);
		ServerRequest r = Mine("history/insertUserAction", before).Single();
		Assert.Equal("101", r.Form["action_category"]);
		Assert.Equal("37", r.Form["action_state03"]);

		// The balance is now 0, so a second click adds no jewels and sends no new record.
		button.SendMessage("OnClick");
		Run(0.5f);
		Assert.Equal(37, d.diamondPoint);
		Assert.Single(Mine("history/insertUserAction", before));
		Assert.Empty(Host.Errors);
	}

	// A Japanese player gets the CA Reward wall keyed by the user id; without a user id nothing opens.
	[Fact]
	public void JapaneseOfferWallIsCARewardForKnownUser()
	{
		Boot();
		Add<TapjoyPlacement>("Tapjoy", null);
		TapjoyShowOfferButton button = Add<TapjoyShowOfferButton>("OfferButton", null);
		// The boot data gives CA Reward the whole share, so the Japanese path always opens it.
		Assert.Equal(100, DiamondShop.TapjoyAndCARewardList[0].caRewardPercentage);
		Run(0.2f);
		int opened = CARWall.Opened;

		button.SendMessage("OnClick");
		Assert.Equal(opened + 1, CARWall.Opened);
		Assert.Equal(SaveData.instance.data.user_id.ToString(), CARWall.Settings["userKey"]);

		int id = SaveData.instance.data.user_id;
		// A user id of 0 counts as unknown; the real id is put back afterwards because SaveData is
		// shared across tests.
		SaveData.instance.data.user_id = 0;
		button.SendMessage("OnClick");
		Assert.Equal(opened + 1, CARWall.Opened);
		SaveData.instance.data.user_id = id;
	}

	// The banner registers its controller and shows as the shop setting and purchase state say.
	[Fact]
	public void BannerFollowsShopSetting()
	{
		Boot();
		GameObject check = Inactive("BannerCheck");
		BannerAdCheck bannerCheck = check.AddComponent<BannerAdCheck>();
		GameObject banner = Make("Banner", check);
		Cross.Android.Ad.AdController controller = banner.AddComponent<Cross.Android.Ad.AdController>();
		banner.AddComponent<BannerObject>();
		Set(bannerCheck, "banner", banner);
		Set(boot.mainManager, "bannerAdCheck", bannerCheck);
		int count = BannerObject.bannerviewCount;
		check.SetActive(true);
		Run(0.1f);
		// Activating the check object registers one banner view and this controller.
		Assert.Equal(count + 1, BannerObject.bannerviewCount);
		Assert.Same(controller, BannerObject.controller);

		banner.SetActive(false);
		boot.mainManager.SetBannerAdCheck();
		Assert.True(banner.activeSelf);

		DiamondShop.BannerDisp = false;
		boot.mainManager.SetBannerAdCheck();
		Assert.False(banner.activeSelf);

		DiamondShop.BannerDisp = true;
		// This key alone does not hide the banner; a purchase does.
		PlayerPrefs.SetInt("BannerNoDispAdUserKey", 1);
		boot.mainManager.SetBannerAdCheck();
		Assert.True(banner.activeSelf);
		SaveData.instance.data.isPurchase = 1;
		boot.mainManager.SetBannerAdCheck();
		Assert.False(banner.activeSelf);
	}

	// A special ad asked of MainManager plays once on its next frame, of the kind asked.
	[Fact]
	public void SpecialAdPlaysOnceOnNextFrame()
	{
		Boot();
		int shown = AdNetwork.Shown.Count;
		boot.mainManager.PlaySpecialAd((int)Cross.AdSetting.Video);
		// Nothing is shown within the call itself.
		Assert.Equal(shown, AdNetwork.Shown.Count);
		Run(0.5f);
		Assert.Equal(new[] { "Video" }, AdNetwork.Shown.Skip(shown));
	}

	// A listed referrer type at start plays the interstitial and clears the type; from the third on the flag stays off.
	[Theory]
	[InlineData(1, 0, true)]
	[InlineData(2, 2, false)]
	public void ReferrerAtStartPlaysInterstitial(int type, int opened, bool flag)
	{
		// Set before Boot so the game finds both the open count and the referrer at start.
		PlayerPrefs.SetInt(MainManager.RewardOpenNumKey, opened);
		Device.Referrer.Receive(type);
		int shown = AdNetwork.Shown.Count, before = Server.Requests.Count;
		Boot();
		RunUntil(() => boot.mainManager.referrerInterstitial.gameObject.activeSelf);
		Assert.Single(Mine("referrer/loadAdReferrerType", before));
		Assert.Equal(new[] { "Interstitial" }, AdNetwork.Shown.Skip(shown));
		// The flag stays on after one earlier open and is off after two.
		Assert.Equal(flag, boot.mainManager.adReferrerFlag);
		Assert.True(boot.mainManager.backbuttonAdFlag);
		Assert.Equal(opened + 1, PlayerPrefs.GetInt(MainManager.RewardOpenNumKey));
		// -1 means the pending referrer type has been handled and cleared.
		Assert.Equal(-1, Device.Referrer.Type);
		Assert.Empty(Host.Errors);
	}

	// A referrer arriving after start is looked up once; a type the server does not list plays nothing.
	[Fact]
	public void ReferrerLookupRules()
	{
		int shown = AdNetwork.Shown.Count, before = Server.Requests.Count;
		Boot();
		// With no referrer at start, no lookup is sent.
		Assert.Empty(Mine("referrer/loadAdReferrerType", before));
		// Type 7 is not one the server lists, so the lookup returns and nothing plays.
		Device.Referrer.Receive(7);
		RunUntil(() => Device.Referrer.Type == -1);
		Assert.Single(Mine("referrer/loadAdReferrerType", before));
		Assert.Equal(shown, AdNetwork.Shown.Count);
		Assert.False(boot.mainManager.referrerInterstitial.gameObject.activeSelf);
		// A later referrer sends no second lookup and shows no ad.
		Device.Referrer.Receive(1);
		Run(0.5f);
		Assert.Single(Mine("referrer/loadAdReferrerType", before));
		Assert.Equal(shown, AdNetwork.Shown.Count);
	}
}
