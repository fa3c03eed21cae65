extern alias server;
using System;
using System.IO;
using System.Linq;
using server::GameServer;
using Xunit;

// The shops, paddles, gacha, upgrade and options, from the map of a returning player.
// Places are the centres of the buttons in the texture maps the screens use.
public class EconomyJobsTests
{
	static readonly string[] Crystals = { "tap 231 50", "frames 120" };	// GlobalMenu 1010 (GM btn_plus 0)
	static readonly string[] Medals = { "tap 497 50", "frames 120" };		// GlobalMenu 1020
	static readonly string[] Energy = { "tap 747 50", "frames 120" };		// GlobalMenu 1030
	static readonly string[] Paddles = { "tap 726 1065", "frames 120" };	// map 56070
	/// <summary>
	/// Units sit 140 pixels apart from y 325: 325, 465, 605.
	/// </summary>
	static string Unit(int i) { return "tap 600 " + (325 + 140 * i); }		// a shop's i-th btn_shop_base

	static string FromMap(GameRun run, params object[] steps)
	{
		return run.Play(GameRun.ToMap.Cast<object>().Concat(steps).ToArray());
	}

	static User Player(GameRun run)
	{
		// The player is the one user holding a session; Single throws if there are none or
		// several.
		return run.Server.Game.Users.Values.Single(u => u.Session != null);
	}

	static long[] Numbers(User u, string key)
	{
		return ((string)u.Rec[key]).Split(',').Select(long.Parse).ToArray();
	}

	// the paddle button of the map opens from the third round cleared
	static GameRun ReturningWithThreeRounds()
	{
		GameRun run = new GameRun();
		run.Returning();
		// One flag per round, 1000 in all: three cleared, 997 not.
		Player(run).Rec["RoundCleared"] = "1,1,1" + string.Concat(Enumerable.Repeat(",0", 997));
		return run;
	}

	[Fact]
	public void CrystalPurchaseIsReservedButNotPaid()
	{
		using (GameRun run = new GameRun())
		{
			run.Returning();
			string seen = FromMap(run, Crystals.Concat(new[] {
				"tap 396 925", "frames 30", "tap 636 925", "frames 30",	// the two legal pages (3730, 3740)
				Unit(0), "frames 120", "screen" }).ToArray());
			Assert.Contains("クリスタルを購入できます。", GameRun.Last(seen));
			Assert.Contains("正しく購入が行われませんでした。", GameRun.Last(seen));
			User player = Player(run);
			// The purchase stays reserved on the server, but no crystals are paid or added.
			Assert.Equal(player, run.Server.Game.Reservations.Values.Single());
			Assert.Equal(0, player.CrystalPay);
			Assert.Equal(5, player.CrystalFree);
		}
	}

	[Fact]
	public void MedalShopTradesCrystalsForMedalsUntilTheyRunOut()
	{
		using (GameRun run = new GameRun())
		{
			run.Returning();
			string seen = FromMap(run, Medals.Concat(new[] {
				Unit(1), "frames 90", "screen",						// 550 medals for 5 crystals
				"press btn_OK", "frames 180", "screen",
				"press btn_OK", "frames 120" }).Concat(Medals).Concat(new[] {
				Unit(0), "frames 90", "screen" }).ToArray());		// 100 medals for 1 crystal
			string[] screens = seen.Split("scene ");
			Assert.Contains("クリスタルをメダルと交換します。", screens[1]);
			Assert.Contains("チャージが完了しました。", screens[2]);
			Assert.Contains("クリスタルが足りません。", screens[3]);
			Assert.Equal(0, Player(run).CrystalFree);
			// The starting 1000 medals plus 550. The 5 crystals are spent, so the 100-medal unit
			// is refused.
			Assert.Equal(1550, Player(run).MedalFree);
		}
	}

