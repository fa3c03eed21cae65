/*
 * Loads a round's map from XML text and keeps the resulting block field, block groups, attribute
 * cells and round settings in static fields that the rest of the game reads and updates each
 * frame. ReadRoundXml puts the round's text into RoundXml. ReadDefine calls it, resets the round
 * rules and counts blocks through Block.Count. ReadBlockMap and ReadWaveMap parse the same
 * RoundXml without reloading it, so a load has to have happened first. ReadBlockMap fills
 * BlockMap, BlockIndex, BlockDefaultPosition, AttributeMap, the group arrays and
 * BlockGroupBlockList and instantiates map objects, while ReadWaveMap passes invader and boss
 * setups to InvaderSetController and Boss. Cells are indexed [column, row] with 17 columns and
 * 50-row bands, one band per sequence and rows rising upward; SetBlockMapRange picks the band that
 * the movement and gold-block scans visit, and the hit functions map world positions back to cells
 * with the same BlockHome and BlockSize grid used while loading.
 */
using System;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>ブロックマップコントローラ</summary>
public class BlockMapController : MonoBehaviour {

	/// <summary>
	/// World-unit bounds of the playfield. GameScreenLeft is the negation of GameScreenRight (a
	/// const may refer to one declared after it), so GameScreenCenterX is 0 and GameScreenCenterY
	/// is (3.9 + -5.68) / 2 = -0.89. MoveAllBlocks tests blocks against the left and right walls,
	/// and ConvertPosition anchors editor coordinates at GameScreenLeft and GameScreenTop.
	/// </summary>
	public const float GameScreenTop = 3.9f;
	public const float GameScreenBottom = -5.68f;
	public const float GameScreenLeft = -GameScreenRight;
	public const float GameScreenRight = 3.0f;
	public const float GameScreenCenterX = (GameScreenLeft + GameScreenRight) / 2.0f;
	public const float GameScreenCenterY = (GameScreenTop + GameScreenBottom) / 2.0f;

	/// <summary>
	/// ブロックマップ水平数
	/// </summary>
	public const int BlockMapDataSizeX = 17;

	/// <summary>
	/// ブロックマップ読込開始行
	/// </summary>
	public const int BlockMapDataStartY = 2;

	/// <summary>
	/// ブロックマップ垂直数（１画面分）
	/// </summary>
	public const int BlockMapDataSizeY = 50;

	/// <summary>
	/// ブロックグループ最大数
	/// </summary>
	public const int BlockGroupCountMax = 64;

	/// <summary>
	/// ブロックグループ種類（直線・円運動・自転）
	/// </summary>
	public const int BlockGroupLogicLine = 0;
	/// <summary>
	/// Codes stored per group in BlockGroupLogic and switched on by MoveAllBlockGroups and the
	/// group hit functions: line groups interpolate a position, circle and rotate groups
	/// interpolate an angle, and rotate groups build their blocks from a parameter list instead of
	/// a data grid.
	/// </summary>
	public const int BlockGroupLogicCircle = 1;
	public const int BlockGroupLogicRotate = 2;

	/// <summary>
	/// ブロックグループ移動値最大数
	/// </summary>
	public const int BlockGroupMoveSize = 128;

	/// <summary>
	/// ブロックグループ描画順基準値
	/// </summary>
	public const int BlockGroupSortingOrderBase = 2000;

	/// <summary>
	/// ウェーブグループ最大数
	/// </summary>
	public const int WaveGroupCountMax = 64;

	/// <summary>
	/// 属性マップのベルトコンベヤ範囲
	/// </summary>
	public const int AttributeMapTypeBeltStart = 1;
	/// <summary>
	/// Attribute cells holding 1 to 4 form the belt range; ReadBlockMap stores these values for
	/// attribute tiles whose offset from PartsNumberAttributeStart is 0 to 3 or 12 to 15, and
	/// creates belt objects only for offsets 0 to 3.
	/// </summary>
	public const int AttributeMapTypeBeltEnd = 4;

	/// <summary>
	/// 設定値マップのサイズ
	/// </summary>
	public const int ParameterMapElementCount = 64;
	/// <summary>
	/// Dimensions of ParameterMap, 64 by 64 entries; ClearParameterMap sets each entry to -1.
	/// </summary>
	public const int ParameterMapLineCount = 64;

	/* プレハブ */

	public static GameObject BlockPrefab;
	/// <summary>
	/// These prefab fields are filled in Awake from Resources paths under Prefab/. Resources.Load
	/// returns null when no asset exists at the path, which leaves the field null and makes the
	/// later Instantiate of that prefab fail when a map uses that object type.
	/// </summary>
	public static GameObject BeltPrefab;
	public static GameObject BeltBasePrefab;
	public static GameObject BlackHolePrefab;
	public static GameObject BombPrefab;
	public static GameObject CorePrefab;
	public static GameObject DarkMystGeneratorPrefab;
	public static GameObject KaniBossAPrefab;
	public static GameObject KaniBossBPrefab;
	public static GameObject GoldSwitchBlockPrefab;
	public static GameObject GoldSwitchInvaderPrefab;
	public static GameObject GravityBallPrefab;
	public static GameObject SwitcherSetPrefab;
	public static GameObject SwitcherPrefab;
	public static GameObject SwitcherLightPrefab;
	public static GameObject ShadowPrefab;

	/// <summary>
	/// ラウンドXML
	/// </summary>
	public static string RoundXml;

	/* ブロック*/

	/// <summary>
	/// ブロック１つのサイズ
	/// </summary>
	public static Vector2 BlockSize = new Vector2(0.4f, 0.2f);

	/// <summary>
	/// ブロック１つの当たり判定サイズ
	/// </summary>
	public static Vector2 BlockHit = new Vector2(BlockSize.x / 2f, BlockSize.y / 2f);

	/// <summary>
	/// ブロック１つの回転時当たり判定サイズ
	/// </summary>
	public static Vector2 BlockHitRotate = new Vector2(BlockSize.x * 0.7f, BlockSize.x * 0.7f);

	/// <summary>
	/// ブロックマップ１画面分の高さ
	/// </summary>
	public static float BlockMapSizeY = BlockSize.y * BlockMapDataSizeY;

	/// <summary>
	/// ブロック全体の左上端座標（画面上は左の壁にめりこんでいるが実ブロック座標を考えると壁外左側に出現する）
	/// </summary>
	public static Vector2 BlockHome = new Vector2(GameScreenLeft - BlockSize.x * 0.5f, GameScreenTop + BlockSize.y * 3.5f);

	/// <summary>
	/// ブロック全体座標
	/// </summary>
	public static int[,] BlockMap = new int[BlockMapDataSizeX, BlockMapDataSizeY * 50];

	/// <summary>
	/// ブロック全体初期座標
	/// </summary>
	public static Vector2[,] BlockDefaultPosition = new Vector2[BlockMapDataSizeX, BlockMapDataSizeY * 50];

	/// <summary>
	/// ブロック出現順
	/// </summary>
	public static Block[,] BlockIndex = new Block[BlockMapDataSizeX, BlockMapDataSizeY * 50];

	/// <summary>
	/// スキャン開始Y座標
	/// </summary>
	public static int BlockMapScanStartY;

	/// <summary>
	/// スキャン終了Y座標
	/// </summary>
	public static int BlockMapScanEndY;

	/* ブロックグループ */

	/// <summary>
	/// ブロックグループ種類（直線・円運動・自転）
	/// </summary>
	public static int[] BlockGroupLogic = new int[BlockGroupCountMax];

	/// <summary>
	/// ブロックグループ中心オフセット
	/// </summary>
	public static Vector2[] BlockGroupOffset = new Vector2[BlockGroupCountMax];

	/// <summary>
	/// ブロックグループ円半径
	/// </summary>
	public static float[] BlockGroupRadius = new float[BlockGroupCountMax];

	/// <summary>
	/// ブロックグループ円の扁平率
	/// </summary>
	public static float[] BlockGroupOblateness = new float[BlockGroupCountMax];

	/// <summary>
	/// 円半径オフセット
	/// </summary>
	public static Vector2[] BlockGroupCircleOffset = new Vector2[BlockGroupCountMax];

	/// <summary>
	/// 自転基準座標
	/// </summary>
	public static Vector2 BlockGroupRotateCenter = new Vector2(0f, GameScreenTop - BlockSize.y * 20f);

	/// <summary>
	/// ブロックグループ移動値
	/// </summary>
	public static float[,] BlockGroupMove = new float[BlockGroupCountMax, BlockGroupMoveSize];

	/// <summary>
	/// ブロックグループ移動ポインタ（移動フレーム数）
	/// </summary>
	public static int[] BlockGroupMovePointer = new int[BlockGroupCountMax];

	/// <summary>
	/// ブロックグループ移動計測タイマー
	/// </summary>
	public static float[] BlockGroupMoveTimer = new float[BlockGroupCountMax];
			
	/// <summary>
	/// ブロックグループ移動完了時点（何フレームで移動完了するか）
	/// </summary>
	public static float[] BlockGroupMoveFrame = new float[BlockGroupCountMax];

	/// <summary>
	/// ブロックグループ移動補正比率
	/// </summary>
	public static float[] BlockGroupMoveRatio = new float[BlockGroupCountMax];

	/// <summary>
	/// ブロックグループ移動カーブ
	/// </summary>
	public static int[] BlockGroupMoveCurve = new int[BlockGroupCountMax];

	/// <summary>
	/// ブロックグループ移動開始座標
	/// </summary>
	public static Vector2[] BlockGroupPositionStart = new Vector2[BlockGroupCountMax];

	/// <summary>
	/// ブロックグループ移動終了座標
	/// </summary>
	public static Vector2[] BlockGroupPositionEnd = new Vector2[BlockGroupCountMax];
			
	/// <summary>
	/// ブロックグループ移動計測位置
	/// </summary>
	public static Vector2[] BlockGroupPosition = new Vector2[BlockGroupCountMax];
			
	/// <summary>
	/// ブロックグループ回転開始角度
	/// </summary>
	public static float[] BlockGroupAngleStart = new float[BlockGroupCountMax];

	/// <summary>
	/// ブロックグループ回転終了角度
	/// </summary>
	public static float[] BlockGroupAngleEnd = new float[BlockGroupCountMax];
			
	/// <summary>
	/// ブロックグループ回転計測角度
	/// </summary>
	public static float[] BlockGroupAngle = new float[BlockGroupCountMax];

	/// <summary>
	/// ブロックグループ数
	/// </summary>
	public static int BlockGroupCount;

	/// <summary>
	/// ブロックグループ表示リンク
	/// </summary>
	public static ArrayList BlockGroupBlockList;

	/* 属性（大型ブロック） */

	/// <summary>
	/// 属性マップ
	/// </summary>
	public static int[,] AttributeMap = new int[BlockMapDataSizeX, BlockMapDataSizeY * 50];

	/* パーツ番号範囲 */

	/// <summary>
	/// パーツ番号（通常）
	/// </summary>
	public static int PartsNumberBlockStart = 0x0001;
	/// <summary>
	/// Part numbers are the tile values in the CSV data. Normal blocks use 0x0001 to 0x0060, that
	/// is 1 to 96; loading keeps them unchanged, because number - PartsNumberBlockStart + 1 gives
	/// back the same value while the start is 1.
	/// </summary>
	public static int PartsNumberBlockEnd = 0x0060;

	/// <summary>
	/// パーツ番号（大型）
	/// </summary>
	public static int PartsNumberBlockBigStart = 0x0061;
	/// <summary>
	/// Big blocks use 0x0061 to 0x00C0, 97 to 192, and also keep their value. A 2x2 big tile is
	/// written as four values, and ReadBlockMap creates a Block only for the value passing its
	/// isPart test.
	/// </summary>
	public static int PartsNumberBlockBigEnd = 0x00C0;

	/// <summary>
	/// パーツ番号（インベーダ）
	/// </summary>
	public static int PartsNumberInvaderStart = 0x00C1;
	/// <summary>
	/// Invader tiles, 0x00C1 to 0x0150 (193 to 336, 144 values), read by ReadWaveMap.
	/// </summary>
	public static int PartsNumberInvaderEnd = 0x0150;

	/// <summary>
	/// パーツ番号（インベーダ2）
	/// </summary>
	public static int PartsNumberDoubleInvaderStart = 0x0151;
	/// <summary>
	/// Double invader tiles, 0x0151 to 0x0450 (337 to 1104, 768 values); ReadWaveMap renumbers
	/// accepted ones so they follow the first 72 invader numbers.
	/// </summary>
	public static int PartsNumberDoubleInvaderEnd = 0x0450;

	/// <summary>
	/// パーツ番号（大型2）
	/// </summary>
	public static int PartsNumberBlockBig2ndStart = 0x0451;
	/// <summary>
	/// Second big-block range, 0x0451 to 0x04B0 (1105 to 1200). Subtracting
	/// PartsNumberBlockBig2ndStart - PartsNumberBlockBigEnd - 1 = 1105 - 192 - 1 = 912 moves it to
	/// 193 to 288, directly after the first big range, before the same isPart test is applied.
	/// </summary>
	public static int PartsNumberBlockBig2ndEnd = 0x04B0;

	/// <summary>
	/// パーツ番号（属性）
	/// </summary>
	public static int PartsNumberAttributeStart = 0x04B1;
	/// <summary>
	/// Attribute tiles, 0x04B1 to 0x0510 (1201 to 1296); layers named attribute read them, and
	/// ReadBlockMap stores them in AttributeMap as a reduced offset plus 1.
	/// </summary>
	public static int PartsNumberAttributeEnd = 0x0510;

	/* エディター画面 */

	/// <summary>
	/// エディター画面上のブロック１つのサイズ
	/// </summary>
	public static Vector2 EditorBlockSize = new Vector2(36.0f, 18.0f);

	/// <summary>
	/// エディター画面上のブロック全体の左上端オフセット
	/// </summary>
	public static Vector2 EditorBlockOffset = new Vector2(36.0f, 108.0f);

	/* 設定値 */

	/// <summary>
	/// 設定領域
	/// </summary>
	public static Vector2 ParameterTerritory = new Vector2();

	/// <summary>
	/// 設定領域
	/// </summary>
	public static Vector2 ParameterTerritoryHit = new Vector2();

	/// <summary>
	/// 設定値水平数
	/// </summary>
	public static int ParameterHorizontalCount = 0;

	/// <summary>
	/// 設定値垂直数
	/// </summary>
	public static int ParameterVerticalCount = 0;

	/// <summary>
	/// 進行方向
	/// </summary>
	public static int ParameterDirection = 0;

	/// <summary>
	/// 最低保留時間
	/// </summary>
	public static int ParameterMinimumCycle = 0;

	/// <summary>
	/// 設定値
	/// </summary>
	public static int[,] ParameterMap = new int[ParameterMapElementCount, ParameterMapLineCount];

	/// <summary>
	/// パーツ複数種類対応抑止タイマー（偶発的な複数種別の混入を救済する）
	/// </summary>
	public static int AddBlockTypeMultipleMaskTimer = 0;
	/// <summary>
	/// Frame count loaded into the timer above, which Update lowers by one per frame down to zero.
	/// The same value 10 is also passed to Left when layer names are compared with "blockgroup",
	/// which has ten characters.
	/// </summary>
	public const int AddBlockTypeMultipleMaskTimerDefine = 10;

