using System;
using System.Collections;
using System.Text;
using LitJson;

namespace ObveZa.MonoBehaviour.WWW.Json
{
	/// <summary>
	/// One form POST to the server, run as a coroutine on Global.mono. When it ends, success is
	/// called if the reply arrived and is JSON, failure otherwise (a network error or an unreadable
	/// reply), and then finally. Any callback may be null.
	/// </summary>
	public class JsonOperation
	{
		public UnityEngine.WWW www;

		private string url;
		private string[] keyValues;
		private Action<JsonOperation> success;
		private Action<JsonOperation> failure;
		private Action<JsonOperation> @finally;

		public JsonOperation(string url, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally, string[] keyValues)
		{
			this.url = url;
			this.success = success;
			this.failure = failure;
			this.@finally = @finally;
			this.keyValues = keyValues ?? new string[0];
		}

		public void Start()
		{
			// Without the component that runs coroutines nothing can be sent: the call fails.
			if (Global.mono == null) {
				UnityEngine.Debug.Log("JsonOperation: no Global.mono, not sent: " + url);
				End(false);
				return;
			}

			var form = new UnityEngine.WWWForm();
			for (int i = 0; i + 1 < keyValues.Length; i += 2) {
				form.AddField(keyValues[i], keyValues[i + 1] ?? string.Empty);
			}
			Global.mono.StartCoroutine(Send(form));
		}

		private IEnumerator Send(UnityEngine.WWWForm form)
		{
			www = new UnityEngine.WWW(url, form);
			yield return www;

			End(string.IsNullOrEmpty(www.error) && IsJson(www.text));
		}

		private void End(bool ok)
		{
			if (ok) {
				if (success != null) success(this);
			}
			else {
				if (failure != null) failure(this);
			}
			if (@finally != null) @finally(this);
		}

		private static bool IsJson(string text)
		{
			if (string.IsNullOrEmpty(text)) return false;
			try {
				JsonMapper.ToObject(text);
				return true;
			}
			catch (Exception) {
				return false;
			}
		}

		/// <summary>
		/// The reply read into T by field name; default (null) when there is no readable reply.
		/// </summary>
		public T GetJson<T>()
		{
			if (www == null || string.IsNullOrEmpty(www.text)) return default(T);
			try {
				return JsonMapper.ToObject<T>(www.text);
			}
			catch (Exception) {
				return default(T);
			}
		}

		public void DebugLog()
		{
			var sb = new StringBuilder();
			sb.Append("url: ").Append(url);
			for (int i = 0; i + 1 < keyValues.Length; i += 2) {
				sb.Append("\n  ").Append(keyValues[i]).Append(" = ").Append(keyValues[i + 1]);
			}
			if (www != null) {
				sb.Append("\nerror: ").Append(www.error);
				sb.Append("\nreply: ").Append(www.text);
			}
			UnityEngine.Debug.Log(sb.ToString());
		}
	}
}
