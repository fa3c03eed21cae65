/*
 * Moves and collides pooled projectiles: player balls, vulcan shots, counter invaders, enemy
 * bullets, boss cube bullets, lasers and missiles, all in one class switched by Type. Request
 * takes an object from the static pool and Initialize sets its motion and looks. Each unpaused
 * Update then holds the ball on the paddle, counts down its wait, or calls Move. Move steers,
 * applies gravity objects and advances in small sub-steps, testing walls, paddle, blocks, enemies,
 * gimmicks, gravity and the zone. Any of these tests may call Release, so later steps check
 * activeSelf before going on.
 */
using UnityEngine;
using System.Collections.Generic;

// ボール（プレイヤーのボールと敵の弾）
public class Ball : MonoBehaviour
{
	/// <summary>
	/// Spawned as a marker when magnet homing picks a target.
	/// </summary>
	public GameObject HomingTargetPrefab;

	/// <summary>
	/// Initial pool size; Request adds one instance at a time whenever the free list is empty.
	/// </summary>
	private const int poolCount = 64;	// プールサイズ
	private static GameObject prefab;
	private static List<Ball> poolFree = new List<Ball>();	// プールリスト（未使用中）
	private static List<Ball> poolBusy = new List<Ball>();	// プールリスト（使用中）

	// 種類
	public const int TypeBall = 0;				// プレイヤーのボール
	public const int TypeVulcan = 1;			// パドルのバルカン弾
	public const int TypeCounter = 2;			// カウンターインベーダー
	public const int TypeBullet = 3;			// 敵の弾
	public const int TypeBossCubeBullet = 4;	// ボスのキューブ弾
	public const int TypeLaser = 5;				// レーザー
	public const int TypeMissile = 6;			// ミサイル

	/// <summary>
	/// Indexed by the Type constants 0 to 6, so a new type needs an entry here and in spriteTable.
	/// Each sheet is loaded the first time Initialize sees that type.
	/// </summary>
	private static string[] textureName = { "Texture/ball", "Texture/ball", "Texture/invader_special4", "Texture/bullet", "Texture/ball", "Texture/laser", "Texture/missile" };
	private static Sprite[][] spriteTable = new Sprite[7][];
	/// <summary>
	/// Collision half-extents at size 1; Initialize scales them by size into hit.
	/// </summary>
	private static Vector2 hitDefine = new Vector2(0.06f, 0.06f);

	private const float reflectAngleDefine = 0.35f;		// パドル反射角度の幅
	private const float reflectAngleLimit = 0.42f;		// パドル反射角度の上限
	/// <summary>
	/// Directions are in units of π with 0 pointing up. AdjustDirection moves any |direction|
	/// strictly between 0.42 and 0.58 out to the nearer of those two edges.
	/// </summary>
	private const float directionLimit = 0.42f;			// 真横に近づけない角度
	/// <summary>
	/// Move splits each frame's travel into sub-steps of at most this length; for example, 0.12
	/// becomes ceil(0.12/0.05) = 3 steps of 0.04.
	/// </summary>
	private const float stepLength = 0.05f;				// 1回の判定での最大移動量
	/// <summary>
	/// Zone y before scrolling; HitWithZone adds RoundScrollPosition to it.
	/// </summary>
	private const float zoneLine = -5.04f;				// ゾーン（画面下部）
	private const float smashMultiply = 1.5f;			// スマッシュ時の強さ
	private const float homingPower = 0.02f;			// 追尾の曲がり具合

	public int Type;
	public Vector2 Position;
	public bool HitWithPaddle;					// パドルで打ち返した
	public Enemy HomingTargetEnemy;				// 追尾先

	private float power;
	private float size;
	private Vector2 hit;
	private float speed;
	private float speedMin;
	private float speedMax;
	private float acceleration;
	private bool changeSpeedFlag;
	private float changeSpeed;
	private float changeSpeedMin;
	private float changeSpeedMax;
	private float changeAcceleration;
	/// <summary>
	/// After NormalizeDirection this lies in (-1, 1]. Velocity is (sin, cos) of direction·π, so
	/// positive values move right.
	/// </summary>
	private float direction;					// 進行方向（πの倍数、0で上）
	private bool curve;
	private Vector2 aim;
	private float angleSpeedMax;
	private int reflectType;
	private float reflectAngle;
	private bool wallHitAdjust;
	private float wait;
	private int pattern;
	private float rotation;
	private Color color;

