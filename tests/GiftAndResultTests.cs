/*
 * Drives the gift box, present claims, the result screen's score and stars, the count-down and the
 * combo effect through scene objects built in code the way a scene file would hold them. GiftBox
 * and GiftEntry put together the window and its one entry template, and Shown reads back the
 * entries the window has listed. Tests that talk to the server call Boot first, so the device is
 * registered. They then take the request count just before an action, so that Mine only sees what
 * that action sent. Receiver records the messages that stars and count-downs send to their target
 * object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ObveZa.MonoBehaviour.WWW.Json;
using UnityEngine;
using Xunit;

// Gift box and result screen (score, stars, count-down, combo effect).
public class GiftAndResultTests : GameTest
{
	// Receives the messages the game sends to a scene object and keeps their names.
	public class Receiver : MonoBehaviour
	{
		/// <summary>
		/// Names are kept in arrival order and tests compare the whole list, so a message sent
		/// twice would show up as a second entry.
		/// </summary>
		public List<string> got = new List<string>();
		/// <summary>
		/// SendMessage finds methods by name, so these private methods are still reached; the
		/// count-down's string argument is ignored.
		/// </summary>
		void FinishStar() { got.Add("FinishStar"); }
		void CountEnd(string value) { got.Add("CountEnd"); }
	}

	// One gift entry as the window's template holds it, with a Get button whose tap reaches the entry.
	static GiftIndex GiftEntry(GameObject parent)
	{
		GameObject go = Make("GiftIndex", parent);
		GiftIndex index = go.AddComponent<GiftIndex>();
		index.textLabel = Add<UILabel>("Text", go);
		index.insertTimeLabel = Add<UILabel>("InsertTime", go);
		index.getTimeLabel = Add<UILabel>("GetTime", go);
		index.getCountLabel = Add<UILabel>("Count", go);
		index.icon = Add<UISprite>("Icon", go);
		index.background = Add<UISprite>("Background", go);
		// The button's target is the entry's own object, so a tap reaches GiftIndex.OnClick rather
		// than the button.
		index.getButton = Button(Make("GetButton", go), go, "OnClick");
		// The list test reads this label for the button's caption.
		Add<UILabel>("Label", index.getButton.gameObject);
		return index;
	}

	GiftWinodw GiftBox()
	{
		// Built inactive so the window's start-up runs only at SetActive(true), once every
		// reference below is set.
		GameObject root = Inactive("GiftWindow");
		GiftWinodw w = root.AddComponent<GiftWinodw>();
		w.draggablePanel = Add<UIPanel>("Scroll", root);
		w.giftTabSprite = Add<UISprite>("GiftTab", root);
		w.giftTabLabel = Add<UILabel>("Label", w.giftTabSprite.gameObject);
		w.recordTabSprite = Add<UISprite>("RecordTab", root);
		w.recordTabLabel = Add<UILabel>("Label", w.recordTabSprite.gameObject);
		w.messageWindow = Window("Dialog", root);
		w.indexOriginal = GiftEntry(w.draggablePanel.gameObject);
		w.newLabel = Add<UISprite>("New", root);
		w.openButton = Make("OpenButton", root);
		Button(w.openButton, root, "ClickOpenButton");
		root.SetActive(true);
		return w;
	}

	/// <summary>
	/// GetComponentsInChildren without its includeInactive flag skips inactive objects, so only
	/// entries that are active are counted.
	/// </summary>
	static GiftIndex[] Shown(GiftWinodw w)
	{
		return w.draggablePanel.GetComponentsInChildren<GiftIndex>().ToArray();
	}

	// The server's presents are listed; claiming one grants it, and it moves to history.
	[Fact]
	public void GiftBoxListsPresentsAndClaimMovesToHistory()
	{
		Boot();
		// A known start of 10 makes the 5-jewel grant visible as 15.
		SaveData.instance.data.diamondPoint = 10;
		GiftWinodw w = GiftBox();
		// Waits for the list reply; the server data holds two presents, one of jewels and one of
		// coins.
		RunUntil(() => Shown(w).Length == 2);
		w.openButton.SendMessage("OnClick");
		Run(0.2f);

		Assert.True(w.messageWindow.openFlag);
		Assert.Equal("プレゼント", w.giftTabLabel.text);
		Assert.True(w.newLabel.gameObject.activeSelf);
		GiftIndex jewels = Shown(w).Single(g => g.textLabel.text == "Welcome gift: 5 jewels");
		Assert.Equal("5", jewels.getCountLabel.text);
		Assert.Equal("diamond", jewels.icon.spriteName);
		Assert.Equal("", jewels.getTimeLabel.text);
		Assert.Equal("受け取る", jewels.getButton.GetComponentInChildren<UILabel>().text);
		Assert.Equal("coin", Shown(w).Single(g => g != jewels).icon.spriteName);

		// The log index before the claim, so Mine ignores everything sent earlier.
		int before = Server.Requests.Count;
		jewels.getButton.SendMessage("OnClick");
		Run(0.1f);
		// 10 + 5 = 15 once the claim reply has been handled.
		RunUntil(() => SaveData.instance.data.diamondPoint == 15);
		Assert.Single(Mine("user/requestPresentItem", before));
		Assert.True(jewels.getFlag);
		// Unity's overloaded == treats a destroyed object as null, so this checks that the button
		// was destroyed after the claim.
		Assert.True(jewels.getButton == null);
		Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 1f), jewels.icon.color);
		// The claim request names the entry through its id, sent as present_id.
		Assert.Equal(jewels.id.ToString(), Mine("user/requestPresentItem", before).Single().Form["present_id"]);

		w.SendMessage("GetHistory");
		// After the claim, only the jewel present is in the history tab.
		RunUntil(() => Shown(w).Length == 1);
		GiftIndex record = Shown(w)[0];
		Assert.Equal("Welcome gift: 5 jewels", record.textLabel.text);
		// History entries show when they were claimed but not when they were added.
		Assert.NotEqual("", record.getTimeLabel.text);
		Assert.Equal("", record.insertTimeLabel.text);
		Assert.True(record.getFlag);
		Assert.Equal(Color.white, w.recordTabSprite.color);
		Assert.Equal(Color.gray, w.giftTabSprite.color);

		w.SendMessage("GetList");
		// Also waits for a different entry object, because rebuilding the list replaces the
		// history entry.
		RunUntil(() => Shown(w).Length == 1 && Shown(w)[0] != record);
		Assert.Equal("Welcome gift: 500 coins", Shown(w)[0].textLabel.text);

		// Replies that come after a tab switch are dropped: only the last tab's list shows.
		JsonOperation[] asked = new JsonOperation[3];
		// Switches tabs three times without running a frame (history, list, history). Each call
		// replaces jsonOperation, so each request is saved as it starts.
		for (int i = 0; i < 3; i++) {
			w.SendMessage(i == 1 ? "GetList" : "GetHistory");
			asked[i] = Get<JsonOperation>(w, "jsonOperation");
		}
		// Spins on real time without frames, so no reply is handled until all three have arrived;
		// the frames after that handle them together.
		Assert.True(SpinWait.SpinUntil(() => asked.All(a => a.www.isDone), 15000));
		Run(0.1f);
		// Only the last request, for history, is shown with its single claimed present; the list
		// reply, which would show the coin, is dropped.
		Assert.Equal("Welcome gift: 5 jewels", Assert.Single(Shown(w)).textLabel.text);
		Assert.Empty(Host.Errors);
	}

	// GiftIndex claim of each present type: what BuyDiamondWindow.GetItem grants for it.
	[Fact]
	public void ClaimGrantsEachPresentType()
	{
		Boot();
		SaveData.Data d = SaveData.instance.data;
		// Known start values, so each grant below reads as a plain sum.
		d.diamondPoint = 1; d.coinNum = 100; d.chancePoint = 2; d.addChance = 0;

		// Type 21 grants jewels: 1 + 5 = 6.
		Claim(21, 0, 5);
		Assert.Equal(6, d.diamondPoint);
		// Type 1 grants coins: 100 + 500 = 600.
		Claim(1, 0, 500);
		Assert.Equal(600, d.coinNum);
		// Type 5 adds chances: 2 + 2 = 4.
		Claim(5, 0, 2);
		Assert.Equal(4, d.chancePoint);
		// Type 13 raises addChance by the volume and also leaves one more chance: 4 + 1 = 5.
		Claim(13, 0, 1);
		Assert.Equal(1, d.addChance);
		Assert.Equal(5, d.chancePoint);

		int loads = Host.LevelLoads.Count;
		d.stageStars.Clear();
		// Type 31 with element 3 and volume 2 is expected to fill two stars of 3 and to load a
		// level exactly once.
		Claim(31, 3, 2);
		Assert.Equal(new List<int> { 3, 3 }, d.stageStars);
		Assert.Equal(loads + 1, Host.LevelLoads.Count);

		// Type 0 changes neither jewels nor coins.
		Claim(0, 0, 1);
		Assert.Equal(6, d.diamondPoint);
		Assert.Equal(600, d.coinNum);

		// A claim the server never gets grants nothing; the present stays listed to claim again.
		string server = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
		// Swapped inside try/finally so the later steps and tests get the real server URL back
		// even if the claim throws.
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:1");
		try {
			Claim(21, 0, 5);
		} finally {
			Environment.SetEnvironmentVariable("GAME_SERVER_URL", server);
		}
		// Still 6: the claim that failed granted nothing.
		Assert.Equal(6, d.diamondPoint);
		Assert.Empty(Host.Errors);
	}

	/// <summary>
	/// Claims a single present outside any gift window: builds the entry, taps Get, and waits until
	/// the request has finished and its reply has been handled.
	/// </summary>
	void Claim(int type, int element, int volume)
	{
		// Inactive until the present fields are set, so start-up sees them.
		GameObject holder = Inactive("Holder");
		GiftIndex g = GiftEntry(holder);
		g.presentType = type;
		g.elementId = element;
		g.elementVolume = volume;
		holder.SetActive(true);
		// Lets the entry's start-up run before the tap.
		Run(0.1f);
		g.getButton.SendMessage("OnClick");
		// getFlag is set at the tap itself, before any reply.
		Assert.True(g.getFlag);
		// Read from the private field; waiting on its www covers a reply and a failure alike.
		JsonOperation claim = Get<JsonOperation>(g, "jsonOperation");
		RunUntil(() => claim.www.isDone);
		// Extra frames so the handler of the finished request runs.
		Run(0.1f);
	}

	// The NEW badge goes once all are claimed; a repeated tab tap does not refetch; seen presents set the icon pref.
	[Fact]
	public void NewBadgeFollowsUnclaimedGifts()
	{
		Boot();
		GiftWinodw w = GiftBox();
		RunUntil(() => Shown(w).Length == 2);
		// Seeing unclaimed presents stores 1 under this pref key.
		Assert.Equal(1, PlayerPrefs.GetInt("plesentIconActive"));
		Assert.Equal(Color.white, w.giftTabSprite.color);

		int before = Server.Requests.Count;
		w.SendMessage("GetList");
		Run(0.3f);
		// Tapping the tab that is already shown sends no new list request and keeps both entries.
		Assert.Empty(Mine("user/requestPresentList", before));
		Assert.Equal(2, Shown(w).Length);

		// One present stays unclaimed after this, so the badge stays.
		Shown(w)[0].getButton.SendMessage("OnClick");
		Run(0.2f);
		Assert.True(w.newLabel.gameObject.activeSelf);
		Shown(w).Single(g => !g.getFlag).getButton.SendMessage("OnClick");
		Run(0.2f);
		// The second claim leaves nothing unclaimed, so the badge hides.
		Assert.False(w.newLabel.gameObject.activeSelf);
		// Both claims still reach the server.
		RunUntil(() => Mine("user/requestPresentItem", before).Length == 2);
	}

	// The score counts up, the result window opens with it, and the earned stars appear, new ones marked.
	[Fact]
	public void ResultScreenShowsScoreAndStars()
	{
		GameObject screen = Inactive("Result");
		Score score = Add<Score>("Score", screen);
		score.numberLabel = Add<UILabel>("Number", score.gameObject);
		GameObject resultRoot = Make("ResultWindow", screen);
		ResultWindow result = resultRoot.AddComponent<ResultWindow>();
		result.score = score;
		result.scoreLabel = Add<UILabel>("ScoreLabel", resultRoot);
		result.resultLogo = Add<UISprite>("Logo", resultRoot);
		result.window = Add<Window>("Window", resultRoot);
		result.Filter = Make("Filter", screen);

		Receiver receiver = Add<Receiver>("Receiver", screen);
		StarManager stars = Add<StarManager>("Stars", resultRoot);
		stars.starBase = Star("StarBase", stars.gameObject, receiver.gameObject);
		stars.newStarBase = Star("NewStarBase", stars.gameObject, receiver.gameObject);
		stars.newStarBase.gameObject.SetActive(false);
		stars.starFrame = Make("StarFrame", stars.gameObject);
		stars.starFrameBase = Add<UISprite>("FrameBase", stars.gameObject);
		screen.SetActive(true);
		// Until Open, the result window's start-up keeps its own root and the filter hidden.
		Assert.False(resultRoot.activeSelf);
		Assert.False(result.Filter.activeSelf);

		score.currentValue = 100;
		Host.Frame(1f / 30f);
		// After one frame the shown score is halfway from 0 to 100; it reaches 100 within a
		// second.
		Assert.Equal("50", score.numberLabel.text);
		Run(1f);
		Assert.Equal("100", score.numberLabel.text);

		// Set to 0 first, to show that Open puts it back to 1.
		Time.timeScale = 0;
		result.Open();
		Assert.Equal(1f, Time.timeScale);
		Assert.True(resultRoot.activeSelf && result.Filter.activeSelf);
		// Two stars earned, one before: the second is the new one.
		stars.InitStar(2, 1);
		Run(0.5f);
		// The window and the score label appear between 0.5 s and 1.1 s after the stars start.
		Assert.False(result.window.gameObject.activeSelf);
		Assert.Equal("", result.scoreLabel.text);
		Run(0.6f);
		Assert.True(result.window.gameObject.activeSelf);
		Assert.Equal("100", result.scoreLabel.text);

		// Stars show one at a time: the first is visible now, and the second only after 3.5 s
		// more.
		Assert.True(Find(stars, "Star_1").activeSelf);
		Assert.False(Find(stars, "Star_2").activeSelf);
		Assert.True(stars.starFrame.activeSelf);
		Run(3.5f);
		Assert.True(Find(stars, "Star_2").activeSelf);
		Assert.False(Find(stars, "Star_3").activeSelf);
		// Exactly one FinishStar reaches the receiver, though two stars appeared.
		Assert.Equal(new[] { "FinishStar" }, receiver.got);

		Assert.True(stars.newStarFlag);
		// Shows only the new star, the second one, in cyan.
		stars.StartNewStarTween();
		Assert.False(Find(stars, "NewStar_1").activeSelf);
		Assert.True(Find(stars, "NewStar_2").activeSelf);
		Assert.Equal(Color.cyan, Find(stars, "NewStar_2").GetComponent<StarBase>().star.color);
		Assert.Empty(Host.Errors);
	}

	static StarBase Star(string name, GameObject parent, GameObject target)
	{
		StarBase s = Add<StarBase>(name, parent);
		s.transform.localPosition = new Vector3(-100f, 20f, 0f);
		s.star = Add<UISprite>("Star", s.gameObject);
		s.scaleObject = s.star.gameObject;
		s.rotateObject = s.star.gameObject;
		s.starManager = parent.GetComponent<StarManager>();
		s.onCompleteTarget = target;
		s.onComplete = "FinishStar";
		return s;
	}

	static GameObject Find(StarManager stars, string name)
	{
		return stars.transform.Find(name).gameObject;
	}

	// The earned stars are the first starTotal; new ones are those past prevStarTotal.
	[Theory]
	[InlineData(3, 1, "011")]
	[InlineData(3, 3, "000")]
	[InlineData(1, 0, "100")]
	public void NewStarsAreThoseEarnedPastThePrevious(int total, int prev, string marked)
	{
		// Example: total 3 and prev 1 earn stars 1 to 3 and mark 2 and 3 as new, giving "011";
		// when prev equals total, none are new.
		GameObject screen = Inactive("Result");
		StarManager stars = Add<StarManager>("Stars", screen);
		stars.starBase = Star("StarBase", screen, null);
		stars.newStarBase = Star("NewStarBase", screen, null);
		stars.starFrame = Make("StarFrame", screen);
		stars.starFrameBase = Add<UISprite>("FrameBase", screen);
		screen.SetActive(true);
		stars.InitStar(total, prev);
		// Four seconds is long enough for every star to appear.
		Run(4f);
		string shown = "", isNew = "";
		for (int i = 1; i <= 3; i++) {
			shown += screen.transform.Find("Star_" + i).gameObject.activeSelf ? "1" : "0";
			isNew += screen.transform.Find("NewStar_" + i).GetComponent<StarBase>().newStar ? "1" : "0";
		}
		// The first total stars are shown and the rest hidden: total 1 gives "100".
		Assert.Equal(new string('1', total) + new string('0', 3 - total), shown);
		Assert.Equal(marked, isNew);
		Assert.Equal(marked.Contains('1'), stars.newStarFlag);
	}

	// CountDown: a step a second, listeners told once at zero; a shown front object holds it, CountDownStop freezes it.
	[Fact]
	public void CountDownStepsAndNotifiesAtZero()
	{
		GameObject go = Inactive("CountDown");
		CountDown c = go.AddComponent<CountDown>();
		c.backSprite = Add<UISprite>("Back", go);
		c.numberSprite = Add<UISprite>("Number", go);
		c.numberStart = 3;
		Receiver receiver = Add<Receiver>("Receiver", go);
		c.sendObjects = new List<CountDown.SendObject> { new CountDown.SendObject { sendObject = receiver.gameObject, methodName = "CountEnd" } };
		// An active front object holds the count at 3 for as long as it stays shown.
		c.frontObject = Make("Front", null);
		c.backSprite.fillAmount = 1f;
		go.SetActive(true);
		// The first number shows as soon as the object starts.
		Assert.Equal("num_3", c.numberSprite.spriteName);

		Run(2f);
		Assert.Equal("num_3", c.numberSprite.spriteName);
		// Hiding the front lets the count run at a step a second: 3 to 2 after 1.1 s, then 0 after
		// two more.
		c.frontObject.SetActive(false);
		Run(1.1f);
		Assert.Equal("num_2", c.numberSprite.spriteName);
		Run(2f);
		Assert.Equal("num_0", c.numberSprite.spriteName);
		// The listener gets CountEnd once, on reaching zero.
		Assert.Equal(new[] { "CountEnd" }, receiver.got);
		Run(1f);
		// The count goes on below zero to -1, but no second message is sent.
		Assert.Equal("num_-1", c.numberSprite.spriteName);
		Assert.Single(receiver.got);

		go.SetActive(false);
		go.SetActive(true);
		// Re-enabling starts again from numberStart.
		Assert.Equal("num_3", c.numberSprite.spriteName);
		go.SendMessage("CountDownStop");
		Run(2f);
		// After CountDownStop, two seconds pass without a step.
		Assert.Equal("num_3", c.numberSprite.spriteName);
	}

	// Effect: the combo's tier picks the sprite; below the first nothing shows; the colour tween follows the pop-in.
	[Theory]
	[InlineData(2, "")]
	[InlineData(3, "combo_3")]
	[InlineData(5, "combo_5")]
	[InlineData(10, "combo_5")]
	public void ComboEffectPicksTierSprite(int combo, string sprite)
	{
		GameObject go = Inactive("Effect");
		Effect e = go.AddComponent<Effect>();
		e.sprite = Add<UISprite>("Sprite", go);
		// Starts with no sprite name, so a combo below the first tier (2 here) leaves it
		// unchanged.
		e.sprite.spriteName = "";
		e.color = go.AddComponent<TweenColor>();
		e.color.enabled = false;
		// With tiers at 3, 5 and 10, the cases expect 3 to give combo_3 and both 5 and 10 to give
		// combo_5.
		e.effectLevel = new List<Effect.EffectLevel> {
			new Effect.EffectLevel { combo = 3, spriteName = "combo_3" },
			new Effect.EffectLevel { combo = 5, spriteName = "combo_5" },
			new Effect.EffectLevel { combo = 10, spriteName = "combo_10" },
		};
		go.SetActive(true);

		e.TweenEffect(combo);
		Assert.Equal(sprite, e.sprite.spriteName);
		if (sprite == "") return;
		// The pop-in starts from almost zero scale and reaches 1 within 0.5 s; only then is the
		// colour tween enabled.
		Assert.True(go.transform.localScale.x < 0.01f);
		Assert.False(e.color.enabled);
		Run(0.5f);
		Assert.Equal(Vector3.one, go.transform.localScale);
		Assert.True(e.color.enabled);
	}
}
