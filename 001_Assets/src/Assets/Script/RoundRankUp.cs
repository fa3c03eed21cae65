/*
 * Shows a window when the player's rank among friends has risen. The player's row and the
 * overtaken friend's row slide past each other, and the player can then choose to tell friends
 * about it. Awake builds the window, message, buttons and two RoundRankUpUnit rows from named map
 * positions. Update runs a mode machine. Mode 0 opens the window, and mode 1 animates the rows and
 * waits for button 6010 (close) or 6020 (notify). Mode 2 waits for a SimpleConfirm prefab to be
 * destroyed, mode 3 does the same for InformResult, and mode 999 closes everything and releases
 * the rows and the fireworks pool.
 */
using System;
using UnityEngine;

// 表示
public class RoundRankUp : UserInterface
{
	/// <summary>
	/// Length of the row slide in ModeTimer units; GetPositionOffset divides by it, so at ModeTimer
	/// 20 the rows are at ratio 0.5 of their travel.
	/// </summary>
	private const float movePeriod = 40;

	// 全体のパーツ
	private TextureMapPartsGroup windowMain;

	// テキストパーツ
	private FontLetterSet dialogueMessage;

	// パーツ
	private RoundRankUpUnit roundRankUpUnitPlayer;
	private RoundRankUpUnit roundRankUpUnitFriend;

	// ボタンパーツ
	private TextureMapPartsGroup buttonClose;
	private TextureMapPartsGroup buttonOk;

	// サブプログラム
	private InformResult informResult;

	// 確認プレハブ
	private SimpleConfirm simpleConfirm;

	// 表示用
	private Vector2 unitPos;
	private Vector2 unitStep;


	// Use this for initialization
	private void Awake()
	{
		// 入力可能
		Initialize(false);

		// 地図を構築
		InitializeMap("X3");

		// 重要パーツ（メイン）
		windowMain = MakePartsGroup("window06b", "window06b");

		// パーツ
		AddPartsGroup(windowMain, "rankup_img");

		// メッセージテキスト
		dialogueMessage = AddFontLetterSet(windowMain, "順位がアップしました！\n友だちに追い抜いたことを知らせますか？", GetPosition("X3_text") + new Vector2(0.0f, 0.2f), new Vector2(1.0f, 1.0f), new Color(1.0f, 1.0f, 1.0f, 1.0f), new Vector2(0.0f, 0.0f), 0.396f, true, true, UserInterfaceSortingOrderParts, 0);

		// ボタンパーツ
		buttonClose = MakePartsGroup("close_btn", "close_btn");
		buttonOk = MakePartsGroup("btn_infomedal", "btn_infomedal", "icon_S", 2);

		// メダルの種類
		ChangePartsSprite("icon_S", 2, "TextureParts/icon_S", 0);

		// The OK button carries a figure read from CommonController.MedalCountByFriendInform,
		// placed 0.32 to the right of the button's map position.
		AddFigureSet2(buttonOk, CommonController.MedalCountByFriendInform, CommonController.MedalCountByFriendInform, 1, 5, "{0:#,0}", true, GetPosition("btn_infomedal") + new Vector2(0.32f, -0.01f), UserInterfaceSortingOrderParts, 0);

		// オフセット値
		Vector2 basePosition = GetPosition("list02_base");
		// Every offset is taken relative to list02_base, so each row can place its parts around
		// its own position. The name and score get extra nudges. This must run before
		// AddRoundRankUpUnit, because a row's Initialize reads these static offsets.
		RoundRankUpUnit.DefineOffset(GetPosition("icon_pf"                    ) - basePosition,
		                             GetPosition("ranking01_icon"             ) - basePosition,
		                             GetPosition("icon_S"                     ) - basePosition,
		                             GetPosition("username_text"              ) - basePosition + new Vector2(-0.41f, 0.09f),
		                             GetPosition("character_icon"             ) - basePosition,
		                             GetPosition("num"                        ) - basePosition + new Vector2(1.00f, 0.00f),
		                             GetPosition("rankup_icon"                ) - basePosition);
		unitPos = GetPosition("list02_base");
		// unitStep is the distance between the first and second list02_base slots. It is used both
		// to place the player one slot away and as the distance each row slides.
		unitStep = GetPosition("list02_base", 1) - unitPos;

		// プレイヤーの順位
		int playerRank = RoundInstruction.PlayerRankNew;
		Debug.Log("rerere " + playerRank);

		// ユニットを構築
		roundRankUpUnitPlayer = AddRoundRankUpUnit(windowMain, RoundInstruction.RankingFriendNew[playerRank - 1], playerRank    , true , unitPos + unitStep, UserInterfaceSortingOrderParts, 0);
		roundRankUpUnitFriend = AddRoundRankUpUnit(windowMain, RoundInstruction.RankingFriendNew[playerRank    ], playerRank + 1, false, unitPos           , UserInterfaceSortingOrderParts, 0);

		// システムパーツ整理
		CleanUp();

		// Fireworksプールの作成
		Fireworks.InitializePool();
	}


	// Use this for initialization
	private void Start()
	{
	}


