/*
 * Drives the game client through GameRun with scripted command lists (taps, presses, drags, frame
 * waits, the back key and screen dumps), then checks the dumped screens and the server-side User
 * record of the logged-in player. Command arrays are built by concatenation with Then and Pages.
 * Screens cuts each screen command's dump out of the transcript, so screens[i] is the i-th dump.
 * All tests but one call Returning first; the one that does not plays from GameRun.Start as a new
 * player.
 */
extern alias server;
using System.Collections.Generic;
using System.Linq;
using server::GameServer;
using Xunit;

// The title, the tutorials, the stage map, preparing a round and quitting, as the player does them.
public class MapJobsTests
{
	// one tap on the scenario window shows the whole page, the next turns it
	static readonly string[] Page = { "tap 396 950", "frames 5", "tap 396 950", "frames 60" };

	/// <summary>
	/// Returns a new array, start followed by commands, and leaves both inputs as they are, so
	/// shared sequences such as GameRun.ToMap and ToSetUp can be reused by every test.
	/// </summary>
	static string[] Then(string[] start, params string[] commands)
	{
		return start.Concat(commands).ToArray();
	}

	/// <summary>
	/// Flattens count copies of Page, so Pages(3) is 12 commands that read three scenario pages and
	/// Pages(0) is empty. ToSetUp calls this during static initialization, and initializers run in
	/// textual order, so Page has to stay declared above ToSetUp.
	/// </summary>
	static string[] Pages(int count)
	{
		return Enumerable.Repeat(Page, count).SelectMany(p => p).ToArray();
	}

	// the screens of a transcript, each from its `scene` line
	static List<string> Screens(string transcript)
	{
		// Skip(1) drops whatever the transcript holds before the first scene marker, so each
		// element starts with the scene name, for example "SceneMap …", which the StartsWith
		// checks rely on.
		return transcript.Split("scene ").Skip(1).ToList();
	}

	static User Player(GameRun run)
	{
		// The logged-in player is the one user with a session; Single throws if no user has one or
		// if several do.
		return run.Server.Game.Users.Values.Single(u => u.Session != null);
	}

	// from the map, round 1 opens its instruction (its first-time tutorial read through), then the set up
	static readonly string[] ToSetUp = Then(Then(GameRun.ToMap, "tap 396 741", "frames 60"), Then(Pages(3), "press btn_setup", "frames 60"));

	/// <summary>
	/// Takes only the first seven ToMap commands, then dumps the title twice around a 60-frame wait
	/// before this test's own tap at 396 568 and a 300-frame wait lead to the map.
	/// </summary>
	[Fact]
	public void TitleTapGoesToTheMap()
	{
		using (GameRun run = new GameRun())
		{
			run.Returning();
			List<string> screens = Screens(run.Play(Then(GameRun.ToMap.Take(7).ToArray(), "screen", "frames 60", "screen", "tap 396 568", "frames 300", "screen")));
			Assert.StartsWith("SceneTitle", screens[0]);
			Assert.StartsWith("SceneTitle", screens[1]);
			// Splitting on spaces and newlines checks for a whole token "title", which the
			// SceneTitle prefix alone would not match.
			Assert.Contains("title", screens[1].Split(' ', '\n'));
			Assert.StartsWith("SceneMap", screens[2]);
			Assert.Contains("stageicon_0", screens[2]);
		}
	}

	/// <summary>
	/// Without Returning, the run starts as a new player, so GameRun.Start leads straight into the
	/// first tutorial dialog, and three pages later the tutorial round is playing.
	/// </summary>
	[Fact]
	public void NewPlayerReadsTheFirstTutorialIntoTheTutorialRound()
	{
		using (GameRun run = new GameRun())
		{
			List<string> screens = Screens(run.Play(Then(Then(GameRun.Start, "screen"), Then(Pages(3), "frames 120", "screen"))));
			Assert.Contains("ようこそ！わたしはナビゲーターです。", screens[0]);
			Assert.StartsWith("SceneGame", screens[1]);
			Assert.Contains("paddleC000", screens[1]);
			// Rec values are boxed objects. TutorialPlayed is a comma-separated flag string whose
			// first entry turns 1, and the level has to be compared as 0L because a boxed int 0
			// would not equal the stored long.
			Assert.StartsWith("1,", (string)Player(run).Rec["TutorialPlayed"]);
			Assert.Equal(0L, Player(run).Rec["TutorialLevel"]);
		}
	}

