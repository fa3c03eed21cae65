/*
 * Shows a modal window telling the player they lack medals and asking whether to go to the medal
 * shop, over a black backdrop with close and OK buttons. Awake builds every part from the "CC"
 * texture map. Update then drives a mode machine: mode 0 enables and opens the parts and waits for
 * the main window's tasks, mode 1 queues the close and jumps to 999, and mode 999 calls Finish
 * once the window's closing tasks complete.
 */
using UnityEngine;

public class OutOfMedal : UserInterface
{
	private const int ButtonIDClose = 3510;
	private const int ButtonIDOk = 3520;

	// Use this for initialization
	void Awake()
	{
		Initialize();
		InitializeMap("CC");
		
		// ウィンドウ各パーツ初期化
		black = MakePartsGroup("bg_black", "bg_black");
		windowMain = MakePartsGroup("window01b", "window01b");
		// The message is a child of windowMain, so it opens and closes with that window.
		windowMessage = AddFontLetterSet(windowMain, "メダルが足りません。\nメダルショップへ移動しますか？", new Vector2(0f, 0.47f), new Vector2(1.1f, 1.1f), new Color(1f, 1f, 1f, 1f), new Vector2(0f, 0f), 0.44f, true, true, UserInterfaceSortingOrderParts);
		buttonClose = MakePartsGroup("close_btn", "close_btn");
		buttonOk = MakePartsGroup("btn_OK", "btn_OK");
		
		// 後始末
		CleanUp();
	}
	private TextureMapPartsGroup black;
	private TextureMapPartsGroup windowMain;
	private FontLetterSet windowMessage;
	private TextureMapPartsGroup buttonClose;
	private TextureMapPartsGroup buttonOk;
	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
		if (ModePreProcess()) {
			return;
		}
		switch (Mode) {
		case 0:
			if (ModeTimer == 0f) {
				
				// 有効化
				SetEnabled(true);
				
				// 開く
				Open();
			}
			
			// Mode advances only after every opening task on windowMain has finished, so input is
			// not read while the window is still animating.
			if (windowMain.CheckTaskCompleted()) {
				++Mode;
			}
			break;
		case 1:
			if (!CheckPushed(0)) {

				// 閉じる
				Close();
				
				Mode = 999;
			}
			break;
		case 999:
			if (windowMain.CheckTaskCompleted()) {

				Finish();
			}
			break;
		}
		ModePostProcess();
	}
	
	/// <summary>
	/// 個別のUIの有効無効を切り替える（どのパターンから始まってもいいように全部に入れる）
	/// </summary>
	private void SetEnabled(bool enabled)
	{
		black.Enabled = enabled;
		windowMain.Enabled = enabled;
		buttonClose.Enabled = enabled;
		buttonOk.Enabled = enabled;
	}
	
	/// <summary>
	/// 開始時の動き
	/// </summary>
	private void Open()
	{
		AddTaskSetOpenFade(black);
		AddTaskSetOpenCenterWindow(windowMain);
		AddTaskSetOpenCenterCancelButton(buttonClose, ButtonIDClose, 1, 1);
		AddTaskSetOpenCenterDecideButton(buttonOk, ButtonIDOk, 1, 1);
	}
	
	/// <summary>
	/// 終了時の動き
	/// </summary>
	private void Close()
	{
		AddTaskSetCloseFade(black);
		AddTaskSetCloseCenterWindow(windowMain);
		// Unlike the open step, the buttons get no close tasks of their own; they are reparented
		// under windowMain, whose close task is queued just above.
		buttonClose.ChangeParent(windowMain);
		buttonOk.ChangeParent(windowMain);
	}
}
