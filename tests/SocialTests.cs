/*
 * Checks tweeting and LINE sharing through their buttons, FB login with score posting, the friend
 * icon and invite selection, and the life and jewel rewards that sharing and inviting earn.
 * Installed apps and share targets are read and set through the Device.Apps statics. Server calls
 * are read back from the recorded requests, so a test counts requests from a start index taken
 * before it acts. Dispose puts back the statics the tests alter, so the next test begins from the
 * same state.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class SocialTests : GameTest
{
	/// <summary>
	/// Returns ResultSocialLineFlag and TwitterInstalled to the values other tests expect and calls
	/// FB.Logout before the shared cleanup runs.
	/// </summary>
	public override void Dispose()
	{
		FB.Logout();
		DiamondShop.ResultSocialLineFlag = false;
		Device.Apps.TwitterInstalled = true;
		base.Dispose();
	}

	/// <summary>
	/// Builds a tweet button inactive and sets its private limit, type and text through Set before
	/// activation, so its Unity start-up code already sees them. In these tests limit is the number
	/// of rewarded tweets, and type is stored as the enum's int.
	/// </summary>
	TweetButtonCustom TweetButton(int limit, Global.TweetType type, string text)
	{
		GameObject go = Inactive("TweetButton");
		TweetButtonCustom b = go.AddComponent<TweetButtonCustom>();
		b.buttonLabel = new GameObject("Label").AddComponent<UILabel>();
		b.errorWindow = Window("Error");
		b.errorLabel = b.errorWindow.label;
		Set(b, "limit", limit);
		Set(b, "type", (int)type);
		Set(b, "text", text);
		go.SetActive(true);
		return b;
	}

	/// <summary>
	/// Builds the invite controller with its login button object; the friend-selector maximum is a
	/// string, and the empty value led to three invitations in the login test.
	/// </summary>
	FacebookEventController Invites(string max)
	{
		GameObject go = Inactive("Facebook");
		FacebookEventController fb = go.AddComponent<FacebookEventController>();
		fb.FBButtonObj = new GameObject("FacebookButton");
		fb.FriendSelectorMax = max;
		go.SetActive(true);
		return fb;
	}

	// A tweet is shared, counted by the server and rewarded with a life; a LINE share tells its target.
	[Fact]
	public void TweetAndLineShare()
	{
		Boot();
		Device.Apps.Shared.Clear();
		TweetButtonCustom tweet = TweetButton(1, Global.TweetType.HOME, "I bowled!");
		int lives = SaveData.instance.data.chancePoint;
		// Reading from this index skips the requests made during Boot.
		int start = Server.Requests.Count;

		// One tap shares the text and earns the single life that limit 1 allows. It also restores
		// the label and sends one tweet record whose type is HOME's number.
		tweet.gameObject.SendMessage("OnClick");
		RunUntil(() => SaveData.instance.data.chancePoint == lives + 1);
		Assert.Equal("つぶやく", tweet.buttonLabel.text);
		Assert.Contains("Twitter: I bowled!", Device.Apps.Shared);
		Assert.Equal(((int)Global.TweetType.HOME).ToString(), Mine("history/insertUserTweet", start).Single().Form["type"]);

		// ResultSocialLineFlag is set before the LINE button is built; its target and methodName
		// make the share call Open on the thanks window.
		DiamondShop.ResultSocialLineFlag = true;
		MessageWindow thanks = Window("Thanks");
		thanks.gameObject.SetActive(true);
		GameObject go = Inactive("LineButton");
		NormalTweetButton line = go.AddComponent<NormalTweetButton>();
		line.textLabel = new GameObject("Text").AddComponent<UILabel>();
		line.input = new GameObject("Input").AddComponent<UIInput>();
		line.input.label = line.textLabel;
		line.text = "Play with me";
		line.target = thanks.gameObject;
		line.methodName = "Open";
		go.SetActive(true);
		Run(0.1f);
		// On start the input is filled from the button's text, and the input's value at click time
		// is what gets shared, so the edited text is what reaches LINE.
		Assert.Equal("Play with me", line.input.value);

		line.input.value = "Play with me now";
		go.SendMessage("OnClick");
		Assert.Equal("LINE: Play with me now", Device.Apps.Shared.Last());
		Assert.True(thanks.openFlag);
		Assert.Empty(Host.Errors);
	}

	// Login hides the button and posts the score; a friend's icon loads and ticks; inviting rewards a jewel per friend, 3 at most.
	[Fact]
	public void FacebookLoginIconsInvitesAndScore()
	{
		FB.Logout();
		Boot();
		// Three entries are appended to the star list; the expected score line uses the list's
		// length, so the posted score is the number of stage entries, not their star total.
		SaveData.instance.data.stageStars.AddRange(new[] { 3, 3, 1 });
		string score = "FB.API POST /me/scores?score=" + SaveData.instance.data.stageStars.Count;
		FacebookEventController fb = Invites("");

		// The score post shows only as a console line, so output is captured around the login and
		// put back in finally even if the login throws; exactly one matching line is expected.
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try {
			fb.doLogin();
			Run(0.2f);
		}
		finally {
			Console.SetOut(console);
		}
		Assert.True(FB.IsLoggedIn);
		Assert.False(fb.FBButtonObj.activeSelf);
		Assert.Equal(1, log.ToString().Split('\n').Count(l => l.Trim() == score));

		FacebookInviteManager manager = new GameObject("InviteWindow").AddComponent<FacebookInviteManager>();
		// selectMax 1 lets only one friend be ticked at a time.
		manager.selectMax = 1;
		FacebookInviteButton[] friends = new FacebookInviteButton[2];
		for (int i = 0; i < 2; i++) {
			GameObject go = new GameObject("Friend" + i);
			go.SetActive(false);
			FacebookInviteButton f = friends[i] = go.AddComponent<FacebookInviteButton>();
			f.facebookInviteManager = manager;
			// The ids end in 11 and 12, two of the three ids the invite request later sends.
			f.userId = "10000000000001" + (i + 1);
			f.friendIcon = new GameObject("Icon").AddComponent<MeshRenderer>();
			f.friendIcon.gameObject.SetActive(false);
			f.dummySprite = new GameObject("Dummy").AddComponent<UISprite>();
			f.checkSprite = new GameObject("Check").AddComponent<UISprite>();
			go.SetActive(true);
		}
		Run(0.1f);
		// Loading the icon shows it, gives it a texture and sizes it: scale 99.99 on x and y, and
		// the placeholder width 99.
		friends[0].InitFriendIcon();
		Assert.True(friends[0].friendIcon.gameObject.activeSelf);
		Assert.NotNull(friends[0].friendIcon.material.mainTexture);
		Assert.Equal(new Vector3(99.99f, 99.99f, 1f), friends[0].friendIcon.transform.localScale);
		Assert.Equal(99, friends[0].dummySprite.width);

		// Friend 0 is ticked, and friend 1 is refused because one tick is already taken; clicking
		// friend 0 again unticks it.
		friends[0].gameObject.SendMessage("OnClick");
		friends[1].gameObject.SendMessage("OnClick");
		Assert.True(friends[0].checkSprite.gameObject.activeSelf);
		Assert.False(friends[1].checkSprite.gameObject.activeSelf);
		friends[0].gameObject.SendMessage("OnClick");
		Assert.False(friends[0].checkSprite.gameObject.activeSelf);

		int jewels = SaveData.instance.data.diamondPoint;
		int start = Server.Requests.Count;
		// Opening the selector invites three friends, one jewel each (+3), and sends one
		// invitation record per friend id.
		fb.openFriendSelectWindow();
		RunUntil(() => SaveData.instance.data.diamondPoint == jewels + 3);
		Assert.Equal(new[] { "100000000000011", "100000000000012", "100000000000013" },
			Mine("user/insertUserFBInvitation", start).Select(r => r.Form["friend_identity"]).OrderBy(s => s));
		Assert.Empty(Host.Errors);
	}

	// Rule: the tweet reward needs the OK result, a HOME button, and a count within the limit; no app shows an error.
	[Fact]
	public void TweetRewardRules()
	{
		Boot();
		TweetButtonCustom tweet = TweetButton(2, Global.TweetType.HOME, "hi");
		TweetButtonCustom other = TweetButton(5, Global.TweetType.NONE, "hi");
		int lives = SaveData.instance.data.chancePoint;
		int start = Server.Requests.Count;

		// Result "0" is not the OK answer, so no tweet record is sent at all.
		tweet.gameObject.SendMessage("TweetResult", "0");
		Settle();
		Assert.Empty(Mine("history/insertUserTweet", start));

		// "-1" is the OK answer: the NONE-type button's tweet is recorded but earns no life.
		other.gameObject.SendMessage("TweetResult", "-1");
		RunUntil(() => Mine("history/insertUserTweet", start).Length == 1);
		Settle();
		Assert.Equal(lives, SaveData.instance.data.chancePoint);

		// The HOME button with limit 2 earns a life on each of its first two OK results.
		for (int i = 1; i <= 2; i++) {
			tweet.gameObject.SendMessage("TweetResult", "-1");
			RunUntil(() => SaveData.instance.data.chancePoint == lives + i);
		}
		// The third OK result is still recorded, making four records, but lives stay at +2.
		tweet.gameObject.SendMessage("TweetResult", "-1");
		RunUntil(() => Mine("history/insertUserTweet", start).Length == 4);
		Settle();
		Assert.Equal(lives + 2, SaveData.instance.data.chancePoint);

		// With Twitter reported as not installed, a tap opens the error window with its message
		// and shares nothing.
		Device.Apps.TwitterInstalled = false;
		int shared = Device.Apps.Shared.Count;
		tweet.gameObject.SendMessage("OnClick");
		Assert.True(tweet.errorWindow.openFlag);
		Assert.Equal("インストールしてないよ！", tweet.errorLabel.text);
		Assert.Equal(shared, Device.Apps.Shared.Count);
	}

	// Rule: a jewel only for a friend not yet invited, and none at all once 3 friends are invited.
	[Fact]
	public void InviteRewardRules()
	{
		FB.Logout();
		Boot();
		// The login happens before the controller is built, whereas the other test logs in through
		// doLogin.
		FB.Login();
		int jewels = SaveData.instance.data.diamondPoint;
		int start = Server.Requests.Count;
		FacebookEventController fb = Invites("2");
		// A cancelled dialog answers without recipients: nothing is asked or given.
		fb.gameObject.SendMessage("Callback", new FBResult("{\"cancelled\":true}"));
		// With maximum 2, the first two friends are invited for 2 jewels after one fetch of the
		// already-invited list.
		fb.openFriendSelectWindow();
		RunUntil(() => SaveData.instance.data.diamondPoint == jewels + 2);
		Assert.Equal(2, Mine("user/insertUserFBInvitation", start).Length);
		Assert.Single(Mine("user/getFBInvitedFriendIdList", start));

		// Raising the maximum to 3 adds only the one friend not yet invited, ending in 13, for one
		// more jewel.
		fb.FriendSelectorMax = "3";
		fb.openFriendSelectWindow();
		RunUntil(() => SaveData.instance.data.diamondPoint == jewels + 3);
		Assert.Equal(3, Mine("user/insertUserFBInvitation", start).Length);
		Assert.Equal("100000000000013", Mine("user/insertUserFBInvitation", start).Last().Form["friend_identity"]);

		// With three already invited, a further open fetches the list again but inserts nothing
		// and gives no jewel.
		fb.FriendSelectorMax = "";
		fb.openFriendSelectWindow();
		RunUntil(() => Mine("user/getFBInvitedFriendIdList", start).Length == 3);
		Settle();
		Assert.Equal(3, Mine("user/insertUserFBInvitation", start).Length);
		Assert.Equal(jewels + 3, SaveData.instance.data.diamondPoint);
		Assert.Empty(Host.Errors);
	}
}
