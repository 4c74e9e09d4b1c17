// Stand-in for UnityEngine.WWW, WWWForm and AssetBundle. A request is made when the WWW is created and is done before
// the coroutine that yields it goes on (so frames stay deterministic). When the setting GAME_SERVER_URL is set, the
// request goes to that address instead, with the path and query kept; unset, it goes where the script says (the game's
// servers are not reachable from here, so that gives an error, as with no network).
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
	public sealed class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
	}

	public sealed class WWW : YieldInstruction
	{
		static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		byte[] data = new byte[0];
		string err;

		public WWW(string url) : this(url, null) { }
		public WWW(string url, WWWForm form)
		{
			try
			{
				var request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, Redirect(url));
				if (form != null) request.Content = new FormUrlEncodedContent(form.fields);
				var response = http.Send(request);
				data = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
				if (!response.IsSuccessStatusCode) err = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (Exception e)
			{
				err = e.InnerException != null ? e.InnerException.Message : e.Message;
			}
		}

		static string Redirect(string url)
		{
			string server = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
			if (string.IsNullOrEmpty(server)) return url;
			var u = new Uri(url);
			return server.TrimEnd('/') + u.PathAndQuery;
		}

		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }

		public string text { get { return Encoding.UTF8.GetString(data); } }
		public byte[] bytes { get { return data; } }
		public string error { get { return err; } }
		/// <summary>Asset bundles are Unity's own packed format, which nothing here can read: the bundle holds no assets.</summary>
		public AssetBundle assetBundle { get { return err == null ? new AssetBundle() : null; } }
	}

	public sealed class AssetBundle : Object
	{
		public Object Load(string name) { return null; }
		public Object[] LoadAll() { return new Object[0]; }
		public void Unload(bool unloadAllLoadedObjects) { }
	}
}