	// Update is called once per frame
	private void Update()
	{
		// モード別前処理
		if (ModePreProcess())
		{
			// ModePreProcess returning true skips this frame's mode handling and ModePostProcess.
			return;
		}

		// Each mode runs its setup when ModeTimer is 0, which marks the first frame in that mode.
		switch (Mode)
		{

		// 待機
		case 0:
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

		// 表示
		case 1:
		{
			// モード初期化
			if (ModeTimer == 0.0f)
			{
				// ボタンモード初期化
				UserInterface.ResetPushed();

				// ボタン有効
				SetEnabled(true);

				// SE再生
				SoundController.Snc.PlayOneShot("ExceedFriend");
			}

			// 花火を打ち上げる
			GenerateFireworks();

			// 押されたボタンが何か
			if (UserInterface.CheckPushed(6010))
			{
				// 閉じる
				Mode = 999;
			}

			if (UserInterface.CheckPushed(6020))
			{
				// 友達に知らせる
				Mode++;
			}

			// Both offsets start at zero and reach ±unitStep after movePeriod, using curve 3. They
			// are recomputed every frame in this mode, so the rows stay at their end positions
			// afterwards.
			roundRankUpUnitPlayer.PositionOffset = GetPositionOffset(new Vector2(0.0f, 0.0f), -unitStep, 3, ModeTimer, movePeriod);
			roundRankUpUnitFriend.PositionOffset = GetPositionOffset(new Vector2(0.0f, 0.0f),  unitStep, 3, ModeTimer, movePeriod);

			break;
		}

		// まわりに知らせる
		case 2:
		{
			// モード初期化
			if (ModeTimer == 0.0f)
			{
				// メッセージ
				SimpleConfirm.Message = "この結果を友だちに知らせますか？";

				// 黒背景を表示
				SimpleConfirm.BlackEnable = true;

				// プレハブを実体化する
				GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefab/SimpleConfirmPrefab"));
				// SimpleConfirm.Message and BlackEnable are assigned before Instantiate, so they
				// are set before the prefab exists. Once the confirm object is destroyed,
				// simpleConfirm compares equal to null and the static SimpleConfirm.Accept holds
				// the answer.
				simpleConfirm = gameObject.GetComponent<SimpleConfirm>();
			}

			// 花火を打ち上げる
			GenerateFireworks();

			// 待機
			if (simpleConfirm == null)
			{
				// OK
				if (SimpleConfirm.Accept)
				{
					// 次のモード
					Mode++;
				}
				// キャンセル
				else
				{
					// 閉じる
					Mode = 999;
				}
			}

			break;
		}

		// 友だちに報告する
		case 3:
		{
			// モード初期化
			if (ModeTimer == 0.0f)
			{
				// 追い抜かれた人
				InformResult.InformUserMid = RoundInstruction.RankingFriendNew[RoundInstruction.PlayerRankNew].Get_LineMid();

				// タイプの指定
				InformResult.Type = InformResult.TypeRoundRankUp;

				// プレハブを実体化する
				GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefab/InformResultPrefab"));
				// InformUserMid was taken from index PlayerRankNew, which is the same overtaken
				// friend shown in roundRankUpUnitFriend. The mode closes once the InformResult
				// object is destroyed.
				informResult = gameObject.GetComponent<InformResult>();
			}

			// 花火を打ち上げる
			GenerateFireworks();

			// 待機
			if (informResult == null)
			{
				// 閉じる
				Mode = 999;
			}

			break;
		}

		// 表示セット
		case 999:
		{
			// モード初期化
			if (ModeTimer == 0.0f)
			{
				// フェードアウト開始
				Close();
			}

			// ウィンドウ非表示完了判定
			if (windowMain.CheckTaskCompleted())
			{
				// パーツ
				roundRankUpUnitPlayer.Finish();
				// The rows are released only after the window's close task completes, so they stay
				// visible while the window closes.
				roundRankUpUnitFriend.Finish();

				// Fireworksプールの処分
				Fireworks.FinishPool();

				// もうないよ
				Finish();
			}

			break;
		}

		}

		// モード別後処理
		ModePostProcess();
	}


	// 座標のオフセットを取得
	private Vector2 GetPositionOffset(Vector2 start, Vector2 end, int curve, float time, float period)
	{
		// Progress is time / period, capped at 1 but not clamped below. For example, time 60 and
		// period 40 give 1.5, which becomes 1, so the end offset is returned.
		float ratio = time / period;
		if (ratio > 1.0f)
		{
			ratio = 1.0f;
		}

		return CommonController.GetCurveValue(curve, ratio, start, end);
	}


	// ボタンの有効化状況
	private void SetEnabled(bool enabled)
	{
		// 有効
		windowMain.Enabled = enabled;
		// The window and both buttons are switched together.
		buttonClose.Enabled = enabled;
		buttonOk   .Enabled = enabled;
	}


	// ウィンドウ表示
	private void Open()
	{
		// ウィンドウ表示開始
		AddTaskSetOpenCenterWindow(windowMain);

		// ボタン表示開始
		AddTaskSetOpenCenterCancelButton(buttonClose, 6010, 1, 1, 0);
		// The IDs 6010 and 6020 are the ones Update tests with UserInterface.CheckPushed.
		AddTaskSetOpenCenterDecideButton(buttonOk   , 6020, 1, 1, 0);
	}


	// ウィンドウ非表示
	private void Close()
	{
		// ボタンは親を変更（動く親で後始末が重複すると片方のアニメーションがどっか行った場所で死にがち）
		buttonClose.ChangeParent(windowMain);

		// ウィンドウ非表示開始
		AddTaskSetCloseCenterWindow(windowMain);

		// ボタン非表示開始
		AddTaskSetCloseCenterCancelButton(buttonClose);
		// buttonClose was re-parented to windowMain just before, so it closes with the window.
		AddTaskSetCloseCenterDecideButton(buttonOk   );
	}
}
