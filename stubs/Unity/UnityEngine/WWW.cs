// Stand-in for the Unity engine: WWW and WWWForm, real HTTP through .NET's HttpClient. The proxy in
// the http_proxy environment variable is used when it is set (it points the game at the server
// stand-in). The frame loop waits for requests in flight, so an answer arrives within a frame.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public Dictionary<string, string> headers { get; } = new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } };
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
		public byte[] data
		{
			get { return Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => WebUtility.UrlEncode(f.Key) + "=" + WebUtility.UrlEncode(f.Value)))); }
		}
	}

	public class WWW : IDisposable
	{
		static readonly ConcurrentDictionary<string, HttpClient> clients = new ConcurrentDictionary<string, HttpClient>();
		static readonly List<Task> pending = new List<Task>();
		readonly Task task;
		string errorText;
		byte[] body = new byte[0];
		readonly Dictionary<string, string> headers = new Dictionary<string, string>();

		public WWW(string url) : this(url, null, new Dictionary<string, string>()) { }
		public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> requestHeaders)
		{
			this.url = url;
			HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
			string contentType = null;
			foreach (KeyValuePair<string, string> h in requestHeaders)
			{
				if (h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)) contentType = h.Value;
				else request.Headers.TryAddWithoutValidation(h.Key, h.Value);
			}
			if (postData != null)
			{
				request.Content = new ByteArrayContent(postData);
				request.Content.Headers.TryAddWithoutValidation("Content-Type", contentType ?? "application/x-www-form-urlencoded");
			}
			task = Send(request);
			lock (pending) pending.Add(task);
		}

		static HttpClient Client()
		{
			string proxy = Environment.GetEnvironmentVariable("http_proxy") ?? "";
			return clients.GetOrAdd(proxy, p => new HttpClient(new HttpClientHandler
			{
				UseProxy = p != "",
				Proxy = p != "" ? new WebProxy(p) : null,
				UseCookies = false,
			}) { Timeout = TimeSpan.FromSeconds(60) });
		}

		async Task Send(HttpRequestMessage request)
		{
			try
			{
				using (HttpResponseMessage response = await Client().SendAsync(request).ConfigureAwait(false))
				{
					body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					int code = (int)response.StatusCode;
					headers["STATUS"] = "HTTP/" + response.Version.ToString(2) + " " + code + " " + response.ReasonPhrase;
					foreach (var h in response.Headers.Concat(response.Content.Headers))
						headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
					if (code < 200 || code >= 300) errorText = code + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				errorText = (e.InnerException ?? e).Message;
			}
		}

		/// <summary>Waits (in real time, a few seconds at most) until the requests in flight are answered.</summary>
		internal static void WaitPending()
		{
			Task[] tasks;
			lock (pending) { pending.RemoveAll(t => t.IsCompleted); tasks = pending.ToArray(); }
			if (tasks.Length > 0) Task.WaitAll(tasks, TimeSpan.FromSeconds(10));
		}

		public string url { get; }
		public bool isDone { get { return task.IsCompleted; } }
		public string error { get { return isDone ? errorText : null; } }
		public string text { get { return isDone ? Encoding.UTF8.GetString(body) : ""; } }
		public int bytesDownloaded { get { return isDone ? body.Length : 0; } }
		public Dictionary<string, string> responseHeaders { get { return isDone ? headers : new Dictionary<string, string>(); } }
		/// <summary>
		/// This stub ignores the downloaded body and always gives a new empty texture, while Unity
		/// decodes the body as an image.
		/// </summary>
		public Texture2D texture { get { return new Texture2D(); } }
		public Texture2D textureNonReadable { get { return new Texture2D(); } }
		/// <summary>
		/// Dispose does nothing here, so the request runs on and stays pending; Unity's Dispose
		/// aborts it.
		/// </summary>
		public void Dispose() { }
	}
}
