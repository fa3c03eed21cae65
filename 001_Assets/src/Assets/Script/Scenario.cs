/*
 * Plays a paged text scenario chosen by the static ScenarioId. ReadScenario fills parallel
 * per-page lists from the Level/scenario XML. Update then fades in the background, opens the
 * message window, and reveals each page letter by letter. It waits for a tap inside the window,
 * cross-fades the background and character to the next page, and finally closes. There are two
 * background groups and two character groups, picked by page parity, so the outgoing and incoming
 * pages can fade at the same time. Tutorial scenarios fade in a single frame and hide RoundBack.
 * The first time one finishes, it is marked as played and user data is sent to the server,
 * retrying through an error dialogue. Skip button 6910 jumps to closing from modes 2 to 4.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using UnityEngine;

// 表示
public class Scenario : UserInterface
{
	/// <summary>
	/// シナリオID
	/// </summary>
	public static string ScenarioId;

	/// <summary>
	/// 背景リスト
	/// </summary>
	private List<string> bgList;

	/// <summary>
	/// キャラリスト
	/// </summary>
	private List<int> characterList;

	/// <summary>
	/// ボイスリスト
	/// </summary>
	private List<int> voiceList;

	/// <summary>
	/// 話題リスト
	/// </summary>
	private List<int> talkList;

	/// <summary>
	/// オフセットリスト
	/// </summary>
	private List<float> offsetList;

	/// <summary>
	/// メッセージリスト
	/// </summary>
	private List<string> messageList;

	/// <summary>
	/// シナリオのページ数
	/// </summary>
	private int pageCount;

	/// <summary>
	/// チュートリアルのシナリオかどうか
	/// </summary>
	private bool tutorial;

	/// <summary>
	/// チュートリアル中であればその番号
	/// </summary>
	private int tutorialNumber;

	/// <summary>
	/// 現在のシナリオのページ
	/// </summary>
	private int page;

	/// <summary>
	/// 現在のページで、表示されている文字数
	/// </summary>
	private int letterCount;

	/// <summary>
	/// 文字送りのウェイト値
	/// </summary>
	private int letterWait;

	/// <summary>
	/// フェードのフレーム数
	/// </summary>
	private int fadeFrame;

	// 全体のパーツ
	private TextureMapPartsGroup windowMain;

	// テキストパーツ
	private FontLetterSet message;

	// ページめくり
	private TextureMapPartsGroup pageSign;

	// 背景パーツ
	private TextureMapPartsGroup[] bg = new TextureMapPartsGroup[2];

	// キャラパーツ
	private TextureMapPartsGroup[] character = new TextureMapPartsGroup[2];

	// スキップ可能かどうか
	private bool buttonSkipEnabled;

	// ボタンパーツ
	private TextureMapPartsGroup buttonSkip;

	// サブプログラム
	private RoundBack roundBack;
	private RoundMap roundMap;
	private Bgm bgm;

	// 確認プレハブ
	private SimpleDialogue simpleDialogue;


	// 起動時
	private void Awake()
	{
		// UIの初期化
		Initialize(true);

		// 地図を構築
		InitializeMap("UUADJUST");

		// シナリオ読み込み
		ReadScenario();

		// ページ
		page = 0;

		// チュートリアルのシナリオかを判定し番号を取得
		tutorial = StringExtensions.Left(ScenarioId, 8) == "tutorial";
		// A scenario counts as a tutorial when its ID starts with "tutorial"; the remainder is its
		// number.
		if (tutorial)
		{
			// For example, "tutorial06" gives Substring(8) = "06", which parses to 6.
			tutorialNumber = int.Parse(ScenarioId.Substring(8));
			fadeFrame = 1;
		}
		else
		{
			tutorialNumber = -1;
			// Non-tutorial scenarios fade the background in and out over 45 frames; tutorials use
			// 1 frame.
			fadeFrame = 45;
		}

		// 重要パーツ（メイン）
		windowMain = MakePartsGroup("window_message", "window_message");

		// テキストパーツ
		message = AddFontLetterSet(windowMain, string.Empty, GetPosition("window_message", 0) + new Vector2(-2.56f, 0.64f), new Vector2(1.0f, 1.0f), new Color(1.0f, 1.0f, 1.0f, 1.0f), new Vector2(0.0f, 0.0f), 0.32f, false, false, UserInterfaceSortingOrderParts, 0);

		// 背景とキャラの画像
		for (int i = 0; i < 2; i++)
		{
			// Index i matches page & 1, so pages alternate between the two background groups and
			// the two character groups.
			bg       [i] = MakePartsGroup("bg_map"        , i, "bg_map"        , i);
			character[i] = MakePartsGroup("navico_message", i, "navico_message", i);

			// キャラを右にずらす
			MovePosition("navico_message", i, new Vector2(0.10f, 0.00f));
		}

		// ページめくり
		pageSign = MakePartsGroup("icon_txtend", "icon_txtend");

		// スキップ可能であれば、それも追加
		buttonSkipEnabled = pageCount > 1 && Preferences.InfoPlayer.Get_TutorialLevel() >= 3 && ScenarioId != "tutorial08" && ScenarioId != "tutorial11" && ScenarioId != "tutorial15" && ScenarioId != "tutorial16";
		// The skip button exists only for scenarios with more than one page, players at tutorial
		// level 3 or above, and IDs other than the four listed. The other methods check
		// buttonSkipEnabled before touching buttonSkip.
		if (buttonSkipEnabled)
		{
			buttonSkip = MakePartsGroup("btn_skip", "btn_skip");
		}

		// システムパーツ整理
		CleanUp();

		// プレハブを実体化する
		{
			GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefab/RoundBackPrefab"));
			roundBack = gameObject.GetComponent<RoundBack>();
		}

		// サブプログラム的に、後ろの背景を作っておく
		roundBack.GetComponent<Renderer>().sortingOrder = UserInterfaceSortingOrder - 1;
		// RoundBack draws one step behind this UI and is hidden during tutorials.
		roundBack.GetComponent<Renderer>().enabled = !tutorial;

		// BGMクラスを生成
		bgm = Bgm.Generate("bgm001");

		// BGMの再生
		if (!tutorial || tutorialNumber == 0)
		{
			// Music plays for every non-tutorial scenario but, among tutorials, only for tutorial
			// 0.
			bgm.Play();
		}

		// シナリオのスキップ指定
		if (CommonController.DebugScenarioSkip)
		{
			// The debug switch jumps straight to the end mode, skipping the fades and the window
			// close.
			SetMode(999);
		}
	}

	/// <summary>
	/// 更新のための処理　1回目のUpdate直前に動作
	/// </summary>
	private void Start()
	{
	}

	/// <summary>
	/// 更新　毎フレーム動作
	/// </summary>
	private void Update()
	{
		// モード別前処理
		if (ModePreProcess())
		{
			return;
		}

		// マウスポイントの取得
		Vector2 mousePosition = (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition);
	
		// mousePosition is computed every frame for the tap tests in modes 2 and 3.
		switch (Mode)
		{

		// 待機
		case 0:
		{
			// モード初期化
			if (ModeTimer == 0.0f)
			{
				// 設定を切り替え
				SetBgAndCharacter();

				// パーツの有効化
				bg[0].Enabled = true;
				bg[1].Enabled = true;

				// 0と１を切り替え
				bg[page & 1].AddTask(new float[] { 50.0f, 0.0f, fadeFrame, 0.00f, 1.0f, 1.0f, 1.0f, 0.00f, 1.0f, 1.0f, 1.0f, 1.0f });

				// + binds tighter than &, so this is (page + 1) & 1, the other group. For page 0,
				// bg[0] fades in while bg[1] and character[1] are made fully transparent.
				bg[page + 1 & 1].SetColor(new Color(1.0f, 1.0f, 1.0f, 0.0f));
				character[page + 1 & 1].SetColor(new Color(1.0f, 1.0f, 1.0f, 0.0f));

				// オフセットセット
				SetOffset(0);

				// ページ送りは無し
				pageSign.Enabled = false;
			}

			// 背景表示完了判定
			if (bg[page & 1].CheckTaskCompleted())
			{
				// モード移行
				Mode++;
			}

			break;
		}

		// 表示
		case 1:
		{
			// モード初期化
			if (ModeTimer == 0.0f)
			{
				// ボタン有効化
				SetEnabled(true);

				// 表示
				Open();
			}

			// ウィンドウ表示完了判定
			if (windowMain.CheckTaskCompleted())
			{
				// モード移行
				Mode++;
			}

			break;
		}

		// 文字送り
		case 2:
		{
			// モード初期化
			if (ModeTimer == 0.0f)
			{
				// 文字はリセット
				letterWait = 0;
				letterCount = 0;

				// 文字の位置
				if (characterList[page] == 0)
				{
					// With no character (value 0) the text starts further left; otherwise it is
					// shifted right.
					message.Position = new Vector2(-2.56f, 0.64f);
				}
				else
				{
					message.Position = new Vector2(-1.12f, 0.64f);
				}

				// オフセットセット
				SetOffset(page);

				// ページ送りは無し
				pageSign.Enabled = false;

				// ボイスだけ鳴らす
				if (voiceList[page] != 0)
				{
					// Voice numbers are formatted with two digits, so voice 3 plays "Voice01103".
					// A value of 0 means the page has no voice.
					SoundController.Snc.PlayVoiceOnce(string.Format("Voice011{0:D2}", voiceList[page]));
				}
			}

			char target;
			int need;
			bool notConstant;

			// A tap inside the window's hit area, enlarged by 1.2, shows the whole page at once by
			// passing 9999 as the upper letter bound, then moves on to mode 3.
			if (Input.GetMouseButtonDown(0) && CommonController.HitSquareWithPoint(mousePosition, GetPosition("window_message"), GetHit("window_message") * 1.2f))
			{
				message.Generate(messageList[page], letterCount, 9999, out target, out need, out notConstant);
				Mode++;
			}
			else if (letterWait > 0)
			{
				// letterWait counts down one per update before the next letter appears.
				letterWait--;
			}
			else
			{
				// Reveals letters up to letterCount. The out values drive the code below: target
				// is checked for punctuation, notConstant adds a pause, and need ends the page
				// once letterCount reaches it.
				message.Generate(messageList[page], letterCount, letterCount, out target, out need, out notConstant);
				letterCount++;

				// 句読点の後は重く
				string target_ = target.ToString();
				// After any of these punctuation marks, the next letter waits 8 updates.
				if (".,!?、。‥…！？".IndexOf(target_) >= 0)
				{
					letterWait = 8;
				}
				// 話題の変更点でも重く
				if (notConstant)
				{
					letterWait = 8;
				}

				// 文字を出し終わったら
				if (letterCount >= need)
				{
					Mode++;
				}
			}

			// スキップボタン待機
			if (UserInterface.CheckPushed(6910))
			{
				// アニメーションの途中でボタン押されるとページの同期がズレますんで
				Mode = 998;
			}

			break;
		}

		// 次のページへ
		case 3:
		{
			// モード初期化
			if (ModeTimer == 0.0f)
			{
				// ページ送り表示
				pageSign.Enabled = true;
			}

			// 静止するフレーム数
			int wait = 28;
			// The page sign moves in a 28-frame cycle: at frame 0 of each cycle it starts an
			// 8-frame task, and at frame 8 it starts a 20-frame task back.
			int stay = 8;

			// カウンター
			int index = (int)ModeTimer % wait;

			// ページめくり画像の表示法
			if (index == 0)
			{
				pageSign.AddTask(new float[] { 20.0f, 0.0f, stay, 2.0f, 0.0f, 0.0f, 0.0f, -0.12f });
			}
			if (index == stay)
			{
				pageSign.AddTask(new float[] { 20.0f, 0.0f, wait - stay, 0.0f, 0.0f, -0.12f, 0.0f, 0.0f });
			}

			// 次のページへ
			if (Input.GetMouseButtonDown(0) && CommonController.HitSquareWithPoint(mousePosition, GetPosition("window_message"), GetHit("window_message") * 1.2f))
			{
				// 次のモード
				Mode++;
			}

			// スキップボタン待機
			if (UserInterface.CheckPushed(6910))
			{
				// 次のモード
				Mode = 998;
			}

			break;
		}

		// ページ切り替え
		case 4:
		{
			// モード初期化
			if (ModeTimer == 0.0f)
			{
				// On the last page the scenario closes instead of advancing; break leaves the
				// switch, and ModePostProcess still runs.
				if (page == pageCount - 1)
				{
					Mode = 998;
					break;
				}

				// テキストページを進める
				page++;

				// 設定を切り替え
				SetBgAndCharacter();

				// 0と１を切り替え。前後関係なく作る方が簡単
				// 何もない場合、瞬時に切り替え
				int wait_ = 20;
				// When the next page uses the same background, the swap takes 1 frame instead of
				// 20. The new parity group fades in while the old one fades out.
				if (bgList[page] == bgList[page - 1])
				{
					wait_ = 1;
				}
				bg[page     & 1].AddTask(new float[] { 50.0f, 0.0f, wait_, 0.00f, 1.0f, 1.0f, 1.0f, 0.00f, 1.0f, 1.0f, 1.0f, 1.0f });
				bg[page + 1 & 1].AddTask(new float[] { 50.0f, 0.0f, wait_, 0.00f, 1.0f, 1.0f, 1.0f, 1.00f, 1.0f, 1.0f, 1.0f, 0.0f });
		
				// キャラ　何もない場合、瞬時に切り替え
				wait_ = 20;
				// Characters follow the same rule: an unchanged character value swaps in 1 frame.
				if (characterList[page] == characterList[page - 1])
				{
					wait_ = 1;
				}
				character[page     & 1].AddTask(new float[] { 50.0f, 0.0f, wait_, 0.00f, 1.0f, 1.0f, 1.0f, 0.00f, 1.0f, 1.0f, 1.0f, 1.0f });
				character[page + 1 & 1].AddTask(new float[] { 50.0f, 0.0f, wait_, 0.00f, 1.0f, 1.0f, 1.0f, 1.00f, 1.0f, 1.0f, 1.0f, 0.0f });

				pageSign.Enabled = false;

				// The text is cleared so mode 2 can type the new page from an empty window.
				message.Change(string.Empty);
			}

			// After 20 frames, which is the length of the longest cross-fade, typing starts on the
			// new page.
			if (ModeTimer == 20.0f)
			{
				// 次のモード
				Mode = 2;
			}

			// スキップボタン待機
			if (UserInterface.CheckPushed(6910))
			{
				// 次のモード
				Mode = 998;
			}

			break;
		}

		// ウィンドウ閉じる
		case 998:
		{
			// モード初期化
			if (ModeTimer == 0.0f)
			{
				// ボタン排除
				Close();

				// フェードアウト開始
				bg[page & 1].AddTask(new float[] { 50.0f, 0.0f, fadeFrame, 0.00f, 1.0f, 1.0f, 1.0f, 1.0f, 1.0f, 1.0f, 1.0f, 0.0f });
			}

			// 背景フェードアウト待機
			if (bg[page & 1].CheckTaskCompleted())
			{
				// 次のモード
				Mode = 999;
			}

			break;
		}

		// おわり
		case 999:
		{
			// モード初期化
			if (ModeTimer == 0.0f)
			{
				// ボタンモード初期化
				UserInterface.ResetPushed();
			}

			// ウィンドウ非表示完了判定
			if (windowMain.CheckTaskCompleted())
			{
				// The Growthy event is sent only for tutorial06 and only when
				// CommonController.GrowthyEnable is true. After that, non-tutorials and tutorials
				// already recorded finish at once. A first-time tutorial is marked played locally
				// and goes to mode 1000 to send the user data.
				if (ScenarioId == "tutorial06")
				{
					// Enabled を確認する
					if (CommonController.GrowthyEnable == true)
					{
						// チュートリアル
						Growthy.Growthy.trackSequentialEvent("TUTORIAL_E", "INFLOW_SEQUENTIAL");
					}
				}

				// チュートリアル以外か、記録済みなら終了
				if (!tutorial || Preferences.InfoPlayer.CheckTutorialPlayed(tutorialNumber))
				{
					// もう終わっていますよ
					FinishAll();
				}
				else
				{
					// 記録
					Preferences.InfoPlayer.SetTutorialPlayed(tutorialNumber);

					// サーバーに対し、記録要求
					Mode++;
				}
			}

			break;
		}

		// ユーザーデータセット (999からジャンプ)
		case 1000:
		{
			// モード初期化
			if (ModeTimer == 0.0f)
			{
				// ユーザーデータセット
				ServerAPIController.UserSetData();
			}

			// サーバー結果待機
			if (ServerAPIController.Completed)
			{
				// サーバー通信（IMSG送信）
				ServerAPIController.PostUserSetData();

				// もう終わっていますよ
				FinishAll();
			}
			// An error or timeout moves to mode 1001. Once the error dialogue is destroyed, Mode--
			// returns to 1000, whose setup runs again and resends UserSetData.
			if (ServerAPIController.Error || ServerAPIController.TimeOut)
			{
				// 次のモード
				Mode++;
			}

			break;
		}

		// リトライの確認
		case 1001:
		{
			// モード初期化
			if (ModeTimer == 0.0f)
			{
				// プレハブを実体化する
				simpleDialogue = SimpleDialogue.RequestErrorDialogue();
			}

			// SimpleDialogueが消えたら
			if (simpleDialogue == null)
			{
				// リトライ
				Mode--;
			}

			break;
		}

		}

		// モード別後処理
		ModePostProcess();
	}


	/// <summary>
	/// Destroys the RoundBack and Bgm objects made in Awake before finishing this UI.
	/// </summary>
	private void FinishAll()
	{
		// 背景など
		Destroy(roundBack.gameObject);

		// BGM終了
		Destroy(bgm.gameObject);

		// もうないよ
		Finish();
	}


	// ページ指定して、オフセットを反映
	private void SetOffset(int pageNumber)
	{
		// オフセットを決める
		Vector2 offset = new Vector2(0.0f, offsetList[pageNumber]);

		// 座標で指定
		windowMain.PositionOffset2 = offset;
		// Only the vertical offset from the page data is used, and it moves the window, both
		// character groups and the page sign but not the backgrounds.
		for (int i = 0; i < 2; i++)
		{
			character[i].PositionOffset2 = offset;
		}
		pageSign.PositionOffset2 = offset;
	}


	// シナリオ読み込み
	private void ReadScenario()
	{
		// 初期化
		bgList        = new List<string>();
		characterList = new List<int>();
		voiceList     = new List<int>();
		talkList      = new List<int>();
		offsetList    = new List<float>();
		messageList   = new List<string>();

		// テキストファイル
		TextAsset textAsset = (TextAsset)Resources.Load("Level/scenario");

		// xmlを使う
		XmlDocument xmlDocument = new XmlDocument();
		// With XmlResolver set to null, external DTDs and entities referenced by the XML are not
		// fetched.
		xmlDocument.XmlResolver = null;

		// リソース上のTextAssetを取得
		xmlDocument.LoadXml(textAsset.text);

		// xmlDocument内の elementノードをすべて取得
		XmlNodeList xmlNodeList_all = xmlDocument.GetElementsByTagName("scenario");

		// 先頭のみ用
		foreach (XmlNode xmlNode_all in xmlNodeList_all)
		{
			// 兄弟
			XmlNodeList xmlNodeList = xmlNode_all.ChildNodes;

			// 各行用
			XmlAttributeCollection xmlAttributeCollection_target = null;
			// An element whose id equals ScenarioId always becomes the target, because that
			// assignment is unconditional. Until one is seen, the target falls back to the element
			// with id "undefined".
			XmlAttributeCollection xmlAttributeCollection_undefined = null;
			foreach (XmlNode xmlNode in xmlNodeList)
			{
				// elementの場合
				if (xmlNode.Name == "element")
				{
					// 属性一覧
					XmlAttributeCollection xmlAttributeCollection = xmlNode.Attributes;

					// タグから子へ
					if (xmlAttributeCollection.GetNamedItem("id").Value == ScenarioId)
					{
						xmlAttributeCollection_target = xmlAttributeCollection;
					}
					if (xmlAttributeCollection.GetNamedItem("id").Value == "undefined")
					{
						xmlAttributeCollection_undefined = xmlAttributeCollection;
					}
				}

				// まだ未選択なら
				if (xmlAttributeCollection_target == null)
				{
					// 代わりに
					xmlAttributeCollection_target = xmlAttributeCollection_undefined;
				}
			}

			// ページ数を初期化
			pageCount = 0;

			// 変数セット
			string bg = string.Empty;
			// These values are declared outside the page loop, so an empty field or a page without
			// a header keeps the previous page's value.
			int character = 0;
			int voice = 0;
			int talk = 0;
			float offset = 0.0f;

			// ページごとに
			while (true)
			{
				// ノードを返却する名前付のプロパティーを取得
				XmlNode xmlNode_target = xmlAttributeCollection_target.GetNamedItem("page" + pageCount);

				// ページがなくなったので終了
				if (xmlNode_target == null)
				{
					// Pages are read from attributes page0, page1 and so on, until the first
					// missing number.
					break;
				}

				// ページのデータ
				string one = xmlNode_target.Value;

				// データを（）内と本文で分離
				int beginPosition = one.IndexOf("(");
				int endPosition = one.IndexOf(")");
				// A header is used only when "(" is the first character and a ")" follows. For
				// example, "(bg01,2,5,,0.5)Hello" sets bg to "bg01", character 2, voice 5, leaves
				// talk unchanged, sets offset 0.5, and stores "Hello" as the text. Fields after
				// the fifth are ignored.
				if (beginPosition == 0 && endPosition > 0)
				{
					// （）内を抜き出す
					string data = one.Substring(beginPosition + 1, endPosition - beginPosition - 1);

					// , で分割
					int index = 0;
					foreach (string s in data.Split(','))
					{
						switch (index)
						{
						case 0:
							if (s != string.Empty)
							{
								bg = s;
							}
							break;
						case 1:
							if (s != string.Empty)
							{
								character = int.Parse(s);
							}
							break;
						case 2:
							if (s != string.Empty)
							{
								voice = int.Parse(s);
							}
							break;
						case 3:
							if (s != string.Empty)
							{
								talk = int.Parse(s);
							}
							break;
						case 4:
							if (s != string.Empty)
							{
								offset = float.Parse(s);
							}
							break;
						}
						index++;
					}

					// 追加
					bgList.Add(bg);
					characterList.Add(character);
					voiceList.Add(voice);
					talkList.Add(talk);
					offsetList.Add(offset);

					// テキスト本文も
					messageList.Add(CommonController.ReplaceEscape(one.Substring(endPosition + 1)));
				}
				else
				{
					// デフォルト値
					bgList.Add(bg);
					// A page without a header repeats the previous page's settings and uses the
					// whole attribute as text.
					characterList.Add(character);
					voiceList.Add(voice);
					talkList.Add(talk);
					offsetList.Add(offset);

					// テキスト本文も
					messageList.Add(CommonController.ReplaceEscape(one));
				}

				// ページデータ加算
				pageCount++;
			}
		}
	}


	// 画像を差し替える
	private void SetBgAndCharacter()
	{
		// 背景画像の値を変える
		ChangePartsSprite("bg_map", page & 1, CommonController.LoadSprite(bgList[page]));

		// キャラ画像
		if (characterList[page] == 0)
		{
			// Character 0 clears the sprite; any other value n uses frame n - 1 of navigator00, so
			// 1 selects frame 0.
			ChangePartsSprite("navico_message", page & 1, string.Empty);
		}
		else
		{
			ChangePartsSprite("navico_message", page & 1, "TextureParts/navigator00", characterList[page] - 1);
		}
	}


	// ボタンの有効化状況
	public void SetEnabled(bool enabled)
	{
		// 有効
		windowMain.Enabled = enabled;
		// Both parity groups of backgrounds and characters are switched along with the window.
		bg[0].Enabled = enabled;
		bg[1].Enabled = enabled;
		character[0].Enabled = enabled;
		character[1].Enabled = enabled;
		if (buttonSkipEnabled)
		{
			buttonSkip.Enabled = enabled;
		}
	}


	// ウィンドウ表示
	private void Open()
	{
		// ウィンドウ表示開始
		AddTaskSetOpenCenterWindow(windowMain);
		AddTaskSetOpenCenterWindow(character[0]);
		AddTaskSetOpenCenterWindow(character[1]);

		// ボタン表示開始
		if (buttonSkipEnabled)
		{
			// 6910 is the ID that modes 2, 3 and 4 check to skip to closing.
			AddTaskSetOpenRightCancelButton(buttonSkip, 6910, 1, 1, 0);
		}
	}


	// ウィンドウ非表示
	private void Close()
	{
		// ページ送り非表示
		pageSign.Enabled = false;

		// ウィンドウ非表示開始
		AddTaskSetCloseCenterWindow(windowMain);
		// Both character groups close with the window, whichever page is showing.
		AddTaskSetCloseCenterWindow(character[0]);
		AddTaskSetCloseCenterWindow(character[1]);

		// ボタン非表示開始
		if (buttonSkipEnabled)
		{
			AddTaskSetCloseRightCancelButton(buttonSkip);
		}
	}
}
