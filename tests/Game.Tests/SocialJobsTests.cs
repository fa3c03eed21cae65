extern alias server;
using System.IO;
using System.Linq;
using server::GameServer;
using Xunit;

public class SocialJobsTests
{
	static User Player(GameRun run) { return run.Server.Game.Users.Values.Single(u => u.Session != null); }

	[Fact]
	public void Scratch()
	{
		using (GameRun run = new GameRun())
		{
			File.WriteAllText("/tmp/social/load.txt", run.Play("frames 600", "tap 396 568", "frames 60", "screen", "press btn_ar_right", "frames 30", "screen", "press btn_ar_right", "frames 30", "screen", "press btn_ar_left", "frames 30", "screen", "frames 1000", "screen"));
			foreach (var u in run.Server.Game.Users.Values.Where(u => u.Session != null))
				u.Rec["TutorialLevel"] = 3L;
			User p = Player(run);
			p.Rec["LoginDate"] = (long)p.Rec["LoginDate"] - 86400;
			var req = new Request { Path = "/ranking/setdata", MemberNo = "" + p.Id, Session = p.Session };
			req.Query["RankingScore"] = "9000"; req.Query["UserName"] = "プレ******";
			run.Server.Game.Handle(req, out _);
			run.Server.Game.EndRankingPeriod();
			File.WriteAllText("/tmp/social/ret.txt", run.Play("frames 600", "tap 396 568", "frames 1200", "screen", "press btn_close", "frames 120", "screen", "press btn_close", "frames 120", "screen", "press btn_shop", "frames 200", "screen", "press btn_close", "frames 200", "screen", "press btn_eventconf_off", "frames 10", "screen", "press btn_close", "frames 200", "screen", "press btn_japan_off", "frames 60", "screen", "press btn_close", "frames 200", "screen", "press btn_close", "frames 200", "screen", "press btn_close", "frames 200", "screen", "press btn_close", "frames 200", "screen", "press btn_close", "frames 200", "screen", "press btn_close", "frames 200", "screen", "tap 396 568", "frames 300", "screen"));
			File.WriteAllText("/tmp/social/ret2.txt", run.Play("frames 600", "tap 396 568", "frames 1200", "screen"));
			File.WriteAllText("/tmp/social/mails.txt", string.Join("\n", run.Server.Game.Mails.Select(m => m.Id + " to" + m.To + " from" + m.From + " k" + m.SendKind + " g" + m.GetKind + " c" + m.Count + " open" + m.Open)));
		}
	}
}
