/*
 * UI-driven tests of the social features. Each test starts a GameRun, usually makes the player a
 * returning one, and edits the server's in-memory state directly: users, mails and ranking
 * periods. It then drives the client with scripted commands such as "frames", "tap", "press" and
 * "screen". The text that Play returns is cut on "scene " into one chunk per screen dump, and the
 * tests search those chunks for sprites or Japanese texts. Server-side effects are checked
 * afterwards on the Game object, most often as the mail lists that MailsOf renders.
 */
extern alias server;
using System.Linq;
using server::GameServer;
using Xunit;

public class SocialJobsTests
{
	// a returning player's start up to the first dialog after the download
	static readonly string[] ToNotice = { "frames 600", "tap 396 568", "frames 1200" };

	/// <summary>
	/// Single throws unless exactly one user holds a session. Call this before any other user logs
	/// in, as InviteRefusedByTheServerGivesNoReward does when it captures the player before its
	/// extra login.
	/// </summary>
	static User Player(GameRun run)
	{
		return run.Server.Game.Users.Values.Single(u => u.Session != null);
	}

	/// <summary>
	/// GameRun.ToMap's commands run first, so the given commands start wherever ToMap leaves the
	/// client.
	/// </summary>
	static string[] Map(params string[] more)
	{
		return GameRun.ToMap.Concat(more).ToArray();
	}

	/// <summary>
	/// Renders each mail of one send kind as from&gt;to:kinds=counts, adding " open" once it has
	/// been read, and joins them with spaces in list order. For example, a mail from 0 to user 3
	/// with GetKind "2" and Count "100" gives "0&gt;3:2=100". An empty string means there is no
	/// mail of that kind.
	/// </summary>
	static string MailsOf(GameRun run, int sendKind)
	{
		return string.Join(" ", run.Server.Game.Mails.Where(m => m.SendKind == sendKind).Select(m => m.From + ">" + m.To + ":" + m.GetKind + "=" + m.Count + (m.Open ? " open" : "")));
	}

	/// <summary>
	/// RoundHighScore is stored as one comma-separated string, so it is parsed, one entry is
	/// replaced, and the string is joined again; round is the index into that list.
	/// </summary>
	static void SetHighScore(User user, int round, long score)
	{
		long[] high = ((string)user.Rec["RoundHighScore"]).Split(',').Select(long.Parse).ToArray();
		high[round] = score;
		user.Rec["RoundHighScore"] = string.Join(",", high);
	}

	// round 6 played from the map to its clear, then the given commands
	static object[] ClearRound6(params string[] more)
	{
		// The caller's commands go last in the list handed to GameRun.ToPlay, so they run after
		// the shooting inputs and waits.
		return GameRun.ToPlay(GameRun.Shoot, new[] { "frames 600" }, GameRun.Shoot, new[] { "frames 2000" }, more);
	}

	[Fact]
	public void GuestLogsInAfterTheLogoAndPrologue()
	{
		using (GameRun run = new GameRun("guest"))
		{
			// Index 1 of the split is the first dump, taken 30 frames in. The last dump, after the
			// tap and the long wait, must show the welcome text.
			string seen = run.Play("frames 30", "screen", "frames 570", "screen", "tap 396 568", "frames 1200", "screen");
			Assert.Contains("DramevioPrefab", seen.Split("scene ")[1]);
			Assert.Contains("やつらは突如飛来した", seen);
			Assert.Contains("ようこそ！", GameRun.Last(seen));
			User player = Player(run);
			// The guest's mid must match none of the LINE friends in the game data.
			Assert.DoesNotContain(run.Server.Game.Data.Friends, f => (string)f["mid"] == player.Mid);
			// the login bonus only: a guest has no LINE friends to send it EP
			Assert.Equal(105, run.Server.Game.Mails.Single(m => m.To == player.Id).SendKind);
		}
	}