	/// <summary>
	/// While set, the ball rides the paddle at caughtOffset and Move is skipped; Release and
	/// Initialize clear it.
	/// </summary>
	private bool caught;
	private float caughtOffset;
	private float angleZ;
	private int timer;
	/// <summary>
	/// The prefab's sorting order, read in Awake; bullets add their bullet-list index to it.
	/// </summary>
	private int sortingOrderBase;
	/// <summary>
	/// Move refreshes these arrays every frame, so all sub-steps test against the same snapshot of
	/// tagged objects.
	/// </summary>
	private GameObject[] enemyArray;
	private GameObject[] gimmickArray;
	private GameObject[] gravityArray;

	void Awake()
	{
		sortingOrderBase = renderer.sortingOrder;
	}

	void Start()
	{
	}

	void Update()
	{
		if (CommonController.SystemPause || SceneGameController.GamePause) {
			return;
		}

		if (caught) {
			// パドルに捕まっている
			Position = PaddleSet.Pds.Position + new Vector2(caughtOffset, Paddle.HitDefine.y + hit.y);
			if (PaddleSet.Pds.ReleaseRequest) {
				caught = false;
			}
		} else if (wait > 0f) {
			// The slow ratio divides the countdown, so a ratio of 2 halves the decrement; player
			// shots always use ratio 1.
			wait -= 1f / GetSlowRatio();
		} else {
			Move();
			// Move may have released the ball into the pool; afterimages and drawing are then
			// skipped.
			if (!gameObject.activeSelf) {
				return;
			}
		}

		// 残像
		if (CheckMine() && Type != TypeVulcan && (timer & 1) == 0) {
			BallIllusion ballIllusion = BallIllusion.Request();
			ballIllusion.Initialize(Position, transform.localScale, GetComponent<SpriteRenderer>().sprite, new Color(color.r, color.g, color.b, 0.5f), renderer.sortingOrder - 1);
		}

		timer++;
		Display();
	}

	// 移動と当たり判定
	private void Move()
	{
		float slow = GetSlowRatio();

		// 加減速
		speed += acceleration / slow;
		// Speed is clamped to [speedMin, speedMax]. Reaching either bound switches once to the
		// second-stage values when changeSpeedFlag is set.
		if (speed <= speedMin || speed >= speedMax) {
			speed = Mathf.Clamp(speed, speedMin, speedMax);
			if (changeSpeedFlag) {
				changeSpeedFlag = false;
				speed = changeSpeed;
				speedMin = changeSpeedMin;
				speedMax = changeSpeedMax;
				acceleration = changeAcceleration;
			}
		}

		// 自機狙いの曲がる弾
		if (curve && !HitWithPaddle && Position.y > aim.y) {
			Steer(aim, angleSpeedMax / slow);
		}

		// 追尾（マグネット）
		if (HomingTargetEnemy != null) {
			// Homing is dropped if the target is inactive or dead, or in invader game mode.
			if (!HomingTargetEnemy.gameObject.activeSelf || !HomingTargetEnemy.CheckAlive() || SceneGameController.CheckGameModeInvader()) {
				HomingTargetEnemy = null;
			} else {
				Steer(HomingTargetEnemy.Position, SceneGameController.RoundSkillMagnet * homingPower);
			}
		}

		// 重力
		gravityArray = GameObject.FindGameObjectsWithTag("Gravity");
		foreach (GameObject go in gravityArray) {
			Gravity gravity = go.GetComponent<Gravity>();
			// Gravity objects can change both position and direction before the sub-steps run.
			gravity.GravityEffect(this, ref Position, GetVelocity(speed), ref direction);
		}

		enemyArray = GameObject.FindGameObjectsWithTag("Enemy");
		gimmickArray = GameObject.FindGameObjectsWithTag("Gimmick");

		// 速すぎてすり抜けないよう分割して動かす
		float length = speed * GetSpeedRatio() / slow;
		// At least one step even at zero speed, so collisions are still tested in place.
		int steps = Mathf.Max(1, Mathf.CeilToInt(length / stepLength));
		for (int i = 0; i < steps; i++) {
			Vector2 spd = GetVelocity(length / steps);
			Position += spd;
			HitWithWall();
			if (gameObject.activeSelf) {
				HitWithPaddleSet(spd);
			}
			// Blocks and enemies are tested only for player-owned shots; enemy bullets pass
			// through them until returned by the paddle.
			if (gameObject.activeSelf && CheckMine()) {
				HitWithBlock(spd);
			}
			if (gameObject.activeSelf && CheckMine()) {
				HitWithEnemy(spd);
			}
			if (gameObject.activeSelf) {
				HitWithGimmick(spd);
			}
			if (gameObject.activeSelf) {
				HitWithGravity(spd);
			}
			// The remaining sub-steps are dropped after a release, a catch, or a hit on the zone.
			if (!gameObject.activeSelf || caught || HitWithZone()) {
				return;
			}
		}
	}

