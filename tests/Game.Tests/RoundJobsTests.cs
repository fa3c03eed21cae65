extern alias server;
using System.Linq;
using server::GameServer;
using Xunit;

public class RoundJobsTests
{
	static long At(User user, string key, int index)
	{
		return long.Parse(((string)user.Rec[key]).Split(',')[index]);
	}

	[Fact]
	public void PauseTurnsBgmOffAndRetriesTheRound()
	{
		using (GameRun run = new GameRun())
		{
			run.ReturningAt(6);
			string seen = run.Play(GameRun.ToPlay(new[] { "press ig_pause", "frames 60", "screen", "press toggle_on_bg", "frames 30", "screen",
				"press btn_close", "frames 60", "screen", "press ig_pause", "frames 60", "press btn_retry", "frames 300", "screen" }));
			string[] screens = seen.Split("scene ").Skip(1).ToArray();
			Assert.StartsWith("SceneGame", screens[0]);
			Assert.Contains("btn_map btn_retry", screens[0]);
			Assert.DoesNotContain("toggle_off_bg", screens[0]);
			Assert.Contains("toggle_off_bg", screens[1]);
			Assert.DoesNotContain("btn_retry", screens[2]);
			Assert.Contains("ig_pause", screens[2]);
			Assert.StartsWith("SceneMap", screens[3]);
			Assert.Contains("btn_start_off", screens[3]);
		}
	}

	[Fact]
	public void BossIsDefeatedAndTheClearIsSaved()
	{
		using (GameRun run = new GameRun())
		{
			User user = run.ReturningAt(6);
			long medals = user.MedalFree;
			string seen = run.Play(GameRun.ToPlay(GameRun.Shoot, new[] { "frames 600" }, GameRun.Shoot, new[] { "frames 2400", "screen", "press btn_next", "frames 400", "screen" }));
			string[] screens = seen.Split("scene ").Skip(1).ToArray();
			Assert.Contains("stageclear_title", screens[0]);
			Assert.Contains("icon_star_a", screens[0]);
			Assert.StartsWith("SceneMap", screens[1]);
			Assert.Equal(1, At(user, "RoundCleared", 6));
			Assert.True(At(user, "RoundGetStar", 6) > 0);
			Assert.True(At(user, "RoundHighScore", 6) > 0);
			Assert.True(user.MedalFree > medals);
		}
	}
}