	[Fact]
	public void ServerDataReachesTheMapAndFriendLists()
	{
		using (GameRun run = new GameRun())
		{
			run.Returning();
			User player = Player(run);
			// These values are set on the server user after Returning, so they can appear on
			// screen only if the client reads them back on its way through Map.
			player.CrystalFree = 1234;
			player.MedalFree = 56789;
			player.Rec["Level"] = 7L;
			player.Rec["EnergyPoint"] = 321L;
			player.Invited.Add("u7c6f3e2ad48b4a91c0d1e2f3a4b5c693");
			string seen = run.Play(Map("screen", "press btn_mpfriend", "frames 120", "screen", "press btn_invite_off", "frames 120", "screen"));
			// screens[0] is the map, [1] the friend list and [2] the invite tab.
			string[] screens = seen.Split("scene ").Skip(1).ToArray();
			Assert.Contains("guifigure_9 guifigure_8 guifigure_7 guifigure_10 guifigure_6 guifigure_5 guifigure_4 guifigure_3 guifigure_2 guifigure_10 guifigure_1", screens[0]);
			Assert.Contains("number_lv_1 number_lv_2 number_lv_3 number_lv_7", screens[0]);
			Assert.Contains("text 288 さくら\ntext 428 たろう", screens[1]);
			// One mid was added to Invited above, so the invite tab counts 1.
			Assert.Contains("1/20", screens[2]);
			Assert.Contains("text 437 けんじ", screens[2]);
			Assert.DoesNotContain("はなこ", screens[2]);
		}
	}

	[Fact]
	public void AssetDownloadShowsCharacterPages()
	{
		using (GameRun run = new GameRun())
		{
			// There is no Returning here, so the asset download pages are shown; the left arrow
			// turns to another character page.
			string seen = run.Play("frames 600", "tap 396 568", "frames 200", "screen", "press btn_ar_left", "frames 30", "screen", "frames 1000", "screen");
			string[] screens = seen.Split("scene ").Skip(1).ToArray();
			Assert.Contains("キャラクター25", screens[0]);
			Assert.Contains("dl_txt", screens[0]);
			Assert.Contains("キャラクター28", screens[1]);
			Assert.Contains("ようこそ！", screens[2]);
		}
	}

	[Fact]
	public void LoginBonusOnANewDay()
	{
		using (GameRun run = new GameRun())
		{
			run.Returning();
			// Moving LoginDate back a day makes the next login a new day. LoginDayCount goes to 2,
			// and a second mail of send kind 105 joins the first one.
			Player(run).Rec["LoginDate"] = (long)Player(run).Rec["LoginDate"] - 86400;
			string seen = run.Play(ToNotice.Concat(new[] { "screen", "press btn_close", "frames 120", "screen" }).ToArray());
			Assert.Contains("ログインボーナス2日め！\ntext 610 報酬はメッセージボックスにお送りします。", seen);
			Assert.Contains("×200", seen);
			Assert.Contains("banner0.png", GameRun.Last(seen));
			Assert.Equal(2L, Player(run).Rec["LoginDayCount"]);
			Assert.Equal("0>3:2=100 0>3:2=200", MailsOf(run, 105));
		}
	}

	[Fact]
	public void EventNoticesOpenTheShopAndNotTodayIsKept()
	{
		using (GameRun run = new GameRun())
		{
			run.Returning();
			// btn_eventconf_off marks the notice as not to be shown today. The second Play goes
			// through ToNotice again and must land straight on the title screen.
			string seen = run.Play(ToNotice.Concat(new[] { "screen", "press btn_close", "frames 120", "screen", "press btn_shop", "frames 200", "screen",
				"press btn_close", "frames 200", "press btn_eventconf_off", "frames 10", "screen", "press btn_close", "frames 300", "screen" }).ToArray());
			string[] screens = seen.Split("scene ").Skip(1).ToArray();
			Assert.Contains("banner0.png", screens[0]);
			Assert.Contains("banner1.png", screens[1]);
			Assert.Contains("クリスタルをメダルと交換できます。", screens[2]);
			Assert.Contains("btn_eventconf_on", screens[3]);
			Assert.StartsWith("SceneTitle", screens[4]);
			Assert.StartsWith("scene SceneTitle", GameRun.Last(run.Play(ToNotice.Concat(new[] { "screen" }).ToArray())));
		}
	}