	// 速度の倍率
	private float GetSpeedRatio()
	{
		if (Type == TypeBall) {
			return SceneGameController.RoundBallSpeedMultiply;
		}
		if (Type == TypeVulcan) {
			return 1f;
		}
		float ratio = SceneGameController.RoundBulletSpeedMultiply;
		if (SceneGameController.RoundSkillSlowTimer > 0f) {
			// The slow skill only cuts non-player shots; for example, a multiplier of 1 with
			// RoundSkillSlowB 0.3 gives 0.7.
			ratio *= 1f - SceneGameController.RoundSkillSlowB;
		}
		return ratio;
	}

	// アルカノイドモードのスロー（プレイヤーの弾は対象外）
	private float GetSlowRatio()
	{
		if (Type == TypeBall || Type == TypeVulcan) {
			return 1f;
		}
		return SceneGameController.GetSlowRatio();
	}

	private Vector2 GetVelocity(float length)
	{
		return new Vector2(Mathf.Sin(direction * Mathf.PI), Mathf.Cos(direction * Mathf.PI)) * length;
	}

	// 角度を-1～1へ
	private static float NormalizeDirection(float d)
	{
		// Wraps into (-1, 1]: 1.3 becomes -0.7, and -1 becomes 1.
		while (d > 1f) {
			d -= 2f;
		}
		while (d <= -1f) {
			d += 2f;
		}
		return d;
	}

	// 目標へ向ける
	private void Steer(Vector2 target, float max)
	{
		// Turn needed to face the target, in π units. Atan2 takes x first to match the 0-is-up
		// convention, and normalizing picks the shorter way round.
		float d = NormalizeDirection(Mathf.Atan2(target.x - Position.x, target.y - Position.y) / Mathf.PI - direction);
		// Example: facing 0 with the target straight to the right (0.5) and a max of 0.1,
		// direction becomes 0.1.
		direction = NormalizeDirection(direction + Mathf.Clamp(d, -max, max));
	}

	// 真横に近い角度を避ける
	private void AdjustDirection()
	{
		float a = Mathf.Abs(direction);
		if (a > directionLimit && a < 1f - directionLimit) {
			float sign = direction < 0f ? -1f : 1f;
			// Example: -0.45 has a magnitude below 0.5 and so becomes -0.42, while 0.55 becomes
			// 0.58.
			direction = (a < 0.5f ? directionLimit : 1f - directionLimit) * sign;
		}
	}

	// 反射（横または縦）
	private void ReflectX()
	{
		// Negating flips sin and keeps cos, so horizontal motion reverses.
		direction = NormalizeDirection(-direction);
	}
	private void ReflectY()
	{
		// 1 - d keeps sin and flips cos, so vertical motion reverses; for example, 0.2 becomes
		// 0.8.
		direction = NormalizeDirection(1f - direction);
	}

	// 四角形に当たった面で反射する
	private void ReflectBySquare(Vector2 center, Vector2 size)
	{
		Vector2 d = Position - center;
		Vector2 v = GetVelocity(1f);
		// ex and ey measure how far the ball sits outside the box on each axis, counting both
		// half-sizes. The larger value is taken as the face that was hit.
		float ex = Mathf.Abs(d.x) - (hit.x + size.x);
		float ey = Mathf.Abs(d.y) - (hit.y + size.y);
		if (ex > ey) {
			// Reflects only while still moving toward the box on that axis, so a ball already
			// leaving isn't turned back in.
			if (v.x * d.x < 0f) {
				ReflectX();
			}
		} else {
			if (v.y * d.y < 0f) {
				ReflectY();
			}
		}
	}

