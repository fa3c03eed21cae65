using System;
using System.Collections;
using System.IO;
using UnityEngine;
using Xunit;

// Ball, paddle and blocks in a round set up the way SceneGameController.Awake sets it up
public class PlayTests
{
	// a round map of area 1 in the paddle's (Arkanoid) mode, the paddle at its home, the game's config as the server sends it
	static void Round(int map)
	{
		DataTests.Boot();
		CommonController.ReadConfig(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", "config.xml")));
		// a new player as the login's record sets it: level 1, the first paddle, no upgrades or boosts
		InfoUser player = Preferences.InfoPlayer;
		// These are static player settings; they carry over between tests, so each round sets them
		// afresh.
		player.Set_Level(1);
		player.Set_PaddleEquipped(0);
		player.Set_PaddleLevel(0, 0);
		for (int i = 0; i < 3; i++) player.Set_UpgradeLevel(i, 0);
		for (int i = 0; i < 6; i++) player.Set_BoostItemEquipped(i, 0);
		CommonController.InitializePoolsBlocking();
		// Draining the enumerator runs InitializePools to its end before the round is built.
		for (IEnumerator e = CommonController.InitializePools(); e.MoveNext(); ) { }
		SceneGameController.GamePause = false;
		// These statics also outlive a test, so pause, scroll, score and combo are reset here.
		SceneGameController.RoundScrollPosition = SceneGameController.RoundScrollTarget = 0f;
		CommonController.ReadConfigArea(1);
		// ReadDefine and ReadBlockMap fill this list, so it starts empty for each map.
		BlockMapController.BlockGroupBlockList = new ArrayList();
		BlockMapController.ReadDefine(map, 0, 0);
		BlockMapController.ReadBlockMap(map, 0, 0, 0);
		// Round config and player values come first; the skill and boost values are worked out
		// after them.
		SceneGameController.CalcurateRoundConfigAndPlayerParameter();
		SceneGameController.CalcurateRoundSkillParameter();
		SceneGameController.CalcurateRoundBoostParameter();
		SceneGameController.RoundScore = 0;
		SceneGameController.RoundBallHitCount = 0;
		SceneGameController.RoundCombo = 0;
		SceneGameController.RoundComboRatio = SceneGameController.RoundComboRatioDefine;
		SceneGameController.RoundBulletList = new ArrayList();
		SceneGameController.RoundGameMode = SceneGameController.RoundGameModeArkanoid;
		UnityEngine.Object.Instantiate(Resources.Load("Prefab/PaddleSetPrefab"));
		PaddleSet.Pds.Reset();
		PaddleSet.Pds.Appear();
	}

	// the player's ball as the bow shoots it, direction in turns of pi from straight up
	static Ball Shoot(float x, float y, float direction)
	{
		Ball ball = Ball.Request();
		ball.Initialize(0, 10f, new Vector2(x, y), 1f, SceneGameController.RoundBallSpeed, SceneGameController.RoundBallSpeed, SceneGameController.RoundBallSpeed, 0f, direction, ConfigBullet.AngleTypeNormal, false, new Vector2(0f, 0f), 0f, ConfigBullet.ReflectTypeNormal, 0f, false, 0f, 0, 0f, new Color(0.5f, 0.5f, 0.5f, 1f), null);
		return ball;
	}

	// the ball's move in the next frame
	static Vector2 Step(Ball ball)
	{
		Vector2 from = ball.Position;
		Engine.Frame();
		return ball.Position - from;
	}

	[Fact]
	public void BallOffTheSideWallTurnsBackNoFlatterThanTheLimit()
	{
		Round(1);
		// nearly flat to the right, below the blocks
		Ball ball = Shoot(2.5f, -1f, 0.45f);
		Vector2 before = Step(ball);
		Assert.True(before.x > 0.13f);
		// These frames carry the ball into the right wall and back before the next step is
		// measured.
		for (int i = 0; i < 4; i++) Engine.Frame();
		Vector2 after = Step(ball);
		// mirrored, then steepened to 0.42 pi from straight up
		Assert.Equal(-Mathf.Sin(0.42f * Mathf.PI) * 0.14f, after.x, 3);
		Assert.Equal(Mathf.Cos(0.42f * Mathf.PI) * 0.14f, after.y, 3);
		Assert.True(ball.Position.x <= BlockMapController.GameScreenRight);
	}

	[Fact]
	public void BallOffThePaddleLeavesAtAnAngleByWhereItHit()
	{
		Round(1);
		Engine.Frame();
		// straight down onto the paddle (at 0, -4, half width 0.6), half way right of its centre
		Ball ball = Shoot(0.3f, -3f, 1f);
		// At 0.14 per frame the ball falls from −3 to the paddle in about seven frames. The limit
		// of 10 keeps a miss from looping.
		for (int i = 0; i < 10 && SceneGameController.RoundBallHitCount == 0; i++) Engine.Frame();
		Assert.Equal(1, SceneGameController.RoundBallHitCount);
		Vector2 after = Step(ball);
		// 0.35 pi for the paddle's edge
		Assert.Equal(Mathf.Sin(0.175f * Mathf.PI) * 0.14f, after.x, 2);
		Assert.Equal(Mathf.Cos(0.175f * Mathf.PI) * 0.14f, after.y, 2);
	}

	[Fact]
	public void CaughtBallIsHeldWhileTheTouchIsHeldAndLetGoOnRelease()
	{
		Round(1);
		// the catch skill started (StartItemSkill), the finger down on the paddle
		SceneGameController.RoundSkillCatchTimer = 600f;
		Engine.Touch(true, 396f, 968f);
		Engine.Frame();
		Ball ball = Shoot(0.3f, -3f, 1f);
		for (int i = 0; i < 10 && SceneGameController.RoundBallHitCount == 0; i++) Engine.Frame();
		Assert.Equal(1, SceneGameController.RoundBallHitCount);
		// One frame after the hit, so the position is taken once the ball is held.
		Engine.Frame();
		Vector2 held = ball.Position;
		for (int i = 0; i < 30; i++) Engine.Frame();
		Assert.Equal(held, ball.Position);
		// let go: away up the next frames
		Engine.Touch(false, 396f, 968f);
		// Two frames after release before the ball's move is measured.
		Engine.Frame();
		Engine.Frame();
		Assert.True(Step(ball).y > 0f);
	}

	[Fact]
	public void BallBreaksABlockCountsTheComboAndBouncesBack()
	{
		Round(1);
		int left = SceneGameController.RoundClearBlockCount;
		// straight up into the lowest row's middle block (column 8, map row 37, at 0, 2.2)
		Ball ball = Shoot(0f, 1.5f, 0f);
		for (int i = 0; i < 10 && BlockMapController.BlockMap[8, 37] != 0; i++) Engine.Frame();
		Assert.Equal(0, BlockMapController.BlockMap[8, 37]);
		Assert.Null(BlockMapController.BlockIndex[8, 37]);
		// The neighbouring block keeps its value 5, so only the block that was hit was cleared.
		Assert.Equal(5, BlockMapController.BlockMap[7, 37]);
		Assert.Equal(left - 1, SceneGameController.RoundClearBlockCount);
		// A normal block scores 50 and starts the combo at 1.
		Assert.Equal(50, SceneGameController.RoundScore);
		Assert.Equal(1, SceneGameController.RoundCombo);
		Assert.True(Step(ball).y < 0f);
	}

	[Fact]
	public void HardBlockTakesTwoHitsAndOnlyTheBallCountsACombo()
	{
		Round(4);
		int left = SceneGameController.RoundClearBlockCount;
		// the top row (map row 43), second column: a hard block (two hits)
		int y = 43;
		Block block = BlockMapController.BlockIndex[1, y];
		Assert.Equal(Block.TypeHard, block.Type);
		Ball ball = Shoot(0f, -2f, 0f);
		int score;
		bool broken, reflect;
		// The first hit on a hard block scores nothing and does not break it, but the ball still
		// reflects and no combo counts.
		block.HitByBall(ball, 1, y, 0f, 1f, false, false, false, false, false, false, out score, out broken, out reflect);
		Assert.Equal(new object[] { 0, false, true }, new object[] { score, broken, reflect });
		Assert.Equal(left, SceneGameController.RoundClearBlockCount);
		Assert.Equal(0, SceneGameController.RoundCombo);
		block.HitByBall(ball, 1, y, 0f, 1f, false, false, false, false, false, false, out score, out broken, out reflect);
		// The second hit breaks it for 100, clears its map cell and hides it.
		Assert.Equal(new object[] { 100, true, true }, new object[] { score, broken, reflect });
		Assert.Equal(left - 1, SceneGameController.RoundClearBlockCount);
		Assert.Equal(0, BlockMapController.BlockMap[1, y]);
		Assert.False(block.gameObject.activeSelf);
		Assert.Equal(1, SceneGameController.RoundCombo);

		// broken by a blast (no ball): counted for the clear, no combo; a through-ball does not bounce
		Block normal = BlockMapController.BlockIndex[2, y - 1];
		normal.HitByBall(null, 2, y - 1, 0f, 1f, true, false, false, false, false, false, out score, out broken, out reflect);
		// With no ball the block still breaks for 50 and counts toward the clear, but the combo
		// stays at 1 and nothing reflects.
		Assert.Equal(new object[] { 50, true, false }, new object[] { score, broken, reflect });
		Assert.Equal(left - 2, SceneGameController.RoundClearBlockCount);
		Assert.Equal(1, SceneGameController.RoundCombo);
	}
}