	[Fact]
	public void LastRankingPeriodShowsResultRewardsAndGrade()
	{
		using (GameRun run = new GameRun())
		{
			run.Returning();
			User player = Player(run);
			// The score goes in through Handle with the player's own session. EndRankingPeriod
			// then closes the period, so 9000 becomes the result of the period just closed.
			Request score = new Request { Path = "/ranking/setdata", MemberNo = "" + player.Id, Session = player.Session };
			score.Query["RankingScore"] = "9000";
			score.Query["UserName"] = "プレ******";
			run.Server.Game.Handle(score, out _);
			run.Server.Game.EndRankingPeriod();
			// Each btn_close moves on to the next result dialog, and the dumps are checked in
			// order below.
			string seen = run.Play(ToNotice.Concat(new[] { "press btn_close", "frames 120", "press btn_close", "frames 200", "screen",
				"press btn_close", "frames 200", "screen", "press btn_close", "frames 200", "screen", "press btn_close", "frames 200", "screen",
				"press btn_close", "frames 200", "screen", "press btn_close", "frames 200", "screen", "press btn_close", "frames 200", "screen" }).ToArray());
			string[] screens = seen.Split("scene ").Skip(1).ToArray();
			Assert.Contains("text 282 プレイヤー\ntext 422 たろう\ntext 562 さくら", screens[0]);
			Assert.Contains("友だちランキング1位に入賞しました！", screens[1]);
			Assert.Contains("×3", screens[1]);
			Assert.Contains("×500", screens[2]);
			Assert.Contains("全国ランキング1位", screens[3]);
			Assert.Contains("×3000", screens[4]);
			Assert.Contains("今週のランキンググレードです。", screens[5]);
			Assert.StartsWith("SceneTitle", screens[6]);
			// The whole-ranking reward comes as send kind 107 and the friend-ranking reward as
			// 108. Each carries kinds 1 and 2, with the counts shown on the dialogs above: 3 and
			// 500 for friends, 10 and 3000 overall.
			Assert.Equal("0>3:1,2=10,3000", MailsOf(run, 107));
			Assert.Equal("0>3:1,2=3,500", MailsOf(run, 108));
		}
	}

	[Fact]
	public void AskFriendsForEpWhenOutOfEnergy()
	{
		using (GameRun run = new GameRun())
		{
			run.Returning();
			// With no energy, the start button leads to the support request. Marking all 64
			// tutorials as played keeps tutorials out of the way.
			Player(run).Rec["Energy"] = 0L;
			Player(run).Rec["TutorialPlayed"] = string.Join(",", Enumerable.Repeat("1", 64));
			string seen = run.Play(Map("tap 396 741", "frames 90", "press btn_setup", "frames 90", "press btn_start_off", "frames 90", "screen",
				"press btn_supportrequest", "frames 120", "screen", "tap 600 325", "frames 90", "screen", "press btn_request", "frames 90", "screen"));
			string[] screens = seen.Split("scene ").Skip(1).ToArray();
			Assert.Contains("btn_supportrequest", screens[0]);
			Assert.Contains("title_epsupportrequest", screens[1]);
			Assert.Contains("友だちにEP支援を依頼しますか？", screens[2]);
			Assert.Contains("sprites btn_OK window002", screens[3]);
			// Of the two kind-10 mails, 3>1 is the request from the player (user 3) to friend 1.
			Assert.Equal("2>3:0=0 3>1:0=0", MailsOf(run, 10));
		}
	}

	[Fact]
	public void SendEpFromMailAndFriendList()
	{
		using (GameRun run = new GameRun())
		{
			run.Returning();
			// EP is sent twice: once as an answer from the message box and once from the friend
			// list.
			string seen = run.Play(Map("press btn_mpmassage", "frames 120", "tap 600 465", "frames 60", "press btn_support", "frames 90", "screen", "press btn_OK", "frames 90",
				"press btn_close", "frames 120", "press btn_mpfriend", "frames 120", "tap 600 325", "frames 60", "screen", "press btn_support", "frames 90", "screen"));
			string[] screens = seen.Split("scene ").Skip(1).ToArray();
			Assert.Contains("EPをプレゼントしました！", screens[0]);
			Assert.Contains("友だちにEPを支援します。", screens[1]);
			Assert.Contains("EPをプレゼントしました！", screens[2]);
			// After sending, the rows show the send icon as off.
			Assert.Contains("epsend_off_icon list_base epsend_off_icon list_base", screens[2]);
			// Kind 2 is the answer to friend 2; among the kind-1 mails, 3>1 is the one sent from
			// the friend list.
			Assert.Equal("3>2:3=10", MailsOf(run, 2));
			Assert.Equal("1>3:3=10 3>1:3=10", MailsOf(run, 1));
		}
	}

