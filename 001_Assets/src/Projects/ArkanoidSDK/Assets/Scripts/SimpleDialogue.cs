/*
 * Shows a message window, mostly for server errors. The static Type and Message must be set before
 * the prefab is instantiated, because Awake reads them. The RequestErrorDialogue methods set both
 * from the server controllers' error state and then create the prefab. TypeNone shows no button,
 * so the window stays open until Close is called from outside. TypeOk and TypeRetry show button
 * 10, and Retry swaps its sprite. Callers can poll IsOpened or IsStay. Once closed, the dialog
 * restores the saved press state, and certain error codes send the game back to SceneStart.
 */
using UnityEngine;

// シンプルダイアログ
public class SimpleDialogue : UserInterface {

	// タイプ
	public const int TypeNone  = 0;
	public const int TypeOk    = 1;
	/// <summary>
	/// Uses the same button as TypeOk, shown with the retry sprite.
	/// </summary>
	public const int TypeRetry = 2;

	// 部品たち
	private TextureMapPartsGroup black;
	private TextureMapPartsGroup windowMain;
	private FontLetterSet windowMessage;
	private TextureMapPartsGroup buttonOk;

	// 初期化パラメータ
	public static int Type;
	public static string Message;

	// システム用
	private float pushedPreserve;

	// Use this for initialization
	void Awake () {
		// 画面押下を事前に保存しておく
		pushedPreserve = UserInterfaceController.Pushed;

		// ライブラリ初期化
		Initialize(true);

		// マップを読み込む
		InitializeMap("PP2");

		// 部品たちを作成する

		// 2つ以上で使いまわす場合は引数に渡しましょう
		black = MakePartsGroup("bg_black", "bg_black");
		windowMain = MakePartsGroup("window002", "window002");

		float vBaseY;
		// With a button, the text is raised by 0.45 to leave room for it. Without one, the text is
		// centred at 0.
		if (Type != TypeNone) {
			vBaseY = 0.45f;
			buttonOk = MakePartsGroup("btn_OK", "btn_OK");
		} else {
			vBaseY = 0f;
		}

		// ウィンドウに文字列を追加する
		windowMessage = AddFontLetterSet(windowMain, FontLetterSet.FormatByWidth(Message, 1.1f, 5.4f, 4f), new Vector2(0f, vBaseY), new Vector2(1.1f, 1.1f), new Color(1f, 1f, 1f, 1f), new Vector2(0f, 0f), 0.44f, true, true, UserInterfaceSortingOrderParts, 0);

		// ボタンによって処理が違う
		switch (Type) {
		case TypeNone:
			break;
		case TypeOk:
			break;
		case TypeRetry:
			// Safe to use buttonOk here because any type other than TypeNone created it above.
			buttonOk.ChangePartsSprite(0, "TextureMap/btn_retry");
			break;
		}

		// スリープ状態へ移行させる
		CleanUp();
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

		// ループ前に必ず呼ぶ
		ModePreProcess();

		// 状態遷移
		switch (Mode) {
		case 0:
			if (ModeTimer == 0f) {
				// 初期化ここから

				// 部品を有効にする
				SetEnabled(true);

				// 部品ごとにこちらで呼んでいる
				Open();
			}
			if (windowMain.CheckTaskCompleted()) {
				Mode++;
			}
			break;
		case 1:
			// 10 is the id given to the decide button in Open. With TypeNone there is no button,
			// so this mode waits until Close is called from outside.
			if (UserInterface.CheckPushed(10)) {
				// 実行
				Close();
				Mode = 999;
			}
			break;
		case 999:
			// Close has already queued the closing tasks and set mode 999, so this mode only waits
			// for them to finish.
			if (windowMain.CheckTaskCompleted()) {
				Finish();

				// 強制処理
				UserInterfaceController.Pushed = pushedPreserve;	// 画面押下を事前に保存した値に戻す

				// These codes tear down the UI and pools and return to the start scene. LogOut is
				// set only for 10011; for example, 10009 leaves it false.
				switch (ServerAPIController.ErrorCode) {
				case 10009:
				case 10010:
				case 10011:
				case 10012:
				case 10013:
					UserInterfaceController.Finish();
					CommonController.ResetPools();
					SceneStartController.EntryMode = 0;
					LineLogin.Reentry = false;
					LineLogin.LogOut = ServerAPIController.ErrorCode == 10011;
					Application.LoadLevel("SceneStart");
					// Returns without ModePostProcess because the scene is being replaced.
					return;	// 例外的に抜ける
				}
			}
			break;
		}

		// ループ後に必ず呼ぶ
		ModePostProcess();
	}

