/*
 * Runs one play round that switches between a shooting mode and a paddle-and-ball mode, keeping
 * nearly all round state in static fields so that other scripts and the static helpers here can
 * read and change it. Awake loads prefabs, reads the round's definition and maps, derives the
 * skill and boost values, spawns the display parts, and then either starts a scroll-in demo or
 * initializes the first map at once. Update then runs once per frame in a fixed order: debug input
 * and pause handling, mode switching driven by the charge meter, block and scroll movement, the
 * per-frame processors for combo, tutorials, skill stock, item-skill timers and gold switches, and
 * finally either the end-of-round state machine or the normal shield drain and wave loading.
 * Static helpers cover score, shield, charge, ball and enemy removal, and turning map positions
 * into screen positions by the current scroll. Most helpers dereference the parts Awake creates,
 * so Awake must run before them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Every field and most methods are static, so a value set during one round stays until something
/// overwrites it; Awake re-assigns many of them at the start of each round, and InstanceObject and
/// InstanceScript give static code a handle to the live controller.
/// </summary>
public class SceneGameController : MonoBehaviour
{
	// モードゲーム：
	public const int RoundGameModeInvader = 0;
	public const int RoundGameModeArkanoid = 1;
	/// <summary>
	/// CheckGameModeSkip uses RoundSlowRatio to let slowed objects act on one update in three
	/// during Arkanoid mode, while GetSlowRatio and GetSlowRatioBlock return the same factor to
	/// callers that scale movement instead.
	/// </summary>
	public const int RoundSlowRatio = 3;
	public const int RoundSlowRatioBlock = 3;
	// ラウンド終了時処理
	public const int RoundEndModeIdle = 0;
	public const int RoundEndModeContinue = 1;
	public const int RoundEndModeClearDemo = 2;
	public const int RoundEndModeOverDemo = 3;
	// スキルストック数：
	public const int RoundSkillStockCountMax = 3;
	// ラウンドクリアタイプ：
	public const int RoundClearTypeWave = 0;
	public const int RoundClearTypeInvader = 1;
	public const int RoundClearTypeBlock = 2;
	public const int RoundClearTypeBoss = 3;
	public const int RoundClearTypeCore = 4;
	/// <summary>
	/// ProcessScroll counts RoundClearTimer up from zero after a clear and advances to the next map
	/// once it reaches this value; with 1, the clean-up and the advance happen in the same call.
	/// </summary>
	public const int RoundClearTimerDefine = 1;
	// コンボ上限、リセットタイマー：
	public const int RoundComboMax = 999;
	/// <summary>
	/// AddCombo reloads RoundComboTimer to this value and ProcessCombo lowers it by one per
	/// unpaused update; the combo count itself is only cleared by ResetCombo.
	/// </summary>
	public const int RoundComboTimerDefine = 90;
	// 無敵状態に移るまでのタイマー：
	public const int RoundNoDamageTimerDefine = 30;
	// 敵落下タイマー：
	public const int RoundInvaderFallTimerDefine = 50;
	// ゴールド切り替えブロック：
	public const int RoundGoldSwitchBlinkDefine = 40;
	
	// ゲームオブジェクト：
	public static GameObject InstanceObject = null;
	/// <summary>
	/// Set in Awake; Finish destroys both this script and InstanceObject.
	/// </summary>
	public static SceneGameController InstanceScript = null;
	public static GameObject GameInterfaceControllerPrefab = null;
	public static GameObject BackPrefab = null;
	public static GameObject AttackDemoPrefab = null;
	public static GameObject SkillDemoPrefab = null;
	public static GameObject InvaderSetControllerPrefab = null;
	public static GameObject BlockMapControllerPrefab = null;
	public static GameObject PaddleSetPrefab = null;
	public static GameObject BallPrefab = null;
	public static GameObject SlowBonusPrefab = null;
	public static GameObject UfoSoundPrefab = null;
	public static GameObject MeterShieldPrefab = null;
	public static GameObject MeterChargePrefab = null;
	public static GameObject ZoneBarrierPrefab = null;
	public static GameObject RedAlertPrefab = null;
	public static GameObject TutorialPrefab = null;
	public static GameObject ResultPrefab = null;
	public static GameObject ContinuePrefab = null;
	public static GameObject DemoPlatePrefab = null;
	public static GameObject PrintPrefab = null;
	public static GameObject BowPrefab = null;
	public static GameObject ScoreBonusPrefab = null;
	public static GameObject SlowScreenPrefab = null;
	public static GameObject StarPrefab = null;
	public static GameObject SkillStockPrefab = null;
	public static GameObject SkillStockShadowPrefab = null;
	// インスタンススクリプト：
	public static Back RoundBack = null;
	/// <summary>
	/// Created in Awake from the prefabs above and used directly by the static methods; before
	/// Awake runs they are still the null they were declared with.
	/// </summary>
	public static AttackDemo RoundAttackDemo = null;
	public static SkillDemo RoundSkillDemo = null;
	public static Bow RoundBow = null;
	public static MeterShield RoundMeterShield = null;
	public static MeterCharge RoundMeterCharge = null;
	public static ZoneBarrier RoundZoneBarrier = null;
	public static DemoPlate RoundDemoPlate = null;
	public static SkillStock[] RoundSkillStock = null;
	public static SkillStockShadow[] RoundSkillStockShadow = null;
	
	public static Print PrintDebug = null;
	
	public static Bgm bgmInvader = null;
	public static Bgm soundArkanoid = null;
	public static Bgm bgmBoss = null;
	
	// ラウンドフラグ：	
	public static bool GamePause = false;
	public static bool DemoPlaying = false;
	/// <summary>
	/// Number of consecutive updates the left mouse button has been held, reset to 0 on release;
	/// the debug unpause uses it to repeat every 6 updates.
	/// </summary>
	public static int TouchRepeat = 0;
	public static int TouchedId = -1;
	public static bool ShieldDecreaseStop = false;
	public static int RoundGameMode = 0;
	// ラウンド終了時処理
	public static int RoundEndMode = 0;
	/// <summary>
	/// RoundEndMode drives the end-of-round state machine in Update; RoundEndModeOld captures the
	/// mode at the start of that update so a change can be detected, and RoundEndModeTimer counts
	/// updates spent in the current mode, restarting at 0 on every change.
	/// </summary>
	public static int RoundEndModeOld = 0;
	public static int RoundEndModeTimer = 0;
	// パドル
	public static int RoundPaddleType = 0;
	public static int RoundPaddleLevel = 0;
	// ラウンド定義：
	// パラメータ各種：
	public static float RoundChargeByFrame = 0f;
	/// <summary>
	/// Derived once per round by CalcurateRoundConfigAndPlayerParameter: the charge drain per
	/// update, score multipliers, and the ball and bullet speed ramps that ProcessBallSpeed
	/// applies.
	/// </summary>
	public static float RoundItemShieldMultiply = 0f;
	public static float RoundPlayerScoreMultiply = 0f;
	public static float RoundBallSpeed = 0f;
	public static float RoundBallSpeedMultiply = 0f;
	public static float RoundBallSpeedMultiplyAdd = 0f;
	public static float RoundBallSpeedMultiplyMax = 0f;
	public static float RoundBulletSpeedMultiply = 0f;
	public static float RoundBulletSpeedMultiplyAdd = 0f;
	public static float RoundBulletSpeedMultiplyMax = 0f;
	// スキル効果：
	public static float RoundSkillScoreMultiplyTako = 0f;
	public static float RoundSkillScoreMultiplyKani = 0f;
	public static float RoundSkillScoreMultiplyIka = 0f;
	public static float RoundSkillScoreMultiplyInvader = 0f;
	public static float RoundSkillScoreMultiplyUfo = 0f;
	public static float RoundSkillScoreMultiplyObject = 0f;
	public static float RoundSkillScoreMultiplyNormalBlock = 0f;
	public static float RoundSkillScoreMultiplySpecialBlock = 0f;
	public static float RoundSkillScoreMultiplyCombo = 0f;
	/// <summary>
	/// Values multiplied by 60 in CalcurateRoundSkillParameter (the A fields, Barrier and
	/// BreakThrough) are durations in updates that StartItemSkill adds to the timers below; values
	/// divided by 100 are fractions, so a table value of 25 becomes 0.25.
	/// </summary>
	public static float RoundSkillExpandA = 0f;
	public static float RoundSkillExpandB = 0f;
	public static float RoundSkillDamageDown = 0f;
	public static float RoundSkillBarrier = 0f;
	public static float RoundSkillRecover = 0f;
	public static float RoundSkillBulletPowerUpA = 0f;
	public static float RoundSkillBulletPowerUpB = 0f;
	public static float RoundSkillBallPowerUpA = 0f;
	public static float RoundSkillBallPowerUpB = 0f;
	public static float RoundSkillMagnet = 0f;
	public static float RoundSkillBreakThrough = 0f;
	public static float RoundSkillVulcanA = 0f;
	public static float RoundSkillVulcanB = 0f;
	public static float RoundSkillCatchA = 0f;
	public static float RoundSkillCatchB = 0f;
	public static float RoundSkillSlowA = 0f;
	public static float RoundSkillSlowB = 0f;
	public static float RoundSkillScoreMultiplyTimeA = 0f;
	public static float RoundSkillScoreMultiplyTimeB = 0f;
	public static float RoundSkillMedalMultiplyTimeA = 0f;
	public static float RoundSkillMedalMultiplyTimeB = 0f;
	public static float RoundSkillDisruptionA = 0f;
	public static float RoundSkillDisruptionB = 0f;
	public static bool RoundSkillItemEnable = false;
	// スキル状態タイマー
	public static float RoundSkillExpandTimer = 0f;
	/// <summary>
	/// Remaining updates for each running item skill; ProcessItemSkill lowers them by one per
	/// update while the bow is not enabled, clamping at zero, and StopItemSkill zeroes them all.
	/// </summary>
	public static float RoundSkillBarrierTimer = 0f;
	public static float RoundSkillBallPowerUpTimer = 0f;
	public static float RoundSkillBreakThroughTimer = 0f;
	public static float RoundSkillVulcanTimer = 0f;
	public static float RoundSkillCatchTimer = 0f;
	public static float RoundSkillSlowTimer = 0f;
	public static float RoundSkillScoreMultiplyTimeTimer = 0f;
	public static float RoundSkillMedalMultiplyTimeTimer = 0f;
	public static float RoundSkillDisruptionTimer = 0f;
	// スキル関連
	public static float RoundSkillDisruptionCount = 0f;
	/// <summary>
	/// Stocks held, from 0 to RoundSkillStockCountMax; AddSkillStock raises it, ProcessSkillStock
	/// spends one whenever the previous timed effect has ended, and SkillStockChangeInvader resets
	/// it. The shadow count moves in step with it.
	/// </summary>
	public static int RoundSkillStockCount = 0;
	public static int RoundSkillStockShadowCount = 0;
	public static bool RoundSkillStockMessage = false;
	// ブースト効果：
	public static float RoundBoostLifeMultiply = 0f;
	public static float RoundBoostRecover = 0f;
	public static float RoundBoostBallPowerUp = 0f;
	public static float RoundBoostExpand = 0f;
	public static float RoundBoostScoreMultiply = 0f;
	public static float RoundBoostExpMultiply = 0f;
	// ラウンドパーツ参照用ポインタ：
	public static int RoundInfiniteLife = 0;
	public static int RoundAutoPlay = 0;
	public static int RoundTutorialPlay = 0;
	public static bool RoundEndless = false;
	public static int RoundSet = 0;					// 今回プレイするラウンド対象番号
	public static int RoundCount = 0;					// 複数ブロックマップを持つ場合のマップ数
	public static int RoundSequence = 0;				// マップ番号
	public static int RoundPositionSequence = 0;		// マップ位置番号
	public static int Round = 0;						// プレイ中マップ番号
	public static float RoundScrollPosition = 0f;		// プレイ中スクロール位置
	public static float RoundScrollTarget = 0f;		// スクロールターゲット位置
	public static float RoundScrollSpeed = 0f;		// 秒速スクロールスピード
	public static bool RoundScrollStartDemo = false;	// ラウンド開始デモ用
	public static bool RoundScrollSequenceAdvance = false;	// マップ番号推移用
	// ラウンド設定値
	public static int RoundBackground = 0;
	/// <summary>
	/// Three star thresholds copied from the round definition in Awake.
	/// </summary>
	public static float[] RoundScoreTarget = new float[3];
	public static int RoundGetMedal = 0;
	public static int RoundGetPlayerExp = 0;
	public static int RoundGetPaddleExp = 0;
	public static int RoundSwitcherSetTime = 0;
	public static int RoundRevivableBlockTime = 0;
	public static float RoundBeltSpeed = 0f;
	public static int RoundItemBlockLength = 0;
	public static int[] RoundItemBlockSequence = null;
	public static int RoundItemBlockPointer = 0;
	public static int[] RoundItemBlockCount = new int[8];
	public static int RoundItemInvaderLength = 0;
	public static int[] RoundItemInvaderSequence = null;
	public static int RoundItemInvaderPointer = 0;
	public static int[] RoundItemInvaderCount = new int[8];
	public static bool RoundInvaderAppeared = false;
	/// <summary>
	/// Per-slot result of the last CheckRoundClear call; a slot whose type matches none of the five
	/// clear types keeps whatever value it held before.
	/// </summary>
	public static bool[] RoundCleared = new bool[3];
	/// <summary>
	/// Each of the three slots holds one RoundClearType constant, and CheckRoundClear needs every
	/// slot satisfied at once for the map to count as cleared.
	/// </summary>
	public static int[] RoundClearType = new int[3];
	public static int RoundClearInvaderFilter = 0;
	public static int RoundClearInvaderCountNorma = 0;
	public static int RoundClearInvaderCount = 0;
	public static int RoundClearBlockCountNorma = 0;
	public static int RoundClearBlockCount = 0;
	public static int RoundClearBlockCountGold = 0;
	public static float RoundClearBlockRatio = 0f;
	public static int RoundClearCoreCountNorma = 0;
	public static int RoundClearCoreCount = 0;
	public static int RoundClearTimer = 0;
	public static bool RoundInvaderWaveMask = false;
	public static int RoundInvaderWave = 0;
	public static int RoundInvaderCount = 0;
	public static int RoundInvaderCountPreCheck = 0;
	public static bool RoundClearInvaderWaveLooped = false;
	public static bool RoundClearInvaderWaveFinished = false;
	public static bool RoundClearBossDefeated = false;
	// タイマー
	public static int GlobalTimer = 0;
	/// <summary>
	/// GlobalTimer counts every update including paused ones, while Timer and TimerWithoutDemo
	/// advance only at the end of an unpaused Update, the latter only outside demos.
	/// </summary>
	public static int Timer = 0;
	public static int TimerWithoutDemo = 0;
	// ラウンド結果
	public static long RoundScore = 0;
	public static long RoundScoreOld = 0;
	public static long RoundScoreStar = 0;
	public static int RoundBallHitCount = 0;
	public static int RoundCombo = 0;
	public static int RoundComboTimer = 0;
	public static bool RoundComboTrigger = false;
	/// <summary>
	/// Combo bonus per hit before skills; Awake sets RoundComboRatio to this times (1 +
	/// RoundSkillScoreMultiplyCombo), e.g. 0.1 × 1.5 = 0.15 with a combo skill value of 50.
	/// </summary>
	public static float RoundComboRatioDefine = 0.1f;
	public static float RoundComboRatio = 0f;
	public static bool RoundDamaged = false;
	/// <summary>
	/// While above zero, AddShield, AddShieldDirect and AddShieldAbsolutely ignore negative values;
	/// Update lowers it by one per unpaused update.
	/// </summary>
	public static int RoundNoDamageTimer = 0;
	// ゲーム内カウント
	public static int[] RoundBlockVanishCount = new int[20];
	/// <summary>
	/// Lengths are fixed at 20, 6, 168 and 1, so an index passed to the Check...VanishCount methods
	/// must stay below the matching length or the array access throws.
	/// </summary>
	public static int[] RoundBlockVanishCountFiltered = new int[6];
	public static int[] RoundInvaderVanishCount = new int[168];
	public static int[] RoundInvaderVanishCountFiltered = new int[1];
	/// <summary>
	/// Type 3 balls are tracked here; each Vanish method removes a Type 3 ball from this list
	/// before releasing it, and SortBulletList reorders it.
	/// </summary>
	public static ArrayList RoundBulletList = null;
	public static ArrayList RoundInvaderFallList = null;
	public static int RoundInvaderFallTimer = 0;
	/// <summary>
	/// True while maps are frozen: Awake and InitializeRound set it, Update clears it once any
	/// invader is alive, and blocks and block groups move each update only while it is false.
	/// </summary>
	public static bool RoundBlockGroupStop = false;
	public static int RoundCoreVanishCount = 0;
	// ゴールドスイッチ
	public static int RoundGoldSwitchBlockCount = 0;
	/// <summary>
	/// When a gold switch total is above zero and its Left count reaches zero, ProcessGoldSwitch
	/// blinks for RoundGoldSwitchBlinkDefine updates and then converts everything once, setting the
	/// Change flag so the sequence does not start again while that flag stays true.
	/// </summary>
	public static int RoundGoldSwitchBlockCountLeft = 0;
	public static bool RoundGoldSwitchBlockChange = false;
	public static int RoundGoldSwitchBlockBlink = 0;
	public static int RoundGoldSwitchInvaderCount = 0;
	public static int RoundGoldSwitchInvaderCountLeft = 0;
	public static bool RoundGoldSwitchInvaderChange = false;
	public static int RoundGoldSwitchInvaderBlink = 0;
	
	// チュートリアル
	public static int Tuto04Timer = 0;
	public static GameObject Tuto06Object = null;
	
	// 初期化
	void Awake()
	{
		// The static references are assigned before any prefab is instantiated further down.
		InstanceObject = gameObject;
		InstanceScript = this;
		
		// システムポーズ：
		CommonController.SystemPause = false;
		CommonController.SystemPauseTemp = false;
		
		// プールの初期化
		CommonController.ResetPools();
		
		// Prefabの読み込み
		GameInterfaceControllerPrefab = (GameObject)Resources.Load("Prefab/GameInterfaceControllerPrefab");
		// Resources.Load returns null when no asset exists at the path, and a later Instantiate
		// with that null throws.
		BackPrefab = (GameObject)Resources.Load("Prefab/BackPrefab");
		AttackDemoPrefab = (GameObject)Resources.Load("Prefab/AttackDemoPrefab");
		SkillDemoPrefab = (GameObject)Resources.Load("Prefab/SkillDemoPrefab");
		InvaderSetControllerPrefab = (GameObject)Resources.Load("Prefab/InvaderSetControllerPrefab");
		BlockMapControllerPrefab = (GameObject)Resources.Load("Prefab/BlockMapControllerPrefab");
		PaddleSetPrefab = (GameObject)Resources.Load("Prefab/PaddleSetPrefab");
		BallPrefab = (GameObject)Resources.Load("Prefab/BallPrefab");
		SlowBonusPrefab = (GameObject)Resources.Load("Prefab/SlowBonusPrefab");
		UfoSoundPrefab = (GameObject)Resources.Load("Prefab/UfoSoundPrefab");
		MeterShieldPrefab = (GameObject)Resources.Load("Prefab/MeterShieldPrefab");
		MeterChargePrefab = (GameObject)Resources.Load("Prefab/MeterChargePrefab");
		ZoneBarrierPrefab = (GameObject)Resources.Load("Prefab/ZoneBarrierPrefab");
		TutorialPrefab = (GameObject)Resources.Load("Prefab/TutorialPrefab");
		RedAlertPrefab = (GameObject)Resources.Load("Prefab/RedAlertPrefab");
		ResultPrefab = (GameObject)Resources.Load("Prefab/ResultPrefab");
		ContinuePrefab = (GameObject)Resources.Load("Prefab/ContinuePrefab");
		DemoPlatePrefab = (GameObject)Resources.Load("Prefab/DemoPlatePrefab");
		PrintPrefab = (GameObject)Resources.Load("Prefab/PrintPrefab");
		BowPrefab = (GameObject)Resources.Load("Prefab/BowPrefab");
		ScoreBonusPrefab = (GameObject)Resources.Load("Prefab/ScoreBonusPrefab");
		SlowScreenPrefab = (GameObject)Resources.Load("Prefab/SlowScreenPrefab");
		StarPrefab = (GameObject)Resources.Load("Prefab/StarPrefab");
		SkillStockPrefab = (GameObject)Resources.Load("Prefab/SkillStockPrefab");
		SkillStockShadowPrefab = (GameObject)Resources.Load("Prefab/SkillStockShadowPrefab");
		
		// プレイ中の初期設定
		GamePause = false;
		DemoPlaying = false;
		TouchRepeat = 0;
		TouchedId = -1;
		ShieldDecreaseStop = false;
		RoundGameMode = RoundGameModeInvader;
		// ラウンド終了状態
		RoundEndMode = RoundEndModeOld = RoundEndModeIdle;
		RoundEndModeTimer = 0;
		// パドル
		{
			// Paddle type and level come from the saved player data and select the skills read in
			// CalcurateRoundSkillParameter.
			RoundPaddleType = Preferences.InfoPlayer.Get_PaddleEquipped();
			RoundPaddleLevel = Preferences.InfoPlayer.Get_PaddleLevel(RoundPaddleType);
		
			// アップグレードレベル反映
			CommonController.GetUpgradeLevel(1);
		}
		// 無敵モードと自動操作の有無：
		RoundInfiniteLife = Preferences.InfiniteLife;
		RoundAutoPlay = Preferences.AutoPlay;
		RoundTutorialPlay = Preferences.TutorialPlay;
		
		// マネージャの初期化
		Block.ReleaseAll();
		BallIllusion.ReleaseAll();
		Instantiate(InvaderSetControllerPrefab);
		Instantiate(BlockMapControllerPrefab);
		// コンティニュー回数
		CommonController.ContinueLeft = CommonController.ContinueLimitRanking;
		// エンドレスラウンドを設定された場合にも、ラウンドを引き繰り返すよう対応
		if(CommonController.IsRankingRound || Preferences.InfoPlayer.Get_Round() == CommonController.RankingRound)
		{	
			// The ranking round is always played as endless, whether reached through
			// IsRankingRound or because the saved round equals RankingRound.
			RoundSet = CommonController.RankingRound;
			RoundEndless = true;
		}
		else
		{
			RoundSet = Preferences.InfoPlayer.Get_Round();
			RoundEndless = false;
		}
		// RoundSet indexes RoundDefine directly, so it must be a valid index into that table.
		ConfigRound definedRound = CommonController.RoundDefine[RoundSet];
		
		// 参照するエリアのターゲットスコア
		CommonController.ReadConfigArea(definedRound.Area);
		// エリア設定
		BlockMapController.ReadDefine(definedRound.Map[0], 0, 0);
		for(int i = 0; i < 3; i++)
		{ RoundScoreTarget[i] = definedRound.Star[i]; }
		RoundGetMedal = definedRound.Medal;
		RoundGetPlayerExp = definedRound.PlayerExp;
		RoundGetPaddleExp = definedRound.PaddleExp;
		// 参照するラウンドのマップと勝利条件
		RoundCount = definedRound.MapCount;
		// マップブロック情報の読み込み
		BlockMapController.BlockGroupBlockList = new ArrayList();
		int count = 0;
		int roundCount = RoundCount;
		// Endless rounds load only map 0 here, which also turns off the start scroll below; later
		// maps are read through InitializeRound.
		if(RoundEndless) roundCount = 1;
		for(int i = roundCount - 1; i >= 0; i--)
		{
			int index = definedRound.Map[i];
			BlockMapController.ReadDefine(index, i, count);
			BlockMapController.ReadBlockMap(index, i, i, count);
			count = BlockMapController.BlockGroupCount;
		}
		// MoveAllBlockGroups runs once here even though the flag blocks further movement until
		// Update finds a live invader.
		RoundBlockGroupStop = true;
		BlockMapController.MoveAllBlockGroups();

		// Order matters: the skill pass must precede RoundComboRatio below, and the boost pass
		// must precede the experience scaling and the shield meter's starting value, which read
		// RoundSkillScoreMultiplyCombo and RoundBoostLifeMultiply.
		CalcurateRoundConfigAndPlayerParameter();
		CalcurateRoundSkillParameter();
		CalcurateRoundBoostParameter();
		
		// Rewards are scaled by the boost multiplier and truncated; e.g. 150 × 1.1 gives 165,
		// while 95 × 1.1 = 104.5 becomes 104.
		RoundGetPlayerExp = (int)(RoundGetPlayerExp * RoundBoostExpMultiply);
		RoundGetPaddleExp = (int)(RoundGetPaddleExp * RoundBoostExpMultiply);
		
		// エンドレスラウンドのスクロール対応：
		RoundScrollStartDemo = roundCount > 1;
		// マップ位置と開始デモ用移動設定
		RoundSequence = 0;
		RoundPositionSequence = 0;
		// The scroll starts BlockMapSizeY × (maps − 1) away from the target 0 and covers that
		// distance in 180 updates; e.g. size 10 with 3 maps starts at 20 and moves about 0.111 per
		// update.
		RoundScrollPosition = BlockMapController.BlockMapSizeY * (roundCount - 1);
		RoundScrollTarget = 0f;
		RoundScrollSpeed = (RoundScrollPosition - RoundScrollTarget) / 180f;
		RoundScrollSequenceAdvance = false;
		
		// 一度も移動せずスクロールがない場合にはローカル変数の初期化処理走らないので、ここで実行する
		if(RoundScrollPosition == 0f)
		{
			// RoundScrollStartDemo is false for a single map, and only its true branch in
			// ProcessScroll calls InitializeRound when the scroll ends.
			InitializeRound();
		}
		
		// カウントの初期化
		GlobalTimer = 0;
		Timer = 0;
		TimerWithoutDemo = 0;
		RoundScore = 0;
		RoundScoreStar = 0;
		RoundBallHitCount = 0;
		RoundCombo = 0;
		RoundComboTimer = 0;
		RoundComboTrigger = false;
		RoundComboRatio = RoundComboRatioDefine * (1 + RoundSkillScoreMultiplyCombo);
		RoundDamaged = false;
		RoundNoDamageTimer = 0;
		// Fresh lists each round; AddBulletList and AddInvaderFallList throw if called before they
		// exist.
		RoundBulletList = new ArrayList();
		RoundInvaderFallList = new ArrayList();
		RoundInvaderFallTimer = 0;
		for(int i = 0; i < 20; i++)
		{ RoundBlockVanishCount[i] = 0; }
		for(int i = 0; i < 6; i++)
		{ RoundBlockVanishCountFiltered[i] = 0; }
		for(int i = 0; i < 168; i++)
		{ RoundInvaderVanishCount[i] = 0; }
		for(int i = 0; i < 1; i++)
		{ RoundInvaderVanishCountFiltered[i] = 0; }
		RoundCoreVanishCount = 0;
		
		// チュートリアル用のフラグを初期化
		Tuto04Timer = 0;
		Tuto06Object = null;
		
		// インターフェースの起動
		Instantiate(GameInterfaceControllerPrefab);
		
		// 各パーツのインスタンス：
		GameObject part = null;
		part = (GameObject)Instantiate(BackPrefab);
		RoundBack = part.GetComponent<Back>();
		// 共通
		part = (GameObject)Instantiate(AttackDemoPrefab);
		RoundAttackDemo = part.GetComponent<AttackDemo>();
		RoundAttackDemo.Initialize();
		part = (GameObject)Instantiate(SkillDemoPrefab);
		RoundSkillDemo = part.GetComponent<SkillDemo>();
		RoundSkillDemo.Initialize();
		Instantiate(PaddleSetPrefab);
		Instantiate(UfoSoundPrefab);
		part = (GameObject)Instantiate(BowPrefab);
		RoundBow = part.GetComponent<Bow>();
		ConfigRound cr = CommonController.RoundDefine[RoundSet];
		part = (GameObject)Instantiate(MeterShieldPrefab);
		RoundMeterShield = part.GetComponent<MeterShield>();
		// The shield meter starts at the round's Shield value times the life boost, e.g. 60 × 1.2
		// = 72.
		RoundMeterShield.Initialize(cr.Shield * RoundBoostLifeMultiply);
		part = (GameObject)Instantiate(MeterChargePrefab);
		RoundMeterCharge = part.GetComponent<MeterCharge>();
		RoundMeterCharge.Initialize(0f, 1f);
		part = (GameObject)Instantiate(ZoneBarrierPrefab);
		RoundZoneBarrier = part.GetComponent<ZoneBarrier>();
		RoundZoneBarrier.Initialize(new Vector2(0f,-5.04f));
		part = (GameObject)Instantiate(DemoPlatePrefab);
		RoundDemoPlate = part.GetComponent<DemoPlate>();
		RoundDemoPlate.Initialize(new Vector2(0f, 0f), 150, true, "ctin_start", true);
		Instantiate(RedAlertPrefab);
		
		// スキルストック
		SkillStockInitialize();

		// Two slow-screen overlays are stacked, the second 10.24 units below the first.
		Vector2 slowPosition = new Vector2(0f, 0f);
		for(int i = 0; i < 2; i++)
		{
			part = (GameObject)Instantiate(SlowScreenPrefab);
			SlowScreen slowScreen = part.GetComponent<SlowScreen>();
			slowScreen.Initialize(slowPosition);
			slowPosition.y -= 5.12f*2;
		}
		
		// 弓外し
		RoundBow.SetDisable();
		// パドルオブジェクトの初期化：
		PaddleSet.Pds.Reset();
		// パドル登場
		if(!RoundScrollStartDemo)
			PaddleSet.Pds.Appear();
		
		// BGMはリストで管理
		string[] invaderBgm = new string[]{"bgm005", "bgm012", "bgm013"};
		// Ranking rounds use a fixed track; otherwise Random.Range with integer bounds excludes
		// the upper bound and picks index 0, 1 or 2. The boss list below is picked the same way.
		if(CommonController.IsRankingRound)
			bgmInvader = Bgm.Generate("bgm009");
		else
			bgmInvader = Bgm.Generate(invaderBgm[UnityEngine.Random.Range(0, invaderBgm.Length)]);
		soundArkanoid = Bgm.Generate("se035");
		string[] bossBgm = new string[]{"bgm003", "bgm014", "bgm004"};
		bgmBoss = Bgm.Generate(bossBgm[UnityEngine.Random.Range(0, bossBgm.Length)]);

		// Pause stays off during setup; Update re-enables it each frame once no demo plays and
		// RoundClearTimer is 0.
		GameInterfaceController.RoundGameUI.EnablePause(false);
	}
	
	// 開始ジングル再生
	void Start()
	{
		// Runs after Awake; any sound already playing is stopped before the start jingle.
		SoundController.Snc.StopAll();
		SoundController.Snc.PlayOneShot("StartJingle");
	}
	
	// パドルの出現とオブジェクトの更新
	void Update()
	{
		// Steps up to the pause check run even while paused; everything after it runs only when
		// neither system pause nor game pause is set.
		CommonController.LogPools();

		// ポーズ可/不可:
		GameInterfaceController.RoundGameUI.EnablePause((!DemoPlaying) && (RoundClearTimer == 0));
		
		// 始まる前に良く出るセリフ
		if(GlobalTimer == 200)
		{
			// On update 200 by GlobalTimer the round's music starts, and some round numbers
			// request a one-time scenario.
			BgmStart();		// bgm再生
			if(RoundSet == 2)
			{
				UserInterfaceController.RequestScenarioOnce("tutorial05");
			}
			if(RoundSet == 4)
			{
				UserInterfaceController.RequestScenarioOnce("tutorial16");
			}
			if(RoundSet == 10)
			{
				UserInterfaceController.RequestScenarioOnce("tutorial09");
			}
			if(RoundSet == 16)
			{
				UserInterfaceController.RequestScenarioOnce("tutorial10");
			}
			if(RoundSet == 46)
			{
				UserInterfaceController.RequestScenarioOnce("tutorial12");
			}
			if(RoundSet == 61)
			{
				UserInterfaceController.RequestScenarioOnce("tutorial13");
			}
			if(RoundSet == 76)
			{
				UserInterfaceController.RequestScenarioOnce("tutorial14");
			}
		}
		
		// システムポーズ時のタップ反応チェック：
		if(CommonController.SystemPauseTemp)
		{
			// A pending one-shot unpause is turned back into a pause here, so each debug tap below
			// lets exactly one update run: the rest of the frame it was tapped in.
			CommonController.SystemPause = true;
			CommonController.SystemPauseTemp = false;
		}
		
		// マウスリピートクリック/タップ判定：
		if(Input.GetMouseButton(0))
		{
			TouchRepeat++;
		}
		else
		{
			TouchRepeat = 0;
		}
		
		// デバッグ用ボタン入力チェック：
		Vector2 position = (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition);
		// Debug input only: a tap in the top-left corner (y > 4, x < −2.8) toggles system pause,
		// and a tap elsewhere while paused runs one update.
		if(CommonController.DebugDevelopment)
		{
			// 左上システムポーズボタン：
			// 画面クリックでポーズ解除
			if(Input.GetMouseButtonDown(0))
			{
				// 左上
				if(position.y > 4f)
				{
					if(position.x < -2.8f)
					{
						CommonController.SystemPause = !CommonController.SystemPause;
					}
				}
				// ほか
				else
				{
					if(CommonController.SystemPause)
					{
						CommonController.SystemPause = false;
						CommonController.SystemPauseTemp = true;
					}
				}
			}
			// 押し続けている間は6フレームに1度ポーズ解除
			if(Input.GetMouseButton(0))
			{
				// (TouchRepeat − 1) % 6 == 0 holds when TouchRepeat is 1, 7, 13 and so on, so a
				// held press below the top strip steps once every 6 frames.
				if((TouchRepeat - 1) % 6 == 0 && position.y <= 4f)
				{
					if(CommonController.SystemPause)
					{
						CommonController.SystemPause = false;
						CommonController.SystemPauseTemp = true;
					}
				}
			}
		}
		
		// ボム爆発時発生する音の再生有無
		BombExplosion.SoundPlayed = false;
		
		// グローバルタイマームーブ
		GlobalTimer += 1;
		
		// ポーズ中
		GamePause = UserInterfaceController.LayerList.Count > 1 || CommonController.DevicePause || CommonController.DeviceResumed;
		// GamePause is true while more than one interface layer is open or either device pause
		// flag is set; returning here freezes gameplay and both Timer counters, though GlobalTimer
		// has already advanced.
		if(CommonController.SystemPause || GamePause)
		{
			return;
		}
		
		// デバッグ用ボタン入力チェック２：
		if(CommonController.DebugDevelopment)
		{
			// Debug strip along the top edge (y > 4.6): the left button adds a full charge on
			// every held frame, and the right one drains it, drops the bow and brings the paddle
			// back when no player ball is left.
			if(Input.GetMouseButton(0) && position.y > 4.6f)
			{
				if(position.x > -2f && position.x < -1.2f)
				{
					AddChargeDirect(1f);
				}
				if(position.x > 1.2f && position.x < 2f)
				{
					// ゼロ露出防止
					if(CountMyBall() == 0)
					{
						PaddleSet.Pds.Appear();
					}
					AddChargeDirect(-1f);
					RoundBow.SetDisable();
				}
			}
			// ブロック・敵の一括破壊
			if(Input.GetMouseButtonDown(0))
			{
				// A tap in the middle band runs TestVanishAllBlocks on the left side or
				// VanishAllEnemies on the right side.
				if(position.y > -0.4f && position.y < 0.4f)
				{
					if(position.x < -2.8f)
					{
						TestVanishAllBlocks();
					}
					if(position.x > 2.8f)
					{
						VanishAllEnemies();
					}
				}
			}
		}
		
		// Invader mode turns into Arkanoid mode when the charge meter is full and the shield is
		// not at zero. In Arkanoid mode the bow launches a ball, charge drains only while a player
		// ball exists, and an empty meter switches back.
		switch(RoundGameMode)
		{
			case 0:
			{
				if(RoundMeterCharge.CheckFull() && (! CheckShieldZero()))
				{
					ChangeGameModeArkanoid();
				}
			}
			break;
			case 1:
			{
				// 弓で射出判定
				if(RoundBow.CheckDetected())
				{
					// 発射前にパドルを復帰させる
					PaddleSet.Pds.Restore();

					Ball ball = Ball.Request();
					ball.Initialize(0, 10f, RoundBow.GetBallPosition(), 1f, RoundBallSpeed, RoundBallSpeed, RoundBallSpeed, 0f, RoundBow.GetBallDirection(), ConfigBullet.AngleTypeNormal, false, new Vector2(0f, 0f), 0f, ConfigBullet.ReflectTypeNormal, 0f, false, 0f, 0, 0f, new Color(0.5f, 0.5f, 0.5f, 1f), null);

					// チュートリアル用のフラグを立てる
					Tutorial.SetPlayed("tuto04");
					// Resetting Tuto04Timer restarts the 200-update wait that ProcessTutorial uses
					// for the launch hint.
					Tuto04Timer = 0;
				}
				
				// 残ゲージに基づく増減判定：
				if(CountMyBall() >= 1)
				{
					// RoundChargeByFrame is negative, so this drains the meter; with no player
					// ball in play the meter holds its value.
					AddCharge(RoundChargeByFrame);
				}
				
				if(RoundMeterCharge.CheckZero())
				{
					ChangeGameModeInvader();
				}
				
				// 星の生成数を抑えるため、10フレームに1度生成
				if((Timer % 10) == 0)
				{
					// Stars are generated at most once per 10 updates of Timer.
					GenerateStar();
				}
			}
			break;
			default:
			break;
		}
		
		// 敵動く判定
		if(RoundBlockGroupStop && CountAliveInvaders() > 0)
		{
			// The first live invader releases the freeze set by Awake or InitializeRound.
			RoundBlockGroupStop = false;
		}
		// マップのブロック動かす判定
		if(!RoundBlockGroupStop)
		{
			BlockMapController.MoveAllBlocks();
			BlockMapController.MoveAllBlockGroups();
		}

		// スクロール処理：
		ProcessScroll();
		
		// コンボ処理：
		ProcessCombo();
		
		// チュートリアル表示：
		ProcessTutorial();
		
		// インベーダー動作カウント
		ProcessInvaderSynchronize();
		
		// スキルストック処理
		ProcessSkillStock();
		
		// アイテムスキル処理
		ProcessItemSkill();
		
		// ゴールドスイッチ処理
		ProcessGoldSwitch();
		
		// ラウンド末期終了処理：
		// ゲームオーバー
		// クリア
		if(CheckRoundEnd())
		{
			// Runs only while CheckRoundEnd holds. Idle waits RoundNoDamageTimerDefine updates and
			// then chooses continue or clear; continue waits for the interface's answer; both demo
			// states play a jingle and a plate and then ask the interface for the result screen.
			RoundEndModeOld = RoundEndMode;
			switch(RoundEndMode)
			{
				case 0:
				{
					// ボールをすべて消去
					if(RoundEndModeTimer == 0)
					{
						// On the first end update every ball is removed and Arkanoid mode, if
						// active, is ended.
						VanishAllBalls();
						// エンド時アルカノイドモードの場合にはインベーダーモードに戻す
						if(CheckGameModeArkanoid())
						{
							ChangeGameModeInvader();
						}
					}
					// パドル無敵時間後にコンティニューチェック
					if(RoundEndModeTimer == RoundNoDamageTimerDefine)
					{
						// エンドレスモードでコンティニュー残数がない場合には
						// スコアを記録して終了する
						if(RoundEndless)
						{
							// In endless play a game over never reaches the over demo: with no
							// continues left it finishes through the clear demo, which shows the
							// finish plate; otherwise one continue is spent. With ContinueLeft 1,
							// one continue is granted and the next game over finishes.
							if(CommonController.ContinueLeft == 0)
							{
								RoundEndMode = RoundEndModeClearDemo;
							}
							else
							{
								CommonController.ContinueLeft--;
								RoundEndMode = RoundEndModeContinue;
							}
						}
						else if(CheckRoundClear())
						{
							// Outside endless play, a cleared last map leads to the clear demo;
							// the only other way CheckRoundEnd holds is a zero shield, which leads
							// to continue.
							RoundEndMode = RoundEndModeClearDemo;
						}
						else
						{
							RoundEndMode = RoundEndModeContinue;
						}
					}
				}
				break;
				case 1:
				{
					if(RoundEndModeTimer == 0)
					{
						// The request is raised once, on the first update of this state; the
						// interface answers through CompleteContinue or AbortContinue, each
						// cleared here as soon as it is read.
						GameInterfaceController.RequestContinue = true;
					}
					if(GameInterfaceController.CompleteContinue)
					{
						GameInterfaceController.CompleteContinue = false;
						// Continuing refills the shield by ContinueShieldRecover so CheckGameOver
						// can stop reporting zero, and the paddle returns in invader mode or when
						// a player ball remains.
						RoundMeterShield.Add(CommonController.ContinueShieldRecover);
						if(CheckGameModeInvader() || CountMyBall() > 0)
						{
							PaddleSet.Pds.Appear();
						}
						BgmStart();						// bgm再生
						RoundEndMode = RoundEndModeIdle;
					}
					if(GameInterfaceController.AbortContinue)
					{
						GameInterfaceController.AbortContinue = false;
						if(RoundEndless)
						{
							RoundEndMode = RoundEndModeClearDemo;
						}
						else
						{
							RoundEndMode = RoundEndModeOverDemo;
						}
					}
				}
				break;
				case 2:
				{
					// The demo starts after the same 30-update delay as the idle decision;
					// RoundDemoPlate is replaced by a new plate whose text differs for endless
					// play.
					if(RoundEndModeTimer == RoundNoDamageTimerDefine)
					{
						BgmStop();
						SoundController.Snc.PlayOneShot("ClearJingle");
						
						GameObject demoPrefab = (GameObject)Instantiate(DemoPlatePrefab);
						RoundDemoPlate = demoPrefab.GetComponent<DemoPlate>();
						if(RoundEndless)
						{
							RoundDemoPlate.Initialize(new Vector2(0f, 0f), 150, false, "ctin_finish", false);
						}
						else
						{
							RoundDemoPlate.Initialize(new Vector2(0f, 0f), 150, false, "ctin_stageclear", false);
						}
					}
					if(RoundEndModeTimer == 100)
					{
						SoundController.Snc.PlayVoice(4);
					}
					// Unity's overloaded equality makes a destroyed plate compare equal to null,
					// so once the plate has finished and gone the request is raised on every
					// update.
					if(RoundEndModeTimer > RoundNoDamageTimerDefine && RoundDemoPlate == null)
					{
						GameInterfaceController.RequestLevelUpAndClear = true;
					}
				}
				break;
				case 3:
				{
					if(RoundEndModeTimer == RoundNoDamageTimerDefine)
					{
						BgmStop();
						SoundController.Snc.PlayOneShot("OverJingle");
						
						GameObject demoPrefab = (GameObject)Instantiate(DemoPlatePrefab);
						RoundDemoPlate = demoPrefab.GetComponent<DemoPlate>();
						RoundDemoPlate.Initialize(new Vector2(0f, 0f), 150, false, "ctin_timeover", false);
					}
					if(RoundEndModeTimer == 100)
					{
						SoundController.Snc.PlayVoice(5);
					}
					if(RoundEndModeTimer > RoundNoDamageTimerDefine && RoundDemoPlate == null)
					{
						GameInterfaceController.RequestLevelUpAndOver = true;
					}
				}
				break;
			}
			// The timer increments first and is then reset to 0 if the mode changed, so a new
			// state always sees 0 on its first update.
			RoundEndModeTimer++;
			if(RoundEndMode != RoundEndModeOld)
			{
				RoundEndModeTimer = 0;
			}
		}
		// ラウンド末期でなく、デモ中でなく、スクロール中でない場合の更新：
		else if(!DemoPlaying && RoundScrollPosition == RoundScrollTarget)
		{
			// シールド減少はインベーダーモードのみ
			if(CheckGameModeInvader() && !RoundMeterShield.CheckIncreasing() && !ShieldDecreaseStop)
			{
				// Normal play runs only when no demo plays and the scroll has reached its target.
				// In invader mode the shield drains ShieldDecrease / 60 per update, i.e.
				// ShieldDecrease per 60 updates, unless the meter is rising or ShieldDecreaseStop
				// is set.
				AddShieldAbsolutely(-CommonController.ShieldDecrease / 60f);
			}
			
			// バトルスピード調整
			ProcessBallSpeed();
			
			// ウェーブ始まる前フラグ
			if(!RoundInvaderAppeared)
			{
				// Each map's wave is read once: InitializeRound clears RoundInvaderAppeared and
				// this sets it after the read, which also lets the wave clear type count an empty
				// field as cleared.
				BlockMapController.ReadWaveMap(Round, RoundSequence, RoundPositionSequence, RoundInvaderWave);
				RoundInvaderAppeared = true;
			}
			
			// 射撃処理
			InvaderSetController.CheckShoot();
		}
		
		// 残り時間10秒以下で常時アラート音：
		if(RoundMeterShield.CheckValueDispLess(10f))
		{
			// The alert is requested on every update that the check holds.
			SoundController.Snc.PlayOneShot("LifeLess");
		}
		
		// no damageタイマー
		if(RoundNoDamageTimer > 0)
		{
			RoundNoDamageTimer--;
		}
		
		// プレイ中タイマー処理
		Timer++;
		if(!DemoPlaying)
		{
			TimerWithoutDemo++;
		}
	}

	
	// 再生停止とBGMの開放
	public static void Finish()
	{
		// プールの解放：
		CommonController.ResetPools();
		// シーン終了時の処理
		PaddleSet.Pds.Finish();
		
		// リソースの開放
		Destroy(RoundBack.gameObject);
		// Parts made in Awake are destroyed, then objects found by name, then the plate if one
		// exists, and last this controller's own GameObject and script.
		Destroy(RoundBack);
		Destroy(RoundBow.gameObject);
		Destroy(RoundBow);
		Destroy(RoundMeterShield.gameObject);
		Destroy(RoundMeterShield);
		Destroy(RoundMeterCharge.gameObject);
		Destroy(RoundMeterCharge);
		Destroy(RoundZoneBarrier.gameObject);
		Destroy(RoundZoneBarrier);
		Destroy(GameObject.Find("ZonePrefab"));
		Destroy(GameObject.Find("BossCameraPrefab"));

		// ラウンド終了表示オブジェクト消去
		if(RoundDemoPlate != null)
		{
			RoundDemoPlate.Finish();
		}

		Destroy(InstanceObject);
		Destroy(InstanceScript);
	}
	
	// コンフィグとプレイヤー能力
	public static void CalcurateRoundConfigAndPlayerParameter()
	{
		// 減衰速度：
		RoundChargeByFrame = -1f / ((CommonController.ChargeDecreaseTime + CommonController.GetUpgradeParameterA(1)) * 60f);
		RoundItemShieldMultiply = 1f + CommonController.GetUpgradeParameterA(2);
		// The player's level adds a percent to score: a table value of 15 gives 1.15.
		RoundPlayerScoreMultiply = 1f + ConfigPlayer.Score[Preferences.InfoPlayer.Get_Level()] / 100f;
		// スピード変更
		RoundBallSpeed = CommonController.BallSpeed;
		RoundBallSpeedMultiply = 1f;
		RoundBallSpeedMultiplyMax = CommonController.BallAccelerateMax;
		// Both multipliers start at 1 and ramp linearly to their max over the configured time × 60
		// updates; max 2 over 10 gives (2 − 1) / 600 per update, reaching 2 after 600 updates of
		// ProcessBallSpeed.
		RoundBallSpeedMultiplyAdd = (RoundBallSpeedMultiplyMax - RoundBallSpeedMultiply) / (CommonController.BallAccelerateTime * 60f);
		RoundBulletSpeedMultiply = 1f;
		RoundBulletSpeedMultiplyMax = CommonController.BulletAccelerateMax;
		RoundBulletSpeedMultiplyAdd = (RoundBulletSpeedMultiplyMax - RoundBulletSpeedMultiply) / (CommonController.BulletAccelerateTime * 60f);
	}
	
	// スキル関連
	public static void CalcurateRoundSkillParameter()
	{
		// Every skill value is zeroed before summing, so another call recomputes from scratch;
		// StopItemSkill also clears any running timers.
		RoundSkillScoreMultiplyTako = 0f;
		RoundSkillScoreMultiplyKani = 0f;
		RoundSkillScoreMultiplyIka = 0f;
		RoundSkillScoreMultiplyInvader = 0f;
		RoundSkillScoreMultiplyUfo = 0f;
		RoundSkillScoreMultiplyObject = 0f;
		RoundSkillScoreMultiplyNormalBlock = 0f;
		RoundSkillScoreMultiplySpecialBlock = 0f;
		RoundSkillScoreMultiplyCombo = 0f;
		RoundSkillExpandA = 0f;
		RoundSkillExpandB = 0f;
		RoundSkillDamageDown = 0f;
		RoundSkillBarrier = 0f;
		RoundSkillRecover = 0f;
		RoundSkillBulletPowerUpA = 0f;
		RoundSkillBulletPowerUpB = 0f;
		RoundSkillBallPowerUpA = 0f;
		RoundSkillBallPowerUpB = 0f;
		RoundSkillMagnet = 0f;
		RoundSkillBreakThrough = 0f;
		RoundSkillVulcanA = 0f;
		RoundSkillVulcanB = 0f;
		RoundSkillCatchA = 0f;
		RoundSkillCatchB = 0f;
		RoundSkillSlowA = 0f;
		RoundSkillSlowB = 0f;
		RoundSkillScoreMultiplyTimeA = 0f;
		RoundSkillScoreMultiplyTimeB = 0f;
		RoundSkillMedalMultiplyTimeA = 0f;
		RoundSkillMedalMultiplyTimeB = 0f;
		RoundSkillDisruptionA = 0f;
		RoundSkillDisruptionB = 0f;
		RoundSkillItemEnable = false;
		StopItemSkill();
		
		InfoUser[] infoArray = new InfoUser[]{
			Preferences.InfoPlayer, CommonController.HelpUser
		};
		// The loop bound visits only index 0 of infoArray, Preferences.InfoPlayer; a null entry is
		// skipped.
		for(int id = 0; id < 1; id++)
		{
			if(infoArray[id] == null)
			{
				continue;
			}
			int paddleType = infoArray[id].Get_PaddleEquipped();
			int paddleLevel = infoArray[id].Get_PaddleLevel(paddleType);
			ConfigPaddle paddle = CommonController.PaddleDefine[paddleType];
			
			// Each paddle has two skill slots, where 0 means empty; values are read at the
			// paddle's level, so ParameterA and ParameterB need an entry at that index.
			for(int i = 0; i < 2; i++)
			{
				int index = paddle.Skill[i];
				if(index != 0)
				{
					ConfigSkill skill = CommonController.SkillDefine[index];
				
					// 全てのスキルがアイテム持ちか、ストックを持つスキルかを判別
					RoundSkillItemEnable |= skill.Item;
					// RoundSkillItemEnable becomes true if any equipped skill has Item set.
					// Function picks which round value a skill feeds, and contributions from
					// several skills add up, except for VulcanB and DisruptionB.
					switch(skill.Function)
					{
						case 1:
							RoundSkillScoreMultiplyTako += (float)skill.ParameterA[paddleLevel] / 100f;
							break;
						case 2:
							RoundSkillScoreMultiplyKani += (float)skill.ParameterA[paddleLevel] / 100f;
							break;
						case 3:
							RoundSkillScoreMultiplyIka += (float)skill.ParameterA[paddleLevel] / 100f;
							break;
						case 4:
							RoundSkillScoreMultiplyInvader += (float)skill.ParameterA[paddleLevel] / 100f;
							break;
						case 5:
							RoundSkillScoreMultiplyUfo += (float)skill.ParameterA[paddleLevel] / 100f;
							break;
						case 6:
							RoundSkillScoreMultiplyObject += (float)skill.ParameterA[paddleLevel] / 100f;
							break;
						case 7:
							RoundSkillScoreMultiplyNormalBlock += (float)skill.ParameterA[paddleLevel] / 100f;
							break;
						case 8:
							RoundSkillScoreMultiplySpecialBlock += (float)skill.ParameterA[paddleLevel] / 100f;
							break;
						case 9:
							RoundSkillScoreMultiplyCombo += (float)skill.ParameterA[paddleLevel] / 100f;
							break;
						case 10:
							// パドルの横長化
							RoundSkillExpandA += (float)skill.ParameterA[paddleLevel] * 60f;
							RoundSkillExpandB += (float)skill.ParameterB[paddleLevel] / 100f;
							break;
						case 11:
							RoundSkillDamageDown += (float)skill.ParameterA[paddleLevel] / 100f;
							break;
						case 12:
							// 下部にバリアを張る
							RoundSkillBarrier += (float)skill.ParameterA[paddleLevel] * 60f;
							break;
						case 13:
							// シールドを回復し、敗北までの猶予時間を増やす
							RoundSkillRecover += (float)skill.ParameterA[paddleLevel] / 100f;
							break;
						case 14:
							RoundSkillBulletPowerUpA += (float)skill.ParameterA[paddleLevel] * 60f;
							RoundSkillBulletPowerUpB += (float)skill.ParameterB[paddleLevel] / 100f;
							break;
						case 15:
							RoundSkillBallPowerUpA += (float)skill.ParameterA[paddleLevel] * 60f;
							RoundSkillBallPowerUpB += (float)skill.ParameterB[paddleLevel] / 100f;
							break;
						case 16:
							RoundSkillMagnet += (float)skill.ParameterA[paddleLevel] / 100f;
							break;
						case 17:
							RoundSkillBreakThrough += (float)skill.ParameterA[paddleLevel] * 60f;
							break;
						case 18:
							RoundSkillVulcanA += (float)skill.ParameterA[paddleLevel] * 60f;
							// VulcanB keeps the smallest value seen, with 0 meaning unset: the
							// first skill's value is taken and a later smaller one replaces it,
							// e.g. 12 then 8 gives 8.
							if(RoundSkillVulcanB == 0f)
							{
								RoundSkillVulcanB = skill.ParameterB[paddleLevel];
							}
							else if(skill.ParameterB[paddleLevel] < RoundSkillVulcanB)
							{
								RoundSkillVulcanB = skill.ParameterB[paddleLevel];
							}
							break;
						case 19:
							RoundSkillCatchA += (float)skill.ParameterA[paddleLevel] * 60f;
							RoundSkillCatchB += (float)skill.ParameterB[paddleLevel];
							break;
						case 20:
							RoundSkillSlowA += (float)skill.ParameterA[paddleLevel] * 60f;
							RoundSkillSlowB += (float)skill.ParameterB[paddleLevel] / 100f;
							break;
						case 21:
							RoundSkillScoreMultiplyTimeA += (float)skill.ParameterA[paddleLevel] * 60f;
							RoundSkillScoreMultiplyTimeB += (float)skill.ParameterB[paddleLevel] / 100f;
							break;
						case 22:
							RoundSkillMedalMultiplyTimeA += (float)skill.ParameterA[paddleLevel] * 60f;
							RoundSkillMedalMultiplyTimeB += (float)skill.ParameterB[paddleLevel] / 100f;
							break;
						case 23:
							RoundSkillDisruptionA += (float)skill.ParameterA[paddleLevel] * 60f;
							// DisruptionB keeps the largest value seen, e.g. 2 then 3 gives 3;
							// ProcessItemSkill treats it as the player ball count to split up to.
							if(RoundSkillDisruptionB < skill.ParameterB[paddleLevel])
							{
								RoundSkillDisruptionB = skill.ParameterB[paddleLevel];
							}
							break;
					}
				}
			}
		}
	}
	
	// ブースト関連
	public static void CalcurateRoundBoostParameter()
	{
		// Multipliers start at 1 and additive values at 0; each equipped slot adds its first
		// parameter as a percent, e.g. a life boost of 20 makes RoundBoostLifeMultiply 1.2.
		RoundBoostLifeMultiply = 1f;
		RoundBoostRecover = 0f;
		RoundBoostBallPowerUp = 1f;
		RoundBoostExpand = 1f;
		RoundBoostScoreMultiply = 0f;
		RoundBoostExpMultiply = 1f;
		
		for(int i = 0; i < 6; i++)
		{
			if(Preferences.InfoPlayer.Get_BoostItemEquipped(i) != 0)
			{
				// Slot i maps to BoostDefine entry i + 1, so the six slots read entries 1 to 6.
				int id = i + 1;
				ConfigBoost boost = CommonController.BoostDefine[id];
				switch(boost.Function)
				{
					case 1:
						RoundBoostLifeMultiply += (float)boost.Parameter[0] / 100f;
						break;
					case 2:
						RoundBoostRecover += (float)boost.Parameter[0] / 100f;
						break;
					case 3:
						RoundBoostBallPowerUp += (float)boost.Parameter[0] / 100f;
						break;
					case 4:
						RoundBoostExpand += (float)boost.Parameter[0] / 100f;
						break;
					case 5:
						RoundBoostScoreMultiply += (float)boost.Parameter[0] / 100f;
						break;
					case 6:
						RoundBoostExpMultiply += (float)boost.Parameter[0] / 100f;
						break;
				}
			}
		}
	}

	// スキル貯めスキルの状態検査
	public static bool CheckSkillActivated()
	{
		// True while any of the ten item-skill timers runs, including Expand and Barrier, which
		// ProcessSkillStock's checks leave out.
		return RoundSkillExpandTimer > 0 ||
			RoundSkillBarrierTimer > 0 ||
			RoundSkillBallPowerUpTimer > 0 ||
			RoundSkillBreakThroughTimer > 0 ||
			RoundSkillVulcanTimer > 0 ||
			RoundSkillCatchTimer > 0 ||
			RoundSkillSlowTimer > 0 ||
			RoundSkillScoreMultiplyTimeTimer > 0 ||
			RoundSkillMedalMultiplyTimeTimer > 0 ||
			RoundSkillDisruptionTimer > 0;
	}
	
	// アイテムスキルを状態始動
	public static void StartItemSkill()
	{
		// ラウンド末期で始動判定が入った場合にはキャンセル
		if(CheckRoundEnd())
		{
			// No timer starts once the round is ending.
			return;
		}
		
		if(RoundSkillExpandA != 0f)
		{
			// Each start adds the skill's duration to whatever remains, so two starts of a
			// 300-update effect give 600.
			RoundSkillExpandTimer += RoundSkillExpandA;
		}
		if(RoundSkillBarrier != 0f)
		{
			RoundSkillBarrierTimer += RoundSkillBarrier;
		}
		if(RoundSkillBallPowerUpA != 0f)
		{
			RoundSkillBallPowerUpTimer += RoundSkillBallPowerUpA;
		}
		if(RoundSkillBreakThrough != 0f)
		{
			RoundSkillBreakThroughTimer += RoundSkillBreakThrough;
		}
		if(RoundSkillVulcanA != 0f)
		{
			RoundSkillVulcanTimer += RoundSkillVulcanA;
		}
		if(RoundSkillCatchA != 0f)
		{
			RoundSkillCatchTimer += RoundSkillCatchA;
		}
		if(RoundSkillSlowA != 0f)
		{
			RoundSkillSlowTimer += RoundSkillSlowA;
		}
		if(RoundSkillScoreMultiplyTimeA != 0f)
		{
			RoundSkillScoreMultiplyTimeTimer += RoundSkillScoreMultiplyTimeA;
		}
		if(RoundSkillMedalMultiplyTimeA != 0f)
		{
			RoundSkillMedalMultiplyTimeTimer += RoundSkillMedalMultiplyTimeA;
		}
		if(RoundSkillDisruptionA != 0f)
		{
			RoundSkillDisruptionTimer += RoundSkillDisruptionA;
			// Each start grants one split, which ProcessItemSkill spends on the first eligible
			// ball.
			RoundSkillDisruptionCount = 1f;
		}
	}
	// アイテムスキルを状態停止
	public static void StopItemSkill()
	{
		// Only the timers are cleared; the configured skill values stay as they were.
		RoundSkillExpandTimer = 0f;
		RoundSkillBarrierTimer = 0f;
		RoundSkillBallPowerUpTimer = 0f;
		RoundSkillBreakThroughTimer = 0f;
		RoundSkillVulcanTimer = 0f;
		RoundSkillCatchTimer = 0f;
		RoundSkillSlowTimer = 0f;
		RoundSkillScoreMultiplyTimeTimer = 0f;
		RoundSkillMedalMultiplyTimeTimer = 0f;
		RoundSkillDisruptionTimer = 0f;
	}
	// アイテムスキルのタイマー処理
	public static void ProcessItemSkill()
	{
		// No timer advances while the round is ending, and none while RoundBow.CheckEnable() is
		// true.
		if(CheckRoundEnd())
		{
			return;
		}
		
		// 弓準備中ストップ判定
		if(!RoundBow.CheckEnable())
		{
			// 拡張
			if(RoundSkillExpandTimer > 0)
			{
				RoundSkillExpandTimer--;
				// The clamp turns a fractional remainder, such as 0.5 − 1, into 0 instead of
				// leaving it negative.
				if(RoundSkillExpandTimer < 0)
				{
					RoundSkillExpandTimer = 0f;
				}
			}
			// 下部バリア
			if(RoundSkillBarrierTimer > 0)
			{
				RoundSkillBarrierTimer--;
				if(RoundSkillBarrierTimer < 0)
				{
					RoundSkillBarrierTimer = 0f;
				}
			}
			// ボール強化
			if(RoundSkillBallPowerUpTimer > 0)
			{
				RoundSkillBallPowerUpTimer--;
				if(RoundSkillBallPowerUpTimer < 0)
				{
					RoundSkillBallPowerUpTimer = 0f;
				}
			}
			// 貫通
			if(RoundSkillBreakThroughTimer > 0)
			{
				RoundSkillBreakThroughTimer--;
				if(RoundSkillBreakThroughTimer < 0)
				{
					RoundSkillBreakThroughTimer = 0f;
				}
			}
			// バルカン
			if(RoundSkillVulcanTimer > 0)
			{
				RoundSkillVulcanTimer--;
				if(RoundSkillVulcanTimer < 0)
				{
					RoundSkillVulcanTimer = 0f;
				}
			}
			// 捕縛
			if(RoundSkillCatchTimer > 0)
			{
				RoundSkillCatchTimer--;
				if(RoundSkillCatchTimer < 0)
				{
					RoundSkillCatchTimer = 0f;
				}
			}
			// スロー
			if(RoundSkillSlowTimer > 0)
			{
				RoundSkillSlowTimer--;
				if(RoundSkillSlowTimer < 0)
				{
					RoundSkillSlowTimer = 0f;
				}
			}
			// スコア倍
			if(RoundSkillScoreMultiplyTimeTimer > 0)
			{
				RoundSkillScoreMultiplyTimeTimer--;
				if(RoundSkillScoreMultiplyTimeTimer < 0)
				{
					RoundSkillScoreMultiplyTimeTimer = 0f;
				}
			}
			// メダル倍
			if(RoundSkillMedalMultiplyTimeTimer > 0)
			{
				RoundSkillMedalMultiplyTimeTimer--;
				if(RoundSkillMedalMultiplyTimeTimer < 0)
				{
					RoundSkillMedalMultiplyTimeTimer = 0f;
				}
			}
			// 分岐
			if(RoundSkillDisruptionTimer > 0)
			{
				// disruptionNow is how many more player balls are needed to reach DisruptionB;
				// e.g. B 3 with one ball gives 2, and that ball's Disrupt is called with 3.
				int disruptionNow = (int)RoundSkillDisruptionB - CountMyBall();
				
				// 分岐増加モード
				if(CheckGameModeArkanoid() && disruptionNow > 0)
				{
					GameObject[] ballArray = GameObject.FindGameObjectsWithTag("Ball");
					Ball ballScript = null;
					foreach(GameObject ball in ballArray)
					{
						ballScript = ball.GetComponent<Ball>();
						if(ballScript.Type == 0)
						{
							// Only the first Type 0 ball whose DisruptCheck passes is used, and
							// only while a split remains; the break limits this to one split per
							// update.
							if(ballScript.DisruptCheck())
							{
								if(RoundSkillDisruptionCount > 0f)
								{
									ballScript.Disrupt(disruptionNow + 1);
									RoundSkillDisruptionCount -= 1f;
									break;
								}
							}
						}
					}
				}
				
				// 分岐消滅
				RoundSkillDisruptionTimer--;
				// When the effect runs out, extra balls are removed only if no stock is waiting;
				// with a stock waiting they stay in play.
				if(RoundSkillDisruptionTimer <= 0)
				{
					RoundSkillDisruptionTimer = 0f;
					
					// ストックが無い場合に分岐ボールを消滅
					if(RoundSkillStockCount == 0)
					{
						VanishDisruptionBalls();
					}
				}
			}
		}
	}
	
	// ゴールドスイッチ
	public void ProcessGoldSwitch()
	{
		// Blocks and invaders follow the same three phases: idle until the switch total is nonzero
		// and its Left count is zero, then blinking while the remaining count is passed on each
		// update, then one conversion that sets the Change flag. With 40, blinking runs at 39 down
		// to 1 and the conversion happens when it reaches 0.
		if(!RoundGoldSwitchBlockChange)
		{
			if(RoundGoldSwitchBlockBlink == 0)
			{
				if(RoundGoldSwitchBlockCount > 0 && RoundGoldSwitchBlockCountLeft == 0)
				{
					RoundGoldSwitchBlockBlink = RoundGoldSwitchBlinkDefine;
				}
			}
			else
			{
				RoundGoldSwitchBlockBlink--;
				if(RoundGoldSwitchBlockBlink == 0)
				{
					RoundGoldSwitchBlockChange = true;
					BlockMapController.ChangeAllGoldBlocks();
					BlockMapController.ChangeAllGoldBlockGroups();
				}
				else
				{
					BlockMapController.BlinkAllGoldBlocks(RoundGoldSwitchBlockBlink);
					BlockMapController.BlinkAllGoldBlockGroups(RoundGoldSwitchBlockBlink);
				}
			}
		}
		if(!RoundGoldSwitchInvaderChange)
		{
			if(RoundGoldSwitchInvaderBlink == 0)
			{
				if(RoundGoldSwitchInvaderCount > 0 && RoundGoldSwitchInvaderCountLeft == 0)
				{
					RoundGoldSwitchInvaderBlink = RoundGoldSwitchBlinkDefine;
				}
			}
			else
			{
				RoundGoldSwitchInvaderBlink--;
				if(RoundGoldSwitchInvaderBlink == 0)
				{
					RoundGoldSwitchInvaderChange = true;
					InvaderSetController.ChangeAllGoldInvaders();
				}
				else
				{
					InvaderSetController.BlinkAllGoldInvaders(RoundGoldSwitchInvaderBlink);
				}
			}
		}
	}
	
	// 再初期化用
	public void InitializeRound()
	{
		// エリア
		ConfigRound cr = CommonController.RoundDefine[RoundSet];
		// Called from Awake for a single map, when the start scroll ends, and on each map advance;
		// it loads map RoundSequence's definition, reads its block layout only for positions after
		// 0, and resets the wave and freeze state for it.
		CommonController.ReadConfigArea(cr.Area);
		Round = cr.Map[RoundSequence];
		BlockMapController.ReadDefine(Round, RoundSequence, 0);
		if(RoundPositionSequence > 0)
		{
			BlockMapController.ReadBlockMap(Round, RoundSequence, RoundPositionSequence, 0);
		}
		
		// 初期化
		RoundInvaderWaveMask = false;
		RoundInvaderWave = 0;
		RoundInvaderAppeared = false;
		RoundClearInvaderWaveLooped = false;
		RoundClearBossDefeated = false;
		RoundBlockGroupStop = true;
		BlockMapController.MoveAllBlockGroups();
		BlockMapController.SetBlockMapRange(RoundSequence);
	}
	
	// ゲームモードを切り替え
	public static void ChangeGameModeArkanoid()
	{
		// ラウンド末期で始動判定が入った場合にはキャンセル
		if(CheckRoundEnd())
		{
			// Refused once the round is ending, so a full meter at game over cannot start Arkanoid
			// mode.
			return;
		}

		// Damaging enemy balls are removed first; SkillStockChangeArkanoid then arms the stock
		// message for ProcessSkillStock.
		VanishAggressiveBalls();

		PaddleSet.Pds.GenerateChangeEffect(0);
		SkillStockChangeArkanoid();
		RoundGameMode = RoundGameModeArkanoid;
		RoundAttackDemo.Play();
		SoundController.Snc.PlayOneShot("ArkanoidModeStart");
		soundArkanoid.Play();
		SoundController.Snc.PlayVoice(2);	// インベーダー破壊
	}
	/// <summary>
	/// Every player ball is removed along with damaging enemy balls, skill stocks and their timers
	/// are reset, and the Arkanoid loop sound stops. Unlike the Arkanoid switch this runs even
	/// while the round is ending, which the end state machine relies on.
	/// </summary>
	public static void ChangeGameModeInvader()
	{
		VanishMyBall();
		VanishAggressiveBalls();
		PaddleSet.Pds.GenerateChangeEffect(1);
		SkillStockChangeInvader();
		InvaderSetController.AbortLastShooterAll();
		RoundGameMode = RoundGameModeInvader;
		SoundController.Snc.PlayOneShot("ArkanoidModeEnd");
		soundArkanoid.Stop();
	}
	// ゲームモードを確認
	public static bool CheckGameModeInvader()
	{
		return RoundGameMode == RoundGameModeInvader;
	}
	public static bool CheckGameModeArkanoid()
	{
		return RoundGameMode == RoundGameModeArkanoid;
	}
	
	// アルカノイドモード時スローモーション
	public static bool CheckGameModeSkip()
	{
		// 3フレームに1回以外は更新をしない
		if(CheckGameModeArkanoid() && Timer % RoundSlowRatio != 0)
		{
			// True tells the caller to skip this update; with RoundSlowRatio 3, Timer values 3 and
			// 6 run while 4 and 5 are skipped.
			return true;
		}
		return false;
	}
	
	// アルカノイドモード時はゆっくり移動処理：
	public static float GetSlowRatio()
	{
		if(CheckGameModeArkanoid())
		{
			return (float)RoundSlowRatio;
		}
		return 1f;
	}
	public static float GetSlowRatioBlock()
	{
		if(CheckGameModeArkanoid())
		{
			return (float)RoundSlowRatioBlock;
		}
		return 1f;
	}
	
	// スクロール処理
	public void ProcessScroll()
	{
		// A map advance happens once per clear: RoundScrollSequenceAdvance blocks re-entry until
		// the scroll it starts has finished.
		if(!RoundScrollSequenceAdvance)
		{
			if(CheckRoundClear())
			{
				if(RoundClearTimer == 0)
				{
					VanishAllEnemies();
					VanishAllBalls();
					// アルカノイドモードを終了
					if(CheckGameModeArkanoid())
					{
						ChangeGameModeInvader();
					}
					RoundClearInvaderWaveFinished = true;
				}
				RoundClearTimer++;
				if(RoundClearTimer >= RoundClearTimerDefine)
				{
					if(!RoundEndless)
					{
						// Outside endless play the last map is not advanced; CheckRoundEnd reports
						// the round end instead.
						if(RoundSequence < RoundCount - 1)
						{
							RoundSequence++;
							RoundPositionSequence++;
							InitializeRound();
							// The target moves one map height and the scroll runs at 0.2 per
							// update; e.g. height 10 takes 50 updates.
							RoundScrollTarget += BlockMapController.BlockMapSizeY;
							RoundScrollSpeed = 0.2f;
							// 次ラウンドの読み込みを再度防ぐ。
							RoundScrollSequenceAdvance = true;
						}
					}
					else
					{
						// Endless play wraps the map index, e.g. with 3 maps index 2 goes back to
						// 0, while RoundPositionSequence keeps growing and is passed to the block
						// map read in InitializeRound.
						RoundSequence = (RoundSequence + 1) % RoundCount;
						RoundPositionSequence++;
						InitializeRound();
						RoundScrollTarget += BlockMapController.BlockMapSizeY;
						RoundScrollSpeed = 0.2f;
						// 次ラウンドの読み込みを再度防ぐ。
						RoundScrollSequenceAdvance = true;
					}
				}
			}
		}
		
		// Each update moves at most speed toward the target and lands on it exactly, since the
		// last step equals the remaining distance; e.g. 0.3 left at speed 0.2 moves 0.2 and then
		// 0.1. During the start demo a held mouse button makes the step four times larger.
		float differ = RoundScrollTarget - RoundScrollPosition;
		float direction = 1f;
		if(differ < 0f)
		{
			differ *= -1f;
			direction *= -1f;
		}
		float speed = RoundScrollSpeed;
		if(RoundScrollStartDemo && Input.GetMouseButton(0))
		{
			speed *= 4f;
		}
		if(differ > speed)
		{
			differ = speed;
		}
		RoundScrollPosition += differ * direction;
		
		// スクロール終了時リセット
		if(differ == 0f)
		{
			// With no distance left, the start demo finishes by initializing the first map and
			// showing the paddle; this branch is reached on every settled update, but clearing the
			// flags makes both parts run once.
			if(RoundScrollStartDemo)
			{
				InitializeRound();
				PaddleSet.Pds.Appear();
				RoundScrollStartDemo = false;
			}
			if(RoundScrollSequenceAdvance)
			{
				RoundScrollSequenceAdvance = false;
			}
		}
	}
	
	// 敵落下リスト
	public static void AddInvaderFallList(Invader invader)
	{
		RoundInvaderFallList.Add(invader);
	}
	public static void RemoveInvaderFallList(Invader invader)
	{
		RoundInvaderFallList.Remove(invader);
	}
	
	// バトルスピードを時間で調整：
	public static void ProcessBallSpeed()
	{
		// Bullets speed up only in invader mode, and balls only in Arkanoid mode while a player
		// ball exists; neither multiplier is reset here, so each keeps its progress across mode
		// switches.
		if(CheckGameModeInvader())
		{
			RoundBulletSpeedMultiply += RoundBulletSpeedMultiplyAdd;
			if(RoundBulletSpeedMultiply > RoundBulletSpeedMultiplyMax)
			{
				RoundBulletSpeedMultiply = RoundBulletSpeedMultiplyMax;
			}
		}
		if(CheckGameModeArkanoid() && CountMyBall() > 0)
		{
			RoundBallSpeedMultiply += RoundBallSpeedMultiplyAdd;
			if(RoundBallSpeedMultiply > RoundBallSpeedMultiplyMax)
			{
				RoundBallSpeedMultiply = RoundBallSpeedMultiplyMax;
			}
		}
	}
	
	// コンボ消去・追加
	public static void ResetCombo()
	{
		RoundCombo = 0;
	}
	public static void AddCombo()
	{
		RoundCombo++;
		// Capped at RoundComboMax. A sound plays only when the combo is a multiple of 20: 20 plays
		// Combo0, 40 Combo1, and 100 and above all clamp to Combo4; 41 plays nothing.
		if(RoundCombo > RoundComboMax)
		{
			RoundCombo = RoundComboMax;
		}
		RoundComboTimer = RoundComboTimerDefine;
		// コンボタイマーが直前から追加されたかどうかの判定で使用
		RoundComboTrigger = true;
		// SE再生
		int soundLevel = 0;
		if(RoundCombo % 20 == 0)
		{
			soundLevel = RoundCombo / 20;
		}
		if(soundLevel > 5)
		{
			soundLevel = 5;
		}
		switch(soundLevel)
		{
			case 1:
				SoundController.Snc.PlayOneShot("Combo0");
				break;
			case 2:
				SoundController.Snc.PlayOneShot("Combo1");
				break;
			case 3:
				SoundController.Snc.PlayOneShot("Combo2");
				break;
			case 4:
				SoundController.Snc.PlayOneShot("Combo3");
				break;
			case 5:
				SoundController.Snc.PlayOneShot("Combo4");
				break;
			default:
			break;
		}
	}
	public static void ProcessCombo()
	{
		if(RoundComboTimer > 0)
		{
			RoundComboTimer--;
		}
	}
	
	// スキルストックの初期化
	public static void SkillStockInitialize()
	{
		// Builds the three-slot display: each slot gets a stock and a shadow object at the same
		// spot, and SkillStockChangeInvader then zeroes the counts.
		RoundSkillStock = new SkillStock[RoundSkillStockCountMax];
		RoundSkillStockShadow = new SkillStockShadow[RoundSkillStockCountMax];
		for(int i = 0; i < RoundSkillStockCountMax; i++)
		{
			GameObject part;
			part = (GameObject)Instantiate(SkillStockPrefab);
			RoundSkillStock[i] = part.GetComponent<SkillStock>();
			
			part = (GameObject)Instantiate(SkillStockShadowPrefab);
			RoundSkillStockShadow[i] = part.GetComponent<SkillStockShadow>();
			
			Transform stockTransform = RoundSkillStock[i].transform;
			Vector3 localPosition = (Vector3)GetSkillStockPosition(i);
			RoundSkillStockShadow[i].transform.position = localPosition;
			stockTransform.position = localPosition;
		}
		SkillStockChangeInvader();
	}
	
	// スキルストックの座標位置
	public static Vector2 GetSkillStockPosition(int number)
	{
		// Slots sit in a row 0.6 apart starting at x −2.56: slot 0 at −2.56 and slot 2 at −1.36,
		// all at y −4.59.
		return new Vector2(-2.56f + 0.6f * number, -4.59f);
	}
	
	// スキルストック処理
	public static void ProcessSkillStock()
	{
		// ストック数のカウント処理
		if(CheckGameModeArkanoid() &&
			!PaddleSet.Pds.CheckChangeEffectEnable() &&
			!RoundBow.CheckEnable() && RoundSkillStockCount > 0)
		{
			// One stock is spent only in Arkanoid mode, after the paddle change effect, while the
			// bow is not enabled, and when every listed timer is zero, so stocks fire one after
			// another; Expand and Barrier are not checked. The message appears on the first spend
			// after entering Arkanoid mode.
			if(RoundSkillBallPowerUpTimer == 0f && RoundSkillBreakThroughTimer == 0f &&
				RoundSkillVulcanTimer == 0f && RoundSkillCatchTimer == 0f && RoundSkillSlowTimer == 0f &&
				RoundSkillScoreMultiplyTimeTimer == 0f && RoundSkillMedalMultiplyTimeTimer == 0f &&
				RoundSkillDisruptionTimer == 0f)
			{
				// 状態がアルカノイドから変わったためにメッセージ
				if(RoundSkillStockMessage)
				{
					ItemMessage message = ItemMessage.Request();
					message.Initialize(2, PaddleSet.Pds.Position + new Vector2(0f, 0.3f), 2, new Vector2(0.8f, 0.1f), Item.EffectPowerTable[2]);
					RoundSkillStockMessage = false;
				}
				RoundSkillStockCount --;
				RoundSkillStockShadowCount --;
				StartItemSkill();
			}
		}
				
		// ストック表示
		for(int i = 0; i < RoundSkillStockCountMax; i++)
		{
			bool enableFlagStock = false;
			bool enableFlagShadow = false;
			// アクティブ
			if(RoundSkillBallPowerUpTimer != 0f || RoundSkillBreakThroughTimer != 0f ||
				RoundSkillVulcanTimer != 0f || RoundSkillCatchTimer != 0f || RoundSkillSlowTimer != 0f ||
				RoundSkillScoreMultiplyTimeTimer != 0f || RoundSkillMedalMultiplyTimeTimer != 0f ||
				RoundSkillDisruptionTimer != 0f)
			{
				if(i == RoundSkillStockCount)
				{
					// With an effect running, the slot at index RoundSkillStockCount is the one in
					// use: its shadow stays on and its icon blinks with bit 3 of Timer, 8 updates
					// on and 8 off. With count 1, slot 0 shows, slot 1 blinks and slot 2 is
					// hidden.
					enableFlagStock = (Timer & 8) == 0;
					enableFlagShadow = true;
				}
				else
				{
					enableFlagStock = enableFlagShadow = i < RoundSkillStockCount;
				}
			}
			// 非アクティブ
			else
			{
				enableFlagStock = enableFlagShadow = i < RoundSkillStockCount;
			}
			RoundSkillStock[i].renderer.enabled = enableFlagStock;
			RoundSkillStockShadow[i].renderer.enabled = enableFlagShadow;
		}
	}
	
	// スキルストックをチェック
	public static bool CheckSkillStock()
	{
		// True when any of the three stock-type skills (ball power-up, break-through or
		// disruption) has a duration.
		return RoundSkillBallPowerUpA > 0f || RoundSkillBreakThrough > 0f || RoundSkillDisruptionA > 0f;
	}
	// スキルストック数がいっぱいかどうか
	public static bool CheckSkillStockMax()
	{
		return RoundSkillStockCount == RoundSkillStockCountMax;
	}
	// スキルストック挿入
	public static void AddSkillStock()
	{
		// Adds one stock and shadow until the max of 3 is reached; further adds are dropped.
		if(CheckGameModeInvader())
		{
			if(!CheckSkillStockMax())
			{
				RoundSkillStockCount++;
				RoundSkillStockShadowCount++;
			}
		}
		// モード判定外すため
		else
		{
			if(!CheckSkillStockMax())
			{
				RoundSkillStockCount++;
				RoundSkillStockShadowCount++;
			}
		}
	}
	// インベーダーモード切り替え時の初期化
	public static void SkillStockChangeInvader()
	{
		// Only the stock counts and the three stock-type timers are cleared; the other skill
		// timers keep running.
		RoundSkillStockCount = 0;
		RoundSkillStockShadowCount = 0;
		RoundSkillBallPowerUpTimer = 0f;
		RoundSkillBreakThroughTimer = 0f;
		RoundSkillDisruptionTimer = 0f;
	}
	// モード移行時、メッセージ表示フラグを立てる
	public static void SkillStockChangeArkanoid()
	{
		RoundSkillStockMessage = true;
	}
	// ストック消費
	public static void SkillStockConsume()
	{
	}
	
	// チュートリアル
	public static void ProcessTutorial()
	{
		// 各ステージ最初は説明
		if(!Tutorial.CheckPlayed("target0" + Round) && Round >= 1 && Round <= 5 && TimerWithoutDemo == 1)
		{
			// Maps 1 to 5 show their target hint on the first update outside demos, the name being
			// "target0" followed by Round.
			GenerateTutorial(new Vector2(0f, 0f), "target0" + Round);
		}
		
		// The three first-map hints are spaced by TimerWithoutDemo values 2, 11 and 12.
		if(!Tutorial.CheckPlayed("tuto01") && Round == 1 && TimerWithoutDemo == 2)
		{
			GenerateTutorial(1, PaddleSet.Pds.transform.position, new Vector2(2f, 2f), new Vector2(0f, 0f), "tuto01");
		}
		if(!Tutorial.CheckPlayed("tuto02") && Round == 1 && TimerWithoutDemo == 11)
		{
			GenerateTutorial(1, new Vector2(0f, 1.26f), new Vector2(6.4f, 4f), new Vector2(0f, -2f), "tuto02");
		}
		if(!Tutorial.CheckPlayed("tuto03") && Round == 1 && TimerWithoutDemo == 12)
		{
			GenerateTutorial(1, new Vector2(0f, -5f), new Vector2(6.4f, 4f), new Vector2(0f, 0f), "tuto03");
		}
		if(!Tutorial.CheckPlayed("tuto04") && RoundMeterCharge.CheckFull() && CountMyBall() == 0)
		{
			// Tuto04Timer counts updates with a full meter and no player ball; the hint appears
			// when it reaches 200, and a launch resets it.
			Tuto04Timer++;
			if(Tuto04Timer == 200)
			{
				GenerateTutorial(1, new Vector2(0f, -4f), new Vector2(4f, 4f), new Vector2(0f, 0f), "tuto04");
			}
		}
		// Awake clears Tuto06Object; once something is assigned to it on map 4, the hint is placed
		// at its position.
		if(!Tutorial.CheckPlayed("tuto06") && Round == 4 && Tuto06Object != null)
		{
			GenerateTutorial(1, Tuto06Object.transform.position, new Vector2(2f, 2f), new Vector2(0f, 2f), "tuto06");
		}
	}
	
	// インベーダーシンクロ回復処理
	public static void ProcessInvaderSynchronize()
	{
		// 出現中がいないので回復なし
		if(Invader.CountAppearSynchronize() == 0)
		{
			// With nothing appearing, all hidden synchronized invaders are cleared; otherwise a
			// positive recovery timer counts down, pausing on skipped Arkanoid updates, and at
			// zero one hidden invader recovers and the timer reloads.
			Invader.VanishAllHideSynchronize();
		}
		// 回復処理
		else if(Invader.SynchronizeRecoverTimer > 0)
		{
			// アルカノイドスキップ更新なし：
			if(!CheckGameModeSkip())
			{
				Invader.SynchronizeRecoverTimer--;
			}
			// Zero
			if(Invader.SynchronizeRecoverTimer == 0)
			{
				Invader.RecoverOneHideSynchronize();
				Invader.SynchronizeRecoverTimer = Invader.SynchronizeRecoverTimerDefine;
			}
		}
	}
	
	// ゲームオーバー：
	public static bool CheckGameOver()
	{
		// Not a pure check: the first time a zero shield is seen while a skill or boost recovery
		// exists, it restores 0.001 shield, fills the charge and spends both recovery values, so
		// the next zero is final. Any caller of CheckRoundEnd can trigger this.
		if(CheckShieldZero())
		{
			float recoverPower = RoundSkillRecover + RoundBoostRecover;
			if(recoverPower != 0)
			{
				RoundAttackDemo.SetFinal();
				AddShield(0.001f);
				AddChargeDirect(1f);
				RoundSkillRecover = 0f;
				RoundBoostRecover = 0f;
			}
			else
			{
				return true;
			}
		}
		return false;
	}
	// クリア条件を判定
	public static bool CheckRoundClear()
	{
		// All three slots are evaluated and stored in RoundCleared even after one fails, since the
		// loop always runs to the end.
		bool cleared = true;
		for(int i = 0; i < 3; i++)
		{
			switch(RoundClearType[i])
			{
				case RoundClearTypeWave: // ウェーブ
					// ウェーブ出現済みかつインベーダーがいないか
					RoundCleared[i] = RoundInvaderAppeared && (RoundInvaderCount == 0);
					break;
				case RoundClearTypeInvader: // 指定インベーダー討伐数
					// RoundClearInvaderCount is the target for the filtered kill count at
					// RoundClearInvaderFilter, which must be 0 while that array has length 1.
					RoundCleared[i] = CheckInvaderVanishCountFiltered(RoundClearInvaderFilter, RoundClearInvaderCount);
					break;
				case RoundClearTypeBlock: // ブロック数0
					RoundCleared[i] = (RoundClearBlockCount == 0);
					break;
				case RoundClearTypeBoss: // ボス撃破
					RoundCleared[i] = RoundClearBossDefeated;
					break;
				case RoundClearTypeCore: // コア
					RoundCleared[i] = (RoundClearCoreCount == 0);
					break;
			}
			cleared &= RoundCleared[i];
		}
		return cleared;
	}
	
	// クリアタイプ
	public static bool CheckRoundClearTypeInclude(int type)
	{
		// True if any of the three slots uses the given type.
		for(int i = 0; i < 3; i++)
		{
			if(RoundClearType[i] == type)
			{
				return true;
			}
		}
		return false;
	}
	
	// ゲーム終了判定：
	public static bool CheckRoundEnd()
	{
		// Game over, or outside endless play the last map cleared; endless rounds end only through
		// game over. CheckGameOver runs first, so its recovery can happen on any call.
		return CheckGameOver() || (!RoundEndless && CheckRoundClear() && RoundSequence == RoundCount - 1);
	}
	
	// パドル死亡判定
	public static bool CheckPaddleDeath()
	{
		return false;
	}
	
	// プレイヤーのボールのみカウント
	public static int CountMyBall()
	{
		// Scans all Ball-tagged objects on each call; only Type 0 is counted.
		GameObject[] ballArray = GameObject.FindGameObjectsWithTag("Ball");
		int count = 0;
		foreach(GameObject ball in ballArray)
		{
			Ball ballScript = ball.GetComponent<Ball>();
			if(ballScript.Type == 0)
			{
				count++;
			}
		}
		return count;
	}
	
	// ボスのみカウント
	public static int CountBoss()
	{
		GameObject[] enemyArray = GameObject.FindGameObjectsWithTag("Enemy");
		int count = 0;
		foreach(GameObject enemy in enemyArray)
		{
			Enemy enemyScript = enemy.GetComponent<Enemy>();
			if(enemyScript.Kind == 3 || enemyScript.Kind == 4)
			{
				count++;
			}
		}
		return count;
	}
	
	// ボールを消す
	public static void VanishMyBall()
	{
		GameObject[] ballArray = GameObject.FindGameObjectsWithTag("Ball");
		foreach(GameObject ball in ballArray)
		{
			Ball ballScript = ball.GetComponent<Ball>();
			if(ballScript.Type == 0)
			{
				Ball.Release(ballScript);
			}
		}
	}
	// 分岐増えた二つ目以降のボールを消す
	public static void VanishDisruptionBalls()
	{
		GameObject[] ballArray = GameObject.FindGameObjectsWithTag("Ball");
		List<Ball> ballList = new List<Ball>();
		foreach(GameObject ball in ballArray)
		{
			Ball ballScript = ball.GetComponent<Ball>();
			if(ballScript.Type == 0)
			{
				ballList.Add(ballScript);
			}
		}
		// Balls are sorted by y, highest first, through adjacent swaps, and every ball but the
		// first is released. Balls at y 1, 3, 2 sort to 3, 2, 1 and only the one at 3 stays.
		for(int i = 0; i < ballList.Count - 1; i++)
		{
			for(int j = 0; j < ballList.Count - 1 - i; j++)
			{
				if(ballList[j].Position.y < ballList[j+1].Position.y)
				{
					Ball swapBall = ballList[j];
					ballList.RemoveAt(j);
					ballList.Insert(j + 1, swapBall);
				}
			}
		}
		for(int i = 1; i < ballList.Count; i++)
		{
			Ball.Release(ballList[i]);
		}
	}
	
	// 敵キャラ破壊時のボール消去処理
	public static void VanishEnemyBalls()
	{
		GameObject[] ballArray = GameObject.FindGameObjectsWithTag("Ball");
		foreach(GameObject ball in ballArray)
		{
			Ball ballScript = ball.GetComponent<Ball>();
			// Every non-Type 0 ball is released, Type 3 ones leaving RoundBulletList first, and
			// invaders waiting to fall are forced out.
			if(ballScript.Type != 0)
			{
				if(ballScript.Type == 3)
				{
					RemoveBulletList(ballScript);
				}
				Ball.Release(ballScript);
			}
		}
		GameObject[] enemyArray = GameObject.FindGameObjectsWithTag("Enemy");
		foreach(GameObject enemy in enemyArray)
		{
			Enemy enemyScript = enemy.GetComponent<Enemy>();
			if(enemyScript.Kind == 0)
			{
				Invader invaderScript = (Invader)enemyScript;
				if(invaderScript.CheckFallWait())
				{
					invaderScript.VanishForcibly();
				}
			}
		}
	}
	// ダメージ判定のあるボールだけを消す
	public static void VanishAggressiveBalls()
	{
		GameObject[] ballArray = GameObject.FindGameObjectsWithTag("Ball");
		foreach(GameObject ball in ballArray)
		{
			Ball ballScript = ball.GetComponent<Ball>();
			// Like VanishEnemyBalls, except that balls with HitWithPaddle set are kept.
			if(ballScript.Type != 0 && !ballScript.HitWithPaddle)
			{
				if(ballScript.Type == 3)
				{
					RemoveBulletList(ballScript);
				}
				Ball.Release(ballScript);
			}
		}
		GameObject[] enemyArray = GameObject.FindGameObjectsWithTag("Enemy");
		foreach(GameObject enemy in enemyArray)
		{
			Enemy enemyScript = enemy.GetComponent<Enemy>();
			if(enemyScript.Kind == 0)
			{
				Invader invaderScript = (Invader)enemyScript;
				if(invaderScript.CheckFallWait())
				{
					invaderScript.VanishForcibly();
				}
			}
		}
	}

	// 全てのボールを消す処理
	public static void VanishAllBalls()
	{
		// Balls of every type are released, then invaders waiting to fall are forced out.
		GameObject[] ballArray = GameObject.FindGameObjectsWithTag("Ball");
		foreach(GameObject ball in ballArray)
		{
			Ball ballScript = ball.GetComponent<Ball>();
			if(ballScript.Type == 3)
			{
				RemoveBulletList(ballScript);
			}
			Ball.Release(ballScript);
		}
		GameObject[] enemyArray = GameObject.FindGameObjectsWithTag("Enemy");
		foreach(GameObject enemy in enemyArray)
		{
			Enemy enemyScript = enemy.GetComponent<Enemy>();
			if(enemyScript.Kind == 0)
			{
				Invader invaderScript = (Invader)enemyScript;
				if(invaderScript.CheckFallWait())
				{
					invaderScript.VanishForcibly();
				}
			}
		}
	}

	// 生存インベーダーのカウント処理：
	public static int CountAliveInvaders()
	{
		int count = 0;
		GameObject[] enemyArray = GameObject.FindGameObjectsWithTag("Enemy");
		foreach(GameObject enemy in enemyArray)
		{
			Enemy enemyScript = enemy.GetComponent<Enemy>();
			if(enemyScript.Kind == 0)
			{
				Invader invaderScript = (Invader)enemyScript;
				if(invaderScript.CheckAlive())
				{
					count++;
				}
			}
		}
		return count;
	}
	
	
	// 全ての敵をお陀仏
	public static void VanishAllEnemies()
	{
		// 敵は個別に消す
		GameObject[] enemyArray = GameObject.FindGameObjectsWithTag("Enemy");
		// Each kind ends through its own path: invaders are blown off, Kind 1 gets SetDeath, and
		// Kind 100 gets HitByBall with 999 from a random angle in −π to π; gimmick kinds 0 to 3
		// get HitByBall with 1. Only objects whose CheckAlive is true are touched.
		foreach(GameObject enemy in enemyArray)
		{
			Enemy enemyScript = enemy.GetComponent<Enemy>();
			if(enemyScript.Kind == 0)
			{
				Invader invaderScript = (Invader)enemyScript;
				if(invaderScript.CheckAlive())
				{
					invaderScript.SetBlownOff();
				}
			}
			if(enemyScript.Kind == 1)
			{
				Ufo ufoScript = (Ufo)enemyScript;
				if(ufoScript.CheckAlive())
				{
					ufoScript.SetDeath();
				}
			}
			if(enemyScript.Kind == 100)
			{
				Boss bossScript = (Boss)enemyScript;
				if(bossScript.CheckAlive())
				{
					bool explosionFlag;
					bool eyesFlag;
					bossScript.HitByBall(null, UnityEngine.Random.Range(-Mathf.PI, Mathf.PI), 999f, true, false, true, false, true, out explosionFlag, out eyesFlag);
				}
			}
		}
		GameObject[] gimmickArray = GameObject.FindGameObjectsWithTag("Gimmick");
		foreach(GameObject gimmick in gimmickArray)
		{
			Gimmick gimmickScript = gimmick.GetComponent<Gimmick>();
			if(gimmickScript.Kind == 0)
			{
				Bomb bombScript = (Bomb)gimmickScript;
				if(bombScript.CheckAlive())
				{
					bool explosionFlag;
					bool eyesFlag;
					bombScript.HitByBall(null, UnityEngine.Random.Range(-Mathf.PI, Mathf.PI), 1f, out explosionFlag, out eyesFlag);
				}
			}
			if(gimmickScript.Kind == 1)
			{
				Core coreScript = (Core)gimmickScript;
				if(coreScript.CheckAlive())
				{
					bool explosionFlag;
					bool eyesFlag;
					coreScript.HitByBall(null, UnityEngine.Random.Range(-Mathf.PI, Mathf.PI), 1f, out explosionFlag, out eyesFlag);
				}
			}
			if(gimmickScript.Kind == 2)
			{
				GoldSwitchBlock goldSwitchBlockScript = (GoldSwitchBlock)gimmickScript;
				if(goldSwitchBlockScript.CheckAlive())
				{
					bool explosionFlag;
					bool eyesFlag;
					goldSwitchBlockScript.HitByBall(null, UnityEngine.Random.Range(-Mathf.PI, Mathf.PI), 1f, out explosionFlag, out eyesFlag);
				}
			}
			if(gimmickScript.Kind == 3)
			{
				GoldSwitchInvader goldSwitchInvaderScript = (GoldSwitchInvader)gimmickScript;
				if(goldSwitchInvaderScript.CheckAlive())
				{
					bool explosionFlag;
					bool eyesFlag;
					goldSwitchInvaderScript.HitByBall(null, UnityEngine.Random.Range(-Mathf.PI, Mathf.PI), 1f, out explosionFlag, out eyesFlag);
				}
			}
		}
	}
	
	// 全てのアイテムを消す
	public static void VanishAllItems()
	{
		GameObject[] itemArray = GameObject.FindGameObjectsWithTag("Item");
		foreach(GameObject item in itemArray)
		{
			Item itemScript = item.GetComponent<Item>();
			Item.Release(itemScript);
		}
	}
	
	// テスト用
	public static void TestVanishAllBlocks()
	{
		int score;
		bool explosionFlag, eyesFlag;
		// Debug helper: scans rows BlockMapScanStartY to BlockMapScanEndY inclusive over 17
		// columns, hitting every nonzero cell, then hits the group block at list index 0 as many
		// times as the list held entries at the start, and finally sets the block clear count to
		// 0.
		for(int j = BlockMapController.BlockMapScanStartY; j <= BlockMapController.BlockMapScanEndY; j++)
		{
			for(int i = 0; i < 17; i++)
			{
				if(BlockMapController.BlockMap[i, j] != 0)
				{
					BlockMapController.BlockIndex[i, j].HitByBall(null, i, j, 0f, 1f, true, false, true, false, true, false, out score, out explosionFlag, out eyesFlag);
				}
			}
		}
		int count = BlockMapController.BlockGroupBlockList.Count;
		for(int i = 0; i < count; i++)
		{
			Block tempBlock = (Block)BlockMapController.BlockGroupBlockList[0];
			tempBlock.HitByBall(null, -1, -1, 0f, 1f, true, false, true, false, true, false, out score, out explosionFlag, out eyesFlag);
		}
		RoundClearBlockCount = 0;
	}
	
	// ボールヒット数カウント
	public static void CountBallHit()
	{
		RoundBallHitCount++;
	}
	
	// スコア加算
	public static void AddScoreDirect(long add)
	{
		// Clamped to 0 through 99999999; e.g. 99999990 + 20 stops at 99999999.
		RoundScore += add;
		if(RoundScore < 0)
		{
			RoundScore = 0;
		}
		if(RoundScore > 99999999)
		{
			RoundScore = 99999999;
		}
	}
	
	// 個別スコア加算
	public static long AddScoreWithMultiply(long add, float localMultiply)
	{
		float timeMult = 1f;
		if(RoundSkillScoreMultiplyTimeTimer > 0f)
		{
			timeMult += RoundSkillScoreMultiplyTimeB;
		}
		
		// The added score is add × localMultiply × time multiplier × combo multiplier, rounded:
		// 100 × 1.5 × 1 × (1 + 20 × 0.1) = 450. The time multiplier is 1 + ScoreMultiplyTimeB
		// while that skill's timer runs, and the returned value is the rounded amount even when
		// the cap trims what is actually added.
		float comboMult = 1f + RoundCombo * RoundComboRatio;
		
		
		long item = (long)Mathf.Round((float)add * localMultiply * timeMult * comboMult);
		RoundScore += item;
		if(RoundScore > 99999999)
		{
			RoundScore = 99999999;
		}
		return item;
	}
	
	// スコア表示付き加算
	public static void AddScoreWithMultiplyDisplay(long add, float localMultiply, Vector2 position)
	{
		// ScoreBonus.Request can return null; the score is still added, but nothing is shown.
		long score = AddScoreWithMultiply(add, localMultiply);
		ScoreBonus scoreBonus = ScoreBonus.Request();
		if(scoreBonus != null)
		{
			scoreBonus.Initialize(score, position, new Vector2(1f, 1f));
		}
	}
	public static void AddScoreWithMultiplyDisplay(long add, float localMultiply, Vector2 position, Vector2 scale)
	{
		long score = AddScoreWithMultiply(add, localMultiply);
		ScoreBonus scoreBonus = ScoreBonus.Request();
		if(scoreBonus != null)
		{
			scoreBonus.Initialize(score, position, scale);
		}
	}

	// ウェーブミス補正の初期化
	public static void InitializeInvaderWave()
	{
	}
	
	// 侵略進行と回復：
	public static void AddShield(float value)
	{
		// シールド防御中にシールドへのダメージが発生しませんように。
		if(value < 0f && RoundNoDamageTimer > 0)
		{
			return;
		}
		// チュートリアル最初の壁でシールド減らないように
		if(value < 0f && Preferences.InfoPlayer.Get_TutorialLevel() <= 2)
		{
			return;
		}
		// Damage is blocked while RoundNoDamageTimer runs and at tutorial levels up to 2, while
		// positive values always pass; only negative values that get this far set RoundDamaged.
		if(value < 0f)
		{
			RoundDamaged = true;
		}
		RoundMeterShield.Add(value);
	}
	/// <summary>
	/// Same guards as AddShield, but the change goes through the meter's AddDirect.
	/// </summary>
	public static void AddShieldDirect(float value)
	{
		// シールド防御中にシールドへのダメージが発生しませんように。
		if(value < 0f && RoundNoDamageTimer > 0)
		{
			return;
		}
		// チュートリアル最初の壁でシールド減らないように
		if(value < 0f && Preferences.InfoPlayer.Get_TutorialLevel() <= 2)
		{
			return;
		}
		if(value < 0f)
		{
			RoundDamaged = true;
		}
		RoundMeterShield.AddDirect(value);
	}
	// ダメージフラグを立てないシールドの消費：
	public static void AddShieldAbsolutely(float value)
	{
		// シールド防御中にシールドへのダメージが発生しませんように。
		if(value < 0f && RoundNoDamageTimer > 0)
		{
			return;
		}
		// チュートリアル最初の壁でシールド減らないように
		if(value < 0f && Preferences.InfoPlayer.Get_TutorialLevel() <= 2)
		{
			return;
		}
		// Same guards, but RoundDamaged is left untouched; Update uses this for the steady drain.
		RoundMeterShield.Add(value);
	}

	
	// シールド時間取得
	public static float GetShieldTime()
	{
		// 計算誤差を考慮して0.001f以下はゼロ扱い
		if(RoundMeterShield.Get() <= 0.001f)
		{
			// A shield of 0.001 or less counts as zero, which covers the 0.001 that
			// CheckGameOver's recovery adds.
			return 0f;
		}
		// Rounded up to whole units of ShieldDecrease: shield 12.5 with ShieldDecrease 1 gives 13.
		return Mathf.Ceil(RoundMeterShield.Get() / CommonController.ShieldDecrease);
	}
	
	// シールド時間をセット
	public static void SetShieldTime(float sec)
	{
		// The inverse of GetShieldTime: sec 10 with ShieldDecrease 1.5 sets 15.
		RoundMeterShield.SetDirect(CommonController.ShieldDecrease * sec);
	}
	// シールド全回復：
	public static void SetShieldTimeMax()
	{
		RoundMeterShield.SetDirectMax();
	}
	// ラストダメージ判定：
	public static bool CheckShieldZero()
	{
		return RoundMeterShield.CheckZero();
	}

	// チャージ増減
	public static void AddCharge(float value)
	{
		// Only positive changes light the charge lamp.
		if(value > 0)
		{
			GameUI.ChargeLampOn();
		}
		RoundMeterCharge.Add(value);
	}
	public static void AddChargeDirect(float value)
	{
		RoundMeterCharge.AddDirect(value);
	}
	
	// チャージをゼロにする
	public static void SetChargeZero()
	{
		RoundMeterCharge.Set(0f);
	}
	
	// チャージゲージに多少の補完を掛けて0から抜けられないようにしておく
	public static void ExtendCharge()
	{
		// A charge at or below 0.01 is raised to 0.01, so 0 becomes 0.01 while 0.02 is left alone.
		if(RoundMeterCharge.Get() <= 0.01f)
		{
			RoundMeterCharge.Set(0.01f);
		}
	}
	
	// 個別ブロックを壊した数監視
	public static bool CheckBlockVanishCountType(int type, int count)
	{
		// The type index must be below 20; true once the count has reached the target.
		if(RoundBlockVanishCount[type] >= count)
		{
			return true;
		}
		return false;
	}
	public static bool CheckBlockVanishCountFiltered(int filter, int count)
	{
		if(RoundBlockVanishCountFiltered[filter] >= count)
		{
			return true;
		}
		return false;
	}
	
	// 個別Invaderを倒した数監視
	public static bool CheckInvaderVanishCountFiltered(int filter, int count)
	{
		if(RoundInvaderVanishCountFiltered[filter] >= count)
		{
			return true;
		}
		return false;
	}
	
	// オプション：チュートリアル表示アリ
	public static void GenerateTutorial(Vector2 windowPosition, string tutorialTexture)
	{
		if(Preferences.TutorialPlay == 1 && !Tutorial.CheckPlayed(tutorialTexture))
		{
			GameObject tutorialPrefab = (GameObject)Instantiate(TutorialPrefab);
			Tutorial tutorial = tutorialPrefab.GetComponent<Tutorial>();
			tutorial.Initialize(windowPosition, tutorialTexture);
		}
	}
	public static void GenerateTutorial(int wipeType, Vector2 wipePosition, Vector2 wipeSize, Vector2 windowPosition, string tutorialTexture)
	{
		if(Preferences.TutorialPlay == 1 && !Tutorial.CheckPlayed(tutorialTexture))
		{
			GameObject tutorialPrefab = (GameObject)Instantiate(TutorialPrefab);
			Tutorial tutorial = tutorialPrefab.GetComponent<Tutorial>();
			tutorial.Initialize(wipeType, wipePosition, wipeSize, windowPosition, tutorialTexture);
		}
	}
	
	// 弾リスト
	public static void AddBulletList(Ball ball)
	{
		RoundBulletList.Add(ball);
	}
	public static void RemoveBulletList(Ball ball)
	{
		RoundBulletList.Remove(ball);
	}
	// 同時に表示をしても、弾が奥に隠れる状態を防ぐ
	public static void SortBulletList()
	{
		// One pass per call: each adjacent pair is swapped when the first key is larger, the key
		// being y plus 100 for balls with HitWithPaddle set, so such balls move toward the end.
		// Keys 3, 1, 2 become 1, 2, 3 in one pass, while 3, 2, 1 needs two calls.
		for(int i = 0; i < RoundBulletList.Count - 1; i++)
		{
			Ball ball1 = (Ball)RoundBulletList[i];
			Ball ball2 = (Ball)RoundBulletList[i + 1];
			
			float z1 = ball1.transform.position.y;
			if(ball1.HitWithPaddle)
			{
				z1 += 100f;
			}
			float z2 = ball2.transform.position.y;
			if(ball2.HitWithPaddle)
			{
				z2 += 100f;
			}
			
			if(z1 > z2)
			{
				RoundBulletList.RemoveAt(i);
				RoundBulletList.Insert(i, ball2);
				RoundBulletList.RemoveAt(i + 1);
				RoundBulletList.Insert(i + 1, ball1);
			}
		}
	}


	// 星の生成
	public void GenerateStar()
	{
		Star star = Star.Request();
		if(star != null)
		{
			// Stars spawn at a random x from −3 to 3 at y −5.78; when Request returns null,
			// nothing spawns.
			star.Initialize(new Vector2(UnityEngine.Random.Range(-3f, 3f), -5.78f));
		}
	}
	
	
	// BGM再生
	public static void BgmStart()
	{
		// All three tracks are stopped first; the boss track plays when RoundSet is a multiple of
		// 15, e.g. 15 or 30, and the invader track otherwise.
		BgmStop();
		// 15ラウンドごとにボスBGM
		if(RoundSet % 15 != 0)
		{
			bgmInvader.Play();
		}
		else
		{
			bgmBoss.Play();
		}
	}
	// BGM停止
	public static void BgmStop()
	{
		bgmInvader.Stop();
		soundArkanoid.Stop();
		bgmBoss.Stop();
	}
	
	// スクロール位置の反映：
	public static void AdaptScroll(GameObject gameObject, Vector2 position)
	{
		// Turns a map position into a screen position by subtracting the scroll, e.g. y 12 with
		// scroll 10 lands at 2.
		position.y -= RoundScrollPosition;
		gameObject.transform.position = position;
	}
	
	public static void AdaptScrollDestroyCore(GameObject gameObject)
	{
		// Pooled objects go back to their pool by tag; an Enemy whose Kind is not 0 is left in
		// place, and any tag not listed is destroyed outright.
		switch(gameObject.tag)
		{
			case "Shadow":
			{
				Shadow shadowerObject = gameObject.GetComponent<Shadow>();
				Shadow.Release(shadowerObject);
			}
			break;
			case "Block":
			{
				Block blockObject = gameObject.GetComponent<Block>();
				Block.Release(blockObject);
			}
			break;
			case "BlockBreak":
			{
				BlockBreak blockBreakObject = gameObject.GetComponent<BlockBreak>();
				BlockBreak.Release(blockBreakObject);
			}
			break;
			case "InvaderSet":
			{
				InvaderSet invaderSetObject = gameObject.GetComponent<InvaderSet>();
				InvaderSet.Release(invaderSetObject);
			}
			break;
			case "Enemy":
			{
				Enemy enemyObject = gameObject.GetComponent<Enemy>();
				if(enemyObject.Kind == 0)
				{
					Invader invaderObject = (Invader)enemyObject;
					Invader.Release(invaderObject);
				}
			}
			break;
			case "Ball":
			{
				Ball ballObject = gameObject.GetComponent<Ball>();
				Ball.Release(ballObject);
			}
			break;
			case "BallIllusion":
			{
				BallIllusion ballIllusionObject = gameObject.GetComponent<BallIllusion>();
				BallIllusion.Release(ballIllusionObject);
			}
			break;
			case "Item":
			{
				Item itemObject = gameObject.GetComponent<Item>();
				Item.Release(itemObject);
			}
			break;
			case "ItemMessage":
			{
				ItemMessage itemMessageObject = gameObject.GetComponent<ItemMessage>();
				ItemMessage.Release(itemMessageObject);
			}
			break;
			case "ItemEffect":
			{
				ItemEffect itemEffectObject = gameObject.GetComponent<ItemEffect>();
				ItemEffect.Release(itemEffectObject);
			}
			break;
			case "ZoneDamage":
			{
				ZoneDamage zoneDamageObject = gameObject.GetComponent<ZoneDamage>();
				ZoneDamage.Release(zoneDamageObject);
			}
			break;
			case "Star":
			{
				Star starObject = gameObject.GetComponent<Star>();
				Star.Release(starObject);
			}
			break;
			case "StarChild":
			{
				StarChild starChildObject = gameObject.GetComponent<StarChild>();
				StarChild.Release(starChildObject);
			}
			break;
			case "Figure":
			{
				Figure figureObject = gameObject.GetComponent<Figure>();
				Figure.Release(figureObject);
			}
			break;
			case "FigureSet2":
			{
				FigureSet2 figureSetObject = gameObject.GetComponent<FigureSet2>();
				FigureSet2.Release(figureSetObject);
			}
			break;
			case "ScoreBonus":
			{
				ScoreBonus scoreBonusObject = gameObject.GetComponent<ScoreBonus>();
				ScoreBonus.Release(scoreBonusObject);
			}
			break;
			default:
				Destroy(gameObject);
			break;
		}
	}

	public static void AdaptScroll(GameObject gameObject, Vector2 position, float offsetY)
	{
		position.y -= RoundScrollPosition;
		gameObject.transform.position = position;
		// An object is removed once it leaves the CheckInsideGameScreen band on the side the
		// scroll is moving away from: while the scroll rises toward a higher target, below −5.68 −
		// offsetY; while it falls, above 3.9 + offsetY. With offsetY 0.5 and a rising scroll, y
		// −6.3 is removed and −6.1 kept; nothing is removed once the scroll has settled.
		if(RoundScrollTarget > RoundScrollPosition && position.y < -5.68f-offsetY || RoundScrollTarget < RoundScrollPosition && position.y > 3.9f+offsetY)
		{
			AdaptScrollDestroyCore(gameObject);
		}
	}
	public static bool AdaptScrollNoDestroy(GameObject gameObject, Vector2 position, float offsetY)
	{
		position.y -= RoundScrollPosition;
		gameObject.transform.position = position;
		// Same test without removal: true tells the caller the object has left the band.
		if(RoundScrollTarget > RoundScrollPosition && position.y < -5.68f-offsetY || RoundScrollTarget < RoundScrollPosition && position.y > 3.9f+offsetY)
		{
			return true;
		}
		return false;
	}
	
	public static void AdaptScroll(GameObject gameObject, Vector3 position)
	{
		position.y -= RoundScrollPosition;
		gameObject.transform.position = position;
	}
	/// <summary>
	/// Vector3 overload of the removing version; z passes through unchanged.
	/// </summary>
	public static void AdaptScroll(GameObject gameObject, Vector3 position, float offsetY)
	{
		position.y -= RoundScrollPosition;
		gameObject.transform.position = position;
		if(RoundScrollTarget > RoundScrollPosition && position.y < -5.68f-offsetY || RoundScrollTarget < RoundScrollPosition && position.y > 3.9f+offsetY)
		{
			AdaptScrollDestroyCore(gameObject);
		}
	}
	
	// 画面内かどうか
	public static bool CheckInsideGameScreen(GameObject gameObject)
	{
		// The band −5.68 ≤ y ≤ 3.9 matches the removal limits AdaptScroll uses at offset 0.
		return gameObject.transform.position.y <= 3.9f && gameObject.transform.position.y >= -5.68f;
	}
}