	[Fact]
	public void TutorialGachaRaisesTheTutorialLevel()
	{
		using (GameRun run = new GameRun())
		{
			run.Returning();
			// Starting from level 2, reading the map's five tutorial pages raises the level to 3
			// and sets entry 6 of TutorialPlayed.
			Player(run).Rec["TutorialLevel"] = 2L;
			List<string> screens = Screens(run.Play(Then(Then(GameRun.ToMap, "screen"), Then(Pages(5), "screen"))));
			Assert.Contains("パドルを選んで、強くなりましょう。", screens[0]);
			Assert.Contains("btn_characterset", screens[1]);
			Assert.Equal(3L, Player(run).Rec["TutorialLevel"]);
			Assert.Equal("1", ((string)Player(run).Rec["TutorialPlayed"]).Split(',')[6]);
		}
	}

	/// <summary>
	/// Replaying from the options window and skipping closes the message window back on the options
	/// screen, where btn_tutorial is still shown, and sets entry 1 of TutorialPlayed.
	/// </summary>
	[Fact]
	public void OptionsReplaysTheTutorialAndSkipEndsIt()
	{
		using (GameRun run = new GameRun())
		{
			run.Returning();
			List<string> screens = Screens(run.Play(Then(GameRun.ToMap, "press btn_mpset", "frames 60", "press btn_tutorial", "frames 120", "screen", "press btn_skip", "frames 120", "screen")));
			Assert.Contains("遊び方のおさらいです。", screens[0]);
			Assert.Contains("btn_skip", screens[0]);
			Assert.DoesNotContain("window_message", screens[1]);
			Assert.Contains("btn_tutorial", screens[1]);
			Assert.Equal("1", ((string)Player(run).Rec["TutorialPlayed"]).Split(',')[1]);
		}
	}

	/// <summary>
	/// The level is 7 and energy points are 25, each drawn as digit sprites, so number_lv_2 and
	/// number_lv_5 come from the 25. Tapping the locked round at 646 689 opens no stage title.
	/// Dragging down 600 pixels swaps background mapbg01 for mapbg02.
	/// </summary>
	[Fact]
	public void MapShowsLevelAndEpKeepsLockedRoundsShutAndScrolls()
	{
		using (GameRun run = new GameRun())
		{
			run.Returning();
			Player(run).Rec["Level"] = 7L;
			Player(run).Rec["EnergyPoint"] = 25L;
			List<string> screens = Screens(run.Play(Then(GameRun.ToMap, "screen", "tap 646 689", "frames 60", "screen", "drag 396 300 396 900", "frames 120", "screen")));
			Assert.Contains("number_lv_7", screens[0]);
			Assert.Contains("number_lv_2", screens[0]);
			Assert.Contains("number_lv_5", screens[0]);
			Assert.Contains("mapbg01", screens[0]);
			Assert.DoesNotContain("title_stage", screens[1]);
			Assert.Contains("mapbg02", screens[2]);
			Assert.DoesNotContain("mapbg01", screens[2]);
		}
	}

	/// <summary>
	/// The player's own icon at 396 693 and a friend's icon at 146 597 each open a details window.
	/// Only the friend's window carries epsend_icon, and after close_btn neither window07b nor that
	/// icon remains.
	/// </summary>
	[Fact]
	public void PlayerAndFriendIconsOpenTheirDetails()
	{
		using (GameRun run = new GameRun())
		{
			run.Returning();
			List<string> screens = Screens(run.Play(Then(GameRun.ToMap, "tap 396 693", "frames 60", "screen", "press close_btn", "frames 60",
				"tap 146 597", "frames 60", "screen", "press close_btn", "frames 60", "screen")));
			Assert.Contains("text 593 ステージ進行度1", screens[0]);
			Assert.Contains("Lv.1", screens[0]);
			Assert.Contains("さくら", screens[1]);
			Assert.Contains("ステージ進行度3", screens[1]);
			Assert.Contains("epsend_icon", screens[1]);
			Assert.DoesNotContain("window07b", screens[2]);
			Assert.DoesNotContain("epsend_icon", screens[2]);
		}
	}

