/*
 * Spawns a formation of boss balls, one step every waitDefine frames, pairing each ball with a
 * BossCubeBullet visual, and watches the balls for a paddle hit. ballList and bulletList are
 * filled together, so one index names a ball and its cube. On the frame any live ball first
 * reports HitWithPaddle, every live pair switches to a reflect or a break-up behaviour. Formations
 * other than ArrangeCross then destroy this spawner. Initialize must run before the first unpaused
 * Update, because it creates both lists.
 */
using UnityEngine;
using System.Collections.Generic;

public class BossCubeBulletSet : MonoBehaviour {

	public GameObject BallPrefab;
	public GameObject BossCubeBulletPrefab;

	private Vector3 position = default( Vector3 );
	private float scale;
	private int arrange;

	private bool hitWithPaddle;
	private bool hitWithPaddleOld;

	public const int ArrangeCross = 4;

	/// <summary>
	/// The row is the arrange value and the column is the spawn step. Each entry is a horizontal
	/// slot in units of scale. Row 4 is ArrangeCross, and its -1 in column 3 makes that step spawn
	/// three balls at slots -1, 0 and 1.
	/// </summary>
	private int[ , ] offset = new int[,] { // Initialization of 2D array
		{ 0, -1,  0, 1,  0, -1, 0 },
		{ 1,  0, -1, 0,  1,  0, -1 },
		{ 0,  1,  0, -1,  0, 1, 0 },
		{ -1, 0, 1,  0, -1,  0, 1 },
		{ 0,  0,  0,  -1,  0, 0, 0 }
	};

	private const int sequenceMax = 7;
	private int sequence;
	private float waitDefine;
	private float wait;

	private List<Ball> ballList;
	private List<BossCubeBullet> bulletList;

	private int bossType;

	void Awake () {
	}

	void Start () {
	}

	void Update () {

		if ( CommonController.SystemPause || SceneGameController.GamePause ) {
			return;
		}

		wait -= 1f / SceneGameController.GetSlowRatio();
		if ( sequence < sequenceMax && wait <= 0f ) {
			int cnt = 1;
			// Example: arrange 0 and sequence 1 give p = -1, so the ball appears at position.x -
			// scale on position.y.
			int p = offset[ arrange, sequence ];
			if ( arrange == ArrangeCross && p == -1 ) {
				cnt = 3;
			}
			for ( int i = 0; i < cnt; i++ ) {
				//電球のボールを招聘。
				Ball ball = Ball.Request();
				ball.Initialize(
					4, //初期武器
					0.2f, //半径
					new Vector2( position.x + p * scale, position.y ),
					1.0f, //初期武器強度
					scale, //長さ
					scale, //厚み
					scale, //高さ
					0f, //方角
					1.0f, // 発射時速度
					ConfigBullet.AngleTypeNormal, // パドル角度反射パターン
					false, default( Vector2 ), 0f, // 角度反射強制
					ConfigBullet.ReflectTypeNormal, // 反射パターン
					0f, // 半径変化率
					false, // 通常パドルとのチェック
					waitDefine,
					0,
					0f,
					new Color( 1f, 1f, 1f, 1f ),
					this
				);
				ballList.Add( ball );

				//2D立方体弾の生成。
				var cbb = ( GameObject )Instantiate( BossCubeBulletPrefab );
				//初期化。
				BossCubeBullet bul = cbb.GetComponent<BossCubeBullet>();
				bul.Initialize( ball, bossType );
				bulletList.Add( bul );

				p += 1;
			}

			sequence++;
			wait = waitDefine;
		}

		// Keeping last frame's result lets the check below react only on the frame a hit begins,
		// not on every frame a ball stays on the paddle.
		hitWithPaddleOld = hitWithPaddle;
		hitWithPaddle = false;
		bool noBall = false;
		//1フレームの間に、どれかのcube弾がパドルに当たったかを判別。
		for ( int i = 0; i < ballList.Count; i++ ) {
			if ( ballList[ i ].gameObject.activeSelf ) {
				hitWithPaddle |= ballList[ i ].HitWithPaddle;
			} else {
				noBall = true;
			}
		}

		if ( ! hitWithPaddleOld && hitWithPaddle ) {
			//cube弾同士の反射パターン反転。
			for ( int i = 0; i < ballList.Count; i++ ) {
				// In Unity a destroyed cube compares equal to null, so pairs whose visual has
				// already removed itself are skipped.
				if ( ballList[ i ].gameObject.activeSelf && bulletList[ i ] != null ) {
					//反射パターンを変える。
					if ( arrange == ArrangeCross ) {
						ballList[ i ].TypeBossCubeBulletReflect();
						bulletList[ i ].ChangeColorReflected();
					} else {
						ballList[ i ].TypeBossCubeBulletBreakUp();
						bulletList[ i ].StartRotate();
						bulletList[ i ].ChangeColorReflected();
					}
				}
			}
			SoundController.Snc.PlayOneShot( "HitPaddle" );

			if ( arrange != ArrangeCross ) {
				Destroy( this.gameObject );
			}
		}
	}

	//全て消してしまう。
	public void DestroyAll () {
		//ボールを全て消す。
		for ( int i = 0; i < ballList.Count; i++ ) {
			Ball ball = ballList[ i ];
			if ( ball != null ) {
				ball.Vanish();
			}
		}
		// Cube visuals are not destroyed here. Each BossCubeBullet destroys itself in its own
		// Update once its ball's GameObject is inactive.
		Destroy( this.gameObject );
	}

	public void Initialize ( Vector3 position, float scale, int arrange, float waitDefine ) {
		this.position = position;
		this.scale = scale;
		this.arrange = arrange;
		this.waitDefine = waitDefine;
		// With no boss type given, the cubes fall back to the pink texture.
		this.bossType = 0;
		sequence = 0;
		wait = waitDefine;

		hitWithPaddle = hitWithPaddleOld = false;

		this.ballList = new List<Ball>();
		this.bulletList = new List<BossCubeBullet>();
	}

	public void Initialize ( Vector3 position, float scale, int arrange, float waitDefine, int bossType ) {
		this.position = position;
		this.scale = scale;
		this.arrange = arrange;
		this.waitDefine = waitDefine;
		this.bossType = bossType;
		sequence = 0;
		wait = waitDefine;

		hitWithPaddle = hitWithPaddleOld = false;

		this.ballList = new List<Ball>();
		this.bulletList = new List<BossCubeBullet>();
	}

}
