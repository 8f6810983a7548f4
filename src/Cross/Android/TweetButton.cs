using UnityEngine;

namespace Cross.Android
{
	/// <summary>
	/// Tweets text through the Twitter app; the result code comes back to TweetResult(string) on
	/// this object ("-1" when done).
	/// </summary>
	public class TweetButton : MonoBehaviour
	{
		[SerializeField]
		protected string text;

		protected virtual void OnClick()
		{
			TwitterManager.Tweet(text, gameObject, "TweetResult");
		}
	}
}
