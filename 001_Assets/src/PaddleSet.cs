/*
 * Runs the player's paddle. Awake builds a Paddle from the prefab and stores itself in Pds. Each
 * unpaused Update reads round state from SceneGameController and sets, in this order, the catch
 * flags, the width, the movement, the smash afterimage, the vulcan shots and the damage flash. The
 * private position is on screen and clamped to the play area, while the public Position adds
 * RoundScrollPosition and is what the Paddle receives. Reset hides the paddle at home, Appear
 * starts a 30-frame grow-in held in DemoScale, and Restore returns to a saved screen position
 * without that grow-in.
 */
using UnityEngine;

// プレイヤーのパドルセット
public class PaddleSet : MonoBehaviour
{
	public GameObject PaddlePrefab;
	public GameObject ChangeEffectPrefab;

	public static PaddleSet Pds = null;
	/// <summary>
	/// Grow-in progress of the appear demo, from 0 to 1; Reset zeroes it and Restore sets it to 1
	/// at once.
	/// </summary>
	public static float DemoScale = 0f;

	// 位置（スクロール込み）
	public Vector2 Position;
	// 移動禁止（モード切り替え演出中）
	public bool MoveMask;
	// 捕縛スキル
	public bool CatchEnable;
	public bool ReleaseRequest;

	private Vector2 positionHome = new Vector2(0f, -4f);
	private const float moveTop = -3.2f;
	private const float moveBottom = -4.6f;
	/// <summary>
	/// Each frame y closes this share of its remaining gap to home: from -3.2 the gap is -0.8, so
	/// the next frame is at -3.36.
	/// </summary>
	private const float returnRatio = 0.2f;
	private const float smashSpeed = 0.05f;
	private const int appearTimerDefine = 30;
	private const int damageTimerDefine = 30;
	private const float vulcanSpeed = 0.2f;

	private Paddle paddle;
	// 画面上の位置
	private Vector2 position;
	private Vector2 positionOld;
	private Vector2 positionSaved;
	private Vector2 touchOffset;
	private int appearTimer;
	private int damageTimer;
	private float vulcanTimer;
	private float smashAlpha;

	void Awake()
	{
		Pds = this;
		GameObject go = (GameObject)Instantiate(PaddlePrefab);
		paddle = go.GetComponent<Paddle>();
	}

	void Start()
	{
	}

	void Update()
	{
		if (CommonController.SystemPause || SceneGameController.GamePause) {
			return;
		}

		// 捕縛スキル：タッチを離すと放す
		CatchEnable = SceneGameController.RoundSkillCatchTimer > 0f;
		ReleaseRequest = !Input.GetMouseButton(0) || !CatchEnable;

		// 登場デモ
		if (appearTimer > 0) {
			appearTimer--;
			// With appearTimerDefine at 30 the first frame gives 1 - 29/30, about 0.03, and the
			// value reaches 1 when the timer hits 0.
			DemoScale = 1f - (float)appearTimer / appearTimerDefine;
		}

		// 横長化
		float scale = SceneGameController.RoundBoostExpand;
		if (SceneGameController.RoundSkillExpandTimer > 0f) {
			// For example, an expand of 1.2 with a skill B of 0.5 gives a width scale of 1.8.
			scale *= 1f + SceneGameController.RoundSkillExpandB;
		}
		// The new scale is compared with last frame's before it is overwritten, so the sound plays
		// only when a shown paddle grows.
		if (scale > paddle.Scale && paddle.Active) {
			SoundController.Snc.PlayOneShot("PaddleExpand");
		}
		paddle.Scale = scale;

		// 移動
		paddle.PositionOld = paddle.Position;
		positionOld = position;
		if (paddle.Active && !MoveMask) {
			Move();
		}
		SetPosition();

		// スマッシュの残像
		if (CheckSmashMove()) {
			paddle.PaddleSmash.Position = paddle.PositionOld;
			// The afterimage sits at last frame's spot and fades by 0.05 a frame, so it is gone
			// about 10 frames after the swing ends.
			smashAlpha = 0.5f;
		} else if (smashAlpha > 0f) {
			smashAlpha -= 0.05f;
		}
		paddle.PaddleSmash.ChangeAlpha(smashAlpha);

		// バルカン
		if (paddle.Active && SceneGameController.CheckGameModeArkanoid() && SceneGameController.RoundSkillVulcanTimer > 0f) {
			vulcanTimer++;
			if (vulcanTimer >= SceneGameController.RoundSkillVulcanB) {
				vulcanTimer = 0f;
				// i is -1 and then 1, giving one shot at each horizontal edge of the hit box.
				for (int i = -1; i <= 1; i += 2) {
					Ball ball = Ball.Request();
					ball.Initialize(1, 1f, Position + new Vector2(paddle.Hit.x * i, paddle.Hit.y), 1f, vulcanSpeed, vulcanSpeed, vulcanSpeed, 0f, 0f, ConfigBullet.AngleTypeNormal, false, new Vector2(), 0f, ConfigBullet.ReflectTypeNormal, 0f, false, 0f, 0, 0f, new Color(1f, 1f, 1f, 1f), null);
				}
				SoundController.Snc.PlayOneShot("Vulcan");
			}
		}

		// ダメージ点滅
		if (damageTimer > 0) {
			damageTimer--;
			// The bit with value 4 flips every 4 frames, so the paddle alternates red and white;
			// at 0 the bit is clear, so it always ends white.
			if ((damageTimer & 4) != 0) {
				paddle.SetColor(new Color(1f, 0.3f, 0.3f, 1f));
			} else {
				paddle.SetColor(new Color(1f, 1f, 1f, 1f));
			}
		}
	}

