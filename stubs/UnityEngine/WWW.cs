// Stand-in for the Unity engine's WWW: a real HTTP GET or form POST (and file:// reads) run in the
// background. The setting UNITY_WWW_URL_MAP ("from=to;from2=to2") maps a URL prefix to another, so
// an address written in the scripts can reach a server on this machine.
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
		readonly Task task;

		public string url { get; private set; }
		public byte[] bytes { get; private set; }
		public string error { get; private set; }
		public bool isDone { get { return task.IsCompleted; } }
		public string text { get { return bytes == null ? "" : System.Text.Encoding.UTF8.GetString(bytes); } }
		public Texture2D texture
		{
			get
			{
				if (error != null || bytes == null || bytes.Length == 0) return null;
				var t = new Texture2D(2, 2);
				t.LoadImage(bytes);
				return t;
			}
		}

		public WWW(string url) : this(url, null) { }
		public WWW(string url, byte[] postData)
		{
			this.url = Map(url);
			task = Fetch(this.url, postData);
		}

		public static string Map(string url)
		{
			string map = Environment.GetEnvironmentVariable("UNITY_WWW_URL_MAP");
			if (string.IsNullOrEmpty(map)) return url;
			foreach (string pair in map.Split(';'))
			{
				int eq = pair.IndexOf('=');
				if (eq > 0 && url.StartsWith(pair.Substring(0, eq))) return pair.Substring(eq + 1) + url.Substring(eq);
			}
			return url;
		}

		async Task Fetch(string address, byte[] postData)
		{
			try
			{
				if (address.StartsWith("file://")) { bytes = File.ReadAllBytes(new Uri(address).LocalPath); return; }
				HttpResponseMessage response;
				if (postData == null) response = await client.GetAsync(address).ConfigureAwait(false);
				else
				{
					var content = new ByteArrayContent(postData);
					content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/x-www-form-urlencoded");
					response = await client.PostAsync(address, content).ConfigureAwait(false);
				}
				bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
				if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (Exception ex) { error = ex.Message; }
		}

		public static string EscapeURL(string s) { return WebUtility.UrlEncode(s ?? ""); }
		/// <summary>
		/// Dispose does nothing in this stub, so a request already under way keeps running to its
		/// end, unlike Unity, where disposing a WWW aborts its download.
		/// </summary>
		public void Dispose() { }
	}
}
