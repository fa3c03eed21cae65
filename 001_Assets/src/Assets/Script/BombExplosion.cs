/*
 * Pools explosion sprites that play a short frame animation while easing from a start point to an
 * end point, damaging blocks, enemies, gimmicks and the paddle they overlap. InitializePool must
 * run first: it loads the prefab and fills the free list with inactive instances that persist
 * across scene loads. Request moves one instance to the busy list, growing the pool when none is
 * free, and Initialize then configures it. Update calls Release once the animation table reaches
 * its end marker. SoundPlayed is shared by every explosion, so once it is true Initialize plays no
 * further sound.
 */
using UnityEngine;
using System.Collections.Generic;

public class BombExplosion : MonoBehaviour {
	//プール数
	const int poolCount = 80;

	//当たり判定
	public static Vector2 HitDefine = new Vector2(BlockMapController.BlockSize.x * 0.48f, (BlockMapController.BlockSize.y * 2) * 0.48f);

    // ソートオーダー
    public const int SortingOrder = 2470;

	//爆発アニメパターン
	public static int[] animationTable = new int[] {
		0, 1, 2, 2, 3, 3, 4, 4, 5, 5, 6, 6, 7, 7, -1
	};

	public const int TypePlayer = 0;	// プレイヤーの爆発
	public const int TypeEnemy = 1;	// 敵の爆発

	// プレハブ
	static GameObject prefab;
	// 音を出したか
	public static bool SoundPlayed;
	// 色[種類]
	static Sprite[] sprites;

	// 種類
	int	type;
	// 座標
	Vector2 position;
	// 当たり判定
	Vector2 hit = new Vector2();
	// 開始位置
	Vector2 startPosition;
	// 終了位置
	Vector2 endPosition;
	// 移動にかかる時間
	float moveTime;
	// スケール
	float scale;
	// プレイヤーにヒットしたか
	bool paddleHit;

	// タイマー
	float timer;

	// プール
	static List<BombExplosion> poolFree = new List<BombExplosion>();
	static List<BombExplosion> poolBusy = new List<BombExplosion>();

	void Awake() {
        sprites = Resources.LoadAll<Sprite>("Texture/bombexplosion");
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		//通常処理
        if (CommonController.SystemPause || SceneGameController.GamePause) {
            return;
        }

		// パターンチェック
		float t = timer;
		// A negative timer hides the sprite and skips the hit checks, but the paddle check and
		// movement still run.
		if (t < 0.0f) {
			GetComponent<Renderer>().enabled = false;
		} else {
			GetComponent<Renderer>().enabled = true;
			int pat = animationTable[((int)(t)) / 2];
			if (pat == -1) {
				//片付ける
				Release(this);
                return;
			} else {
				ChangeSprite(pat);

				// Pattern 2 covers timer 4 through 7, so the block, enemy and gimmick checks run
				// on four updates per explosion, not just once.
				if (pat == 2) {
					//ヒット判定
					HitWithBlock();
					HitWithEnemy();
					HitWithBomb();
				}
			}
		}

		//パドルとの判定
		HitWithPaddle();

		//表示
		Display();
		timer++;
	}

	// ブロック当たり判定
	void HitWithBlock() {
        // 隠しブロック、ブロックグループ
        BlockMapController.HitWithBlockMap(position, hit, 3.0f);
        BlockMapController.HitWithBlockGroup(position, hit, 3.0f);
    }

	// エネミー当たり判定
	void HitWithEnemy() {
		GameObject[] l = GameObject.FindGameObjectsWithTag("Enemy");
	    foreach (GameObject g in l) {
	        Enemy enemy = g.GetComponent<Enemy>();
	        if (enemy.CheckAlive() && CommonController.HitSquareWithSquare(position, enemy.Position, hit, enemy.Hit)) {
	            // ダメージを与える
	            bool dummy1, dummy2;
	            // Passes a random hit angle between -π and π; the two out results are not used.
	            enemy.HitByBall(null, Random.Range(-Mathf.PI, Mathf.PI), 1.0f, false, false, false, false, false, out dummy1, out dummy2);
	        }
	    }
	}