	[Fact]
	public void FriendsOnOneRoundOpenAsAList()
	{
		using (GameRun run = new GameRun())
		{
			run.Returning();
			// Copying user 1's cleared rounds onto user 2 puts both friends on the same round. The
			// tap at 146 597 then opens the arrivals list with both names, and the tap at 166 460
			// opens one friend's details.
			run.Server.Game.Users[2].Rec["RoundCleared"] = run.Server.Game.Users[1].Rec["RoundCleared"];
			List<string> screens = Screens(run.Play(Then(GameRun.ToMap, "tap 146 597", "frames 60", "screen", "tap 166 460", "frames 60", "screen")));
			Assert.Contains("さくら", screens[0]);
			Assert.Contains("たろう", screens[0]);
			Assert.Contains("title_arrivalfriends", screens[0]);
			Assert.Contains("たろう", screens[1]);
			Assert.Contains("ステージ進行度3", screens[1]);
		}
	}

	[Fact]
	public void RoundStartsWithABoostSpendingEnergyAndMedals()
	{
		using (GameRun run = new GameRun())
		{
			run.Returning();
			// Boost items are opened and the player has 5000 free medals. The tap at 156 580 picks
			// one item, and starting the round spends energy down to 4 and 300 medals (5000 to
			// 4700), and sets the first entry of BoostItemEquipped.
			Player(run).Rec["BoostItemOpened"] = 1L;
			Player(run).MedalFree = 5000;
			List<string> screens = Screens(run.Play(Then(ToSetUp, "screen", "tap 156 580", "frames 30", "screen", "press btn_start_off", "frames 120", "press btn_skip", "frames 200", "screen")));
			Assert.Contains("アイテムを選択して下さい", screens[0]);
			Assert.Contains("LifeMultiplyの効果", screens[1]);
			Assert.StartsWith("SceneGame", screens[2]);
			Assert.Equal(4L, Player(run).Rec["Energy"]);
			Assert.StartsWith("1,", (string)Player(run).Rec["BoostItemEquipped"]);
			Assert.Equal(4700L, Player(run).MedalFree);
		}
	}

	[Fact]
	public void NoEnergyOpensOutOfEnergy()
	{
		using (GameRun run = new GameRun())
		{
			run.Returning();
			// With zero energy, the start button keeps the player on the map with the
			// out-of-energy dialog and takes nothing.
			Player(run).Rec["Energy"] = 0L;
			string last = GameRun.Last(run.Play(Then(ToSetUp, "press btn_start_off", "frames 60", "screen")));
			Assert.StartsWith("scene SceneMap", last);
			Assert.Contains("エナジーが足りません。", last);
			Assert.Equal(0L, Player(run).Rec["Energy"]);
		}
	}

	/// <summary>
	/// The first back press is dismissed with btn_close. The third screen command comes after
	/// btn_end ends the game and yields no dump, so exactly two screens are expected.
	/// </summary>
	[Fact]
	public void BackKeyAsksFirstThenEndsTheGame()
	{
		using (GameRun run = new GameRun())
		{
			run.Returning();
			List<string> screens = Screens(run.Play(Then(GameRun.ToMap, "back", "frames 60", "screen", "press btn_close", "frames 60", "screen",
				"back", "frames 60", "press btn_end", "frames 120", "screen")));
			Assert.Equal(2, screens.Count);
			Assert.Contains("ゲームを終了しますか？", screens[0]);
			Assert.StartsWith("SceneMap", screens[1]);
			Assert.DoesNotContain("window01a", screens[1]);
		}
	}
}
