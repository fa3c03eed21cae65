using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;

// The shipped data files, each read by the game's own reader
public class DataTests
{
	// the boot scene: CommonController wakes once a run, as in the game (its Start, which goes on to the title, never runs),
	// and SoundController; the scene's own BlockMapController; level data from the game's own Resources
	internal static void Boot()
	{
		Engine.Reset();
		// The first slot still being null means no earlier Boot in this run has loaded the config,
		// so CommonController is booted only that once.
		if (CommonController.ConfigAttackDefine[0] == null)
			Engine.Boot("SceneBoot", typeof(CommonController)).GetComponent<CommonController>().enabled = false;
		Engine.Boot("SceneGame", typeof(SoundController));
		Object.Instantiate(Resources.Load("Prefab/BlockMapControllerPrefab"));
		Preferences.RoundData = 1;
	}

	[Fact]
	public void DialogueMapGivesItsPartsAtScreenPositionsWithMasks()
	{
		Engine.Reset();
		TextureMapParts.InitializePool();
		// the friend invite dialogue, as UserInterface.InitializeMap reads it
		TextureMap map = new GameObject("Map").AddComponent<TextureMap>();
		map.Initialize("N", 792f, 1136f, 100);

		// N_text01,338,210,140,56: its centre, pixels from the top left to units from the screen centre
		Assert.Equal(new Vector2(0.12f, 3.30f), map.GetPosition("N_text01"), new V2());
		// The hit is half the part's size in units: 140 and 56 pixels give 0.7 and 0.28.
		Assert.Equal(new Vector2(0.7f, 0.28f), map.GetHit("N_text01"), new V2());
		Assert.Equal("N_text01", map.GetTextureMapParts("N_text01").PartsSprite.name);
		// a name used twice is numbered in file order; each line draws 4 above the one before
		Assert.Equal(new Vector2(0f, 1.03f), map.GetPosition("list01_base", 0), new V2());
		// The two list01_base lines are 1.40 units, or 140 pixels, apart.
		Assert.Equal(new Vector2(0f, -0.37f), map.GetPosition("list01_base", 1), new V2());
		Assert.Equal(100 + 4 * 12, map.GetSortingOrder("N_text01"));
		Assert.Equal(100 + 4 * 19, map.GetSortingOrder("list01_base", 1));
		// maskon..maskoff: the mask itself, the parts it masks, then plain again
		Assert.Equal(new[] { 0, 2, 3, 0, 0 }, new[] { "textbox1_icon", "maskon_invitebar_bg", "invitebar", "maskoff_invitebar_bg", "reward_character" }
			.Select(n => map.GetTextureMapParts(n).MaterialType).ToArray());
	}

	[Fact]
	public void RoundMapBuildsItsBlocksWavesAndClearCondition()
	{
		Boot();
		CommonController.InitializePoolsBlocking();
		// BlockGroupBlockList is static. A fresh list keeps groups from an earlier test out of
		// this count.
		BlockMapController.BlockGroupBlockList = new ArrayList();
		BlockMapController.ReadDefine(1, 0, 0);
		BlockMapController.ReadBlockMap(1, 0, 0, 0);

		// cleartype "invader=8" on the first condition only, over 75 blocks (5 rows of 15) and a wave
		Assert.Equal(1, SceneGameController.RoundClearType[0]);
		// Conditions the define does not set start as cleared, so only the first must be met.
		Assert.Equal(new[] { false, true, true }, SceneGameController.RoundCleared);
		Assert.Equal(8, SceneGameController.RoundClearInvaderCount);
		// itemblock "8,1,1,1,0,0,0,0,1": a draw of 8 with one of items 0..2 and one skill item (7)
		Assert.Equal(8, SceneGameController.RoundItemBlockLength);
		Assert.Equal(new[] { 1, 1, 1, 0, 0, 0, 0, 1 }, SceneGameController.RoundItemBlockCount);
		// the file's 11th line (the first two lie above the screen) is map row 41, its second column block type 1
		Assert.Equal(0, BlockMapController.BlockMap[0, 41]);
		Assert.Equal(1, BlockMapController.BlockMap[1, 41]);
		Assert.Equal(5, BlockMapController.BlockMap[15, 37]);
		Assert.Equal(0, BlockMapController.BlockMap[1, 36]);
		Block block = BlockMapController.BlockIndex[1, 41];
		Assert.Equal(Block.TypeNormal, block.Type);
		Assert.Equal(new Vector2(-2.8f, 3.0f), block.Position, new V2());
		// BlockIndex is 17 by 50 here. Distinct counts each block once even if it is held in more
		// than one cell.
		Assert.Equal(75, Enumerable.Range(0, 17).SelectMany(x => Enumerable.Range(0, 50).Select(y => BlockMapController.BlockIndex[x, y]))
			.Where(b => b != null && b.gameObject.activeSelf).Distinct().Count());

		// cleartype "block=50" of 120 blocks, the first row hard ones
		BlockMapController.ReadDefine(4, 0, 0);
		Assert.Equal(2, SceneGameController.RoundClearType[0]);
		// "block=50" is a share of the blocks: 50 in 100 of 120 gives 60.
		Assert.Equal(60, SceneGameController.RoundClearBlockCount);
		// "invader=8" and its wave: 3 rows of 6 invaders that stay (resident), each counted
		BlockMapController.ReadDefine(3, 0, 0);
		Assert.Equal(1, SceneGameController.RoundClearType[0]);
		Assert.Equal(8, SceneGameController.RoundClearInvaderCount);
		Object.Instantiate(Resources.Load("Prefab/InvaderSetControllerPrefab"));
		// Draining the enumerator runs the whole pool set-up now rather than over frames.
		for (IEnumerator e = CommonController.InitializePools(); e.MoveNext(); ) { }
		BlockMapController.ReadWaveMap(3, 0, 0, 0);
		Assert.Single(InvaderSetController.InvaderSetList);
		// 3 rows of 6 gives 18 invaders.
		Assert.Equal(18, SceneGameController.RoundInvaderCount);
		// "invader=12" and, on the second condition, "wave": all waves destroyed
		BlockMapController.ReadDefine(2, 0, 0);
		Assert.Equal(new[] { 1, 0 }, new[] { SceneGameController.RoundClearType[0], SceneGameController.RoundClearType[1] });
		Assert.Equal(new[] { false, false, true }, SceneGameController.RoundCleared);
	}