	//爆弾への当たり判定
	private void HitWithBomb() {
        bool dummy1, dummy2;
        GameObject[] l = GameObject.FindGameObjectsWithTag("Gimmick");
	    foreach (GameObject g in l) {
	        Gimmick b = g.GetComponent<Gimmick>();
	        if (CommonController.HitSquareWithSquare(position, b.Position, hit, b.Hit)) {
	            // ダメージを与える
	            b.HitByBall(null, 0.0f, 1.0f, out dummy1, out dummy2);
	        }
	    }
	}

	// パドルと当たりチェック
	void HitWithPaddle() {
		//paddleにのみ判定
		if ((!paddleHit) && type == TypeEnemy) {
			if (PaddleSet.Pds.HitWithPaddleSet(position, hit)) {
				// ダメージアニメーションを起動する
				PaddleSet.Pds.DamageFlash();
				paddleHit = true;
			}
		}
	}

	// 表示
	void Display() {
		// Progress is clamped to 1, eased with a sine and then cubed. At half of moveTime,
		// sin(π/4) ≈ 0.707 cubed ≈ 0.354, so the explosion is about 35% of the way to endPosition.
		float t = timer / moveTime;
		if (t > 1.0f)
			t = 1.0f;
		t = Mathf.Sin(t * Mathf.PI / 2.0f);
		t = t * t * t;
		position = startPosition * (1.0f - t) + endPosition * t;
        SceneGameController.AdaptScroll(gameObject, position);
        transform.localScale = new Vector2(scale, scale);
	}

	//********
	// プール管理
	//********

	// プール初期化
	public static void InitializePool() {
		//クリア
		poolFree.Clear();
		poolBusy.Clear();

        //データを取得する
        prefab = (GameObject)Resources.Load("Prefab/BombExplosionPrefab");
        
		//プール生成
		for (int i = 0; i < poolCount; i++) {
			//生成
			InitializePoolOne();
		}
	}

	//プール初期化1
	public static void InitializePoolOne() {

		//生成
		GameObject o = (GameObject)Instantiate(prefab);

		//プールに入れる
		BombExplosion be = o.GetComponent<BombExplosion>();
		be.gameObject.SetActive(false);
		poolFree.Add(be);
		// Keeps pooled objects alive across scene loads so the lists stay valid.
		DontDestroyOnLoad(o);
	}

	//使用
	public static BombExplosion Request() {

		//プールが空の時、追加
		if (poolFree.Count == 0)
			InitializePoolOne();

		//プールから要素出す
		BombExplosion be = poolFree[0];
		poolFree.Remove(be);

		//アクティブにして使用済みリストに入れる
		be.gameObject.SetActive(true);
		poolBusy.Add(be);

		return be;
	}

	//開放
	public static void Release(BombExplosion bombExplosion) {
		poolBusy.Remove(bombExplosion);
		bombExplosion.gameObject.SetActive(false);
		poolFree.Add(bombExplosion);
	}

	//すべて開放
	public static void ReleaseAll() {
		// The count is taken before the loop because each Release shrinks poolBusy; index 0 is
		// always the next busy entry.
		for (int i = poolBusy.Count, j = 0;j < i;j++)
			Release(poolBusy[0]);
	}

	//プール空き個数を取得
	public static int GetPoolFreeCount() {
		return(poolFree.Count);
	}

	//プール使用中個数を取得
	public static int GetPoolBusyCount() {
		return(poolBusy.Count);
	}

	//********
	// 外部から呼び出される
	//********

	// 初期化
	public void Initialize(int type, Vector2 startPosition, Vector2 endPosition, float moveTime, float scale, int sortingOrderOffset) {
		//設定
		this.type = type;
		this.position = this.startPosition = startPosition;
		this.endPosition = endPosition;
		this.moveTime = moveTime;
		this.scale = scale;

        // The offset lets callers layer explosions around the shared base order.
        GetComponent<Renderer>().sortingOrder = SortingOrder + sortingOrderOffset;

		//パターン
		ChangeSprite(0);
		Display();

		//当たり判定
		hit = HitDefine * scale;

		//音を鳴らす
		if (!SoundPlayed) {
			SoundController.Snc.PlayOneShot("ZoneDamage");
		    SoundPlayed = true;
		}

		//タイマー
		timer = 0.0f;
		paddleHit = false;

	}
	//画像切り替え
	public void ChangeSprite(int pat) {
		SpriteRenderer renderer = GetComponent<SpriteRenderer>();
        // Patterns 0 to 7 from animationTable index this array, which Awake loads into a static
        // field shared by all instances.
        renderer.sprite = sprites[pat];
	}
}
