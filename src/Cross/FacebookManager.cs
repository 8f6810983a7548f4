using System;
using UnityEngine;

namespace Cross
{
	/// <summary>
	/// Facebook sign-in start, score posting and friend pictures over the Facebook SDK.
	/// </summary>
	public class FacebookManager : MonoBehaviour
	{
		public enum PictureType
		{
			square,
			small,
			normal,
			large,
		}

		public void Initialize(Action callback)
		{
			FB.Init(() => {
				if (callback != null) callback();
			});
		}

		/// <summary>
		/// Posts the player's score; the callback gets whether it was accepted.
		/// </summary>
		public static void PostScore(int score, Action<bool> callback)
		{
			if (!FB.IsLoggedIn) {
				if (callback != null) callback(false);
				return;
			}
			FB.API("/me/scores?score=" + score, Facebook.HttpMethod.POST, result => {
				if (callback != null) callback(string.IsNullOrEmpty(result.Error));
			});
		}

		/// <summary>
		/// The callback gets the user id and the result holding the picture texture.
		/// </summary>
		public static void GetPicture(string userId, PictureType type, Action<string, FBResult> callback)
		{
			FB.API("/" + userId + "/picture?type=" + type, Facebook.HttpMethod.GET, result => {
				if (callback != null) callback(userId, result);
			});
		}
	}
}
