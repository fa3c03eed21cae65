/*
 * Runs a scripted boss enemy. Its script is a float array taken from a shared dictionary and read
 * as a stream of numbered commands, each followed by its operands; the commands set movement
 * paths, queue turns, attacks and animation motions, and jump between scripts. Initialize loads
 * the per-type size, offset and attack-point tables, and the boss waits until CheckAppearWait
 * finds every listed invader flag holding and a frame countdown finished. AnalyzeParameter then
 * reads commands until one sets a path, and Update moves the boss along that path for its frame
 * count before reading on. Each frame Update also fires queued BossCommands and turns the body;
 * once HitByBall brings Life to 0, it plays a near-death phase, then a death phase that awards
 * score and calls Leave. Odd types are mapped from the boss camera's view into main-camera space,
 * while even types use world positions directly and can replace themselves with the next type.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// ボスです。
/// </summary>
public class Boss : Enemy {

	#region Define

	/// <summary>
	/// 定義です。
	/// </summary>
	public const int ParameterSize = 400;
	/// <summary>
	/// Length of the copied appear-flag list. Initialize copies exactly this many entries, so a
	/// caller's list needs at least 201, holding (flag, value) pairs ended by -1.
	/// </summary>
	public const int FlagListSize  = 201;

	// ボスの種類
	public enum BossType { KaniA2, KaniB2, IkaA, IkaB, TakoA, TakoB, UfoA, UfoB }

	// パラメータコマンド
	public const int ParameterCommandAngle         =  0;
	public const int ParameterCommandAngleAdd      =  1;
	public const int ParameterCommandAngleAimOff   =  2;
	public const int ParameterCommandAngleAimOn    =  3;
	public const int ParameterCommandAttack        =  4;
	public const int ParameterCommandAttack2       =  5;
	public const int ParameterCommandAttackDot     =  6;
	public const int ParameterCommandAttackOff     =  7;
	public const int ParameterCommandAttackOn      =  8;
	public const int ParameterCommandLeave         =  9;
	/// <summary>
	/// Besides naming the script command, this value sizes effectTimer and effectGameObject, giving
	/// ten effect slots.
	/// </summary>
	public const int ParameterCommandMode          = 10;
	public const int ParameterCommandModeLife      = 11;
	public const int ParameterCommandMotion        = 12;
	public const int ParameterCommandPath          = 13;
	public const int ParameterCommandPathAim       = 14;
	public const int ParameterCommandPathAimAccelerate = 15;
	public const int ParameterCommandPathDot       = 16;
	public const int ParameterCommandPathEasy      = 17;
	public const int ParameterCommandPathOblate    = 18;
	public const int ParameterCommandPathStay      = 19;
	public const int ParameterCommandPosition      = 20;
	public const int ParameterCommandRepeat        = 21;
	public const int ParameterCommandTypeChange    = 22;

	// ドットルート１間の移行スピード
	private const float dotSpeed = 0.2f;
	
	// 死亡時タイマー
	private const int nearDeathTime = 60;
	
	// 定数
	private const int noHitDefine = 1;
	
	// ボスのモード定数
	private const int modeWait = 0;
	/// <summary>
	/// Modes normally go wait, parameter, near death, death. Update resets modeTimer to 0 on any
	/// Update where the mode changed.
	/// </summary>
	private const int modeParameter = 1;
	private const int modeNearDeath = 2;
	private const int modeDeath = 3;
	
	#endregion

	#region Variable

	/// <summary>
	/// 変数です。
	/// </summary>
	// ヒットエフェクト
	public GameObject HitEffectPrefab = null;

	// ボスのキューブ弾セット
	public GameObject BossCubeBulletSetPrefab = null;

	// ボスレイヤー名
	private string layerName = null;

	// カメラ
	private Camera mainCamera = null;
	/// <summary>
	/// Found by object name in Awake and used only when cameraType is 1, to map positions from this
	/// camera's viewport into the main camera's world.
	/// </summary>
	private Camera bossCamera = null;

	// ボスタイプ
	private int type = 0;
	
	// カメラタイプ
	private int cameraType = 0;

	// 初期ライフ
	public float LifeBase = 0f;

	// ライフ
	public float Life = 0f;

	// アニメーション速度
	private float animationSpeed = 0f;

	// パラメータモード
	private int parameterMode = 0;

	// パラメータディクショナリ
	private Dictionary<int, float[]> parameterDictionary = null;

	// パラメータ
	float[] parameter = new float[ParameterSize];

	// 出現フラグリスト
	private int[] appearFlagList = new int[FlagListSize];

	// 出現待機値
	private int appearWaitDefine = 0;

	// 出現デモ
	private int appearDemo = 0;

	// 撃破時にセットされるフラグ
	private int vanishSetFlag = 0;

	// 出現待機カウンタ
	private int appearWait = 0;

	// パラメータポインタ
	private int parameterPointer = 0;

	// パラコマンド数カウンタ
	private int parameterCommandCount = 0;

	// パラコマンドポインタ
	private int[] parameterCommandPointer = new int[ParameterSize];

	// 繰返回数
	private int parameterRepeatCount = 0;
	
	// 経路フレーム
	private float pathFrame = 0f;

	// 経路方向
	private float pathDirectionStart = 0f;
	/// <summary>
	/// Directions are in half-turns, because Update multiplies them by π. A direction of 0 moves
	/// toward +y and 0.5 moves toward +x.
	/// </summary>
	private float pathDirectionEnd = 0f;
	private float pathDirection = 0f;
	/// <summary>
	/// Per-frame change of pathDirection, set so the direction goes from start to end over
	/// pathFrame frames.
	/// </summary>
	private float pathDirectionSpeed = 0f;

	// 経路移動量
	private float pathSpeedStart = 0f;
	private float pathSpeedEnd = 0f;
	private float pathSpeed = 0f;
	/// <summary>
	/// Per-frame change of pathSpeed. Update applies it after each move.
	/// </summary>
	private float pathAcceleration = 0f;
	/// <summary>
	/// Scale factors for the x and y parts of each move. Only PathOblate sets them to anything but
	/// 1.
	/// </summary>
	private float pathOblatenessX = 0f;
	private float pathOblatenessY = 0f;
	/// <summary>
	/// Vector from Position3 to the aim target, used by the two aim path commands.
	/// </summary>
	private Vector2 pathDistance = new Vector2();

	// 角度変更
	private float angleFrame = 0f;
	/// <summary>
	/// Per-frame change of Angle while angleFrame counts down. Angle is in half-turns and is kept
	/// in (-1, 1].
	/// </summary>
	private float angleSpeed = 0f;
	
	// 被弾後現在地調整角度
	private float angleAdjust = 0f;

	// 経路ドット間２以上の場合の残数
	private int pathDotCount = 0;
	
	// 経路ドット間２以上の場合のウェイト設定値
	private float pathDotWaitDefine = 0f;

	// 経路ドット間２以上の場合のウェイト現在値
	private float pathDotWait = 0f;

	// ライフ制限値
	private float lifeLimit = 0f;

	// ライフが制限値以下になった場合に再生するパラメータモード
	private int parameterModeOnLifeLimit = 0;

	// ボスコマンドリスト
	private List<BossCommand> bossCommandList = null;

	// 無敵時間
	private int noHit = 0;

	// ボスの現在のモード
	private int mode = 0;

	// 一時点前のモード
	private int modeOld = 0;

	// モードタイマー
	private float modeTimer = 0f;

	// 死亡タイマー
	private int deathTimer = 0;

	// 死亡位置
	private Vector2 deathPosition = new Vector2();

	// モデル
	private float[,] modelSizeDefine = {
		//  width/2 height/2 恐らく奥行き
		{ 0.896f ,   0.576f, 0f }, // kani2-A
		{ 0.896f ,   0.512f, 0f }, // kani2-B
		{ 0.576f ,   0.576f, 0f }, // ika-A
		{ 0.736f ,   0.416f, 0f }, // ika-B
		{ 0.928f ,   0.576f, 0f }, // tako-A
		{ 0.928f ,   0.576f, 0f }, // tako-B
		{ 0.96f   ,   0.48f, 0f }, // ufoA
		{ 0.96f   ,   0.48f, 0f }, // ufoB
	};
	/// <summary>
	/// Half-width and half-height from modelSizeDefine for this type. Used as the hit half-extents,
	/// either directly or after camera conversion.
	/// </summary>
	private Vector3 modelSize = new Vector3();

	/// <summary>
	/// Initialize reads the row at the boss type index and stores it in PositionOffset3, so the
	/// drawn model sits below Position3 by this amount.
	/// </summary>
	private float[,] modelOffsetDefine = {
		// -0.4をデフォ値としているのは、行動区域上の余白部に当たらないようにするためと思われる
		{ 0f,  -0.4f, 0f }, // num 0 kani2-A
		{ 0f,  -0.4f, 0f }, // num 0 kani2-B
		{ 0f,  -0.4f, 0f }, // num 0 ika-A
		{ 0f,  -0.8f, 0f }, // num 1 ika-B
		{ 0f,  -0.4f, 0f }, // num 0 tako-A
		{ 0f,  -0.4f, 0f }, // num 0 tako-B
		{ 0f,  -0.4f, 0f }, // num 0 ufoA
		{ 0f,  -0.4f, 0f }, // num 0 ufoB
		{ 0f,  -0.4f, 0f }, // num 0
		{ 0f,  -0.8f, 0f }, // num 1
		{ 0f,  -0.4f, 0f }, // num 0
		{ 0f,  -1.2f, 0f }, // num 1
		{ 0f,  -0.4f, 0f }, // num 0
		{ 0f,  -0.4f, 0f }, // num 0
		{ 0f,  -0.4f, 0f }, // num 0
		{ 0f,  -0.4f, 0f }, // num 0
	};
	/// <summary>
	/// Also subtracted from transform.position when a boss swaps to its next type, to recover the
	/// position without the display offset.
	/// </summary>
	private Vector3 modelOffset = new Vector3();
	
	/// <summary>
	/// Per type, five local points (x, y, z) relative to the transform. AttackPoint,
	/// DirectAttackPoint and the dot-attack operand index the copied list, so they must be 0 to 4.
	/// </summary>
	private float[,,] modelPointDefine = new float[8,5,3] {
		{
			// 0列目 本体
			// 1列目 予備
			// 2列目 予備
			// 3列目 予備
			// 4列目 予備
			// 0.9*42=37.8
			// 0.6*42=25.2
			{    0f, -0.72f, 0 },
			{    0f,  0f,    0 },
			{    0f,  0f,    0 },
			{    0f,  0f,    0 },
			{    0f,  0f,    0 }
		},
		{
			// 0列目 本体
			// 1列目 左パーツ
			// 2列目 右パーツ
			// 3列目 左クロー
			// 4列目 右クロー
			// 0.9*42=37.8
			// 0.6*42=25.2
			{    0f, -0.46f,    0 },
			{-0.84f,   -0.5f,    0 },
			{ 0.84f,   -0.5f,    0 },
			{   -1f, -0.8f, 0 },
			{   1f, -0.8f, 0 }
		},
		{
			// 0列目 本体
			// 1列目 予備
			// 2列目 予備
			// 3列目 予備
			// 4列目 予備
			// 0.6*42=25.2
			// 0.6*42=25.2
			{    0f, -0.72f,    0 },
			{    0f,  0f,    0 },
			{    0f,  0f,    0 },
			{    0f,  0f,    0 },
			{    0f,  0f,    0 }
		},
		{
			// 0.5*42=21
			// 0.5*42=21
			{   -0.16f, -0.24f, 0 },
			{  0.16f, -0.24f, 0 },
			{-0.4f, -0.44f, 0 },
			{ 0.4f, -0.44f, 0 },
			{       0f,  0f,    0 }
		},
		{
			// 0列目 本体
			// 1列目 予備
			// 2列目 予備
			// 3列目 予備
			// 4列目 予備
			// 0.9*42=37.8
			// 0.6*42=25.2
			{    0f, -0.72f,    0 },
			{    0f,  0f,    0 },
			{    0f,  0f,    0 },
			{    0f,  0f,    0 },
			{    0f,  0f,    0 }
		},
		{
			// 0列目 本体
			// 1列目 予備
			// 2列目 予備
			// 3列目 予備
			// 4列目 予備
			// 0.9*42=37.8
			// 0.6*42=25.2
			{    0f, -0.72f,    0 },
			{    0f,  0f,    0 },
			{    0f,  0f,    0 },
			{    0f,  0f,    0 },
			{    0f,  0f,    0 }
		},
		{
			// 0列目 本体
			// 1列目 予備
			// 2列目 予備
			// 3列目 予備
			// 4列目 予備
			// 0.9*42=37.8
			// 0.6*42=25.2
			{    0f, -0.72f,    0 },
			{    0f,  0f,    0 },
			{    0f,  0f,    0 },
			{    0f,  0f,    0 },
			{    0f,  0f,    0 }
		},
		{
			// 0列目 本体
			// 1列目 予備
			// 2列目 予備
			// 3列目 予備
			// 4列目 予備
			{    0f, -0.72f,    0 },
			{    0f,  0f,    0 },
			{    0f,  0f,    0 },
			{    0f,  0f,    0 },
			{    0f,  0f,    0 }
		}
	};
	/// <summary>
	/// Built in Initialize from the row of modelPointDefine for this type.
	/// </summary>
	List<Vector3> modelPoint = null;

	// スコアディフォルト値
	private long[] scoreBaseDefine = {
		10000, // 一面目
		30000,
		45000,
		80000,
		100000,
		60000,
		105000,
		120000,
		180000,
		200000,
	};

	// エフェクタイマー
	private float[] effectTimer = new float[ParameterCommandMode];
	
	// エフェクトゲームオブジェクト
	private GameObject[] effectGameObject = new GameObject[ParameterCommandMode];
	
	#endregion

	#region MonoBehaviour methods

	/// <summary>
	/// 初期化処理です。
	/// </summary>
	void Awake() {
		// プレハブ
		HitEffectPrefab = (GameObject)Resources.Load("Prefab/HitEffectPrefab");
		BossCubeBulletSetPrefab = (GameObject)Resources.Load("Prefab/BossCubeBulletSetPrefab");
		LaserTargetPrefab = (GameObject)Resources.Load("Prefab/LaserTargetPrefab");
		
		// カメラ
		mainCamera = Camera.main;
		bossCamera = GameObject.Find("BossCameraPrefab").GetComponent<Camera>();
	}

	/// <summary>
	/// 開始処理です。
	/// </summary>
	void Start() {
	}

	/// <summary>
	/// 定期更新処理です。
	/// </summary>
	void Update() {

		// ゲーム制御
		if (CommonController.SystemPause ||
		    SceneGameController.GamePause) {
			// While either pause flag is set nothing advances, including the effect timers, the
			// mode timer and path movement.
			return;
		}

		// エフェクトタイマー
		for (int num = 0; num < effectTimer.Length; num++) {
			// Effect timers count real seconds through Time.deltaTime, not the slow ratio. When a
			// timer runs out its effect object is hidden, so a 0.05 s muzzle flash lasts about
			// three frames at 60 fps.
			if (effectTimer[num] > 0f) {
				effectTimer[num] -= Time.deltaTime;
				if (effectTimer[num] <= 0f) {
					effectTimer[num] = 0f;
					if (effectGameObject[num] != null) {
						effectGameObject[num].SetActive(false);
					}
				}
			}
		}

		// 現在のモードを保管
		modeOld = mode;

		// 現在のモードで分岐
		switch (mode) {
		case modeWait:
			// Appearance checks, including the wait countdown, are held while the game is in skip
			// mode.
			if (SceneGameController.CheckGameModeSkip() == false) {
				CheckAppearWait();
			}
			break;
		case modeParameter:
			// With no dot steps pending, the boss glides continuously along the current path.
			if (pathDotCount == 0) {
				// 本体を移動させる
				Vector3 movePath = new Vector3(Mathf.Sin(pathDirection * (float)Math.PI) * pathOblatenessX, Mathf.Cos(pathDirection * (float)Math.PI) * pathOblatenessY, 0f) * pathSpeed / SceneGameController.GetSlowRatio();
				// The move is scaled by the oblateness factors and divided by the slow ratio, so
				// at ratio 2 the boss covers half the distance per frame.
				Position3 += movePath;

				// 経路によるステータスを変更する
				if (SceneGameController.CheckGameModeSkip() == false) {
					// Speed, direction and the frame countdown advance only outside skip mode,
					// while the move above still applies.
					pathSpeed += pathAcceleration;
					pathDirection += pathDirectionSpeed;
					pathFrame -= 1f;
				}

				// 経路のフレーム数をチェックする
				if (pathFrame == 0f) {
					// pathFrame counts down by whole frames, so a path of N frames reaches exactly
					// 0 on its Nth Update, and the next commands are read.
					AnalyzeParameter();
				}
			} else {
				// 本体を移動させる
				pathDotWait -= 1f / SceneGameController.GetSlowRatio();
				if (pathDotWait <= 0f) {
					Vector3 movePath = new Vector3(Mathf.Sin(pathDirection * (float)Math.PI), Mathf.Cos(pathDirection * (float)Math.PI), 0f) * dotSpeed;
					Position3 += movePath;
					pathDotCount--;
					if (pathDotCount == 0) {
						AnalyzeParameter();
					} else {
						pathDotWait = pathDotWaitDefine;
					}
				}
			}
			// ボスコマンドリストをチェックする
			for (int num = 0; num < bossCommandList.Count; num++) {
				BossCommand bossCommand = bossCommandList[num];
				if (bossCommand.Advance()) {
					switch (bossCommand.Type) {
					// Cases 0 and 1 match the script constants, but 2 to 5 are the internal codes
					// AnalyzeParameter gives attack, direct attack, dot attack and motion
					// commands. They are not the script constants that share those values.
					case ParameterCommandAngle:
						// A frame count of 0 becomes 1 to avoid dividing by zero, so the turn
						// finishes in one frame. For example, going from Angle 0 to 0.5 over 10
						// frames gives an angleSpeed of 0.05 per frame.
						angleFrame = (int)bossCommand.Parameter[0];
						if (angleFrame == 0f) {
							angleFrame = 1f;
						}
						angleSpeed = (bossCommand.Parameter[1] - Angle) / angleFrame;
						break;
					case ParameterCommandAngleAdd:
						// Relative turn: the operand is spread evenly over the frames, whatever
						// the current Angle is.
						angleFrame = (int)bossCommand.Parameter[0];
						if (angleFrame == 0f) {
							angleFrame = 1f;
						}
						angleSpeed = bossCommand.Parameter[1] / angleFrame;
						break;
					case 2: // 攻撃
						// An attack starts only when the AttackOff command has not masked attacks,
						// the round has not ended and the game is in invader mode. Otherwise the
						// command has no effect, since it is removed below all the same.
						if (AttackMask == false) {
							if (SceneGameController.CheckRoundEnd() == false) {
							    if (SceneGameController.CheckGameModeInvader() == true) {
								    // Parameter[0] picks one of the five model points as the shot
								    // origin, and Parameter[1] sets both the current and the
								    // default attack type.
								    AttackPoint    =  (int)bossCommand.Parameter[0];
								    AttackType     = AttackTypeDefault = (int)bossCommand.Parameter[1];
    								StartAttack();
								}
							}
						}
						break;
					case 3: // 直接攻撃
						if (AttackMask == false) {
							if (SceneGameController.CheckRoundEnd() == false) {
							    if (SceneGameController.CheckGameModeInvader() == true) {
								    // Same gating and operand layout as the normal attack, applied
								    // to the direct-attack fields.
								    DirectAttackPoint = (int)bossCommand.Parameter[0];
								    DirectAttackType  = DirectAttackTypeDefault = (int)bossCommand.Parameter[1];
								    StartDirectAttack();
								}
							}
						}
						break;
					case 4: // ドット攻撃
						if (AttackMask == false) {
							if (SceneGameController.CheckRoundEnd() == false) {
							    if (SceneGameController.CheckGameModeInvader() == true) {
    								// The local gameObject here is the new bullet set, not this
    								// boss. Its origin is the transform position plus the chosen
    								// model point, without the rotation that cameraType 1 applies.
    								GameObject gameObject = (GameObject)Instantiate(BossCubeBulletSetPrefab);
    								BossCubeBulletSet bossCubeBulletSet = gameObject.GetComponent<BossCubeBulletSet>();
    								bossCubeBulletSet.Initialize(transform.position + modelPoint[(int)bossCommand.Parameter[0]] ,0.166f, (int)bossCommand.Parameter[1], (int)bossCommand.Parameter[2], type);
    								
    								// 攻撃音
    								SoundController.Snc.PlayOneShot("InvaderAttack");
								}
							}
						}
						break;
					case 5: // モーション
						// Animation clips are named by motion number, so motion 3 plays the clip
						// named "3".
						Animation animation = GetComponent<Animation>();
						int motion = (int)bossCommand.Parameter[0];
						animation.Play("" + motion);

						// The effects and charge sounds in this block play only when an attack
						// could start. The sound switches after this block run for every motion.
						if (AttackMask == false) {
							if (SceneGameController.CheckRoundEnd() == false) {
							    if (SceneGameController.CheckGameModeInvader() == true) {
									// Only types 1 and 3 have effect objects, set up in
									// Initialize. Unset slots stay null and are skipped.
									switch (type) {
									case 1:
										// カニビームのエフェクト
										switch (motion) {
										// Type 1: motions 2 and 5 flash slot 0, and motions 1 and
										// 4 flash slot 1, each for 0.05 s. Motion 6 shows slot 2
										// and starts its particle children for 3 s.
										case 2:
										case 5:
											if (effectGameObject[0] != null) {
												effectGameObject[0].SetActive(true);
												effectTimer[0] = 0.05f;
											}
											break;
										case 1:
										case 4:
											if (effectGameObject[1] != null) {
												effectGameObject[1].SetActive(true);
												effectTimer[1] = 0.05f;
											}
											break;
										case 6:
											if (effectGameObject[2] != null) {
												effectGameObject[2].SetActive(true);
												// The effect must have children named wa and hikari,
												// each with a ParticleSystem, for these calls to
												// succeed.
												effectGameObject[2].transform.Find("wa").GetComponent<ParticleSystem>().Play();
												effectGameObject[2].transform.Find("hikari").GetComponent<ParticleSystem>().Play();
												effectTimer[2] = 3f;
											}
	
											// エネルギーチャージ音
											SoundController.Snc.PlayOneShot("se110");
											break;
										}
										break;
										
									case 3:
										// イカのエフェクト
										switch (motion) {
										// Type 3: motion 10 lights slots 0–2 and motion 8 lights
										// slots 4–6, each for 8 s; motions 4 and 2 light slots 3
										// and 7 for 5 s. The charge sound se109 is stopped again
										// by motions 3, 5, 9 and 11.
										case 10:
											if (effectGameObject[0] != null) {
												effectGameObject[0].SetActive(true);
												effectGameObject[0].transform.Find("wa").GetComponent<ParticleSystem>().Play();
												effectGameObject[0].transform.Find("hikari").GetComponent<ParticleSystem>().Play();
												effectGameObject[0].transform.Find("zanzou").GetComponent<ParticleSystem>().Play();
												effectTimer[0] = 8f;
											}
											if (effectGameObject[1] != null) {
												effectGameObject[1].SetActive(true);
												effectGameObject[1].transform.Find("wa").GetComponent<ParticleSystem>().Play();
												effectGameObject[1].transform.Find("hikari").GetComponent<ParticleSystem>().Play();
												effectGameObject[1].transform.Find("zanzou").GetComponent<ParticleSystem>().Play();
												effectTimer[1] = 8f;
											}
											if (effectGameObject[2] != null) {
												effectGameObject[2].SetActive(true);
												effectGameObject[2].transform.Find("wa").GetComponent<ParticleSystem>().Play();
												effectGameObject[2].transform.Find("hikari").GetComponent<ParticleSystem>().Play();
												effectGameObject[2].transform.Find("zanzou").GetComponent<ParticleSystem>().Play();
												effectTimer[2] = 8f;
											}

											// エネルギーチャージ音
											SoundController.Snc.PlayOneShot("se109");
											break;
										case 8:
											if (effectGameObject[4] != null) {
												effectGameObject[4].SetActive(true);
												effectGameObject[4].transform.Find("wa").GetComponent<ParticleSystem>().Play();
												effectGameObject[4].transform.Find("hikari").GetComponent<ParticleSystem>().Play();
												effectGameObject[4].transform.Find("zanzou").GetComponent<ParticleSystem>().Play();
												effectTimer[4] = 8f;
											}
											if (effectGameObject[5] != null) {
												effectGameObject[5].SetActive(true);
												effectGameObject[5].transform.Find("wa").GetComponent<ParticleSystem>().Play();
												effectGameObject[5].transform.Find("hikari").GetComponent<ParticleSystem>().Play();
												effectGameObject[5].transform.Find("zanzou").GetComponent<ParticleSystem>().Play();
												effectTimer[5] = 8f;
											}
											if (effectGameObject[6] != null) {
												effectGameObject[6].SetActive(true);
												effectGameObject[6].transform.Find("wa").GetComponent<ParticleSystem>().Play();
												effectGameObject[6].transform.Find("hikari").GetComponent<ParticleSystem>().Play();
												effectGameObject[6].transform.Find("zanzou").GetComponent<ParticleSystem>().Play();
												effectTimer[6] = 8f;
											}

											// エネルギーチャージ音
											SoundController.Snc.PlayOneShot("se109");
											break;
										case 4:
											if (effectGameObject[3] != null) {
												effectGameObject[3].SetActive(true);
												effectGameObject[3].transform.Find("wa").GetComponent<ParticleSystem>().Play();
												effectGameObject[3].transform.Find("hikari").GetComponent<ParticleSystem>().Play();
												effectTimer[3] = 5f;
											}

											// エネルギーチャージ音
											SoundController.Snc.PlayOneShot("se109");
											break;
										case 2:
											if (effectGameObject[7] != null) {
												effectGameObject[7].SetActive(true);
												effectGameObject[7].transform.Find("wa").GetComponent<ParticleSystem>().Play();
												effectGameObject[7].transform.Find("hikari").GetComponent<ParticleSystem>().Play();
												effectTimer[7] = 5f;
											}

											// エネルギーチャージ音
											SoundController.Snc.PlayOneShot("se109");
											break;
										case 3:
										case 5:
											SoundController.Snc.Stop("se109");
											SoundController.Snc.PlayOneShot("se112");
											break;
										case 9:
										case 11:
											SoundController.Snc.Stop("se109");
											SoundController.Snc.PlayOneShot("se113");
											break;
										}
										break;
									}
								}
							}
						}
						// ビーム音
						switch (type) {
						case 1:
							switch (motion) {
							case 3:
								SoundController.Snc.PlayOneShot("se107");
								break;
							}
							break;
						}
						
						switch (type) {
						case 3:
							switch (motion) {
							case 3:
							case 5:
								SoundController.Snc.Stop("se109");
								break;
							case 9:
							case 11:
								SoundController.Snc.Stop("se109");
								break;
							case 6:
								SoundController.Snc.PlayOneShot("se107");
								break;
							}
							break;
						}
						
						// Even types change form. Motion 2 spawns a transform effect at the boss,
						// and motion 3 replaces the boss with the next type.
						if (is2dBoss(type) == true) {
							switch (motion) {
							case 2:
								if (type == ((int)BossType.KaniA2)) {
									// This local effectGameObject hides the effect slot array. The
									// spawned object is not stored in a slot or timed.
									GameObject effectGameObject = (GameObject)Instantiate((GameObject)Resources.Load("Boss/Prefab/kani_henshin00"));
									effectGameObject.transform.position = transform.position;
								}
								if (type == ((int)BossType.IkaA)) {
									GameObject effectGameObject = (GameObject)Instantiate((GameObject)Resources.Load("Boss/Prefab/ika_henshin00"));
									effectGameObject.transform.position = transform.position;
								}
								if (type == ((int)BossType.TakoA)) {
									GameObject effectGameObject = (GameObject)Instantiate((GameObject)Resources.Load("Boss/Prefab/tako_henshin00"));
									effectGameObject.transform.position = transform.position;
								}
								if (type == ((int)BossType.UfoA)) {
									GameObject effectGameObject = (GameObject)Instantiate((GameObject)Resources.Load("Boss/Prefab/ufo_henshin00"));
									effectGameObject.transform.position = transform.position;
								}
								
								// 変形音
								SoundController.Snc.PlayOneShot("se117");
								break;
							case 3:
								// The next type keeps the same base and current life and uses
								// script 99, which the dictionary must hold. It also keeps the
								// same flags and vanish flag, gets no wait, and starts directly in
								// parameter mode at this position minus modelOffset.
								Boss boss = Request(type + 1);
								boss.Initialize(layerName, type + 1, LifeBase,
								                Life, 99, parameterDictionary,
								                appearFlagList, 0, 0, vanishSetFlag, 1,
								                transform.position - modelOffset);
								// Destroy takes effect after this frame, so the rest of this
								// Update still runs on this object.
								Destroy(this.gameObject);
								break;
							}
						}
						break;
					}
					bossCommandList.RemoveAt(num);
					num--;
				}
			}
			// Each Update uses 1/slowRatio frames of the turn, and on the last step the negative
			// remainder trims the ratio so the total turn equals the target. For example, with 0.5
			// frames left at ratio 1, angleFrame becomes -0.5 and only half a step is applied.
			if (angleFrame > 0f) {
				float angleFrameRatio = 1f / SceneGameController.GetSlowRatio();
				angleFrame -= angleFrameRatio;
				if (angleFrame < 0f) {
					angleFrameRatio += angleFrame;
				}
				Angle += angleSpeed * angleFrameRatio;
				// Wraps Angle back into (-1, 1]. For example, 1.1 becomes -0.9, which is the same
				// heading.
				if (Angle > 1f) {
					Angle -= 2f;
				} else if (Angle <= -1f) {
					Angle += 2f;
				}
			}

			// ライフをチェックする
			if (Life == 0f) {
				// HitByBall clamps Life to exactly 0, so this exact comparison catches the kill.
				mode = modeNearDeath;
			} else if (Life <= lifeLimit) {
				// The life-limit script takes over only once, because lifeLimit is then set to
				// -999, which a Life clamped at 0 cannot reach. Any commands still queued are
				// discarded by the reinitialization.
				parameter = parameterDictionary[parameterModeOnLifeLimit];
				AnalyzeParameterInitialize();
				AnalyzeParameter();
				mode = modeParameter;
				lifeLimit = -999f;
			}
			break;
		case modeNearDeath:
			// modeTimer is 0 only on the first Update after the mode changed, so this setup runs
			// once.
			if (modeTimer == 0f) {
			    // インベーダーモードに変更する
			    if (SceneGameController.CheckGameModeArkanoid() == true) {
				    // A round in Arkanoid mode is switched to invader mode before the remaining
				    // enemies are cleared and the invader counters are decremented for the boss.
				    SceneGameController.ChangeGameModeInvader();
				}
				
				// 残りの敵を全滅させる
				SceneGameController.ShieldDecreaseStop = true;
				SceneGameController.VanishAllEnemies();
				SceneGameController.RoundInvaderCount--;
				SceneGameController.RoundInvaderCountPreCheck--;
				PositionStart3 = Position3;
				PositionEnd3 = new Vector3(0f, 0f, 5f);
				
				// 現在地調整
				angleAdjust = Angle;
				// The current tilt is captured and clamped to ±0.4 half-turns, which is 72
				// degrees.
				if (angleAdjust > 0.4f) {
					angleAdjust = 0.4f;
				}
				if (angleAdjust < -0.4f) {
					angleAdjust = -0.4f;
				}
			}
			float ratio = 1f;
			CalculatePosition(ref Position3, PositionStart3, PositionEnd3, ratio);
			Angle = angleAdjust * (1f - ratio);

			// 携帯ゲーム版と同じように被弾時には現在地を通常状態で土台と見て水平にプルプルしたように動かす
			float ratioFloor = ratio - Mathf.Ceil(ratio);
			float shakeX = (UnityEngine.Random.Range(0f, 0.05f)) * ratioFloor * 3f;
			float shakeY = (UnityEngine.Random.Range(-0.05f, 0.05f)) * ratioFloor * 3f;
			if (((int)modeTimer % 2) == 0) {
				shakeX *= -1f;
			}
			Position3.x += shakeX;
			Position3.y += shakeY;

			// The yaw wobbles up to 6 degrees around 270, with a period of 20 units of modeTimer.
			EulerAngles.y = 270f + Mathf.Sin(modeTimer / 20f * (float)Math.PI * 2f) * ratio * 6f;
			if (modeTimer == 0f) {
				// A single explosion at the end position when this mode is entered.
				GenerateExplosion(PositionEnd3, new Vector2(1f, 1f));
			}
			// After nearDeathTime (60) units of modeTimer, which is 60 Updates at slow ratio 1,
			// the death phase begins.
			if (modeTimer >= nearDeathTime) {
				mode = modeDeath;
			}
			break;
		case modeDeath:
			if (modeTimer == 0f) {
				// On entry the BGM stops and the boss is parked off screen at y = 100. Position
				// still holds the previous frame's value, so the score popup appears 2.5 above
				// where the boss died.
				SceneGameController.BgmStop();
				SoundController.Snc.PlayOneShot("BossExplosionBig");
				transform.position = Position3 = new Vector3(0f, 100f, 5f);
				deathTimer = 0;
				deathPosition = Position + new Vector2(0f, 2.5f);
			}
			// deathTimer counts plain Updates and ignores the slow ratio, so the score is awarded
			// on the 101st Update of this mode.
			if (deathTimer == 100) {
				float typeRatio = 1f;
				// タコロケット砲スキル制圧人数による現在装備が保護するスコア増加率
				if ((type == 4) || (type == 5)) {
					typeRatio += SceneGameController.RoundSkillScoreMultiplyTako;
				}
				// おおきなカニスキル制圧人数による現在装備が保護するスコア増加率
				if ((type == 0) || (type == 1)) {
					typeRatio += SceneGameController.RoundSkillScoreMultiplyKani;
				}
				// イカレーザースキル制圧人数による現在装備が保護するスコア増加率
				if ((type == 2) || (type == 3)) {
					typeRatio += SceneGameController.RoundSkillScoreMultiplyIka;
				}
				// ボスモードでは条件を全ボスのスコア増加につめてあるが、在処をそれぞれのボスのプレハブに記録して
				// ボス毎にスキル制圧人数による現在装備が保護するスコア増加率を各個別で設定する方法もある
				if ((type >= 0) && (type <= 5)) {
					typeRatio += SceneGameController.RoundSkillScoreMultiplyInvader;
				}
				// The base score is picked per block of 15 rounds: rounds 1–15 give 10000, rounds
				// 16–30 give 30000, and so on. The table covers rounds 1 to 150.
				SceneGameController.AddScoreWithMultiplyDisplay(scoreBaseDefine[(SceneGameController.RoundSet - 1) / 15], typeRatio, deathPosition, new Vector2(1.5f, 1.5f));
			}
			deathTimer++;
			// After 120 units of modeTimer the round is marked cleared, and Leave sets the vanish
			// flag and destroys the boss.
			if (modeTimer >= 120f) {
			    SceneGameController.RoundClearBossDefeated = true;
				Leave();
			}
			break;
		}

		// モードが前回と変わった場合はモードタイマーを初期化
		if (mode != modeOld) {
			// A changed mode restarts its timer at 0. Otherwise the timer advances by 1/slowRatio,
			// so mode timings stretch in slow motion.
			modeTimer = 0f;
		} else {
			modeTimer += 1f / SceneGameController.GetSlowRatio();
		}
		
		// 無敵時間
		if (noHit > 0) {
			// While invulnerable in parameter mode the model is nudged sideways. With noHitDefine
			// at 1 the factor ((1 >> 1 & 1) * 2 - 1) is -1, a 0.025 shift for one frame. Only x is
			// reset afterwards, which keeps the y offset from modelOffset.
			if (mode == modeParameter) {
				PositionOffset3.x += ((noHit >> 1 & 1) * 2 - 1) * 0.025f;
			}
			noHit--;
		} else {
			PositionOffset3.x = 0f;
		}

		// 回転
		EulerAngles.x = 90f - (Angle * 180f);

		// The drawn position adds the display offset to Position3. The Euler X above maps Angle 0
		// to 90 degrees and each half-turn unit to 180 degrees.
		transform.position = Position3 + PositionOffset3;
		transform.eulerAngles = EulerAngles;

		// カメラ補正
		switch (cameraType) {
		// Even types use world coordinates directly for collision and attack origins, with the
		// model points left unrotated.
		case 0: // 通常カメラ
			Position = transform.position;
			Hit = modelSize;
			GetCornerRadian();
			AttackPosition = transform.position + modelPoint[AttackPoint];
			DirectAttackPosition = transform.position + modelPoint[DirectAttackPoint];
			break;
		case 1: // デフォルトカメラ
			// Odd types are viewed through bossCamera, so their centre, hit half-extents and
			// attack origins are converted into main-camera world space. Hit is measured between
			// converted points modelSize away on each axis. If bossCamera is null, none of these
			// are updated.
			if (bossCamera != null) {
				Position = ConvertPosition(transform.position);
				Vector2 sizeLeft = ConvertPosition(transform.position + new Vector3(-modelSize.x, 0f, 0f));
				Vector2 sizeRight = ConvertPosition(transform.position + new Vector3(modelSize.x, 0f, 0f));
				Vector2 sizeUp = ConvertPosition(transform.position + new Vector3(0f, modelSize.y, 0f));
				Vector2 sizeDown = ConvertPosition(transform.position + new Vector3(0f, -modelSize.y, 0f));
				Hit = new Vector2(Mathf.Abs(sizeLeft.x - sizeRight.x) / 2f, Mathf.Abs(sizeUp.y - sizeDown.y) / 2f);
				GetCornerRadian();
				// Model points are rotated by Angle half-turns before conversion. For example, at
				// Angle 0.5 the point (1, 0) becomes (0, -1).
				float x = modelPoint[AttackPoint].x;
				float y = modelPoint[AttackPoint].y;
				float z = modelPoint[AttackPoint].z;
				float sin = Mathf.Sin(Angle * (float)Math.PI);
				float cos = Mathf.Cos(Angle * (float)Math.PI);
				AttackPosition = ConvertPosition(transform.position + new Vector3(x * cos + y * sin, x * -sin + y * cos, z));
				x = modelPoint[DirectAttackPoint].x;
				y = modelPoint[DirectAttackPoint].y;
				z = modelPoint[DirectAttackPoint].z;
				sin = Mathf.Sin(Angle * (float)Math.PI);
				cos = Mathf.Cos(Angle * (float)Math.PI);
				DirectAttackPosition = ConvertPosition(transform.position + new Vector3(x * cos + y * sin, x * -sin + y * cos, z));
			}
			break;
		}

		// Runs after AttackPosition and DirectAttackPosition have been refreshed for this frame.
		UpdateAttack();
		UpdateDirectAttack();
		
		// ポーズ用
		SetAnimationSpeed(1f / SceneGameController.GetSlowRatio());
	}

	#endregion

	#region Action methods

	/// <summary>
	/// このクラスのインスタンスをリクエストします。
	/// </summary>
	/// <returns>このクラスのインスタンス</returns>
	public static Boss Request(int type) {
		// リソースを取得する
		string[] bossResourcePath = {
			"BossKaniA2",
			"BossKaniB",
			"BossIkaA",
			"BossIkaB",
			"BossTakoA",
			"BossTakoB",
			"BossUfoA",
			"BossUfoB"
		};
		// type indexes the eight names, so it must be 0 to 7. The prefab path is
		// Prefab/<name>Prefab, and the returned Boss still needs Initialize.
		GameObject gameObject = (GameObject)Instantiate(((GameObject)Resources.Load("Prefab/" + bossResourcePath[type] + "Prefab")));

		return gameObject.GetComponent<Boss>();
	}

	/// <summary>
	/// このクラスのインスタンスを初期化します。
	/// </summary>
	/// <param name="layerName">ボスレイヤー名</param>
	/// <param name="type">ボスタイプ</param>
	/// <param name="life">ライフ</param>
	/// <param name="parameterMode">パラメータモード</param>
	/// <param name="parameterDictionary">パラメータディクショナリ</param>
	/// <param name="appearFlagList">出現フラグリスト</param>
	/// <param name="appearWaitDefine">出現待機設定値</param>
	/// <param name="appearDemo">出現デモ</param>
	/// <param name="vanishSetFlag">撃破時にセットするフラグ</param>
	/// <returns>このクラスのインスタンス</returns>
	public void Initialize(string layerName, int type, float life, int parameterMode, 
	                       Dictionary<int, float[]> parameterDictionary, int[] appearFlagList, 
	                       int appearWaitDefine, int appearDemo, int vanishSetFlag) {
		// Short form for a fresh boss: base and current life are equal, it waits in modeWait and
		// it is parked off screen at (0, 100, 5).
		Initialize(layerName, type, life, life, parameterMode, parameterDictionary, 
		           appearFlagList, appearWaitDefine, appearDemo, vanishSetFlag, modeWait, 
		           new Vector3(0f, 100f, 5f));
	}

	/// <summary>
	/// このクラスのインスタンスを初期化します。
	/// </summary>
	/// <param name="layerName">ボスレイヤー名</param>
	/// <param name="type">ボスタイプ</param>
	/// <param name="lifeBase">基準ライフ</param>
	/// <param name="life">現在のライフ</param>
	/// <param name="parameterMode">パラメータモード</param>
	/// <param name="parameterDictionary">パラメータディクショナリ</param>
	/// <param name="appearFlagList">出現フラグリスト</param>
	/// <param name="appearWaitDefine">出現待機設定値</param>
	/// <param name="appearDemo">出現デモ</param>
	/// <param name="vanishSetFlag">撃破時にセットするフラグ</param>
	/// <param name="mode">初期化時モード</param>
	/// <param name="initPosiotion">初期化時位置</param>
	/// <returns>このクラスのインスタンス</returns>
	public void Initialize(string layerName, int type, float lifeBase, float life, int parameterMode, 
	                       Dictionary<int, float[]> parameterDictionary, int[] appearFlagList, 
	                       int appearWaitDefine, int appearDemo, int vanishSetFlag, int initMode, Vector3 initPosiotion) {
		
		Kind = 100;
		this.layerName = layerName;
		this.type = type;
		// Odd types (the B forms) use the boss-camera conversion in Update.
		cameraType = type % 2;
		Size = 1;
		LifeBase = lifeBase;
		Life = life;
		this.parameterMode = parameterMode;
		this.parameterDictionary = parameterDictionary;
		for (int i = 0; i < FlagListSize; i++) {
			// The flag values are copied into this boss's own array, so the caller's array needs
			// at least FlagListSize entries.
			this.appearFlagList[i] = appearFlagList[i];
		}
		this.appearWaitDefine = appearWaitDefine;
		this.appearDemo = appearDemo;
		this.vanishSetFlag = vanishSetFlag;
		appearWait = appearWaitDefine;
		// The dictionary must contain parameterMode, or the lookup throws.
		parameter = parameterDictionary[parameterMode];
		AttackMask = false;
		// -999 disables the life-limit switch until a ModeLife command sets a limit.
		lifeLimit = -999f;
		noHit = 0;
		// All per-type tables are indexed by type, so type must be 0 to 7.
		modelSize = new Vector3(modelSizeDefine[type, 0], modelSizeDefine[type, 1], modelSizeDefine[type, 2]);
		modelOffset = new Vector3(modelOffsetDefine[type, 0], modelOffsetDefine[type, 1], modelOffsetDefine[type, 2]);
		modelPoint = new List<Vector3> ();
		for (int j = 0; j < modelPointDefine.GetLength(1); j++) {
			modelPoint.Add(new Vector3(modelPointDefine[type, j, 0], modelPointDefine[type, j, 1], modelPointDefine[type, j, 2]));
		}
		Angle = 0f;
		// Resetting animationSpeed to 0 forces the SetAnimationSpeed call below to apply the speed
		// to every clip state.
		animationSpeed = 0f;
		
		// ポーズ用
		SetAnimationSpeed(1f / SceneGameController.GetSlowRatio());
		
		transform.position = Position3 = initPosiotion;
		transform.eulerAngles = EulerAngles = new Vector3(90f - Angle * 180f, 270f, 90f);
		// PositionOffset3 starts as the model offset, and Update adds it to Position3 every frame.
		PositionOffset3 = modelOffset;
		// The even (2D) types get the dot-style destruction effect; the others get the standard
		// one.
		if (is2dBoss(type) == true) {
			ExplosionPrefab = (GameObject)Resources.Load("Boss/Prefab/effect_destruction_dot");
		} else {
			ExplosionPrefab = (GameObject)Resources.Load("Boss/Prefab/effect_destruction");
		}
		// All slots are cleared first so types without effects keep nulls, which Update checks
		// before using a slot.
		for (int i = 0; i < effectTimer.Length; i++) {
			effectTimer[i] = 0f;
			effectGameObject[i] = null;
		}
		// Effect slots are found by fixed hierarchy paths in the prefab and start hidden. The slot
		// numbers here are the ones the motion switch in Update lights.
		switch (type) {
		case 1:
			effectGameObject[0] = transform.Find("Point002/Point018/Point019/muzzleflashL").gameObject;
			effectGameObject[0].SetActive(false);
			effectGameObject[1] = transform.Find("Point002/Point013/Point016/muzzleflashR").gameObject;
			effectGameObject[1].SetActive(false);
			effectGameObject[2] = transform.Find("effect_light_conv").gameObject;
			effectGameObject[2].SetActive(false);
			break;
		case 3:
			effectGameObject[0] = transform.Find("Point001/Point003/Point002/Point004/Point006/Point005/effect_punchR3").gameObject;
			effectGameObject[0].SetActive(false);
			effectGameObject[1] = transform.Find("Point001/Point003/Point002/Point004/Point007/Point010/Point011/Point013/effect_punchR1").gameObject;
			effectGameObject[1].SetActive(false);
			effectGameObject[2] = transform.Find("Point001/Point003/Point002/Point004/Point008/Point009/Point012/Point014/effect_punchR2").gameObject;
			effectGameObject[2].SetActive(false);
			effectGameObject[3] = transform.Find("Point001/Point003/Point002/Point004/effect_knuckle_ballR").gameObject;
			effectGameObject[3].SetActive(false);
			effectGameObject[4] = transform.Find("Point001/Point035/Point036/Point037/Point046/Point050/effect_punchL3").gameObject;
			effectGameObject[4].SetActive(false);
			effectGameObject[5] = transform.Find("Point001/Point035/Point036/Point037/Point042/Point043/Point044/Point045/effect_punchL1").gameObject;
			effectGameObject[5].SetActive(false);
			effectGameObject[6] = transform.Find("Point001/Point035/Point036/Point037/Point038/Point039/Point040/Point041/effect_punchL2").gameObject;
			effectGameObject[6].SetActive(false);
			effectGameObject[7] = transform.Find("Point001/Point035/Point036/Point037/effect_knuckle_ballL").gameObject;
			effectGameObject[7].SetActive(false);
			break;
		}
		
		// 初期化時モード
		mode = initMode;
		
		// 出現待機
		CheckAppearWait();
	}

	/// <summary>
	/// アニメーション再生速度を設定します。
	/// </summary>
	/// <param name="speed">アニメーション再生速度</param>
	private void SetAnimationSpeed(float speed) {
		// Does nothing when the speed is unchanged, so the per-frame call is cheap. Otherwise
		// every clip state gets the new speed, for example 0.5 at slow ratio 2.
		if (animationSpeed != speed) {
			animationSpeed = speed;
			Animation animation = GetComponent<Animation>();
			if (animation != null) {
				foreach (AnimationState state in animation) {
					state.speed = animationSpeed;
				}
			}
		}
	}

	/// <summary>
	/// パラメータを解析を初期化します。
	/// </summary>
	private void AnalyzeParameterInitialize() {
		// Rewinds to the start of the current parameter array and clears the recorded command
		// starts, repeat progress, queued commands and dot steps. Callers set parameter first and
		// call AnalyzeParameter afterwards.
		parameterPointer = 0;
		parameterCommandCount = 0;
		for (int i = 0; i < ParameterSize; i++) {
			parameterCommandPointer[i] = 0;
		}
		parameterRepeatCount = 0;
		bossCommandList = new List<BossCommand>();
		pathDotCount = 0;
	}

	/// <summary>
	/// パラメータを解析します。
	/// </summary>
	private void AnalyzeParameter() {
		// Reads commands from parameterPointer, each an opcode followed by its operands in the
		// same float array. Commands that set next to true chain into the following command in the
		// same call. Path commands, Leave, the mode switch and the rest end the call, and Update
		// then runs the set path until it finishes.
		bool next = true;
		while (next) {
			// 繰返回数が 0 の場合はパラメータコマンドポインタを更新する
			if (parameterRepeatCount == 0) {
				// Outside a repeat, the start index of each command is recorded so that Repeat can
				// jump back by a count of commands.
				parameterCommandPointer[parameterCommandCount++] = parameterPointer;
			}
			// Opcodes and integer operands are stored as floats and truncated by the cast.
			int command = (int)parameter[parameterPointer++];
			BossCommand bossCommand;
			int back;
			int repeat;
			next = false;
			switch (command) {
			case ParameterCommandAngle:
				bossCommand = new BossCommand();
				// The first operand, cast to int, goes to BossCommand.Initialize, and the next two
				// become Parameter: the frame count and the target angle.
				bossCommand.Initialize(ParameterCommandAngle, (int)parameter[parameterPointer++]
				                       , new float[] { parameter[parameterPointer++], parameter[parameterPointer++] });
				bossCommandList.Add(bossCommand);
				next = true;
				break;
			case ParameterCommandAngleAdd:
				bossCommand = new BossCommand();
				bossCommand.Initialize(ParameterCommandAngleAdd, (int)parameter[parameterPointer++]
				                       , new float[] { parameter[parameterPointer++], parameter[parameterPointer++] });
				bossCommandList.Add(bossCommand);
				next = true;
				break;
			// These take no operands and change nothing, and because next stays false they end
			// this call.
			case ParameterCommandAngleAimOff:
			case ParameterCommandAngleAimOn:
				break;
			case ParameterCommandAttack:
				bossCommand = new BossCommand();
				// Attacks are queued under internal code 2, direct attacks under 3, dot attacks
				// under 4 and motions under 5. Update's switch uses these codes.
				bossCommand.Initialize(2, (int)parameter[parameterPointer++]
				                       , new float[] { parameter[parameterPointer++], parameter[parameterPointer++] });
				bossCommandList.Add(bossCommand);
				next = true;
				break;
			case ParameterCommandAttack2:
				bossCommand = new BossCommand();
				bossCommand.Initialize(3, (int)parameter[parameterPointer++]
				                       , new float[] { parameter[parameterPointer++], parameter[parameterPointer++] });
				bossCommandList.Add(bossCommand);
				next = true;
				break;
			case ParameterCommandAttackDot:
				bossCommand = new BossCommand();
				bossCommand.Initialize(4, (int)parameter[parameterPointer++]
				                       , new float[] { parameter[parameterPointer++], parameter[parameterPointer++], parameter[parameterPointer++] });
				bossCommandList.Add(bossCommand);
				next = true;
				break;
			case ParameterCommandAttackOff:
				// Attack masking applies at once, when the command is read, rather than being
				// queued.
				AttackMask = true;
				next = true;
				break;
			case ParameterCommandAttackOn:
				AttackMask = false;
				next = true;
				break;
			case ParameterCommandLeave:
				Leave();
				break;
			case ParameterCommandMode:
				// A script switch restarts analysis from the start of the new array in a nested
				// call and drops any queued commands. The outer loop then ends because next is
				// false.
				parameterMode = (int)parameter[parameterPointer++];
				parameter = parameterDictionary[parameterMode];
				AnalyzeParameterInitialize();
				AnalyzeParameter();
				mode = modeParameter;
				break;
			case ParameterCommandModeLife:
				// The operands are the script to switch to and the life threshold that triggers
				// the switch in Update.
				parameterModeOnLifeLimit = (int)parameter[parameterPointer++];
				lifeLimit = parameter[parameterPointer++];
				next = true;
				break;
			case ParameterCommandMotion:
				bossCommand = new BossCommand();
				bossCommand.Initialize(5, (int)parameter[parameterPointer++]
				                       , new float[] { parameter[parameterPointer++] });
				bossCommandList.Add(bossCommand);
				next = true;
				break;
			case ParameterCommandPath:
				// Direction and speed change linearly from start to end over pathFrame frames, and
				// speeds in blocks are scaled by BlockSize.x. For example, 30 frames from
				// direction 0 to 0.5 turns 1/60 half-turn per frame.
				pathFrame = parameter[parameterPointer++];
				pathDirection = pathDirectionStart = parameter[parameterPointer++];
				pathDirectionEnd = parameter[parameterPointer++];
				pathDirectionSpeed = (pathDirectionEnd - pathDirectionStart) / pathFrame;
				pathSpeed = pathSpeedStart = parameter[parameterPointer++] * BlockMapController.BlockSize.x;
				pathSpeedEnd = parameter[parameterPointer++] * BlockMapController.BlockSize.x;
				pathAcceleration = (pathSpeedEnd - pathSpeedStart) / pathFrame;
				pathOblatenessX = pathOblatenessY = 1f;
				break;
			case ParameterCommandPathAim:
				pathFrame = parameter[parameterPointer++];
				// Heads straight for the target at a constant speed that arrives in pathFrame
				// frames. The target coordinates are used as given, and Atan2(x, y) matches
				// Update's sin-for-x, cos-for-y convention.
				pathDistance = new Vector2(parameter[parameterPointer++] - Position3.x, parameter[parameterPointer++] - Position3.y);
				pathDirection = Mathf.Atan2(pathDistance.x, pathDistance.y) / (float)Math.PI;
				pathDirectionSpeed = 0f;
				pathSpeed = Mathf.Sqrt(pathDistance.x * pathDistance.x + pathDistance.y * pathDistance.y) / pathFrame;
				pathAcceleration = 0f;
				pathOblatenessX = pathOblatenessY = 1f;
				break;
			case ParameterCommandPathAimAccelerate:
				pathFrame = parameter[parameterPointer++];
				pathDistance = new Vector2(parameter[parameterPointer++] - Position3.x, parameter[parameterPointer++] - Position3.y);
				pathDirection = Mathf.Atan2(pathDistance.x, pathDistance.y) / (float)Math.PI;
				pathDirectionSpeed = 0f;
				pathSpeedEnd = parameter[parameterPointer++] * BlockMapController.BlockSize.x;
				// Picks a constant acceleration so the speeds sum to the distance and the last
				// frame reaches pathSpeedEnd. For example, a distance of 10 over 4 frames with an
				// end speed of 0 gives an acceleration of -1 and a start speed of 4, so the moves
				// are 4, 3, 2 and 1.
				pathAcceleration = -(Mathf.Sqrt(pathDistance.x * pathDistance.x + pathDistance.y * pathDistance.y) - pathSpeedEnd * pathFrame) * 2f / (pathFrame * (pathFrame + 1));
				pathSpeed = pathSpeedStart = pathSpeedEnd - pathAcceleration * pathFrame;
				pathOblatenessX = pathOblatenessY = 1f;
				break;
			case ParameterCommandPathDot:
				// The operands are the step count, the wait between steps and the direction. While
				// pathDotCount is above 0, Update uses the stepped branch instead of the smooth
				// path.
				pathDotCount = (int)parameter[parameterPointer++];
				pathDotWaitDefine = parameter[parameterPointer++];
				pathDirection = pathDirectionStart = parameter[parameterPointer++];
				pathDotWait = pathDotWaitDefine;
				break;
			case ParameterCommandPathEasy:
				// Constant direction and speed for pathFrame frames.
				pathFrame = parameter[parameterPointer++];
				pathDirection = pathDirectionStart = pathDirectionEnd = parameter[parameterPointer++];
				pathDirectionSpeed = 0f;
				pathSpeed = pathSpeedStart = pathSpeedEnd = parameter[parameterPointer++] * BlockMapController.BlockSize.x;
				pathAcceleration = 0f;
				pathOblatenessX = pathOblatenessY = 1f;
				break;
			case ParameterCommandPathOblate:
				// Like Path, plus separate x and y scale factors for each move.
				pathFrame = parameter[parameterPointer++];
				pathDirection = pathDirectionStart = parameter[parameterPointer++];
				pathDirectionEnd = parameter[parameterPointer++];
				pathDirectionSpeed = (pathDirectionEnd - pathDirectionStart) / pathFrame;
				pathSpeed = pathSpeedStart = parameter[parameterPointer++] * BlockMapController.BlockSize.x;
				pathSpeedEnd = parameter[parameterPointer++] * BlockMapController.BlockSize.x;
				pathAcceleration = (pathSpeedEnd - pathSpeedStart) / pathFrame;
				pathOblatenessX = parameter[parameterPointer++];
				pathOblatenessY = parameter[parameterPointer++];
				break;
			case ParameterCommandPathStay:
				// Zero speed for pathFrame frames. Direction and oblateness keep their previous
				// values.
				pathFrame = parameter[parameterPointer++];
				pathDirectionSpeed = 0f;
				pathSpeed = pathSpeedStart = pathSpeedEnd = 0f;
				pathAcceleration = 0f;
				break;
			case ParameterCommandPosition:
				// Moves Position3 in block units, with both axes scaled by BlockSize.x, and chains
				// on to the next command.
				Position3.x = parameter[parameterPointer++] * BlockMapController.BlockSize.x;
				Position3.y = parameter[parameterPointer++] * BlockMapController.BlockSize.x;
				next = true;
				break;
			case ParameterCommandRepeat:
				// Jumps back operand-many commands before this Repeat until it has run repeat
				// times. For example, with A, B, then Repeat 2, 3, the pointer goes to entry 3 - 3
				// = 0, so A and B run three times in total. Replayed commands are not recorded
				// again because parameterRepeatCount is nonzero.
				back = (int)parameter[parameterPointer++] + 1;
				repeat = (int)parameter[parameterPointer++];
				parameterRepeatCount++;
				if (parameterRepeatCount == repeat) {
					parameterRepeatCount = 0;
				} else {
					// A jump further back than the recorded commands is clamped to the first
					// command.
					int pointer = parameterCommandCount - back;
					if (pointer < 0) {
						pointer = 0;
					}
					parameterPointer = parameterCommandPointer[pointer];
				}
				next = true;
				break;
			case ParameterCommandTypeChange:
				// Reads one operand, which moves the pointer past it to the next opcode, and ends
				// the call.
				int type2 = (int)parameter[parameterPointer++];
				break;
			}
		}
	}

	/// <summary>
	/// 出現待機のフェーズを確認します。
	/// </summary>
	private void CheckAppearWait() {
		// appearFlagList holds pairs of flag number and required value, ended by -1, and every
		// pair must match InvaderSetController.Flag. Once they match, appearWait counts down once
		// per call, and the boss starts on the call that finds it at 0. For example, a wait of 3
		// starts on the fourth passing call, counting the one from Initialize.
		int index = 0;
		bool appeared = true;

		// デバッグ用
		string messge = "";
		// Builds a log line only when wave debugging is on.
		if (CommonController.DebugWaveFlag) {
			messge += InvaderSetController.Timer + ": FlagList (";
		}

		// フラグリストが全て完了していなければキャンセルする
		while (appearFlagList[index] != -1) {
			int flagNum = appearFlagList[index++];
			// This local mode is the required flag value, not the boss mode field.
			int mode = appearFlagList[index++];
			if (InvaderSetController.Flag[flagNum] != mode) {
				appeared = false;
				break;
			}

			// デバッグ用
			if (CommonController.DebugWaveFlag) {
				messge += "Flag" + flagNum;
				if (mode == 0) {
					messge += " Off, ";
				} else if (mode == 1) {
					messge += " On, ";
				}
			}
		}
		
		// フラグを全て通過し、出現待機値が 0 の場合に行動開始する
		if (appeared) {
			if (appearWait == 0) {
				// Position is set off screen at (0, 100) with no offset before it is handed to
				// AdaptScroll.
				Position     = new Vector2(0f, 100f);
				PositionOffset = new Vector2(0f, 0f);
				
				// デモを確認する
				SceneGameController.AdaptScroll(gameObject, Position + PositionOffset);
				
				// パラメータ解析を開始する
				AnalyzeParameterInitialize();
				AnalyzeParameter();
				
				SoundController.Snc.PlayOneShot("BossAppear");
				mode = modeParameter;
				if (CommonController.DebugWaveFlag) {
					messge = messge + ") is true & " + appearWaitDefine + " frames elapsed.";
					Debug.Log(messge);
					messge = InvaderSetController.Timer + ": Boss " + layerName + " is awakened.";
					Debug.Log(messge);
				}
			} else {
				appearWait--;
			}
		}
	}

	/// <summary>
	/// ボスを場から去ります。
	/// </summary>
	private void Leave() {
		// フラグをセットする
		InvaderSetController.SetFlag(vanishSetFlag);
		// The vanish flag is set both when the boss is defeated and when a Leave command removes
		// it.
		Destroy(gameObject);
	}

	/// <summary>
	/// 位置を変換します。
	/// </summary>
	/// <param name="position">元の位置</param>
	/// <returns>変換後の位置</returns>
	private Vector2 ConvertPosition(Vector3 position) {
		// Maps world to bossCamera viewport, then viewport to main-camera world. The viewport z
		// keeps the same distance from the camera, and the result is returned as a Vector2.
		return mainCamera.ViewportToWorldPoint(bossCamera.WorldToViewportPoint(position));
	}

	#endregion

	#region Lifecycle methods

	/// <summary>
	/// ボールにヒットした場合に呼ばれます。
	/// </summary>
	/// <param name="ball">ボール</param>
	/// <param name="rad">反射角</param>
	/// <param name="damage">ダメージ量</param>
	/// <param name="breakThrough">壊れないボールの場合 true</param>
	/// <param name="durableThrough">壊れないボールの壊れないアイテム効果状態の場合 true</param>
	/// <param name="durableBreakThrough">壊れないボールの壊れるアイテム効果状態の場合 true</param>
	/// <param name="immortalThrough">不死身ボールの場合 true</param>
	/// <param name="immortalBreakThrough">不死身ボールの壊れるアイテム効果状態の場合 true</param>
	/// <param name="broken">壊れた場合 true を out 設定します。</param>
	/// <param name="reflect">反射した場合 true を out 設定します。</param>
	public override void HitByBall(Ball ball, float rad, float damage, 
	                               bool breakThrough, bool durableThrough, bool durableBreakThrough, 
	                               bool immortalThrough, bool immortalBreakThrough,
	                               out bool broken, out bool reflect) {
		// broken is always false here. Hits during invulnerability deal no damage and make no
		// effect or sound, and with noHitDefine at 1 that window lasts one Update. reflect is true
		// while Life stays above 0, even for ignored hits.
		broken = false;
		
		// 無敵時間
		if (noHit == 0) {
			noHit = noHitDefine;

			// ライフを減らす
			Life -= damage;
			
			// 扱い
			if (Life <= 0f) {
				// Clamping to exactly 0 is what lets Update's Life == 0 check start the near-death
				// phase.
				Life = 0f;
			}
			
			// Without a ball no hit effect is made, but the damage and the sound still apply.
			if (ball != null) {
				// ヒットエフェクト生成
				if (is2dBoss(type) == true) {
					InvaderBreak invaderBreak = InvaderBreak.Request();
					invaderBreak.Initialize(2, ball.transform.position, 1f);
					
					InvaderBreakDot invaderBreakDot = InvaderBreakDot.Request();
					invaderBreakDot.Initialize(1, ball.transform.position, 1f);
				} else {
					GameObject gameObject = (GameObject)Instantiate(HitEffectPrefab);
					HitEffect hitEffect = gameObject.GetComponent<HitEffect>();
					hitEffect.Initialize(ball.transform.position, 1f, type);
				}
			}
				
			// ヒット音
			SoundController.Snc.PlayOneShot("BossHit");
		}
		
		// 反射可不可
		reflect = Life > 0f; 
	}
	
	/// <summary>
	/// The A forms (even types 0, 2, 4 and 6) count as 2D bosses. They use the dot hit effects, the
	/// dot explosion and cameraType 0, and they can change into type + 1.
	/// </summary>
	public bool is2dBoss(int type) {
		return ((type == ((int)BossType.KaniA2)) ||
		        (type == ((int)BossType.IkaA  )) ||
		        (type == ((int)BossType.TakoA )) ||
		        (type == ((int)BossType.UfoA  )));
	}
	
	#endregion
}
