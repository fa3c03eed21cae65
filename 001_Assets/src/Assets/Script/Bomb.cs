/*
 * A destructible bomb that follows a path while alive, takes damage from balls, and when its
 * durability runs out spawns a pattern of BombExplosion pieces and then removes itself. Initialize
 * sets position, type, path, sprite, hit box and durability. Update then moves it along its path
 * on each unpaused frame and shakes it sideways during its hit cooldown. HitByBall is where damage
 * enters: it calls Explose, which switches Mode to 1, and Update destroys the object once
 * GeneralTimer reaches 5.
 */
using UnityEngine;

public class Bomb : Gimmick {
    //色[種類]{横幅,縦幅}
	static Sprite[] sprites;

	/// <summary>
	/// Picks both the sprite and the blast pattern in Explose: 0 horizontal, 1 vertical, 2 both, 3
	/// one large blast.
	/// </summary>
	int type;		// 爆弾種類
	float life;		// 爆弾の耐久力
	/// <summary>
	/// Frames left in the hit cooldown; while above zero, hits are ignored and the path is not
	/// advanced.
	/// </summary>
	int noHit;		// ヒット出来ない時間
	int bound;		// 反射回数

    const int noHitDefine = 30;	// ヒット判定停止時間
    const int modeNormal = 0;	// 通常モード
    const int modeDeath = 1;	// 死亡モード

    /// <summary>
    /// Besides the hit box, this sets the blast spacing in Explose: 0.2 * 2 gives 0.4 units between
    /// pieces.
    /// </summary>
    static Vector2 hitDefine = new Vector2(0.2f, 0.2f);		// 当たり判定
    static Vector2 scaleDefine = new Vector2(1.0f, 1.0f);	// スケール
	
	/// <summary>
	/// The sprite sheet is held in a static array shared by every bomb, and each bomb reloads it in
	/// Awake.
	/// </summary>
	void Awake() {
        sprites = Resources.LoadAll<Sprite>("Texture/bomb");
	}
	
	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
        //通常処理
        if (CommonController.SystemPause || SceneGameController.GamePause) {
            // Returning here also freezes the cooldown, the timers and the destroy countdown.
            return;
        }

        //現在位置の処理
        if (CheckAlive() && noHit == 0 && !SceneGameController.RoundBlockGroupStop) {
			//現在位置が無効
			UpdatePath();
		}

		//モードごとの処理
        Vector2 position = Position;

		ModeOld = Mode;
		switch (Mode) {
		case 0:
			break;

		case 1:		// 爆発
			// Explose resets GeneralTimer to 0 and Update adds one per unpaused frame, so the
			// object is removed on the sixth Update after the explosion.
			if (GeneralTimer >= 5.0f) {
				Destroy(gameObject);
			}
			break;
		}
		
		// The stored Position stays unshaken; only the copy passed to AdaptScroll below gets the
		// jitter.
		Position = position;

		//ヒット判定
		if (noHit > 0)
			noHit--;
		if (noHit > 0) {
			// ((noHit >> 1) & 1) * 2 - 1 flips between -1 and +1 every two frames, for example
			// noHit 29 gives -0.03 and noHit 27 gives +0.03.
			position.x += (((noHit >> 1) & 1) * 2.0f - 1.0f) * 0.03f;
		}
		SceneGameController.AdaptScroll(gameObject, position, 0.8f);

