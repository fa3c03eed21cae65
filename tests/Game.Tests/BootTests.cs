using System.Linq;
using Xunit;

public class BootTests
{
	[Fact]
	public void NewPlayerReachesTheFirstTutorial()
	{
		using (GameRun run = new GameRun())
		{
			string seen = run.Play("frames 600", "screen", "tap 396 568", "frames 1200", "screen");
			Assert.Contains("やつらは突如飛来した", seen);
			Assert.Contains("ようこそ！", GameRun.Last(seen));
			Assert.Single(run.Server.Game.Users.Values, u => u.Session != null);
		}
	}

	[Fact]
	public void ReturningPlayerReachesTheMap()
	{
		using (GameRun run = new GameRun())
		{
			run.Returning();
			string seen = run.Play(GameRun.ToMap.Concat(new[] { "screen" }).ToArray());
			Assert.Contains("scene SceneMap", GameRun.Last(seen));
			Assert.Contains("stageicon_0", GameRun.Last(seen));
		}
	}

	[Fact]
	public void ServerErrorCodeShowsItsDialog()
	{
		using (GameRun run = new GameRun())
		{
			run.Returning();
			System.Action expire = () => { foreach (var user in run.Server.Game.Users.Values) user.Session = "expired"; };
			string seen = run.Play(GameRun.ToMap.Concat(new object[] { expire, "press btn_mpmassage", "frames 120", "screen" }).ToArray());
			Assert.Contains("接続が切れました。", GameRun.Last(seen));
		}
	}
}