	[Fact]
	public void EnergyComesBackWithTimeAndIsBoughtWithCrystals()
	{
		using (GameRun run = new GameRun())
		{
			run.Returning();
			// one energy short, its timer near its end
			User player = Player(run);
			player.Rec["Energy"] = 4L;
			// 1740 seconds, then 60 more from the step below, puts the server 1800 seconds past
			// the save.
			player.Saved = Game.Now() - 1740;
			string seen = FromMap(run, "screen", "frames 1800", "screen",
				(Action)(() => player.Saved -= 60),		// the device's clock goes with the frames, the server's catches up
				Energy[0], Energy[1], Unit(2), "frames 120", "screen");		// 5 energy for 4 crystals
			string[] screens = seen.Split("scene ");
			// GlobalMenu's figures, last digit first: the timer 00:ss beside 4 energy, then 5 energy and +0
			Assert.Contains("number_gm02_12 number_gm02_0 number_gm02_0 number_gm02_4 ", screens[1]);
			Assert.Contains("guifigure_0 guifigure_14 number_gm02_5 ", screens[2]);
			Assert.Contains("チャージが完了しました。", GameRun.Last(seen));
			// 4 + 1 come back with time, then 5 are bought: 10. The 5 crystals less 4 leave 1.
			Assert.Equal(10L, player.Rec["Energy"]);
			Assert.Equal(1, player.CrystalFree);
		}
	}

	[Fact]
	public void EnergyShopOffersNoMoreThanTheMaximum()
	{
		using (GameRun run = new GameRun())
		{
			run.Returning();
			Player(run).Rec["Energy"] = 97L;
			string seen = FromMap(run, Energy[0], Energy[1], "screen");
			// From 97, +5 would pass the maximum, so only the two +1 units are offered.
			Assert.Equal(2, GameRun.Last(seen).Split(' ').Count(s => s == "btn_shop_base"));	// +1 by EP and +1 by crystal, not +5
		}
	}

	[Fact]
	public void PaddleSelectEquipsAndSavesAPaddle()
	{
		using (GameRun run = ReturningWithThreeRounds())
		{
			User player = Player(run);
			// Two paddles owned, each at level 1. The rest of the 200 slots are empty.
			player.Rec["PaddleHave"] = "1,1" + string.Concat(Enumerable.Repeat(",0", 198));
			player.Rec["PaddleLevel"] = "1,1" + string.Concat(Enumerable.Repeat(",0", 198));
			string seen = FromMap(run, Paddles.Concat(new[] { "screen",
				"tap 747 520", "frames 60", "screen", "tap 45 520", "frames 60",	// next page and back
				"tap 306 470", "frames 120", "screen",								// the second paddle
				"press btn_set", "frames 120", "tap 715 180", "frames 120", "screen" }).ToArray());
			string[] screens = seen.Split("scene ");
			Assert.DoesNotContain("Exception", seen);
			Assert.Contains("所有キャラ数(2/30)", screens[1]);
			Assert.Equal(8, screens[2].Split(' ').Count(s => s == "charactor_unknown"));
			Assert.Contains("キャラクター02", screens[3]);
			Assert.Contains("charactericonC001", screens[4]);
			// The second paddle has index 1.
			Assert.Equal(1L, player.Rec["PaddleEquipped"]);
		}
	}

	[Fact]
	public void GachaIsFreeFirstThenPaidInMedals()
	{
		using (GameRun run = ReturningWithThreeRounds())
		{
			string seen = FromMap(run, Paddles.Concat(new[] {
				"tap 220 960", "frames 120", "screen",						// normal gacha 3150
				"tap 690 1073", "frames 60", "screen", "frames 240", "screen",	// GachaConfirm OK, the animation, GachaResult
				"tap 396 950", "frames 60",									// the new paddle's message
				"tap 636 925", "frames 120", "screen",						// again
				"tap 690 1073", "frames 300", "tap 396 925", "frames 200", "screen" }).ToArray());	// equip
			string[] screens = seen.Split("scene ");
			Assert.Contains("無料", screens[1]);
			Assert.Contains("gachaad_normal", screens[2]);
			Assert.Contains("新しいパドルを手に入れました！", screens[3]);
			Assert.Contains("text 287 200", screens[4]);
			Assert.Contains("所有キャラ数", screens[5]);
			User player = Player(run);
			// The first draw is free and the second costs 200 medals: 1000 down to 800.
			Assert.Equal(2L, player.Rec["NormalGachaCount"]);
			Assert.Equal(800, player.MedalFree);
			long equipped = (long)player.Rec["PaddleEquipped"];
			Assert.NotEqual(0, equipped);
			Assert.True(Numbers(player, "PaddleHave")[equipped] > 0);
		}
	}