	// 自分の攻撃か（プレイヤーのボール、バルカン、打ち返した弾）
	private bool CheckMine()
	{
		return Type == TypeBall || Type == TypeVulcan || HitWithPaddle;
	}

	// 与えるダメージ
	private float GetDamage()
	{
		float damage = power;
		if (Type == TypeBall) {
			// Only the player's ball gets the boost multiplier, plus 1 + RoundSkillBallPowerUpB
			// while that skill timer runs; other types deal their raw power.
			damage *= SceneGameController.RoundBoostBallPowerUp;
			if (SceneGameController.RoundSkillBallPowerUpTimer > 0f) {
				damage *= 1f + SceneGameController.RoundSkillBallPowerUpB;
			}
		}
		return damage;
	}

	// 貫通
	private bool CheckBreakThrough()
	{
		return Type == TypeBall && SceneGameController.RoundSkillBreakThroughTimer > 0f;
	}

	// 壁
	private void HitWithWall()
	{
		Vector2 v = GetVelocity(1f);
		float limitX = BlockMapController.GameScreenRight - hit.x;
		// The top edge moves with scroll and is inset by the half-height, so the ball's edge
		// rather than its centre meets it.
		float top = BlockMapController.GameScreenTop + SceneGameController.RoundScrollPosition - hit.y;
		bool wall = false;
		// Reflects only when moving outward, so a ball clamped to the edge isn't flipped back and
		// forth.
		if ((Position.x < -limitX && v.x < 0f) || (Position.x > limitX && v.x > 0f)) {
			Position.x = Mathf.Clamp(Position.x, -limitX, limitX);
			ReflectX();
			wall = true;
		}
		if (Position.y > top && v.y > 0f) {
			// Vulcan shots are released at the top instead of bouncing.
			if (Type == TypeVulcan) {
				Release(this);
				return;
			}
			Position.y = top;
			ReflectY();
			wall = true;
		}
		// Wall hits straighten near-horizontal angles for the ball always, and for other types
		// only when wallHitAdjust is set.
		if (wall && (wallHitAdjust || Type == TypeBall)) {
			AdjustDirection();
		}
	}

	// パドル
	private void HitWithPaddleSet(Vector2 spd)
	{
		if (Type == TypeVulcan) {
			return;
		}
		Vector2 rat = new Vector2();
		// PaddleSet moves Position out of the paddle on contact and fills rat; rat.x then scales
		// the bounce angle.
		if (!PaddleSet.Pds.HitOutWithPaddleSet(ref Position, spd, hit, ref rat)) {
			return;
		}

		// 反射角
		if (reflectType == ConfigBullet.ReflectTypeImmediate) {
			// The immediate type only flips a falling shot; otherwise the angle comes from rat.x.
			if (GetVelocity(1f).y < 0f) {
				ReflectY();
			}
		} else {
			float range = reflectAngle > 0f ? reflectAngle : reflectAngleDefine;
			// Example: rat.x 0.8 with the default range 0.35 gives 0.28; results are capped at
			// ±0.42.
			direction = Mathf.Clamp(rat.x * range, -reflectAngleLimit, reflectAngleLimit);
		}

		// 敵の弾を受け止めるとチャージ
		if (!HitWithPaddle && Type != TypeBall) {
			HitWithPaddle = true;
			power *= 1f + SceneGameController.RoundSkillBulletPowerUpB;
			if (SceneGameController.CheckGameModeInvader()) {
				SceneGameController.AddCharge(CommonController.GetChargeByReceive(power));
			}
		}

		// スマッシュ
		if (PaddleSet.Pds.CheckSmashMove()) {
			// Smash multiplies the stored power by 1.5 and stacks on every smash hit.
			power *= smashMultiply;
			SoundController.Snc.PlayOneShot("SmashBall");
		} else {
			SoundController.Snc.PlayOneShot("HitPaddle");
		}
		SceneGameController.CountBallHit();

		if (Type == TypeBall) {
			// 捕縛
			if (PaddleSet.Pds.CatchEnable) {
				caught = true;
				// Keeps the ball's horizontal place on the paddle while it rides along.
				caughtOffset = Position.x - PaddleSet.Pds.Position.x;
				SoundController.Snc.PlayOneShot("CatchBall");
			}
			// マグネット
			if (SceneGameController.RoundSkillMagnet > 0f) {
				SearchHomingTarget();
			}
		}
	}

