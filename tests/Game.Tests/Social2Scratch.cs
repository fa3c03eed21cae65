extern alias server;
using System.IO;
using System.Linq;
using server::GameServer;
using Xunit;

public class Social2Scratch
{
	[Fact]
	public void Dump()
	{
		using (GameRun run = new GameRun())
		{
			User user = run.ReturningAt(6);
			long[] hs = ((string)user.Rec["RoundHighScore"]).Split(',').Select(long.Parse).ToArray();
			hs[6] = 1;
			user.Rec["RoundHighScore"] = string.Join(",", hs);
			user.Rec["Exp"] = 99L;
			User friend = run.Server.Game.Users[1];
			long[] fh = ((string)friend.Rec["RoundHighScore"]).Split(',').Select(long.Parse).ToArray();
			fh[6] = 5;
			friend.Rec["RoundHighScore"] = string.Join(",", fh);
			string seen = run.Play(GameRun.ToPlay(GameRun.Shoot, new[] { "frames 600" }, GameRun.Shoot, new[] { "frames 2000", "press btn_infobg", "frames 90", "screen", "press btn_OK", "frames 120", "screen", "press btn_OK", "frames 120", "screen", "frames 400", "screen", "press btn_next", "frames 200", "screen", "frames 200", "screen", "press btn_infobg", "frames 90", "screen", "press btn_OK", "frames 120", "screen", "press btn_OK", "frames 120", "frames 200", "press btn_infomedal", "frames 90", "screen", "press btn_announce", "frames 120", "screen", "press btn_OK", "frames 120", "screen", "frames 200", "screen", "frames 300", "screen" }));
			File.WriteAllText("/tmp/social2/dump1.txt", seen);
			File.WriteAllText("/tmp/social2/mails1.txt", string.Join("\n", run.Server.Game.Mails.Select(m => m.From + ">" + m.To + ":" + m.SendKind + ":" + m.GetKind + "=" + m.Count)) + "\nposts " + user.TimeLinePosts);
		}
	}
}
public class Social2Scratch5
{
	[Fact]
	public void Dump5()
	{
		using (GameRun run = new GameRun())
		{
			User user = run.ReturningAt(5);
			string seen = run.Play(GameRun.ToPlay(GameRun.Shoot, new[] { "frames 600" }, GameRun.Shoot, new[] { "frames 2400", "screen", "press btn_next", "frames 200", "screen", "press btn_infobg", "frames 90", "screen", "press btn_OK", "frames 120", "screen", "press btn_OK", "frames 200", "screen" }));
			File.WriteAllText("/tmp/social2/dump5.txt", seen);
			File.WriteAllText("/tmp/social2/mails5.txt", string.Join("\n", run.Server.Game.Mails.Select(m => m.From + ">" + m.To + ":" + m.SendKind + ":" + m.GetKind + "=" + m.Count)) + "\nposts " + user.TimeLinePosts + " " + user.Rec["RoundCleared"].ToString().Substring(0, 20));
		}
	}
}