	[Fact]
	public void UpgradeIsBoughtWithMedals()
	{
		using (GameRun run = new GameRun())
		{
			run.Returning();
			string seen = FromMap(run, "tap 462 1065", "frames 120",		// map 56050
				"tap 550 349", "frames 120", "press btn_OK", "frames 150", "press btn_OK", "frames 120",	// Charge 2620, free from level 0
				"tap 550 349", "frames 120", "screen", "press btn_OK", "frames 150", "screen", "press btn_OK", "frames 120", "screen");
			string[] screens = seen.Split("scene ");
			// A \a colour code must be taken as colour, never shown as an escape.
			Assert.DoesNotContain("\\u0007", seen);
			Assert.Contains("Charge強化を", screens[1]);
			Assert.Contains("Charge強化ＵＰ!!", screens[2]);
			Assert.Contains("Lv.2/10", screens[3]);
			// The first upgrade is free from level 0 and the second costs 100: 1000 down to 900 at
			// level 2.
			Assert.Equal(new long[] { 2, 0, 0 }, Numbers(Player(run), "UpgradeLevel"));
			Assert.Equal(900, Player(run).MedalFree);
		}
	}

	[Fact]
	public void OptionsSaveSoundAndShowTheRest()
	{
		using (GameRun run = new GameRun())
		{
			run.Returning();
			string seen = FromMap(run, "tap 330 1065", "frames 120",		// map 56040
				"tap 102 1073", "frames 30", "press toggle_off_bg", "frames 30", "tap 298 1073", "frames 30",	// BGM off, on again by its drawn off switch, SE off
				"tap 102 973", "frames 120", "screen",						// tutorial replay 9160
				"press btn_skip", "frames 60",
				"tap 298 973", "frames 30", "tap 494 973", "frames 30", "tap 102 873", "frames 30", "tap 298 873", "frames 30",	// notices, how to play, help, credits
				"tap 690 973", "frames 150", "screen",						// PurchaseInstruction 9190
				"press btn_close", "frames 60", "tap 690 1073", "frames 200", "screen");	// event list 9150
			string[] screens = seen.Split("scene ");
			Assert.Contains("遊び方のおさらいです。", screens[1]);
			Assert.Contains("OpenURL https://help2.line-beta.me/LGAKI/android/categoryId/10003041/sp?lang=ja", seen);	// how to play
			Assert.Contains("OpenURL https://help2.line-beta.me/LGAKI/android/sp?contentId=10004929&lang=ja", seen);	// credits
			Assert.Contains("title_buyinfo", screens[2]);
			// medals free 1,000 and paid 0, crystals free 5 and paid 0, last digit first
			Assert.Contains("guifigure_0 guifigure_0 guifigure_0 guifigure_10 guifigure_1 guifigure_0 guifigure_5 guifigure_0 btn_close", screens[2]);
			Assert.Contains("title_event", screens[3]);
			string[] prefs = File.ReadAllLines(Path.Combine(run.DataPath, "PlayerPrefs.txt"));
			// Each line is type, key and value split by tabs. BGM went off and on again, SE stayed
			// off.
			Assert.Contains("f\tBgmVolume\t1", prefs);
			Assert.Contains("f\tSoundVolume\t0", prefs);
		}
	}
}