	// 追尾先を探す
	private void SearchHomingTarget()
	{
		HomingTargetEnemy = null;
		float distance = float.MaxValue;
		foreach (GameObject go in GameObject.FindGameObjectsWithTag("Enemy")) {
			Enemy enemy = go.GetComponent<Enemy>();
			Vector2 d = enemy.Position - Position;
			// Only living, visible enemies above the ball count; the nearest by squared distance
			// wins.
			if (!enemy.CheckAlive() || enemy.Hide || d.y <= 0f) {
				continue;
			}
			if (d.sqrMagnitude < distance) {
				distance = d.sqrMagnitude;
				HomingTargetEnemy = enemy;
			}
		}
		if (HomingTargetEnemy != null) {
			// The marker is created only when a target was found.
			GameObject go = (GameObject)Instantiate(HomingTargetPrefab);
			go.GetComponent<HomingTarget>().Initialize(this);
		}
	}

	// ブロック
	private void HitWithBlock(Vector2 spd)
	{
		bool breakThrough = CheckBreakThrough();
		// The pre-hit position is restored when the block doesn't reflect, undoing the push-out so
		// the ball keeps its path.
		Vector2 position = Position;
		int x, y, score;
		float rad;
		bool broken, reflect;
		Block block = null;
		Vector2 blockSize = new Vector2();
		// The grid map is tried first, then block groups; a group hit passes -1 for the grid
		// coordinates.
		if (BlockMapController.HitOutWithBlockMap(ref Position, spd, hit, false, false, 2, out x, out y, out rad)) {
			block = BlockMapController.BlockIndex[x, y];
			blockSize = BlockMapController.BlockHit * block.Scale;
			block.HitByBall(this, x, y, rad, GetDamage(), breakThrough, false, false, false, false, false, out score, out broken, out reflect);
		} else if (BlockMapController.HitOutWithBlockGroup(ref Position, spd, hit, false, false, 2, out block, out rad)) {
			// Rotating groups use a fixed rotated hit box instead of the block's scaled one.
			if (BlockMapController.BlockGroupLogic[block.Group - 1] == BlockMapController.BlockGroupLogicRotate) {
				blockSize = BlockMapController.BlockHitRotate;
			} else {
				blockSize = BlockMapController.BlockHit * block.Scale;
			}
			block.HitByBall(this, -1, -1, rad, GetDamage(), breakThrough, false, false, false, false, false, out score, out broken, out reflect);
		} else {
			return;
		}
		// Vulcan shots are used up by any block hit, whether it reflects or not.
		if (Type == TypeVulcan) {
			Release(this);
		} else if (reflect) {
			ReflectBySquare(block.Position, blockSize);
		} else {
			Position = position;
		}
	}

	// 敵
	private void HitWithEnemy(Vector2 spd)
	{
		// Uses the array fetched in Move this frame; one step can hit several enemies until one of
		// them reflects.
		foreach (GameObject go in enemyArray) {
			Enemy enemy = go.GetComponent<Enemy>();
			if (!go.activeSelf || !enemy.CheckAlive() || !CommonController.HitSquareWithSquare(Position, enemy.Position, hit, enemy.Hit)) {
				continue;
			}
			bool broken, reflect;
			// Angle from the ball to the enemy in radians, measured from up like direction.
			float rad = Mathf.Atan2(enemy.Position.x - Position.x, enemy.Position.y - Position.y);
			enemy.HitByBall(this, rad, GetDamage(), CheckBreakThrough(), false, false, false, false, out broken, out reflect);
			if (enemy == HomingTargetEnemy) {
				HomingTargetEnemy = null;
			}
			if (Type == TypeVulcan) {
				Release(this);
				return;
			}
			if (reflect) {
				// Pushes the ball out of the enemy's box before choosing which face to bounce off.
				CommonController.HitOutSquareWithSquare(ref Position, enemy.Position, spd, hit, enemy.Hit, out rad);
				ReflectBySquare(enemy.Position, enemy.Hit);
				return;
			}
		}
	}

