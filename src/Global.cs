/// <summary>
/// Values shared across scenes: the device and country the server calls carry, the server's
/// history URL prefix, the component that runs server calls, and the scene manager.
/// </summary>
public static class Global
{
	// Set from the install referrer by SaveData, then replaced by a stored id if there is one.
	public static string deviceId = string.Empty;
	public static string country = string.Empty;

	// History endpoints are named after it, e.g. API + "insertUserAction".
	public static string API = "https://api.game-server.example/rest/history/";

	// Runs the coroutines of JsonOperation; SaveData sets itself here in Awake.
	public static UnityEngine.MonoBehaviour mono;
	public static SceneManager scene;

	// Tweet kinds sent to the server; only HOME is rewarded.
	public enum TweetType
	{
		NONE = 0,
		HOME = 1,
	}
}
