// Stand-in for the game's server (not the real one): answers the game's form posts with JSON.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

// One request as received: the path's last two segments (e.g. "user/updateUserStatus") and the form.
public record ServerRequest(string Path, IReadOnlyDictionary<string, string> Form)
{
	public override string ToString() => Path + " device=" + Form.GetValueOrDefault("device_id", "-");
}

public class GameServer
{
	class User
	{
		public int Id;
		public string DeviceId;
		public bool Registered;
		public int DeleteFlg;
		public Dictionary<string, string> Status = new();
		public string ChangeCode;
		public DateTime? LastBonusDay;
		public Dictionary<string, int> Tweets = new();
		public List<string> Invited = new();
		public List<JsonObject> Presents = new();
		public List<JsonObject> History = new();
	}

	readonly HttpListener listener = new();
	readonly JsonObject data;
	readonly Dictionary<string, User> users = new();
	readonly Dictionary<string, string> moved = new();	// device id -> device id of the account it took over
	readonly List<ServerRequest> requests = new();
	int nextUserId = 1, nextPresentId = 1;

	// The server's clock; a test may set it to check the daily login bonus.
	public Func<DateTime> Clock = () => DateTime.Now;

	public GameServer(int port, string dataFile)
	{
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		data = JsonNode.Parse(File.ReadAllText(dataFile)).AsObject();
	}

	public IReadOnlyList<ServerRequest> Requests { get { lock (requests) return requests.ToArray(); } }

	public void Start()
	{
		listener.Start();
		new Thread(Loop) { IsBackground = true }.Start();
	}

	public void Stop()
	{
		listener.Close();
	}

	void Loop()
	{
		while (listener.IsListening) {
			HttpListenerContext context;
			try { context = listener.GetContext(); }
			catch (Exception) { return; }
			try { Handle(context); }
			catch (Exception e) { Console.WriteLine("request failed: " + e.Message); }
		}
	}

	void Handle(HttpListenerContext context)
	{
		string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
		var form = new Dictionary<string, string>();
		foreach (var pair in body.Split('&', StringSplitOptions.RemoveEmptyEntries)) {
			int i = pair.IndexOf('=');
			string key = WebUtility.UrlDecode(i < 0 ? pair : pair.Substring(0, i));
			form[key] = i < 0 ? "" : WebUtility.UrlDecode(pair.Substring(i + 1));
		}
		var segments = context.Request.Url.AbsolutePath.Trim('/').Split('/');
		var request = new ServerRequest(string.Join("/", segments.TakeLast(2)), form);
		lock (requests) requests.Add(request);
		Console.WriteLine(request);

		string reply;
		lock (users) reply = Answer(segments[^1], form).ToJsonString();
		byte[] bytes = Encoding.UTF8.GetBytes(reply);
		context.Response.ContentType = "application/json; charset=utf-8";
		context.Response.OutputStream.Write(bytes);
		context.Response.Close();
	}

	User GetUser(Dictionary<string, string> form)
	{
		string id = form.GetValueOrDefault("device_id", "");
		if (moved.TryGetValue(id, out var account)) id = account;
		if (!users.TryGetValue(id, out var user)) {
			user = users[id] = new User { Id = nextUserId++, DeviceId = id };
			foreach (var seed in Data("presents").AsArray()) AddPresent(user, seed.AsObject());
		}
		return user;
	}

	JsonNode Data(string name) => data[name]?.DeepClone() ?? new JsonArray();

	static int Int(Dictionary<string, string> form, string key) => int.TryParse(form.GetValueOrDefault(key), out int v) ? v : 0;

	string Now() => Clock().ToString("yyyy/MM/dd HH:mm");

	void AddPresent(User user, JsonObject present)
	{
		present["id"] = nextPresentId++;
		present["userId"] = user.Id;
		present["senderId"] = 0;
		present["isPending"] = 0;
		present["insertDatetime"] = Now();
		present["presentGetTime"] = "";
		user.Presents.Add(present);
	}

	static JsonObject Done(bool status = true) => new() { ["status"] = status, ["eof"] = true };

