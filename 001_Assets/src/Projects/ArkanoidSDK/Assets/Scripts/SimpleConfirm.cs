/*
 * Shows an OK/close confirmation window and reports the choice. Before instantiating, the caller
 * sets the static Message and BlackEnable, which Awake reads to build the parts before going to
 * sleep. Update runs a mode machine: mode 0 opens the parts and waits for the window, mode 1 waits
 * for button 50 (OK) or 60 (close) and writes the static Accept, and mode 999 closes and finishes.
 * The caller reads Accept afterwards.
 */
using UnityEngine;

// シンプル確認ダイアログ
public class SimpleConfirm : UserInterface {

	// 部品たち
	private TextureMapPartsGroup black;
	private TextureMapPartsGroup windowMain;
	private FontLetterSet windowMessage;
	private TextureMapPartsGroup buttonOk;
	private TextureMapPartsGroup buttonClose;

	// 初期化パラメータ
	public static string Message;

	// 初期化パラメータ
	public static bool BlackEnable;

	// 戻り値
	public static bool Accept;

	// システム用
	private float pushedPreserve;

	// Use this for initialization
	void Awake () {
		// 画面押下を事前に保存しておく
		pushedPreserve = UserInterfaceController.Pushed;

		// ライブラリ初期化
		Initialize(true);

		// マップを読み込む
		InitializeMap("G3");

		// 部品たちを作成する

		// 2つ以上で使いまわす場合は引数に渡しましょう
		if (BlackEnable) {
			// The black background exists only when BlackEnable is set. SetEnabled, Open and Close
			// check the same flag, so it must not change while the dialog exists.
			black = MakePartsGroup("bg_black", "bg_black");
		}

		windowMain = MakePartsGroup("window01b", "window01b");

		// ウィンドウに文字列を追加する
		windowMessage = AddFontLetterSet(windowMain, FontLetterSet.FormatByWidth(Message, 1.1f, 5.4f, 4f), new Vector2(0f, 0.3f), new Vector2(1.1f, 1.1f), new Color(1f, 1f, 1f, 1f), new Vector2(0f, 0f), 0.44f, true, true, UserInterfaceSortingOrderParts, 0);

		buttonOk = MakePartsGroup("btn_OK", "btn_OK");
		buttonClose = MakePartsGroup("close_btn", "close_btn");

		// スリープ状態へ移行させる
		CleanUp();
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

		// ループ前に必ず呼ぶ
		if (ModePreProcess()) {
			// A true result skips the whole frame, including ModePostProcess.
			return;
		}

		// 状態遷移
		switch (Mode) {
		case 0:
			// The opening setup runs only on frames where ModeTimer is 0f. Mode 999 uses the same
			// test to start Close.
			if (ModeTimer == 0f) {
				// 初期化ここから

				// 部品を有効にする
				SetEnabled(true);

				// 部品ごとにこちらで呼んでいる
				Open();
			}
			// Input is not accepted until the window's opening tasks are complete.
			if (windowMain.CheckTaskCompleted()) {
				Mode++;
			}
			break;
		case 1:
			// 50 and 60 are the ids given to the OK and close buttons in Open. If both register in
			// the same frame, the later check wins and Accept ends up false.
			if (UserInterface.CheckPushed(50)) {
				// 実行
				Accept = true;
				Mode = 999;
			}

			if (UserInterface.CheckPushed(60)) {
				// 実行
				Accept = false;
				Mode = 999;
			}
			break;
		case 999:
			if (ModeTimer == 0f) {
				// 終了ここから

				Close();
			}

			if (windowMain.CheckTaskCompleted()) {
				// Finish waits for the window's close tasks so the closing animation is not cut
				// short.
				Finish();
			}
			break;
		}

		// ループ後に必ず呼ぶ
		ModePostProcess();
	}

	// 部品有効無効
	private void SetEnabled(bool enabled) {
		if (BlackEnable) {
			black.Enabled = enabled;
		}
		windowMain.Enabled = enabled;
		buttonClose.Enabled = enabled;
		buttonOk.Enabled = enabled;
	}

	// 部品開く
	private void Open() {
		if (BlackEnable) {
			AddTaskSetOpenFade(black);
		}
		AddTaskSetOpenCenterWindow(windowMain);
		// 次の要素を追加する時に前の要素を上乗せして登録してあげれば順番通りに行く
		AddTaskSetOpenCenterCancelButton(buttonClose, 60, 1, 1, 0);
		AddTaskSetOpenCenterDecideButton(buttonOk, 50, 1, 1, 0);
	}

	// 部品閉じる
	public void Close() {
		if (BlackEnable) {
			AddTaskSetCloseFade(black);
		}
		AddTaskSetCloseCenterWindow(windowMain);
		// 単体にしたい場合は親の変更処理が必要(単体にしても一応動く)
		buttonClose.ChangeParent(windowMain);
		buttonOk.ChangeParent(windowMain);
	}
}
