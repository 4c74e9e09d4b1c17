// Stand-in for the game's server and the analytics collector: one small HTTP server on 127.0.0.1. It answers the paths
// the game's Client asks for (under any base path): index.php/register gives a new uid as JSON; index.php/user/<uid>
// keeps the posted form field "data" and gives it back on GET as {"data": ...} with its quotes written &#x0022;;
// upload/<file> serves that file from the upload folder it was given (version.txt, English.txt; it has no asset bundles,
// as Unity's packed format can't be made here, so those answer 404 like any file it lacks). Requests for the analytics
// collector (/api/v1/..., sent through http_proxy, so their target is the whole URL) are accepted. Every request is
// recorded as "METHOD target[ form]".
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace StandIn
{
	public sealed class GameServer
	{
		readonly TcpListener listener;
		readonly string uploadFolder;
		readonly List<string> records = new List<string>();
		readonly Dictionary<string, string> userData = new Dictionary<string, string>();

		/// <summary>Called with each request's record line as it comes in (on the server's threads).</summary>
		public event Action<string> Recorded;

		/// <summary>Listens on 127.0.0.1 at the given port (0: a free one), serving upload/ files from uploadFolder (may be null).</summary>
		public GameServer(string uploadFolder, int port = 0)
		{
			this.uploadFolder = uploadFolder;
			listener = new TcpListener(IPAddress.Loopback, port);
			listener.Start();
			new Thread(Accept) { IsBackground = true }.Start();
		}

		public string Url { get { return "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port; } }

		public string[] Records { get { lock (records) return records.ToArray(); } }

		/// <summary>The progress last uploaded for a uid, as the form sent it; null if none.</summary>
		public string UserData(string uid) { lock (userData) return userData.TryGetValue(uid, out var data) ? data : null; }

		public void Stop() { listener.Stop(); }

		void Accept()
		{
			try
			{
				while (true)
				{
					var client = listener.AcceptTcpClient();
					Task.Run(() => Serve(client));
				}
			}
			catch (SocketException) { }
			catch (ObjectDisposedException) { }
		}

		void Serve(TcpClient client)
		{
			using (client)
			using (var stream = client.GetStream())
			{
				var reader = new StreamReader(stream, Encoding.UTF8);
				string[] requestLine = (reader.ReadLine() ?? "").Split(' ');
				if (requestLine.Length < 2) return;
				int length = 0;
				string header;
				while (!string.IsNullOrEmpty(header = reader.ReadLine()))
					if (header.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase)) length = int.Parse(header.Substring(15).Trim());
				var body = new char[length];
				for (int read = 0; read < length; ) read += reader.Read(body, read, length - read);

				string method = requestLine[0], target = requestLine[1], form = new string(body);
				string record = method + " " + target + (form.Length > 0 ? " " + Decode(form) : "");
				lock (records) records.Add(record);
				Recorded?.Invoke(record);

				string answer = Answer(method, target.StartsWith("http://") ? new Uri(target).AbsolutePath : target.Split('?')[0], form);
				byte[] content = Encoding.UTF8.GetBytes(answer ?? "");
				byte[] head = Encoding.ASCII.GetBytes((answer != null ? "HTTP/1.1 200 OK" : "HTTP/1.1 404 Not Found") + "\r\nContent-Length: " + content.Length + "\r\nConnection: close\r\n\r\n");
				stream.Write(head, 0, head.Length);
				stream.Write(content, 0, content.Length);
			}
		}

		/// <summary>The answer's text for a path, or null for 404.</summary>
		string Answer(string method, string path, string form)
		{
			if (path.EndsWith("/index.php/register"))
				return "{\"uid\":\"" + Guid.NewGuid().ToString("N") + "\"}";
			int at = path.IndexOf("/index.php/user/");
			if (at >= 0)
			{
				string uid = path.Substring(at + 16);
				lock (userData)
				{
					if (method == "POST") { userData[uid] = Field(form, "data"); return "{}"; }
					string data;
					return userData.TryGetValue(uid, out data) ? "{\"data\":" + JsonSerializer.Serialize(data.Replace("\"", "&#x0022;")) + "}" : null;
				}
			}
			at = path.IndexOf("/upload/");
			if (at >= 0)
			{
				string file = uploadFolder == null ? null : Path.Combine(uploadFolder, Path.GetFileName(path.Substring(at + 8)));
				return file != null && File.Exists(file) ? File.ReadAllText(file) : null;
			}
			return path.Contains("/api/v1/") ? "" : null;
		}

		/// <summary>A field's value in a url-encoded form (null if absent).</summary>
		static string Field(string form, string name)
		{
			foreach (string pair in form.Split('&'))
				if (pair.StartsWith(name + "=")) return Decode(pair.Substring(name.Length + 1));
			return null;
		}

		static string Decode(string text) { return Uri.UnescapeDataString(text.Replace('+', ' ')); }
	}
}
