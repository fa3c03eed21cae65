/*
 * Pooled breakable blocks for the block map and block groups. Set turns a block number into type,
 * life, score, sprite and gold-switch target through the define table. Update counts down revival,
 * plays the durable hit animation and follows the scroll. HitByBall applies damage and, on a
 * break, updates score, combo, items, effects, chain neighbours, the shared BlockMap and
 * BlockIndex, and the clear counters in SceneGameController, then hides a revivable block or
 * returns the block to the pool.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>ブロック</summary>
public class Block : MonoBehaviour {

	/// <summary>
	/// プール数
	/// </summary>
	private const int poolCount = 300;

	/// <summary>
	/// ブロック種類
	/// </summary>
	public const int TypeNormal = 0;		// 通常
	public const int TypeHard = 1;			// ２回で壊れる
	public const int TypeDurable = 2;		// 耐久（めだま）
	public const int TypeMoving = 3;		// 左右に動く
	public const int TypeRevivable = 4;		// 時間で復活する
	public const int TypeChain = 5;			// 隣の連鎖ブロックも壊れる
	public const int TypeBig = 6;			// 大型
	public const int TypeBigDurable = 7;	// 大型耐久
	public const int TypeImmortal = 17;		// 壊れない（ゴールド）、ゴールドスイッチでOptionのブロックに変わる

	/// <summary>
	/// 破壊数の集計先
	/// </summary>
	public const int VanishCountFilterAll = 0;
	public const int VanishCountFilterRevivable = 5;

	/// <summary>
	/// 動くブロックの速度
	/// </summary>
	private const float moveSpeedDefine = 0.01f;

	/// <summary>
	/// 描画順（ブロックグループはBlockMapControllerが設定する）
	/// </summary>
	private const int sortingOrderDefine = 1900;

	/// <summary>
	/// 定義の列（種類・耐久・得点・画像・画像の列ごとの増分・変化先）
	/// </summary>
	private const int defineType = 0;
	private const int defineLife = 1;
	private const int defineScore = 2;
	private const int definePattern = 3;
	private const int definePatternStep = 4;
	private const int defineOption = 5;

	/// <summary>
	/// ブロック定義（通常ブロックは１行１２列、大型は通常・２ndの順）
	/// </summary>
	private static int[,] define = {
		{TypeNormal, 1, 50, 12, 1, -1},
		{TypeHard, 2, 100, 24, 1, -1},
		{TypeDurable, 5, 300, 8, 0, -1},
		{TypeMoving, 1, 80, 36, 1, -1},
		{TypeRevivable, 1, 30, 48, 1, -1},
		{TypeChain, 1, 100, 60, 1, -1},
		{TypeImmortal, 1, 500, 72, 1, 1},
		{TypeImmortal, 1, 500, 72, 1, 13},
		{TypeBig, 4, 400, 84, 1, -1},
		{TypeBigDurable, 10, 1000, 108, 1, -1},
	};

	/// <summary>
	/// 耐久ブロックのヒット時アニメ（-1で終了、終了後は8番）
	/// </summary>
	public static int[] AnimationTableDurable = {
		9, 9, 9, 10, 10, 10, 11, 11, 11, 10, 10, 10, 9, 9, 9, -1
	};

	private static GameObject prefab;
	private static GameObject chainPrefab;
	private static Sprite[] sprites;
	private static List<Block> poolFree = new List<Block>();
	private static List<Block> poolBusy = new List<Block>();

	/// <summary>ブロックグループ番号 + 1（0はブロックマップ）</summary>
	public int Group;
	/// <summary>種類</summary>
	public int Type;
	/// <summary>ゴールドスイッチで変化するブロック番号</summary>
	public int Option;
	/// <summary>座標（中央）</summary>
	public Vector2 Position;
	/// <summary>初期座標</summary>
	public Vector2 PositionHome;
	/// <summary>移動前の座標</summary>
	public Vector2 OldPosition;
	/// <summary>大きさ（１:通常、２:大型）</summary>
	public float Scale;
	/// <summary>当たり判定なしの残り時間（復活待ち）</summary>
	public int NoHit;
	/// <summary>左右に動くかどうか</summary>
	public bool Moving;
	/// <summary>左右の移動速度</summary>
	public float MoveSpeed;
	/// <summary>自転の公転基点</summary>
	public Vector2 RotateCenter;
	/// <summary>自転の半径</summary>
	public float RotateRadius;
	/// <summary>自転の扁平率</summary>
	public float RotateOblateness;
	/// <summary>自転の配置角度</summary>
	public float RotateAngle;
	/// <summary>自転中かどうか</summary>
	public bool RotateMoving;

	private int number;
	private int mapX;
	private int mapY;
	private float life;
	private int score;
	private int pattern;
	private bool norma;
	private bool animating;
	private int animationTimer;

	void Awake() {
		sprites = Resources.LoadAll<Sprite>("Texture/block");
	}

	void Start() {
	}

	void Update() {
		if (CommonController.SystemPause || SceneGameController.GamePause) {
			return;
		}

		// 復活待ち
		if (NoHit > 0 && !SceneGameController.CheckGameModeSkip()) {
			NoHit--;
			if (NoHit == 0) {
				Revive();
			}
		}

		// 耐久ブロックのヒットアニメ
		if (animating) {
			// One table entry per frame for 15 frames. At -1 the block returns to its normal
			// pattern.
			if (AnimationTableDurable[animationTimer] == -1) {
				animating = false;
				ChangeSprite(pattern);
			} else {
				ChangeSprite(AnimationTableDurable[animationTimer]);
				animationTimer++;
			}
		}

		// スクロール反映（画面外に出たらプールへ戻る）
		SceneGameController.AdaptScroll(gameObject, Position, BlockMapController.BlockSize.y * Scale);
	}

	/* プール */

	public static void InitializePool() {
		poolFree.Clear();
		poolBusy.Clear();
		prefab = (GameObject)Resources.Load("Prefab/BlockPrefab");
		chainPrefab = (GameObject)Resources.Load("Prefab/BlockChainPrefab");
		for (int i = 0; i < poolCount; i++) {
			InitializePoolOne();
		}
	}

	public static void InitializePoolOne() {
		GameObject o = (GameObject)Instantiate(prefab);
		Block b = o.GetComponent<Block>();
		b.gameObject.SetActive(false);
		poolFree.Add(b);
		DontDestroyOnLoad(o);
	}

	public static Block Request() {
		if (poolFree.Count == 0) {
			InitializePoolOne();
		}
		Block b = poolFree[0];
		poolFree.Remove(b);
		b.gameObject.SetActive(true);
		poolBusy.Add(b);
		return b;
	}

	public static void Release(Block block) {
		poolBusy.Remove(block);
		block.gameObject.SetActive(false);
		poolFree.Add(block);
	}

	public static void ReleaseAll() {
		int poolBusyCount = poolBusy.Count;
		for (int i = 0; i < poolBusyCount; i++) {
			// Always takes index 0 because Release removes it from poolBusy. The count is read
			// first since the list shrinks.
			Release(poolBusy[0]);
		}
	}

	/* 設定 */

	/// <summary>ブロック番号から定義の行を求める</summary>
	private static int GetDefineRow(int number) {
		if (number <= BlockMapController.PartsNumberBlockEnd) {
			// For example, number 14 gives row (13)/12 = 1, a hard block.
			return (number - 1) / 12;
		}
		if (number <= BlockMapController.PartsNumberBlockBigEnd) {
			return 8;
		}
		return 9;
	}

	/// <summary>ブロック番号から定義の列（色）を求める</summary>
	private static int GetDefineColumn(int number) {
		if (number <= BlockMapController.PartsNumberBlockEnd) {
			return (number - 1) % 12;
		}
		// 大型は２×２の左上の番号で１つ
		number = (number - BlockMapController.PartsNumberBlockBigStart) % (BlockMapController.PartsNumberBlockBigEnd - BlockMapController.PartsNumberBlockBigStart + 1);
		// The sheet is 12 numbers wide, and each 2×2 big block spans 2 columns and 2 rows. Offset
		// 0 gives column 0, offset 2 gives 1, and offset 24 gives 6.
		return number / 24 * 6 + number % 12 / 2;
	}

	/// <summary>ラウンド終了条件のブロック数を数える（ブロック番号）</summary>
	public static void Count(int type) {
		if (type <= 0) {
			return;
		}
		// 大型ブロックは左上の１つだけ数える
		if (type > BlockMapController.PartsNumberBlockEnd && !((type - 1) % 2 == 0 && (type - 1) / 12 % 2 == 0)) {
			return;
		}
		int kind = define[GetDefineRow(type), defineType];
		// Gold blocks go to their own counter and revivable blocks to none, matching the norma
		// rule in SetType.
		if (kind == TypeImmortal) {
			SceneGameController.RoundClearBlockCountGold++;
		} else if (kind != TypeRevivable) {
			SceneGameController.RoundClearBlockCount++;
		}
	}

	/// <summary>設置（ブロックマップ・ブロックグループ）</summary>
	public void Set(int group, Vector2 position, float scale, int x, int y, int type) {
		Group = group;
		Position = PositionHome = OldPosition = position;
		Scale = scale;
		mapX = x;
		mapY = y;
		NoHit = 0;
		RotateMoving = false;
		animating = false;
		SetType(type);

		transform.localScale = new Vector3(scale, scale, 1f);
		transform.eulerAngles = new Vector3(0f, 0f, 0f);
		renderer.enabled = true;
		renderer.sortingOrder = sortingOrderDefine;
		SceneGameController.AdaptScroll(gameObject, Position);

		Shadow.GenerateShadow(gameObject);
	}

	/// <summary>設置（自転するブロックグループ）</summary>
	public void Set(int group, Vector2 position, float scale, int x, int y, int type, Vector2 rotateCenter, float rotateRadius, float rotateOblateness, float rotateAngle) {
		RotateCenter = rotateCenter;
		RotateRadius = rotateRadius;
		RotateOblateness = rotateOblateness;
		RotateAngle = rotateAngle;
		// The shared Set still clears RotateMoving.
		Set(group, position, scale, x, y, type);
	}

	/// <summary>ブロック番号に合わせて種類を設定</summary>
	private void SetType(int number) {
		this.number = number;
		int row = GetDefineRow(number);
		int column = GetDefineColumn(number);
		Type = define[row, defineType];
		life = define[row, defineLife];
		score = define[row, defineScore];
		// For example, number 14 is row 1, column 1, so pattern = 24 + 1 × 1 = 25. Durable blocks
		// have a step of 0 and always use sprite 8.
		pattern = define[row, definePattern] + define[row, definePatternStep] * column;
		Option = -1;
		if (define[row, defineOption] != -1) {
			Option = define[row, defineOption] + column;
		}
		norma = Type != TypeImmortal && Type != TypeRevivable;
		Moving = Type == TypeMoving;
		MoveSpeed = 0f;
		if (Moving) {
			// Even colour columns move at +0.01 per frame and odd ones at −0.01.
			MoveSpeed = column % 2 == 0 ? moveSpeedDefine : -moveSpeedDefine;
		}
		ChangeSprite(pattern);
	}

	/// <summary>ゴールドスイッチで別のブロックに変わる</summary>
	public void Change(int option) {
		SetType(option);
		// The map cell is updated only for blocks that have map coordinates.
		if (mapX >= 0) {
			BlockMapController.BlockMap[mapX, mapY] = option;
		}
	}

	/// <summary>ゴールドスイッチの変化前の点滅</summary>
	public void Blink(int option, int timer) {
		// Alternates every two ticks. Timers 0 and 1 show the target block, and timers 2 and 3
		// show the current one.
		if ((timer & 2) == 0) {
			int row = GetDefineRow(option);
			ChangeSprite(define[row, definePattern] + define[row, definePatternStep] * GetDefineColumn(option));
		} else {
			ChangeSprite(pattern);
		}
	}

	/// <summary>
	/// ボールが当たった
	/// ball: 当てたボール（爆発・連鎖はnull）
	/// x, y: 当たったブロックマップ座標（ブロックグループは-1）
	/// rad: 当たった角度、damage: ダメージ量
	/// breakThrough: 壊したブロックでは反射しない
	/// durableThrough: 耐久ブロックが残っても反射しない
	/// durableBreakThrough: 耐久ブロックを一度で壊す
	/// immortalThrough: 壊れないブロックで反射しない
	/// immortalBreakThrough: 壊れないブロックも壊す
	/// multipleThrough: 複数マスの大型ブロックが残っても反射しない
	/// score: 壊した場合の得点、broken: 壊れた場合 true、reflect: 反射する場合 true
	/// </summary>
	public void HitByBall(Ball ball, int x, int y, float rad, float damage, bool breakThrough, bool durableThrough, bool durableBreakThrough, bool immortalThrough, bool immortalBreakThrough, bool multipleThrough, out int score, out bool broken, out bool reflect) {
		score = 0;
		broken = false;
		// By default the ball bounces unless breakThrough. Each branch below may override this.
		reflect = !breakThrough;

		// 復活待ち
		if (NoHit > 0) {
			// A hidden revivable block lets the ball pass without effect.
			reflect = false;
			return;
		}

		switch (Type) {
		case TypeImmortal:
			if (!immortalBreakThrough) {
				reflect = !immortalThrough;
				SoundController.Snc.PlayOneShot("BlockReflect");
				return;
			}
			life = 0f;
			break;
		case TypeDurable:
		case TypeBigDurable:
			if (durableBreakThrough) {
				life = 0f;
			} else {
				life -= damage;
			}
			if (life > 0f) {
				// A surviving durable block bounces unless durableThrough, even when breakThrough
				// is set.
				reflect = !durableThrough;
			}
			break;
		default:
			life -= damage;
			break;
		}

		// 残った
		if (life > 0f) {
			if (Scale > 1f && multipleThrough) {
				reflect = false;
			}
			// Only the small durable block animates. The big one keeps its sprite.
			animating = Type == TypeDurable;
			animationTimer = 0;
			SoundController.Snc.PlayOneShot("HitNormalBlock");
			return;
		}

		// 壊れた
		broken = true;
		score = this.score;
		float multiplier = 1f;
		if (Type == TypeNormal) {
			// Skill bonuses add to a base multiplier of 1. For example, a bonus of 0.5 scores a
			// normal block's 50 points at ×1.5.
			multiplier += SceneGameController.RoundSkillScoreMultiplyNormalBlock;
		} else {
			multiplier += SceneGameController.RoundSkillScoreMultiplySpecialBlock;
		}
		SceneGameController.AddScoreWithMultiplyDisplay(score, multiplier, Position);
		VanishCount();

		// コンボ
		if (ball != null && ball.CheckCombo()) {
			SceneGameController.AddCombo();
		}

		// アイテム（復活するブロックは出さない）
		if (Type != TypeRevivable) {
			// Draws the next entry of the round's item sequence. -1 means no item, and some
			// results are dropped below under skill, stock and game-mode conditions.
			int r = CommonController.GetRandomSequence(SceneGameController.RoundItemBlockLength, SceneGameController.RoundItemBlockSequence, ref SceneGameController.RoundItemBlockPointer, SceneGameController.RoundItemBlockCount);
			if (r == 7 && !SceneGameController.RoundSkillItemEnable) {
				r = -1;
			}
			if (r == 7 && SceneGameController.RoundSkillStockCount == 3) {
				r = -1;
			}
			if (r >= 3 && r <= 5 && SceneGameController.CheckGameModeArkanoid()) {
				r = -1;
			}
			if (r != -1) {
				Item item = Item.Request();
				item.Initialize(r, Position);
			}
		}

		// 破壊エフェクト
		BlockBreak blockBreak = BlockBreak.Request();
		blockBreak.Initialize(Position, new Vector2(Scale, Scale));
		SoundController.Snc.PlayOneShot("BlockBreak");

		// 隣の連鎖ブロック
		if (Type == TypeChain && x >= 0) {
			GenerateChain(x - 1, y);
			GenerateChain(x + 1, y);
			GenerateChain(x, y - 1);
			GenerateChain(x, y + 1);
		}

		// ブロックマップから外す
		if (x >= 0) {
			BlockMapController.ClearBlockMap(x, y, Scale);
			// A revivable block keeps its BlockIndex entries because the same object comes back,
			// and Revive writes its number back into BlockMap.
			if (Type != TypeRevivable) {
				// (int)Scale / 2 is 0 for a normal block, clearing only its cell. For a big block
				// it is 1, so the 3×3 cells around the hit cell are checked, and only those still
				// pointing to this block are cleared.
				int range = (int)Scale / 2;
				for (int j = y - range; j <= y + range; j++) {
					for (int i = x - range; i <= x + range; i++) {
						if (i >= 0 && i < BlockMapController.BlockMap.GetLength(0) && j >= 0 && j < BlockMapController.BlockMap.GetLength(1) && BlockMapController.BlockIndex[i, j] == this) {
							BlockMapController.BlockIndex[i, j] = null;
						}
					}
				}
			}
		}

		// 復活するブロックは消えて待つ
		if (Type == TypeRevivable) {
			// Stays active but unseen and unhittable until Update counts NoHit down to 0.
			NoHit = SceneGameController.RoundRevivableBlockTime;
			renderer.enabled = false;
			return;
		}
		if (Group > 0) {
			BlockMapController.BlockGroupBlockList.Remove(this);
		}
		Release(this);
	}

	/// <summary>破壊数の集計</summary>
	private void VanishCount() {
		Preferences.InfoPlayer.Set_TotalBlockVanishCount(Preferences.InfoPlayer.Get_TotalBlockVanishCount() + 1);
		// The array is indexed by Type, so it needs room for TypeImmortal (17).
		SceneGameController.RoundBlockVanishCount[Type]++;
		SceneGameController.RoundBlockVanishCountFiltered[VanishCountFilterAll]++;
		if (Type == TypeRevivable) {
			SceneGameController.RoundBlockVanishCountFiltered[VanishCountFilterRevivable]++;
		}
		// Only blocks that count toward clearing lower the remaining count, and it never drops
		// below 0.
		if (norma && SceneGameController.RoundClearBlockCount > 0) {
			SceneGameController.RoundClearBlockCount--;
		}
	}

	/// <summary>隣の連鎖ブロックを少し遅れて壊す</summary>
	private void GenerateChain(int x, int y) {
		if (x < 0 || x >= BlockMapController.BlockMap.GetLength(0) || y < 0 || y >= BlockMapController.BlockMap.GetLength(1)) {
			return;
		}
		// Skips empty cells and any block that is not a chain block.
		if (BlockMapController.BlockMap[x, y] == 0 || BlockMapController.BlockIndex[x, y].Type != TypeChain) {
			return;
		}
		GameObject o = (GameObject)Instantiate(chainPrefab);
		BlockChain chain = o.GetComponent<BlockChain>();
		chain.Initialize(x, y);
	}

	/// <summary>復活</summary>
	private void Revive() {
		// Life comes back to the full value from define.
		life = define[GetDefineRow(number), defineLife];
		renderer.enabled = true;
		if (mapX >= 0) {
			BlockMapController.BlockMap[mapX, mapY] = number;
		}
	}

	/// <summary>スプライト画像のチェンジ</summary>
	private void ChangeSprite(int pat) {
		SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
		spriteRenderer.sprite = sprites[pat];
	}
}
