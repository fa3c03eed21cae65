/*
 * Runs the in-game pause window. Awake builds the window, the BGM and sound toggles and the close,
 * retry and map buttons. Update steps through modes. Mode 0 opens the window. Mode 1 handles
 * presses: the toggles flip and save the Preferences without leaving the mode, and close, retry
 * and map move to mode 999 and queue Close in the same frame. Mode 999 waits for the window to
 * finish closing. If retry or map set their flag, it stops the BGM, finishes the game scene and
 * this window, and exits the game. Otherwise it only finishes the window.
 */
using UnityEngine;

// ゲーム中のポーズ(閉じる・リトライ・マップへ・BGM・効果音)
public class Pause : UserInterface
{
	// パーツ
	private TextureMapPartsGroup black;
	private TextureMapPartsGroup windowMain;
	private TextureMapPartsGroup BgmOn;
	private TextureMapPartsGroup BgmOff;
	private TextureMapPartsGroup SoundOn;
	private TextureMapPartsGroup SoundOff;
	private TextureMapPartsGroup buttonClose;
	private TextureMapPartsGroup buttonRetry;
	private TextureMapPartsGroup buttonMap;

	private void Awake ()
	{
		// UserInterfaceの初期化
		Initialize (true);
		// マップ情報の初期化
		InitializeMap ("PAUSE");

		// PartsGroup作成
		black								= MakePartsGroup ("bg_black", "bg_black");
		windowMain							= MakePartsGroup ("window07a", "window07a");
		AddPartsGroup (windowMain, "bgm_text");
		AddPartsGroup (windowMain, "se_text");
		BgmOn								= MakePartsGroup ("toggle_on_bg", "toggle_on_bg", "toggle_on_text");
		BgmOff								= MakePartsGroup ("toggle_off_bg", "toggle_off_bg", "toggle_off_text");
		SoundOn								= MakePartsGroup ("toggle_on_bg", 1, "toggle_on_bg", 1, "toggle_on_text", 1);
		SoundOff							= MakePartsGroup ("toggle_off_bg", 1, "toggle_off_bg", 1, "toggle_off_text", 1);
		// The toggles are parented to windowMain, and Close queues no tasks of its own for them.
		BgmOn.ChangeParent (windowMain);
		BgmOff.ChangeParent (windowMain);
		SoundOn.ChangeParent (windowMain);
		SoundOff.ChangeParent (windowMain);
		buttonClose							= MakePartsGroup ("btn_close", "btn_close");
		buttonRetry							= MakePartsGroup ("btn_retry", "btn_retry");
		buttonMap							= MakePartsGroup ("btn_map", "btn_map");

		CleanUp ();
	}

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
			if (windowMain.CheckTaskCompleted ()) {
				Mode++;
			}
			break;

		case 1:
			if (ModeTimer == 0) {
				ResetPushed ();
			}
			if (UserInterface.CheckPushed (UserInterfaceController.PushedIdPauseClose)) {
				Mode = 999;
			}
			// Each of these checks runs in the same frame, so several can fire together. All of
			// them lead to 999, and Close is queued once at the end.
			if (UserInterface.CheckPushed (UserInterfaceController.PushedIdPauseRetry)) {
				GameInterfaceController.LoadRetryGame = true;
				Mode = 999;
			}
			if (UserInterface.CheckPushed (UserInterfaceController.PushedIdPauseMap)) {
				GameInterfaceController.LoadNextGame = true;
				Mode = 999;
			}
			// The toggles stay in mode 1. The setting is saved right away, and the on/off pair is
			// re-shown from the new value.
			if (UserInterface.CheckPushed (UserInterfaceController.PushedIdPauseBgm)) {
				if (Preferences.CheckBgmOn ()) {
					Preferences.BgmOff ();
				} else {
					Preferences.BgmOn ();
				}
				SetEnabledBgm ();
				Preferences.SaveSetting ();
				// Clears the recorded press, so the same press is not acted on again while the
				// window stays in mode 1.
				ResetPushed ();
			}
			if (UserInterface.CheckPushed (UserInterfaceController.PushedIdPauseSound)) {
				if (Preferences.CheckSoundOn ()) {
					Preferences.SoundOff ();
				} else {
					Preferences.SoundOn ();
				}
				SetEnabledSound ();
				Preferences.SaveSetting ();
				ResetPushed ();
			}
			// Close is queued here in the frame the mode changes, so mode 999 only waits for the
			// tasks to complete.
			if (Mode == 999) {
				Close ();
			}
			break;

		case 999:
			if (windowMain.CheckTaskCompleted ()) {
				// リトライ・マップへはゲームを終えて抜ける
				if (GameInterfaceController.LoadRetryGame || GameInterfaceController.LoadNextGame) {
					GameInterfaceController gameInterface = (GameInterfaceController)FindObjectOfType (typeof (GameInterfaceController));
					SceneGameController.BgmStop ();
					SceneGameController.Finish ();
					Finish ();
					// This runs after this window and the game scene have been finished.
					gameInterface.ExitGame ();
				} else {
					Finish ();
				}
			}
			break;
		}

		ModePostProcess ();
	}

	private void SetEnabled (bool enabled)
	{
		black.Enabled = enabled;
		windowMain.Enabled = enabled;
		buttonClose.Enabled = enabled;
		buttonRetry.Enabled = enabled;
		buttonMap.Enabled = enabled;
		SetEnabledBgm ();
		SetEnabledSound ();
	}

	// トグルの表示・非表示決定
	private void SetEnabledBgm () {
		// Both groups are hidden first and then the one matching Preferences is shown, so exactly
		// one of the pair stays visible.
		BgmOn.Enabled = false;
		BgmOff.Enabled = false;
		if (Preferences.CheckBgmOn ()) {
			BgmOn.Enabled = true;
		} else {
			BgmOff.Enabled = true;
		}
	}
	private void SetEnabledSound () {
		SoundOn.Enabled = false;
		SoundOff.Enabled = false;
		if (Preferences.CheckSoundOn ()) {
			SoundOn.Enabled = true;
		} else {
			SoundOff.Enabled = true;
		}
	}

	private void Open ()
	{
		AddTaskSetOpenFade (black);
		AddTaskSetOpenCenterWindow (windowMain);
		AddTaskSetOpenCenterDecideButtonDirect (BgmOn, UserInterfaceController.PushedIdPauseBgm, 1, 1, 0);
		AddTaskSetOpenCenterDecideButtonDirect (SoundOn, UserInterfaceController.PushedIdPauseSound, 1, 1, 0);
		AddTaskSetOpenRightCancelButton (buttonClose, UserInterfaceController.PushedIdPauseClose, 1, 1, 0);
		AddTaskSetOpenCenterDecideButtonBubble (buttonRetry, UserInterfaceController.PushedIdPauseRetry, 1, 1, 0);
		AddTaskSetOpenCenterDecideButtonBubble (buttonMap, UserInterfaceController.PushedIdPauseMap, 1, 1, 0);
	}

	private void Close () {
		AddTaskSetCloseFade (black);
		AddTaskSetCloseCenterWindow (windowMain);
		AddTaskSetCloseRightCancelButton (buttonClose);
		AddTaskSetCloseCenterDecideButton (buttonRetry);
		AddTaskSetCloseCenterDecideButton (buttonMap);
	}
}