	JsonObject Answer(string path, Dictionary<string, string> form)
	{
		User user = GetUser(form);
		JsonObject reply = Done();
		switch (path) {
		case "updateUserStatus":
			int isFirst = 0;
			if (form.ContainsKey("delete_flg")) {
				user.DeleteFlg = Int(form, "delete_flg");
			}
			else if (user.DeleteFlg == 0) {
				// A record flagged deleted keeps its progress until the device has reloaded it.
				foreach (var pair in form) if (pair.Key != "device_id") user.Status[pair.Key] = pair.Value;
				isFirst = user.Registered ? 0 : 1;
				user.Registered = true;
			}
			reply["user_id"] = user.Id;
			reply["deviceId"] = user.DeviceId;
			reply["user_name"] = user.Status.GetValueOrDefault("user_name", "");
			for (int i = 1; i <= 5; i++) reply["user_state0" + i] = user.Status.GetValueOrDefault("user_state0" + i, "");
			reply["user_state09"] = 0;
			reply["resistered_id"] = user.Id.ToString("D8");
			reply["delete_flg"] = user.DeleteFlg;
			reply["isFirst"] = isFirst;
			reply["isSpAd"] = 0;
			break;
		case "loadUserStatusJewel12d":
			reply["userAchieve"] = user.Status.GetValueOrDefault("user_achieve", "");
			reply["userItems"] = user.Status.GetValueOrDefault("user_items", "");
			reply["userEvent"] = user.Status.GetValueOrDefault("user_event", "");
			reply["userDifficult"] = user.Status.GetValueOrDefault("user_difficult", "");
			break;
		case "loadChangeCode":
			user.ChangeCode ??= Random.Shared.Next(10000000, 100000000).ToString();
			reply["invitation_code"] = user.Id.ToString("D8");
			reply["change_code"] = user.ChangeCode;
			break;
		case "executeDeviceChange":
			// The posting device takes over the account with these codes, which is then flagged
			// deleted so that the device reloads its progress.
			var owner = users.Values.FirstOrDefault(u => u.ChangeCode != null && u.ChangeCode == form.GetValueOrDefault("change_code")
				&& u.Id.ToString("D8") == form.GetValueOrDefault("invitation_code"));
			if (owner == null || owner == user) return Done(false);
			moved[form.GetValueOrDefault("device_id", "")] = owner.DeviceId;
			owner.DeleteFlg = 1;
			owner.ChangeCode = null;
			reply["deviceId"] = owner.DeviceId;
			break;
		case "insertUserAction":
		case "insertUserAction2":
		case "insertUserAction_2":
		case "insertUserAction2_2":
			for (int i = 1; i <= 3; i++) reply["action_state0" + i] = Int(form, "action_state0" + i);
			for (int i = 1; i <= 5; i++) reply["user_state0" + i] = Int(form, "user_state0" + i);
			break;
		case "checkUtil":
			DateTime today = Clock().Date;
			bool due = user.LastBonusDay != today;
			reply["bonus_flg"] = due ? 1 : 0;
			reply["is_renzoku"] = due && user.LastBonusDay == today.AddDays(-1) ? 1 : 0;
			reply["roulette_list"] = new JsonArray();
			reply["roulette_haba_type"] = 1;
			if (due) user.LastBonusDay = today;
			break;
		case "loadProductInfo":
			foreach (var name in new[] { "productList", "othersList", "coinList" }) reply[name] = Data(name);
			break;
		case "loadIncentiveFlgResource":
			var list = new JsonArray();
			foreach (var item in Data("incentive_list").AsArray())
				if ((int)item["dispType"] == Int(form, "disp_type")) list.Add(item.DeepClone());
			reply["incentive_list"] = list;
			break;
		case "loadAdStatus":
			reply["adList"] = Data("adList");
			break;
		case "loadAdReferrerType":
			reply["referrerTypeList"] = Data("referrerTypeList");
			break;
		case "requestPresentList":
			reply["present_list"] = new JsonArray(user.Presents.Select(p => p.DeepClone()).ToArray());
			break;
		case "requestPresentHistory":
			reply["present_list"] = new JsonArray(user.History.Select(p => p.DeepClone()).ToArray());
			break;
		case "requestPresentItem":
			var present = user.Presents.FirstOrDefault(p => (int)p["id"] == Int(form, "present_id"));
			if (present == null) return Done(false);
			user.Presents.Remove(present);
			present["presentGetTime"] = Now();
			user.History.Insert(0, present);
			break;
		case "getFBInvitedFriendIdList":
			reply["id_list"] = new JsonArray(user.Invited.Select(id => (JsonNode)id).ToArray());
			break;
		case "insertUserFBInvitation":
			string friend = form.GetValueOrDefault("friend_identity", "");
			if (friend != "" && !user.Invited.Contains(friend)) user.Invited.Add(friend);
			break;
		case var tweet when tweet.Contains("tweet", StringComparison.OrdinalIgnoreCase):
			// Any path naming a tweet counts one for the device and its type.
			string type = form.GetValueOrDefault("type_id") ?? form.GetValueOrDefault("type", "");
			user.Tweets[type] = user.Tweets.GetValueOrDefault(type) + 1;
			reply["count"] = user.Tweets[type];
			break;
		}
		return reply;
	}
}
