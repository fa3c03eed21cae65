/*
 * Sends a LINE rank-up notification to one friend, then requests a reward mail, then shows a
 * completion window with an OK button. Update's Mode moves from 0 (send message) to 2 (create
 * mail) to 100 and 101 (open window, wait for OK) to 999 (close and finish). Modes 1 and 3 show an
 * error dialogue for modes 0 and 2 and then step back to retry them. All input arrives through
 * static fields, which must be set before the object runs: InformUserMid and Type, and for the
 * ranking type also Parent and UnitNumber.
 */
using UnityEngine;
using System.Collections.Generic;

public class InformResult : UserInterface
{
	public const int TypeRoundRankUp = 0;
	public const int TypeRankingRankUp = 1;

	public static string InformUserMid;
	public static int Type;
	/// <summary>
	/// Dereferenced only when Type is TypeRankingRankUp, where pressing OK marks button UnitNumber
	/// on it as completed.
	/// </summary>
	public static RankingRankUp Parent;
	public static int UnitNumber;

	TextureMapPartsGroup
		black,
		windowMain,
		buttonOk;
	
	FontLetterSet
		windowMessage,
		messageInstruction;

	FigureSet2 itemCount;

	SimpleDialogue simpleDialogue;

	// Awakeメソッド
	void Awake()
	{
		// 初期化(2Dモードを選択)
		Initialize(true);
		
		// マップの読み込み
		InitializeMap("BB4");

		switch (Type)
		{
			case TypeRoundRankUp:
				break;
				
			case TypeRankingRankUp:
				break;
		}

		// 黒地作成
		black = MakePartsGroup("bg_black", "bg_black");
		
		// ウィンドウ作成
		windowMain = MakePartsGroup("window01a", "window01a");
		
		// メッセージの作成と追加
		windowMessage = AddFontLetterSet(windowMain, "お知らせが完了しました。",
				GetPosition("BB4_text"), new Vector2(1.1f, 1.1f), Color.white,
				default(Vector2), 0F, true, true, UserInterfaceSortingOrderParts);
		
		buttonOk = MakePartsGroup("btn_OK", "btn_OK");

		// クリーンアップ(念のため)
		CleanUp();
	}

	// Start()メソッド
	void Start()
	{
	}
		
	// Update()メソッド
	void Update()
	{
		if (ModePreProcess()) return;

		
		switch (Mode)
		{
			
			case 0:
				
				
				// 1フレーム目のみ実行
				if (ModeTimer == 0F)
				{
					Loading.ForceOn();
					
					// 配列を作ってIDを代入
					List<string> userMids = new List<string>();
					userMids.Add(InformUserMid);
					
					// テンプレートのファイル名(拡張子なし)を指定
					string templateName = string.Empty;
					
					// テンプレートに代入するデータをこのdict変数に突っ込む
					Dictionary<string, string> templateData = new Dictionary<string, string>();
					
					// テンプレートのタイプごとに適切なテンプレートファイルと、
					// 指定した適切な変数に代入する
					switch (Type)
					{
						
						// ランクアップを通知するメッセージの場合
						case TypeRoundRankUp:
							
							// テンプレートファイルを選択
							templateName = "ranking_LGAKI_jp";
							
							// テンプレートに代入される文章などもここで設定
							templateData.Add("title", "LINE アルカノイドvsインベーダー");
							templateData.Add("owner", Preferences.InfoPlayer.Get_Name());
							// RoundSet is appended to the label, so a RoundSet of 5 gives ステージ5.
							templateData.Add("stage", "ステージ" +  SceneGameController.RoundSet);
							break;

						case TypeRankingRankUp:

							// テンプレートファイルを選択
							templateName = "ranking_LGAKI_jp";
							
							// テンプレートに代入される文章などもここで設定
							templateData.Add("title", "LINE アルカノイドvsインベーダー");
							templateData.Add("owner", Preferences.InfoPlayer.Get_Name());
							templateData.Add("stage", "ランキングステージ");
							break;
					}
					
					//ランクアップ通知のAPIアクセス
					ServerAPIController.LineSendMessage(userMids, templateName, templateData);
				}
				
				// 送信が終わったら次へ
				if (ServerAPIController.Completed)
				{
					ServerAPIController.PostLineSendMessage();
					//アイテム配布メールのAPIアクセスへ飛ぶ
					Mode += 2;
				}
				
				// エラー処理
				if (ServerAPIController.Error || ServerAPIController.TimeOut)
				{
					// エラーダイアログを表示するモードへ進める
					Mode++;
				}

				break;
			
			//エラー処理
			case 1:
			// Each error mode sits one above the request mode it handles, so Mode-- after the
			// dialogue is gone returns to that request and retries it.
			case 3:
				
				// 1フレーム目のみ実行
				if (ModeTimer == 0F)
				{
					simpleDialogue = SimpleDialogue.RequestErrorDialogue();
				}
				
				// ダイアログが終わっていたら
				if (simpleDialogue == null)
				{
					// エラーが発生していたモードに戻り、処理をやり直す
					Mode--;
				}

				break;
			
			
			
				
			case 2:
				if (ModeTimer == 0F)
				{
					// The loading overlay turned on here is cleared only in mode 100, after the
					// mail request succeeds.
					Loading.ForceOn();
					ServerAPIController.MailCreateData(
						0, 106,
						2, CommonController.MedalCountByFriendInform);
				}
				// 成功判定
				if (ServerAPIController.Completed)
				{
					ServerAPIController.PostMailCreateData();
					// Jumps to 100 rather than using Mode++, since 3 is this request's error mode.
					Mode = 100 ;
				}
				
				// エラー処理
				if (ServerAPIController.Error || ServerAPIController.TimeOut)
				{
					// エラーダイアログを表示するモードへ進める
					Mode++;
				}

				break;

			case 100:
				
				// 1フレーム目のみ実行
				if (ModeTimer == 0F)
				{
					// ローディング盤を閉じる
					Loading.ForceReset();
					
					// フィルタをON
					SetEnabled(true);
					
					// ウィンドウ登場
					Open();
				}
				
				// ウィンドウ登場アニメーションが終わるとモードを進める
				if (windowMain.CheckTaskCompleted()) Mode++;

				break;
				
			case 101:
								

				
				if (UserInterface.CheckPushed(6210))
				{
					// Info登録済みにする
					if (Type == InformResult.TypeRankingRankUp)
					{
						Parent.SetButtonCompleted(UnitNumber);
					}

					Mode = 999;
				}

				break;
				

			//1フレーム目のみ実行
			case 999:
				
				if (ModeTimer == 0F)
				{
					
					//ウィンドウがフェードアウトしていく
					Close();
				}
				
				//ウィンドウのフェードが終了したらウィンドウを削除
				if (windowMain.CheckTaskCompleted()) Finish();

				break;
		}

		ModePostProcess();

	}
	
	// フィルタの処理
	void SetEnabled(bool enabled)
	{
		black.Enabled = enabled;
		windowMain.Enabled = enabled;
		buttonOk.Enabled = enabled;
	}
	
	void Open()
	{
		AddTaskSetOpenFade(black);
		AddTaskSetOpenCenterWindow(windowMain);
		// 6210 must match the ID that mode 101 checks with CheckPushed.
		AddTaskSetOpenCenterDecideButton(buttonOk, 6210, 1, 1, 0);
	}
	
	void Close()
	{
		AddTaskSetCloseFade(black);
		AddTaskSetCloseCenterWindow(windowMain);
		// ウィンドウの子になることで、ウィンドウと一緒にフェードアウトして消える
		buttonOk.ChangeParent(windowMain);
	}


}
