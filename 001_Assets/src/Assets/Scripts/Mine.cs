/*
 * Mine gimmick: once set up by Initialize, it follows an optional target at a fixed offset. It
 * explodes when the game is in invader mode or, for the motion type, when a live, visible enemy is
 * within blast range. Update runs a two-mode machine: normal mode requests a BombExplosion at the
 * mine's position and switches to death mode, and death mode destroys the object once GeneralTimer
 * reaches 5. GetTargetEnemy supplies the enemy check using the squared radius cached by
 * Initialize.
 */
using UnityEngine;

public class Mine : Gimmick
{
	public const int TypeNormal = 0;
	public const int TypeMotion = 1;
	private const int modeNormal = 0;
	private const int modeDeath = 1;

	private GameObject target;
	private int type;
	private float size;
	private float bombScale;
	private float searchDistanceSquare;

	private Vector2 offset = new Vector2();
	private static Vector2 hitDefine = new Vector2 (0.18f, 0.18f);

	private void Awake ()
	{
	}
	
	// Use this for initialization
	private void Start ()
	{
	}
	
	// Update is called once per frame
	private void Update ()
	{
		if (CommonController.SystemPause || SceneGameController.GamePause) {
			return;
		}

		// ターゲットがあれば位置を追尾
		if (target != null) {
			// Reapplies the offset captured in Initialize, so the mine moves with its target
			// instead of staying where it was placed.
			Vector2 a = new Vector2 (offset.x + target.transform.position.x, offset.y + target.transform.position.y);
			transform.position = a;
		}

		ModeOld = Mode;
		switch (Mode) {
		case modeNormal:
			// 攻め込み演出またはタイプモーション時にターゲットとなる機体を見つけたら爆破モード
			if (SceneGameController.CheckGameModeInvader () || (type == TypeMotion && GetTargetEnemy () != null)) {
				BombExplosion b = BombExplosion.Request ();	// リクエストなのでnullは来ない
				b.Initialize (0, Position, Position, 1.0f, bombScale, 0);
				Mode = modeDeath;
			}
			break;

		case modeDeath:
			// GeneralTimer is only reset in Initialize, so this threshold counts from setup, not
			// from the explosion.
			if (GeneralTimer >= 5.0f) {
				Destroy (this.gameObject);
			}
			break;
		}
		// モード遷移
		if (Mode != ModeOld) {
			ModeTimer = 0;
		} else {
			ModeTimer++;
		}

		// Slow motion stretches time: with a slow ratio of 2 each frame adds 0.5, so reaching 5.0
		// takes 10 frames.
		GeneralTimer += 1.0f / SceneGameController.GetSlowRatio ();

		SceneGameController.AdaptScroll (this.gameObject, Position, 0.4f);
	}

	public void Initialize (Vector2 territory, GameObject target, int type, float size, float bombScale) {
		// 情報を覚えておく
		Kind = KindMine;
		this.target = target;
		this.type = type;
		this.size = size;
		Hit = hitDefine * size;
		this.bombScale = bombScale;
		// Squared blast radius, so GetTargetEnemy can compare without square roots; e.g.
		// HitDefine.x 0.5 and bombScale 2 give a radius of 1.0 and a value of 1.0.
		searchDistanceSquare = BombExplosion.HitDefine.x * bombScale * BombExplosion.HitDefine.x  * bombScale;

		Reflect = false;

		Position = territory;
		SceneGameController.AdaptScroll (this.gameObject, Position);
		if (target != null) {
			// Offset is only recorded when a target exists; without one the mine stays at
			// territory and only scrolls.
			offset.Set (territory.x - target.transform.position.x, territory.y - target.transform.position.y);
		}

		transform.localScale = new Vector2 (size, size);

		Mode = ModeOld = modeNormal;
		ModeTimer = 0;
		GeneralTimer = 0;
	}

	// 爆破範囲内で最も近い敵を見つける
	private Enemy GetTargetEnemy () {
		GameObject[] ea = GameObject.FindGameObjectsWithTag ("Enemy");
		int num = 0;
		float nearest = 100000000;
		Enemy nearestEnemy = null;

		foreach (GameObject e in ea) {
			Enemy enemy = e.GetComponent<Enemy> ();

			if (!enemy.CheckAlive () || enemy.Hide) {
				continue;
			}

			// エネミー発見
			float x = enemy.transform.position.x - transform.position.x;
			float y = enemy.transform.position.y - transform.position.y;
			// Squared distance is compared inclusively, so an enemy exactly on the edge counts;
			// dead or hidden enemies are skipped, and null comes back when none qualify.
			float distanceSquare = x * x + y * y;

			// テリトリー内チェック
			if (distanceSquare > searchDistanceSquare) {
				// ターゲット外
				continue;
			}

			if (distanceSquare < nearest) {
				nearest = distanceSquare;
				nearestEnemy = enemy;
			}
			num++;
		}

		// 最も近い敵を返す
		return nearestEnemy;
	}
}
