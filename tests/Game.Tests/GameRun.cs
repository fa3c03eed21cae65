extern alias server;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using server::GameServer;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// The game as its player runs it: the game server stand-in in this process, the Player in another,
// fed with the Player's commands. Each Play() is one start of the game on the same device and server.
public class GameRun : IDisposable
{
	public Server Server;
	public string DataPath;
	public string LoginType;
	public string Locale;
	int port;
	static string[] font;

	public GameRun(string loginType = "line")
	{
		// Binding to port 0 lets the OS pick a free loopback port. The probe is stopped before the
		// server starts, so the server can take that port.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		Server = Server.Start(port);
		// Each run gets its own data folder, so Player saves never carry over between tests.
		// Dispose deletes it.
		DataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(DataPath);
		LoginType = loginType;
	}

	// runs the steps from the start of the game and gives what the Player printed, each `screen`
	// with its text lines ("text <y> <letters>") and the names of its other sprites. A step is a
	// Player command, or an Action run here once the Player has done the commands before it.
	public string Play(params object[] steps)
	{
		ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Player.dll") + "\"");
		start.RedirectStandardInput = start.RedirectStandardOutput = true;
		start.UseShellExecute = false;
		// These variables are how the Player process learns the server address, where to save, and
		// how to log in.
		start.Environment["GAME_SERVER_URL"] = "http://127.0.0.1:" + port;
		start.Environment["UNITY_DATA_PATH"] = DataPath;
		start.Environment["LINE_LOGIN_TYPE"] = LoginType;
		// When Locale is null, LC_ALL is left unset and the Player keeps this process's locale.
		if (Locale != null)
			start.Environment["LC_ALL"] = Locale;
		using (Process player = Process.Start(start))
		{
			List<string> lines = new List<string>();
			int screens = 0;
			// Output arrives on a reader thread, so every read of `lines` takes the same lock.
			player.OutputDataReceived += (sender, e) => { if (e.Data != null) lock (lines) lines.Add(e.Data); };
			player.BeginOutputReadLine();
			foreach (object step in steps)
			{
				if (step is Action)
				{
					// An Action first asks for a screen. It then waits until the Player has
					// printed that many `scene ` lines, which means every command before it has
					// run. The wait also ends if the Player exits.
					player.StandardInput.WriteLine("screen");
					player.StandardInput.Flush();
					screens++;
					while (!player.HasExited && Count(lines, "scene ") < screens) System.Threading.Thread.Sleep(10);
					((Action)step)();
				}
				else
				{
					// Screens asked for by plain commands count too. Otherwise a later Action
					// would stop waiting on an earlier screen.
					if (((string)step).StartsWith("screen")) screens++;
					player.StandardInput.WriteLine((string)step);
				}
			}
			// quit, then closing stdin, then waiting for exit ensures all output has been read
			// before it is decoded.
			player.StandardInput.WriteLine("quit");
			player.StandardInput.Close();
			player.WaitForExit();
			lock (lines) return Decode(string.Join("\n", lines));
		}
	}

	static int Count(List<string> lines, string start)
	{
		lock (lines) return lines.Count(l => l.StartsWith(start));
	}

	// the commands that take a new player from the start to the first tutorial's scenario
	public static readonly string[] Start = { "frames 600", "tap 396 568", "frames 1200" };

	// the commands that take a returning player from the start past the two event notices and the title to the map
	public static readonly string[] ToMap = { "frames 600", "tap 396 568", "frames 1200", "press btn_close", "frames 120", "press btn_close", "frames 300", "tap 396 568", "frames 300" };

	// from the map: the focused round's instruction, set up, start, past the area story and the slingshot hint
	public static readonly string[] ToRound = { "frames 200", "press focus_icon", "frames 200", "press window_message", "frames 60", "press window_message", "frames 60",
		"press btn_setup", "frames 120", "press btn_start_off", "frames 200", "press btn_skip", "frames 300",
		"frames 60", "press window_message", "frames 60", "press window_message", "frames 60" };

	// pull the slingshot back from the paddle and let go
	public static readonly string[] Shoot = { "drag 396 900 396 960", "frames 60", "drag 396 900 396 960" };

	// makes this device a player who has done the tutorials: the first start creates the account,
	// then the server's record is moved on as the tutorial round would
	public User Returning()
	{
		Play(Start);
		// Only this device's account has a session. The server's other users are friends without
		// one.
		User player = Server.Game.Users.Values.Single(u => u.Session != null);
		player.Rec["TutorialLevel"] = 3L;
		return player;
	}

	// a returning player who has cleared the rounds before this one
	public User ReturningAt(int round)
	{
		User player = Returning();
		// One flag per round, comma-separated. For example, round 6 gives "1,1,1,1,1,1,0,…":
		// rounds 0–5 are cleared and round 6 is the first one not cleared.
		player.Rec["RoundCleared"] = string.Join(",", Enumerable.Range(0, 1000).Select(i => i < round ? "1" : "0"));
		return player;
	}

	// the commands from the start to the round after the cleared ones, then the given ones
	public static object[] ToPlay(params object[][] parts)
	{
		return ToMap.Concat(ToRound).Concat(parts.SelectMany(p => p)).ToArray();
	}

	// the last screen of a transcript
	public static string Last(string transcript)
	{
		// If there is no `scene ` line, the result is empty.
		int at = transcript.LastIndexOf("scene ");
		return at < 0 ? string.Empty : transcript.Substring(at);
	}

	static string Decode(string output)
	{
		// The font table is read once per process. The first tab-separated field of each line is
		// the letter for that sprite index.
		if (font == null)
			font = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", "Font", "fontletter.txt")).Select(l => l.Split('\t')[0]).ToArray();
		List<string> result = new List<string>();
		SortedDictionary<int, SortedDictionary<int, string>> rows = new SortedDictionary<int, SortedDictionary<int, string>>();
		List<string> sprites = new List<string>();
		Action flush = () => {
			// Rows are in ascending y and letters in ascending x. For example, letters at y 593
			// become "text 593 ステージ進行度1".
			foreach (var row in rows) result.Add("text " + row.Key + " " + string.Concat(row.Value.Values));
			if (sprites.Count > 0) result.Add("sprites " + string.Join(" ", sprites));
			rows.Clear();
			sprites.Clear();
		};
		foreach (string line in output.Split('\n'))
		{
			// fontletter_<index>, then three numbers. Only the second (x) and third (y) are used.
			Match m = Regex.Match(line, @"^sprite fontletter_(\d+) -?\d+ (-?\d+) (-?\d+)");
			if (m.Success)
			{
				int y = int.Parse(m.Groups[3].Value), x = int.Parse(m.Groups[2].Value), i = int.Parse(m.Groups[1].Value);
				if (!rows.ContainsKey(y)) rows[y] = new SortedDictionary<int, string>();
				// An index past the end of the table shows as "?" rather than throwing.
				rows[y][x] = i < font.Length ? font[i] : "?";
			}
			else if (line.StartsWith("sprite "))
				sprites.Add(line.Split(' ')[1]);
			else
			{
				// Any line that is not a sprite ends the current group of text and sprites. Blank
				// lines are dropped.
				flush();
				if (line.Trim().Length > 0) result.Add(line.TrimEnd());
			}
		}
		flush();
		return string.Join("\n", result);
	}

	public void Dispose()
	{
		Server.Stop();
		// If the folder is still in use, it is left behind rather than failing the test.
		try { Directory.Delete(DataPath, true); } catch (IOException) { }
	}
}