	/// <summary>
	/// 初期化
	/// </summary>
	void Awake() {

		// prefabの読み込み
		BlockPrefab = (GameObject)Resources.Load("Prefab/BlockPrefab");
		BeltPrefab = (GameObject)Resources.Load("Prefab/BeltPrefab");
		BeltBasePrefab = (GameObject)Resources.Load("Prefab/BeltBasePrefab");
		BlackHolePrefab = (GameObject)Resources.Load("Prefab/BlackHolePrefab");
		BombPrefab = (GameObject)Resources.Load("Prefab/BombPrefab");
		CorePrefab = (GameObject)Resources.Load("Prefab/CorePrefab");
		DarkMystGeneratorPrefab = (GameObject)Resources.Load("Prefab/DarkMystGeneratorPrefab");
		KaniBossAPrefab = (GameObject)Resources.Load("Prefab/KaniBossAPrefab");
		KaniBossBPrefab = (GameObject)Resources.Load("Prefab/KaniBossBPrefab");
		GoldSwitchBlockPrefab = (GameObject)Resources.Load("Prefab/GoldSwitchBlockPrefab");
		GoldSwitchInvaderPrefab = (GameObject)Resources.Load("Prefab/GoldSwitchInvaderPrefab");
		GravityBallPrefab = (GameObject)Resources.Load("Prefab/GravityBallPrefab");
		SwitcherSetPrefab = (GameObject)Resources.Load("Prefab/SwitcherSetPrefab");
		SwitcherPrefab = (GameObject)Resources.Load("Prefab/SwitcherPrefab");
		SwitcherLightPrefab = (GameObject)Resources.Load("Prefab/SwitcherLightPrefab");
		ShadowPrefab = (GameObject)Resources.Load("Prefab/ShadowPrefab");

		// ステージデータの初期化
		for (int j = 0; j < BlockMap.GetLength(1); j++) {
			// Static arrays keep their contents between scene loads, so Awake zeroes both maps
			// over their full 17 by 2500 extent (50 bands of 50 rows). BlockIndex and
			// BlockDefaultPosition are left as they are; the movement, hit and gold-block scans
			// check BlockMap for 0 before reading BlockIndex, so old Block references in emptied
			// cells are skipped there.
			for (int i = 0; i < BlockMap.GetLength(0); i++) {
				BlockMap[i, j] = 0;
				AttributeMap[i, j] = 0;
			}
		}
	}

	/// <summary>
	/// 開始
	/// </summary>
	void Start() {

	}

	/// <summary>
	/// 更新
	/// </summary>
	void Update() {
		// Counts the suppression timer down by one per Update call; once at zero it stays there
		// until assigned again.
		if (AddBlockTypeMultipleMaskTimer > 0) {
			AddBlockTypeMultipleMaskTimer--;
		}
	}
	
	/// <summary>
	/// XMLマップをロードする
	/// </summary>
	public static void ReadRoundXml(int round) {
		// Preferences.RoundData selects the source: 0 reads a text asset through
		// CommonController.LoadTextAsset with "level" and the padded name, any other value reads
		// Resources/Level. The round number is padded to three digits, so round 7 looks for
		// round007.
		if (Preferences.RoundData == 0) {
			// 外部XMLをロード
			TextAsset xml = CommonController.LoadTextAsset("level", string.Format("round{0:000}", round));
			// A round that cannot be loaded falls back to round000; if that load also returns
			// null, reading .text throws a NullReferenceException, so round 0 has to exist in
			// whichever source is selected.
			if (xml == null) {
				// 失敗したらラウンド０にフォールバック
				xml = CommonController.LoadTextAsset("level", string.Format("round{0:000}", 0));
			}
			// RoundXml is the shared input of ReadDefine, ReadBlockMap and ReadWaveMap; ReadDefine
			// reloads it, the other two parse whatever text was loaded last.
			RoundXml = xml.text;
		} else {
			// 内部リソースをロード
			TextAsset res = Resources.Load("Level/round" + string.Format("{0:000}", round)) as TextAsset;
			if (res == null) {
				// 失敗したらラウンド０にフォールバック
				res = Resources.Load("Level/round" + string.Format("{0:000}", 0)) as TextAsset;
			}
			RoundXml = res.text;
		}
	}

	/// <summary>XMLマップ読込</summary>
	public static void ReadDefine(int round, int sequence, int blockGroupCountOffset) {

		// マップファイルの読み込み
		ReadRoundXml(round);

		// ブロック数のカウント用の後処理が必要な項目の初期化
		if (sequence == 0) {

			// ラウンド背景
			SceneGameController.RoundBackground = 0;
			
			// ブロック設置器の変化時間
			SceneGameController.RoundSwitcherSetTime = 600;

			// ブロックの復元時間
			SceneGameController.RoundRevivableBlockTime = 300;
			
			// ベルトコンベヤの速度
			SceneGameController.RoundBeltSpeed = 0.7f;
		}

		// ブロック特別アイテム
		SceneGameController.RoundItemBlockLength = 1;
		// Item settings are reset on every call, unlike the background, switcher time, revive time
		// and belt speed above, which are reset only when sequence is 0. The item lists are parsed
		// only on sequence 0 too, so on other sequences they end at these defaults: length 1 and
		// eight zero counts.
		for (int i = 0; i < 8; i++) {
			SceneGameController.RoundItemBlockCount[i] = 0;
		}

		// インベーダ特別アイテム
		SceneGameController.RoundItemInvaderLength = 1;
		for (int i = 0; i < 8; i++) {
			SceneGameController.RoundItemInvaderCount[i] = 0;
		}

		// ラウンド終了条件
		for (int i = 0; i < 3; i++) {
			// Three clear-condition slots start as cleared with type -1; each cleartype entry in
			// the define layer sets its slot to false and picks a type, so slots the map does not
			// mention stay true.
			SceneGameController.RoundCleared[i] = true;
			SceneGameController.RoundClearType[i] = -1;
		}
		// The counters are zeroed before the layers are scanned; after the scan the gold-switch
		// adjustment and the ratio scaling read RoundClearBlockCount and RoundClearBlockCountGold,
		// and the Norma copies take the final values. BlockGroupCount is then set to the caller's
		// offset so group slots are numbered exactly as ReadBlockMap numbers them.
		SceneGameController.RoundClearBlockCount = 0;
		SceneGameController.RoundClearBlockCountGold = 0;
		SceneGameController.RoundClearCoreCount = 0;
		SceneGameController.RoundClearTimer = 0;

		// ブロックグループ数
		BlockGroupCount = blockGroupCountOffset;

		// ゴールドスイッチブロックの対応フラグ
		bool goldSwitchBlock = false;

		// XMLドキュメント
		XmlDocument doc = new XmlDocument();
		// Setting XmlResolver to null stops XmlDocument from resolving external resources such as
		// a DTD or external entities while parsing. LoadXml throws XmlException on malformed text.
		doc.XmlResolver = null;
		doc.LoadXml(RoundXml);
						
		// ルートノードを取得
		XmlNodeList nodeMap = doc.GetElementsByTagName("map");
		// GetElementsByTagName matches map elements at any depth and each match is processed; the
		// inner loop looks only at its direct children.
		foreach (XmlNode node1 in nodeMap) {

			// ルートノード (map)
			XmlNodeList node1List = node1.ChildNodes;
			foreach (XmlNode node2 in node1List) {
				// Element names are compared after ToLower, so ImageLayer and imagelayer are both
				// accepted. GetNamedItem returns null for an absent attribute, so a layer without
				// a name attribute throws on .Value.
				if (node2.Name.ToLower() == "imagelayer") {

					// イメージレイヤー（定義）
					XmlAttributeCollection attList1 = node2.Attributes;
					string attValue_1_Name = attList1.GetNamedItem("name").Value.ToLower();
					// An image layer whose name starts with define holds the round settings as
					// properties.
					if (attValue_1_Name.Left(6) == "define") {

						// Settings are read from the image layer's last child, expected to be the
						// properties element whose children carry name and value attributes; both
						// are lowercased, so a value like Wave matches "wave".
						XmlNode node_ImageLayer = node2.LastChild;
						XmlNodeList nodeList_ImageLayer = node_ImageLayer.ChildNodes;
						foreach (XmlNode nodeItem_ImageLayer in nodeList_ImageLayer) {

							attList1 = nodeItem_ImageLayer.Attributes;
							string attValue_ItemName = attList1.GetNamedItem("name").Value.ToLower();
							string attValue_ItemValue = attList1.GetNamedItem("value").Value.ToLower();
							// Background, item lists, revive time and belt speed are taken only on
							// the sequence 0 read; clear conditions are read on every call.
							if (sequence == 0) {
								// ラウンド背景
								if (attValue_ItemName == "background") {
									// int.Parse throws a FormatException when the background value
									// is not an integer, which ends the whole load.
									SceneGameController.RoundBackground = int.Parse(attValue_ItemValue);
								}

								// ブロック特別アイテム
								if (attValue_ItemName == "itemblock") {
									// The comma list gives the item length first, then up to eight
									// counts. count starts at -1 for the length slot, unreadable
									// entries are skipped without advancing it, and the loop stops
									// once slot 7 is filled. Example: "3,1,x,0,2" sets length 3
									// and counts 1, 0 and 2 in slots 0 to 2; a length of 0 or less
									// becomes 1.
									int count = -1;
									foreach (string item in attValue_ItemValue.Split(new char[] {(char)','})) {
										int number = 0;
										if (!int.TryParse(item, out number)) {
											continue;
										}
										if (count == -1) {
											if (number <= 0) {
												number = 1;
											}
											SceneGameController.RoundItemBlockLength = number;
										} else {
											SceneGameController.RoundItemBlockCount[count] = number;
										}
										count++;
										if (count == 8) {
											break;
										}
									}
								}

								// インベーダ特別アイテム
								if (attValue_ItemName == "iteminvader") {
									// Same layout and limits as itemblock, written to the invader
									// item length and counts.
									int count = -1;
									foreach (string item in attValue_ItemValue.Split(new char[] {(char)','})) {
										int number = 0;
										if (!int.TryParse(item, out number)) {
											continue;
										}
										if (count == -1) {
											if (number <= 0) {
												number = 1;
											}
											SceneGameController.RoundItemInvaderLength = number;
										} else {
											SceneGameController.RoundItemInvaderCount[count] = number;
										}
										count++;
										if (count == 8) {
											break;
										}
									}
								}

								// ブロックの復元時間
								if (attValue_ItemName == "revivableblocktime") {
									// The value is multiplied by 60 and truncated, so "2.5" gives
									// 150, on the same scale as the default 300 set above;
									// float.Parse throws on text that is not a number.
									SceneGameController.RoundRevivableBlockTime = (int)(float.Parse(attValue_ItemValue) * 60f);
								}

								// ベルトコンベヤの速度
								if (attValue_ItemName == "beltspeed" && !CommonController.Condition[8]) {
									// While CommonController.Condition[8] is true the map's belt
									// speed is ignored and the 0.7 default set above remains.
									SceneGameController.RoundBeltSpeed = float.Parse(attValue_ItemValue);
								}
							}
							
							// ラウンド終了条件
							if (attValue_ItemName.Left(9) == "cleartype") {
								// The digits after "cleartype" pick the slot: "cleartype2" writes
								// slot 2, while "cleartype" alone or with a non-numeric suffix
								// uses slot 0, because TryParse outputs 0 on failure. The reset
								// loop above prepares slots 0 to 2.
								int conditionLayer = 0;
								int.TryParse(attValue_ItemName.Substring(9), out conditionLayer);
								SceneGameController.RoundCleared[conditionLayer] = false;
								// The value picks the type: "wave" is 0, "invader=N" is 1, "block"
								// or "block=R" is 2, "boss" is 3 and "core=N" is 4. A value
								// matching none of these leaves the slot uncleared with type -1.
								if (attValue_ItemValue == "wave") {
									// 全ウェーブの撃破
									SceneGameController.RoundClearType[conditionLayer] = 0;
								}
								if (attValue_ItemValue.Left(8) == "invader=") {
									// インベーダの撃破数
									SceneGameController.RoundClearType[conditionLayer] = 1;
									int tempResult = 0;
									// When the number after "invader=" does not parse, the type is
									// still set to 1 but the filter and target count keep their
									// earlier values.
									if (int.TryParse(attValue_ItemValue.Substring(8), out tempResult)) {
										SceneGameController.RoundClearInvaderFilter = 0;
										SceneGameController.RoundClearInvaderCount = tempResult;
									}
								}
								if (attValue_ItemValue == "block") {
									// ブロックの破壊率
									SceneGameController.RoundClearType[conditionLayer] = 2;
									SceneGameController.RoundClearBlockRatio = 100f;
								}
								// "block" alone sets the ratio to 100, "block=75" sets 75; with an
								// unreadable number the ratio keeps its earlier value. The ratio
								// scales RoundClearBlockCount after the scan.
								if (attValue_ItemValue.Left(6) == "block" + "=") {
									// ブロックの破壊率
									SceneGameController.RoundClearType[conditionLayer] = 2;
									float tempResult = 0;
									if (float.TryParse(attValue_ItemValue.Substring(6), out tempResult)) {
										SceneGameController.RoundClearBlockRatio = tempResult;
									}
								}
								if (attValue_ItemValue == "boss") {
									// ボスすべての撃破
									SceneGameController.RoundClearType[conditionLayer] = 3;
								}
								if (attValue_ItemValue.Left(5) == "core=") {
									// コアの破壊数
									SceneGameController.RoundClearType[conditionLayer] = 4;
									int tempResult = 0;
									if (int.TryParse(attValue_ItemValue.Substring(5), out tempResult)) {
										SceneGameController.RoundClearCoreCount = tempResult;
									}
								}
							}
						}
						
					}
				}
				
				// レイヤー
				if (node2.Name.ToLower() == "layer") {
					XmlAttributeCollection attList1 = node2.Attributes;
					string attValue_1_Name = attList1.GetNamedItem("name").Value.ToLower();
					// Layers whose name begins with "block" but not with "blockgroup" are plain
					// block layers; the second test compares ten characters because
					// AddBlockTypeMultipleMaskTimerDefine is 10, the length of "blockgroup".
					if (attValue_1_Name.Left(5) == "block" && attValue_1_Name.Left(AddBlockTypeMultipleMaskTimerDefine) != "blockgroup") {
						// ブロック情報
						XmlNode node_ImageLayer = node2.FirstChild;
						XmlNode nodeItem_ImageLayer = node_ImageLayer.FirstChild;
						string strTemp = nodeItem_ImageLayer.Value;
						// count starts at -2 and empty lines are skipped without advancing it, so
						// the first two non-empty lines are passed over (as many as
						// BlockMapDataStartY) and the next 50 become rows 0 to 49; lines after
						// those are ignored.
						int count = -2;
						foreach (string item in strTemp.Split(new char[] {(char)'\n'})) {
							if (item == string.Empty) {
								// 終端
								continue;
							}
							if (count >= 0 && count < BlockMapDataSizeY) {
								int countSub = 0;
								foreach (string itemSub in item.Split(new char[] {(char)','})) {
									int number = 0;
									if (!int.TryParse(itemSub, out number)) {
										continue;
									}
									// Each numeric cell inside the row window that falls in a
									// normal or big range is passed to Block.Count, so a 2x2 big
									// tile, written as four values, gives four calls; cells
									// outside these ranges, 0 included, are not counted.
									if (number >= PartsNumberBlockStart && number <= PartsNumberBlockEnd) {
										number = number - PartsNumberBlockStart + 1;
										Block.Count(number);
									}
									if (number >= PartsNumberBlockBigStart && number <= PartsNumberBlockBigEnd) {
										number = number - PartsNumberBlockStart + 1;
										Block.Count(number);
									}
									if (number >= PartsNumberBlockBig2ndStart && number <= PartsNumberBlockBig2ndEnd) {
										// Second-range big numbers are shifted down by 912 first
										// (1105 becomes 193), then counted like the first big
										// range.
										number -= (PartsNumberBlockBig2ndStart - PartsNumberBlockBigEnd - 1);
										number = number - PartsNumberBlockStart + 1;
										Block.Count(number);
									}
									countSub++;
								}
							}
							count++;
						}
					}
					
					// A blockgroup layer takes the next group slot. Its logic property has to come
					// before its parameter property and before its data element, because both read
					// BlockGroupLogic for the current slot when they are met; a group without a
					// logic property keeps whatever value the slot already held.
					if (attValue_1_Name.Left(AddBlockTypeMultipleMaskTimerDefine) == "blockgroup") {
						// ブロックグループ情報
						XmlNodeList nodeList_Properties = node2.ChildNodes;
						foreach (XmlNode nodeItem_Properties in nodeList_Properties) {
							if (nodeItem_Properties.Name.ToLower() == "properties") {
								XmlNodeList nodeList_Property = nodeItem_Properties.ChildNodes;
								foreach (XmlNode nodeItem_Property in nodeList_Property) {
									if (nodeItem_Property.Name.ToLower() == "property") {
										attList1 = nodeItem_Property.Attributes;
										attValue_1_Name = attList1.GetNamedItem("name").Value.ToLower();
										
										// ブロックグループの種類（直線／円・自転）
										if (attValue_1_Name == "logic") {
											string attValue_1_Value = attList1.GetNamedItem("value").Value.ToLower();
											if (attValue_1_Value == "line") {
												BlockGroupLogic[BlockGroupCount] = BlockGroupLogicLine;
											}
											if (attValue_1_Value == "circle") {
												BlockGroupLogic[BlockGroupCount] = BlockGroupLogicCircle;
											}
											if (attValue_1_Value == "rotate") {
												BlockGroupLogic[BlockGroupCount] = BlockGroupLogicRotate;
											}
										}
										
										// ブロックグループの設定値（自転パラメータのブロック数）
										if (attValue_1_Name == "parameter" && BlockGroupLogic[BlockGroupCount] == BlockGroupLogicRotate) {
											string attValue_1_Value = attList1.GetNamedItem("value").Value.ToLower();
											string[] attValue_1_List = attValue_1_Value.Split(new char[] {(char)','});
											int blockType;
											for (int j = 6; j < attValue_1_List.Length; j++) {
												if (!int.TryParse(attValue_1_List[j], out blockType)) {
													break;
												}
												Block.Count(blockType);
											}
										}
									}
								}
							}
							if (nodeItem_Properties.Name.ToLower() == "data") {
								// ブロックグループ内のブロック情報
								if (BlockGroupLogic[BlockGroupCount] != BlockGroupLogicRotate) {
									XmlNode node_ImageLayer = nodeItem_Properties.FirstChild;
									string strTemp = node_ImageLayer.Value;
									int count = -2;
									foreach (string item in strTemp.Split(new char[] { (char)'\n' })) {
										if (item == string.Empty) {
											// 終端
											continue;
										}
										if (count >= 0 && count < BlockMapDataSizeY) {
											int countSub = 0;
											foreach (string itemSub in item.Split(new char[] { (char)',' })) {
												int number = 0;
												if (!int.TryParse(itemSub, out number)) {
													continue;
												}
												if (number >= PartsNumberBlockStart && number <= PartsNumberBlockEnd) {
													number = number - PartsNumberBlockStart + 1;
													if (BlockGroupLogic[BlockGroupCount] != BlockGroupLogicRotate) {
														// rotateブロックは出現用に設定値を作成するので対象外
														Block.Count(number);
													}
												}
												if (number >= PartsNumberBlockBigStart && number <= PartsNumberBlockBigEnd) {
													number = number - PartsNumberBlockStart + 1;
													if (BlockGroupLogic[BlockGroupCount] != BlockGroupLogicRotate) {
														// rotateブロックは出現用に設定値を作成するので対象外
														Block.Count(number);
													}
												}
												if (number >= PartsNumberBlockBig2ndStart && number <= PartsNumberBlockBig2ndEnd) {
													number -= (PartsNumberBlockBig2ndStart - PartsNumberBlockBigEnd - 1);
													number = number - PartsNumberBlockStart + 1;
													if (BlockGroupLogic[BlockGroupCount] != BlockGroupLogicRotate) {
														// rotateブロックは出現用に設定値を作成するので対象外
														Block.Count(number);
													}
												}
												countSub++;
											}
										}
										count++;
									}
								}
							}
						}
						// The increment runs once per blockgroup layer, so slot numbers follow
						// layer order in the XML; ReadBlockMap uses the same order to fill the
						// logic and move data of the matching slots.
						BlockGroupCount++;
					}
				}

				// オブジェクトレイヤー
				if (node2.Name.ToLower() == "objectgroup") {
					XmlNodeList nodeList_Object = node2.ChildNodes;
					foreach (XmlNode nodeItem_Object in nodeList_Object) {
						// In this pass only the object type is read: an object of type goldswblk
						// sets the flag that adds the gold block count below. The type attribute
						// is required, since GetNamedItem returns null without it and .Value
						// throws.
						if (nodeItem_Object.Name.Left(6).ToLower() == "object") {
							XmlAttributeCollection attList2 = nodeItem_Object.Attributes;
							string attValue_2_Type = attList2.GetNamedItem("type").Value.ToLower();
							if (attValue_2_Type == "goldswblk") {
								goldSwitchBlock = true;
							}
						}
					}
				}
			}
		}
		
		// ゴールドスイッチブロックの対策
		if (goldSwitchBlock) {
			// With a gold switch block object on the map, RoundClearBlockCountGold is added to the
			// clear target before the ratio is applied.
			SceneGameController.RoundClearBlockCount += SceneGameController.RoundClearBlockCountGold;
		}
		
		// ラウンドテンプレート設定値からブロック破壊率を計算
		if (SceneGameController.RoundClearBlockRatio != 100f && SceneGameController.RoundClearBlockRatio != 0f) {
			SceneGameController.RoundClearBlockCount = (int)(SceneGameController.RoundClearBlockCount * SceneGameController.RoundClearBlockRatio / 100f);
		}
		
		// 特別アイテムの出現順序を初期化
		CommonController.InitializeRandomSequence(SceneGameController.RoundItemBlockLength, ref SceneGameController.RoundItemBlockSequence, ref SceneGameController.RoundItemBlockPointer);
		CommonController.InitializeRandomSequence(SceneGameController.RoundItemInvaderLength, ref SceneGameController.RoundItemInvaderSequence, ref SceneGameController.RoundItemInvaderPointer);

		// 落下物抽出条件を退避
		SceneGameController.RoundClearInvaderCountNorma = SceneGameController.RoundClearInvaderCount;
		SceneGameController.RoundClearBlockCountNorma = SceneGameController.RoundClearBlockCount;
		SceneGameController.RoundClearCoreCountNorma = SceneGameController.RoundClearCoreCount;
	}