	[Fact]
	public void AreaConfigGivesBallSpeedsAttacksAndBullets()
	{
		Boot();
		CommonController.ReadConfigArea(1);
		Assert.Equal(0.14f, CommonController.BallSpeed, 5);
		Assert.Equal(1.5f, CommonController.BallAccelerateMax, 5);
		Assert.Equal(60f, CommonController.BallAccelerateTime, 5);
		Assert.Equal(1.3f, CommonController.BulletAccelerateMax, 5);

		ConfigAttack attack = CommonController.ConfigAttackDefine[4];
		Assert.Equal(new[] { 1, 1, 10, 20, 120, -1 }, new[] { attack.BulletType, attack.BulletCount, attack.BulletInterval, attack.PreInterval, attack.AttackInterval, attack.NextAttack });
		Assert.Equal(ConfigAttack.BulletAngleResetTypeNormal, attack.BulletAngleResetType);
		Assert.Equal(ConfigAttack.BulletAngleTypeNormal, attack.BulletAngleType);

		// bullet 1 aims at the centre; speeds are scaled to units a frame, accelerating over 60 frames
		ConfigBullet bullet = CommonController.ConfigBulletDefine[1];
		Assert.Equal(ConfigBullet.AngleTypeAimCenter, bullet.AngleType);
		Assert.Equal(3.0f * CommonController.SpeedBase, bullet.Speed, 5);
		Assert.Equal(3.0f * CommonController.SpeedBase, bullet.SpeedMin, 5);
		Assert.Equal(5.0f * CommonController.SpeedBase, bullet.SpeedMax, 5);
		// From 3 to 5 over 60 frames: (5 - 3) * SpeedBase / 60 a frame.
		Assert.Equal(2.0f * CommonController.SpeedBase / 60f, bullet.Acceleration, 6);
		Assert.Equal(0, bullet.Function);
		Assert.False(bullet.ChangeSpeedFlag);
		Assert.False(bullet.WallHitAdjust);
		Assert.Equal(2f, CommonController.ConfigBulletDefine[2].Power);
		Assert.Equal(ConfigBullet.AngleTypeNormal, CommonController.ConfigBulletDefine[2].AngleType);
	}
}

// vectors equal to 1/1000 of a unit
class V2 : System.Collections.Generic.IEqualityComparer<Vector2>
{
	/// <summary>
	/// Components match within 0.001 unit.
	/// </summary>
	public bool Equals(Vector2 a, Vector2 b) { return Mathf.Abs(a.x - b.x) < 0.001f && Mathf.Abs(a.y - b.y) < 0.001f; }
	/// <summary>
	/// Every vector hashes alike, so the tolerant Equals always decides. A hash of the components
	/// would split near-equal vectors.
	/// </summary>
	public int GetHashCode(Vector2 v) { return 0; }
}