	// 部品有効無効
	private void SetEnabled(bool enabled) {
		black.Enabled = enabled;
		windowMain.Enabled = enabled;
		if (buttonOk != null) {
			buttonOk.Enabled = enabled;
		}
	}

	// 部品開く
	private void Open() {
		AddTaskSetOpenFade(black);
		AddTaskSetOpenCenterWindow(windowMain);
		if (buttonOk != null) {
			AddTaskSetOpenCenterDecideButton(buttonOk, 10, 1, 1, 0);
		}
	}

	// 開いて安定しているか？
	public bool IsOpened() {
		// True only in mode 1 on frames where ModeTimer is 0f, whereas IsStay is true for the
		// whole wait in mode 1.
		return Mode == 1 && ModeTimer == 0f;
	}

	// まだ開いているか？
	public bool IsStay() {
		return Mode == 1;
	}

	// 部品閉じる(元々は閉じる処理やその完了待ちなどがあった)
	public void Close() {
		AddTaskSetCloseFade(black);
		AddTaskSetCloseCenterWindow(windowMain);
		if (buttonOk != null) {
			buttonOk.ChangeParent(windowMain);
		}
		// Setting the mode here lets outside code close a dialog of any type, including TypeNone.
		Mode = 999;
	}

	// エラーダイアログ生成(デフォルトメッセージ)
	public static SimpleDialogue RequestErrorDialogue(int type, string message) {
		Loading.ForceReset();
		// Always shows the given message with the retry button.
		Type = TypeRetry;
		Message = message;
		GameObject gameObject = (GameObject)Instantiate(Resources.Load("Prefab/SimpleDialoguePrefab"));
		return gameObject.GetComponent<SimpleDialogue>();
	}

	// エラーダイアログ生成
	public static SimpleDialogue RequestErrorDialogue() {
		Loading.ForceReset();
		switch (ServerAPIController.ErrorCode) {
		case 10009:
			Type = TypeOk;
			Message = "接続が切れました。\n再ログインします。";
			break;
		case 10010:
		case 10011:
		case 10012:
		case 10013:
			Type = TypeOk;
			Message = "サーバエラーが発生しました。\n再ログインします。";
			break;
		default:
			// A stopped server gives TypeNone, a window with no button that only Close can
			// dismiss.
			if (ServerAPIController.Stop) {
				Type = TypeNone;
			} else {
				Type = TypeRetry;
			}
			Message = ServerAPIController.ErrorMessage;
			break;
		}
		GameObject gameObject = (GameObject)Instantiate(Resources.Load("Prefab/SimpleDialoguePrefab"));
		return gameObject.GetComponent<SimpleDialogue>();
	}

	// エラーダイアログ生成
	public static SimpleDialogue RequestErrorDialogue2() {
		Loading.ForceReset();
		// Same mapping as RequestErrorDialogue, but reads the error state from
		// ServerAPIController2.
		switch (ServerAPIController2.ErrorCode) {
		case 10009:
			Type = TypeOk;
			Message = "接続が切れました。\n再ログインします。";
			break;
		case 10010:
		case 10011:
		case 10012:
		case 10013:
			Type = TypeOk;
			Message = "サーバエラーが発生しました。\n再ログインします。";
			break;
		default:
			if (ServerAPIController2.Stop) {
				Type = TypeNone;
			} else {
				Type = TypeRetry;
			}
			Message = ServerAPIController2.ErrorMessage;
			break;
		}
		GameObject gameObject = (GameObject)Instantiate(Resources.Load("Prefab/SimpleDialoguePrefab"));
		return gameObject.GetComponent<SimpleDialogue>();
	}

	// エラーダイアログ(スルー版)
	public static SimpleDialogue RequestErrorDialogueThrough() {
		Loading.ForceReset();
		// Skips the error-code mapping and never shows retry: it gives TypeNone when stopped,
		// otherwise TypeOk.
		if (ServerAPIController.Stop) {
			Type = TypeNone;
		} else {
			Type = TypeOk;
		}
		Message = ServerAPIController.ErrorMessage;
		GameObject gameObject = (GameObject)Instantiate(Resources.Load("Prefab/SimpleDialoguePrefab"));
		return gameObject.GetComponent<SimpleDialogue>();
	}
}
