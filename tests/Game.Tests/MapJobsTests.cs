using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using Xunit;

public class MapJobsTests
{
	static string Raw(GameRun run, params string[] commands)
	{
		int port = (int)typeof(GameRun).GetField("port", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(run);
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
			return output + "\nEXIT " + player.ExitCode;
		}
	}

	[Fact]
	public void Scratch()
	{
		using (GameRun run = new GameRun())
		{
			if (File.Exists("/tmp/mapjobs/returning")) run.Returning();
			if (File.Exists("/tmp/mapjobs/tl"))
				foreach (var u in run.Server.Game.Users.Values.Where(u => u.Session != null)) u.Rec["TutorialLevel"] = long.Parse(File.ReadAllText("/tmp/mapjobs/tl").Trim());
			if (File.Exists("/tmp/mapjobs/boost"))
				foreach (var u in run.Server.Game.Users.Values.Where(u => u.Session != null)) { u.Rec["BoostItemOpened"] = 1L; u.MedalFree = 5000; }
			string[] cmds = File.ReadAllLines("/tmp/mapjobs/cmds.txt");
			File.WriteAllText("/tmp/mapjobs/raw.txt", Raw(run, cmds));
			File.WriteAllText("/tmp/mapjobs/dec.txt", (string)typeof(GameRun).GetMethod("Decode", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { File.ReadAllText("/tmp/mapjobs/raw.txt") }));
			File.WriteAllText("/tmp/mapjobs/rec.txt", string.Join("\n", run.Server.Game.Users.Values.Where(u => u.Session != null).SelectMany(u => u.Rec.Select(kv => kv.Key + "=" + kv.Value).Concat(new[] { "Medal=" + u.MedalFree + "," + u.MedalPay, "Crystal=" + u.CrystalFree + "," + u.CrystalPay }))));
		}
	}
}