		//オブジェクトタイマー
		if (Mode != ModeOld)
			ModeTimer = 0.0f;
		else
			ModeTimer++;
		GeneralTimer++;
	}

	//爆発
	void Explose() {
		BombExplosion e;
	    Vector2 pos;
		float size = 1.0f;
	    // At size 1 this is (0.4, 0), so step j lies 0.4 * j units left or right of the bomb.
	    Vector2 hitCross = new Vector2((hitDefine.x * 2.0f) * size, 0.0f);		// 爆発の十字当たり判定1の長さ
	    Vector2 hitLine = new Vector2(0.0f, (hitDefine.y * 2.0f) * size);		// 爆発の線当たり判定1の長さ

		switch (type) {
        //十字爆風
        case 0:
            //中央を作る
            e = BombExplosion.Request();
            e.Initialize(0, this.Position, this.Position, 1.0f, size, 0);
            // Steps 1 to 15 reach 6 units each way; positionCheck drops pieces outside x -3 to 3
            // and y -5.68 to 3.9.
            for (int j = 1; j < 16; j++) {
                //一方の面
                pos = this.Position - (hitCross * j);
                if (positionCheck(pos)) {
                    e = BombExplosion.Request();
                    e.Initialize(0, pos, pos, 1.0f, size, 0);
                }
                //もう一方
                pos = this.Position + (hitCross * j);
                if (positionCheck(pos)) {
                    e = BombExplosion.Request();
                    e.Initialize(0, pos, pos, 1.0f, size, 0);
                }
            }
            break;

        //縦横爆風
        case 1:
            //中央を作る
            e = BombExplosion.Request();
            e.Initialize(0, this.Position, this.Position, 1.0f, size, 0);
            // Steps 1 to 23 reach 9.2 units up and down, again trimmed by positionCheck.
            for (int j = 1; j < 24; j++) {
                //一方の面
                pos = this.Position - (hitLine * j);
                if (positionCheck(pos)) {
                    e = BombExplosion.Request();
                    e.Initialize(0, pos, pos, 1.0f, size, 0);
                }
                //もう一方
                pos = this.Position + (hitLine * j);
                if (positionCheck(pos)) {
                    e = BombExplosion.Request();
                    e.Initialize(0, pos, pos, 1.0f, size, 0);
                }
            }
            break;

        //XY爆風
        case 2:
            //十字
            //中央を作る
            e = BombExplosion.Request();
            e.Initialize(0, this.Position, this.Position, 1.0f, size, 0);
            for (int j = 1; j < 16; j++) {
                //一方の面
                pos = this.Position - (hitCross * j);
                if (positionCheck(pos)) {
                    e = BombExplosion.Request();
                    e.Initialize(0, pos, pos, 1.0f, size, 0);
                }
                //もう一方
                pos = this.Position + (hitCross * j);
                if (positionCheck(pos)) {
                    e = BombExplosion.Request();
                    e.Initialize(0, pos, pos, 1.0f, size, 0);
                }
            }
            //線
            for (int j = 1; j < 24; j++) {
                //一方の面
                pos = this.Position - (hitLine * j);
                if (positionCheck(pos)) {
                    e = BombExplosion.Request();
                    e.Initialize(0, pos, pos, 1.0f, size, 0);
                }
                //もう一方
                pos = this.Position + (hitLine * j);
                if (positionCheck(pos)) {
                    e = BombExplosion.Request();
                    e.Initialize(0, pos, pos, 1.0f, size, 0);
                }
            }
            break;

        //巨大爆風
        case 3:
            //中央を作る
            e = BombExplosion.Request();
            // A single piece at the centre, three times the normal size, in place of a row of
            // pieces.
            e.Initialize(0, this.Position, this.Position, 1.0f, size * 3, 0);
            break;
        }

	    //死亡モードへ
	    Mode = 1;
	    // Starts the countdown that Update uses to destroy the bomb.
	    GeneralTimer = 0;
	}

	// 爆発座標チェック
	public bool positionCheck(Vector2 position) {
		//範囲内の場合のみ
		return (position.x > -3.0f && position.x < 3.0f
		 && position.y > -5.68f && position.y < 3.9f);
	}

	// 初期化
	public void Initialize(Vector2 territory, int type, float[] parameter) {
		//初期化する
		Kind = 0;

        //初期化する
        Position = territory;
		//移動位置調整
        SceneGameController.AdaptScroll(gameObject, Position);

		this.type = type;

		//軌道初期化
		InitializePath(parameter);

		//スプライト変更
		ChangeSprite(sprites[type]);

		//角度修正計算
		GetCornerRadian();

		Hit = hitDefine;

		Reflect = true;

		transform.localScale = scaleDefine;
		// Every bomb starts with the same shared durability value.
		life = CommonController.BombLife;
		noHit = 0;

		Mode = ModeOld = 0;
		ModeTimer = 0.0f;
		GeneralTimer = 0.0f;

        //複製オブジェクトに影を加算
        Shadow.GenerateShadow(this.gameObject);
    }

	public override bool CheckAlive() {
	    return (Mode != 1);
	}

	/// <summary>
	/// Both outputs start false. reflect becomes true for any hit on a live bomb outside its
	/// cooldown, even when no damage is applied. broken is true only on the hit that drops life to
	/// zero or below.
	/// </summary>
	public override void HitByBall(Ball ball, float rad, float damage, out bool broken, out bool reflect) {
	    broken = false;
	    reflect = false;

	    //ボールにヒットしない場合とモード以外の場合
	    if (noHit > 0 || (!CheckAlive()))
	        return;

		//ヒット判定
		reflect = true;

		//ボールがない場合か、ボールタイプが普通ボール、
		//パドルに当たったボールならば
		bool force = false;
		if (ball == null) {
			force = true;
		} else {
			// Other ball types bounce off without harming the bomb unless they have touched the
			// paddle.
			if (ball.Type == 0 || ball.HitWithPaddle)
				force = true;
		}
		if (force) {
			//耐久力を減らす
			life -= damage;
			// With life 3 and damage 1, the first two hits each start a 30-frame cooldown and the
			// third explodes the bomb.
			if (life <= 0.0f) {
				//爆発して死亡
				broken = true;
				Explose();
                // アビリティスキル＋スコアボーナス加算
                SceneGameController.AddScoreWithMultiplyDisplay(1000, 1.0f + SceneGameController.RoundSkillScoreMultiplyObject, Position);
            } else {
				//noHit適用
				noHit = noHitDefine;
			}
		}
	}
}