	// ギミック
	private void HitWithGimmick(Vector2 spd)
	{
		foreach (GameObject go in gimmickArray) {
			Gimmick gimmick = go.GetComponent<Gimmick>();
			if (!go.activeSelf || !gimmick.CheckAlive() || !CommonController.HitSquareWithSquare(Position, gimmick.Position, hit, gimmick.Hit)) {
				continue;
			}
			bool broken, reflect;
			float rad = Mathf.Atan2(gimmick.Position.x - Position.x, gimmick.Position.y - Position.y);
			gimmick.HitByBall(this, rad, GetDamage(), out broken, out reflect);
			if (reflect) {
				// Unlike with enemies, a vulcan shot is released only when the gimmick reflects.
				if (Type == TypeVulcan) {
					Release(this);
					return;
				}
				CommonController.HitOutSquareWithSquare(ref Position, gimmick.Position, spd, hit, gimmick.Hit, out rad);
				ReflectBySquare(gimmick.Position, gimmick.Hit);
				return;
			}
		}
	}

	// 重力球、ブラックホール
	private void HitWithGravity(Vector2 spd)
	{
		foreach (GameObject go in gravityArray) {
			Gravity gravity = go.GetComponent<Gravity>();
			if (!go.activeSelf || !CommonController.HitSquareWithSquare(Position, gravity.Position, hit, gravity.Hit)) {
				continue;
			}
			float rad = Mathf.Atan2(gravity.Position.x - Position.x, gravity.Position.y - Position.y);
			// Damage is truncated to an int here. On a true result, the ball vanishes with a sound
			// if Reflect is off and bounces if it is on.
			if (gravity.HitByBall(this, rad, (int)GetDamage())) {
				if (!gravity.Reflect) {
					Vanish();
					return;
				}
				CommonController.HitOutSquareWithSquare(ref Position, gravity.Position, spd, hit, gravity.Hit, out rad);
				ReflectBySquare(gravity.Position, gravity.Hit);
				return;
			}
		}
	}

	// 画面下部（ゾーン）
	private bool HitWithZone()
	{
		float scroll = SceneGameController.RoundScrollPosition;
		float zone = zoneLine + scroll;
		// Tests the ball's lower edge against the scrolled zone line, only while moving down.
		if (Position.y - hit.y < zone && GetVelocity(1f).y < 0f) {
			// 下部バリア
			if (SceneGameController.RoundSkillBarrierTimer > 0f) {
				Position.y = zone + hit.y;
				ReflectY();
				// The barrier bounces the shot back and makes any non-ball shot player-owned.
				HitWithPaddle |= Type != TypeBall;
				return false;
			}
			// 敵の弾はゾーンにダメージ
			if (!CheckMine()) {
				// Enemy shots deal their power to the zone, show the hit effect at the zone line,
				// reset the combo and are released. Player shots fall through to the bottom check.
				Zone.GetDamage(power);
				ZoneDamage zoneDamage = ZoneDamage.Request();
				zoneDamage.Initialize(new Vector2(Position.x, zone));
				SceneGameController.ResetCombo();
				Release(this);
				return true;
			}
		}
		// Anything whose upper edge drops below the scrolled screen bottom is released.
		if (Position.y + hit.y < BlockMapController.GameScreenBottom + scroll) {
			// 最後のボールを落としたら弓に戻る
			if (Type == TypeBall && SceneGameController.CheckGameModeArkanoid() && SceneGameController.CountMyBall() == 1 && !SceneGameController.CheckRoundEnd()) {
				PaddleSet.Pds.Save();
				PaddleSet.Pds.Reset();
				SceneGameController.RoundBow.SetEnable();
				SceneGameController.ResetCombo();
			}
			Release(this);
			return true;
		}
		return false;
	}

