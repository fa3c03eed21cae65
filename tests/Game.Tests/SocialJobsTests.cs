extern alias server;
using System.IO;
using System.Linq;
using server::GameServer;
using Xunit;

public class SocialJobsTests
{
	static User Player(GameRun run) { return run.Server.Game.Users.Values.Single(u => u.Session != null); }

	static string[] Map(params string[] more) { return GameRun.ToMap.Concat(more).ToArray(); }

	static string Raw(GameRun run, string[] commands)
	{
		int port = (int)typeof(GameRun).GetField("port", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(run);
		System.Diagnostics.ProcessStartInfo start = new System.Diagnostics.ProcessStartInfo("dotnet", "\"" + Path.Combine(System.AppContext.BaseDirectory, "Player.dll") + "\"");
		start.RedirectStandardInput = start.RedirectStandardOutput = true;
		start.UseShellExecute = false;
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
			Player(run).Rec["Energy"] = 0L;
			File.WriteAllText("/tmp/social/ep.txt", Raw(run, Map("tap 396 741", "frames 90", "screen", "press btn_start", "frames 90", "screen")));
		}
	}
}
