/*
 * Posts a message to Twitter or LINE, chosen by the shop's social flag. If the chosen app is
 * missing, it shows a localized error window instead. On success, it notifies a configured target
 * by SendMessage.
 */
using UnityEngine;
using System.Collections.Generic;

public class NormalTweetButton : MonoBehaviour
{
    public UILabel textLabel;
    public UIInput input;
	public string text;
	public MessageWindow errorWindow;
	public UILabel errorLabel;
	public GameObject target;
	public string methodName;
	public bool twitterOnly;
	public bool InputFlag = true;
	public List<UISprite> socialIconList = new List<UISprite>();
	
	// Use this for initialization
	void Start ()
	{
		// With InputFlag set, text seeds both the input and the label, and the label's text is
		// what gets posted.
		if (InputFlag) {
			input.value = text;
			textLabel.text = text;	
		}
	}
	
	protected void OnClick (){
		if (!Application.isPlaying) {
			return;
		}

		// Twitter is used when the LINE flag is off or twitterOnly is set; otherwise LINE is used.
		bool twitterFlag = !DiamondShop.ResultSocialLineFlag || twitterOnly;
		if ((twitterFlag && !Cross.Android.TwitterManager.IsExistApplication) || (!twitterFlag && !Cross.Android.LineManager.IsExistApplication)) {
			if (!MainManager.instance.GetLanguageIsJapanese(false)) {
				errorLabel.text = "Not installed!";
			} else {
				errorLabel.text = "インストールしてないよ！";
			}
			errorWindow.openFlag = true;
		} else {
			if (twitterFlag) {
				if (InputFlag) {
					Cross.Android.TwitterManager.Tweet(textLabel.text, gameObject, "TweetSuccses");
				} else {
					Cross.Android.TwitterManager.Tweet(text, gameObject, "TweetSuccses");
				}
			} else {
				if (InputFlag) {
					Cross.Android.LineManager.SendMessage(textLabel.text, gameObject, "TweetSuccses");
				} else {
					Cross.Android.LineManager.SendMessage(text, gameObject, "TweetSuccses");
				}				
			}
		}
	}
	/// <summary>
	/// The Tweet and SendMessage calls name this method as their callback; it forwards to
	/// methodName on target when both are configured.
	/// </summary>
	void TweetSuccses ()
	{
		if (target != null && methodName != string.Empty) {
			target.SendMessage(methodName);
		} 
	}
}