	// 表示
	private void Display()
	{
		Sprite[] sprites = spriteTable[Type];
		SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
		if (Type == TypeBullet) {
			// Bullets cycle four frames starting at pattern, advancing every 4 updates: timer 0–3
			// shows pattern, 4–7 shows pattern+1, and so on.
			spriteRenderer.sprite = sprites[pattern + (timer / 4) % 4];
			// 弾同士で奥に隠れないように
			int index = SceneGameController.RoundBulletList.IndexOf(this);
			if (index == 0) {
				SceneGameController.SortBulletList();
				index = SceneGameController.RoundBulletList.IndexOf(this);
			}
			spriteRenderer.sortingOrder = sortingOrderBase + index;
		} else {
			spriteRenderer.sprite = sprites[pattern];
		}
		spriteRenderer.color = color;
		// A non-zero rotation spins the sprite steadily; otherwise non-ball shots face their
		// direction and the ball keeps its angle.
		if (rotation != 0f) {
			angleZ += rotation / GetSlowRatio();
		} else if (Type != TypeBall) {
			angleZ = Enemy.DirectionToEuler(direction);
		}
		transform.eulerAngles = new Vector3(0f, 0f, angleZ);
		transform.localScale = new Vector2(size, size);
		SceneGameController.AdaptScroll(gameObject, Position, 0.4f);
	}

	// コンボになるか
	public bool CheckCombo()
	{
		return Type == TypeBall || HitWithPaddle;
	}

	// 分岐できるか
	public bool DisruptCheck()
	{
		return !caught && wait <= 0f && SceneGameController.CheckInsideGameScreen(gameObject);
	}

	// 分岐（自分を含めてcount個になる）
	public void Disrupt(int count)
	{
		for (int i = 1; i < count; i++) {
			// Offsets alternate sides and grow: i = 1, 2, 3, 4 give +0.1, -0.1, +0.2, -0.2.
			float offset = 0.1f * ((i + 1) / 2) * (i % 2 == 0 ? -1f : 1f);
			Ball ball = Request();
			// Copies share the speeds and second-stage settings but get no curve, no wait and no
			// cube set. Their direction is passed unwrapped, and Initialize normalizes it.
			ball.Initialize(Type, 0, power, Position, size, speed, speedMin, speedMax, acceleration, changeSpeedFlag, changeSpeed, changeSpeedMin, changeSpeedMax, changeAcceleration, direction + offset, ConfigBullet.AngleTypeNormal, false, aim, 0f, reflectType, reflectAngle, wallHitAdjust, 0f, pattern, rotation, color, null);
			// Set after Initialize, which clears it, so copies keep the parent's ownership.
			ball.HitWithPaddle = HitWithPaddle;
		}
		SoundController.Snc.PlayOneShot("Disruption");
	}

	// 消滅
	public void Vanish()
	{
		// Already-released balls are ignored, so a repeated call neither replays the sound nor
		// calls Release again.
		if (!gameObject.activeSelf) {
			return;
		}
		SoundController.Snc.PlayOneShot("VanishBullet");
		Release(this);
	}

	// キューブ弾：まとめて跳ね返る
	public void TypeBossCubeBulletReflect()
	{
		HitWithPaddle = true;
		wait = 0f;
		// Makes the cube bullet player-owned, starts it at once, and turns it upward if it was
		// falling.
		if (GetVelocity(1f).y < 0f) {
			ReflectY();
		}
	}

	// キューブ弾：ばらばらに跳ね返る
	public void TypeBossCubeBulletBreakUp()
	{
		HitWithPaddle = true;
		wait = 0f;
		// A random direction within ±0.42, which always has an upward component.
		direction = Random.Range(-reflectAngleLimit, reflectAngleLimit);
	}

//============================================================================
	// プール初期化
	public static void InitializePool()
	{
		poolFree.Clear();
		poolBusy.Clear();
		prefab = (GameObject)Resources.Load("Prefab/BallPrefab");
		for (int i = 0; i < poolCount; i++) {
			InitializePoolOne();
		}
	}

	public static void InitializePoolOne()
	{
		GameObject obj = (GameObject)Object.Instantiate(prefab);
		Ball ball = obj.GetComponent<Ball>();
		ball.gameObject.SetActive(false);
		poolFree.Add(ball);
		Object.DontDestroyOnLoad(obj);
	}

	// リクエスト
	public static Ball Request()
	{
		if (poolFree.Count == 0) {
			InitializePoolOne();
		}
		Ball ball = poolFree[0];
		poolFree.Remove(ball);
		ball.gameObject.SetActive(true);
		poolBusy.Add(ball);
		return ball;
	}