	/// <summary>XMLブロックファイル読込</summary>
	public static void ReadBlockMap(int round, int sequence, int positionSequence, int blockGroupCountOffset) {

		// ゴールドスイッチブロックの初期化
		SceneGameController.RoundGoldSwitchBlockCount = 0;
		// Gold switch counters are zeroed before the object layers are read, because each
		// goldswblk and goldswinv object found below increments them.
		SceneGameController.RoundGoldSwitchBlockCountLeft = 0;
		SceneGameController.RoundGoldSwitchBlockChange = false;
		SceneGameController.RoundGoldSwitchBlockBlink = 0;
		SceneGameController.RoundGoldSwitchInvaderCount = 0;
		SceneGameController.RoundGoldSwitchInvaderCountLeft = 0;
		SceneGameController.RoundGoldSwitchInvaderChange = false;
		SceneGameController.RoundGoldSwitchInvaderBlink = 0;

		// ブロックオブジェクトの初期化
		BlockGroupBlockList.Clear();
		// BlockGroupBlockList has just been cleared, which requires the list to exist already, and
		// BlockGroupCount restarts from the same offset ReadDefine used, so the logic and move
		// data written here land in the slots that pass counted.
		BlockGroupCount = blockGroupCountOffset;

		// XMLファイルの処理
		XmlDocument doc = new XmlDocument();
		// Parses RoundXml as left by the last ReadRoundXml call, with the same resolver setting as
		// ReadDefine.
		doc.XmlResolver = null;
		doc.LoadXml(RoundXml);

		// ルートノードを取得
		XmlNodeList nodeMap = doc.GetElementsByTagName("map");
		foreach (XmlNode node1 in nodeMap) {

			// ルートノード (map)
			XmlNodeList node1List = node1.ChildNodes;
			foreach (XmlNode node2 in node1List) {
				// レイヤー

				// ブロック情報でレイヤーを絞り込む
				if (node2.Name.ToLower() == "layer") {
					XmlAttributeCollection attList1 = node2.Attributes;
					string attValue_1_Name = attList1.GetNamedItem("name").Value.ToLower();
					// Plain block layer: cells go into the fixed grid of BlockMap and BlockIndex,
					// in the band given by positionSequence.
					if (attValue_1_Name.Left(5) == "block" && attValue_1_Name.Left(AddBlockTypeMultipleMaskTimerDefine) != "blockgroup") {
						
						// ブロック情報（基本座標に設置する分）
						XmlNode node_ImageLayer = node2.FirstChild;
						XmlNode nodeItem_ImageLayer = node_ImageLayer.FirstChild;
						string strTemp = nodeItem_ImageLayer.Value;
						int count = -2;
						// The first row sits at BlockHome.y plus one band height per
						// positionSequence. BlockHome is (-3.0 - 0.2, 3.9 + 0.7) = (-3.2, 4.6) and
						// a band is 0.2 × 50 = 10 units, so band 1 starts at y 14.6; each row
						// lowers y by 0.2 and each column raises x by 0.4, giving columns at -3.2
						// to 3.2.
						float posY = BlockHome.y + BlockMapSizeY * positionSequence;
						foreach (string item in strTemp.Split(new char[] {(char)'\n'})) {
							if (item == string.Empty) {
								// 終端
								continue;
							}
							if (count >= 0 && count < BlockMapDataSizeY) {
								int countSub = 0;
								float posX = BlockHome.x;
								foreach (string itemSub in item.Split(new char[] {(char)','})) {
									int number = 0;
									if (!int.TryParse(itemSub, out number)) {
										continue;
									}
									
									// 初期座標
									int posJ = (positionSequence + 1) * BlockMapDataSizeY - 1 - count;
									// The default position is recorded for every numeric cell in
									// the window, empty cells with value 0 included.
									BlockDefaultPosition[countSub, posJ] = new Vector2(posX, posY);

									// A normal block fills one cell: BlockMap holds its number,
									// BlockIndex the Block, and Set gets group 0 (map blocks
									// belong to no group), scale 1 and its cell indices.
									if (number >= PartsNumberBlockStart && number <= PartsNumberBlockEnd) {
										number = number - PartsNumberBlockStart + 1;

										// ブロック１
										Block b = Block.Request();
										BlockMap[countSub, posJ] = number;
										BlockIndex[countSub, posJ] = b;
										b.Set(0, BlockDefaultPosition[countSub, posJ], 1f, countSub, posJ, number);
									}
									if (number >= PartsNumberBlockBigStart && number <= PartsNumberBlockBigEnd) {
										number = number - PartsNumberBlockStart + 1;
										// A big tile spans four values, and only the one where
										// number - 1 is even and (number - 1) / 12 is even creates
										// the Block. Example: 97 passes (96 is even, 96 / 12 = 8
										// is even); 98 fails the first test and 109 fails the
										// second (108 / 12 = 9).
										bool isPart = ((number - 1) % 2 == 0 && (number - 1) / 12 % 2 == 0);
										if (isPart) {
											// ブロック２
											Block b = Block.Request();
											// The Block covers its own column and the next, and
											// its own row and the row below it in the file (posJ -
											// 1); all four cells point to the same Block so
											// ClearBlockMap can find the partner cells by
											// reference.
											for (int countSub2 = 0; countSub2 < 2; countSub2++) {
												for (int countSub1 = 0; countSub1 < 2; countSub1++) {
													BlockMap[countSub + countSub1, posJ - countSub2] = number;
													BlockIndex[countSub + countSub1, posJ - countSub2] = b;
												}
											}
											// The position is moved half a block right and half a
											// block down from the top-left cell, to the centre of
											// the 2x2 area, with scale 2.
											b.Set(0, BlockDefaultPosition[countSub, posJ] + new Vector2(BlockSize.x / 2f, -BlockSize.y / 2f), 2f, countSub, posJ, number);
										}
									}
									if (number >= PartsNumberBlockBig2ndStart && number <= PartsNumberBlockBig2ndEnd) {
										// Same handling as the first big range after the shift by
										// 912, so 1105 is treated as 193.
										number -= (PartsNumberBlockBig2ndStart - PartsNumberBlockBigEnd - 1);
										number = number - PartsNumberBlockStart + 1;
										bool isPart = ((number - 1) % 2 == 0 && (number - 1) / 12 % 2 == 0);
										if (isPart) {
											// ブロック２
											Block b = Block.Request();
											for (int countSub2 = 0; countSub2 < 2; countSub2++) {
												for (int countSub1 = 0; countSub1 < 2; countSub1++) {
													BlockMap[countSub + countSub1, posJ - countSub2] = number;
													BlockIndex[countSub + countSub1, posJ - countSub2] = b;
												}
											}
											b.Set(0, BlockDefaultPosition[countSub, posJ] + new Vector2(BlockSize.x / 2f, -BlockSize.y / 2f), 2f, countSub, posJ, number);
										}
									}
									countSub++;
									posX += BlockSize.x;
								}
								// y steps down only for rows inside the window, so the two skipped
								// header lines do not shift the first stored row.
								posY -= BlockSize.y;
							}
							count++;
						}
					}
					
					// A blockgroup layer: settings go to slot BlockGroupCount, and its blocks go
					// into BlockGroupBlockList instead of BlockMap.
					if (attValue_1_Name.Left(AddBlockTypeMultipleMaskTimerDefine) == "blockgroup") {
						// ブロック情報（グループで制御するための設定値を設定）
						BlockGroupOffset[BlockGroupCount] = new Vector2(0f, 0f);
						XmlNodeList nodeList_Properties = node2.ChildNodes;
						foreach (XmlNode nodeItem_Properties in nodeList_Properties) {
							if (nodeItem_Properties.Name.ToLower() == "properties") {
								XmlNodeList nodeList_Property = nodeItem_Properties.ChildNodes;
								foreach (XmlNode nodeItem_Property in nodeList_Property) {
									if (nodeItem_Property.Name.ToLower() == "property") {
										attList1 = nodeItem_Property.Attributes;
										attValue_1_Name = attList1.GetNamedItem("name").Value.ToLower();
										
										// ブロックグループの種類（直線／円・自転）
										if (attValue_1_Name == "logic") {
											// Logic has to be read before move and parameter,
											// which both branch on it for the current slot.
											string attValue_1_Value = attList1.GetNamedItem("value").Value.ToLower();
											if (attValue_1_Value == "line") {
												BlockGroupLogic[BlockGroupCount] = BlockGroupLogicLine;
											}
											if (attValue_1_Value == "circle") {
												BlockGroupLogic[BlockGroupCount] = BlockGroupLogicCircle;
											}
											if (attValue_1_Value == "rotate") {
												BlockGroupLogic[BlockGroupCount] = BlockGroupLogicRotate;
											}
										}
										
										// ブロックグループの移動情報
										if (attValue_1_Name == "move") {
											// The move value is a flat list: linear, increase,
											// decrease and smooth become curve codes 0 to 3, other
											// entries are parsed as numbers, and the first
											// unreadable entry ends the list. Line groups read it
											// in steps of four (duration, curve, dx, dy in block
											// units); circle and rotate groups in steps of three
											// (duration, curve, angle change).
											string attValue_1_Value = attList1.GetNamedItem("value").Value.ToLower();
											int pointer1 = 0;
											foreach (string item in attValue_1_Value.Split(new char[] {(char)','})) {
												float value = 0f;
												if (item == "linear") {
													value = 0f;
												} else if (item == "increase") {
													value = 1f;
												} else if (item == "decrease") {
													value = 2f;
												} else if (item == "smooth") {
													value = 3f;
												} else if (!float.TryParse(item, out value)) {
													break;
												}
												BlockGroupMove[BlockGroupCount, pointer1] = value;
												pointer1++;
											}
											// -1 after the last value marks the end;
											// MoveAllBlockGroups wraps to index 0 when it reaches
											// it.
											BlockGroupMove[BlockGroupCount, pointer1] = -1f;
											// The pointer is set one step before the end marker,
											// so the first MoveAllBlockGroups call advances onto
											// -1 and wraps to step 0. Example for a line group:
											// "60,smooth,2,0,60,linear,-2,0" gives eight values
											// with -1 at index 8; the pointer becomes 4, advancing
											// by 4 reaches index 8 and the group starts at step 0.
											if (BlockGroupLogic[BlockGroupCount] == BlockGroupLogicLine) {
												BlockGroupMovePointer[BlockGroupCount] = pointer1 - 4;
												BlockGroupPositionEnd[BlockGroupCount] = new Vector2(0, 0);
											} else {
												BlockGroupMovePointer[BlockGroupCount] = pointer1 - 3;
												BlockGroupAngleEnd[BlockGroupCount] = 0;
											}
											// A zero duration makes the planning loop of
											// MoveAllBlockGroups load a step on its next call as
											// long as the timer is not negative; the end position
											// or angle reset here becomes the start of that step.
											BlockGroupMoveFrame[BlockGroupCount] = 0;
										}
										
										// ブロックグループの座標オフセット
										if (attValue_1_Name == "offset") {
											// The offset is "x,y" in block units, so "2,-1" shifts
											// the whole group by (0.8, -0.2); with fewer than two
											// entries the [1] access throws
											// IndexOutOfRangeException.
											string attValue_1_Value = attList1.GetNamedItem("value").Value.ToLower();
											string[] attValue_1_List = attValue_1_Value.Split(new char[] {(char)','});
											float r;
											if (float.TryParse(attValue_1_List[0], out r)) {
												BlockGroupOffset[BlockGroupCount].x = r * BlockSize.x;
											}
											if (float.TryParse(attValue_1_List[1], out r)) {
												BlockGroupOffset[BlockGroupCount].y = r * BlockSize.y;
											}
										}
										
										//ブロックグループの設定値（円パラメータ）
										if (attValue_1_Name == "parameter") {
											// Circle parameters: horizontal and vertical radius
											// parts in block units, starting angle and oblateness.
											// The vertical part also adds one band height per
											// positionSequence before the radius is taken.
											if (BlockGroupLogic[BlockGroupCount] == BlockGroupLogicCircle) {
												string attValue_1_Value = attList1.GetNamedItem("value").Value.ToLower();
												string[] attValue_1_List = attValue_1_Value.Split(new char[] {(char)','});
												Vector2 center = new Vector2(0f, 0f);
												BlockGroupCircleOffset[BlockGroupCount] = new Vector2(0f, 0f);
												float r;
												float width = 0f;
												float height = 0f;
												if (float.TryParse(attValue_1_List[0], out r)) {
													width = r * BlockSize.x;
												}
												if (float.TryParse(attValue_1_List[1], out r)) {
													height = r * BlockSize.y + BlockMapSizeY * positionSequence;
												}
												// The radius is the length of (width, height).
												// Example in band 0: "3,0,0.5,1" gives width 1.2,
												// height 0 and radius 1.2.
												BlockGroupRadius[BlockGroupCount] = Mathf.Sqrt(width * width + height * height);
												if (float.TryParse(attValue_1_List[2], out r)) {
													BlockGroupAngleEnd[BlockGroupCount] = r;
												}
												if (float.TryParse(attValue_1_List[3], out r)) {
													BlockGroupOblateness[BlockGroupCount] = r;
												}
												// 描画位置の調整用オフセット
												BlockGroupCircleOffset[BlockGroupCount].x = Mathf.Sin(BlockGroupAngleEnd[BlockGroupCount] * Mathf.PI) * BlockGroupRadius[BlockGroupCount] * BlockGroupOblateness[BlockGroupCount];
												// Angles are in units of π, so 0.5 is a quarter
												// turn. This y part and the x part above give the
												// point on the ellipse at the starting angle, which
												// MoveAllBlockGroups subtracts, so blocks sit at
												// their home positions while the group angle equals
												// the start; for the example above the offset is
												// (1.2 × sin 0.5π, 1.2 × cos 0.5π) = (1.2, 0).
												BlockGroupCircleOffset[BlockGroupCount].y = Mathf.Cos(BlockGroupAngleEnd[BlockGroupCount] * Mathf.PI) * BlockGroupRadius[BlockGroupCount];
											}
											
											//ブロックグループの設定値（自転パラメータ）
											if (BlockGroupLogic[BlockGroupCount] == BlockGroupLogicRotate) {
												string attValue_1_Value = attList1.GetNamedItem("value").Value.ToLower();
												string[] attValue_1_List = attValue_1_Value.Split(new char[] {(char)','});
												Vector2 center = new Vector2(0f, 0f);
												float radius = 0f;
												float oblateness = 1f;
												float radiusAngle = 0f;
												float blockAngleStandard = 0f;
												float r;
												
												// 公転基点の座標
												if (float.TryParse(attValue_1_List[0], out r)) {
													// BlockGroupRotateCenter is (0, 3.9 - 0.2 × 20) =
													// (0, -0.1), so "1,2" as the first two entries puts
													// the centre at (0.4, 0.3) in band 0. An unreadable
													// x or y leaves that coordinate at 0 rather than at
													// the reference point.
													center.x = BlockGroupRotateCenter.x + r * BlockSize.x;
												}
												if (float.TryParse(attValue_1_List[1], out r)) {
													center.y = BlockGroupRotateCenter.y + r * BlockSize.y + BlockMapSizeY * positionSequence;
												}
												
												// 公転基点からブロック中心座標までの半径
												if (float.TryParse(attValue_1_List[2], out r)) {
													// The radius is scaled by the block width, 0.4 per
													// unit; oblateness is applied later by
													// MoveAllBlockGroups to the x component of the
													// orbit.
													radius = r * BlockSize.x;
												}
												
												// 円軌道の扁平率
												if (float.TryParse(attValue_1_List[3], out r)) {
													oblateness = r;
												}
												
												// 最初のブロックの配置角度
												if (float.TryParse(attValue_1_List[4], out r)) {
													radiusAngle = r;
												}
												
												// ブロックの配置角度間隔
												if (float.TryParse(attValue_1_List[5], out r)) {
													blockAngleStandard = r;
												}
												
												// ブロック種別を順に読み込んで配置する
												int i;
												// Block types are read from index 6 until the first
												// non-integer entry; each entry, 0 included,
												// advances the angle by the step, so a 0 leaves an
												// empty place on the orbit. Example: angle 0, step
												// 0.5, "1,0,2" puts type 1 at angle 0 and type 2 at
												// angle 1 (half a turn), with nothing at 0.5.
												for (int j = 6; j < attValue_1_List.Length; j++) {
													if (!int.TryParse(attValue_1_List[j], out i)) {
														break;
													}
													if (i != 0) {
														// ブロックを生成する
														Block b = Block.Request();
	
														// 公転基点までブロック中心座標を移動する位置補正値
														float x = center.x + Mathf.Sin(radiusAngle * Mathf.PI) * radius;
														float y = center.y + Mathf.Cos(radiusAngle * Mathf.PI) * radius;
														// Group numbers are passed as slot + 1 so that 0
														// stays free for map blocks; MoveAllBlockGroups and
														// the group hit functions subtract 1 to index the
														// slot. The cell indices -1, -1 mark a block that
														// has no BlockMap cell.
														b.Set(BlockGroupCount + 1, new Vector2(x, y), 1f, -1, -1, i, center, radius, oblateness, radiusAngle);
														// ブロックグループ番号は番号 + 1を与える
														BlockGroupBlockList.Add(b);
													}

													radiusAngle += blockAngleStandard;
												}
											}
										}
									}
								}
							}
							
							// ブロックグループ内のブロック情報（そのまま出現させる）
							if (nodeItem_Properties.Name.ToLower() == "data") {
								// rotateブロックは上記の処理で生成処理が異なる
								if (BlockGroupLogic[BlockGroupCount] != BlockGroupLogicRotate) {
									
									// Data grids of line and circle groups are read like plain
									// block layers, but the blocks are only created and added to
									// BlockGroupBlockList; BlockMap, BlockIndex and
									// BlockDefaultPosition are left untouched.
									XmlNode node_ImageLayer = nodeItem_Properties.FirstChild;
									string strTemp = node_ImageLayer.Value;
									int count = -2;
									// Same starting y and row spacing as a plain block layer, so a
									// group block starts where the same cell would be on the fixed
									// grid.
									float posY = BlockHome.y + BlockMapSizeY * positionSequence;
									foreach (string item in strTemp.Split(new char[] {(char)'\n'})) {
										if (item == string.Empty) {
											// 終端
											continue;
										}
										if (count >= 0 && count < BlockMapDataSizeY) {
											int countSub = 0;
											float posX = BlockHome.x;
											foreach (string itemSub in item.Split(new char[] {(char)','})) {
												int number = 0;
												if (!int.TryParse(itemSub, out number)) {
													continue;
												}
												
												if (number >= PartsNumberBlockStart && number <= PartsNumberBlockEnd) {
													// ブロック１
													number = number - PartsNumberBlockStart + 1;
													if (BlockGroupLogic[BlockGroupCount] != BlockGroupLogicRotate) {
														// rotateブロックは出現用に設定値を作成するので対象外
														Block b = Block.Request();
														// The grid position is passed to Set;
														// MoveAllBlockGroups later places the block from its
														// PositionHome plus the group's current displacement
														// and offset.
														b.Set(BlockGroupCount + 1, new Vector2(posX, posY), 1f, -1, -1, number);
														BlockGroupBlockList.Add(b);
													}
												}
												if (number >= PartsNumberBlockBigStart && number <= PartsNumberBlockBigEnd) {
													number = number - PartsNumberBlockStart + 1;
													bool isPart = (number - 1) % 2 == 0 && (((number - 1) / 12 % 2 == 0));
													if (isPart) {
														// ブロック２
														if (BlockGroupLogic[BlockGroupCount] != BlockGroupLogicRotate) {
															// rotateブロックは出現用に設定値を作成するので対象外
															Block b = Block.Request();
															// Big tiles in a group give one Block at the centre
															// of their 2x2 area with scale 2, using the same
															// isPart test as the fixed grid.
															b.Set(BlockGroupCount + 1, new Vector2(posX + BlockSize.x / 2f, posY - BlockSize.y / 2f), 2f, -1, -1, number);
															BlockGroupBlockList.Add(b);
														}
													}
												}
												if (number >= PartsNumberBlockBig2ndStart && number <= PartsNumberBlockBig2ndEnd) {
													number -= (PartsNumberBlockBig2ndStart - PartsNumberBlockBigEnd - 1);
													number = number - PartsNumberBlockStart + 1;
													bool isPart = (number - 1) % 2 == 0 && (((number - 1) / 12 % 2 == 0));
													if (isPart) {
														// ブロック２
														if (BlockGroupLogic[BlockGroupCount] != BlockGroupLogicRotate) {
															// rotateブロックは出現用に設定値を作成するので対象外
															Block b = Block.Request();
															b.Set(BlockGroupCount + 1, new Vector2(posX + BlockSize.x / 2f, posY - BlockSize.y / 2f), 2f, -1, -1, number);
															BlockGroupBlockList.Add(b);
														}
													}
												}

												countSub++;
												posX += BlockSize.x;
											}
											posY -= BlockSize.y;
										}
										count++;
									}
								}
							}
						}
						// Incremented once per blockgroup layer, in the same order as in
						// ReadDefine.
						BlockGroupCount++;
					}
					
					// 属性（ベルトコンベヤ位置などを指定する）
					if (attValue_1_Name.Left(9) == "attribute") {
						// Attribute layers use the same data layout, header skip and 50-row window
						// as block layers.
						XmlNode node_ImageLayer = node2.FirstChild;
						XmlNode nodeItem_ImageLayer = node_ImageLayer.FirstChild;
						string strTemp = nodeItem_ImageLayer.Value;
						int count = -2;
						float posY = BlockHome.y + BlockMapSizeY * positionSequence;
						foreach (string item in strTemp.Split(new char[] {(char)'\n'})) {
							if (item == string.Empty) {
								// 終端
								continue;
							}
							if (count >= 0 && count < BlockMapDataSizeY) {
								int countSub = 0;
								float posX = BlockHome.x;
								foreach (string itemSub in item.Split(new char[] {(char)','})) {
									int number = 0;
									if (!int.TryParse(itemSub, out number)) {
										continue;
									}

									// 初期座標
									int posJ = (sequence + 1) * BlockMapDataSizeY - 1 - count;
									// posJ here is built from sequence while the block layers use
									// positionSequence, so attribute rows and block rows share a
									// band when both arguments are equal. Each numeric cell is
									// reset to 0 first, so a reload clears attributes the new data
									// does not set.
									AttributeMap[countSub, posJ] = 0;

									// Attribute values become offsets from
									// PartsNumberAttributeStart, so 1201 becomes 0. Offsets where
									// offset / 12 is even (0 to 11, 24 to 35, and so on) are kept;
									// the others have 12 removed, so 1213 also becomes 0.
									if (number >= PartsNumberAttributeStart && number <= PartsNumberAttributeEnd) {
										number -= PartsNumberAttributeStart;
										// Kept offsets 0 to 3 create a belt base and a belt half a
										// block below the row's top edge, with the offset passed
										// to Belt.Initialize as its first argument. Offsets 12 to
										// 15 also store 1 to 4 but create no objects.
										if (number / 12 % 2 == 0) {
											if (number + 1 >= 1 && number + 1 <= 4) {
												// コンベアベース
												Vector2 pos2 = new Vector2(posX, posY - BlockSize.y / 2f);
												GameObject beltb = (GameObject)Instantiate(BeltBasePrefab);
												BeltBase beltBase = beltb.GetComponent<BeltBase>();
												beltBase.Initialize(pos2);
												// コンベアベルト
												GameObject belt = (GameObject)Instantiate(BeltPrefab);
												Belt belt1 = belt.GetComponent<Belt>();
												belt1.Initialize(number + 1 - 1, pos2);
											}
										} else {
											number -= 12;
										}

										// The cell stores offset + 1, so 0 still means no
										// attribute and belt cells hold 1 to 4, the
										// AttributeMapTypeBelt range read back through
										// GetAttributeMap.
										AttributeMap[countSub, posJ] = number + 1;
									}
									countSub++;
									posX += BlockSize.x;
								}
								posY -= BlockSize.y;
							}
							count++;
						}
					}
				}

				// オブジェクトレイヤー
				if (node2.Name.ToLower() == "objectgroup") {
					// Object layers place free-standing objects; each object element needs type,
					// x, y, width and height attributes, since an absent one makes GetNamedItem
					// return null and .Value throw.
					XmlNodeList nodeList_Object = node2.ChildNodes;
					foreach (XmlNode nodeItem_Object in nodeList_Object) {
						if (nodeItem_Object.Name.Left(6).ToLower() == "object") {
							XmlAttributeCollection attList2 = nodeItem_Object.Attributes;
							string attValue_2_Type = attList2.GetNamedItem("type").Value.ToLower();
							
							// 座標はエディターの座標で設定される
							ParameterTerritory = ConvertPosition(new Vector2(
								float.Parse(attList2.GetNamedItem("x").Value.ToLower()),
								float.Parse(attList2.GetNamedItem("y").Value.ToLower()))
							);
							// Editor width and height are halved and converted to world units;
							// this half-size is also passed on, for example to the dark area.
							ParameterTerritoryHit = ConvertArea(new Vector2(
								float.Parse(attList2.GetNamedItem("width").Value.ToLower()) / 2f,
								float.Parse(attList2.GetNamedItem("height").Value.ToLower()) / 2f)
							);
							// Editor x and y give the object's top-left corner; adding the
							// half-size to x and subtracting it from y moves ParameterTerritory to
							// the centre. Example: x 72, y 126, width 72, height 36 converts to
							// (-2.6, 3.7) with half-size (0.4, 0.2), giving the centre (-2.2,
							// 3.5).
							ParameterTerritory.x += ParameterTerritoryHit.x;
							ParameterTerritory.y -= ParameterTerritoryHit.y;
							// Band offset of 10 units per positionSequence.
							ParameterTerritory.y += BlockMapSizeY * positionSequence;
							
							// ブラックホール
							if (attValue_2_Type == "blackhole") {
								GameObject black = (GameObject)Instantiate(BlackHolePrefab);
								BlackHole blackHole = black.GetComponent<BlackHole>();
								blackHole.Initialize(ParameterTerritory);
							}

							// ボム
							if (attValue_2_Type == "bomb") {
								// Parameter arrays start with 400 entries of 8; the map's list
								// overwrites from index 0, with path, patheasy, pathoblate and
								// repeat mapped to 4, 5, 6 and 9 and the first unreadable word
								// ending the list, so entries after it stay 8.
								int itemType = 0;
								float[] parameter = new float[400];
								for (int i = 0; i < 400; i++) {
									parameter[i] = 8f;
								}
								XmlNodeList nodeList_Properties = nodeItem_Object.ChildNodes;
								foreach (XmlNode nodeItem_Properties in nodeList_Properties) {
									if (nodeItem_Properties.Name.ToLower() == "properties") {
										XmlNodeList nodeList_Property = nodeItem_Properties.ChildNodes;
										foreach (XmlNode nodeItem_Property in nodeList_Property) {
											if (nodeItem_Property.Name.ToLower() == "property") {
												attList2 = nodeItem_Property.Attributes;
												string attValue_1_Name = attList2.GetNamedItem("name").Value.ToLower();
												
												// パラメータ
												if (attValue_1_Name == "parameter") {
													string attValue_1_Value = attList2.GetNamedItem("value").Value.ToLower();
													int pointer1 = 0;
													foreach (string item in attValue_1_Value.Split(new char[] {(char)','})) {
														float value = 0f;
														if (item == "path") {
															value = 4f;
														} else if (item == "patheasy") {
															value = 5f;
														} else if (item == "pathoblate") {
															value = 6f;
														} else if (item == "repeat") {
															value = 9f;
														} else if (!float.TryParse(item, out value)) {
															break;
														}
														parameter[pointer1] = value;
														pointer1++;
													}
												}
												
												// タイプ
												if (attValue_1_Name == "type") {
													// int.Parse throws a FormatException on a
													// non-integer type value.
													itemType = int.Parse(attList2.GetNamedItem("value").Value.ToLower());
												}
											}
										}
									}
								}
								
								// The bomb is created after all its properties are read, so
								// property order inside the object does not matter.
								GameObject bomb = (GameObject)Instantiate(BombPrefab);
								Bomb bomb1 = bomb.GetComponent<Bomb>();
								bomb1.Initialize(ParameterTerritory, itemType, parameter);
							}
							
							// コア
							if (attValue_2_Type == "core") {
								// Core defaults: size 0, life 0 and a parameter list filled like
								// the bomb's. int.Parse and float.Parse throw on non-numeric size
								// or life values.
								int blockSize = 0;
								float life = 0f;
								float[] parameter = new float[400];
								for (int i = 0; i < 400; i++) {
									parameter[i] = 8f;
								}
								XmlNodeList nodeList_Properties = nodeItem_Object.ChildNodes;
								foreach (XmlNode nodeItem_Properties in nodeList_Properties) {
									if (nodeItem_Properties.Name.ToLower() == "properties") {
										XmlNodeList nodeList_Property = nodeItem_Properties.ChildNodes;
										foreach (XmlNode nodeItem_Property in nodeList_Property) {
											if (nodeItem_Property.Name.ToLower() == "property") {
												attList2 = nodeItem_Property.Attributes;
												string attValue_1_Name = attList2.GetNamedItem("name").Value.ToLower();
												
												// サイズ
												if (attValue_1_Name == "size") {
													blockSize = int.Parse(attList2.GetNamedItem("value").Value.ToLower());
												}
												
												// 体力
												if (attValue_1_Name == "life") {
													life = float.Parse(attList2.GetNamedItem("value").Value.ToLower());
												}
												
												// パラメータ
												if (attValue_1_Name == "parameter") {
													string attValue_1_Value = attList2.GetNamedItem("value").Value.ToLower();
													int pointer1 = 0;
													foreach (string item in attValue_1_Value.Split(new char[] {(char)','})) {
														float value = 0f;
														if (item == "path") {
															value = 4f;
														} else if (item == "patheasy") {
															value = 5f;
														} else if (item == "pathoblate") {
															value = 6f;
														} else if (item == "repeat") {
															value = 9f;
														} else if (!float.TryParse(item, out value)) {
															break;
														}
														parameter[pointer1] = value;
														pointer1++;
													}
												}
											}
										}
									}
								}
								
								GameObject core = (GameObject)Instantiate(CorePrefab);
								Core core1 = core.GetComponent<Core>();
								core1.Initialize(ParameterTerritory, blockSize, life, parameter);
							}

							// ダークエリア
							if (attValue_2_Type == "darkarea") {
								// The dark area gets both the centre and the half-size, plus a
								// fixed 60.
								GameObject dark = (GameObject)Instantiate(DarkMystGeneratorPrefab);
								DarkMystGenerator darkMystGenerator = dark.GetComponent<DarkMystGenerator>();
								darkMystGenerator.Initialize(ParameterTerritory, ParameterTerritoryHit, 60);
							}

							// ゴールドスイッチブロック
							if (attValue_2_Type == "goldswblk") {
								// Gold switch blocks take only a parameter list, filled like the
								// bomb's.
								float[] parameter = new float[400];
								for (int i = 0; i < 400; i++) {
									parameter[i] = 8f;
								}
								XmlNodeList nodeList_Properties = nodeItem_Object.ChildNodes;
								foreach (XmlNode nodeItem_Properties in nodeList_Properties) {
									if (nodeItem_Properties.Name.ToLower() == "properties") {
										XmlNodeList nodeList_Property = nodeItem_Properties.ChildNodes;
										foreach (XmlNode nodeItem_Property in nodeList_Property) {
											if (nodeItem_Property.Name.ToLower() == "property") {
												attList2 = nodeItem_Property.Attributes;
												string attValue_1_Name = attList2.GetNamedItem("name").Value.ToLower();
												
												// パラメータ
												if (attValue_1_Name == "parameter") {
													string attValue_1_Value = attList2.GetNamedItem("value").Value.ToLower();
													int pointer1 = 0;
													foreach (string item in attValue_1_Value.Split(new char[] {(char)','})) {
														float value = 0f;
														if (item == "path") {
															value = 4f;
														} else if (item == "patheasy") {
															value = 5f;
														} else if (item == "pathoblate") {
															value = 6f;
														} else if (item == "repeat") {
															value = 9f;
														} else if (!float.TryParse(item, out value)) {
															break;
														}
														parameter[pointer1] = value;
														pointer1++;
													}
												}
											}
										}
									}
								}
								
								GameObject gold = (GameObject)Instantiate(GoldSwitchBlockPrefab);
								GoldSwitchBlock goldSwitchBlock1 = gold.GetComponent<GoldSwitchBlock>();
								goldSwitchBlock1.Initialize(ParameterTerritory, parameter);
								// Both counters rise once per gold switch block object; they were
								// zeroed at the start of this method.
								SceneGameController.RoundGoldSwitchBlockCount++;
								SceneGameController.RoundGoldSwitchBlockCountLeft++;
							}
							
							// ゴールドスイッチインベーダ
							if (attValue_2_Type == "goldswinv") {
								float[] parameter = new float[400];
								for (int i = 0; i < 400; i++) {
									parameter[i] = 8f;
								}
								XmlNodeList nodeList_Properties = nodeItem_Object.ChildNodes;
								foreach (XmlNode nodeItem_Properties in nodeList_Properties) {
									if (nodeItem_Properties.Name.ToLower() == "properties") {
										XmlNodeList nodeList_Property = nodeItem_Properties.ChildNodes;
										foreach (XmlNode nodeItem_Property in nodeList_Property) {
											if (nodeItem_Property.Name.ToLower() == "property") {
												attList2 = nodeItem_Property.Attributes;
												string attValue_1_Name = attList2.GetNamedItem("name").Value.ToLower();
												
												// パラメータ
												if (attValue_1_Name == "parameter") {
													string attValue_1_Value = attList2.GetNamedItem("value").Value.ToLower();
													int pointer1 = 0;
													foreach (string item in attValue_1_Value.Split(new char[] {(char)','})) {
														float value = 0f;
														if (item == "path") {
															value = 4f;
														} else if (item == "patheasy") {
															value = 5f;
														} else if (item == "pathoblate") {
															value = 6f;
														} else if (item == "repeat") {
															value = 9f;
														} else if (!float.TryParse(item, out value)) {
															break;
														}
														parameter[pointer1] = value;
														pointer1++;
													}
												}
											}
										}
									}
								}
								
								GameObject gold = (GameObject)Instantiate(GoldSwitchInvaderPrefab);
								GoldSwitchInvader goldSwitchInvader1 = gold.GetComponent<GoldSwitchInvader>();
								goldSwitchInvader1.Initialize(ParameterTerritory, parameter);
								// Same counting for gold switch invaders.
								SceneGameController.RoundGoldSwitchInvaderCount++;
								SceneGameController.RoundGoldSwitchInvaderCountLeft++;
							}
							
							// 重力球
							if (attValue_2_Type == "gravityball") {
								// Size defaults to 1 when the object has no size property;
								// float.Parse throws on a non-numeric value.
								float size = 1f;
								XmlNodeList nodeList_Properties = nodeItem_Object.ChildNodes;
								foreach (XmlNode nodeItem_Properties in nodeList_Properties) {
									if (nodeItem_Properties.Name.ToLower() == "properties") {
										XmlNodeList nodeList_Property = nodeItem_Properties.ChildNodes;
										foreach (XmlNode nodeItem_Property in nodeList_Property) {
											if (nodeItem_Property.Name.ToLower() == "property") {
												attList2 = nodeItem_Property.Attributes;
												string attValue_1_Name = attList2.GetNamedItem("name").Value.ToLower();
												
												// サイズ
												if (attValue_1_Name == "size") {
													size = float.Parse(attList2.GetNamedItem("value").Value.ToLower());
												}
											}
										}
									}
								}
								GameObject gold = (GameObject)Instantiate(GravityBallPrefab);
								GravityBall gravityBall1 = gold.GetComponent<GravityBall>();
								gravityBall1.Initialize(ParameterTerritory, size);
							}
						}
					}
				}

			}
		}
		
	}

