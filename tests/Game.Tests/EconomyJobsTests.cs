extern alias server;
using System.IO;
using System.Linq;
using Xunit;

public class EconomyJobsTests
{
	static string Raw(GameRun run, string[] commands)
	{
		var start = new System.Diagnostics.ProcessStartInfo("dotnet", "\"" + Path.Combine(System.AppContext.BaseDirectory, "Player.dll") + "\"");
		start.RedirectStandardInput = start.RedirectStandardOutput = true;
		start.UseShellExecute = false;
		int port = int.Parse(typeof(GameRun).GetField("port", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(run).ToString());
		start.Environment["GAME_SERVER_URL"] = "http://127.0.0.1:" + port;
		start.Environment["UNITY_DATA_PATH"] = run.DataPath;
		start.Environment["LINE_LOGIN_TYPE"] = run.LoginType;
		using (var player = System.Diagnostics.Process.Start(start))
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
			if (File.Exists("/tmp/economy/energy.txt"))
				foreach (var u in run.Server.Game.Users.Values.Where(u => u.Session != null))
				{
					u.Rec["RoundCleared"] = "1,1,1," + string.Join(",", Enumerable.Repeat("0", 997));
					u.Rec["PaddleHave"] = "1,1," + string.Join(",", Enumerable.Repeat("0", 198));
					u.Rec["PaddleLevel"] = "1,1," + string.Join(",", Enumerable.Repeat("0", 198));
				}
			string seen = run.Play(GameRun.ToMap.Concat(File.ReadAllLines("/tmp/economy/cmds.txt")).ToArray());
			foreach (var u in run.Server.Game.Users.Values.Where(u => u.Session != null))
				seen += "\nSTATE " + u.CrystalPay + "/" + u.CrystalFree + " " + u.MedalPay + "/" + u.MedalFree + " " + string.Join(";", u.Rec.Select(kv => kv.Key + "=" + kv.Value));
			File.WriteAllText("/tmp/economy/out.txt", seen);
			if (File.Exists("/tmp/economy/raw.txt")) File.WriteAllText("/tmp/economy/rawout.txt", Raw(run, GameRun.ToMap.Concat(File.ReadAllLines("/tmp/economy/raw.txt")).ToArray()));
		}
	}
}
