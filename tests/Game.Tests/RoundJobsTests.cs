using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

public class RoundJobsTests
{
	static string Raw(GameRun run, string[] commands)
	{
		int port = (int)typeof(GameRun).GetField("port", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(run);
		ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Player.dll") + "\"");
		start.RedirectStandardInput = start.RedirectStandardOutput = true;
		start.UseShellExecute = false;
		start.Environment["GAME_SERVER_URL"] = "http://127.0.0.1:" + port;
		start.Environment["UNITY_DATA_PATH"] = run.DataPath;
		start.Environment["LINE_LOGIN_TYPE"] = run.LoginType;
		using (Process player = Process.Start(start))
		{
			player.StandardInput.Write(string.Join("\n", commands) + "\nquit\n");
			player.StandardInput.Close();
			string output = player.StandardOutput.ReadToEnd();
			player.WaitForExit();
			return output;
		}
	}

	[Fact]
	public void Scratch()
	{
		using (GameRun run = new GameRun())
		{
			run.Returning();
			foreach (var u in run.Server.Game.Users.Values.Where(u => u.Session != null))
				u.Rec["RoundCleared"] = string.Join(",", Enumerable.Range(0, 1000).Select(i => i < 12 ? "1" : "0"));
			string[] cmds = File.ReadAllLines("/tmp/rj/cmds.txt");
			File.WriteAllText("/tmp/rj/raw.txt", Raw(run, GameRun.ToMap.Concat(cmds).ToArray()));
			File.WriteAllText("/tmp/rj/out.txt", (string)typeof(GameRun).GetMethod("Decode", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).Invoke(null, new object[] { File.ReadAllText("/tmp/rj/raw.txt") }));
			File.WriteAllText("/tmp/rj/state.txt", System.Text.Json.JsonSerializer.Serialize(run.Server.Game.Users.Values.Select(u => u.Rec)));
		}
	}
}