	// 解放
	public static void Release(Ball ball)
	{
		// Bullets also leave the scene's bullet list. Homing and catch state are cleared so a
		// reused ball doesn't carry them over.
		if (ball.Type == TypeBullet) {
			SceneGameController.RemoveBulletList(ball);
		}
		ball.HomingTargetEnemy = null;
		ball.caught = false;
		poolBusy.Remove(ball);
		ball.gameObject.SetActive(false);
		poolFree.Add(ball);
	}

	// 全て解放
	public static void ReleaseAll()
	{
		// The count is taken first because each Release removes index 0.
		int num = poolBusy.Count;
		for (int i = 0; i < num; i++) {
			Release(poolBusy[0]);
		}
	}

//============================================================================
	// 初期化
	public void Initialize(int type, float power, Vector2 position, float size, float speed, float speedMin, float speedMax, float acceleration, float direction, int angleType, bool curve, Vector2 aim, float angleSpeedMax, int reflectType, float reflectAngle, bool wallHitAdjust, float wait, int pattern, float rotation, Color color, BossCubeBulletSet bossCubeBulletSet)
	{
		// Short form: function 0 and no second-stage speed change.
		Initialize(type, 0, power, position, size, speed, speedMin, speedMax, acceleration, false, 0f, 0f, 0f, 0f, direction, angleType, curve, aim, angleSpeedMax, reflectType, reflectAngle, wallHitAdjust, wait, pattern, rotation, color, bossCubeBulletSet);
	}

	// 初期化（functionは弾の機能番号、changeSpeed*は加速し終えた後の二段目の加速）
	public void Initialize(int type, int function, float power, Vector2 position, float size, float speed, float speedMin, float speedMax, float acceleration, bool changeSpeedFlag, float changeSpeed, float changeSpeedMin, float changeSpeedMax, float changeAcceleration, float direction, int angleType, bool curve, Vector2 aim, float angleSpeedMax, int reflectType, float reflectAngle, bool wallHitAdjust, float wait, int pattern, float rotation, Color color, BossCubeBulletSet bossCubeBulletSet)
	{
		this.Type = type;
		this.power = power;
		this.Position = position;
		this.size = size;
		// Example: size 2 gives half-extents of 0.12 × 0.12.
		this.hit = hitDefine * size;
		this.speed = speed;
		this.speedMin = speedMin;
		this.speedMax = speedMax;
		this.acceleration = acceleration;
		this.changeSpeedFlag = changeSpeedFlag;
		this.changeSpeed = changeSpeed;
		this.changeSpeedMin = changeSpeedMin;
		this.changeSpeedMax = changeSpeedMax;
		this.changeAcceleration = changeAcceleration;
		this.curve = curve;
		this.aim = aim;
		this.angleSpeedMax = angleSpeedMax;
		this.reflectType = reflectType;
		this.reflectAngle = reflectAngle;
		this.wallHitAdjust = wallHitAdjust;
		this.wait = wait;
		this.pattern = pattern;
		this.rotation = rotation;
		this.color = color;

		// 狙い撃ちはずれ角を保って自機へ向ける
		if (angleType == ConfigBullet.AngleTypeAimCenter) {
			// Adds the aim angle minus 1, so a configured 1 points straight at aim and other
			// values keep their offset from 1. For example, with aim directly to the right (0.5),
			// 1 becomes 0.5 and 0.9 becomes 0.4.
			direction += Mathf.Atan2(aim.x - position.x, aim.y - position.y) / Mathf.PI - 1f;
		}
		this.direction = NormalizeDirection(direction);

		HitWithPaddle = false;
		HomingTargetEnemy = null;
		caught = false;
		angleZ = 0f;
		timer = 0;
		renderer.sortingOrder = sortingOrderBase;

		// Each type's sheet is loaded once and kept in the static table.
		if (spriteTable[type] == null) {
			spriteTable[type] = Resources.LoadAll<Sprite>(textureName[type]);
		}
		// Bullets join the scene's bullet list here; Release removes them.
		if (type == TypeBullet) {
			SceneGameController.AddBulletList(this);
		}
		// Draws once immediately so the first frame already shows the right sprite and place.
		Display();
	}
}
