/*
 * Changes every stored session once the map is shown, then presses btn_mpmassage and expects the
 * lost-connection dialogue.
 */
using System.Linq;
using Xunit;

public class BootTests
{
	[Fact]
	public void ServerErrorCodeShowsItsDialog()
	{
		using (GameRun run = new GameRun())
		{
			run.Returning();
			// Play runs this only after the Player has printed a screen for the map steps before
			// it.
			System.Action expire = () => { foreach (var user in run.Server.Game.Users.Values) user.Session = "expired"; };
			string seen = run.Play(GameRun.ToMap.Concat(new object[] { expire, "press btn_mpmassage", "frames 120", "screen" }).ToArray());
			Assert.Contains("接続が切れました。", GameRun.Last(seen));
		}
	}
}
