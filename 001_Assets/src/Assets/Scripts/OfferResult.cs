/*
 * One-button notice that EP support was requested: Awake builds the dim background, window,
 * message and OK button. Update opens them, waits for the OK press (5510), then closes and calls
 * Finish once the window's close animation completes.
 */
using UnityEngine;

public class OfferResult : UserInterface
{
	// パーツ
	private TextureMapPartsGroup black;
	private TextureMapPartsGroup windowMain;
	private FontLetterSet windowMessage;
	private TextureMapPartsGroup buttonOk;

	private void Awake ()
	{
		// UserInterfaceの初期化
		Initialize (true);
		// マップ情報の初期化
		InitializeMap ("PP5");

		// PartsGroup作成
		black								= MakePartsGroup ("bg_black", "bg_black");
		windowMain							= MakePartsGroup ("window002", "window002");
		windowMessage						= AddFontLetterSet (windowMain, "EP支援を依頼しました。",
			GetPosition ("PP5_text"), new Vector2 (1.1f, 1.1f),
			new Color (1f, 1f, 1f, 1f), new Vector2 (0f, 0f), 0f,
			true, true,
			UserInterfaceSortingOrderParts, 0);
		buttonOk							= MakePartsGroup ("btn_OK", "btn_OK");

		CleanUp ();
	}

	// Use this for initialization
	private void Start ()
	{
	}
	
	// Update is called once per frame
	private void Update ()
	{
		if (ModePreProcess ()) {
			return;
		}

		switch (Mode) {
		case 0:
			if (ModeTimer == 0) {
				SetEnabled (true);
				Open ();
			}
			// Input is only polled from mode 1, after the window's open tasks complete.
			if (windowMain.CheckTaskCompleted ()) {
				Mode++;
			}
			break;

		case 1:
			if (UserInterface.CheckPushed (5510)) {
				Mode = 999;
			}
			break;

		case 999:
			if (ModeTimer == 0) {
				Close ();
			}
			// Finish waits for the close tasks so the window is not removed mid-transition.
			if (windowMain.CheckTaskCompleted ()) {
				Finish ();
			}
			break;
		}

		ModePostProcess ();
	}

	// 個別PartsGroupの起動スイッチ
	private void SetEnabled (bool enabled)
	{
		black.Enabled = enabled;
		windowMain.Enabled = enabled;
		buttonOk.Enabled = enabled;
	}

	// GoogleSpreadSheetにてParts編集
	private void Open ()
	{
		AddTaskSetOpenFade (black);
		AddTaskSetOpenCenterWindow (windowMain);
		AddTaskSetOpenCenterDecideButton (buttonOk, 5510, 1, 1, 0);
	}

	private void Close () {
		AddTaskSetCloseFade (black);
		AddTaskSetCloseCenterWindow (windowMain);
		// The OK button has no close task; it is reparented so the window's close takes it along.
		buttonOk.ChangeParent (windowMain);
	}
}