	[Fact]
	public void MailReceivedOneByOneAndAllButNotWhenExpired()
	{
		using (GameRun run = new GameRun())
		{
			run.Returning();
			User player = Player(run);
			server::GameServer.Mail expired = run.Server.Game.Mails.Single(m => m.To == player.Id && m.SendKind == 1);
			// Pushing the registration back 31 days makes this EP mail unreceivable. It stays
			// unopened, EP is unchanged, and only the 100 medals arrive.
			expired.Regist -= 31 * 86400;
			long medal = player.MedalFree, ep = (long)player.Rec["EnergyPoint"];
			string seen = run.Play(Map("press btn_mpmassage", "frames 120", "tap 600 325", "frames 60", "screen", "press btn_OK", "frames 90", "screen", "press btn_OK", "frames 90",
				"tap 600 605", "frames 90", "screen", "press btn_OK", "frames 90", "press btn_get_all", "frames 90", "screen", "press btn_OK", "frames 120", "screen"));
			string[] screens = seen.Split("scene ").Skip(1).ToArray();
			Assert.Contains("×100", screens[0]);
			Assert.Contains("プレゼントを受け取りました。", screens[1]);
			Assert.Contains("このメッセージは受けとれません。", screens[2]);
			Assert.Contains("プレゼントを全て受け取りますか？", screens[3]);
			Assert.Contains("受け取れませんでした。", screens[4]);
			Assert.Equal(medal + 100, player.MedalFree);
			Assert.Equal(ep, (long)player.Rec["EnergyPoint"]);
			Assert.False(expired.Open);
		}
	}

	[Fact]
	public void BoostMailOverTheHoldingLimitIsNotReceived()
	{
		using (GameRun run = new GameRun())
		{
			run.Returning();
			User player = Player(run);
			// Boost slot 0 holds 98, so the mail's 2 more would go past what may be held; the
			// other 29 slots stay 0.
			player.Rec["BoostItemSurplus"] = "98," + string.Join(",", Enumerable.Repeat("0", 29));
			// The Id continues the list's numbering, and Regist equals the newest mail's, so the
			// mail is not expired.
			server::GameServer.Mail boost = new server::GameServer.Mail { Id = run.Server.Game.Mails.Count + 1, To = player.Id, SendKind = 199, GetKind = "8", Count = "2", Regist = run.Server.Game.Mails.Max(m => m.Regist) };
			run.Server.Game.Mails.Add(boost);
			string seen = run.Play(Map("press btn_mpmassage", "frames 120", "tap 600 325", "frames 60", "screen"));
			Assert.Contains("これ以上のメッセージを", GameRun.Last(seen));
			Assert.False(boost.Open);
		}
	}

	[Fact]
	public void InviteLineFriendAndGetTheReward()
	{
		using (GameRun run = new GameRun())
		{
			run.Returning();
			string seen = run.Play(Map("press btn_mpfriend", "frames 120", "press btn_invite_off", "frames 120", "screen", "tap 600 465", "frames 60", "screen",
				"press btn_invote", "frames 60", "screen", "press btn_OK", "frames 60", "screen"));
			string[] screens = seen.Split("scene ").Skip(1).ToArray();
			Assert.Contains("text 437 はなこ", screens[0]);
			Assert.Contains("text 577 けんじ", screens[0]);
			Assert.Contains("友だちを招待しますか？", screens[1]);
			Assert.Contains("招待メッセージを送信しました。", screens[2]);
			Assert.Contains("友だち招待1人達成！", screens[3]);
			// 101 is the mail for each invite, with two rewards; 102 is the reward for the first
			// invited friend.
			Assert.Equal(new[] { "u7c6f3e2ad48b4a91c0d1e2f3a4b5c693" }, Player(run).Invited);
			Assert.Equal("0>3:2,3=100,10", MailsOf(run, 101));
			Assert.Equal("0>3:2=100", MailsOf(run, 102));
		}
	}

	[Fact]
	public void InviteRefusedByTheServerGivesNoReward()
	{
		using (GameRun run = new GameRun())
		{
			run.Returning();
			User player = Player(run);
			// Logging this mid in through Handle makes it a playing user, so the client's invite
			// is refused, and nothing is recorded or mailed.
			Request login = new Request { Path = "/user/login", MemberMid = "u7c6f3e2ad48b4a91c0d1e2f3a4b5c693" };
			login.Query["TokenA"] = "line";
			run.Server.Game.Handle(login, out _);
			string seen = run.Play(Map("press btn_mpfriend", "frames 120", "press btn_invite_off", "frames 120", "tap 600 465", "frames 60", "press btn_invote", "frames 60", "screen"));
			Assert.Contains("１日に招待できるのは50人までです。", GameRun.Last(seen));
			Assert.Empty(player.Invited);
			Assert.Equal(string.Empty, MailsOf(run, 101));
		}
	}