	/// <summary>XMLウェーブファイル読込</summary>
	public static void ReadWaveMap(int round, int sequence, int positionSequence, int number) {
		
		// 登場インベーダ数
		SceneGameController.RoundInvaderCount = 0;
		// Resets the invader counters and the flag registry before reading; like ReadBlockMap,
		// this parses the current RoundXml without reloading it.
		SceneGameController.RoundInvaderCountPreCheck = 0;
		
		// 登場インベーダの制御フラグを初期化
		InvaderSetController.ClearAllFlags();
		
		// インベーダの定義を初期化
		int invaderSetGroupId = -1;

		// XMLファイルの処理
		XmlDocument doc = new XmlDocument();
		// Same resolver setting and parse as the other readers.
		doc.XmlResolver = null;
		doc.LoadXml(RoundXml);
		
		// ルートノードを取得
		XmlNodeList nodeMap = doc.GetElementsByTagName("map");
		foreach (XmlNode node1 in nodeMap) {
			
			// ルートノード (map)
			XmlNodeList node1List = node1.ChildNodes;
			foreach (XmlNode node2 in node1List) {
				
				// レイヤー（インベーダ）
				if (node2.Name.ToLower() == "layer") {
					XmlAttributeCollection attList1 = node2.Attributes;
					string attValue_1_Name = attList1.GetNamedItem("name").Value.ToLower();
					// Layers whose name starts with "wave" each define one invader set, and the
					// layer name itself is passed on to InvaderSetController.Add.
					if (attValue_1_Name.Left(4).ToLower() == "wave") {
						// invaderSetGroupId starts at -1, so the first wave layer gets 0, the next
						// 1, and so on, in XML order.
						invaderSetGroupId++;
						
						// インベーダの初期化
						int group = 0;
						Vector2 forward = new Vector2(0f, 0f);
						int forwardOption = 0;
						// Per-wave defaults: parameters filled with 8, an empty recover list
						// (itemRecover[0] = -1 is its end marker), set flag -1, set option 2,
						// bonus -1 and UFO id -1; these go to Add unchanged when the layer lacks
						// the matching property.
						float[] parameter = new float[400];
						for (int i = 0; i < 400; i++) {
							parameter[i] = 8f;
						}
						// 201 entries hold up to 100 flag/state pairs plus the -1 end marker.
						int[] itemRecover = new int[201];
						itemRecover[0] = -1;
						int itemRecoverOption = 0;
						int itemRecoverTime = 0;
						int itemRecoverSetFlag = -1;
						int itemRecoverSetOption = 2;
						int itemOptionTime = 0;
						int itemOptionBonus = -1;
						int itemUfoId = -1;
						XmlNodeList nodeList_Properties = node2.ChildNodes;
						foreach (XmlNode nodeItem_Properties in nodeList_Properties) {
							if (nodeItem_Properties.Name.ToLower() == "properties") {
								XmlNodeList nodeList_Property = nodeItem_Properties.ChildNodes;
								foreach (XmlNode nodeItem_Property in nodeList_Property) {
									if (nodeItem_Property.Name.ToLower() == "property") {
										attList1 = nodeItem_Property.Attributes;
										string propertyName = attList1.GetNamedItem("name").Value.ToLower();
										int result;
										
										// フラグ
										if (propertyName.Left(4) == "flag") {
											// A property named "flagN" registers check flag N with
											// a value "kind,number", where time, invader and block
											// give kind 1, 2 and 3 and anything else 0. Example:
											// flag3 = "time,120" calls SetCheckFlag(3, 1, 120). A
											// value without a comma throws on the [1] access.
											int flagId = 0;
											int flagType = 0;
											int flagNumber = 0;
											if (int.TryParse(propertyName.Substring(4), out result)) {
												flagId = result;
											}
											string attValue_1_Value = attList1.GetNamedItem("value").Value.ToLower();
											string[] attValue_1_List = attValue_1_Value.Split(new char[] {(char)','});
											if (attValue_1_List[0] == "time") {
												flagType = 1;
											}
											if (attValue_1_List[0] == "invader") {
												flagType = 2;
											}
											if (attValue_1_List[0] == "block") {
												flagType = 3;
											}
											if (int.TryParse(attValue_1_List[1], out result)) {
												flagNumber = result;
											}
											// フラグ情報を登録する
											InvaderSetController.SetCheckFlag(flagId, flagType, flagNumber);
										}
										
										// group, forward and itemufo are integers; an unreadable
										// value leaves the default.
										if (propertyName == "group") {
											string attValue_1_Value = attList1.GetNamedItem("value").Value.ToLower();
											if (int.TryParse(attValue_1_Value, out result)) {
												group = result;
											}
										}
										
										if (propertyName == "forward") {
											string attValue_1_Value = attList1.GetNamedItem("value").Value.ToLower();
											if (int.TryParse(attValue_1_Value, out result)) {
												forwardOption = result;
											}
										}
										
										if (propertyName == "itemufo") {
											string attValue_1_Value = attList1.GetNamedItem("value").Value.ToLower();
											if (int.TryParse(attValue_1_Value, out result)) {
												itemUfoId = result;
											}
										}
										
										// アイテムの出現座標オフセット
										if (propertyName == "offset") {
											// The offset is "x,y" in block units and becomes the
											// forward vector; "1,2" gives (0.4, 0.4).
											string attValue_1_Value = attList1.GetNamedItem("value").Value.ToLower();
											string[] attValue_1_List = attValue_1_Value.Split(new char[] {(char)','});
											float r;
											if (float.TryParse(attValue_1_List[0], out r)) {
												forward.x = r * BlockSize.x;
											}
											if (float.TryParse(attValue_1_List[1], out r)) {
												forward.y = r * BlockSize.y;
											}
										}
										
										// 設定値
										if (propertyName == "parameter") {
											string attValue_1_Value = attList1.GetNamedItem("value").Value.ToLower();
											// Keyword table for wave parameters: attackchange 0,
											// attackoff 1, attackon 2, between 3, path 4, patheasy
											// 5, pathoblate 6, home 7, leave 8, repeat 9, restart
											// 10; numbers are parsed and the first unknown word
											// ends the list, leaving later entries at 8.
											int pointer1 = 0;
											foreach (string item in attValue_1_Value.Split(new char[] {(char)','})) {
												float value = 0f;
												if (item == "attackchange") {
													value = 0f;
												} else if (item == "attackoff") {
													value = 1f;
												} else if (item == "attackon") {
													value = 2f;
												} else if (item == "between") {
													value = 3f;
												} else if (item == "path") {
													value = 4f;
												} else if (item == "patheasy") {
													value = 5f;
												} else if (item == "pathoblate") {
													value = 6f;
												} else if (item == "home") {
													value = 7f;
												} else if (item == "leave") {
													value = 8f;
												} else if (item == "repeat") {
													value = 9f;
												} else if (item == "restart") {
													value = 10f;
												} else if (!float.TryParse(item, out value)) {
													break;
												}
												parameter[pointer1] = value;
												pointer1++;
											}
										}
										
										// 復帰アイテム（扱いやすいように配列で定義する）
										if (propertyName == "recover") {
											// The recover value reads, in order: any number of
											// "flagN,on|off" pairs, an option number, one entry
											// that is stepped over, "setflagN" or "setnoflag", a
											// mode word and, for aftertime, a time. Example:
											// "flag2,on,flag5,off,3,0,setflag4,aftertime,90" gives
											// itemRecover [2,1,5,0,-1], option 3, set flag 4, set
											// option 3 and time 90.
											string attValue_1_Value = attList1.GetNamedItem("value").Value.ToLower();
											string[] attValue_1_List = attValue_1_Value.Split(new char[] {(char)','});
											int pointer1 = 0;
											int pointer2 = 0;
											// A state word other than on or off leaves that slot
											// unchanged (0 in a fresh array) but still advances
											// both pointers. Reading past the end of the list
											// throws IndexOutOfRangeException.
											while (true) {
												if (attValue_1_List[pointer1].Left(4) == "flag") {
													int flag = 0;
													if (int.TryParse(attValue_1_List[pointer1].Substring(4), out result)) {
														flag = result;
													}
													pointer1++;
													itemRecover[pointer2++] = flag;
													if (attValue_1_List[pointer1] == "off") {
														itemRecover[pointer2] = 0;
													} else if (attValue_1_List[pointer1] == "on") {
														itemRecover[pointer2] = 1;
													}
													pointer1++;
													pointer2++;
												} else {
													// The first entry not starting with "flag" ends the
													// pairs and writes the -1 end marker; that same
													// entry is then read as the option number.
													itemRecover[pointer2++] = -1;
													break;
												}
											}
											if (int.TryParse(attValue_1_List[pointer1], out result)) {
												itemRecoverOption = result;
											}
											pointer1++;
											
											// itemRecoverTime is set to 0 and pointer1 moves past
											// one entry without reading it.
											itemRecoverTime = 0;
											pointer1++;
											if (attValue_1_List[pointer1].Left(7) == "setflag") {
												if (int.TryParse(attValue_1_List[pointer1].Substring(7), out result)) {
													itemRecoverSetFlag = result;
												}
											} else if (attValue_1_List[pointer1] == "setnoflag") {
												itemRecoverSetFlag = -1;
											}
											pointer1++;
											// Mode words: resident 0, oneway 1, afterdeath 2,
											// aftertime 3, fixed 4; an unknown word is treated as
											// oneway. Only aftertime consumes the next entry as
											// itemOptionTime.
											if (attValue_1_List[pointer1] == "resident") {
												itemRecoverSetOption = 0;
											} else if (attValue_1_List[pointer1] == "oneway") {
												itemRecoverSetOption = 1;
											} else if (attValue_1_List[pointer1] == "afterdeath") {
												itemRecoverSetOption = 2;
											} else if (attValue_1_List[pointer1] == "aftertime") {
												itemRecoverSetOption = 3;
											} else if (attValue_1_List[pointer1] == "fixed") {
												itemRecoverSetOption = 4;
											} else {
												itemRecoverSetOption = 1;
											}
											pointer1++;
											if (itemRecoverSetOption == 3) {
												if (int.TryParse(attValue_1_List[pointer1++], out result)) {
													itemOptionTime = result;
												}
											}
										}
										
										if (propertyName == "shoot") {
											string attValue_1_Value = attList1.GetNamedItem("value").Value.ToLower();
											if (int.TryParse(attValue_1_Value, out result)) {
												itemOptionBonus = result;
											}
										}
									}
								}
							}
							// The wave is registered from inside its data element, so properties
							// written after data do not reach it, and a wave layer without data
							// registers nothing.
							if (nodeItem_Properties.Name.ToLower() == "data") {
								// ブロック
								XmlNode node_ImageLayer = nodeItem_Properties.FirstChild;
								string strTemp = node_ImageLayer.Value;
								// Numbers and positions are inserted at index 0 together, so the
								// two lists keep matching indices and end up in reverse reading
								// order: the last invader in the grid comes first.
								ArrayList blockNumberList = new ArrayList();
								ArrayList blockPositionList = new ArrayList();
								
								// Rows use the same header skip, 50-row window and
								// positionSequence band offset as the block layers.
								int count = -2;
								float posY = BlockHome.y + BlockMapSizeY * positionSequence;
								foreach (string item in strTemp.Split(new char[] {(char)'\n'})) {
									if (item == string.Empty) {
										// 終端
										continue;
									}
									if (count >= 0 && count < BlockMapDataSizeY) {
										int countSub = 0;
										float posX = BlockHome.x;
										foreach (string itemSub in item.Split(new char[] {(char)','})) {
											int blockNumber = 0;
											if (!int.TryParse(itemSub, out blockNumber)) {
												continue;
											}
											
											// Invader tiles become offsets from 193; offsets where
											// offset / 12 is even are accepted and packed as n /
											// 24 × 12 + n % 12. Example: 193 gives 0, 204 gives
											// 11, 217 (offset 24) gives 12; offsets 12 to 23 are
											// skipped.
											if (blockNumber >= PartsNumberInvaderStart && blockNumber <= PartsNumberInvaderEnd) {
												// インベーダ
												blockNumber -= PartsNumberInvaderStart;
												if (blockNumber / 12 % 2 == 0) {
													blockNumber = blockNumber / 24 * 12 + blockNumber % 12;
													// インベーダ番号と座標を登録する
													blockNumberList.Insert(0, (int)blockNumber);
													// Invaders sit half a block below the row's top
													// edge.
													blockPositionList.Insert(0, new Vector2(posX, posY - BlockSize.y * 0.5f));
												}
											} else if (blockNumber >= PartsNumberDoubleInvaderStart && blockNumber <= PartsNumberDoubleInvaderEnd) {
												// インベーダ２
												blockNumber -= PartsNumberDoubleInvaderStart;
												// Double invader offsets from 337 are accepted when
												// offset / 12 is a multiple of 4 and the offset is
												// even, then packed as n / 48 × 6 + (n / 2) % 6 +
												// 72, where 72 is half the size of the invader
												// range. Example: 337 gives 72, 339 gives 73, 385
												// (offset 48) gives 78.
												if (blockNumber / 12 % 4 == 0 && blockNumber % 2 == 0) {
													blockNumber = blockNumber / 48 * 6 + blockNumber / 2 % 6 + (PartsNumberInvaderEnd + 1 - PartsNumberInvaderStart) / 2;
													// インベーダ番号と座標を登録する
													blockNumberList.Insert(0, (int)blockNumber);
													// Double invaders are placed half a block right and
													// one and a half blocks below the top-left cell.
													blockPositionList.Insert(0, new Vector2(posX + BlockSize.x * 0.5f, posY - BlockSize.y * 1.5f));
												}
											}

											countSub++;
											posX += BlockSize.x;
										}
										posY -= BlockSize.y;
									}
									count++;
								}
								
								// インベーダの初期設定
								InvaderSetController.Add(
									attValue_1_Name,
									group,
									invaderSetGroupId,
									forward,
									forwardOption,
									parameter,
									itemRecover,
									itemRecoverOption,
									itemRecoverTime,
									itemRecoverSetFlag,
									itemRecoverSetOption,
									itemOptionTime,
									itemOptionBonus,
									itemUfoId,
									blockNumberList,
									blockPositionList
								);
							}
						}
					}

					// ボスのレイヤー
					if (attValue_1_Name.Left(4).ToLower() == "boss") {
						// Boss layer: its properties give the boss type, life, numbered parameter
						// lists and a recover list.
						Dictionary<int, float[]> parameterMap = new Dictionary<int, float[]>();
						int[] recover = new int[201];
						recover[0] = -1;
						int option = 0;
						float life = 0f;
						int itemOptionTime = 0;
						int itemOptionBonus = 0;
						int itemRecoverSetFlag = -1;
						XmlNodeList nodeList_Properties = node2.ChildNodes;
						foreach (XmlNode nodeItem_Properties in nodeList_Properties) {
							if (nodeItem_Properties.Name.ToLower() == "properties") {
								XmlNodeList nodeList_Property = nodeItem_Properties.ChildNodes;
								foreach (XmlNode nodeItem_Property in nodeList_Property) {
									if (nodeItem_Property.Name.ToLower() == "property") {
										attList1 = nodeItem_Property.Attributes;
										string propertyName = attList1.GetNamedItem("name").Value.ToLower();
										int result;
										
										if (propertyName == "type") {
											string attValue_1_Value = attList1.GetNamedItem("value").Value.ToLower();
											if (int.TryParse(attValue_1_Value, out result)) {
												option = result;
											}
										}

										if (propertyName == "life") {
											string attValue_1_Value = attList1.GetNamedItem("value").Value.ToLower();
											float resultLife;
											if (float.TryParse(attValue_1_Value, out resultLife)) {
												life = resultLife;
											}
										}
										
										// "parameterN" stores a list under key N; "parameter"
										// alone has length 9 and is skipped, and a non-numeric
										// suffix gives key 0. Dictionary.Add throws
										// ArgumentException when two properties give the same key.
										if (propertyName.Left(9) == "parameter" && propertyName.Length > 9) {
											int pointer = 0;
											if (int.TryParse(propertyName.Substring(9), out result)) {
												pointer = result;
											}
											// Boss lists start filled with 9 rather than 8, and
											// the keyword table below maps angle through
											// typechange to 0 to 22.
											float[] parameter = new float[400];
											for (int i = 0; i < 400; i++) {
												parameter[i] = 9f;
											}
											string attValue_1_Value = attList1.GetNamedItem("value").Value.ToLower();
											int pointer1 = 0;
											foreach (string item in attValue_1_Value.Split(new char[] {(char)','})) {
												float value = 0f;
												if (item == "angle") {
													value = 0f;
												} else if (item == "angleadd") {
													value = 1f;
												} else if (item == "angleaimoff") {
													value = 2f;
												} else if (item == "angleaimon") {
													value = 3f;
												} else if (item == "attack") {
													value = 4f;
												} else if (item == "attack2") {
													value = 5f;
												} else if (item == "attackdot") {
													value = 6f;
												} else if (item == "attackoff") {
													value = 7f;
												} else if (item == "attackon") {
													value = 8f;
												} else if (item == "leave") {
													value = 9f;
												} else if (item == "mode") {
													value = 10f;
												} else if (item == "modelife") {
													value = 11f;
												} else if (item == "motion") {
													value = 12f;
												} else if (item == "path") {
													value = 13f;
												} else if (item == "pathaim") {
													value = 14f;
												} else if (item == "pathaimaccelerate") {
													value = 15f;
												} else if (item == "pathdot") {
													value = 16f;
												} else if (item == "patheasy") {
													value = 17f;
												} else if (item == "pathoblate") {
													value = 18f;
												} else if (item == "pathstay") {
													value = 19f;
												} else if (item == "position") {
													value = 20f;
												} else if (item == "repeat") {
													value = 21f;
												} else if (item == "typechange") {
													value = 22f;
												} else if (!float.TryParse(item, out value)) {
													break;
												}
												parameter[pointer1] = value;
												pointer1++;
											}
											parameterMap.Add(pointer, parameter);
										}

										// Boss recover lists use the same flag pairs and end
										// marker; then the next entry becomes itemOptionTime, one
										// entry is stepped over, itemOptionBonus is set to 0 and
										// the following entry may be setflagN or setnoflag. No
										// mode word is read.
										if (propertyName == "recover") {
											string attValue_1_Value = attList1.GetNamedItem("value").Value.ToLower();
											string[] attValue_1_List = attValue_1_Value.Split(new char[] {(char)','});
											int pointer1 = 0;
											int pointer2 = 0;
											while (true) {
												if (attValue_1_List[pointer1].Left(4) == "flag") {
													int flag = 0;
													if (int.TryParse(attValue_1_List[pointer1].Substring(4), out result)) {
														flag = result;
													}
													pointer1++;
													recover[pointer2++] = flag;
													if (attValue_1_List[pointer1] == "off") {
														recover[pointer2] = 0;
													} else if (attValue_1_List[pointer1] == "on") {
														recover[pointer2] = 1;
													}
													pointer1++;
													pointer2++;
												} else {
													recover[pointer2++] = -1;
													break;
												}
											}
											if (int.TryParse(attValue_1_List[pointer1], out result)) {
												itemOptionTime = result;
											}
											pointer1++;
											
											itemOptionBonus = 0;
											pointer1++;
											if (attValue_1_List[pointer1].Left(7) == "setflag") {
												if (int.TryParse(attValue_1_List[pointer1].Substring(7), out result)) {
													itemRecoverSetFlag = result;
												}
											} else if (attValue_1_List[pointer1] == "setnoflag") {
												itemRecoverSetFlag = -1;
											}
										}
									}
								}
								// A boss is created for each properties element, from the values
								// read inside it; the type is passed both to Request and to
								// Initialize.
								Boss boss = Boss.Request(option);
								boss.Initialize(attValue_1_Name, option, life, 0, parameterMap, recover, itemOptionTime, itemOptionBonus, itemRecoverSetFlag);
							}
						}
					}
				}
				
				// オブジェクトレイヤー
				if (node2.Name.ToLower() == "objectgroup") {
					// Boss objects in object layers: positions are converted as in ReadBlockMap,
					// but the band offset uses sequence rather than positionSequence.
					XmlNodeList nodeList_Object = node2.ChildNodes;
					foreach (XmlNode nodeItem_Object in nodeList_Object) {
						if (nodeItem_Object.Name.Left(6).ToLower() == "object") {
							XmlAttributeCollection attList2 = nodeItem_Object.Attributes;
							string attValue_2_Type = attList2.GetNamedItem("type").Value.ToLower();
							
							ParameterTerritory = ConvertPosition(new Vector2(
								float.Parse(attList2.GetNamedItem("x").Value.ToLower()),
								float.Parse(attList2.GetNamedItem("y").Value.ToLower()))
							);
							ParameterTerritoryHit = ConvertArea(new Vector2(
								float.Parse(attList2.GetNamedItem("width").Value.ToLower()) / 2f,
								float.Parse(attList2.GetNamedItem("height").Value.ToLower()) / 2f)
							);
							ParameterTerritory.x += ParameterTerritoryHit.x;
							ParameterTerritory.y -= ParameterTerritoryHit.y;
							ParameterTerritory.y += BlockMapSizeY * sequence;
							
							// カニボスＡ
							if (attValue_2_Type == "kanibossa") {
								// kanibossa and kanibossb instantiate their prefab at the object's
								// centre; other types are ignored in this pass.
								GameObject kaniV = (GameObject)Instantiate(KaniBossAPrefab);
								KaniBossA kaniBossA1 = kaniV.GetComponent<KaniBossA>();
								kaniBossA1.Initialize(ParameterTerritory);
							}
							
							// カニボスＢ
							if (attValue_2_Type == "kanibossb") {
								GameObject kaniV = (GameObject)Instantiate(KaniBossBPrefab);
								KaniBossB kaniBossB1 = kaniV.GetComponent<KaniBossB>();
								kaniBossB1.Initialize(ParameterTerritory);
							}
						}
					}
				}
			}
		}
	}
	
