/*
 * Boots the game and serves as a static hub that the rest of the program reads from. Awake runs
 * once on a persistent object. It sets runtime options, builds the random byte tables used by
 * EncodeValue/DecodeValue, loads preferences, allocates the attack and bullet definition slots and
 * creates the core prefabs; Start then opens the start scene. ReadConfig fills the global settings
 * and the id-keyed definition dictionaries from the main XML, and ReadConfigArea overwrites
 * per-area ball, attack and bullet values in place. Update advances a shared real-time clock in
 * 0.1-second steps and feeds it to energy recovery once the configuration is loaded. The remaining
 * static helpers cover encrypted file I/O, asset bundle lookups, list and string conversion,
 * easing curves, box hit tests and scene reloading when the daily reset time has passed.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Must sit on a scene object so that Awake, Start, Update and OnApplicationPause run; every other
/// member is static and can be used without an instance.
/// </summary>
public class CommonController : MonoBehaviour
{
		/// <summary>
		/// Production help, notice, credit, gacha, how-to-play, ranking and capture page addresses,
		/// each a compile-time constant.
		/// </summary>
		public const string HelpURL = "http://help.publisher.example/game/android/sp?lang=ja";
		public const string NoticeURL = "http://notice.publisher.example/game/android/document/notice?lang=ja";
		public const string CreditURL = "https://help.publisher.example/game/android/sp?contentId=10014756&lang=ja";
		public const string GachaURL = "https://help.publisher.example/game/android/categoryId/10002900/sp?lang=ja";
		public const string GachaRankURL = "https://help.publisher.example/game/android/sp?contentId=10014763&lang=ja";
		public const string HowToPlayURL = "https://help.publisher.example/game/android/categoryId/10002903/sp?lang=ja";
		public const string RankingGradeURL = "https://help.publisher.example/game/android/categoryId/10002915/sp?lang=ja";
		public const string CaptureURL = "http://publisher.example/ja/";

		/// <summary>
		/// Beta counterparts of the addresses above, one for one; CaptureURLBeta holds the same
		/// value as CaptureURL.
		/// </summary>
		public const string HelpURLBeta = "http://help.publisher-beta.example/game/android/sp?lang=ja";
		public const string NoticeURLBeta = "http://notice.publisher-beta.example/game/android/document/notice?lang=ja";
		public const string CreditURLBeta = "https://help.publisher-beta.example/game/android/sp?contentId=10004929&lang=ja";
		public const string GachaURLBeta = "https://help.publisher-beta.example/game/android/categoryId/10003037/sp?lang=ja";
		public const string GachaRankURLBeta = "https://help.publisher-beta.example/game/android/sp?contentId=10006119&lang=ja";
		public const string HowToPlayURLBeta = "https://help.publisher-beta.example/game/android/categoryId/10003041/sp?lang=ja";
		public const string RankingGradeURLBeta = "https://help.publisher-beta.example/game/android/categoryId/10003043/sp?lang=ja";
		public const string CaptureURLBeta = "http://publisher.example/ja/";


		/// <summary>
		/// Epoch in UTC kind; DateTimeToUnixTime subtracts from it and UnixTimeToDateTime adds
		/// seconds to it, so results carry UTC kind.
		/// </summary>
		public static System.DateTime UnixEpoch = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
	
		/// <summary>
		/// Shader names indexed by the MaterialType constants below: index 0 is MaterialTypeDefault
		/// and index 10 is MaterialTypeWithMaskB. The order of this array and those constants must
		/// change together.
		/// </summary>
		public static string[] MaterialName = new string[]{
				"Sprites/Default",
				"Sprites/Add",
				"Sprites/Mask",
				"Sprites/WithMask",
				"Particles/Additive",
				"Sprites/Mask2",
				"Sprites/WithMask2",
				"Sprites/Mask3",
				"Sprites/WithMask3",
				"Sprites/MaskB",
				"Sprites/WithMaskB",
		};
	
		public const int PlayerLevelMax = 200;														// プレイヤーのレベル最大値
		public const int UpgradeLevelMax = 200;														// 強化レベル最大値
		/// <summary>
		/// The integer values of these members match the Type numbers ReadConfig assigns from the
		/// "type" attribute (Charge 0, Decrease 1, Item 2), so a cast can be used as a key into
		/// UpgradeDefine; Count is 3.
		/// </summary>
		public enum UpgradeType { Charge, Decrease, Item, Count }									// 強化の種類
		public const int PaddleKindCountMax = 200;													// パドルの種類の最大数
		/// <summary>
		/// Caps how many comma-separated "levelmax" entries ReadConfig keeps for one paddle; the
		/// number read becomes LevelCapCount.
		/// </summary>
		public const int PaddleLevelCapCountMax = 20;												// パドルのレベルの刻み(cap)の最大数
		public const int PaddleLevelMax = 200;														// パドルのレベル最大値
		/// <summary>
		/// ReadConfig stops reading a paddle's "skill" list after this many ids.
		/// </summary>
		public const int PaddleSkillCount = 2;														// パドルのスキル所持数
	
		public const int AreaCount = 8;																// エリアの数
		public const int RoundCount = 150;															// ラウンドの数
		public const int AchivementCount = 100;														// 実績の数
		/// <summary>
		/// Caps the "map" list of a round in ReadConfig; the number actually read is stored in
		/// MapCount.
		/// </summary>
		public const int MapCountPerRound = 50;														// 1ラウンド中のMAP数最大値
		public const int StarCountPerRound = 3;														// 1ラウンド中のスター数
		public const int BoostKindCount = 30;														// ブーストの種類の最大数
		public const int BoostCountPerRound = 6;													// 1ラウンド中のブースト数
		public const int KeyPerArea = 3;															// エリアごとの鍵の数
	
		public const int RankingStageOpenNorma = 20;												// タイムアタックステージを開放する条件の値 : 累計メダル数
		public const int BoostItemOpenNorma = 10;													// タイムアタックステージでブーストアイテムを取得してよい条件の値 : 累計発生ブーストアイテム数
		public const int TutorialPlayedCount = 64;													// やりこみチュートリアルで遊んだ回数が何回に達したら解放されるか

		/// <summary>
		/// IV string installed on Encoder in Awake and passed to every LoadFile and SaveFile call,
		/// so a file can only be read back with the same value it was written with.
		/// </summary>
		public static string FileIV = "dd96d21886b49dfc";											// ファイル暗号AesIV

		//マテリアル設定
		public const int MaterialTypeDefault = 0;													//標準
		public const int MaterialTypeAdd = 1;														//加算
		public const int MaterialTypeMask = 2;														//マスク
		public const int MaterialTypeWithMask = 3;													//WithMask
		public const int MaterialTypePA = 4;														//パーティクル標準加算
		public const int MaterialTypeMask2 = 5;														//マスク_2面
		public const int MaterialTypeWithMask2 = 6;													//WithMask_2面
		public const int MaterialTypeMask3 = 7;														//マスク_3面
		public const int MaterialTypeWithMask3 = 8;													//WithMask_3面
		public const int MaterialTypeMaskB = 9;														//背景マスク_2面
		public const int MaterialTypeWithMaskB = 10;												//背景WithMask_2面

		// 変化曲線
		public const int CurveLinear = 0;															// 等速運動
		public const int CurveIncrease = 1;															// 増加曲線
		public const int CurveDecrease = 2;															// 減少曲線
		public const int CurveSmooth = 3;															// 加減速曲線
		public const int CurveHighSpeedRebound = 4;													// 高速リバウンド曲線

		// 条件
		public const int ConditionCount = 21;														// ワールド定数エリアの要素数
		public const int ConditionTimePlus = 1;														// TIME UP BREAK
		public const int ConditionSmashEasy = 4;													// SMASH EASY
		public const int ConditionSwitchOn = 5;														// SWITCH ON
		public const int ConditionAcceleDelete = 8;													// ACCELE DOWN DELETE
		public const int ConditionEnergyLossDelete = 10;											// ENERGY LOSS DELETE
		public const int ConditionChargeLossDelete = 11;											// CHARGE LOSS DELETE
		public const int ConditionTimeLossDelete = 12;												// TIME LOSS DELETE
		public const int ConditionScoreLossDelete = 13;												// SCORE LOSS DELETE
		public const int ConditionAntiStealth = 15;													// ANTI STEALTH

		public const float DotScaleDefine = 2.92f;
		/// <summary>
		/// Scale applied in ReadConfigArea to bullet speeds read from XML; for example, a
		/// configured speed of 10 becomes 10 × 0.0292 = 0.292.
		/// </summary>
		public const float SpeedBase = 0.0292f;
		public const int BannerTextureWidth = 526;
		public const int BannerTextureHeight = 140;

		/// <summary>
		/// Advanced only by Update, in steps of at least 0.1 seconds of real time, so it lags
		/// Time.realtimeSinceStartup by under 0.1 seconds.
		/// </summary>
		public static float ApplicationTime;														// ゲーム起動からの累積時間
		public static float ApplicationTimeOld;														// ゲーム起動からの累積時間(過去の累積時間)
		/// <summary>
		/// Raw realtimeSinceStartup samples; the gap between these two decides when Update commits
		/// another step to ApplicationTime.
		/// </summary>
		public static float ApplicationTimeMeasure;													// ゲーム起動からの累積時間(累積時間取得時間)
		public static float ApplicationTimeMeasureOld;												// ゲーム起動からの累積時間(過去の累積時間取得時間)
		/// <summary>
		/// Set by ResetUpdateTime to the next local midnight. Until then it keeps DateTime's
		/// default minimum, so LoadSceneMap's reset check would be true.
		/// </summary>
		public static System.DateTime UpdateTimeLogin;												// ログイン更新時間
		public static System.DateTime UpdateTimeRanking;											// ランキング更新時間

		public static Vector2 PixelCenter = new Vector2(352f, 568f);								// ゲームカメラ解像度の中央

		public static int DeleteChainKind = 0;														// ブロック消滅連鎖の起因
		public static int InvaderBlockHit = 1;														// インベーダーブロックのサイズ
		/// <summary>
		/// DevicePause follows the current pause state, while DevicePaused and DeviceResumed are
		/// only ever set to true by OnApplicationPause; in this class only Awake sets them back to
		/// false.
		/// </summary>
		public static bool DevicePause = false;														// デバイスの実行ステータス
		public static bool DevicePaused = false;													// 切り替えで止まった
		public static bool DeviceResumed = false;													// 切り替えから復帰した
		public static bool SystemPause = false;														// システムの実行ステータス
		public static bool SystemPauseTemp = false;													// システムの実行ステータス
		public static bool[] Condition = new bool[ConditionCount];									// ワールド条件
		/// <summary>
		/// Stays -1 until the first ReadConfigArea call completes. It is assigned only after the
		/// whole area file is parsed, so a parse exception leaves the previous value.
		/// </summary>
		public static int LastReadArea = -1;

		public static bool KeyEscape;																// エスケープキーの状態

		///////////////////////////////////////////////////////////////////////////////
		// 表示文字列
		public static GameObject LetterSetPrefab;													// 文字プレハブ
	
		///////////////////////////////////////////////////////////////////////////////
		// 設定
		public static float RankingTotalHighScore;													// ランキング最高得点
	
		/// <summary>
		/// Reset to false in Awake; Update passes elapsed time to energy recovery only while this
		/// is true.
		/// </summary>
		public static bool ConfigLoaded;															// 設定ファイルが読み込まれた
		/// <summary>
		/// These ball and bullet acceleration values come from the area file, so they reflect the
		/// area last passed to ReadConfigArea.
		/// </summary>
		public static float BallSpeed;																// ボールの基礎速度
		public static float BallAccelerateMax;														// ボールの最高速度
		public static float BallAccelerateTime;														// ボールの加速時間
		public static float BulletAccelerateMax;													// ボール弾の最高速度
		public static float BulletAccelerateTime;													// ボール弾の加速時間

		/// <summary>
		/// The slots are filled with objects once in Awake; ReadConfigArea then overwrites fields
		/// of the existing object at each XML id, never replacing the object.
		/// </summary>
		public static ConfigAttack[] ConfigAttackDefine = new ConfigAttack[ConfigAttackDefineCount];// 攻撃

	
		/// <summary>
		/// Same scheme as ConfigAttackDefine: allocated once in Awake and mutated in place by
		/// ReadConfigArea, indexed by bullet id.
		/// </summary>
		public static ConfigBullet[] ConfigBulletDefine = new ConfigBullet[ConfigBulletDefineCount];// ボール弾定義
	
		public static string ConfigVersion;															// コンフィグファイルのバージョン（更新年月日）
		public static float PowerBase;																// チャージ量計算用基礎
		public static float ShieldDecrease;															// ボール減少によるシールド値の減り具合
		/// <summary>
		/// Array fields like this one are sized by the number of comma-separated values in the XML
		/// attribute, so their length varies with the config file.
		/// </summary>
		public static float[] ShieldByItem;															// シールド値回復アイテムのシールド値
		public static float[] ChargeByItem;															// チャージ用アイテムのチャージ値
		public static float ChargeDecreaseTime;														// チャージ量減少の間隔(秒)
		public static int MedalByItem;																// チャージ用アイテムのメダル値
		public static float ParaboraBallPower;														// パラボラボールのチャージ値
		public static int[] CrystalShopProduct;														// クリスタルショップの個数
		public static int[] CrystalPriceByMoneyHot;													// クリスタルショップの価格
		public static int CrystalPerContinue;														// コンティニュー時のクリスタル単価
		public static int CrystalPerContinueRanking;												// コンティニュー時のクリスタル単価・ランキング
		public static int CrystalByReview;															// レビューを書いた時のクリスタル
		public static int[] EnergyMax;																// エネルギー最大値
		public static int[] EnergyShopProduct;														// エネルギーショップの個数
		public static int[] EnergyPriceByExchangeHot;												// エネルギーショップの価格
		public static float EnergyRecoverTime;														// エネルギー回復時間
		public static int[] EnergyRankingMax;														// エネルギー(ランキング)最大値
		public static int[] EnergyRankingShopProduct;												// エネルギー(ランキング)ショップの個数
		public static int[] EnergyRankingPriceByExchangeHot;										// エネルギー(ランキング)ショップの価格
		public static float EnergyRankingRecoverTime;												// エネルギー(ランキング)回復時間
		public static int[] MedalShopProduct;														// メダルショップの個数
		public static int[] MedalPriceByCrystalHot;													// メダルショップの価格
		public static int MedalCountByTimeLinePost;													// タイムラインのポストで獲得できるメダル数
		public static int MedalCountByFriendInform;													// 友達への情報送信で獲得できるメダル数
		public static float ContinueShieldRecover;													// コンティニュー時のシールド値
		public static int ContinueLimitRanking;														// ランキング条件でコンティニューできる上限
		public static int SendRecoverTime;															// エネルギー送信分の回復時間
		public static int SendEnergyPoint;															// エネルギー贈与ポイント
		public static int ReceiveEnergyPoint;														// エネルギー受領時に増えるエネルギーポイント
		public static int ReceiveBonusTime;															// エネルギー受領ボーナス時間
		public static int ReceiveBonusMedal;														// エネルギー受領ボーナスメダル
		public static int ReceiveBonusEnergyPoint;													// エネルギー受領ボーナスエネルギーポイント
		public static int RequestRecoverTime;														// エネルギー募集分の回復時間
		public static int KeyRequestRecoverTime;													// 鍵募集分の回復時間
		public static int MedalByInvite;															// 招待でもらえるメダル
		public static int EnergyPointByInvite;														// 招待でもらえるエナジーポイント
		public static int RankingRound;																// ランキングの番号
		public static int BombLife;																	// ボムの寿命
		public static float ExpAttenuation;															// 経験値減衰の逆数
		public static int MaxArea;																	// 最大エリア
	
		public static string EventURL0;																// 表示するイベントURL0
		public static string EventBanner0;															// 表示するイベントバナーURL0
		public static int EventType0;																// イベントタイプ0
		public static string EventURL1;																// 表示するイベントURL1
		public static string EventBanner1;															// 表示するイベントバナーURL1
		public static int EventType1;																// イベントタイプ1
		public static string EventURL2;																// 表示するイベントURL2
		public static string EventBanner2;															// 表示するイベントバナーURL2
		public static int EventType2;																// イベントタイプ2
		public static string EventURL3;																// 表示するイベントURL3
		public static string EventBanner3;															// 表示するイベントバナーURL3
		public static int EventType3;																// イベントタイプ3

		/// <summary>
		/// Read per area by ReadConfigArea; both multipliers feed GetChargeByReceive together with
		/// PowerBase from ReadConfig.
		/// </summary>
		public static float ChargePowerMultiply;													// チャージ増加の補正
		public static float ChargeByReceiveMultiply;												// アイテム受領時のチャージ増加の補正
	
		/// <summary>
		/// All of these dictionaries are null until ReadConfig runs and are replaced with new
		/// instances on every call.
		/// </summary>
		public static Dictionary<int, ConfigPaddle> PaddleDefine;									// パドル定義
		public static Dictionary<int, ConfigSkill> SkillDefine;										// スキル定義
		public static Dictionary<int, ConfigBoost> BoostDefine;										// ブースト定義
		/// <summary>
		/// Keyed by the parsed upgrade Type (0, 1 or 2), not by an id attribute.
		/// </summary>
		public static Dictionary<int, ConfigUpgrade> UpgradeDefine;									// 強化定義
		public static Dictionary<int, ConfigLoginBonus> LoginBonusDefine;							// ログインボーナス定義
		public static Dictionary<int, ConfigInvite> InviteDefine;									// 招待報酬定義
		public static Dictionary<int, ConfigRankingReward> RankingRewardDefine;						// ランキング報酬定義
		public static Dictionary<int, ConfigRankingRewardFriend> RankingRewardFriendDefine;			// ランキング報酬(全友達内)定義
		/// <summary>
		/// Keyed by the "date" attribute, so two missions with the same date make ReadConfig throw.
		/// </summary>
		public static Dictionary<int, ConfigDailyMission> DailyMissionDefine;						// デイリーミッション定義
		public static Dictionary<int, ConfigAchievement> AchievementDefine;							// 実績定義
		/// <summary>
		/// Keyed by area number; round definitions below are keyed by the round's "id".
		/// </summary>
		public static Dictionary<int, ConfigAreaGate> AreaGateDefine;								// 次のエリアに行くための条件定義
		public static Dictionary<int, ConfigRound> RoundDefine;										// ゲームラウンド定義
		public static Dictionary<int, ConfigCoinList> CoinListDefine;								// 獲得リストよりコイン定義
		public static Dictionary<int, ConfigItemList> ItemListDefine;								// 獲得リストよりアイテム定義
		/// <summary>
		/// Upper bound on attack and bullet ids in the area files; ReadConfigArea indexes the
		/// arrays directly with the XML id, so ids must lie in 0 to 299.
		/// </summary>
		public const int ConfigAttackDefineCount = 300;												// 攻撃の定義
		public const int ConfigBulletDefineCount = 300;												// ボール弾定義の定義
															
		// ユーザーさん
		public static InfoUser HelpUser;															// ヘルプに使う適当なユーザー
	
		// アイテム
		public const int ItemSizeSmall = 0;
		/// <summary>
		/// Size values are used as array indices 0 to 2 in GetItemTexture, so any other value
		/// throws there.
		/// </summary>
		public const int ItemSizeMiddle = 1;
		public const int ItemSizeLarge = 2;
		/// <summary>
		/// Item kind values select a case in GetItemTexture; kinds with no case leave its default
		/// outputs.
		/// </summary>
		public const int ItemKindCrystal = 1;
		public const int ItemKindMedal = 2;
		public const int ItemKindEp = 3;
		public const int ItemKindEnergy = 4;
		public const int ItemKindRankingEnergy = 5;
		public const int ItemKindKey = 6;
		public const int ItemKindPaddle = 7;
		public const int ItemKindBoost0 = 8;
		public const int ItemKindBoost1 = 9;
		public const int ItemKindBoost2 = 10;
		public const int ItemKindBoost3 = 11;
		public const int ItemKindBoost4 = 12;
		public const int ItemKindBoost5 = 13;

		public static bool IsRankingRound = false;													// タイムアタック
		public static int ContinueLeft;																// コンティニューの残り回数
	
		/// <summary>
		/// Number of random XOR bytes generated in Awake; EncodeValue and DecodeValue use the first
		/// 4 (int, float) or 8 (long) of them.
		/// </summary>
		const int codeByteCount = 64;																// 難読化の最大バイト数
		/// <summary>
		/// Scratch byte buffer; each Encode/Decode call replaces it with the byte array of the
		/// value being processed.
		/// </summary>
		private static byte[] codeBytes = new byte[codeByteCount];									// 難読化の集合
		/// <summary>
		/// Maps byte position to a random XOR byte drawn once per launch in Awake.
		/// </summary>
		private static Dictionary<byte, byte> codeFilter = new Dictionary<byte, byte>();			// 難読化の手法
		/// <summary>
		/// Random byte permutation built in Awake; together with codeInverse it lets DecodeValue
		/// undo EncodeValue.
		/// </summary>
		private static Dictionary<byte, byte> codeChange = new Dictionary<byte, byte>();			// 難読化の置き換え
		/// <summary>
		/// Inverse of codeChange: codeInverse[codeChange[b]] == b for every byte b.
		/// </summary>
		private static Dictionary<byte, byte> codeInverse = new Dictionary<byte, byte>();			// 難読化の置き換え

		/// <summary>
		/// Becomes true only when the InitializePools coroutine has stepped past its last pool.
		/// </summary>
		public static bool InitializePoolsCompleted;												// ブロックと画像以外のオブジェクトプールのロードが終わった
		/// <summary>
		/// Set at the end of InitializePoolsBlocking, which creates its pools in one call.
		/// </summary>
		public static bool InitializePoolsBlockingCompleted;										// ブロックと画像のオブジェクトプールのロードが終わった
		public static bool ProloguePlayed;															// オープニング演出

		/// <summary>
		/// Set in Awake from Application.platform; GetVersion, GetAvailableDiskSize and the
		/// analytics SDK toggle all branch on it, so it must be set before they run.
		/// </summary>
		public static bool RunningOnEditor;															// エディタで起動した
		
		/// <summary>
		/// Analytics SDK toggle, enabled only when not running in the editor; OnApplicationPause
		/// checks it before stopping or restarting the SDK.
		/// </summary>
		public static bool GrowthyEnable;															// Growthy
	
		///////////////////////////////////////////////////////////////////////////////
		// デバッグ設定
		public static bool DebugDevelopment = false;												// 0x01: ローカル調整モード
		public static bool DebugServer = false;														// 0x02: サーバ接続
		public static bool DebugPublicity = false;													// 0x04: パブリシティロゴ表示
		public static bool DebugTitle = false;														// 0x08: タイトルロゴ表示
		public static bool DebugWaveFlag = false;													// 0x10: ウェーブフラグ設定
		public static bool DebugScenarioSkip = false;												// 0x20: シナリオスキップ
		public static bool DebugAssetBundle = false;												// 0x40: アセットバンドルから取得する
	
		///////////////////////////////////////////////////////////////////////////////
		// アセットバンドル
		public static Dictionary<string, AssetBundle> AssetBundleList = new Dictionary<string, AssetBundle>();

		/// <summary>
		/// Runs once when the bootstrap object is created and prepares the shared static state that
		/// the rest of the game reads.
		/// </summary>
		void Awake()
		{
				// Keeps this object, and with it Update and OnApplicationPause, alive across every
				// Application.LoadLevel call.
				DontDestroyOnLoad(gameObject);

				Application.targetFrameRate = 60;													// 60FPS
				System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;	// 数値は端末の地域によらず「.」区切りで読む

				// Computed before the version, disk and SDK calls below because each of them
				// branches on it.
				RunningOnEditor = Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor;

				// All four clock fields start equal, so the first Update measures elapsed time
				// from this moment.
				ApplicationTime = ApplicationTimeOld = ApplicationTimeMeasureOld = ApplicationTimeMeasure = Time.realtimeSinceStartup;
				KeyEscape = false;

				Input.multiTouchEnabled = false;

				// The SDK is initialized only off-editor.
				GrowthyEnable = ! RunningOnEditor;
				if( GrowthyEnable ){
					Growthy.Growthy.initialize( "", "" );
					Debug.Log( "@@@@@@@@ Growthy Initialize" );
				}

				MatPlugin.matInitializeWithTuneAdvertiserId("YOUR_ADVERTISER_ID", "YOUR_CONVERSION_KEY");
				MatPlugin.matMeasureSession();

				// Goes through the Android package manager on device and returns "0.0.0" in the
				// editor.
				Debug.Log( "App Version: " + GetVersion() );
				Debug.Log( "Available Disk Size: " + GetAvailableDiskSize() );


				// Encoder receives the IV here and also gets it per call in LoadFile and SaveFile.
				Encoder.AesIV = FileIV;
				// Starts from the identity table 0 to 255, which the swaps below reorder into a
				// random permutation.
				byte[] tempByte = new byte[256];
				for (int i = 0; i < 256; i++) {
						tempByte[i] = (byte)(i);
				}
				// Each step swaps two entries, so the table stays a permutation of all 256 byte
				// values; the order is random per launch.
				for (int i = 0; i < 256; i++) {
						int random = UnityEngine.Random.Range(0, 256);
						byte temp = tempByte[random];
						tempByte[random] = tempByte[i];
						tempByte[i] = temp;
				}
				// Stores the permutation in both directions so EncodeValue can substitute and
				// DecodeValue can undo the substitution. Because the tables are rebuilt randomly
				// each launch, values encoded in one run only decode correctly in that run.
				for (int i = 0; i < 256; i++) {
						codeChange.Add((byte)i, tempByte[i]);
						codeInverse.Add(tempByte[i], (byte)i);
				}
				// One random mask byte per position 0 to 63, also drawn fresh each launch.
				for (byte i = 0; i < codeByteCount; i++) {
						codeFilter.Add(i, (byte)UnityEngine.Random.Range(0, 256));
				}

				// Both pool groups are marked unloaded until InitializePools and
				// InitializePoolsBlocking run.
				InitializePoolsCompleted = false;
				InitializePoolsBlockingCompleted = false;
				TutorialDemo.Page = 0;


				// Preferences must be loaded before the InfoPlayer setters below touch the player
				// record.
				Preferences.LoadSetting();
				// Clears the ranking high score and the three pending energy differences on the
				// loaded player for this session.
				Preferences.InfoPlayer.Set_RankingHighScore(0);

				Preferences.InfoPlayer.Set_EnergyDifference(0);
				Preferences.InfoPlayer.Set_EnergyRankingDifference(0);
				Preferences.InfoPlayer.Set_EnergyPointDifference(0);

				// Configuration is marked unloaded, so Update skips energy recovery until it
				// becomes true again.
				ConfigLoaded = false;
				ProloguePlayed = false;

			FontLetterSet.InitializeFont();

				// Pre-allocates every attack and bullet slot so ReadConfigArea can fill them by id
				// without null checks.
				for (int i = 0; i < ConfigAttackDefineCount; i++) {
						ConfigAttackDefine[i] = new ConfigAttack();
				}

				for (int i = 0; i < ConfigBulletDefineCount; i++) {
						ConfigBulletDefine[i] = new ConfigBullet();
				}

				// Creates the block map controller and loading objects from Resources at startup.
				Instantiate(Resources.Load("Prefab/BlockMapControllerPrefab"));
				Instantiate(Resources.Load("Prefab/LoadingPrefab"));

				// Cached prefab used by GenerateLetterSet, which requires this to have run first.
				LetterSetPrefab = Resources.Load("Prefab/LetterSetPrefab") as GameObject;

				// Pause and resume flags start cleared; OnApplicationPause sets them later.
				DevicePause = false;
				DevicePaused = false;
				DeviceResumed = false;

				SystemPause = false;
				SystemPauseTemp = false;

		}
		
		//
		// 最初
		//
		void Start()
		{
				// Resets the start-scene entry mode and the login re-entry and logout flags before
				// the start scene opens.
				SceneStartController.EntryMode = 0;
				LineLogin.Reentry = false;
				LineLogin.LogOut = false;
				// Leaving the bootstrap scene works because Awake called DontDestroyOnLoad on this
				// object.
				Application.LoadLevel("SceneStart");
		}
		
		
		/// <summary>
		/// Commits real elapsed time into ApplicationTime in chunks of at least 0.1 seconds and
		/// hands each chunk to energy recovery.
		/// </summary>
		void Update()
		{
				// 時間とコンディション
				ApplicationTimeMeasure = Time.realtimeSinceStartup;
				// Time since the last commit, not since the last frame. At 60 FPS it grows by
				// about 0.0167 per frame and reaches 0.1 after about six frames.
				float deltaTime = ApplicationTimeMeasure - ApplicationTimeMeasureOld;

				// 0.1秒毎に加算時間をJobに
				if (deltaTime >= 0.1f) {
						// Moving the sample point only inside this branch lets short frames
						// accumulate until the 0.1-second threshold is crossed.
						ApplicationTimeMeasureOld = ApplicationTimeMeasure;
						
						ApplicationTime += deltaTime;

						// Equals the chunk just added, because ApplicationTimeOld is brought up to
						// ApplicationTime on every commit.
						deltaTime = ApplicationTime - ApplicationTimeOld;
						ApplicationTimeOld = ApplicationTime;

						// Energy recovery needs values from the loaded configuration, so it is
						// skipped until ConfigLoaded is set.
						if (ConfigLoaded) {
								Preferences.InfoPlayer.CheckRecoverEnergy(deltaTime);
								Preferences.InfoPlayer.CheckRecoverEnergyRanking(deltaTime);
						}
						
				}
		}

		/// <summary>
		/// Coroutine that creates the object pools one type per frame, so the work is spread over
		/// frames; it must be run with StartCoroutine or stepped by its caller, since calling it
		/// alone does no work.
		/// </summary>
		public static IEnumerator InitializePools()
		{
				BlockBreak.InitializePool();
				// Each yield hands control back for one frame before the next pool is created.
				yield return null;
				InvaderSet.InitializePool();
				yield return null;
				Invader.InitializePool();
				yield return null;
				InvaderBreak.InitializePool();
				yield return null;
				InvaderBreakDot.InitializePool();
				yield return null;
				Ball.InitializePool();
				yield return null;
				BallIllusion.InitializePool();
				yield return null;
				Item.InitializePool();
				yield return null;
				ItemMessage.InitializePool();
				yield return null;
				ItemEffect.InitializePool();
				yield return null;
				BombExplosion.InitializePool();
				yield return null;
				ZoneDamage.InitializePool();
				yield return null;
				Star.InitializePool();
				yield return null;
				StarChild.InitializePool();
				yield return null;
				Figure.InitializePool();
				yield return null;
				FigureSet2.InitializePool();
				yield return null;
				ScoreBonus.InitializePool();
				yield return null;
				EffectLight.InitializePool();
				yield return null;

				// Set only after the last pool exists, so other code can wait on this flag.
				InitializePoolsCompleted = true;

				yield return null;
		}

		/// <summary>
		/// Creates the texture-part and block pools in a single call with no yields, then raises
		/// its completion flag.
		/// </summary>
		public static void InitializePoolsBlocking() {
			
				TextureMapPartsGroup.InitializePool();
				TextureMapParts.InitializePool();
				Block.InitializePool();

				InitializePoolsBlockingCompleted = true;
		}

		/// <summary>
		/// Calls ReleaseAll on every pool from both the coroutine group and the blocking group; the
		/// pools themselves are not destroyed and can be reused.
		/// </summary>
		public static void ResetPools()
		{
				TextureMapPartsGroup.ReleaseAll();
				TextureMapParts.ReleaseAll();
				Block.ReleaseAll();
				BlockBreak.ReleaseAll();
				InvaderSet.ReleaseAll();
				Invader.ReleaseAll();
				InvaderBreak.ReleaseAll();
				InvaderBreakDot.ReleaseAll();
				Ball.ReleaseAll();
				BallIllusion.ReleaseAll();
				Item.ReleaseAll();
				ItemMessage.ReleaseAll();
				ItemEffect.ReleaseAll();
				BombExplosion.ReleaseAll();
				ZoneDamage.ReleaseAll();
				Star.ReleaseAll();
				StarChild.ReleaseAll();
				Figure.ReleaseAll();
				FigureSet2.ReleaseAll();
				ScoreBonus.ReleaseAll();
				EffectLight.ReleaseAll();
		}
				
				
		
		public static void LogPools()
		{
		}


		///////////////////////////////////////////////////////////////////////////////
		// ファイル処理
		public static void ReadConfig(string text)
		{
				// Every definition dictionary is replaced first, so a second call discards all
				// earlier definitions instead of merging with them.
				PaddleDefine = new Dictionary<int, ConfigPaddle>();
				SkillDefine = new Dictionary<int, ConfigSkill>();
				BoostDefine = new Dictionary<int, ConfigBoost>();
				UpgradeDefine = new Dictionary<int, ConfigUpgrade>();
				LoginBonusDefine = new Dictionary<int, ConfigLoginBonus>();
				InviteDefine = new Dictionary<int, ConfigInvite>();
				RankingRewardDefine = new Dictionary<int, ConfigRankingReward>();
				RankingRewardFriendDefine = new Dictionary<int, ConfigRankingRewardFriend>();
				DailyMissionDefine = new Dictionary<int, ConfigDailyMission>();
				AchievementDefine = new Dictionary<int, ConfigAchievement>();
				AreaGateDefine = new Dictionary<int, ConfigAreaGate>();
				RoundDefine = new Dictionary<int, ConfigRound>();
				CoinListDefine = new Dictionary<int, ConfigCoinList>();
				ItemListDefine = new Dictionary<int, ConfigItemList>();

				XmlDocument doc = new XmlDocument();
				// LoadXml throws on malformed text, leaving the fields assigned so far in place
				// and the dictionaries empty or partly filled.
				doc.LoadXml(text);

				// Expected shape: <config> holding family elements (version, setting, player,
				// paddle and so on) whose <value> or <element> children carry the data as
				// attributes. The family checks are separate ifs, so family order does not matter.
				XmlNodeList nodesConfig = doc.GetElementsByTagName("config");
				foreach (XmlNode nodeConfig in nodesConfig) {
						XmlNodeList nodesFamily = nodeConfig.ChildNodes;
						foreach (XmlNode nodeFamily in nodesFamily) {
								// Only the UpdateDate attribute is taken from the version value; a
								// later <value> overwrites an earlier one.
								if (nodeFamily.Name == "version") {
										XmlNodeList nodesElement = nodeFamily.ChildNodes;
										foreach (XmlNode nodeElement in nodesElement) {
												if (nodeElement.Name == "value") {
														XmlAttributeCollection attrs = nodeElement.Attributes;
														ConfigVersion = attrs.GetNamedItem("UpdateDate").Value;
												}
										}
								}
								// Every attribute read here must exist: GetNamedItem returns null
								// for a missing one and reading .Value then throws. float.Parse
								// relies on the invariant culture set in Awake.
								if (nodeFamily.Name == "setting") {
										XmlNodeList nodesElement = nodeFamily.ChildNodes;
										foreach (XmlNode nodeElement in nodesElement) {
												if (nodeElement.Name == "value") {
														XmlAttributeCollection attrs = nodeElement.Attributes;
														PowerBase = float.Parse(attrs.GetNamedItem("PowerBase").Value);
														ShieldDecrease = float.Parse(attrs.GetNamedItem("ShieldDecrease").Value);
														// Comma lists become arrays sized by their item
														// count; for example "5,10,20" becomes {5, 10, 20}.
														ShieldByItem = XmlAttributeToFloatArray(attrs, "ShieldByItem");
														ChargeByItem = XmlAttributeToFloatArray(attrs, "ChargeByItem");
														ChargeDecreaseTime = float.Parse(attrs.GetNamedItem("ChargeDecreaseTime").Value);
														MedalByItem = int.Parse(attrs.GetNamedItem("MedalByItem").Value);
														ParaboraBallPower = float.Parse(attrs.GetNamedItem("ParaboraBallPower").Value);
														CrystalShopProduct = XmlAttributeToIntArray(attrs, "CrystalShopProduct");
														CrystalPriceByMoneyHot = XmlAttributeToIntArray(attrs, "CrystalPriceByMoneyHot");
														CrystalPerContinue = int.Parse(attrs.GetNamedItem("CrystalPerContinue").Value);
														CrystalPerContinueRanking = int.Parse(attrs.GetNamedItem("CrystalPerContinueRanking").Value);
														CrystalByReview = int.Parse(attrs.GetNamedItem("CrystalByReview").Value);
														EnergyMax = XmlAttributeToIntArray(attrs, "EnergyMax");
														EnergyShopProduct = XmlAttributeToIntArray(attrs, "EnergyShopProduct");
														EnergyPriceByExchangeHot = XmlAttributeToIntArray(attrs, "EnergyPriceByExchangeHot");
														EnergyRecoverTime = float.Parse(attrs.GetNamedItem("EnergyRecoverTime").Value);
														EnergyRankingMax = XmlAttributeToIntArray(attrs, "EnergyRankingMax");
														EnergyRankingShopProduct = XmlAttributeToIntArray(attrs, "EnergyRankingShopProduct");
														EnergyRankingPriceByExchangeHot = XmlAttributeToIntArray(attrs, "EnergyRankingPriceByExchangeHot");
														EnergyRankingRecoverTime = float.Parse(attrs.GetNamedItem("EnergyRankingRecoverTime").Value);
														MedalShopProduct = XmlAttributeToIntArray(attrs, "MedalShopProduct");
														MedalPriceByCrystalHot = XmlAttributeToIntArray(attrs, "MedalPriceByCrystalHot");
														MedalCountByTimeLinePost = int.Parse(attrs.GetNamedItem("MedalCountByTimeLinePost").Value);
														MedalCountByFriendInform = int.Parse(attrs.GetNamedItem("MedalCountByFriendInform").Value);
														ContinueShieldRecover = float.Parse(attrs.GetNamedItem("ContinueShieldRecover").Value);
														ContinueLimitRanking = int.Parse(attrs.GetNamedItem("ContinueLimitRanking").Value);
														SendRecoverTime = int.Parse(attrs.GetNamedItem("SendRecoverTime").Value);
														SendEnergyPoint = int.Parse(attrs.GetNamedItem("SendEnergyPoint").Value);
														ReceiveEnergyPoint = int.Parse(attrs.GetNamedItem("ReceiveEnergyPoint").Value);
														ReceiveBonusTime = int.Parse(attrs.GetNamedItem("ReceiveBonusTime").Value);
														ReceiveBonusMedal = int.Parse(attrs.GetNamedItem("ReceiveBonusMedal").Value);
														ReceiveBonusEnergyPoint = int.Parse(attrs.GetNamedItem("ReceiveBonusEnergyPoint").Value);
														RequestRecoverTime = int.Parse(attrs.GetNamedItem("RequestRecoverTime").Value);
														KeyRequestRecoverTime = int.Parse(attrs.GetNamedItem("KeyRequestRecoverTime").Value);
														MedalByInvite = int.Parse(attrs.GetNamedItem("MedalByInvite").Value);
														EnergyPointByInvite = int.Parse(attrs.GetNamedItem("EnergyPointByInvite").Value);
														RankingRound = int.Parse(attrs.GetNamedItem("RankingRound").Value);
														BombLife = int.Parse(attrs.GetNamedItem("BombLife").Value);
														ExpAttenuation = float.Parse(attrs.GetNamedItem("ExpAttenuation").Value);
														MaxArea = int.Parse(attrs.GetNamedItem("MaxArea").Value);
														EventURL0 = attrs.GetNamedItem("EventURL0").Value;
														EventBanner0 = attrs.GetNamedItem("EventBanner0").Value;
														EventType0 = int.Parse(attrs.GetNamedItem("EventType0").Value);
														EventURL1 = attrs.GetNamedItem("EventURL1").Value;
														EventBanner1 = attrs.GetNamedItem("EventBanner1").Value;
														EventType1 = int.Parse(attrs.GetNamedItem("EventType1").Value);
														EventURL2 = attrs.GetNamedItem("EventURL2").Value;
														EventBanner2 = attrs.GetNamedItem("EventBanner2").Value;
														EventType2 = int.Parse(attrs.GetNamedItem("EventType2").Value);
														EventURL3 = attrs.GetNamedItem("EventURL3").Value;
														EventBanner3 = attrs.GetNamedItem("EventBanner3").Value;
														EventType3 = int.Parse(attrs.GetNamedItem("EventType3").Value);
												}
										}
								}
								if (nodeFamily.Name == "player") {
										XmlNodeList nodesElement = nodeFamily.ChildNodes;
										foreach (XmlNode nodeElement in nodesElement) {
												if (nodeElement.Name == "value") {
														XmlAttributeCollection attrs = nodeElement.Attributes;
														// Level tables are indexed by level, so slot 0 is
														// filled with 0 and the first listed value goes to
														// index 1.
														ConfigPlayer.LevelMax = int.Parse(attrs.GetNamedItem("levelmax").Value);
														string individual = attrs.GetNamedItem("exp").Value;
														int count = 0;
														ConfigPlayer.Exp[count++] = 0;
														foreach (string split in individual.Split(',')) {
																ConfigPlayer.Exp[count++] = int.Parse(split);
																// Stops once index PlayerLevelMax (200) has been
																// written, so at most 201 entries are stored,
																// including the leading zero.
																if (count > PlayerLevelMax) { break; }
														}
														individual = attrs.GetNamedItem("score").Value;
														count = 0;
														ConfigPlayer.Score[count++] = 0;
														foreach (string split in individual.Split(',')) {
																// Values are stored divided by 100; for example
																// "1250" becomes 12.5.
																ConfigPlayer.Score[count++] = float.Parse(split) / 100;
																if (count > PlayerLevelMax) { break; }
														}
												}
										}
								}
								// Each paddle <element> becomes a new ConfigPaddle added to
								// PaddleDefine under its id.
								if (nodeFamily.Name == "paddle") {
										XmlNodeList nodesElement = nodeFamily.ChildNodes;
										foreach (XmlNode nodeElement in nodesElement) {
												if (nodeElement.Name == "element") {
														var configPaddle = new ConfigPaddle();
														XmlAttributeCollection attrs = nodeElement.Attributes;
														configPaddle.Id = int.Parse(attrs.GetNamedItem("id").Value);
														configPaddle.Name = attrs.GetNamedItem("name").Value;
														configPaddle.Image = int.Parse(attrs.GetNamedItem("image").Value);
														configPaddle.Instruction = attrs.GetNamedItem("instruction").Value;
														configPaddle.Instruction2 = ReplaceEscape(attrs.GetNamedItem("instruction2").Value);
														// Maps the rank letter to its position in "CBAS": C
														// is 0, B 1, A 2, S 3; a letter outside that string
														// gives -1.
														configPaddle.Rank = "CBAS".IndexOf(attrs.GetNamedItem("rank").Value);
														string individual = attrs.GetNamedItem("levelmax").Value;
														int count = 0;
														// Keeps at most PaddleLevelCapCount entries,
														// starting at index 0 with no leading zero; for
														// example "20,40,60" stores three caps and sets
														// LevelCapCount to 3.
														foreach (string split in individual.Split(',')) {
																configPaddle.LevelMax[count++] = int.Parse(split);
																if (count == PaddleLevelCapCountMax) { break; }
														}
														configPaddle.LevelCapCount = count;
														individual = attrs.GetNamedItem("exp").Value;
														count = 0;
														// Exp uses the same leading-zero, level-indexed
														// layout as the player table, up to index
														// PaddleLevelMax.
														configPaddle.Exp[count++] = 0;
														foreach (string split in individual.Split(',')) {
																configPaddle.Exp[count++] = int.Parse(split);
																if (count > PaddleLevelMax) { break; }
														}
														individual = attrs.GetNamedItem("skill").Value;
														count = 0;
														// Reads at most PaddleSkillCount (2) skill ids;
														// extra values are ignored.
														foreach (string split in individual.Split(',')) {
																configPaddle.Skill[count++] = int.Parse(split);
																if (count == PaddleSkillCount) { break; }
														}
														individual = attrs.GetNamedItem("friend").Value;
														count = 0;
														// Friend ids are read up to PaddleKindCountMax
														// entries.
														foreach (string split in individual.Split(',')) {
																configPaddle.Friend[count++] = int.Parse(split);
																if (count == PaddleKindCountMax) { break; }
														}
														// Dictionary.Add throws on a repeated id, so paddle
														// ids must be unique in the file.
														PaddleDefine.Add(configPaddle.Id, configPaddle);
												}
										}
								}
								if (nodeFamily.Name == "skill") {
										XmlNodeList nodesElement = nodeFamily.ChildNodes;
										foreach (XmlNode nodeElement in nodesElement) {
												if (nodeElement.Name == "element") {
														var configSkill = new ConfigSkill();
														XmlAttributeCollection attrs = nodeElement.Attributes;
														configSkill.Id = int.Parse(attrs.GetNamedItem("id").Value);
														configSkill.Name = attrs.GetNamedItem("name").Value;
														configSkill.Instruction = ReplaceEscape(attrs.GetNamedItem("instruction").Value);
														configSkill.Function = 0;
														// Function names map to fixed codes 1 to 23; a name
														// not listed leaves Function at 0.
														string function = attrs.GetNamedItem("function").Value;
														switch (function) {
														case "ScoreMultiplyTako":		configSkill.Function = 1; break;
														case "ScoreMultiplyKani":		configSkill.Function = 2; break;
														case "ScoreMultiplyIka":		configSkill.Function = 3; break;
														case "ScoreMultiplyInvader":	configSkill.Function = 4; break;
														case "ScoreMultiplyUfo":		configSkill.Function = 5; break;
														case "ScoreMultiplyObject":		configSkill.Function = 6; break;
														case "ScoreMultiplyNormalBlock":	configSkill.Function = 7; break;
														case "ScoreMultiplySpecialBlock":	configSkill.Function = 8; break;
														case "ScoreMultiplyCombo":		configSkill.Function = 9; break;
														case "Expand":					configSkill.Function = 10; break;
														case "DamageDown":				configSkill.Function = 11; break;
														case "Barrier":					configSkill.Function = 12; break;
														case "Recover":					configSkill.Function = 13; break;
														case "BulletPowerUp":			configSkill.Function = 14; break;
														case "BallPowerUp":				configSkill.Function = 15; break;
														case "Magnet":					configSkill.Function = 16; break;
														case "BreakThrough":			configSkill.Function = 17; break;
														case "Vulcan":					configSkill.Function = 18; break;
														case "Catch":					configSkill.Function = 19; break;
														case "Slow":					configSkill.Function = 20; break;
														case "ScoreMultiplyTime":		configSkill.Function = 21; break;
														case "MedalMultiplyTime":		configSkill.Function = 22; break;
														case "Disruption":				configSkill.Function = 23; break;
														}
														// Only the exact string "on" counts as true.
														configSkill.Item = attrs.GetNamedItem("item").Value == "on";
														string individual = attrs.GetNamedItem("parameterA").Value;
														int count = 0;
														// Skill parameters are level-indexed like the exp
														// tables: a 0 at index 0, then up to PaddleLevelMax
														// values.
														configSkill.ParameterA[count++] = 0;
														foreach (string split in individual.Split(',')) {
																configSkill.ParameterA[count++] = float.Parse(split);
																if (count > PaddleLevelMax) { break; }
														}
														individual = attrs.GetNamedItem("parameterB").Value;
														count = 0;
														configSkill.ParameterB[count++] = 0;
														foreach (string split in individual.Split(',')) {
																configSkill.ParameterB[count++] = float.Parse(split);
																if (count > PaddleLevelMax) { break; }
														}
														SkillDefine.Add(configSkill.Id, configSkill);
												}
										}
								}
								if (nodeFamily.Name == "boost") {
										XmlNodeList nodesElement = nodeFamily.ChildNodes;
										foreach (XmlNode nodeElement in nodesElement) {
												if (nodeElement.Name == "element") {
														var configBoost = new ConfigBoost();
														XmlAttributeCollection attrs = nodeElement.Attributes;
														configBoost.Id = int.Parse(attrs.GetNamedItem("id").Value);
														configBoost.Name = attrs.GetNamedItem("name").Value;
														configBoost.Instruction = attrs.GetNamedItem("instruction").Value;
														configBoost.Function = 0;
														string function = attrs.GetNamedItem("function").Value;
														// Known boost functions get codes 1 to 6 or 900 to
														// 902; unknown names stay 0.
														switch (function) {
														case "LifeMultiply":			configBoost.Function = 1; break;
														case "Recover":					configBoost.Function = 2; break;
														case "BallPowerUp":				configBoost.Function = 3; break;
														case "Expand":					configBoost.Function = 4; break;
														case "ScoreMultiply":			configBoost.Function = 5; break;
														case "ExpMultiply":				configBoost.Function = 6; break;
														case "Vulcan":					configBoost.Function = 900; break;
														case "Slow":					configBoost.Function = 901; break;
														case "StartArkanoid":			configBoost.Function = 902; break;
														}
														string individual = attrs.GetNamedItem("parameter").Value;
														int count = 0;
														// Only the first two parameter values are kept, at
														// indices 0 and 1.
														foreach (string split in individual.Split(',')) {
																configBoost.Parameter[count++] = float.Parse(split);
																if (count == 2) { break; }
														}
														BoostDefine.Add(configBoost.Id, configBoost);
												}
										}
								}
								if (nodeFamily.Name == "upgrade") {
										XmlNodeList nodesElement = nodeFamily.ChildNodes;
										foreach (XmlNode nodeElement in nodesElement) {
												if (nodeElement.Name == "element") {
														var configUpgrade = new ConfigUpgrade();
														XmlAttributeCollection attrs = nodeElement.Attributes;
														string type = attrs.GetNamedItem("type").Value;
														// The type string is turned into the integer used as
														// the dictionary key below; UpgradeType's member
														// order matches these numbers.
														switch (type) {
														case "Charge":					configUpgrade.Type = 0; break;
														case "Decrease":				configUpgrade.Type = 1; break;
														case "Item":					configUpgrade.Type = 2; break;
														}
														configUpgrade.Name = attrs.GetNamedItem("name").Value;
														configUpgrade.Instruction = ReplaceEscape(attrs.GetNamedItem("instruction").Value);
														configUpgrade.LevelMax = int.Parse(attrs.GetNamedItem("levelmax").Value);
														string individual = attrs.GetNamedItem("price").Value;
														int count = 0;
														// Price and both parameter tables are level-indexed
														// with a 0 at index 0, up to index UpgradeLevelMax.
														configUpgrade.Price[count++] = 0;
														foreach (string split in individual.Split(',')) {
																configUpgrade.Price[count++] = int.Parse(split);
																if (count > UpgradeLevelMax) { break; }
														}
														individual = attrs.GetNamedItem("parameterA").Value;
														count = 0;
														configUpgrade.ParameterA[count++] = 0;
														foreach (string split in individual.Split(',')) {
																configUpgrade.ParameterA[count++] = float.Parse(split);
																if (count > UpgradeLevelMax) { break; }
														}
														individual = attrs.GetNamedItem("parameterB").Value;
														count = 0;
														configUpgrade.ParameterB[count++] = 0;
														foreach (string split in individual.Split(',')) {
																configUpgrade.ParameterB[count++] = float.Parse(split);
																if (count > UpgradeLevelMax) { break; }
														}
														// Keyed by Type, so two elements of the same type
														// make Add throw.
														UpgradeDefine.Add(configUpgrade.Type, configUpgrade);
												}
										}
								}
								if (nodeFamily.Name == "loginbonus") {
										XmlNodeList nodesElement = nodeFamily.ChildNodes;
										foreach (XmlNode nodeElement in nodesElement) {
												if (nodeElement.Name == "element") {
														var configLoginBonus = new ConfigLoginBonus();
														XmlAttributeCollection attrs = nodeElement.Attributes;
														configLoginBonus.Id = int.Parse(attrs.GetNamedItem("id").Value);
														// Start and end are parsed as long integers and
														// copied as they are; no time conversion happens
														// here.
														configLoginBonus.Start = long.Parse(attrs.GetNamedItem("startdate").Value);
														configLoginBonus.End = long.Parse(attrs.GetNamedItem("enddate").Value);
														string individual = attrs.GetNamedItem("kind").Value;
														// Kind and Count lists are appended without a length
														// limit; their items pair up by position.
														foreach (string split in individual.Split(',')) {
																configLoginBonus.Kind.Add(int.Parse(split));
														}
														individual = attrs.GetNamedItem("count").Value;
														foreach (string split in individual.Split(',')) {
																configLoginBonus.Count.Add(int.Parse(split));
														}
														LoginBonusDefine.Add(configLoginBonus.Id, configLoginBonus);
												}
										}
								}
								if (nodeFamily.Name == "invite") {
										XmlNodeList nodesElement = nodeFamily.ChildNodes;
										foreach (XmlNode nodeElement in nodesElement) {
												if (nodeElement.Name == "element") {
														var configInvite = new ConfigInvite();
														XmlAttributeCollection attrs = nodeElement.Attributes;
														configInvite.Id = int.Parse(attrs.GetNamedItem("id").Value);
														// Reward values for an invite step are copied as
														// they are; only the id serves as the key.
														configInvite.Count = int.Parse(attrs.GetNamedItem("count").Value);
														configInvite.Crystal = int.Parse(attrs.GetNamedItem("crystal").Value);
														configInvite.Medal = int.Parse(attrs.GetNamedItem("medal").Value);
														configInvite.EnergyPoint = int.Parse(attrs.GetNamedItem("energypoint").Value);
														configInvite.Paddle = int.Parse(attrs.GetNamedItem("paddle").Value);
														InviteDefine.Add(configInvite.Id, configInvite);
												}
										}
								}
								if (nodeFamily.Name == "rankingreward") {
										XmlNodeList nodesElement = nodeFamily.ChildNodes;
										foreach (XmlNode nodeElement in nodesElement) {
												if (nodeElement.Name == "element") {
														var configRankingReward = new ConfigRankingReward();
														XmlAttributeCollection attrs = nodeElement.Attributes;
														configRankingReward.Id = int.Parse(attrs.GetNamedItem("id").Value);
														// Each reward row covers the rank range from
														// startrank to endrank.
														configRankingReward.StartRank = int.Parse(attrs.GetNamedItem("startrank").Value);
														configRankingReward.EndRank = int.Parse(attrs.GetNamedItem("endrank").Value);
														configRankingReward.Crystal = int.Parse(attrs.GetNamedItem("crystal").Value);
														configRankingReward.Medal = int.Parse(attrs.GetNamedItem("medal").Value);
														RankingRewardDefine.Add(configRankingReward.Id, configRankingReward);
												}
										}
								}
								if (nodeFamily.Name == "rankingrewardfriend") {
										XmlNodeList nodesElement = nodeFamily.ChildNodes;
										foreach (XmlNode nodeElement in nodesElement) {
												if (nodeElement.Name == "element") {
														var configRankingReward = new ConfigRankingRewardFriend();
														XmlAttributeCollection attrs = nodeElement.Attributes;
														configRankingReward.Id = int.Parse(attrs.GetNamedItem("id").Value);
														// Rewards among friends use a single rank per row
														// instead of a range.
														configRankingReward.Rank = int.Parse(attrs.GetNamedItem("rank").Value);
														configRankingReward.Crystal = int.Parse(attrs.GetNamedItem("crystal").Value);
														configRankingReward.Medal = int.Parse(attrs.GetNamedItem("medal").Value);
														RankingRewardFriendDefine.Add(configRankingReward.Id, configRankingReward);
												}
										}
								}
								if (nodeFamily.Name == "dailymission") {
										XmlNodeList nodesElement = nodeFamily.ChildNodes;
										foreach (XmlNode nodeElement in nodesElement) {
												if (nodeElement.Name == "element") {
														var configDailyMission = new ConfigDailyMission();
														XmlAttributeCollection attrs = nodeElement.Attributes;
														configDailyMission.Date = int.Parse(attrs.GetNamedItem("date").Value);
														configDailyMission.Type = int.Parse(attrs.GetNamedItem("type").Value);
														string individual = attrs.GetNamedItem("parameter").Value;
														int count = 0;
														// Only the first two parameter values are kept.
														foreach (string split in individual.Split(',')) {
																configDailyMission.Parameter[count++] = float.Parse(split);
																if (count == 2) { break; }
														}
														configDailyMission.Medal = int.Parse(attrs.GetNamedItem("medal").Value);
														DailyMissionDefine.Add(configDailyMission.Date, configDailyMission);
												}
										}
								}
								if (nodeFamily.Name == "achievement") {
										XmlNodeList nodesElement = nodeFamily.ChildNodes;
										foreach (XmlNode nodeElement in nodesElement) {
												if (nodeElement.Name == "element") {
														var configAchievement = new ConfigAchievement();
														XmlAttributeCollection attrs = nodeElement.Attributes;
														configAchievement.Id = int.Parse(attrs.GetNamedItem("id").Value);
														// Type and up to two parameters are stored; the
														// meaning of a type is decided by the code that
														// reads AchievementDefine.
														configAchievement.Type = int.Parse(attrs.GetNamedItem("type").Value);
														string individual = attrs.GetNamedItem("parameter").Value;
														int count = 0;
														foreach (string split in individual.Split(',')) {
																configAchievement.Parameter[count++] = float.Parse(split);
																if (count == 2) { break; }
														}
														AchievementDefine.Add(configAchievement.Id, configAchievement);
												}
										}
								}
								if (nodeFamily.Name == "areagate") {
										XmlNodeList nodesElement = nodeFamily.ChildNodes;
										foreach (XmlNode nodeElement in nodesElement) {
												if (nodeElement.Name == "element") {
														var configAreaGate = new ConfigAreaGate();
														XmlAttributeCollection attrs = nodeElement.Attributes;
														// The "need" attributes become the Star, Crystal and
														// Key requirements for the area.
														configAreaGate.Area = int.Parse(attrs.GetNamedItem("area").Value);
														configAreaGate.MaxRound = int.Parse(attrs.GetNamedItem("maxround").Value);
														configAreaGate.Star = int.Parse(attrs.GetNamedItem("needstar").Value);
														configAreaGate.Crystal = int.Parse(attrs.GetNamedItem("needcrystal").Value);
														configAreaGate.Key = int.Parse(attrs.GetNamedItem("needkey").Value);
														AreaGateDefine.Add(configAreaGate.Area, configAreaGate);
												}
										}
								}
								if (nodeFamily.Name == "round") {
										XmlNodeList nodesElement = nodeFamily.ChildNodes;
										foreach (XmlNode nodeElement in nodesElement) {
												if (nodeElement.Name == "element") {
														var configRound = new ConfigRound();
														XmlAttributeCollection attrs = nodeElement.Attributes;
														configRound.Round = int.Parse(attrs.GetNamedItem("id").Value);
														configRound.Area = int.Parse(attrs.GetNamedItem("area").Value);
														string individual = attrs.GetNamedItem("map").Value;
														int count = 0;
														// Up to MapCountPerRound map ids; MapCount records
														// how many were read, which callers need because
														// slots beyond it are not written.
														foreach (string split in individual.Split(',')) {
																configRound.Map[count++] = int.Parse(split);
																if (count == MapCountPerRound) { break; }
														}
														configRound.MapCount = count;
														configRound.Time = float.Parse(attrs.GetNamedItem("time").Value);
														// The "life" attribute is stored in Shield.
														configRound.Shield = float.Parse(attrs.GetNamedItem("life").Value);
														individual = attrs.GetNamedItem("star").Value;
														count = 0;
														foreach (string split in individual.Split(',')) {
																// Star thresholds are parsed as long, at most
																// StarCountPerRound of them.
																configRound.Star[count++] = long.Parse(split);
																if (count == StarCountPerRound) { break; }
														}
														individual = attrs.GetNamedItem("boost").Value;
														count = 0;
														foreach (string split in individual.Split(',')) {
																// At most BoostCountPerRound boost ids are kept.
																configRound.Boost[count++] = int.Parse(split);
																if (count == BoostCountPerRound) { break; }
														}
														configRound.Medal = int.Parse(attrs.GetNamedItem("medal").Value);
														configRound.PlayerExp = int.Parse(attrs.GetNamedItem("playerexp").Value);
														configRound.PaddleExp = int.Parse(attrs.GetNamedItem("paddleexp").Value);
														configRound.Crystal = int.Parse(attrs.GetNamedItem("crystal").Value);
														RoundDefine.Add(configRound.Round, configRound);
												}
										}
								}
						}
				}
		} // ReadConfig();


		/// <summary>
		/// Loads one area's XML and overwrites the ball settings and the attack and bullet slots
		/// named in it; slots the file does not mention keep values from earlier reads.
		/// </summary>
		public static void ReadConfigArea(int area)
		{
				TextAsset textAsset;
				// With RoundData 0 the file comes from the "level" asset bundle, otherwise from
				// Resources. LoadTextAsset returns null when that bundle is not in
				// AssetBundleList, so it must be registered before this path is used.
				if (Preferences.RoundData == 0) {
						textAsset = LoadTextAsset("level", "configarea" + area);
				} else {
						textAsset = Resources.Load("Level/configarea" + area) as TextAsset;
				}

				XmlDocument doc = new XmlDocument();
				doc.LoadXml(textAsset.text);

				XmlNodeList nodesConfig = doc.GetElementsByTagName("config");
				foreach (XmlNode nodeConfig in nodesConfig) {
						XmlNodeList nodesFamily = nodeConfig.ChildNodes;
						foreach (XmlNode nodeFamily in nodesFamily) {
								// Family names are tested as an else-if chain here, unlike
								// ReadConfig, and families with other names are skipped.
								if (nodeFamily.Name == "setting") {
										XmlNodeList nodesElement = nodeFamily.ChildNodes;
										foreach (XmlNode nodeElement in nodesElement) {
												if (nodeElement.Name == "value") {
														XmlAttributeCollection attrs = nodeElement.Attributes;
														ChargePowerMultiply = float.Parse(attrs.GetNamedItem("ChargePowerMultiply").Value);
														ChargeByReceiveMultiply = float.Parse(attrs.GetNamedItem("ChargeByReceiveMultiply").Value);
														BallSpeed = float.Parse(attrs.GetNamedItem("BallSpeed").Value);
														BallAccelerateMax = float.Parse(attrs.GetNamedItem("BallAccelerateMax").Value);
														BallAccelerateTime = float.Parse(attrs.GetNamedItem("BallAccelerateTime").Value);
														BulletAccelerateMax = float.Parse(attrs.GetNamedItem("BulletAccelerateMax").Value);
														BulletAccelerateTime = float.Parse(attrs.GetNamedItem("BulletAccelerateTime").Value);
												}
										}
								} else
								if (nodeFamily.Name == "attack") {
										XmlNodeList nodesElement = nodeFamily.ChildNodes;
										foreach (XmlNode nodeElement in nodesElement) {
												if (nodeElement.Name == "element") {
														XmlAttributeCollection attrs = nodeElement.Attributes;
														// The id indexes ConfigAttackDefine directly, so it
														// must be between 0 and ConfigAttackDefineCount - 1.
														int id = int.Parse(attrs.GetNamedItem("id").Value);
														// The existing object from Awake is modified through
														// this reference; nothing is stored back into the
														// array.
														ConfigAttack configAttack = ConfigAttackDefine[id];
														configAttack.BulletType = int.Parse(attrs.GetNamedItem("bullettype").Value);
														configAttack.BulletCount = int.Parse(attrs.GetNamedItem("bulletcount").Value);
														configAttack.BulletInterval = int.Parse(attrs.GetNamedItem("bulletinterval").Value);
														// Only the listed strings assign a value; any other
														// string leaves the field as set by an earlier area.
														string type = attrs.GetNamedItem("bulletangleresettype").Value;
														if (type == "normal") {
																configAttack.BulletAngleResetType = ConfigAttack.BulletAngleResetTypeNormal;
														} else
														if (type == "reverse") {
																configAttack.BulletAngleResetType = ConfigAttack.BulletAngleResetTypeReverse;
														} else
														if (type == "mirror") {
																configAttack.BulletAngleResetType = ConfigAttack.BulletAngleResetTypeMirror;
														}
														// Reset count, angle, angle speed and the interval
														// fields are parsed with no range checks.
														configAttack.BulletAngleResetCount = int.Parse(attrs.GetNamedItem("bulletangleresetcount").Value);
														type = attrs.GetNamedItem("bulletangletype").Value;
														if (type == "normal") {
																configAttack.BulletAngleType = ConfigAttack.BulletAngleTypeNormal;
														} else
														if (type == "symmetry") {
																configAttack.BulletAngleType = ConfigAttack.BulletAngleTypeSymmetry;
														}
														configAttack.BulletAngle = float.Parse(attrs.GetNamedItem("bulletangle").Value);
														configAttack.BulletAngleSpeed = float.Parse(attrs.GetNamedItem("bulletanglespeed").Value);
														configAttack.PreInterval = int.Parse(attrs.GetNamedItem("preinterval").Value);
														configAttack.AttackInterval = int.Parse(attrs.GetNamedItem("attackinterval").Value);
														configAttack.NextAttack = int.Parse(attrs.GetNamedItem("nextattack").Value);
												}
										}
								} else
								if (nodeFamily.Name == "bullet") {
										XmlNodeList nodesElement = nodeFamily.ChildNodes;
										foreach (XmlNode nodeElement in nodesElement) {
												if (nodeElement.Name == "element") {
														XmlAttributeCollection attrs = nodeElement.Attributes;
														// Bullet ids index ConfigBulletDefine directly and
														// must be below ConfigBulletDefineCount.
														int id = int.Parse(attrs.GetNamedItem("id").Value);
														ConfigBullet configBullet = ConfigBulletDefine[id];
														configBullet.Pattern = int.Parse(attrs.GetNamedItem("pattern").Value);
														// "function" is optional; without it the bullet has
														// function 0. A name outside the five listed keeps
														// the previous value.
														if (attrs.GetNamedItem("function") == null) {
																configBullet.Function = 0;
														} else {
																string function = attrs.GetNamedItem("function").Value;
																if (function == "divide2") {
																		configBullet.Function = 1;
																} else
																if (function == "divide4") {
																		configBullet.Function = 2;
																} else
																if (function == "explose") {
																		configBullet.Function = 3;
																} else
																if (function == "lockon") {
																		configBullet.Function = 4;
																} else
																if (function == "laser") {
																		configBullet.Function = 5;
																}
														}
														// AnimationType, AngleType, ReflectType and
														// WallHitAdjust are assigned only for their listed
														// strings; other strings keep the slot's earlier
														// value.
														string type = attrs.GetNamedItem("animationtype").Value;
														if (type == "normal") {
																configBullet.AnimationType = ConfigBullet.AnimationTypeNormal;
														} else
														if (type == "rotate") {
																configBullet.AnimationType = ConfigBullet.AnimationTypeRotate;
														}
														configBullet.Rotation = float.Parse(attrs.GetNamedItem("rotation").Value);
														configBullet.Power = float.Parse(attrs.GetNamedItem("power").Value);
														configBullet.Speed = float.Parse(attrs.GetNamedItem("speed").Value);
														configBullet.SpeedMax = float.Parse(attrs.GetNamedItem("speedmax").Value);
														configBullet.AccelerateTime = int.Parse(attrs.GetNamedItem("acceleratetime").Value);
														// The change-speed phase is optional. When
														// "changespeedmax" is present,
														// "changeacceleratetime" must be too.
														if (attrs.GetNamedItem("changespeedmax") == null) {
																configBullet.ChangeSpeedFlag = false;
																configBullet.ChangeSpeed = 0;
																configBullet.ChangeSpeedMax = 0;
																configBullet.ChangeAccelerateTime = 0;
														} else {
																configBullet.ChangeSpeedFlag = true;
																// The second phase starts from the raw first-phase
																// maximum, before scaling; ChangeSpeed is multiplied
																// by SpeedBase further down, like SpeedMax.
																configBullet.ChangeSpeed = configBullet.SpeedMax;
																configBullet.ChangeSpeedMax = float.Parse(attrs.GetNamedItem("changespeedmax").Value);
																configBullet.ChangeAccelerateTime = int.Parse(attrs.GetNamedItem("changeacceleratetime").Value);
														}
														type = attrs.GetNamedItem("angletype").Value;
														if (type == "normal") {
																configBullet.AngleType = ConfigBullet.AngleTypeNormal;
														} else
														if (type == "aimcenter") {
																configBullet.AngleType = ConfigBullet.AngleTypeAimCenter;
														} else
														if (type == "aimside") {
																configBullet.AngleType = ConfigBullet.AngleTypeAimSide;
														}
														configBullet.AngleSpeedMax = float.Parse(attrs.GetNamedItem("anglespeedmax").Value);
														type = attrs.GetNamedItem("reflecttype").Value;
														if (type == "normal") {
																configBullet.ReflectType = ConfigBullet.ReflectTypeNormal;
														} else
														if (type == "immediate") {
																configBullet.ReflectType = ConfigBullet.ReflectTypeImmediate;
														}
														configBullet.ReflectAngle = float.Parse(attrs.GetNamedItem("reflectangle").Value);
														type = attrs.GetNamedItem("wallhitadjust").Value;
														if (type == "yes") {
																configBullet.WallHitAdjust = true;
														} else
														if (type == "no") {
																configBullet.WallHitAdjust = false;
														}
														// A non-rotating bullet discards the configured
														// rotation.
														if (configBullet.AnimationType == ConfigBullet.AnimationTypeNormal) {
																configBullet.Rotation = 0;
														}
														// Speeds are converted from config units to movement
														// units; for example, speed 10 and speedmax 30
														// become 0.292 and 0.876.
														configBullet.Speed *= SpeedBase;
														configBullet.SpeedMax *= SpeedBase;
														// Acceleration is the speed change per time step;
														// with 0.292 to 0.876 over 20 steps it is 0.0292. It
														// is computed before the swap below, so it is
														// negative when the bullet slows down.
														if (configBullet.AccelerateTime == 0) {
																configBullet.Acceleration = 0;
														} else {
																configBullet.Acceleration = (configBullet.SpeedMax - configBullet.Speed) / configBullet.AccelerateTime;
														}
														// Orders the pair so that SpeedMin <= SpeedMax; for
														// speed 30 and speedmax 10 the result is SpeedMin
														// 0.292 and SpeedMax 0.876, with the negative
														// acceleration kept.
														if (configBullet.Speed <= configBullet.SpeedMax) {
																configBullet.SpeedMin = configBullet.Speed;
														} else {
																configBullet.SpeedMin = configBullet.SpeedMax;
																configBullet.SpeedMax = configBullet.Speed;
														}
														// The second phase gets the same scaling,
														// acceleration and ordering rules. With no
														// changespeedmax, everything is 0 and the
														// acceleration stays 0.
														configBullet.ChangeSpeed *= SpeedBase;
														configBullet.ChangeSpeedMax *= SpeedBase;
														if (configBullet.ChangeAccelerateTime == 0) {
																configBullet.ChangeAcceleration = 0;
														} else {
																configBullet.ChangeAcceleration = (configBullet.ChangeSpeedMax - configBullet.ChangeSpeed) / configBullet.ChangeAccelerateTime;
														}
														if (configBullet.ChangeSpeed <= configBullet.ChangeSpeedMax) {
																configBullet.ChangeSpeedMin = configBullet.ChangeSpeed;
														} else {
																configBullet.ChangeSpeedMin = configBullet.ChangeSpeedMax;
																configBullet.ChangeSpeedMax = configBullet.ChangeSpeed;
														}
												}
										}
								}
						}
				}

				// Recorded only after the whole file has been applied.
				LastReadArea = area;
		}
		
		
		
		
		/// <summary>
		/// Parses a comma-separated attribute into an int array: a first pass counts the items and
		/// a second pass parses them. For example "3,5,8" gives {3, 5, 8}.
		/// </summary>
		public static int[] XmlAttributeToIntArray(XmlAttributeCollection attrs, string name)
		{
				string individual = attrs.GetNamedItem(name).Value;
				int count = 0;
				// Counting first lets the array be allocated at its exact size before parsing.
				foreach (string split in individual.Split(',')) { count++; }
				int[] array = new int[count];
				count = 0;
				foreach (string split in individual.Split(',')) { array[count++] = int.Parse(split); }
				return array;
		}
		
		/// <summary>
		/// Float version of the same two-pass parse, using the invariant culture set in Awake.
		/// </summary>
		public static float[] XmlAttributeToFloatArray(XmlAttributeCollection attrs, string name)
		{
				string individual = attrs.GetNamedItem(name).Value;
				int count = 0;
				foreach (string split in individual.Split(',')) { count++; }
				float[] array = new float[count];
				count = 0;
				foreach (string split in individual.Split(',')) { array[count++] = float.Parse(split); }
				return array;
		}
		
		
		
		/// <summary>
		/// Reads path + "/" + name and decrypts it with FileIV. A missing file returns string.Empty
		/// instead of throwing.
		/// </summary>
		public static string LoadFile(string filePath, string fileName)
		{
				filePath += "/" + fileName;
				if (! File.Exists(filePath)) {
						return string.Empty;
				}
				// The whole file is read as text and handed to Encoder, so only files written by
				// SaveFile with the same IV can be read.
				return Encoder.AesDecrypt(File.ReadAllText(filePath), FileIV);
		}
		
		/// <summary>
		/// Encrypts the text with FileIV and overwrites path + "/" + name; it is the counterpart of
		/// LoadFile.
		/// </summary>
		public static void SaveFile(string filePath, string fileName, string text)
		{
				filePath += "/" + fileName;
				File.WriteAllText( filePath,Encoder.AesEncrypt(text, FileIV));
		}
		
		/// <summary>
		/// Deletes only when the file exists, so calling it for an absent file does nothing.
		/// </summary>
		public static void DeleteFile(string filePath, string fileName)
		{
				filePath += "/" + fileName;
				if (File.Exists(filePath)) {
						File.Delete(filePath);
				}
		}
		
		///////////////////////////////////////////////////////////////////////////////
		// プレイヤー情報、アップグレード情報
		public static int GetUpgradeLevel(int upgradeType)
		{
				ConfigUpgrade configUpgrade = UpgradeDefine[upgradeType];
				// Returns the player's stored level for this upgrade type.
				return Preferences.InfoPlayer.Get_UpgradeLevel(upgradeType);
		}

		/// <summary>
		/// Looks up parameter A at the player's current level; level 0 reads the 0 that ReadConfig
		/// places at index 0.
		/// </summary>
		public static float GetUpgradeParameterA(int upgradeType)
		{
				ConfigUpgrade configUpgrade = UpgradeDefine[upgradeType];
				int level = Preferences.InfoPlayer.Get_UpgradeLevel(upgradeType);
				// The stored level is used directly as the index, so it must not exceed the number
				// of values ReadConfig filled.
				return configUpgrade.ParameterA[level];
		}
		
		/// <summary>
		/// Same lookup as GetUpgradeParameterA, for parameter B.
		/// </summary>
		public static float GetUpgradeParameterB(int upgradeType)
		{
				ConfigUpgrade configUpgrade = UpgradeDefine[upgradeType];
				int level = Preferences.InfoPlayer.Get_UpgradeLevel(upgradeType);
				return configUpgrade.ParameterB[level];
		}
		
		/// <summary>
		/// Scales the part of power above PowerBase by the area multiplier, then applies the
		/// receive multiplier and the Charge upgrade bonus (type 0). For example PowerBase 10,
		/// power 20, ChargePowerMultiply 1.5, ChargeByReceiveMultiply 2 and upgrade A 0.1 give (10
		/// + 10 × 1.5) × 2 × 1.1 = 55.
		/// </summary>
		public static float GetChargeByReceive(float power)
		{
				return (PowerBase + (power - PowerBase) * ChargePowerMultiply) * ChargeByReceiveMultiply * (1 + GetUpgradeParameterA(0));
		}


		///////////////////////////////////////////////////////////////////////////////
		// マニフェストから現在のバージョンの取得
		public static string GetVersion()
		{
				string versionName;
				// On device it walks the Android context through JNI (UnityPlayer activity, then
				// application context, then package manager) to read versionName; in the editor it
				// returns a fixed "0.0.0".
				if (! RunningOnEditor) {
						AndroidJavaClass jclass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
						AndroidJavaObject currentActivity = jclass.GetStatic<AndroidJavaObject>("currentActivity");
						AndroidJavaObject appContext = currentActivity.Call<AndroidJavaObject>("getApplicationContext");
						AndroidJavaObject pm = appContext.Call<AndroidJavaObject>("getPackageManager");
						// GET_ACTIVITIES is passed as the flags argument of getPackageInfo;
						// versionName is read from the result.
						AndroidJavaObject packageInfo = pm.Call<AndroidJavaObject>("getPackageInfo", appContext.Call<string>("getPackageName"), pm.GetStatic<int>("GET_ACTIVITIES"));
						versionName = packageInfo.Get<string>("versionName");
				} else {
						versionName = "0.0.0";
				}
				return versionName;
		}


		public static long GetAvailableDiskSize()
		{
				// Reports 0 in the editor.
				float disk = 0f;
				if (! RunningOnEditor) {
						AndroidJavaObject statFs = new AndroidJavaObject("android.os.StatFs", Application.temporaryCachePath);
						// Free bytes are block size times available block count on the volume
						// holding temporaryCachePath, computed in float and then cast to long.
						disk = (float)statFs.Call<int>("getBlockSize") * (float)statFs.Call<int>("getAvailableBlocks");
				}
				return (long)disk;
		}
		
		
		///////////////////////////////////////////////////////////////////////////////
		// アセットバンドルからのテキストファイル取得
		public static TextAsset LoadTextAsset(string assetName, string textName)
		{
				TextAsset textAsset = null;		
				// Returns null when no bundle is registered under assetName, so callers must
				// handle a null TextAsset.
				if (AssetBundleList.ContainsKey(assetName)) {
						textAsset = AssetBundleList[assetName].Load(textName, typeof(TextAsset)) as TextAsset;
				}
				return textAsset;
		}
		
		///////////////////////////////////////////////////////////////////////////////
		// アセットバンドルからのテクスチャ取得
		public static Sprite LoadSprite(string assetName)
		{
				Sprite sprite = null;
				if (AssetBundleList.ContainsKey(assetName)) {
						// This overload uses the same string as the bundle key and the sprite
						// name.
						sprite = AssetBundleList[assetName].Load(assetName, typeof(Sprite)) as Sprite;
				}
				return sprite;
		}

		public static Sprite LoadSprite(string assetName, string spriteName)
		{
				Sprite sprite = null;
				if (AssetBundleList.ContainsKey(assetName)) {
						// Bundle key and sprite name are given separately; the result is null when
						// the bundle is not registered.
						sprite = AssetBundleList[assetName].Load(spriteName, typeof(Sprite)) as Sprite;
				}
				return sprite;
		}
		
		///////////////////////////////////////////////////////////////////////////////
		// アセットバンドルからの音取得
		public static AudioClip LoadAudioClip(string assetName)
		{
				AudioClip audioClip = null;
				// The full name is kept for loading the clip, while assetName may be shortened
				// into the bundle key below.
				string search = assetName;
				// Names starting with "se" look up the bundle keyed by assetName.Left(4) but still
				// load the clip by its full name.
				if (assetName.Left(2) == "se") {
						assetName = assetName.Left(4);
				}
				if (AssetBundleList.ContainsKey(assetName)) {
						audioClip = AssetBundleList[assetName].Load(search, typeof(AudioClip)) as AudioClip;
				}
				return audioClip;
		}

		public static AudioClip LoadAudioClip(string assetName, string audioName)
		{
				AudioClip audioClip = null;
				// Clip lookup with an explicit bundle key; the result is null when the key is
				// absent.
				if (AssetBundleList.ContainsKey(assetName)) {
						audioClip = AssetBundleList[assetName].Load(audioName, typeof(AudioClip)) as AudioClip;
				}
				return audioClip;
		}

		///////////////////////////////////////////////////////////////////////////////
		// 読み込み
		public static IEnumerator ReadText(string path, Action<string> target)
		{
				// Coroutine: waits for the WWW request and then calls target exactly once.
				var www = new WWW(path);
				yield return www;
				// A failed request passes null to target instead of throwing.
				if (www.error != null) {
						target(null);
				} else {
						target(www.text);
				}
		}


		public static string ReadTextBlocking(string path)
		{
				var www = new WWW(path);
				// Spins until the request reports done, blocking the calling thread for the whole
				// transfer.
				while (! www.isDone) { }
				// Returns null on error, otherwise the response text.
				if (www.error != null) {
						return null;
				} else {
						return www.text;
				}
		}


		///////////////////////////////////////////////////////////////////////////////
		//	閾値チェック
		public static bool CheckThreshold(float currentValue, float previousValue, int checkValue)
		{
				// True only at the step where the integer part changes to checkValue. For example
				// 3.2 after 2.9 with checkValue 3 gives true; the next step, 3.5 after 3.2, gives
				// false because the integer part did not change.
				int current = (int)(currentValue);
				int previous = (int)(previousValue);
				return current != previous && current == checkValue;
		}		

		/// <summary>
		/// Same edge check on the integer parts taken modulo interval; for example with interval 5,
		/// 7.1 after 6.8 gives 2 and 1, so checkValue 2 matches once.
		/// </summary>
		public static bool CheckThreshold(float currentValue, float previousValue, int checkValue, int interval)
		{
				int current = (int)(currentValue) % interval;
				int previous = (int)(previousValue) % interval;
				return current != previous && current == checkValue;
		}		


		///////////////////////////////////////////////////////////////////////////////
		// 文字
		public static LetterSet GenerateLetterSet(Vector2 position, Vector2 scale, Color color, string message)
		{
				// Requires LetterSetPrefab, which Awake loads; the new object is initialized
				// before it is returned.
				GameObject gob = Instantiate(LetterSetPrefab) as GameObject;
				LetterSet letterSet = gob.GetComponent<LetterSet>();
				letterSet.Initialize(position, scale, color, message);
				return letterSet;		
		}



	
		///////////////////////////////////////////////////////////////////////////////
		// アイテムの種類から、テクスチャを取得
		public static void GetItemTexture(int kind, int size, out string textureName, out int textureNumber, out float textureScale)
		{
				// Defaults that remain when kind matches no case below: an empty name, number 0
				// and scale 1.
				textureName = string.Empty;
				textureNumber = 0;
				textureScale = 1;

				// Each case picks the name, number and scale from three-element arrays indexed by
				// size (ItemSizeSmall, Middle, Large).
				switch (kind) {
				// アイコンクリスタル
				case ItemKindCrystal:
						// Crystal uses the same icon number for all three sizes.
						textureName = new string[]{"icon_S", "icon_M", "icon_L"}[size];
						textureNumber = new[]{01, 01, 01}[size];
						textureScale = new[]{1.0f, 1.0f, 1.0f}[size];
						break;
				// アイコンメダル
				case ItemKindMedal:
						textureName = new string[]{"icon_S", "icon_M", "icon_L"}[size];
						textureNumber = new[]{00, 00, 00}[size];
						textureScale = new[]{1.0f, 1.0f, 1.0f}[size];
						break;
				// アイコンEP
				case ItemKindEp:
						textureName = new string[]{"icon_S", "icon_L", "icon_L"}[size];
						textureNumber = new[]{04, 04, 04}[size];
						textureScale = new[]{1.0f, 0.4f, 1.0f}[size];
						// For EP the middle size reuses the large sheet at 0.4 scale.
						break;
				// アイコンENERGY
				case ItemKindEnergy:
						textureName = new string[]{"icon_S", "icon_M", "icon_L"}[size];
						textureNumber = new[]{02, 02, 02}[size];
						textureScale = new[]{1.0f, 1.0f, 1.0f}[size];
						break;
				// アイコンENERGY_ranking
				case ItemKindRankingEnergy:
						textureName = new string[]{"icon_S", "icon_M", "icon_L"}[size];
						textureNumber = new[]{03, 03, 03}[size];
						textureScale = new[]{1.0f, 1.0f, 1.0f}[size];
						break;
				// アイコン鍵
				case ItemKindKey:
						textureName = new string[]{"icon_S", "icon_M", "icon_L"}[size];
						textureNumber = new[]{11, 05, 14}[size];
						textureScale = new[]{1.0f, 1.0f, 1.0f}[size];
						break;
				// アイコンパドル
				case ItemKindPaddle:
						textureName = new string[]{"icon_L", "icon_L", "icon_L"}[size];
						// Paddle icons always come from the large sheet, with smaller scales for
						// the small and middle sizes.
						textureNumber = new[]{ConditionAntiStealth, ConditionAntiStealth, ConditionAntiStealth}[size];
						textureScale = new[]{0.285f, 0.41f, 1.0f}[size];
						break;
				// ブーストスコア1.3倍
				case ItemKindBoost0:
						textureName = new string[]{"icon_M", "icon_M", "icon_M"}[size];
						textureNumber = new[]{9, 9, 9}[size];
						// Boost icons all use the middle sheet and change only their scale between
						// sizes.
						textureScale = new[]{0.7f, 1.0f, 2.45f}[size];
						break;
				// ブーストスコア1.5倍
				case ItemKindBoost1:
						textureName = new string[]{"icon_M", "icon_M", "icon_M"}[size];
						textureNumber = new[]{10, 10, 10}[size];
						textureScale = new[]{0.7f, 1.0f, 2.45f}[size];
						break;
				// ブーストEP1.5倍
				case ItemKindBoost2:
						textureName = new string[]{"icon_M", "icon_M", "icon_M"}[size];
						textureNumber = new[]{11, 11, 11}[size];
						textureScale = new[]{0.7f, 1.0f, 2.45f}[size];
						break;
				// ブーストチャージ2倍
				case ItemKindBoost3:
						textureName = new string[]{"icon_M", "icon_M", "icon_M"}[size];
						textureNumber = new[]{12, 12, 12}[size];
						textureScale = new[]{0.7f, 1.0f, 2.45f}[size];
						break;
				// ブーストボール大
				case ItemKindBoost4:
						textureName = new string[]{"icon_M", "icon_M", "icon_M"}[size];
						textureNumber = new[]{13, 13, 13}[size];
						textureScale = new[]{0.7f, 1.0f, 2.45f}[size];
						break;
				// ブーストボール減速
				case ItemKindBoost5:
						textureName = new string[]{"icon_M", "icon_M", "icon_M"}[size];
						textureNumber = new[]{14, 14, 14}[size];
						textureScale = new[]{0.7f, 1.0f, 2.45f}[size];
						break;
				}
		}


		public static long DateTimeToUnixTime(DateTime dateTime)
		{
				// Converts to UTC first, so local and UTC inputs for the same instant give the
				// same number. The cast to long drops fractional seconds.
				dateTime = dateTime.ToUniversalTime();
				return (long)dateTime.Subtract(UnixEpoch).TotalSeconds;
		}
	
		public static DateTime UnixTimeToDateTime(long unixTime)
		{
				// Returns a UTC-kind DateTime; call ToLocalTime when a local clock value is
				// needed.
				return UnixEpoch.AddSeconds(unixTime);
		}




		///////////////////////////////////////////////////////////////////////////////
		// 順番をランダムにして、重複なく取得する処理
		public static void InitializeRandomSequence(int length, ref int[] sequence, ref int pointer)
		{
				// Setting pointer to length forces the first GetRandomSequence call to build and
				// shuffle a new bag.
				sequence = new int[length];
				pointer = length;
		}
	

		/// <summary>
		/// Draws without repetition from a bag in which value i appears count[i] times; when the
		/// bag is used up it is refilled and shuffled again.
		/// </summary>
		public static int GetRandomSequence(int length, int[] sequence, ref int pointer, int[] count)
		{
				// The refill test uses sequence.Length while the fill uses length, so both must be
				// equal, as InitializeRandomSequence makes them.
				if (pointer >= sequence.Length) {
						// Slots not covered by the counts stay -1; for example length 4 with count
						// {2, 1} fills [0, 0, 1, -1], so -1 can be drawn.
						for (int i = 0; i < length; i++) {
								sequence[i] = -1;
						}
						int j = 0;
						// Fills in order of index until length slots are used, so when the counts
						// add up to more than length the higher indices are cut off.
						for (int i = 0; i < count.Length; i++) {
								for (int k = 0; k < count[i]; k++) {
										sequence[j++] = i;
										if (j == length) {
												break;
										}
								}
								if (j == length) {
										break;
								}
						}
						// Swaps each slot with a random slot over the whole range to mix the bag
						// before drawing starts.
						for (int i = 0; i < length; i++) {
								int r = UnityEngine.Random.Range(0, length);
								int temp = sequence[i];
								sequence[i] = sequence[r];
								sequence[r] = temp;
						}
						pointer = 0;
				}
				// Returns the current slot and advances, so length draws use up one shuffled bag.
				return sequence[pointer++];
		}




		///////////////////////////////////////////////////////////////////////////////
		// 文字列を配列変換
		public static int StringToIntArray(string str, int[] array)
		{
				// Parses up to array.Length comma-separated ints into the caller's array and
				// returns how many were written; extra values are ignored and slots beyond the
				// count are left unchanged.
				int count = 0;
				foreach (string split in str.Split(',')) {
						array[count++] = int.Parse(split);
						if (count == array.Length) {
								break;
						}
				}
				return count;
		}

		/// <summary>
		/// Long version of StringToIntArray with the same cutoff and count result.
		/// </summary>
		public static int StringToLongArray(string str, long[] array)
		{
				int count = 0;
				foreach (string split in str.Split(',')) {
						array[count++] = long.Parse(split);
						if (count == array.Length) {
								break;
						}
				}
				return count;
		}

		/// <summary>
		/// Appends every comma-separated int to the existing list without clearing it first.
		/// </summary>
		public static void StringToIntList(string str, List<int> list)
		{
				foreach (string split in str.Split(',')) {
						list.Add(int.Parse(split));
				}
		}

		/// <summary>
		/// Appends the raw pieces without trimming, so "a, b" adds "a" and " b".
		/// </summary>
		public static void StringToStringList(string str, List<string> list)
		{
				foreach (string split in str.Split(',')) {
						list.Add(split);
				}
		}


		///////////////////////////////////////////////////////////////////////////////
		// 配列変換を文字列
		public static string IntArrayToString(int[] array)
		{
				// Joins the values with commas and no trailing comma, so {1, 2, 3} gives "1,2,3"
				// and an empty array gives an empty string; StringToIntArray reads the result
				// back.
				string str = string.Empty;
				for (int count = 0; count < array.Length; count++) {
						str += string.Empty + array[count];
						if (count < array.Length - 1) {
								str += ",";
						}
				}
				return str;
		}
	


		public static string LongArrayToString(long[] array)
		{
				// Long version of IntArrayToString, readable by StringToLongArray.
				string str = string.Empty;
				for (int count = 0; count < array.Length; count++) {
						str += string.Empty + array[count];
						if (count < array.Length - 1) {
								str += ",";
						}
				}
				return str;
		}

	
		/// <summary>
		/// Turns "//" into a newline, "[" into the bell character '\a' and removes "]"; for example
		/// "A//[B]" becomes "A", a newline, '\a' and "B". ReadConfig applies it to instruction
		/// texts.
		/// </summary>
		public static string ReplaceEscape(string str)
		{
				str = str.Replace("//", "\n");
				str = str.Replace("[", "\a");
				str = str.Replace("]", string.Empty);
				return str;
		}


		///////////////////////////////////////////////////////////////////////////////
		// 値を難読化
		public static int DecodeValue(int value)
		{
				// Reverses EncodeValue byte by byte: XOR with the mask byte first, then map back
				// through the inverse permutation.
				codeBytes = BitConverter.GetBytes(value);
				for (byte i = 0; i < 4; i++) {
						// The order must mirror EncodeValue: encoding sends b to codeChange[b] ^
						// f, so decoding XORs with f to get codeChange[b] and then codeInverse
						// returns b.
						codeBytes[i] = (byte)(codeBytes[i] ^ codeFilter[i]);
						codeBytes[i] = (byte)(codeInverse[codeBytes[i]]);
				}
				return BitConverter.ToInt32(codeBytes, 0);
		}

		/// <summary>
		/// Replaces each of the four bytes with its permuted value and XORs it with the mask byte
		/// for that position; only values encoded in the current run can be decoded.
		/// </summary>
		public static int EncodeValue(int value)
		{
				codeBytes = BitConverter.GetBytes(value);
				for (byte i = 0; i < 4; i++) {
						codeBytes[i] = (byte)(codeChange[codeBytes[i]]);
						codeBytes[i] = (byte)(codeBytes[i] ^ codeFilter[i]);
				}
				return BitConverter.ToInt32(codeBytes, 0);
		}

		/// <summary>
		/// Works on the float's raw bytes, so the encoded result is just a bit pattern and is not
		/// meaningful as a number.
		/// </summary>
		public static float DecodeValue(float value)
		{
				codeBytes = BitConverter.GetBytes(value);
				for (byte i = 0; i < 4; i++) {
						codeBytes[i] = (byte)(codeBytes[i] ^ codeFilter[i]);
						codeBytes[i] = (byte)(codeInverse[codeBytes[i]]);
				}
				return BitConverter.ToSingle(codeBytes, 0);
		}

		/// <summary>
		/// Float version of the encoder over the four raw bytes.
		/// </summary>
		public static float EncodeValue(float value)
		{
				codeBytes = BitConverter.GetBytes(value);
				for (byte i = 0; i < 4; i++) {
						codeBytes[i] = (byte)(codeChange[codeBytes[i]]);
						codeBytes[i] = (byte)(codeBytes[i] ^ codeFilter[i]);
				}
				return BitConverter.ToSingle(codeBytes, 0);
		}

		/// <summary>
		/// The long versions cover eight bytes, using mask bytes 0 to 7.
		/// </summary>
		public static long DecodeValue(long value)
		{
				codeBytes = BitConverter.GetBytes(value);
				for (byte i = 0; i < 8; i++) {
						codeBytes[i] = (byte)(codeBytes[i] ^ codeFilter[i]);
						codeBytes[i] = (byte)(codeInverse[codeBytes[i]]);
				}
				return BitConverter.ToInt64(codeBytes, 0);
		}

		/// <summary>
		/// Long encoder over eight bytes, paired with the long DecodeValue.
		/// </summary>
		public static long EncodeValue(long value)
		{
				codeBytes = BitConverter.GetBytes(value);
				for (byte i = 0; i < 8; i++) {
						codeBytes[i] = (byte)(codeChange[codeBytes[i]]);
						codeBytes[i] = (byte)(codeBytes[i] ^ codeFilter[i]);
				}
				return BitConverter.ToInt64(codeBytes, 0);
		}

		/// <summary>
		/// Strings are passed through unchanged by both overloads.
		/// </summary>
		public static string DecodeValue(string value)
		{
				return value;
		}

		public static string EncodeValue(string value)
		{
				return value;
		}



		///////////////////////////////////////////////////////////////////////////////
		// 色
		public static void SetOpenScaleAndColor(GameObject gob, float level, float reaction)
		{
				// Scale follows a sine curve normalized so that level 0 gives 0 and level 1 gives
				// 1; with reaction 1, level 0.5 gives sin(π/4) ≈ 0.707. reaction must keep
				// sin(reaction·π/2) non-zero, because it is the divisor.
				float scale = Mathf.Sin(level * reaction * Mathf.PI / 2) / Mathf.Sin(reaction * Mathf.PI / 2);
				Vector2 scaleVector = new Vector2(scale, scale);
				Color color = new Color(1f, 1f, 1f, scale);
				
				gob.transform.localScale = scaleVector;
				SpriteRenderer spriteRenderer = gob.GetComponent<SpriteRenderer>();
				spriteRenderer.color = color;
				// The renderer is hidden only when the scale is exactly 0; the alpha above equals
				// the scale.
				gob.renderer.enabled = (scale != 0);
		}

	
	
		///////////////////////////////////////////////////////////////////////////////
		// 定数の変化
		public static float GetCurveRatio(int curve, float ratio)
		{
				// Maps a 0 to 1 progress value through the chosen easing shape; unknown curve ids
				// fall to default, which is treated as linear.
				switch (curve) {
				default:
				case CurveLinear:
						break;
	
				case CurveIncrease:
						// Starts slowly and ends fast: 0 gives 0, 0.5 gives 1 − 0.707 ≈ 0.293, and
						// 1 gives 2 − 1 = 1.
						ratio = ratio * 2 - Mathf.Sin(ratio * Mathf.PI / 2);
						break;
		
				case CurveDecrease:
						// Starts fast and ends slowly: 0.5 gives about 0.707.
						ratio = Mathf.Sin(ratio * Mathf.PI / 2);
						break;
			
				case CurveSmooth:
						// S-shaped ease in and out: 0, 0.5 and 1 give 0, 0.5 and 1.
						ratio = Mathf.Sin((ratio - 0.5f) * Mathf.PI) / 2 + 0.5f;
						break;

				// With x = 2.1·ratio, (x³ − 5x² + 8x) / 4.01 rises past 1 to about 1.034 near
				// ratio 0.635 (x = 4/3), dips to about 0.9975 near 0.952 (x = 2) and reaches about
				// 1.0002 just below 1; ratio 1 or more is returned unchanged.
				case CurveHighSpeedRebound:
						if (ratio < 1) {
								ratio *= 2.1f;
								ratio = Mathf.Pow(ratio, 3) - Mathf.Pow(ratio, 2) * 5 + (ratio * 8);
								ratio = ratio / 4.01f;
						}
						break;
				}
				return ratio;
		}
		
		/// <summary>
		/// Interpolates from start to end with the curved ratio; overshooting curves can go beyond
		/// end.
		/// </summary>
		public static float GetCurveValue(int curve, float ratio, float start, float end)
		{
				return start + ((end - start) * GetCurveRatio(curve, ratio));
		}
	
		public static Vector2 GetCurveValue(int curve, float ratio, Vector2 start, Vector2 end)
		{
				return start + ((end - start) * GetCurveRatio(curve, ratio));
		}
	
		/// <summary>
		/// Color arithmetic works per channel, including alpha.
		/// </summary>
		public static Color GetCurveValue(int curve, float ratio, Color start, Color end)
		{
				return start + ((end - start) * GetCurveRatio(curve, ratio));
		}

	

		
		///////////////////////////////////////////////////////////////////////////////
		// ヒット判定
		public static bool HitSquareWithPoint(Vector2 pos0, Vector2 pos1, Vector2 hit0)
		{
				// Point test: the box test with the second box at zero size.
				return HitSquareWithSquare(pos0, pos1, hit0, new Vector2(0, 0));
		}
	
		/// <summary>
		/// Center-based overlap test in which hit0 and hit1 act as half-widths and half-heights;
		/// for example centers (0,0) and (3,1) with half sizes (1,1) and (2.5,0.5) leave (−0.5,
		/// −0.5), which counts as a hit.
		/// </summary>
		public static bool HitSquareWithSquare(Vector2 pos0, Vector2 pos1, Vector2 hit0, Vector2 hit1)
		{
				// 自分と相手の位置の差
				Vector2 v = pos1 - pos0;
				Vector2 a = new Vector2(Mathf.Abs(v.x), Mathf.Abs(v.y));
				// Subtracting the combined half sizes leaves negative values only on overlapping
				// axes; exact edge contact gives 0 and is not a hit.
				a -= hit0 + hit1;
				return (a.x < 0) && (a.y < 0);
		}

		/// <summary>
		/// Same overlap test that also reports, on a hit, the direction from pos0 to pos1; spd is
		/// not used.
		/// </summary>
		public static bool HitSquareWithSquare(Vector2 pos0, Vector2 pos1, Vector2 spd, Vector2 hit0, Vector2 hit1, out float rad)
		{
				// ヒットチェック
				rad = 0;
				Vector2 v = pos1 - pos0;
				Vector2 a = new Vector2(Mathf.Abs(v.x), Mathf.Abs(v.y));
				a -= hit0 + hit1;
				if ((a.x < 0) && (a.y < 0)) {
						// Atan2(x, y) measures the angle from the +y axis toward +x, not from +x
						// as the usual Atan2(y, x) order does.
						rad = Mathf.Atan2(v.x, v.y);
						return true;
				}
				return false;
		}

		/// <summary>
		/// On overlap it moves pos0 backward along its velocity until one axis just separates, then
		/// gives the angle from the corrected pos0 to pos1.
		/// </summary>
		public static bool HitOutSquareWithSquare(ref Vector2 pos0, Vector2 pos1, Vector2 spd, Vector2 hit0, Vector2 hit1, out float rad)
		{
				rad = 0;
				
				// A stationary object is never pushed out and reports no hit, even when it
				// overlaps.
				if (spd.x == 0 && spd.y == 0) {
						return false;
				}
				
				// 自分と相手の位置の差
				Vector2 v = new Vector2();
				v = pos1 - pos0;
				Vector2 a = new Vector2(Mathf.Abs(v.x), Mathf.Abs(v.y));
				// Each component of a is now minus the overlap depth on that axis when the boxes
				// overlap.
				a -= hit0 + hit1;
				
				if ((a.x < 0) && (a.y < 0)) {
						float t;
						// With one velocity component at 0 only the other axis can be backed out,
						// which avoids dividing by zero.
						if (spd.x == 0) {
								t = Mathf.Abs(a.y / spd.y);
						} else
						if (spd.y == 0) {
								t = Mathf.Abs(a.x / spd.x);
						} else {
								// Takes the axis that needs less backing up; for speed (2,1) and
								// depths (0.5,0.3), t is 0.25 against 0.3, so pos0 moves back by
								// (0.5,0.25) and x just separates.
								float t0 = Mathf.Abs(a.x / spd.x);
								float t1 = Mathf.Abs(a.y / spd.y);
								if (t0 < t1) {
										t = t0;
								} else {
										t = t1;
								}
						}
						// Moves back along the velocity, so callers must pass the movement that
						// led into the overlap.
						pos0 -= spd * t;
						v = pos1 - pos0;
						rad = Mathf.Atan2(v.x, v.y);
						return true;
				}
				return false;
		}

		/// <summary>
		/// Same push-out as the angle version, but reports where pos0 ends up relative to pos1
		/// scaled by hit1 instead of an angle.
		/// </summary>
		public static bool HitOutSquareWithSquare(ref Vector2 pos0, Vector2 pos1, Vector2 spd, Vector2 hit0, Vector2 hit1, ref Vector2 rat)
		{
				if (spd.x == 0 && spd.y == 0) {
						return false;
				}
				
				// 自分と相手の位置の差
				Vector2 v = new Vector2();
				v = pos1 - pos0;
				Vector2 c = new Vector2(Mathf.Abs(v.x), Mathf.Abs(v.y));
				c -= hit0 + hit1;
				
				
				if ((c.x < 0) && (c.y < 0)) {
						float t;
						if (spd.x == 0) {
								t = Mathf.Abs(c.y / spd.y);
						} else
						if (spd.y == 0) {
								t = Mathf.Abs(c.x / spd.x);
						} else {
								float t0 = Mathf.Abs(c.x / spd.x);
								float t1 = Mathf.Abs(c.y / spd.y);
								if (t0 < t1) {
										t = t0;
								} else {
										t = t1;
								}
						}
						pos0 -= spd * t;
						v = pos1 - pos0;
						
						// The offset from pos1 divided by the target's half size; for example a
						// result x of 0.5 means halfway from the center to the right edge. hit1
						// components must not be 0.
						rat.Set((pos0.x - pos1.x) / hit1.x, (pos0.y - pos1.y) / hit1.y);
						return true;
				}
				return false;
		}

		
		///////////////////////////////////////////////////////////////////////////////
		// リセット時間をリアルタイムから更新
		public static void ResetUpdateTime()
		{
				// Uses the local clock and derives both reset times from it.
				DateTime nowTime = System.DateTime.Now;
				// The login reset is the next local midnight; at 14:25 it becomes 00:00 of the
				// next day.
				UpdateTimeLogin = new System.DateTime(nowTime.Year, nowTime.Month, nowTime.Day);
				UpdateTimeLogin = UpdateTimeLogin.AddDays(1);
				
				// The ranking reset is the next full hour; at 14:25 it becomes 15:00.
				UpdateTimeRanking = new System.DateTime(nowTime.Year, nowTime.Month, nowTime.Day, nowTime.Hour, 0, 0);
				UpdateTimeRanking = UpdateTimeRanking.AddHours(1);
				
				Debug.Log("Now: " + System.DateTime.Now);
				Debug.Log("UpdateTimeLogin: " + UpdateTimeLogin);
				Debug.Log("UpdateTimeRanking: " + UpdateTimeRanking);
		}



		///////////////////////////////////////////////////////////////////////////////
		// リセット時間をチェックして、マップシーンをロードしなおす
		public static bool LoadSceneMap(bool toMap = true)
		{
				// Once tutorial level 3 is reached and the login reset time has passed, the start
				// scene is reloaded with entry mode 2 instead of the map, and true is returned.
				if (Preferences.InfoPlayer.Get_TutorialLevel() == 3 && System.DateTime.Now >= UpdateTimeLogin) {
						Debug.Log("Login Time Expired " + UpdateTimeLogin + " -> " + System.DateTime.Now);
					SceneStartController.EntryMode = 2;
					Application.LoadLevel("SceneStart");
					return true;
				}

				// Returns false only when no reset is due and toMap is false; in that case no
				// scene is loaded.
				if (toMap) {
						Application.LoadLevel("SceneMap");
						return true;
				}
				return false;
		}



		///////////////////////////////////////////////////////////////////////////////
		// イベント
		void OnApplicationPause(bool pauseStatus)
		{
				// Called by Unity on this persistent object when the app goes to the background
				// (true) and when it comes back (false).
				if (pauseStatus) {
						Debug.Log("Paused");	// ホーム・マルチタスクに戻る
						// DevicePause follows the state while DevicePaused latches that a pause
						// happened.
						DevicePause = true;
						DevicePaused = true;

						// The analytics SDK is stopped only if it is enabled and initialized.
						if( GrowthyEnable && Growthy.Growthy.isInitialized() ){
							Growthy.Growthy.stop();
							Debug.Log( "@@@@@@@@ Growthy Stop" );
						}

				} else {
						Debug.Log("Resumed");	// 復帰
						// DeviceResumed latches the return and is not cleared here.
						DevicePause = false;
						DeviceResumed = true;

						if( GrowthyEnable && Growthy.Growthy.isInitialized() && ! Growthy.Growthy.isStarted() ){
							Growthy.Growthy.start();
							Debug.Log( "@@@@@@@@ Growthy Start" );
						}

						// A new tracking session is recorded on every resume, matching the call
						// made in Awake.
						MatPlugin.matMeasureSession();
				}
		}
}
