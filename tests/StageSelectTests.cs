/*
 * Exercises the stage select screen and the daily login bonus. The screen part covers world and
 * stage choice from saved stars, the ready window, the mascot's walk, play locks, item unlock
 * windows and ticked items. BuildStageSelect wires every part StageSelectManager uses onto an
 * inactive root, often private fields through Set, then activates it so the start-up code runs
 * with everything in place. Progress comes from SaveData's stageStars list, whose length is the
 * count of played stages. Many screen flags are statics that outlive a scene, so ResetStatics runs
 * both in the constructor and in Dispose. The login-bonus test moves the server clock forward to
 * fake later days and restores it in finally.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The stage select screen and the daily login bonus.
public class StageSelectTests : GameTest
{
	/// <summary>
	/// Resetting both before and after each test keeps one test's screen state from leaking into
	/// the next, whatever order the tests run in.
	/// </summary>
	public StageSelectTests() { ResetStatics(); }

	public override void Dispose() { ResetStatics(); base.Dispose(); }

	// The screen's state that the game keeps in statics across scene loads.
	static void ResetStatics()
	{
		// World -1 leaves the world unchosen so the screen picks it from saved progress, as the
		// first test checks; the flags restore a first visit with no window queued to open.
		WorldManager.worldMode = WorldManager.Mode.Normal;
		WorldManager.SetWorldNumber(-1);
		WorldManager.SetStageNumber(1);
		StageSelectManager.firstFlag = true;
		StageSelectManager.ReadyWindowStartOpen = StageSelectManager.KlondikeWindowOpen = false;
		StageSelectManager.ItemDefaultUseNo = -1;
		StageMapManager.CurrentMode = StageMapManager.Mode.Normal;
		StageMapManager.autoNextStageOpen = false;
		StageData.OldMapFlag = StageData.OldMapEventFlag = StageData.EndlessEventFlag = false;
		DiamondShop.DifficultStageFree = false;
		LoginBonus.isBonus = RouletteManager.RouletteBonusFlag = false;
	}

	/// <summary>
	/// Names the icon with the stage number padded to three digits, 3 becoming 003, and places it
	/// at the given world position.
	/// </summary>
	static StageIcon Icon(int stage, Vector3 position)
	{
		StageIcon icon = Add<StageIcon>(stage.ToString("000"), null);
		icon.transform.position = position;
		return icon;
	}

	/// <summary>
	/// Replaces the saved star list; it holds one entry per played stage, so its length is the
	/// number of stages played.
	/// </summary>
	static void Stars(params int[] stars)
	{
		SaveData.instance.data.stageStars.Clear();
		SaveData.instance.data.stageStars.AddRange(stars);
	}

	/// <summary>
	/// Builds a ready-window item slot with a hidden tick, a collider and a buy button priced as
	/// the LifeUp item, so both slots in the ticking test cost the same.
	/// </summary>
	static StageItem Item(string name, GameObject parent)
	{
		StageItem item = Add<StageItem>(name, parent);
		item.checkSprite = Add<UISprite>("Check", item.gameObject);
		item.checkSprite.gameObject.SetActive(false);
		item.buyButton = Add<BuyDiamondButton>("Buy", item.gameObject);
		item.buyButton.itemType = BuyDiamondButton.ItemType.LifeUp;
		item.collider = item.gameObject.AddComponent<BoxCollider>();
		return item;
	}

	// The stage select scene with the parts its start, update, ready window, play and play lock use.
	StageSelectManager BuildStageSelect()
	{
		// Every part sits under one inactive root so the manager's start-up code finds all of them
		// at activation; fields set through Set are private.
		GameObject root = Inactive("StageSelectManager");
		StageSelectManager s = root.AddComponent<StageSelectManager>();
		s.klondileLock = Make("KlondikeLock", root);
		s.prevWorldButton = Make("PrevWorld", root);
		s.nextWorldButton = Make("NextWorld", root);
		s.stageStarNum = Add<UILabel>("StarNum", root);
		s.rankingStarSprite = Add<UISprite>("RankingStar", root);
		s.tapJoyObject = Make("Tapjoy", root);
		s.animeFilter = Make("AnimeFilter", root);
		s.animeFilter.SetActive(false);
		s.unlockFacebookObject = Make("UnlockFacebook", root);
		s.unlockDiamondObject = Make("UnlockDiamond", root);
		s.unlockStarObject = Make("UnlockStar", root);
		s.unlockStrokeObject = Make("UnlockStroke", root);
		Set(s, "header", Add<Header>("Header", root));
		s.noLifeWindow = Add<NoLifeWindow>("NoLife", root);
		s.noLifeWindow.noLifeWindow = Window("NoLifeWindow", root);
		s.diamondShopWindow = Window("DiamondShop", root);
		GameObject info = Make("ItemInfo", root);
		info.SetActive(false);
		s.diamondItemInfoWindow = info.AddComponent<BuyDiamondWindow>();
		s.diamondItemInfoWindow.window = Window("ItemInfoWindow", root);

		// The ready-window list, the three star sprites and the stage label are what
		// OpenReadyWindow fills; the play button sends Play to the manager on the root.
		s.readyWindow = Window("ReadyWindow", root);
		GameObject ready = s.readyWindow.window;
		s.readyWindow.endMyFillter = Make("EndFilter", root);
		s.readyWindow.endMyFillter.SetActive(false);
		Set(s, "readyWindowList", new List<GameObject> { s.readyWindow.gameObject });
		Set(s, "readyStars", new List<UISprite> { Add<UISprite>("Star1", ready), Add<UISprite>("Star2", ready), Add<UISprite>("Star3", ready) });
		Set(s, "stageNumLabel", Add<UILabel>("StageNum", ready));
		s.itemHelpLabel = Add<UILabel>("ItemHelp", ready);
		s.treasureWindow = Make("Treasure", ready);
		s.windSkill = Item("Wind", ready);
		s.nextSkill = Item("Next", ready);
		s.heart = Add<Heart>("Heart", ready);
		s.playButton = Make("PlayButton", ready);
		s.playButtonCollider = s.playButton.AddComponent<BoxCollider>();
		Button(s.playButton, root, "Play");
		s.playLock = Make("PlayLock", ready);
		s.playLockSprite = Add<UISprite>("LockSprite", s.playLock);
		s.playLockCollider = s.playLock.AddComponent<BoxCollider>();
		s.playLockAnimeFilter = Make("LockFilter", s.playLock);
		s.playLockParticle = Add<ParticleSystem>("LockParticle", ready);
		s.playLockParticle.playOnAwake = false;
		s.buyLockStageButton = Add<BoxCollider>("BuyLockButton", s.playLock);

		// The lock window's labels are private fields set by name, each child named after its
		// field.
		s.playLockWindow = Window("PlayLockWindow", root);
		GameObject lockWindow = s.playLockWindow.window;
		foreach (string label in new[] { "unlockTitleLabel", "unlockTimeTitleLabel", "unlockTimeLabel", "unlockDiamondTitleLabel",
			"unlockDiamondLabel", "unlockStarTitleLabel", "unlockStarLabel", "unlockTicketTitleLabel", "unlockTicketLabel",
			"unlockFacebookTitleLabel", "unlockFacebookLabel" })
			Set(s, label, Add<UILabel>(label, lockWindow));
		s.playLockTextWindow = Window("PlayLockText", root);

		// The unlock manager's window carries the item sprite and name that the item-unlock theory
		// checks.
		s.unlockManager = Add<UnlockManager>("UnlockManager", root);
		s.unlockManager.unlockWindow = Window("UnlockWindow", root);
		s.unlockManager.unlockItemSprite = Add<UISprite>("Item", s.unlockManager.unlockWindow.window);
		s.unlockManager.unlockItemName = Add<UILabel>("Name", s.unlockManager.unlockWindow.window);
		s.unlockManager.unlockPowerText = Add<UILabel>("Power", s.unlockManager.unlockWindow.window);
		root.SetActive(true);
		Run(0.1f);
		return s;
	}

	/// <summary>
	/// Boots into StageSelect000 with 25 stages played, then follows a stage from the ready window
	/// through the mascot's walk to play and the stage scene load, and ends with the map
	/// background's sprite choice.
	/// </summary>
	[Fact]
	public void PlayingAStageFromTheReadyWindowSpendsALifeAndLoadsTheStage()
	{
		Boot();
		Host.SetLoadedLevel("StageSelect000");
		// 25 stages with 2 stars each gives 50 stars, and stage 26 is next.
		Stars(Enumerable.Repeat(2, 25).ToArray());
		StageIcon icon = Icon(3, new Vector3(1f, 0.5f, 0f));
		Icon(26, new Vector3(-1f, -1f, 0f));
		// The mascot is built inactive and given its sprite, animation layer and icon camera
		// before activation.
		Dog dog = Add<Dog>("Dog", null);
		dog.gameObject.SetActive(false);
		dog.sprite = Add<UISprite>("Sprite", dog.gameObject);
		dog.animationLayer = dog.sprite.gameObject;
		dog.stageIconCamera = Add<Camera>("StageIconCamera", null);
		dog.gameObject.SetActive(true);
		StageSelectManager s = BuildStageSelect();

		// 25 played stages of 20 a world: the second world, the next unplayed stage, its map.
		Assert.Equal(1, WorldManager.GetWorldNumber());
		// World index 1 with no later world open shows only the previous-world arrow, and
		// StageMap1 is the map scene loaded for it.
		Assert.True(s.prevWorldButton.activeSelf);
		Assert.False(s.nextWorldButton.activeSelf);
		Assert.Contains("StageMap1", Host.LevelLoads);
		Assert.Equal(26, WorldManager.GetStageNumber());
		Assert.Equal("50", s.stageStarNum.text);
		Assert.False(s.klondileLock.activeSelf);

		// With ReadyWindowStartOpen set and a target icon, the next update opens the ready window
		// for stage 3 rather than the next unplayed stage.
		StageSelectManager.ReadyWindowStartOpen = true;
		s.targetStageIcon = icon;
		Run(0.1f);
		Assert.True(s.readyWindow.openFlag);
		Assert.Equal("STAGE:3", Get<UILabel>(s, "stageNumLabel").text);
		// Stage 3 has 2 stars, so two lit star sprites and one unlit.
		Assert.Equal(new[] { "result_star_1", "result_star_1", "result_star_2" }, Get<List<UISprite>>(s, "readyStars").Select(x => x.spriteName));
		Assert.False(s.playLock.activeSelf);
		Assert.True(s.playButtonCollider.enabled);

		// The mascot walks over to the chosen stage and stands there.
		Run(0.3f);
		// Partway through, the walking sprite is one of two frames depending on direction; after 2
		// more seconds the mascot stands within 0.3 of the icon on its standing frame.
		Assert.Contains(dog.sprite.spriteName, new[] { "dog_7", "dog_3" });
		Run(2f);
		Assert.True(Vector3.Distance(dog.transform.position, icon.transform.position) < 0.3f);
		Assert.Equal("frame_6_9", dog.sprite.spriteName);

		int loads = Host.LevelLoads.Count;
		// Play takes the life at once, writes the new count 4 to the int-data table and shows the
		// fade filter, while the level load waits, so the load count is unchanged at that moment.
		s.playButton.SendMessage("OnClick");
		Assert.Equal(4, SaveData.instance.data.chancePoint);
		Assert.Contains(SaveData.instance.oRMAccess.GetDataInt(), r => r.Id == (int)SaveData.tbl_data_int_index.chancePoint && r.Data == 4);
		Assert.True(s.animeFilter.activeSelf);
		Assert.Equal(loads, Host.LevelLoads.Count);
		// The stage scene loads later, and the life count is still 4 afterwards, so the life was
		// taken only once.
		RunUntil(() => Application.loadedLevelName == "PyramidStage");
		Assert.Equal("PyramidStage", Host.LevelLoads.Last());
		Assert.Equal(4, SaveData.instance.data.chancePoint);

		// The map scene's background picks its atlas and variant by number.
		StageSelectMapBg bg = Add<StageSelectMapBg>("MapBg", null);
		bg.sprite = Add<UISprite>("Sprite", bg.gameObject);
		bg.bgName = "map_bg_";
		bg.mapAtlasList.Add(Add<UIAtlas>("Atlas1", null));
		bg.mapAtlasList.Add(Add<UIAtlas>("Atlas2", null));
		// With number 10 and two atlases, the expected result is the second atlas and variant 3 of
		// the map_bg_ names.
		bg.bgNo = 10;
		bg.SendMessage("SetSprite");
		Assert.Same(bg.mapAtlasList[1], bg.sprite.atlas);
		Assert.Equal("map_bg_3", bg.sprite.spriteName);
		Assert.Empty(Host.Errors);
	}

	// The event worlds have no map scene of their own and show the first map.
	[Fact]
	public void AnEventWorldShowsTheFirstMap()
	{
		Boot();
		WorldManager.SetWorld(WorldManager.Mode.Event1);
		BuildStageSelect();
		Assert.Contains("StageMap1", Host.LevelLoads);
		Assert.Empty(Host.Errors);
	}

	// The lock at stage 35 (then 60, 75, 90) opens with 1.5 stars a stage over the stages since the previous lock.
	[Theory]
	[InlineData(35, 1, false, 1, 34, "34/51", 35)]
	[InlineData(35, 2, true, 1, 34, "68/51", 60)]
	[InlineData(60, 1, false, 35, 59, "25/37", 60)]
	[InlineData(60, 2, true, 35, 59, "50/37", 75)]
	[InlineData(75, 2, true, 60, 74, "30/22", 90)]
	[InlineData(90, 1, false, 75, 89, "15/22", 90)]
	public void PlayLockOpensWithEnoughStarsInItsWindow(int lockStage, int windowStars, bool opens, int min, int max, string stars, int nextLock)
	{
		Boot();
		SaveData.instance.data.playLockStage = lockStage;
		// Stages before the window get 3 stars and stages in it get windowStars. The required
		// count is 1.5 per window stage, cut to a whole number. Lock 35's window 1–34 needs 51, so
		// 34 one-star stages fail and 68 pass. Lock 60's window 35–59 is 25 stages, 37.5 shown as
		// 37. Locks 75 and 90 have 15-stage windows needing 22.
		Stars(Enumerable.Range(1, lockStage - 1).Select(n => n >= min ? windowStars : 3).ToArray());
		// Two difficult-mode stars are added so the header check shows they are left out of the
		// normal star total.
		WorldManager.GetStageStars(WorldManager.Mode.Difficult).AddRange(new[] { 3, 3 });
		StageSelectManager s = BuildStageSelect();
		Assert.Equal(SaveData.instance.data.stageStars.Sum().ToString(), s.stageStarNum.text);

		// The stage just before the lock plays freely; the lock stage itself shows the lock,
		// disables the play collider and enables the buy-lock button.
		s.OpenReadyWindow(Icon(lockStage - 1, Vector3.zero));
		Run(0.1f);
		Assert.False(s.playLock.activeSelf);
		s.readyWindow.Close();
		s.OpenReadyWindow(Icon(lockStage, Vector3.zero));
		Run(0.1f);
		Assert.True(s.playLock.activeSelf);
		Assert.True(s.buyLockStageButton.enabled);
		Assert.False(s.playButtonCollider.enabled);

		s.playLockWindow.Open();
		Run(0.1f);
		Assert.Equal("ステージ" + min + "～" + max + "の★の数", s.unlockStarTitleLabel.text);
		Assert.Equal(stars, s.unlockStarLabel.text);

		int requests = Server.Requests.Count;
		// On success playLockStage moves to the next lock (35 → 60, 60 → 75, 75 → 90); on failure
		// it stays where it was, including at 90.
		s.SendMessage("StageUnlockStarButton");
		Assert.Equal(nextLock, SaveData.instance.data.playLockStage);
		// A failed unlock only shows messages: too few stars, then the wait message from the time
		// button, and the lock stays without particles.
		if (!opens) {
			Assert.True(s.playLockTextWindow.openFlag);
			Assert.Equal("★が足りないよ！", s.playLockTextWindow.text);
			s.SendMessage("StageUnlockTimeButton");
			Assert.Equal("もう少し待ってね！", s.playLockTextWindow.text);
			Run(0.5f);
			Assert.True(s.playLock.activeSelf);
			Assert.False(s.playLockParticle.isPlaying);
			return;
		}
		// The unlock closes the window, spins the lock away and lets the stage be played.
		RunUntil(() => !s.playLock.activeSelf);
		Assert.False(s.playLockWindow.openFlag);
		// The unlock clears both of the save's lock flags.
		Assert.False(SaveData.instance.playLockFlag);
		Assert.False(SaveData.instance.playUnlockFlag);
		Assert.True(s.playLockParticle.isPlaying);
		Run(0.1f);
		Assert.True(s.playButtonCollider.enabled);
		// The action record arrives later, with category 9, the lock stage and the Star unlock
		// type, and the new lock stage is written to the int-data table.
		RunUntil(() => Server.Requests.Skip(requests).Any(r => r.Path == "history/insertUserAction"));
		ServerRequest action = Server.Requests.Skip(requests).First(r => r.Path == "history/insertUserAction");
		Assert.Equal(Global.deviceId, action.Form["device_id"]);
		Assert.Equal("9", action.Form["action_category"]);
		Assert.Equal(lockStage.ToString(), action.Form["action_state01"]);
		Assert.Equal(((int)SaveData.PlayUnlockType.Star).ToString(), action.Form["action_state02"]);
		Assert.Contains(SaveData.instance.oRMAccess.GetDataInt(), r => r.Id == (int)SaveData.tbl_data_int_index.playLockStage && r.Data == nextLock);
		Assert.Empty(Host.Errors);
	}

	// Reaching certain stages opens the item unlock window before the next stage's ready window.
	[Theory]
	[InlineData(2, "klondike", "クロンダイク", -1)]
	[InlineData(3, "item_2", "フラワー", -1)]
	[InlineData(4, null, null, -1)]
	[InlineData(5, "skill_1", "透視", 1)]
	[InlineData(6, "item_1", "ボーナスジョーカー", -1)]
	[InlineData(9, "item_3", "シャッフル", -1)]
	[InlineData(10, "skill_2", "オールオープン", 0)]
	public void ReachingAStageOpensItsItemUnlockWindow(int stage, string sprite, string title, int defaultItem)
	{
		Boot();
		// stage - 1 three-star entries make stage the next one to play, as the first assertion
		// checks.
		Stars(Enumerable.Repeat(3, stage - 1).ToArray());
		StageSelectManager s = BuildStageSelect();
		Assert.Equal(stage, WorldManager.GetStageNumber());
		s.stageIcon = Icon(stage, Vector3.zero);
		// Opens the ready window for the icon's stage and, for some stages, the unlock window over
		// it; stage 4 has none. The default item is 1 at stage 5, 0 at stage 10 and -1 otherwise
		// in this data.
		s.SendMessage("SetNextStageReadyWindow");
		Assert.True(s.readyWindow.openFlag);
		Assert.Equal("STAGE:" + stage, Get<UILabel>(s, "stageNumLabel").text);
		Assert.Equal(defaultItem, StageSelectManager.ItemDefaultUseNo);
		UnlockManager u = s.unlockManager;
		Assert.Equal(sprite != null, u.unlockWindow.openFlag);
		if (sprite != null) {
			Assert.Equal(sprite, u.unlockItemSprite.spriteName);
			Assert.Equal(title, u.unlockItemName.text);
		}
	}

	// A ticked item holds its price out of the jewels left until play; one they cannot pay opens the jewel shop.
	[Fact]
	public void TickingAStageItemHoldsItsPriceOutOfTheJewels()
	{
		Boot();
		// The balance is exactly one item's price, so one tick can be paid and a second cannot.
		int price = BuyDiamondButton.GetPriceButton(BuyDiamondButton.ItemType.LifeUp);
		SaveData.instance.data.diamondPoint = price;
		StageSelectManager s = BuildStageSelect();
		s.OpenReadyWindow(Icon(1, Vector3.zero));
		Header header = Get<Header>(s, "header");
		TouchMessage wind = Button(Make("WindButton", s.readyWindow.window), s.gameObject, "UseItem", "Wind");
		TouchMessage next = Button(Make("NextButton", s.readyWindow.window), s.gameObject, "UseItem", "Next");

		// Ticking the wind slot shows the LifeUp help text and holds its price: the balance minus
		// the header's held amount is 0.
		wind.SendMessage("OnClick");
		Assert.Equal(BuyDiamondButton.GetDescriptionTextNonNewLine(BuyDiamondButton.ItemType.LifeUp), s.itemHelpLabel.text);
		Assert.False(s.diamondShopWindow.openFlag);
		Assert.Equal(0, SaveData.instance.data.diamondPoint - header.diamondDummy);

		// The next slot needs another full price with nothing left, so the jewel shop opens and
		// the held amount stays the same.
		next.SendMessage("OnClick");
		Assert.True(s.diamondShopWindow.openFlag);
		Assert.Equal(0, SaveData.instance.data.diamondPoint - header.diamondDummy);

		// Playing brings the held amount back to 0 and leaves windSkill.update false.
		s.playButton.SendMessage("OnClick");
		Assert.Equal(0, header.diamondDummy);
		Assert.False(s.windSkill.update);
	}

	/// <summary>
	/// Builds the login-bonus panel with a seven-day item list, from Heart on day 1 to Diamond2 on
	/// day 7, and one cell template; cat selects the cat-day panel.
	/// </summary>
	LoginBonus BuildLoginBonus(bool cat = false)
	{
		GameObject root = Inactive("LoginBonus");
		LoginBonus b = root.AddComponent<LoginBonus>();
		b.catBonusFlag = cat;
		b.loginBonusPanel = Make("Panel", root);
		b.loginBonusLogo = Add<UISprite>("Logo", b.loginBonusPanel);
		b.messageWindow = Window("Message", b.loginBonusPanel);
		b.dispFilter = Make("Filter", root);
		b.bonusParticle = Make("Particle", b.loginBonusPanel);
		b.bonusParticle.SetActive(false);
		b.totalLabel = Add<UILabel>("Total", b.messageWindow.window);
		b.continueLabel = Add<UILabel>("Continue", b.messageWindow.window);
		b.itemLabel = Add<UILabel>("Item", b.messageWindow.window);
		b.bonusBase = Add<LoginBonusBase>("Cell", b.messageWindow.window);
		b.bonusBase.icon = Add<UISprite>("Icon", b.bonusBase.gameObject);
		b.bonusBase.icon.gameObject.AddComponent<BreathMove>();
		b.bonusBase.frame = Add<UISprite>("Frame", b.bonusBase.gameObject);
		b.bonusBase.check = Add<UISprite>("Check", b.bonusBase.gameObject);
		b.bonusBase.filter = Add<UISprite>("Filter", b.bonusBase.gameObject);
		// The template frame starts as login_bonus_frame_1, and today's cell is expected to show
		// login_bonus_frame_2.
		b.bonusBase.frame.spriteName = "login_bonus_frame_1";
		b.offsetPos = new Vector3(100f, 100f, 0f);
		b.bonusTotalY = 1;
		b.items = new List<LoginBonus.Items> { LoginBonus.Items.Heart, LoginBonus.Items.Diamond1, LoginBonus.Items.Coin1,
			LoginBonus.Items.Diamond1, LoginBonus.Items.Heart, LoginBonus.Items.Heart, LoginBonus.Items.Diamond2 };
		b.spriteScls = Enumerable.Repeat(new Vector2(80f, 80f), 7).ToList();
		root.SetActive(true);
		return b;
	}

	[Fact]
	public void LoginBonusIsGivenOnceADayAndCountsConsecutiveDays()
	{
		Boot();
		// The server clock outlives this test, so it is saved here and put back in finally even
		// when an assertion fails.
		Func<DateTime> clock = Server.Clock;
		try {
			int requests = Server.Requests.Count;
			int lives = SaveData.instance.data.chancePoint;
			LoginBonus b = BuildLoginBonus();
			RunUntil(() => b.messageWindow.openFlag);
			// The panel asks the server once with the device id and country code jp; day 1 is
			// Heart, so one life, the life icon and a saved totalLoginDay of 1.
			ServerRequest check = Server.Requests.Skip(requests).Single(r => r.Path == "user/checkUtil");
			Assert.Equal(Global.deviceId, check.Form["device_id"]);
			Assert.Equal("jp", check.Form["country_code"]);
			Assert.True(b.loginBonusPanel.activeSelf);
			Assert.True(b.bonusParticle.activeSelf);
			Assert.Equal("通算ログイン1日目", b.totalLabel.text);
			Assert.Equal("連続ログイン1日目", b.continueLabel.text);
			// bonus_0_0 is the first day's cell and bonus_1_0 the second's.
			LoginBonusBase day1 = GameObject.Find("bonus_0_0").GetComponent<LoginBonusBase>();
			Assert.True(day1.check.gameObject.activeSelf);
			Assert.Equal("login_bonus_frame_2", day1.frame.spriteName);
			Assert.Equal("life", day1.icon.spriteName);
			Assert.Equal(lives + 1, SaveData.instance.data.chancePoint);
			Assert.Contains(SaveData.instance.oRMAccess.GetDataInt(), r => r.Id == (int)SaveData.tbl_data_int_index.totalLoginDay && r.Data == 1);

			// The same day again: no bonus, once the server's answer is in.
			UnityEngine.Object.Destroy(b.gameObject);
			b = BuildLoginBonus();
			// The private loginBonusFlag becomes non-null once the server answer is in; the extra
			// 2 seconds would give a panel time to appear, and none does.
			RunUntil(() => Get<object>(b, "loginBonusFlag") != null);
			Run(2f);
			Assert.False(b.loginBonusPanel.activeSelf);
			Assert.False(b.messageWindow.openFlag);
			Assert.Equal(1, SaveData.instance.data.totalLoginDay);
			Assert.Equal(lives + 1, SaveData.instance.data.chancePoint);

			// The next day: the second day of the streak and its jewel.
			Server.Clock = () => clock().AddDays(1);
			UnityEngine.Object.Destroy(b.gameObject);
			// Day 2 is Diamond1 in the list, so one jewel, and today's tick moves from the first
			// cell to the second.
			int jewels = SaveData.instance.data.diamondPoint;
			b = BuildLoginBonus();
			RunUntil(() => b.messageWindow.openFlag);
			Assert.Equal("通算ログイン2日目", b.totalLabel.text);
			Assert.Equal("連続ログイン2日目", b.continueLabel.text);
			Assert.Equal(jewels + 1, SaveData.instance.data.diamondPoint);
			Assert.Equal("ジュエルを1個ゲットしました！", b.itemLabel.text);
			Assert.True(GameObject.Find("bonus_1_0").GetComponent<LoginBonusBase>().check.gameObject.activeSelf);
			Assert.False(GameObject.Find("bonus_0_0").GetComponent<LoginBonusBase>().check.gameObject.activeSelf);

			// The day after: the coin day gives its coins.
			Server.Clock = () => clock().AddDays(2);
			UnityEngine.Object.Destroy(b.gameObject);
			// Day 3 is Coin1, so 100 coins.
			int coins = SaveData.instance.data.coinNum;
			b = BuildLoginBonus();
			RunUntil(() => b.messageWindow.openFlag);
			Assert.Equal(coins + 100, SaveData.instance.data.coinNum);
			Assert.Equal("コインを100個ゲットしました！", b.itemLabel.text);

			// The cat-day panel after it shows the same day's counts without counting the day again.
			b = BuildLoginBonus(true);
			RunUntil(() => b.messageWindow.openFlag);
			Assert.Equal("通算ログイン3日目", b.totalLabel.text);
			Assert.Equal(3, SaveData.instance.data.continueLoginTotal);
			Assert.Empty(Host.Errors);
		} finally {
			Server.Clock = clock;
		}
	}
}