	/// <summary>パラメータマップの初期化</summary>
	private static void ClearParameterMap() {
		// Fills every ParameterMap entry with -1.
		for (int j = 0; j < ParameterMapLineCount; j++) {
			for (int i = 0; i < ParameterMapElementCount; i++) {
				ParameterMap[i, j] = -1;
			}
		}
	}

	/// <summary>エディター座標からゲーム座標変換</summary>
	private static Vector2 ConvertPosition(Vector2 pos) {
		// Converts editor pixels to world units: 36 pixels per block horizontally and 18
		// vertically, with the block area starting at editor (36, 108). Example: (72, 126) gives x
		// = -3.0 + 36 / 36 × 0.4 = -2.6 and y = 3.9 - 18 / 18 × 0.2 = 3.7; y is subtracted because
		// editor y grows downward.
		pos.x = GameScreenLeft + (pos.x - EditorBlockOffset.x) / EditorBlockSize.x * BlockSize.x;
		pos.y = GameScreenTop - (pos.y - EditorBlockOffset.y) / EditorBlockSize.y * BlockSize.y;
		return pos;
	}
	
	/// <summary>エディターサイズからゲームサイズ変換</summary>
	private static Vector2 ConvertArea(Vector2 area) {
		// Same scale without the origin shift: (36, 18) becomes (0.4, 0.2).
		area.x = area.x / EditorBlockSize.x * BlockSize.x;
		area.y = area.y / EditorBlockSize.y * BlockSize.y;
		return area;
	}
	
