/*
 * Drives the information and incentive dialog, the settings screen, the sprite language switch and
 * name entry on a booted game with a scripted server and host. The dialog helper takes the server
 * request count before it asks, so its later lookup covers only the requests made from that point.
 * The settings and name windows are built under inactive roots, wired field by field, then
 * activated and given a short run. Results are read from SaveData, PlayerPrefs, the server's
 * request forms, the host's opened pages and the device's scheduled notifications.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class DialogAndSettingsTests : GameTest
{
	// Asks for the dialog of a display type; when none should show, waits for the request and its reply.
	void OpenDialog(int dispType, bool shows)
	{
		// The count is taken before the call, so the request awaited is this one and not the
		// request sent at start.
		int from = Server.Requests.Count;
		boot.mainManager.OpenInformationDialog(dispType);
		if (shows) {
			RunUntil(() => boot.informationDialog.openFlag);
			return;
		}
		// When nothing should show, the helper waits for the request itself and then settles, so a
		// late reply cannot open the dialog after the check.
		RunUntil(() => Mine("user/loadIncentiveFlgResource", from).Any());
		Settle();
		Assert.False(boot.informationDialog.openFlag);
	}

	// At start the server's information dialog shows its texts; its positive button pays the reward.
	[Fact]
	public void InformationDialogShowsServerMessageAndPositiveButtonPaysReward()
	{
		Boot();
		RunUntil(() => boot.informationDialog.openFlag);

		// Start sends two requests, disp_type 3 and then 0, and the second carries the country
		// code.
		ServerRequest[] asked = Mine("user/loadIncentiveFlgResource");
		Assert.Equal(new[] { "3", "0" }, asked.Select(r => r.Form["disp_type"]));
		Assert.Equal("jp", asked[1].Form["country_code"]);
		Assert.Equal("Information", boot.mainManager.informationDialogTitle.text);
		Assert.Equal("Visit our page and get 5 jewels!", boot.informationDialog.text);
		Assert.Equal("Get", boot.mainManager.informationDialogPositiveLabel.text);
		Assert.Equal("Later", boot.mainManager.informationDialogNegativeLabel.text);
		Assert.True(boot.mainManager.informationDialogNegativeObject.activeSelf);

		// Accepting closes the dialog, pays 5 diamonds, sets incentiveParam to 1, opens the page
		// and records id 1 as accepted.
		boot.positiveButton.SendMessage("OnClick");
		Assert.False(boot.informationDialog.openFlag);
		Assert.Equal(5, SaveData.instance.data.diamondPoint);
		Assert.Equal(1, SaveData.instance.data.incentiveParam);
		Assert.Contains("https://www.example/", Host.OpenedUrls);
		Assert.True(SaveData.instance.GetDialogOkIdList(1));
		Assert.Empty(Host.Errors);
	}

	// Incentive rules: every n-th login only; a one-time dialog goes once accepted; a set digit is not offered again.
	[Fact]
	public void IncentiveDialogFollowsIntervalOneTimeAndDigitRules()
	{
		// The placeholders are {0} id, {1} dispType, {2} intervalVolume, {3} isOneTimeOnly, {4}
		// diamonds paid and {5} textCode; doubled braces are literal JSON braces.
		const string item = "{{ \"id\": {0}, \"activeFlg\": 1, \"dispType\": {1}, \"intervalType\": -1, \"intervalVolume\": {2}, " +
			"\"textCode\": {5}, \"isOneTimeOnly\": {3}, \"incentiveType\": 21, \"incentiveVolume\": {4}, \"title\": \"T{0}\", " +
			"\"message\": \"M{0}\", \"textOk\": \"Ok\", \"textNg\": \"No\", \"url\": \"https://www.example/{0}\" }}";
		// The script is: id 4 on type 0 every second login, one-time, paying 1; id 2 on type 1,
		// paying 5; id 3 on type 2, paying 7.
		Serve("incentive_list", "[" + string.Format(item, 4, 0, 2, 0, 1, 1) + "," + string.Format(item, 2, 1, 0, -1, 5, 0) + "," +
			string.Format(item, 3, 2, 0, -1, 7, 0) + "]");

		Boot();
		Assert.Equal(1, SaveData.instance.data.loginTotal);
		// On login 1 the every-second-login item is not shown. Id 2 is declined and pays nothing.
		// Id 3 is accepted, paying 7 and setting incentiveParam to 100, its hundreds digit.
		OpenDialog(0, false);
		OpenDialog(1, true);
		Assert.Equal("T2", boot.mainManager.informationDialogTitle.text);
		boot.negativeButton.SendMessage("OnClick");
		OpenDialog(2, true);
		boot.positiveButton.SendMessage("OnClick");
		Assert.Equal(100, SaveData.instance.data.incentiveParam);
		Assert.Equal(7, SaveData.instance.data.diamondPoint);
		Host.Pause(true);

		// A second run in which the accepted mark of id 3 is gone but its digit is still set.
		Restart();
		// Only id 3's accepted mark is removed; its hundreds digit in incentiveParam is kept.
		PlayerPrefs.DeleteKey(SaveData.dialogOkIdListKey + 3);
		Boot();
		Assert.Equal(2, SaveData.instance.data.loginTotal);
		// Login 2 is a multiple of 2, so id 4 now shows, and it shows with no negative button.
		OpenDialog(0, true);
		Assert.Equal("T4", boot.mainManager.informationDialogTitle.text);
		Assert.False(boot.mainManager.informationDialogNegativeObject.activeSelf);
		boot.positiveButton.SendMessage("OnClick");
		// A later dialog with both texts has both buttons again.
		OpenDialog(1, true);
		Assert.Equal("T2", boot.mainManager.informationDialogTitle.text);
		Assert.True(boot.mainManager.informationDialogNegativeObject.activeSelf);
		boot.positiveButton.SendMessage("OnClick");
		// Type 2 stays closed because id 3's digit is already set.
		OpenDialog(2, false);
		// The digits add as 100 + 1000 + 10 = 1110 for ids 3, 4 and 2, and the diamonds as 7 + 1 +
		// 5 = 13.
		Assert.Equal(1110, SaveData.instance.data.incentiveParam);
		Assert.Equal(13, SaveData.instance.data.diamondPoint);
		Assert.Empty(Host.Errors);
	}

	// The settings screen switches sound, effects, notifications and language.
	[Fact]
	public void SettingsScreenSwitchesSoundNotificationsAndLanguage()
	{
		Boot();
		GameObject root = Inactive("Setting");
		Setting setting = root.AddComponent<Setting>();
		// The sprite names start empty, so every name asserted below was set by the screen's start
		// code.
		setting.SoundCheckSprite = Sprite("SoundOn", root, "");
		setting.SoundOffCheckSprite = Sprite("SoundOff", root, "");
		setting.SECheckSprite = Sprite("SeOn", root, "");
		setting.SEOffCheckSprite = Sprite("SeOff", root, "");
		setting.lifeNotificationCheckSprite = Sprite("NoticeOn", root, "");
		setting.lifeNotificationOffCheckSprite = Sprite("NoticeOff", root, "");
		setting.LanguageJpCheckSprite = Sprite("LangJp", root, "");
		setting.LanguageEnCheckSprite = Sprite("LangEn", root, "");
		setting.ButtonLanguageJpCheckSprite = Sprite("ButtonJp", root, "");
		setting.ButtonLanguageEnCheckSprite = Sprite("ButtonEn", root, "");
		setting.nameInputButtonLabel = Add<UILabel>("NameButton", root);
		UILabel des = Add<UILabel>("Des", root), contactId = Add<UILabel>("ContactId", root);
		Set(setting, "desLabel", des);
		Set(setting, "contactIDLabel", contactId);
		UISprite logo = Sprite("Logo", root, "logo_30_jp");
		UISprite pass = Sprite("Pass", root, "bt_pass_jp");
		root.SetActive(true);
		Run(0.1f);

		// At start sound is on, Japanese is checked and the contact label shows the registered id.
		Assert.Equal("bt_on_1", setting.SoundCheckSprite.spriteName);
		Assert.True(setting.LanguageJpCheckSprite.gameObject.activeSelf);
		Assert.Equal("確認・変更", setting.nameInputButtonLabel.text);
		Assert.False(string.IsNullOrEmpty(SaveData.instance.data.resisteredId));
		Assert.Equal(SaveData.instance.data.resisteredId, contactId.text);
		Assert.True(boot.mainManager.bgm.isPlaying);

		// With both mutes on, the music stops and a touch effect does not play.
		root.SendMessage("ToggleMute", "true");
		root.SendMessage("ToggleMuteSE", "true");
		Assert.True(SaveData.instance.data.muteFlag);
		Assert.False(boot.mainManager.bgm.isPlaying);
		Assert.Equal("bt_on_2", setting.SoundCheckSprite.spriteName);
		Assert.Equal("bt_off_1", setting.SEOffCheckSprite.spriteName);
		boot.mainManager.PlaySound(MainManager.SoundType.TouchSound);
		Assert.False(boot.mainManager.soundList[(int)MainManager.SoundType.TouchSound].isPlaying);

		// After the notification toggle, pausing with two lives schedules nothing. The lives test
		// shows the same pause scheduling the full notice when this toggle has not been used.
		SaveData.instance.data.chancePoint = 2;
		root.SendMessage("ToggleNotification", "true");
		Assert.Equal("bt_on_2", setting.lifeNotificationCheckSprite.spriteName);
		Device.Notifications.Scheduled.Clear();
		Host.Pause(true);
		Assert.Empty(Device.Notifications.Scheduled);
		Host.Pause(false);

		// Text language and button language are switched by separate handlers. Both are needed
		// here because the logo follows the text switch and the pass button follows the button
		// switch.
		root.SendMessage("SetEnLanguage");
		root.SendMessage("SetEnButtonLanguage");
		Run(0.1f);
		Assert.Equal(MainManager.languageEnglish, PlayerPrefs.GetInt(MainManager.settingLanguageKey));
		Assert.Equal("logo_30", logo.spriteName);
		Assert.Equal("bt_pass_en", pass.spriteName);
		Assert.True(setting.LanguageEnCheckSprite.gameObject.activeSelf);
		Assert.False(setting.LanguageJpCheckSprite.gameObject.activeSelf);
		Assert.True(setting.ButtonLanguageEnCheckSprite.gameObject.activeSelf);
		Assert.Equal("Change", setting.nameInputButtonLabel.text);
		Assert.Equal("・ Contact ID", des.text);
		Assert.Empty(Host.Errors);
	}

	// Language rule: default by country unless stored; text and button sprites switch separately, others stay.
	[Fact]
	public void LanguageSwitchFollowsCountryStoredChoiceAndSpriteTables()
	{
		// With the country set to US and no stored language, the init stores English.
		System.Environment.SetEnvironmentVariable("GAME_COUNTRY", "US");
		Boot();
		GameObject ui = new GameObject("Ui");
		UISprite logo = Sprite("Logo", ui, "logo_30_jp");
		logo.gameObject.SetActive(false);
		UISprite pass = Sprite("Pass", ui, "bt_pass_jp");
		UISprite bonus = Sprite("Bonus", ui, "login_bonus_tx_jp");
		UISprite other = Sprite("Other", ui, "bt_on_1");

		// The hidden logo is renamed too, while a sprite whose name is not in the tables is left
		// as it is.
		boot.mainManager.AllSpriteTranslationInit();
		Assert.Equal(MainManager.languageEnglish, PlayerPrefs.GetInt(MainManager.settingLanguageKey));
		Assert.False(boot.mainManager.GetLanguageIsJapanese(true));
		Assert.Equal("logo_30", logo.spriteName);
		Assert.Equal("bt_pass_en", pass.spriteName);
		Assert.Equal("login_bonus_tx", bonus.spriteName);
		Assert.Equal("bt_on_1", other.spriteName);

		// Passing false switches only text sprites back to Japanese, and passing true switches the
		// button sprites.
		boot.mainManager.AllSpriteTranslationJapanese(false);
		Assert.Equal("logo_30_jp", logo.spriteName);
		Assert.Equal("bt_pass_en", pass.spriteName);
		boot.mainManager.AllSpriteTranslationJapanese(true);
		Assert.Equal("bt_pass_jp", pass.spriteName);
		Assert.Equal("login_bonus_tx_jp", bonus.spriteName);

		// With Japanese stored, the init restores the text sprites but leaves the button sprite in
		// English.
		PlayerPrefs.SetInt(MainManager.settingLanguageKey, MainManager.languageJapanese);
		boot.mainManager.AllSpriteTranslationInit();
		Assert.True(boot.mainManager.GetLanguageIsJapanese());
		Assert.Equal("logo_30_jp", logo.spriteName);
		Assert.Equal("bt_pass_en", pass.spriteName);
	}

	// Name entry drops the illegal characters as typed, shows the name, saves it and sends it.
	[Fact]
	public void NameEntryFiltersIllegalCharactersAndSavesName()
	{
		Boot();
		GameObject root = Inactive("NameInputWindow");
		NameInputWindow nameWindow = root.AddComponent<NameInputWindow>();
		nameWindow.window = Window("Dialog", root);
		nameWindow.titleText = Add<UILabel>("Title", nameWindow.window.window);
		UIInput input = Add<UIInput>("Input", nameWindow.window.window);
		input.label = Add<UILabel>("InputLabel", input.gameObject);
		InputName shown = Add<InputName>("Name", root);
		shown.uiLabel = input.label;
		shown.textMesh = Add<UILabel>("TextMesh", root);
		// The filter runs on every change of the input, so assigning a value is enough to filter
		// it.
		UIInputCheckIllegal check = input.gameObject.AddComponent<UIInputCheckIllegal>();
		input.onChange.Add(new EventDelegate(check, "CheckIllegal"));
		nameWindow.inputName = input;
		root.SetActive(true);
		Run(0.1f);
		Assert.False(nameWindow.window.openFlag);

		nameWindow.Open();
		Assert.True(nameWindow.window.openFlag);
		Assert.Equal("お家の名前を決めましょう！", nameWindow.titleText.text);
		Assert.Equal("10文字以内で入力してください", input.defaultText);
		// A run lets the mirror label copy the empty input's hint text.
		Run(0.1f);
		Assert.Equal("10文字以内で入力してください", shown.textMesh.text);

		// The ampersand and the underscore are dropped as soon as the value is assigned, which
		// leaves five letters.
		input.value = "Ken&_ji";
		Assert.Equal("Kenji", input.value);
		Run(0.1f);
		Assert.Equal("Kenji", shown.textMesh.text);
		int from = Server.Requests.Count;
		// Saving closes the window, stores the name, sets the static flag and sends the name as
		// user_name.
		root.SendMessage("SaveUserName");
		Assert.False(nameWindow.window.openFlag);
		Assert.Equal("Kenji", SaveData.instance.data.userName);
		Assert.True(NameInputWindow.AlreadyNameInputFlag);
		RunUntil(() => Mine("user/updateUserStatus", from).Any());
		Assert.Equal("Kenji", Mine("user/updateUserStatus", from).First().Form["user_name"]);
		Assert.Empty(Host.Errors);
	}

	// The illegal-character filter gives an empty text for none and leaves the reference as it was.
	[Fact]
	public void IllegalCharacterFilterLeavesNullAsItWas()
	{
		// For null input the filter returns an empty text but does not write it back through the
		// reference.
		string value = null;
		Assert.Equal("", UIInputCheckIllegal.CheckIllegalReflect(ref value));
		Assert.Null(value);
	}
}
