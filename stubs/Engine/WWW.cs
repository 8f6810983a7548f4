// Stand-in for the Unity engine's WWW and WWWForm: a real HTTP request, redirected by GAME_SERVER_URL (not the real engine).
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
	}

	/// <summary>GET (no form) or form-url-encoded POST, run on a task; yield it in a coroutine or poll isDone.</summary>
	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient();
		volatile bool done;
		string failure;
		byte[] data;

		public WWW(string url, WWWForm form)
		{
			this.url = url;
			Task.Run(() => Send(form));
		}

		public string url { get; private set; }
		public bool isDone { get { return done; } }
		/// <summary>Null on success; the exception message, or "code reason" for a non-2xx answer.</summary>
		public string error { get { return done ? failure : null; } }
		public byte[] bytes { get { return done && data != null ? data : new byte[0]; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }

		public void Dispose() { }

		/// <summary>The request URL with scheme, host and port taken from GAME_SERVER_URL when it is set.</summary>
		internal static string Target(string url)
		{
			string server = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
			if (string.IsNullOrEmpty(server)) return url;
			Uri s = new Uri(server);
			UriBuilder b = new UriBuilder(url) { Scheme = s.Scheme, Host = s.Host, Port = s.Port };
			return b.Uri.ToString();
		}

		async Task Send(WWWForm form)
		{
			try
			{
				string target = Target(url);
				HttpResponseMessage r = form == null
					? await client.GetAsync(target)
					: await client.PostAsync(target, new FormUrlEncodedContent(form.fields));
				data = await r.Content.ReadAsByteArrayAsync();
				if (!r.IsSuccessStatusCode) failure = (int)r.StatusCode + " " + r.ReasonPhrase;
			}
			catch (Exception e)
			{
				failure = e.Message;
			}
			done = true;
		}
	}
}