	/// <summary>スキャン範囲を指定する</summary>
	public static void SetBlockMapRange(int sequence) {
		// A band covers 50 rows, so sequence 2 gives rows 100 to 149. MoveAllBlocks and the grid
		// gold-block helpers scan only this range.
		BlockMapScanStartY = sequence * BlockMapDataSizeY;
		BlockMapScanEndY = (sequence + 1) * BlockMapDataSizeY - 1;
	}

	/// <summary>ブロックマップ取得座標確認</summary>
	public static int GetBlockMap(Vector2 pos) {
		// Column from x: the grid's left edge is BlockHome.x - 0.2 = -3.4, so x = -3.2 gives
		// column 0 and x = 0 gives floor(3.4 / 0.4) = 8.
		int x = (int)Mathf.Floor((pos.x - (BlockHome.x - BlockSize.x / 2f)) / BlockSize.x);
		// Row from y, inverting the posJ formula of ReadBlockMap: with BlockHome.y + 0.1 = 4.7, y
		// = 4.6 gives 49 - floor(0.5) = 49 and y = 14.6 gives 49 - floor(-49.5) = 99, the first
		// rows of bands 0 and 1.
		int y = BlockMapDataSizeY - 1 - (int)Mathf.Floor((pos.y - (BlockHome.y + BlockSize.y / 2f)) / -BlockSize.y);
		// Positions outside the grid are clamped, so a point left of the field reads column 0 and
		// one far above reads the top row instead of throwing.
		if (x < 0) {
			x = 0;
		} else if (x >= BlockMap.GetLength(0)) {
			x = BlockMap.GetLength(0) - 1;
		}
		if (y < 0) {
			y = 0;
		} else if (y >= BlockMap.GetLength(1)) {
			y = BlockMap.GetLength(1) - 1;
		}
		// Returns the stored part number; 0 means empty, and the four cells of a big block hold
		// the same number.
		return BlockMap[x, y];
	}
	
