/*
 * Drives the collection shelf, the coin gacha, the scratch card and the ball and lane choice
 * screens on a booted game. Each scene is built by hand under an inactive root, its serialized
 * fields are wired, and then it is activated and given a short run so its start code builds the
 * clones. Ownership is seeded straight into the save's data store through Own, and the assertions
 * read that same store back. The unlocked balls and lanes and the unlock notices are then checked
 * against the number of distinct owned items.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The collection shelf and its coin gacha, the scratch card, and the ball and lane choice.
public class CollectionTests : GameTest
{
	/// <summary>
	/// Marks each given item id as owned through the save's data store, so a test can set the
	/// collection count without drawing.
	/// </summary>
	static void Own(params int[] items)
	{
		foreach (int i in items) SaveData.instance.oRMAccess.UpdateCollection(i);
	}

	// The collection scene: the shelf with its template rack, the gacha panel and its windows.
	CollectionManager BuildCollection()
	{
		// The root stays inactive until every field below is set, so the manager's start code sees
		// a complete scene when the root is activated.
		GameObject root = Inactive("Collection");
		CollectionManager c = root.AddComponent<CollectionManager>();
		GameObject shelf = Make("Shelf", root);
		// The template rack gets four slots, each with the sprite and label fields the shelf
		// writes to.
		c.rackBase = Add<Rack>("RackBase", shelf);
		c.rackBase.item1 = Slot(c.rackBase.gameObject);
		c.rackBase.item2 = Slot(c.rackBase.gameObject);
		c.rackBase.item3 = Slot(c.rackBase.gameObject);
		c.rackBase.item4 = Slot(c.rackBase.gameObject);
		c.saleObject = Make("Sale", root);
		c.price = Add<UILabel>("Price", root);
		c.finger = Make("Finger", root);
		// The finger and the gacha panel start hidden, so the tests can see start show the finger
		// and a purchase open the panel.
		c.finger.SetActive(false);
		c.gachaPanel = Make("GachaPanel", root);
		c.gachaPanel.SetActive(false);
		c.gachaAnimation = Add<Animator>("GachaAnimation", c.gachaPanel);
		c.animationItemSprite = Add<UISprite>("AnimationItem", c.gachaPanel);
		c.newLabel = Make("New", c.gachaPanel);
		c.getWindow = Window("GetWindow", root);
		c.ItemSprite = Add<UISprite>("Item", c.getWindow.window);
		c.newLabel2 = Make("New2", c.getWindow.window);
		c.coinShopWindow = Window("CoinShopWindow", root);
		c.unlockWindow = Window("UnlockWindow", root);
		c.unlockIcon = Add<UISprite>("UnlockIcon", c.unlockWindow.window);
		root.SetActive(true);
		// One short run lets start build the shelf before the caller asserts on it.
		Run(0.1f);
		return c;
	}

	/// <summary>
	/// Builds one shelf entry with every child field set, so updates to its picture, count, new
	/// mark and question label all have a target.
	/// </summary>
	static CollectionObject Slot(GameObject rack)
	{
		CollectionObject o = Add<CollectionObject>("Slot", rack);
		o.sprite = Add<UISprite>("Sprite", o.gameObject);
		o.numFrame = Add<UISprite>("NumFrame", o.gameObject);
		o.newLabel = Add<UISprite>("New", o.gameObject);
		o.numLabel = Add<UILabel>("Num", o.gameObject);
		o.question = Add<UILabel>("Question", o.gameObject);
		return o;
	}

	[Fact]
	public void CoinGachaAddsADrawnItemToTheShelfAndNoticesTheUnlockedBall()
	{
		Boot();
		// The coins buy exactly one draw, so the second purchase below has too few.
		SaveData.instance.data.coinNum = DiamondShop.GachaPrice;
		CollectionManager c = BuildCollection();
		// Forty slots are laid out, and each is black because nothing is owned yet.
		Assert.Equal(40, c.collectionList.Count);
		Assert.True(c.finger.activeSelf);
		Assert.All(c.collectionList, o => Assert.Equal(Color.black, o.sprite.color));

		// SendMessage calls the handler as a button click would: coins fall by the price to zero,
		// the panel opens, the finger hides and the tutorial pref is set to 1.
		c.SendMessage("BuyGacha");
		Assert.Equal(0, SaveData.instance.data.coinNum);
		Assert.True(c.gachaPanel.activeSelf);
		Assert.True(c.newLabel.activeSelf);
		Assert.False(c.finger.activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("CollettionTutorial", 0));

		// The draw animation ends by itself and opens the result and the unlock notice.
		RunUntil(() => c.getWindow.openFlag);
		Assert.False(c.gachaPanel.activeSelf);
		// With an empty store the first draw is always new, so exactly one row exists with count
		// 1. Its id maps to slot id minus one, so item 7 would land in slot index 6 as "c_7".
		Tbl_User_Item got = Assert.Single(SaveData.instance.oRMAccess.GetCollection());
		Assert.Equal(1, got.state01);
		Assert.Equal("c_" + got.item_id, c.ItemSprite.spriteName);
		CollectionObject slot = c.collectionList[got.item_id - 1];
		Assert.Equal("c_" + got.item_id, slot.sprite.spriteName);
		Assert.Equal(Color.white, slot.sprite.color);
		Assert.Equal("1", slot.numLabel.text);
		Assert.True(c.unlockWindow.openFlag);
		// One owned item is the count that unlocks the second ball, which matches the first theory
		// row below.
		Assert.Equal("ball_icon_2", c.unlockIcon.spriteName);

		// Without coins the gacha sends the player to the coin shop.
		c.SendMessage("BuyGacha");
		// With zero coins the coin shop opens instead and the store still holds one row.
		Assert.True(c.coinShopWindow.openFlag);
		Assert.Single(SaveData.instance.oRMAccess.GetCollection());
		Assert.Empty(Host.Errors);
	}

	// A draw reaching a ball's or lane's count notices it and unlocks it on its screen; others notice nothing.
	[Theory]
	[InlineData(1, "ball_icon_2")]
	[InlineData(3, "lane_icon_2")]
	public void GachaNoticesTheUnlockAtItsCollectionCount(int count, string icon)
	{
		Boot();
		// Owning items 1 through count-1 means the next new draw makes exactly count. For count 3,
		// items 1 and 2 are owned, and the third distinct item must bring up lane icon 2.
		Own(Enumerable.Range(1, count - 1).ToArray());
		SaveData.instance.data.coinNum = 1000 * DiamondShop.GachaPrice;
		CollectionManager c = BuildCollection();
		// Each pass closes any notice, draws, reads the new mark before skipping the animation and
		// stops at the first new item. Every repeat draw before that must leave the notice closed.
		for (int i = 0; i < 1000; i++) {
			c.unlockWindow.Close();
			c.SendMessage("BuyGacha");
			bool isNew = c.newLabel.activeSelf;
			c.SendMessage("GachaSkip");
			if (isNew) break;
			Assert.False(c.unlockWindow.openFlag);
		}
		Assert.Equal(count, SaveData.instance.oRMAccess.GetCollectionNum());
		Assert.True(c.unlockWindow.openFlag);
		Assert.Equal(icon, c.unlockIcon.spriteName);

		// The icon's trailing number is 1-based. For "lane_icon_2", n is 1, so lanes[1] must be
		// unlocked and lanes[2] still locked.
		int n = int.Parse(icon.Substring(icon.LastIndexOf('_') + 1)) - 1;
		if (icon.StartsWith("ball")) {
			BallButton[] balls = BuildChoice<BallChangeManager, BallButton>(out _);
			Assert.False(balls[n].lockIcon.activeSelf);
			Assert.True(balls[n + 1].lockIcon.activeSelf);
		} else {
			LaneButton[] lanes = BuildChoice<LaneChangeManager, LaneButton>(out _);
			Assert.False(lanes[n].lockIcon.activeSelf);
			Assert.True(lanes[n + 1].lockIcon.activeSelf);
		}
	}

	[Fact]
	public void GachaOnAFullShelfNoticesNothing()
	{
		Boot();
		// With all forty owned a draw can only repeat, so there is no new mark and no notice, and
		// the summed counts rise from 40 to 41.
		Own(Enumerable.Range(1, 40).ToArray());
		SaveData.instance.data.coinNum = DiamondShop.GachaPrice;
		CollectionManager c = BuildCollection();
		c.SendMessage("BuyGacha");
		Assert.False(c.newLabel.activeSelf);
		c.SendMessage("GachaSkip");
		Assert.True(c.getWindow.openFlag);
		Assert.False(c.unlockWindow.openFlag);
		Assert.Equal(41, SaveData.instance.oRMAccess.GetCollection().Sum(i => i.state01));
	}

	[Fact]
	public void ScratchingACardAddsItsItemToTheCollection()
	{
		Boot();
		GameObject root = Inactive("Scratch");
		ScratchManager s = root.AddComponent<ScratchManager>();
		GameObject grid = Make("Grid", root);
		s.scratchBase = Add<ScratchObject>("Card", grid);
		s.scratchBase.silver = Add<UISprite>("Silver", s.scratchBase.gameObject);
		s.scratchBase.item = Add<UISprite>("Item", s.scratchBase.gameObject);
		s.scratchBase.manager = s;
		s.getWindow = Window("GetWindow", root);
		s.getItem = Add<UISprite>("GetItem", s.getWindow.window);
		s.newLabel = Make("New", s.getWindow.window);
		s.errorWindow = Window("ErrorWindow", root);
		root.SetActive(true);
		Run(0.1f);

		// Nine cards are cloned from the template, which stays hidden.
		Assert.Equal(9, s.scratchList.Count);
		Assert.False(s.scratchBase.gameObject.activeSelf);
		ScratchObject card = s.scratchList[4];
		Assert.Equal("s_seal_1", card.silver.spriteName);
		Assert.Equal("collection_" + card.itemNo, card.item.spriteName);

		// After the click, 0.3 s is enough for the seal sprite to move past its first frame but
		// not for the result. The window opens only once the seal has faded to alpha zero.
		card.SendMessage("OnClick");
		Run(0.3f);
		Assert.False(s.getWindow.openFlag);
		Assert.StartsWith("s_seal_", card.silver.spriteName);
		Assert.NotEqual("s_seal_1", card.silver.spriteName);
		RunUntil(() => s.getWindow.openFlag);
		Assert.True(card.silver.alpha <= 0f);
		Assert.True(s.newLabel.activeSelf);
		Assert.Equal("collection_" + card.itemNo, s.getItem.spriteName);
		Tbl_User_Item got = Assert.Single(SaveData.instance.oRMAccess.GetCollection());
		Assert.Equal(card.itemNo, got.item_id);
		Assert.Equal(1, got.state01);

		// A scratched card gives nothing more until the grid is shown again.
		s.getWindow.Close();
		// Two seconds would let a second scratch finish if one had started; the count staying at 1
		// shows it did not.
		card.SendMessage("OnClick");
		Run(2f);
		Assert.False(s.getWindow.openFlag);
		Assert.Equal(1, Assert.Single(SaveData.instance.oRMAccess.GetCollection()).state01);

		// Shown again, the cards are covered anew with the same prizes; a second scratch is not new.
		s.getWindow.Close();
		// Turning the root off and on re-covers the grid. The check for nine cards confirms that
		// showing it again adds no clones.
		root.SetActive(false);
		root.SetActive(true);
		Assert.Equal(9, s.scratchList.Count);
		Assert.Equal(1f, card.silver.alpha);
		card.SendMessage("OnClick");
		RunUntil(() => s.getWindow.openFlag);
		Assert.False(s.newLabel.activeSelf);
		// The same prize now has count 2, which is why the new mark stays hidden.
		Assert.Equal(2, SaveData.instance.oRMAccess.GetCollection()[0].state01);
		Assert.Empty(Host.Errors);
	}

	// The ball or lane screen: its manager clones the template button once a choice.
	B[] BuildChoice<M, B>(out MessageWindow error) where M : Component where B : Component
	{
		GameObject root = Inactive(typeof(M).Name);
		M m = root.AddComponent<M>();
		GameObject grid = Make("Grid", root);
		error = Window("ErrorWindow", root);
		B b = Add<B>("Button", grid);
		// Fields are set by name, so one helper serves both button types as long as both declare
		// these names.
		Set(b, "sprite", Add<UISprite>("Sprite", b.gameObject));
		Set(b, "check", Make("Check", b.gameObject));
		Set(b, "lockIcon", Make("Lock", b.gameObject));
		Set(b, "errorWindow", error);
		Set(b, "messageLabel", error.label);
		Set(m, "baseButton", b);
		root.SetActive(true);
		Run(0.1f);
		// The template is left out, so index 0 is the first clone. Passing true includes inactive
		// clones, so locked buttons are returned too.
		return grid.GetComponentsInChildren<B>(true).Where(x => x != b).ToArray();
	}

	[Fact]
	public void BallAndLaneChoiceFollowsTheCollectionCount()
	{
		Boot();
		// Four owned items unlock balls 1 to 4; ball 5 stays locked and grey, and the first ball
		// is checked by default.
		Own(1, 2, 3, 4);
		BallButton[] balls = BuildChoice<BallChangeManager, BallButton>(out MessageWindow ballError);
		Assert.Equal(BallButton.BallMax, balls.Length);
		Assert.Equal("ball_icon_4", balls[3].sprite.spriteName);
		Assert.False(balls[3].lockIcon.activeSelf);
		Assert.True(balls[4].lockIcon.activeSelf);
		Assert.Equal(Color.gray, balls[4].sprite.color);
		Assert.True(balls[0].check.activeSelf);

		// Choosing index 3 stores ballNum 4, since ball numbers are 1-based. The locked fifth ball
		// leaves that value alone and opens the error naming count 5.
		balls[3].SendMessage("OnClick");
		Run(0.1f);
		Assert.Equal(4, SaveData.instance.data.ballNum);
		Assert.True(balls[3].check.activeSelf);
		Assert.False(balls[0].check.activeSelf);
		balls[4].SendMessage("OnClick");
		Run(0.1f);
		Assert.Equal(4, SaveData.instance.data.ballNum);
		Assert.True(ballError.openFlag);
		Assert.Equal("コレクションを\n5個集めてね！", ballError.text);

		LaneButton[] lanes = BuildChoice<LaneChangeManager, LaneButton>(out MessageWindow laneError);
		Assert.Equal(LaneButton.LaneMax, lanes.Length);
		Assert.Equal("lane_icon_2", lanes[1].sprite.spriteName);
		Assert.False(lanes[1].lockIcon.activeSelf);
		Assert.True(lanes[2].lockIcon.activeSelf);
		// Lane index 1 is unlocked at four items and stores 101, which puts lane index 0 at 100.
		lanes[1].SendMessage("OnClick");
		Run(0.1f);
		Assert.Equal(101, SaveData.instance.data.laneNum);
		Assert.True(lanes[1].check.activeSelf);
		Assert.False(lanes[0].check.activeSelf);
		// There is no run after this click, so the refusal and its error text happen at once.
		lanes[5].SendMessage("OnClick");
		Assert.Equal(101, SaveData.instance.data.laneNum);
		Assert.True(laneError.openFlag);
		Assert.Equal("コレクションを\n40個集めてね！", laneError.text);

		// The choice is kept with the progress when the app goes to the background.
		Host.Pause(true);
		// Pausing writes the save, so the int table's ballNum row holds the chosen 4.
		Assert.Contains(SaveData.instance.oRMAccess.GetDataInt(), r => r.Id == (int)SaveData.tbl_data_int_index.ballNum && r.Data == 4);
		Assert.Empty(Host.Errors);
	}
}
