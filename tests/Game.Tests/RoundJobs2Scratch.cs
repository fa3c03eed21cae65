extern alias server;
using System.IO;
using System.Linq;
using server::GameServer;
using Xunit;

public class RoundJobs2Scratch
{
	static readonly string[] Away = GameRun.ToRound.Take(11).Concat(new[] { "screen", "drag 396 900 40 900", "frames 300", "screen" }).ToArray();
	[Fact]
	public void Rank()
	{
		using (GameRun run = new GameRun())
		{
			User user = run.ReturningAt(6);
			user.Rec["RankingStageOpened"] = 1L;
			string seen = run.Play(GameRun.ToMap.Concat(new[] { "frames 200", "press btn_rankingmode", "frames 200", "press btn_setup", "frames 120", "press btn_start_off", "frames 250", "screen", "drag 396 900 40 900", "frames 300", "screen", "frames 1200", "screen", "frames 1200", "screen", "frames 1200", "screen", "frames 2400", "screen", "frames 2400", "screen", "frames 2400", "screen" }).ToArray());
			File.WriteAllText("/tmp/roundjobs2-rank.txt", seen);
		}
	}
	[Theory]
	[InlineData(3)]
	public void Fail(int round)
	{
		using (GameRun run = new GameRun())
		{
			User user = run.ReturningAt(round);
			string seen = run.Play(GameRun.ToMap.Concat(Away).Concat(new[] { "frames 1200", "screen", "frames 1200", "screen", "frames 1200", "screen" }).ToArray());
			File.WriteAllText("/tmp/roundjobs2-fail" + round + ".txt", seen);
		}
	}
}