	/// <summary>ブロックマップ指定座標無効化</summary>
	public static void ClearBlockMap(int x, int y, float scale) {
		// The scale is truncated to an int: 1 clears one cell; 2 (a big block) clears, within a
		// 3x3 window around (x, y), the cells whose BlockIndex is the same Block as at (x, y). The
		// window reaches the partner cells at x + 1 and y - 1 when (x, y) is the top-left cell
		// given to Set.
		int idxScale = (int)scale;
		if (idxScale == 1) {
			BlockMap[x, y] = 0;
		} else {
			// BlockIndex stays as it is; only BlockMap becomes 0, which the scans treat as empty.
			Block block1 = BlockIndex[x, y];
			int range = idxScale / 2;
			int minX = x - range;
			if (minX < 0) {
				minX = 0;
			}
			int maxX = x + range;
			if (maxX >= BlockMap.GetLength(0)) {
				maxX = BlockMap.GetLength(0) - 1;
			}
			int minY = y - range;
			if (minY < 0) {
				minY = 0;
			}
			int maxY = y + range;
			if (maxY >= BlockMap.GetLength(1)) {
				maxY = BlockMap.GetLength(1) - 1;
			}
			// The window edges have been clamped to the array first.
			for (int countY = minY; countY <= maxY; countY++) {
				for (int countX = minX; countX <= maxX; countX++) {
					Block block2 = BlockIndex[countX, countY];
					if (block2 == block1) {
						BlockMap[countX, countY] = 0;
					}
				}
			}
		}
	}

	/// <summary>ブロックマップヒットチェック</summary>
	public static void HitWithBlockMap(Vector2 pos, Vector2 hit, float power) {

		// 当たり判定範囲の行を求める
		int y1 = BlockMapDataSizeY - 1 - (int)Mathf.Floor((pos.y - hit.y - (BlockHome.y + BlockSize.y / 2f)) / -BlockSize.y);
		// y1 comes from the lower edge of the hit box and y2 from the upper edge, so y1 ≤ y2
		// because row indices grow upward; both are clamped.
		if (y1 < 0) {
			y1 = 0;
		}
		if (y1 >= AttributeMap.GetLength(1)) {
			y1 = AttributeMap.GetLength(1) - 1;
		}
		int y2 = BlockMapDataSizeY - 1 - (int)Mathf.Floor((pos.y + hit.y - (BlockHome.y + BlockSize.y / 2f)) / -BlockSize.y);
		if (y2 < 0) {
			y2 = 0;
		}
		if (y2 >= AttributeMap.GetLength(1)) {
			y2 = AttributeMap.GetLength(1) - 1;
		}

		int option;
		bool multiple, special;
		// Every column of each covered row is tested by position rather than by computed column,
		// so blocks that MoveAllBlocks has moved sideways are still found through the cell they
		// were loaded into.
		for (int countY = y1; countY <= y2; countY++) {
			for (int countX = 0; countX < BlockMapDataSizeX; countX++) {
				if (BlockMap[countX, countY] == 0) {
					continue;
				}
				Block block1 = BlockIndex[countX, countY];
				// NoHit above 0 excludes a block from this check.
				if (block1.NoHit > 0) {
					continue;
				}
				// Overlap uses BlockHit × Scale, half-sizes (0.2, 0.1) for a normal block and
				// (0.4, 0.2) at scale 2. HitByBall gets null instead of a ball, the cell indices,
				// the given power and all flags false, and its out values are discarded.
				if (CommonController.HitSquareWithSquare(pos, block1.Position, hit, BlockHit * block1.Scale)) {
					BlockIndex[countX, countY].HitByBall(null, countX, countY, 0f, power, false, false, false, false, false, false, out option, out multiple, out special);
				}
			}
		}
	}
	
	/// <summary>ブロックマップヒットアウトチェック</summary>
	public static bool HitOutWithBlockMap(ref Vector2 pos, Vector2 spd, Vector2 hit, bool immortalThrough, bool multipleThrough, int scan, out int x, out int y, out float rad) {
		
		// The ball's row is computed as in GetBlockMap, and rows within ±scan of it are searched,
		// clamped to the array.
		y = BlockMapDataSizeY - 1 - (int)Mathf.Floor((pos.y - (BlockHome.y + BlockSize.y / 2f)) / -BlockSize.y);
		int startY = y - scan;
		if (startY < 0) {
			startY = 0;
		}
		int endY = y + scan;
		if (endY >= BlockMap.GetLength(1)) {
			endY = BlockMap.GetLength(1) - 1;
		}
		// x, y and rad are reset before the search; on a true result x and y are the cell of the
		// block that was hit. On false they keep the loop exit values (x = 17, y = endY + 1), so
		// only a true result gives usable indices.
		x = y = 0;
		rad = 0f;
		for (y = startY; y <= endY; y++) {
			for (x = 0; x < BlockMapDataSizeX; x++) {
				if (BlockMap[x, y] == 0) {
					continue;
				}
				Block block1 = BlockIndex[x, y];
				if (block1.NoHit > 0) {
					continue;
				}

				// Blocks whose Type equals BlockMapDataSizeX (17) call
				// SceneGameController.ExtendCharge on overlap when immortalThrough is set, before
				// and apart from the contact test below.
				int type = block1.Type;
				
				// イモータルブロックの参照は接触をしていなくても行う
				if (immortalThrough && type == BlockMapDataSizeX) {
					// コンボ処理（チャージ）の参照
					if (CommonController.HitSquareWithSquare(pos, block1.Position, hit, BlockHit * block1.Scale)) {
						SceneGameController.ExtendCharge();
					}
				}
				
				// 片座標当たり判定
				if (CommonController.HitOutSquareWithSquare(ref pos, block1.Position, spd, hit, BlockHit * block1.Scale, out rad)) {
					// The first block that HitOutSquareWithSquare reports ends the search; pos is
					// passed by ref, so the caller's position may have been changed by that call.
					return true;
				}
			}
		}

		// No contact in the searched rows.
		return false;
	}
	
	/// <summary>ブロックグループマップヒットチェック</summary>
	public static void HitWithBlockGroup(Vector2 pos, Vector2 hit, float power) {
		int option;
		bool multiple, special;
		// Group blocks have no BlockMap cells, so the whole list is tested; Group - 1 indexes the
		// slot, which relies on group blocks having been given slot + 1.
		for (int i = 0; i < BlockGroupBlockList.Count; i++) {
			Block block1 = (Block)BlockGroupBlockList[i];
			if (block1.NoHit > 0) {
				continue;
			}
			// Blocks of rotate groups use the fixed square BlockHitRotate, 0.4 × 0.7 = 0.28 on
			// both axes, since they are drawn rotated; other group blocks use BlockHit × Scale.
			Vector2 size;
			// 自転式の場合は回転時の当たり判定サイズを使う
			if (BlockGroupLogic[block1.Group - 1] == BlockGroupLogicRotate) {
				size = BlockHitRotate;
			} else {
				size = BlockHit * block1.Scale;
			}
			if (CommonController.HitSquareWithSquare(pos, block1.Position, hit, size)) {
				block1.HitByBall(null, -1, -1, 0f, power, false, false, false, false, false, false, out option, out multiple, out special);
			}
		}
	}
	
