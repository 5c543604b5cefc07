// Stand-in for the Unity engine (part 7: web requests), for running the game outside Unity. Requests
// are made at once: http(s) addresses through HttpClient, any other address is a file on disk.
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
	static class Web
	{
		static readonly HttpClient client = MakeClient();

		static HttpClient MakeClient()
		{
			var c = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
			c.DefaultRequestHeaders.UserAgent.ParseAdd("UnityPlayer/2017.4 (UnityWebRequest/1.0)");
			return c;
		}

		internal struct Result
		{
			public byte[] data;
			public string error;
			public bool failed;
		}

		internal static Result Fetch(string url)
		{
			try {
				if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase)) {
					using var response = client.Send(new HttpRequestMessage(HttpMethod.Get, url));
					using var stream = new MemoryStream();
					response.Content.ReadAsStream().CopyTo(stream);
					return new Result { data = stream.ToArray(), error = response.IsSuccessStatusCode ? null : "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase };
				}
				string path = url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? url.Substring(7) : url;
				return new Result { data = File.ReadAllBytes(path) };
			}
			catch (Exception e) {
				return new Result { data = Array.Empty<byte>(), error = e.Message, failed = true };
			}
		}

		/// <summary>
		/// UTF-8, without a byte order mark.
		/// </summary>
		internal static string Text(byte[] data)
		{
			if (data == null)
				return "";
			int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
			return Encoding.UTF8.GetString(data, skip, data.Length - skip);
		}
	}

	/// <summary>
	/// Already done when made.
	/// </summary>
	public class WWW : CustomYieldInstruction, IDisposable
	{
		public WWW(string url)
		{
			this.url = url;
			var result = Web.Fetch(url);
			bytes = result.data;
			error = result.error;
		}

		public string url { get; }
		public byte[] bytes { get; }
		public string error { get; }
		public string text => Web.Text(bytes);
		public bool isDone => true;
		public override bool keepWaiting => false;

		/// <summary>
		/// A new texture decoded from the bytes.
		/// </summary>
		public Texture2D texture
		{
			get {
				var t = new Texture2D(2, 2);
				t.LoadImage(bytes);
				return t;
			}
		}

		public void Dispose() { }
	}
}

namespace UnityEngine.Networking
{
	public class DownloadHandler
	{
		public byte[] data { get; internal set; } = Array.Empty<byte>();
		public string text => Web.Text(data);
	}

	public class UnityWebRequest : IDisposable
	{
		public static UnityWebRequest Get(string uri) => new UnityWebRequest { url = uri };

		public string url { get; set; }
		public DownloadHandler downloadHandler { get; set; } = new DownloadHandler();
		public bool isError { get; private set; }
		public string error { get; private set; }

		/// <summary>
		/// Performs the request at once; the operation returned is already done. An HTTP error
		/// status sets error, but only a failed request is isError.
		/// </summary>
		public AsyncOperation Send()
		{
			var result = Web.Fetch(url);
			downloadHandler.data = result.data;
			error = result.error;
			isError = result.failed;
			return new AsyncOperation();
		}

		public void Dispose() { }
	}
}
