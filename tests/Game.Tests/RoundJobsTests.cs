/*
 * Plays whole rounds through GameRun, mostly round 6 set up by ReturningAt, and checks the dumped
 * screens and the comma-separated per-round records the server keeps for the player.
 * GameRun.ToPlay and ToRound build the way into a round. Each test adds shots, long frame waits
 * and dialog presses to reach a clear, a time-out with its continue offers, a ranking result or a
 * pause. The User that ReturningAt returns is kept and read after Play to see what the round
 * saved.
 */
extern alias server;
using System.Linq;
using server::GameServer;
using Xunit;

public class RoundJobsTests
{
	/// <summary>
	/// Parses one entry of a comma-separated record: for "0,0,1", index 2 gives 1. The key must
	/// hold a string with at least index+1 numeric entries, or the split or the parse throws.
	/// </summary>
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
			// The pause shows retry, and toggling the BGM switch shows toggle_off_bg. Closing
			// resumes play with ig_pause. Pausing again and retrying goes back to the map with the
			// set-up's start button.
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

	/// <summary>
	/// Both locales must save the same clear: entry 6 of RoundCleared set to 1, stars and high
	/// score above zero, and more free medals than before the round.
	/// </summary>
	[Theory]
	[InlineData(null)]
	[InlineData("de_DE.UTF-8")]	// a device that writes its numbers "0,5"
	public void BossIsDefeatedAndTheClearIsSaved(string locale)
	{
		using (GameRun run = new GameRun())
		{
			run.Locale = locale;
			User user = run.ReturningAt(6);
			long medals = user.MedalFree;
			// Two shots 600 frames apart, then 2400 frames for the boss to be defeated before the
			// clear screen is dumped and btn_next returns to the map.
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

	// from the map: the round's set-up and start, then the paddle moved to the left edge, away from the enemy bullets
	static readonly string[] Away = GameRun.ToRound.Take(11).Concat(new[] { "drag 396 900 40 900" }).ToArray();

	/// <summary>
	/// Away keeps the paddle clear of bullets, so after 4000 frames the round runs out of time. The
	/// first continue is free; the second, offered when the added time runs out, costs 5 free
	/// crystals. ContinueCount reads 1 after both.
	/// </summary>
	[Fact]
	public void ContinueIsFreeOnceThenPaidInCrystals()
	{
		using (GameRun run = new GameRun())
		{
			User user = run.ReturningAt(6);
			long crystals = user.CrystalFree;
			string seen = run.Play(GameRun.ToMap.Concat(Away).Concat(new[] { "frames 4000", "screen", "press btn_continue_off", "frames 2100", "screen",
				"press btn_continue_off", "frames 300", "screen" }).ToArray());
			string[] screens = seen.Split("scene ").Skip(1).ToArray();
			Assert.Contains("タイムを　3　0　秒　追加", screens[0]);
			Assert.Contains("continue_icon_free", screens[0]);
			Assert.Contains("btn_continue_off", screens[1]);
			Assert.DoesNotContain("continue_icon_free", screens[1]);
			Assert.DoesNotContain("btn_continue_off", screens[2]);
			Assert.Contains("ig_pause", screens[2]);
			Assert.Equal(1L, user.Rec["ContinueCount"]);
			Assert.Equal(crystals - 5, user.CrystalFree);
		}
	}

	[Fact]
	public void ShortOfCrystalsOffersTheShopAndGivingUpEndsTheRound()
	{
		using (GameRun run = new GameRun())
		{
			User user = run.ReturningAt(6);
			// With ContinueCount preset to 1 and no crystals, the continue press raises the
			// short-of-crystals dialog and OK offers the shop; closing both leads to the game-over
			// screen.
			user.Rec["ContinueCount"] = 1L;
			user.CrystalFree = 0;
			string seen = run.Play(GameRun.ToMap.Concat(Away).Concat(new[] { "frames 4000", "press btn_continue_off", "frames 120", "screen", "press btn_OK", "frames 120", "screen",
				"press btn_close", "frames 120", "press close_btn", "frames 400", "screen", "press btn_map", "frames 300", "screen" }).ToArray());
			string[] screens = seen.Split("scene ").Skip(1).ToArray();
			Assert.Contains("クリスタルが足りません。", screens[0]);
			Assert.Contains("クリスタルを購入できます。", screens[1]);
			Assert.Contains("gameover_title", screens[2]);
			Assert.StartsWith("SceneMap", screens[3]);
			// Giving up leaves entry 6 of RoundCleared at 0 and the crystals untouched.
			Assert.Equal(0, At(user, "RoundCleared", 6));
			Assert.Equal(0L, user.CrystalFree);
		}
	}

	[Fact]
	public void RankingStageSetsTheScoreAndTellsOvertakenFriends()
	{
		using (GameRun run = new GameRun())
		{
			User user = run.ReturningAt(6);
			user.Rec["RankingStageOpened"] = 1L;
			// Ten shots, 600 frames apart, build the ranking stage's score before the paddle is
			// dragged aside and 8000 frames let the round end.
			string[] play = Enumerable.Repeat(GameRun.Shoot.Concat(new[] { "frames 600" }), 10).SelectMany(c => c).ToArray();
			// Pressing btn_japan_off turns it to btn_japan_on in the first dump before the set-up
			// opens.
			string seen = run.Play(GameRun.ToMap.Concat(new[] { "frames 200", "press btn_rankingmode", "frames 200", "press btn_japan_off", "frames 120", "screen",
				"press btn_setup", "frames 120", "press btn_start_off", "frames 250" }).Concat(play).Concat(new[] { "drag 396 900 40 900", "frames 8000", "screen",
				"press close_btn", "frames 600", "press close_btn", "frames 200", "screen", "press btn_map", "frames 300", "press close_btn", "frames 300", "screen",
				"press btn_inform_small", "frames 200", "screen", "press btn_announce", "frames 300", "screen", "press btn_OK", "frames 300", "press btn_close", "frames 400", "screen" }).ToArray());
			string[] screens = seen.Split("scene ").Skip(1).ToArray();
			Assert.Contains("btn_japan_on", screens[0]);
			Assert.Contains("ハイスコアをさらに", screens[1]);
			Assert.Contains("score_bg", screens[2]);
			Assert.Contains("text 282 プレイヤー\ntext 422 たろう", screens[3]);
			Assert.Contains("ランクアップしたことを", screens[4]);
			Assert.Contains("お知らせが完了しました。", screens[5]);
			Assert.StartsWith("SceneMap", screens[6]);
			Assert.True((long)user.Rec["RankingHighScoreTotal"] > 0);
			Assert.Equal(1L, user.Rec["RankingStagePlayCount"]);
			// Besides the saved total and one play counted, telling the overtaken friend leaves a
			// SendKind 106 mail addressed to the player.
			Assert.Contains(run.Server.Game.Mails, m => m.To == user.Id && m.SendKind == 106);
		}
	}

	[Fact]
	public void NewPlayerClearsTheTutorialRoundAndTheTutorialLevelIsSaved()
	{
		using (GameRun run = new GameRun())
		{
			// Three pages, a 420-frame wait into the tutorial round, two more pages, then three
			// shots 900 frames apart clear it.
			string[] page = { "tap 396 950", "frames 5", "tap 396 950", "frames 60" };
			string[] shoot = GameRun.Shoot.Concat(new[] { "frames 900" }).ToArray();
			string seen = run.Play(GameRun.Start.Concat(page).Concat(page).Concat(page).Concat(new[] { "frames 420", "screen" }).Concat(page).Concat(page)
				.Concat(shoot).Concat(shoot).Concat(shoot).Concat(new[] { "screen", "press btn_next", "frames 400", "screen" }).ToArray());
			string[] screens = seen.Split("scene ").Skip(1).ToArray();
			User user = run.Server.Game.Users.Values.Single(u => u.Session != null);
			Assert.Contains("invader_normal", screens[0]);
			Assert.Contains("stageclear_title", screens[1]);
			Assert.Contains("btn_next", screens[1]);
			Assert.StartsWith("SceneMap", screens[2]);
			// Clearing the tutorial round raises TutorialLevel from 0 to 1 and marks round 1 in
			// RoundCleared.
			Assert.Equal(1L, user.Rec["TutorialLevel"]);
			Assert.Equal(1, At(user, "RoundCleared", 1));
		}
	}
}
