// Stand-in for the game's server and its asset CDN: HTTP on 127.0.0.1 at the port of GAME_SERVER_URL.
// Query values, headers, bodies and answers are encrypted with the game's own Encoder.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.Json;
using System.Threading;

namespace GameServer
{
	public class Server
	{
		public const string DefaultUrl = "http://127.0.0.1:18080";
		const string FileIV = "dd96d21886b49dfc";	// the asset list file's IV (CommonController.FileIV)
		const string SessionHeader = "X-DRAMEVIO-LINEAPPLICATION-SESSIONID";

		public Game Game;
		public bool Log;
		HttpListener listener;
		Thread thread;
		Dictionary<string, byte[]> bundles = new Dictionary<string, byte[]>();

		// starts serving on 127.0.0.1:port with the data beside the server
		public static Server Start(int port)
		{
			Server server = new Server();
			Encoder.AesIV = FileIV;
			server.Game = new Game(new GameData(AppContext.BaseDirectory));
			server.Game.CdnUrl = "http://127.0.0.1:" + port + "/cdn";
			server.listener = new HttpListener();
			server.listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			server.listener.Start();
			server.thread = new Thread(server.Run) { IsBackground = true, Name = "GameServer" };
			server.thread.Start();
			return server;
		}

		public void Stop()
		{
			listener.Close();
			thread.Join();
		}

		static void Main()
		{
			string url = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
			if (string.IsNullOrEmpty(url)) {
				url = DefaultUrl;
			}
			Server server = Start(new Uri(url).Port);
			server.Log = true;
			Console.WriteLine("Game server on " + url + " (CDN " + server.Game.CdnUrl + ")");
			ManualResetEvent quit = new ManualResetEvent(false);
			Console.CancelKeyPress += (s, e) => { e.Cancel = true; quit.Set(); };
			using (PosixSignalRegistration.Create(PosixSignal.SIGTERM, c => { c.Cancel = true; quit.Set(); })) {
				quit.WaitOne();
			}
			server.Stop();
		}

		void Run()
		{
			while (true) {
				HttpListenerContext context;
				try {
					context = listener.GetContext();
				} catch (Exception) {
					return;		// stopped
				}
				try {
					Serve(context);
				} catch (Exception e) {
					Console.Error.WriteLine("GameServer: " + e.Message);
					context.Response.Abort();
				}
			}
		}

		void Serve(HttpListenerContext context)
		{
			string raw = context.Request.RawUrl;
			int q = raw.IndexOf('?');
			string path = q < 0 ? raw : raw.Substring(0, q);
			string query = q < 0 ? string.Empty : raw.Substring(q + 1);
			HttpListenerResponse response = context.Response;
			byte[] body;
			if (path.StartsWith("/cdn/")) {
				body = Cdn(path.Substring(5), response);
			} else {
				body = Encoding.UTF8.GetBytes(Api(context.Request, path, query, response));
				response.ContentType = "text/plain; charset=utf-8";
			}
			if (body == null) {
				response.StatusCode = 404;
				body = Encoding.UTF8.GetBytes("not found");
			}
			response.ContentLength64 = body.Length;
			response.OutputStream.Write(body, 0, body.Length);
			response.Close();
		}

		string Api(HttpListenerRequest http, string path, string query, HttpListenerResponse response)
		{
			Dictionary<string, object> answer;
			try {
				Request r = new Request();
				r.Path = path.TrimEnd('/');
				foreach (string pair in query.Split('&')) {
					int eq = pair.IndexOf('=');
					if (eq > 0) {
						r.Query[Uri.UnescapeDataString(pair.Substring(0, eq))] = Decrypt(Uri.UnescapeDataString(pair.Substring(eq + 1)));
					}
				}
				string text = new StreamReader(http.InputStream, Encoding.UTF8).ReadToEnd();
				if (text != string.Empty) {
					r.Body = (Dictionary<string, object>)GameData.ToObject(JsonDocument.Parse(Encoder.AesDecrypt2(text)).RootElement);
				}
				r.MemberNo = Decrypt(http.Headers["X-dramevio-lineapplication-mymemberno"]);
				r.MemberMid = Decrypt(http.Headers["X-dramevio-lineapplication-mymemberid"]);
				r.Session = Decrypt(http.Headers["X-dramevio-lineapplication-sessionid"]);
				List<object> data;
				string session;
				lock (Game) {
					data = Game.Handle(r, out session);
				}
				answer = new Dictionary<string, object> { { "result", "true" }, { "err_code", 0 }, { "count", data.Count }, { "data", data } };
				if (session != null) {
					response.AddHeader(SessionHeader, Encoder.AesEncrypt2(session));
				}
			} catch (Exception e) {
				int code = e is ApiError ? ((ApiError)e).Code : Game.ErrorRequest;
				answer = new Dictionary<string, object> { { "result", "false" }, { "err_code", code }, { "err_reason", e.Message } };
			}
			if (Log) {
				Console.WriteLine(path + " -> " + ((string)answer["result"] == "true" ? "ok " + answer["count"] : "error " + answer["err_code"] + " " + answer["err_reason"]));
			}
			return Encoder.AesEncrypt2(JsonSerializer.Serialize(answer));
		}

		static string Decrypt(string value)
		{
			return string.IsNullOrEmpty(value) ? string.Empty : Encoder.AesDecrypt2(value);
		}

		// a/assetlist, a/<version>/<bundle>, and other files of Data/ (event pages and banners)
		byte[] Cdn(string path, HttpListenerResponse response)
		{
			string[] parts = path.Split('/');
			if (path == "a/assetlist") {
				response.ContentType = "text/plain; charset=utf-8";
				return Encoding.UTF8.GetBytes(Encoder.AesEncrypt(Game.Data.AssetList, FileIV));
			}
			if (parts.Length == 3 && parts[0] == "a" && Game.Data.BundleNames().Contains(parts[2])) {
				response.ContentType = "application/zip";
				lock (bundles) {
					if (!bundles.ContainsKey(parts[2])) {
						bundles[parts[2]] = Bundle(parts[2]);
					}
					return bundles[parts[2]];
				}
			}
			string file = Path.GetFullPath(Path.Combine(Game.Data.Dir, "Data", Uri.UnescapeDataString(path)));
			if (!file.StartsWith(Path.Combine(Game.Data.Dir, "Data") + Path.DirectorySeparatorChar) || !File.Exists(file)) {
				return null;
			}
			response.ContentType = file.EndsWith(".png") ? "image/png" : file.EndsWith(".html") ? "text/html; charset=utf-8" : "application/octet-stream";
			return File.ReadAllBytes(file);
		}

		// a bundle is a ZIP of its files: the level bundle holds the game's level files, the art and sound bundles hold none here
		byte[] Bundle(string name)
		{
			MemoryStream stream = new MemoryStream();
			using (ZipArchive zip = new ZipArchive(stream, ZipArchiveMode.Create, true)) {
				string dir = Path.Combine(Game.Data.Dir, "Level");
				if (name == "level" && Directory.Exists(dir)) {
					foreach (string file in Directory.GetFiles(dir).OrderBy(f => f)) {
						zip.CreateEntryFromFile(file, Path.GetFileName(file));
					}
				}
			}
			return stream.ToArray();
		}
	}
}
