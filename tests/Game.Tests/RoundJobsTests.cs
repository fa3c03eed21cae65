extern alias server;
using System.Linq;
using server::GameServer;
using Xunit;

public class RoundJobsTests
{
	// from the map: the focused round's instruction, set up, start, past the area story and the slingshot hint
	static readonly string[] ToRound = { "frames 200", "press focus_icon", "frames 200", "press window_message", "frames 60", "press window_message", "frames 60",
		"press btn_setup", "frames 120", "press btn_start_off", "frames 200", "press btn_skip", "frames 300",
		"frames 60", "press window_message", "frames 60", "press window_message", "frames 60" };

	// pull the slingshot back from the paddle and let go
	static readonly string[] Shoot = { "drag 396 900 396 960", "frames 60", "drag 396 900 396 960" };

	// a returning player who has cleared the rounds before this one, started at it
	static User Player(GameRun run, int round)
	{
		run.Returning();
		User user = run.Server.Game.Users.Values.Single(u => u.Session != null);
		user.Rec["RoundCleared"] = string.Join(",", Enumerable.Range(0, 1000).Select(i => i < round ? "1" : "0"));
		return user;
	}

	static string[] Cmds(params string[][] parts)
	{
		return GameRun.ToMap.Concat(ToRound).Concat(parts.SelectMany(p => p)).ToArray();
	}

	static long At(User user, string key, int index)
	{
		return long.Parse(((string)user.Rec[key]).Split(',')[index]);
	}

	[Fact]
	public void PauseTurnsBgmOffAndRetriesTheRound()
	{
		using (GameRun run = new GameRun())
		{
			Player(run, 6);
			string seen = run.Play(Cmds(new[] { "press ig_pause", "frames 60", "screen", "press toggle_on_bg", "frames 30", "screen",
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
			User user = Player(run, 6);
			long medals = user.MedalFree;
			string seen = run.Play(Cmds(Shoot, new[] { "frames 600" }, Shoot, new[] { "frames 2400", "screen", "press btn_next", "frames 400", "screen" }));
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
