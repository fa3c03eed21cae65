/*
 * Shows a modal prompt asking whether to tell friends about a rank-up, driven by the Mode state
 * machine of the UserInterface base. Awake builds the black backdrop, window, message and two
 * buttons from map BB3. Update then opens them (mode 0), waits for either button (mode 1), and
 * closes and finishes (mode 999). The static Type must be set before the object awakes, because
 * Awake reads it to pick the message.
 */
using UnityEngine;

public class InformConfirm : UserInterface
{
	public const int TypeRoundRankUp = 0;
	public const int TypeRankingRankUp = 1;

	/// <summary>
	/// Read only in Awake, so changing it later does not alter a prompt that is already built; a
	/// value matching neither constant leaves the message empty.
	/// </summary>
	public static int Type;
	
	TextureMapPartsGroup
		black,
		windowMain,
		buttonOk,
		buttonClose;
	
	FontLetterSet windowMessage;

	InformResult informResult;
	SimpleDialogue simpleDialogue;

	// Awakeメソッド
	void Awake()
	{
		// 初期化(2Dモードを選択)
		Initialize(true);
		
		// マップの読み込み
		InitializeMap("BB3");

		string message = string.Empty;
		switch (Type)
		{

			case TypeRoundRankUp:
				message = "ランクアップしたことを\n" +
					"友だちにお知らせしますか？";
				break;
				
			case TypeRankingRankUp:
				message = "ランクアップしたことを\n" +
					"友だちにお知らせしますか？";
				break;
		}

		// 黒地作成
		black = MakePartsGroup("bg_black", "bg_black");
		
		// ウィンドウ作成
		windowMain = MakePartsGroup("window01b", "window01b");
		
		// メッセージの作成と追加
		windowMessage = AddFontLetterSet(windowMain, message,
				GetPosition("BB3_text"), new Vector2(1.1f, 1.1f), Color.white,
				default(Vector2), 0.44f, true, true, UserInterfaceSortingOrderParts);
		
		buttonOk = MakePartsGroup("btn_announce", "btn_announce");
		buttonClose = MakePartsGroup("close_btn", "close_btn");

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

					// フィルタをON
					SetEnabled(true);
					
					// ウィンドウ登場
					Open();
				}
				
				// ウィンドウ登場アニメーションが終わるとモードを進める
				if (windowMain.CheckTaskCompleted()) Mode++;

				break;


			case 1:
				
				// 閉じるボタンが押されたら閉じる
				if (UserInterface.CheckPushed(6110))
				{
					// Both buttons lead to the same close path; within this class neither press
					// does anything else.
					Mode = 999;
				}
				// お知らせボタンが押されたら閉じる
				if (UserInterface.CheckPushed(6120))
				{
					Mode = 999;
				}

				break;
				

			//1フレーム目のみ実行
			case 999:
				
				// Close is queued once; later frames only poll until the window's close task
				// reports done, then Finish ends the UI.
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
		buttonClose.Enabled = enabled;
		buttonOk.Enabled = enabled;
	}
	
	void Open()
	{
		AddTaskSetOpenFade(black);
		AddTaskSetOpenCenterWindow(windowMain);
		// The IDs 6110 and 6120 given here are the ones Update checks with CheckPushed, so
		// changing one means changing the other.
		AddTaskSetOpenCenterCancelButton(buttonClose, 6110, 1, 1, 0);
		AddTaskSetOpenCenterDecideButton(buttonOk, 6120, 1, 1, 0);
	}
	
	void Close()
	{
		AddTaskSetCloseFade(black);
		AddTaskSetCloseCenterWindow(windowMain);
		// ウィンドウの子になることで、ウィンドウと一緒にフェードアウトして消える
		buttonClose.ChangeParent(windowMain);
		buttonOk.ChangeParent(windowMain);
	}


}