	// タッチに追従（指の位置との差を保って動かす）
	private void Move()
	{
		Vector2 touch = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		Vector2 target = position;
		if (SceneGameController.RoundAutoPlay != 0) {
			target.x = GetAutoTargetX();
			target.y += (positionHome.y - target.y) * returnRatio;
		} else if (Input.GetMouseButtonDown(0)) {
			// On the press frame only the offset is stored, so the paddle keeps its place and then
			// follows the finger without jumping to it.
			touchOffset = position - touch;
		} else if (Input.GetMouseButton(0)) {
			target = touch + touchOffset;
		} else {
			target.y += (positionHome.y - target.y) * returnRatio;
		}
		// The limit is mirrored around 0 so the hit box stays inside: a right edge of 3 and a half
		// width of 0.5 allow x from -2.5 to 2.5.
		float limit = BlockMapController.GameScreenRight - paddle.Hit.x;
		target.x = Mathf.Clamp(target.x, -limit, limit);
		target.y = Mathf.Clamp(target.y, moveBottom, moveTop);
		position = target;
	}

	// 自動操作：一番下のボールを追う
	private float GetAutoTargetX()
	{
		float x = position.x;
		// Starting at the largest value lets the first ball count; with no ball found, the current
		// x is kept.
		float y = float.MaxValue;
		foreach (GameObject go in GameObject.FindGameObjectsWithTag("Ball")) {
			Ball ball = go.GetComponent<Ball>();
			if (ball.Type != 1 && ball.Position.y < y) {
				y = ball.Position.y;
				x = ball.Position.x;
			}
		}
		return x;
	}

	private void SetPosition()
	{
		Position = position + new Vector2(0f, SceneGameController.RoundScrollPosition);
		paddle.Position = Position;
		SceneGameController.AdaptScroll(gameObject, Position);
	}

	// 初期化（パドルを隠して初期位置へ）
	public void Reset()
	{
		paddle.Active = false;
		paddle.Scale = 1f;
		paddle.SetColor(new Color(1f, 1f, 1f, 1f));
		position = positionHome;
		DemoScale = 0f;
		appearTimer = 0;
		damageTimer = 0;
		vulcanTimer = 0f;
		positionOld = position;
		SetPosition();
		paddle.PositionOld = paddle.Position;
	}

	// 登場
	public void Appear()
	{
		paddle.Active = true;
		appearTimer = appearTimerDefine;
		DemoScale = 0f;
		SoundController.Snc.PlayOneShot("PaddleAppear");
	}

	// 位置の保存と復帰
	public void Save()
	{
		positionSaved = position;
	}
	public void Restore()
	{
		// The paddle shows at full size at once, with no grow-in and no sound.
		position = positionSaved;
		paddle.Active = true;
		appearTimer = 0;
		DemoScale = 1f;
		positionOld = position;
		SetPosition();
		paddle.PositionOld = paddle.Position;
	}

	// シーン終了時
	public void Finish()
	{
		paddle.Finish();
		Destroy(gameObject);
	}

	// アイテム取得
	public void GetItem(int type)
	{
		switch (type) {
		case Item.TypeShieldS:
		case Item.TypeShieldM:
		case Item.TypeShieldL:
			// The index 0 to 2 is the offset from TypeShieldS, so the three shield types need
			// consecutive values; the charge items below work the same way.
			SceneGameController.AddShield(CommonController.ShieldByItem[type - Item.TypeShieldS] * SceneGameController.RoundItemShieldMultiply);
			SoundController.Snc.PlayOneShot("GetItem");
			break;
		case Item.TypeChargeS:
		case Item.TypeChargeM:
		case Item.TypeChargeL:
			SceneGameController.AddCharge(CommonController.ChargeByItem[type - Item.TypeChargeS]);
			SoundController.Snc.PlayOneShot("GetItem");
			break;
		case Item.TypeMedal:
			float medal = CommonController.MedalByItem;
			if (SceneGameController.RoundSkillMedalMultiplyTimeTimer > 0f) {
				// For example, 10 medals with a B of 0.5 give 15; the int cast drops any fraction.
				medal *= 1f + SceneGameController.RoundSkillMedalMultiplyTimeB;
			}
			SceneGameController.RoundGetMedal += (int)medal;
			SoundController.Snc.PlayOneShot("GetMedal");
			break;
		case Item.TypeSkill:
			SceneGameController.AddSkillStock();
			SoundController.Snc.PlayOneShot("GetItem");
			break;
		}
		SceneGameController.AddScoreWithMultiplyDisplay(Item.ItemScore, 1f, Position);
	}

	// パドルとの当たり
	public bool HitWithPaddleSet(Vector2 pos, Vector2 hit)
	{
		return paddle.HitWithPaddle(pos, hit);
	}

	// ボールの跳ね返り判定（ratはパドル中心からの比率）
	public bool HitOutWithPaddleSet(ref Vector2 pos, Vector2 spd, Vector2 hit, ref Vector2 rat)
	{
		// A ball that is moving up is never bounced back.
		if (spd.y > 0f) {
			return false;
		}
		return paddle.HitOutWithPaddleUpper(ref pos, spd, hit, ref rat);
	}

	// ダメージ点滅
	public void DamageFlash()
	{
		damageTimer = damageTimerDefine;
	}

	// モード切り替え演出
	public void GenerateChangeEffect(int type)
	{
		GameObject go = (GameObject)Instantiate(ChangeEffectPrefab);
		go.GetComponent<ChangeEffect>().Initialize(this, type);
	}
	public bool CheckChangeEffectEnable()
	{
		return MoveMask;
	}

	// 上へ振り上げているか
	public bool CheckSmashMove()
	{
		// A rise from -4.0 to -3.9 is 0.1, which is over smashSpeed, so it counts as a swing.
		return paddle.Active && position.y - positionOld.y > smashSpeed;
	}
}
