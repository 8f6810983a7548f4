// Stand-in for the Facebook SDK's FB, FBResult, delegates and HttpMethod (not the real SDK).
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Facebook;
using UnityEngine;

public delegate void FacebookDelegate(FBResult result);
public delegate void InitDelegate();

/// <summary>
/// The reply of a Facebook call: JSON text, an error, or a picture.
/// </summary>
public class FBResult
{
	public FBResult(string text, string error = null, Texture2D texture = null)
	{
		Text = text;
		Error = error;
		Texture = texture;
	}

	public string Text { get; private set; }
	public string Error { get; private set; }
	public Texture2D Texture { get; private set; }
}

/// <summary>
/// One local user and a small local friend list; every call answers at once.
/// </summary>
public static class FB
{
	public const string LocalUserId = "100000000000001";
	private static readonly string[][] friends = {
		new[] { "100000000000011", "Friend One" },
		new[] { "100000000000012", "Friend Two" },
		new[] { "100000000000013", "Friend Three" },
		new[] { "100000000000014", "Friend Four" },
		new[] { "100000000000015", "Friend Five" },
	};
	private static int requestCount;

	public static bool IsLoggedIn { get; private set; }
	public static string UserId { get; private set; } = "";

	public static void Init(InitDelegate onInitComplete)
	{
		if (onInitComplete != null) onInitComplete();
	}

	public static void Login(string scope = "", FacebookDelegate callback = null)
	{
		IsLoggedIn = true;
		UserId = LocalUserId;
		Answer(callback, JsonSerializer.Serialize(new { is_logged_in = true, user_id = UserId, access_token = "local" }));
	}

	public static void Logout()
	{
		IsLoggedIn = false;
		UserId = "";
	}

	public static void API(string query, HttpMethod method, FacebookDelegate callback = null)
	{
		Debug.Log("FB.API " + method + " " + query);
		if (callback == null) return;
		if (!IsLoggedIn) {
			callback(new FBResult("", "Not logged in"));
		}
		else if (query.Contains("/picture")) {
			callback(new FBResult("", null, new Texture2D(200, 200)));
		}
		else if (query.Contains("/friends")) {
			var data = friends.Select(f => new { id = f[0], name = f[1], picture = new { data = new { url = "" } } });
			callback(new FBResult(JsonSerializer.Serialize(new { data })));
		}
		else {
			callback(new FBResult(method == HttpMethod.GET ? "{}" : "true"));
		}
	}

	/// <summary>
	/// Sends the request to the given friends, or else to up to maxRecipients friends not in excludeIds.
	/// </summary>
	public static void AppRequest(string message, string[] to = null, List<object> filters = null, string[] excludeIds = null,
		int? maxRecipients = null, string data = "", string title = "", FacebookDelegate callback = null)
	{
		Debug.Log("FB.AppRequest " + message);
		if (!IsLoggedIn) {
			Answer(callback, "", "Not logged in");
			return;
		}
		IEnumerable<string> chosen = to != null
			? to.Where(id => !string.IsNullOrEmpty(id))
			: friends.Select(f => f[0]).Where(id => excludeIds == null || !excludeIds.Contains(id));
		if (maxRecipients.HasValue) chosen = chosen.Take(maxRecipients.Value);
		requestCount++;
		Answer(callback, JsonSerializer.Serialize(new { request = "request" + requestCount, to = chosen.ToArray() }));
	}

	private static void Answer(FacebookDelegate callback, string text, string error = null)
	{
		if (callback != null) callback(new FBResult(text, error));
	}
}

namespace Facebook
{
	public enum HttpMethod { GET, POST, DELETE }
}
