/*
 * Extends the tweet button with localised labels and an error window shown when Twitter is not
 * installed. After a tweet result of "-1" the tweet is reported to a service, and when the
 * returned count lies between 1 and limit the reward for this button's type is granted.
 */
using UnityEngine;

public class TweetButtonCustom : Cross.Android.TweetButton {
	[SerializeField]
	private int limit;
	[SerializeField]
	private int type;
	public UILabel buttonLabel;
	public MessageWindow errorWindow;
	public UILabel errorLabel;
	[SerializeField]
	private string textEn = "Enjoy Cat Life!!\nhttp://share.example/UK/S/sawta\n\n#doglife_game";
	private string textJp;
	
	/// <summary>
	/// 更新
	/// </summary>
	void Update () {
		if (!Application.isPlaying) {
			return;
		}
		
		// Runs every frame so the label follows a language change.
		buttonLabel.text = !MainManager.instance.GetLanguageIsJapanese() ? "Tweet" : "つぶやく";
	}
	
	/// <summary>
	/// クリック
	/// </summary>
	void OnClick () {
		if (!Application.isPlaying) {
			return;
		}
		
		if (!Cross.Android.TwitterManager.IsExistApplication) {
			//Twitterがインストールされていません
			errorLabel.text = !MainManager.instance.GetLanguageIsJapanese() ? "Not installed!" : "インストールしてないよ！";
			errorWindow.openFlag = true;
			return;
		}
		
		// Non-Japanese users get the English text; otherwise the inherited text, kept on the first
		// click, is used.
		if (textJp == null) {
			textJp = text;
		}
		text = !MainManager.instance.GetLanguageIsJapanese() ? textEn : textJp;
		
		base.OnClick ();
	}
	
	/// <summary>
	/// ツイート結果表示
	/// </summary>
	void TweetResult (string result) {
		//成功ならカウントを伸ばす
		if (result == "-1") {
			// TweetSuccess is passed as the callback, so the reward decision waits for the
			// service's JSON reply.
			Cross.TwitterService.Tweet (Global.deviceId, type, TweetSuccess, null);
		}
	}
	
	/// <summary>
	/// ツイート結果
	/// </summary>
	void TweetSuccess (ObveZa.MonoBehaviour.WWW.Json.JsonOperation jo) {
		if (jo == null) {
			return;
		}
		
		Cross.UtilityJsonObject json = jo.GetJson <Cross.UtilityJsonObject> ();
		if (json == null) {
			return;
		}
		
		//カウントが上限以内、かつ1以上であれば
		if (json.count <= limit && json.count >= 1) {
			PresentIncentive();
		}
	}
	
	/// <summary>
	/// インセンティブ
	/// </summary>
	void PresentIncentive() {
		// Only the HOME type grants anything, one chance point saved at once; any other type value
		// grants nothing.
		switch (type) {
			case (int)Global.TweetType.HOME :
				SaveData.instance.data.chancePoint++;
				SaveData.instance.Save ();
				break;
		}
	}
}