	/// <summary>ブロックグループマップヒットアウトチェック</summary>
	public static bool HitOutWithBlockGroup(ref Vector2 pos, Vector2 spd, Vector2 hit, bool immortalThrough, bool multipleThrough, int scan, out Block block, out float rad) {
		// block is set to each candidate before testing, so on false it refers to the last block
		// in the list, or stays null when the list is empty; on true it is the block that ended
		// the search.
		block = null;
		rad = 0f;
		foreach (Block block1 in BlockGroupBlockList) {
			block = block1;
			if (block.NoHit > 0) {
				continue;
			}
			Vector2 size;
			// 自転式の場合は回転時の当たり判定サイズを使う
			if (BlockGroupLogic[block.Group - 1] == BlockGroupLogicRotate) {
				size = BlockHitRotate;
			} else {
				size = BlockHit * block.Scale;
			}
			int type = block.Type;
			// イモータルブロックの参照は接触をしていなくても行う
			if (immortalThrough && type == BlockMapDataSizeX) {
				// コンボ処理（チャージ）の参照
				if (CommonController.HitSquareWithSquare(pos, block.Position, hit, size)) {
					SceneGameController.ExtendCharge();
				}
			}
			// 片座標当たり判定
			if (CommonController.HitOutSquareWithSquare(ref pos, block.Position, spd, hit, size, out rad)) {
				// As in the grid version, the first reported contact ends the search.
				return true;
			}
		}
		return false;
	}
	
	/// <summary>属性マップ取得</summary>
	public static int GetAttributeMap(Vector2 pos) {
		// Same column and row mapping and clamping as GetBlockMap, read from AttributeMap; 1 to 4
		// are belt cells and 0 means none.
		int x = (int)Mathf.Floor((pos.x - (BlockHome.x - BlockSize.x / 2f)) / BlockSize.x);
		int y = BlockMapDataSizeY - 1 - (int)Mathf.Floor((pos.y - (BlockHome.y + BlockSize.y / 2f)) / -BlockSize.y);
		if (x < 0) {
			x = 0;
		} else if (x >= AttributeMap.GetLength(0)) {
			x = AttributeMap.GetLength(0) - 1;
		}
		if (y < 0) {
			y = 0;
		} else if (y >= AttributeMap.GetLength(1)) {
			y = AttributeMap.GetLength(1) - 1;
		}
		return AttributeMap[x, y];
	}

	/// <summary>ブロックマップ移動</summary>
	public static void MoveAllBlocks() {
		
		// 接触判定補正値（極端に小さくすると割り込まれるので注意する）
		Vector2 hit = new Vector2(BlockHit.x * 0.999f, BlockHit.y * 0.999f);
		// Moves the blocks flagged Moving in the current band sideways, one row at a time; rows do
		// not affect each other.
		for (int posJ = BlockMapScanStartY; posJ <= BlockMapScanEndY; posJ++) {
			int moveCount = 0;
			// 動くブロックを左右に移動する
			for (int posI = 0; posI < BlockMapDataSizeX; posI++) {
				if (BlockMap[posI, posJ] == 0) {
					continue;
				}
				// A moving block saves its position, then advances by MoveSpeed divided by
				// SceneGameController.GetSlowRatioBlock(); its BlockMap cell stays where it was
				// loaded, only Position changes.
				if (BlockIndex[posI, posJ].Moving) {
					moveCount++;
					Vector2 pos = BlockIndex[posI, posJ].Position;
					BlockIndex[posI, posJ].OldPosition = BlockIndex[posI, posJ].Position;
					Vector2 spd = new Vector2(BlockIndex[posI, posJ].MoveSpeed / SceneGameController.GetSlowRatioBlock(), 0f);
					pos += spd;
					BlockIndex[posI, posJ].Position = pos;
				}
			}
			// hitCheck marks blocks in this row that must return to their old position and turn
			// round.
			bool[] hitCheck = new bool[BlockMapDataSizeX];
			for (int i = 0; i < BlockMapDataSizeX; i++) {
				hitCheck[i] = false;
			}
			// 他のブロックや壁に接触したら元の位置に戻す
			for (int moveCountSub = 0; moveCountSub < moveCount; moveCountSub++) {
				// The check is repeated moveCount times and marks are not cleared in between: once
				// a block is put back, a block that now overlaps its restored position is caught
				// on the next pass, so a chain of blocks can unwind.
				for (int posI1 = 0; posI1 < BlockMapDataSizeX; posI1++) {
					if (BlockMap[posI1, posJ] == 0) {
						continue;
					}
					if (BlockIndex[posI1, posJ].Moving) {
						for (int posI2 = 0; posI2 < BlockMapDataSizeX; posI2++) {
							if (posI2 == posI1) {
								continue;
							}
							if (BlockMap[posI2, posJ] == 0) {
								continue;
							}
							// The overlap test uses the 0.999 reduced half-sizes so that blocks
							// lying exactly edge to edge, 0.4 apart, do not count as touching.
							if (CommonController.HitSquareWithSquare(BlockIndex[posI1, posJ].Position, BlockIndex[posI2, posJ].Position, hit * BlockIndex[posI1, posJ].Scale, hit * BlockIndex[posI2, posJ].Scale)) {
								hitCheck[posI1] = true;
								break;
							}
						}
						// Walls: a block whose centre is within hit.x (0.1998) of GameScreenLeft
						// or GameScreenRight counts as touching.
						if (BlockIndex[posI1, posJ].Position.x <= GameScreenLeft + hit.x) {
							hitCheck[posI1] = true;
						}
						if (BlockIndex[posI1, posJ].Position.x >= GameScreenRight - hit.x) {
							hitCheck[posI1] = true;
						}
					}
				}
				// Marked blocks are restored after each pass, before the next pass compares
				// positions again.
				for (int posI = 0; posI < BlockMapDataSizeX; posI++) {
					if (hitCheck[posI]) {
						BlockIndex[posI, posJ].Position = BlockIndex[posI, posJ].OldPosition;
					}
				}
			}
			// 接触したブロックは反転する
			for (int posI = 0; posI < BlockMapDataSizeX; posI++) {
				// After the passes each marked block reverses its MoveSpeed, so it moves the other
				// way from the next call on.
				if (hitCheck[posI]) {
					BlockIndex[posI, posJ].MoveSpeed *= -1f;
				}
			}
		}
	}

	/// <summary>ブロックマップグループ移動</summary>
	public static void MoveAllBlockGroups() {
		// For each slot below BlockGroupCount: load the next move step when the current one is
		// used up, advance the timer, then compute the current position or angle; the group blocks
		// are placed from those values afterwards.
		for (int i = 0; i < BlockGroupCount; i++) {
			switch (BlockGroupLogic[i]) {
			case BlockGroupLogicLine:
				// 移動計画
				while (BlockGroupMoveTimer[i] >= BlockGroupMoveFrame[i]) {
					// Line groups use steps of four values. When the next step starts with the -1
					// end marker the pointer wraps to 0, and the loop stops after loading step 0
					// even if its duration is used up too, so a list of zero-length steps does not
					// loop forever.
					int pos1 = BlockGroupMovePointer[i] = BlockGroupMovePointer[i] + 4;
					float temp = BlockGroupMove[i, pos1];
					if (temp == -1f) {
						pos1 = BlockGroupMovePointer[i] = 0;
					}
					// Each step starts where the last ended and adds its dx, dy in block units, so
					// positions accumulate: "60,smooth,2,0,60,linear,-2,0" moves 0.8 right and
					// back, while steps that do not sum to zero drift further each cycle.
					BlockGroupPositionStart[i] = BlockGroupPositionEnd[i];
					BlockGroupMoveFrame[i] = BlockGroupMove[i, pos1];
					BlockGroupMoveCurve[i] = (int)BlockGroupMove[i, pos1 + 1];
					BlockGroupPositionEnd[i] = BlockGroupPositionStart[i] + new Vector2(BlockGroupMove[i, pos1 + 2] * BlockSize.x, BlockGroupMove[i, pos1 + 3] * BlockSize.y);
					BlockGroupMoveTimer[i] = 0f;
					if (temp == -1f) {
						break;
					}
				}
				break;
			case BlockGroupLogicCircle:
			case BlockGroupLogicRotate:
				// 移動計画
				while (BlockGroupMoveTimer[i] >= BlockGroupMoveFrame[i]) {
					// Circle and rotate groups use steps of three values: duration, curve and an
					// angle change in units of π, added to the previous end angle.
					int pos1 = BlockGroupMovePointer[i] = BlockGroupMovePointer[i] + 3;
					float temp = BlockGroupMove[i, pos1];
					if (temp == -1f) {
						pos1 = BlockGroupMovePointer[i] = 0;
					}
					BlockGroupAngleStart[i] = BlockGroupAngleEnd[i];
					BlockGroupMoveFrame[i] = BlockGroupMove[i, pos1];
					BlockGroupMoveCurve[i] = (int)BlockGroupMove[i, pos1 + 1];
					BlockGroupAngleEnd[i] = BlockGroupAngleStart[i] + BlockGroupMove[i, pos1 + 2];
					// 移動タイマー初期化
					BlockGroupMoveTimer[i] = 0f;
					if (temp == -1f) {
						break;
					}
				}
				break;
			}
				
			// 移動計画計算
			BlockGroupMoveRatio[i] = BlockGroupMoveTimer[i] / BlockGroupMoveFrame[i];
			// The timer grows by 1 divided by SceneGameController.GetSlowRatioBlock(), so a slow
			// ratio of 2 needs twice as many calls to finish a step.
			BlockGroupMoveTimer[i] += 1f / SceneGameController.GetSlowRatioBlock();
				
			// 移動比率補正
			BlockGroupMoveRatio[i] = CommonController.GetCurveRatio(BlockGroupMoveCurve[i], BlockGroupMoveRatio[i]);

			switch (BlockGroupLogic[i]) {
			// Line groups interpolate a position; circle and rotate groups interpolate an angle
			// with the same formula.
			case BlockGroupLogicLine:
				// 移動計画値
				BlockGroupPosition[i] = BlockGroupPositionStart[i] + (BlockGroupPositionEnd[i] - BlockGroupPositionStart[i]) * BlockGroupMoveRatio[i];
				break;
			case BlockGroupLogicCircle:
				// 移動角度
				BlockGroupAngle[i] = BlockGroupAngleStart[i] + (BlockGroupAngleEnd[i] - BlockGroupAngleStart[i]) * BlockGroupMoveRatio[i];
				break;
			case BlockGroupLogicRotate:
				// 移動角度
				BlockGroupAngle[i] = BlockGroupAngleStart[i] + (BlockGroupAngleEnd[i] - BlockGroupAngleStart[i]) * BlockGroupMoveRatio[i];
				break;
			}
		}
		
		// Each group block's position is rebuilt every call, and its sortingOrder is set to 2000
		// plus its list index, so blocks added later are drawn over earlier ones.
		for (int i = 0; i < BlockGroupBlockList.Count; i++) {
			Block block1 = (Block)BlockGroupBlockList[i];
			// Group - 1 turns the stored slot + 1 back into the slot index.
			int group = block1.Group - 1;
			switch (BlockGroupLogic[group]) {
			case BlockGroupLogicLine:
				// Line: home position plus the group's displacement plus its offset.
				block1.Position = block1.PositionHome + BlockGroupPosition[group];
				block1.Position += BlockGroupOffset[group];
				break;
			case BlockGroupLogicCircle:
				Vector2 temp = new Vector2(Mathf.Sin(BlockGroupAngle[group] * Mathf.PI) * BlockGroupRadius[group] * BlockGroupOblateness[group]
							 						  	 , Mathf.Cos(BlockGroupAngle[group] * Mathf.PI) * BlockGroupRadius[group]);
				// Circle: the ellipse point at the starting angle (BlockGroupCircleOffset) is
				// subtracted and the point at the current angle added, so the whole group travels
				// along the ellipse while keeping its layout; oblateness scales only x.
				block1.Position = block1.PositionHome - BlockGroupCircleOffset[group] + temp;
				block1.Position += BlockGroupOffset[group];
				break;
			case BlockGroupLogicRotate:
				// Rotate: the block's own orbit angle plus the group angle gives its place on its
				// orbit, with oblateness on x. Atan2 of the sine and of the cosine scaled by
				// oblateness, divided by π, goes through Enemy.DirectionToEuler to set the block's
				// z rotation.
				float angle = block1.RotateAngle + BlockGroupAngle[group];
				float x = block1.RotateCenter.x + Mathf.Sin(angle * Mathf.PI) * block1.RotateRadius * block1.RotateOblateness;
				float y = block1.RotateCenter.y + Mathf.Cos(angle * Mathf.PI) * block1.RotateRadius;
				block1.Position = new Vector2(x, y);
				block1.Position += BlockGroupOffset[group];
				block1.transform.eulerAngles = new Vector3(0f, 0f, Enemy.DirectionToEuler(Mathf.Atan2(Mathf.Sin(angle * Mathf.PI), Mathf.Cos(angle * Mathf.PI) * block1.RotateOblateness) / Mathf.PI));
				
				// 回転中かどうかを設定しておく
				if (BlockGroupAngle[group] != 0f) {
					// RotateMoving is set once the group angle differs from 0 and is not reset
					// here.
					block1.RotateMoving = true;
				}
				break;
			}
			((Renderer)block1.renderer).sortingOrder = BlockGroupSortingOrderBase + i;
		}
	}

	/// <summary>ゴールドスイッチブロックを変化させる</summary>
	public static void ChangeAllGoldBlocks() {
		// Within the current band, blocks whose Type equals BlockMapDataSizeX (17) are switched
		// with Change(Option).
		for (int posJ = BlockMapScanStartY; posJ <= BlockMapScanEndY; posJ++) {
			for (int posI = 0; posI < BlockMapDataSizeX; posI++) {
				if (BlockMap[posI, posJ] == 0) {
					continue;
				}
				Block block1 = BlockIndex[posI, posJ];
				if (block1.Type == BlockMapDataSizeX) {
					block1.Change(block1.Option);
				}
			}
		}
	}
	
	/// <summary>ゴールドスイッチブロックを変化させる</summary>
	public static void ChangeAllGoldBlockGroups() {
		// Group blocks lie outside BlockMap and the band, so the whole list is visited with the
		// same Type test.
		for (int i = 0; i < BlockGroupBlockList.Count; i++) {
			Block block1 = (Block)BlockGroupBlockList[i];
			if (block1.Type == BlockMapDataSizeX) {
				block1.Change(block1.Option);
			}
		}
	}
	
	/// <summary>ゴールドスイッチブロックを点滅させる</summary>
	public static void BlinkAllGoldBlocks(int timer) {
		// Blinks the same blocks as ChangeAllGoldBlocks, within the current band, passing the
		// given timer.
		for (int posJ = BlockMapScanStartY; posJ <= BlockMapScanEndY; posJ++) {
			for (int posI = 0; posI < BlockMapDataSizeX; posI++) {
				if (BlockMap[posI, posJ] == 0) {
					continue;
				}
				Block block1 = BlockIndex[posI, posJ];
				if (block1.Type == BlockMapDataSizeX) {
					block1.Blink(block1.Option, timer);
				}
			}
		}
	}
	
	/// <summary>ゴールドスイッチブロックを点滅させる</summary>
	public static void BlinkAllGoldBlockGroups(int timer) {
		// Blink for group blocks, visiting the whole list.
		for (int i = 0; i < BlockGroupBlockList.Count; i++) {
			Block block1 = (Block)BlockGroupBlockList[i];
			if (block1.Type == BlockMapDataSizeX) {
				block1.Blink(block1.Option, timer);
			}
		}
	}
}