	[Fact]
	public void GuestTurnsIntoLineAccountAndSeesFriends()
	{
		using (GameRun run = new GameRun("guest"))
		{
			run.Returning();
			User player = Player(run);
			string seen = run.Play(Map("press btn_mpfriend", "frames 90", "screen", "press btn_OK", "frames 1200", "press btn_close", "frames 120", "press btn_close", "frames 300",
				"tap 396 568", "frames 300", "press btn_mpfriend", "frames 120", "screen"));
			Assert.Contains("LINEログインすると", seen);
			Assert.Contains("text 288 さくら\ntext 428 たろう", GameRun.Last(seen));
			// The same User object is still the player, and no new user was created: two friends
			// plus the player.
			Assert.Same(player, Player(run));
			Assert.Equal(3, run.Server.Game.Users.Count);
		}
	}

	[Fact]
	public void LevelUpHighScoreAndCheckPointArePostedToTheTimeline()
	{
		using (GameRun run = new GameRun())
		{
			User player = run.ReturningAt(6);
			// Exp 99 sets up a level up at the clear, and a high score of 1 on round 6 will be
			// beaten. Crystal 3 on the round, both in the config sent to the client and in
			// RoundCrystal, makes it a check point. Together these give three timeline posts.
			player.Rec["Exp"] = 99L;
			SetHighScore(player, 6, 1);
			run.Server.Game.Data.ConfigXml = run.Server.Game.Data.ConfigXml.Replace("paddleexp=\"38\" crystal=\"0\"", "paddleexp=\"38\" crystal=\"3\"");
			run.Server.Game.Data.RoundCrystal[6] = 3;
			// One timeline post: open the info, confirm, dump the screen, then confirm again. It
			// is used after each of the three results.
			string[] post = { "press btn_infobg", "frames 90", "press btn_OK", "frames 120", "screen", "press btn_OK", "frames 120" };
			string seen = run.Play(ClearRound6(new[] { "screen" }.Concat(post).Concat(new[] { "frames 400", "press btn_next", "frames 200", "screen" }).Concat(post)
				.Concat(new[] { "frames 200", "screen" }).Concat(post).Concat(new[] { "frames 200", "screen" }).ToArray()));
			string[] screens = seen.Split("scene ").Skip(1).ToArray();
			Assert.Contains("レベル2になりました！", screens[0]);
			Assert.Contains("text 271 タイムラインへの投稿が完了しました。\ntext 331 を100枚お送りします。", screens[1]);
			Assert.Contains("ハイスコアを更新！", screens[2]);
			Assert.Contains("タイムラインへの投稿が完了しました。", screens[3]);
			Assert.Contains("カンバンを通過しました！", screens[4]);
			Assert.Contains("タイムラインへの投稿が完了しました。", screens[5]);
			Assert.StartsWith("SceneMap", screens[6]);
			Assert.Equal(3, player.TimeLinePosts);
			// Each of the three posts brings its own kind-104 mail; the check point gives one
			// kind-109 mail with 3 of kind 1.
			Assert.Equal("0>3:2=100 0>3:2=100 0>3:2=100", MailsOf(run, 104));
			Assert.Equal("0>3:1=3", MailsOf(run, 109));
		}
	}

	[Fact]
	public void OvertakenFriendIsToldAndTheRewardSent()
	{
		using (GameRun run = new GameRun())
		{
			User player = run.ReturningAt(6);
			// Friend 1's score of 5 on round 6 is the one the player overtakes.
			SetHighScore(run.Server.Game.Users[1], 6, 5);
			string seen = run.Play(ClearRound6("frames 400", "press btn_next", "frames 200", "screen",
				"press btn_infomedal", "frames 90", "screen", "press btn_OK", "frames 120", "screen", "press btn_OK", "frames 300", "screen"));
			string[] screens = seen.Split("scene ").Skip(1).ToArray();
			Assert.Contains("順位がアップしました！", screens[0]);
			Assert.Contains("text 422 プレイヤー\ntext 562 さくら", screens[0]);
			Assert.Contains("この結果を友だちに知らせますか？", screens[1]);
			Assert.Contains("sprites btn_OK window01a", screens[2]);
			Assert.StartsWith("SceneMap", screens[3]);
			// Telling the overtaken friend brings one kind-106 mail of 50 of kind 2.
			Assert.Equal("0>3:2=50", MailsOf(run, 106));
		}
	}
}
