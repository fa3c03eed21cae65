// Stand-in for the Unity engine: WWW (real HTTP, finished on a later frame) and AssetBundle (a ZIP archive).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(60) };
		readonly Task<HttpResponseMessage> task;
		internal readonly int startFrame = Time.frameCount;
		Texture2D tex;
		AssetBundle bundle;

		public string url { get; private set; }
		public bool isDone { get; private set; }
		public string error { get; private set; }
		public byte[] bytes { get; private set; }
		public string text { get { return bytes == null ? "" : Encoding.UTF8.GetString(bytes); } }
		public Dictionary<string, string> responseHeaders { get; private set; }

		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, byte[] postData) : this(url, postData, null) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			responseHeaders = new Dictionary<string, string>();
			HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
			if (postData != null)
			{
				request.Content = new ByteArrayContent(postData);
				request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
			}
			if (headers != null)
				foreach (KeyValuePair<string, string> h in headers)
				{
					if (request.Content != null && h.Key.StartsWith("Content-", StringComparison.OrdinalIgnoreCase))
					{
						request.Content.Headers.Remove(h.Key);
						request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
					}
					else
						request.Headers.TryAddWithoutValidation(h.Key, h.Value);
				}
			task = Task.Run(() => http.SendAsync(request));
			Scene.requests.Add(this);
		}

		// called by the frame loop on the first frame after the request was made
		internal void Finish()
		{
			try
			{
				// Blocks the frame until the response arrives, while Unity's isDone just stays
				// false until then.
				HttpResponseMessage response = task.GetAwaiter().GetResult();
				bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
				responseHeaders["STATUS"] = "HTTP/" + response.Version + " " + (int)response.StatusCode + " " + response.ReasonPhrase;
				foreach (var h in response.Headers.Concat(response.Content.Headers))
					responseHeaders[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
				if ((int)response.StatusCode >= 400) error = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (Exception e)
			{
				error = (e.InnerException ?? e).Message;
			}
			isDone = true;
		}

		public Texture2D texture
		{
			get
			{
				if (tex == null && isDone) { tex = new Texture2D(8, 8) { name = url }; tex.LoadImage(bytes); }
				return tex;
			}
		}

		public AssetBundle assetBundle
		{
			get
			{
				if (bundle == null && isDone && bytes != null) bundle = AssetBundle.Read(bytes, url);
				return bundle;
			}
		}

		/// <summary>
		/// The version is ignored and nothing is cached, unlike Unity.
		/// </summary>
		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }

		// as Unity: UTF-8, space as '+', lower-case hex
		public static string EscapeURL(string s)
		{
			StringBuilder sb = new StringBuilder();
			foreach (byte b in Encoding.UTF8.GetBytes(s))
				if (b == ' ') sb.Append('+');
				else if (b < 32 || b > 126 || "@&;:<>=?\"'/\\!#%+$,{}|^[]`".IndexOf((char)b) >= 0) sb.Append('%').Append(b.ToString("x2"));
				else sb.Append((char)b);
			return sb.ToString();
		}

		public void Dispose() { }
	}

	public sealed class AssetBundle : Object
	{
		readonly Dictionary<string, byte[]> entries = new Dictionary<string, byte[]>();

		internal static AssetBundle Read(byte[] data, string url)
		{
			try
			{
				AssetBundle b = new AssetBundle { name = Path.GetFileName(url) };
				using (ZipArchive zip = new ZipArchive(new MemoryStream(data), ZipArchiveMode.Read))
					foreach (ZipArchiveEntry e in zip.Entries.Where(e => e.Name != ""))
						using (Stream s = e.Open())
						{
							MemoryStream m = new MemoryStream();
							s.CopyTo(m);
							b.entries[Path.GetFileNameWithoutExtension(e.Name)] = m.ToArray();
						}
				return b;
			}
			catch (InvalidDataException)
			{
				return null;
			}
		}

		public Object Load(string name, Type type)
		{
			if (type == typeof(TextAsset) || type == typeof(Object))
				return entries.ContainsKey(name) ? new TextAsset { name = name, bytes = entries[name] } : null;
			// Other types get a blank asset, not one read from the bundle.
			return Resources.Blank(type, name);
		}
	}
}
