/*
 * Settings screen with BGM and sound toggles, a version line, and buttons for tutorial, notices,
 * help pages, credits and a purchase-instruction screen. Awake builds all parts once. Update runs
 * a mode machine that opens them, handles button ids in mode 1, hands off to a separately
 * instantiated PurchaseInstruction in mode 100, and closes in mode 999. Toggle presses flip the
 * Preferences value, redraw the matching On/Off pair through SetEnabledBgm or SetEnabledSound, and
 * save the setting at once.
 */
using UnityEngine;

public class Options : UserInterface
{
	// パーツ
	private TextureMapPartsGroup black;
	private TextureMapPartsGroup headLine;
	private TextureMapPartsGroup windowMain;
	private TextureMapPartsGroup BgmOn;
	private TextureMapPartsGroup BgmOff;
	private TextureMapPartsGroup SoundOn;
	private TextureMapPartsGroup SoundOff;
	private TextureMapPartsGroup InformOn;
	private TextureMapPartsGroup InformOff;
	private FontLetterSet versionMessage;
	private TextureMapPartsGroup buttonClose;
	private TextureMapPartsGroup buttonEvent;
	private TextureMapPartsGroup buttonTutorial;
	private TextureMapPartsGroup buttonAnnounce;
	private TextureMapPartsGroup buttonHowToPlay;
	private TextureMapPartsGroup buttonPurchaseInstruction;
	private TextureMapPartsGroup buttonHelp;
	private TextureMapPartsGroup buttonCredit;
	private TextureMapPartsGroup buttonGameInstruction;
	private PurchaseInstruction purchaseInstruction;
	private SimpleDialogue simpleDialogue;

	private void Awake ()
	{
		// UserInterfaceの初期化
		Initialize (true);
		// マップ情報の初期化
		InitializeMap ("IADJUST");

		// PartsGroup作成
		black								= MakePartsGroup ("bg_black", "bg_black");
		headLine							= MakePartsGroup ("title_base", "title_base");
		AddPartsGroup (headLine, "title_setting");
		windowMain							= MakePartsGroup ("window07a", "window07a");
		AddPartsGroup (windowMain, "sound_text");
		AddPartsGroup (windowMain, "line", 0);
		AddPartsGroup (windowMain, "bgm_text");
		AddPartsGroup (windowMain, "se_text");
		AddPartsGroup (windowMain, "line", 2);
		BgmOn								= MakePartsGroup ("toggle_on_bg", "toggle_on_bg", "toggle_on_text");
		BgmOff								= MakePartsGroup ("toggle_off_bg", "toggle_off_bg", "toggle_off_text");
		// The sound pair reuses the BGM pair's part names with index 1, selecting a different
		// instance of the same parts.
		SoundOn								= MakePartsGroup ("toggle_on_bg", 1, "toggle_on_bg", 1, "toggle_on_text", 1);
		SoundOff							= MakePartsGroup ("toggle_off_bg", 1, "toggle_off_bg", 1, "toggle_off_text", 1);
		BgmOn.ChangeParent (windowMain);
		BgmOff.ChangeParent (windowMain);
		SoundOn.ChangeParent (windowMain);
		SoundOff.ChangeParent (windowMain);
		// The version line shows the app version and current LinePhase; development builds also
		// append a revision tag and, on a new line, the config version.
		string vmsg = "Ver." + CommonController.GetVersion () + "  " + ServerAPIController.LinePhase;
		if (CommonController.DebugDevelopment) {
			vmsg += "  Rev.05.01.1";
		}
		if (CommonController.DebugDevelopment) {
			vmsg += "\nConfig Ver." + CommonController.ConfigVersion;
		}
		versionMessage						= AddFontLetterSet (windowMain, vmsg,
			GetPosition ("verinfo_text"), new Vector2 (0.9f, 0.9f),
			new Color (1f, 1f, 1f, 1f), new Vector2 (0f, 0f), 0.3f,
			true, true,
			UserInterfaceSortingOrderParts, 0);
		buttonClose							= MakePartsGroup ("btn_close", "btn_close");
		buttonEvent							= MakePartsGroup ("btn_eventinfo", "btn_eventinfo");
		buttonTutorial						= MakePartsGroup ("btn_tutorial", "btn_tutorial");
		buttonAnnounce						= MakePartsGroup ("btn_news", "btn_news");
		buttonHowToPlay						= MakePartsGroup ("btn_howtoplay", "btn_howtoplay");
		buttonPurchaseInstruction			= MakePartsGroup ("btn_playerinfo", "btn_playerinfo");
		buttonHelp							= MakePartsGroup ("btn_help", "btn_help");
		buttonCredit						= MakePartsGroup ("btn_credit", "btn_credit");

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
			if (windowMain.CheckTaskCompleted ()) {
				Mode++;
			}
			break;

		case 1:
			if (ModeTimer == 0) {
				// Clears presses on entry, including on return from mode 100, so a press made
				// before or during the sub-screen is not acted on here.
				ResetPushed ();
			}
			if (UserInterface.CheckPushed (9110)) {
				Mode = 999;
			}
			if (UserInterface.CheckPushed (9120)) {
				// Each toggle flips the stored value, then redraws and saves; ResetPushed keeps
				// the same press from being handled again on the next frame.
				if (Preferences.CheckBgmOn ()) {
					Preferences.BgmOff ();
				} else {
					Preferences.BgmOn ();
				}
				SetEnabledBgm ();
				Preferences.SaveSetting ();
				ResetPushed ();
			}
			if (UserInterface.CheckPushed (9130)) {
				if (Preferences.CheckSoundOn ()) {
					Preferences.SoundOff ();
				} else {
					Preferences.SoundOn ();
				}
				SetEnabledSound ();
				Preferences.SaveSetting ();
				ResetPushed ();
			}
			// The event button closes the screen just as the close button does.
			if (UserInterface.CheckPushed (9150)) {
				Mode = 999;
			}
			if (UserInterface.CheckPushed (9160)) {
				UserInterfaceController.RequestScenario ("tutorial01");
				ResetPushed ();
			}
			if (UserInterface.CheckPushed (9170)) {
				ServerAPIController.LineShowBoard ("notice", string.Empty, string.Empty);
				ResetPushed ();
			}
			if (UserInterface.CheckPushed (9180)) {
				// Only a LinePhase of exactly "REAL" opens the first page; every other phase opens
				// the second.
				if (ServerAPIController.LinePhase == "REAL") {
					Application.OpenURL ("https://help2.line.me/LGAKI/android/categoryId/10002903/sp?lang=ja");
				} else {
					Application.OpenURL ("https://help2.line-beta.me/LGAKI/android/categoryId/10003041/sp?lang=ja");
				}
				ResetPushed ();
			}
			if (UserInterface.CheckPushed (9190)) {
				// Mode 100 owns the screen until its sub-screen is gone; no buttons are polled
				// there.
				Mode = 100;
			}
			if (UserInterface.CheckPushed (9200)) {
				ServerAPIController.LineShowBoard ("help", string.Empty, string.Empty);
				ResetPushed ();
			}
			if (UserInterface.CheckPushed (9210)) {
				if (ServerAPIController.LinePhase == "REAL") {
					Application.OpenURL ("https://help2.line.me/LGAKI/android/sp?contentId=10014756&lang=ja");
				} else {
					Application.OpenURL ("https://help2.line-beta.me/LGAKI/android/sp?contentId=10004929&lang=ja");
				}
				ResetPushed ();
			}
			break;

		case 100:
			if (ModeTimer == 0) {
				// Instantiates the purchase-instruction prefab once on entry and keeps its
				// component to watch.
				GameObject p = (GameObject)Instantiate (Resources.Load ("Prefab/PurchaseInstructionPrefab"));
				purchaseInstruction = p.GetComponent<PurchaseInstruction> ();
			}
			// The reference compares equal to null once the sub-screen destroys itself, which
			// returns to mode 1.
			if (purchaseInstruction == null) {
				Mode = 1;
			}
			break;

		case 999:
			if (ModeTimer == 0) {
				Close ();
			}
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
		headLine.Enabled = enabled;
		windowMain.Enabled = enabled;
		buttonClose.Enabled = enabled;
		// The toggle pairs ignore the enabled argument and follow the stored preferences, so one
		// of each pair is shown.
		SetEnabledBgm ();
		SetEnabledSound ();
		buttonEvent.Enabled = enabled;
		buttonTutorial.Enabled = enabled;
		buttonAnnounce.Enabled = enabled;
		buttonHowToPlay.Enabled = enabled;
		buttonPurchaseInstruction.Enabled = enabled;
		buttonHelp.Enabled = enabled;
		buttonCredit.Enabled = enabled;
	}

	// トグルの表示・非表示決定
	private void SetEnabledBgm () {
		// Both are hidden first, then only the one matching Preferences is shown, so the pair
		// never shows both states.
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
	private void SetEnabledInform () {
		InformOn.Enabled = false;
		InformOff.Enabled = false;
		if (Preferences.CheckInformOn ()) {
			InformOn.Enabled = true;
		} else {
			InformOff.Enabled = true;
		}
	}

	// GoogleSpreadSheetにてParts編集
	private void Open ()
	{
		AddTaskSetOpenFade (black);
		AddTaskSetOpenUpperWindow (headLine);
		AddTaskSetOpenCenterWindow (windowMain);
		// Button tasks here use the On part of each pair, with ids 9120 and 9130, the ids Update
		// polls to flip BGM and sound.
		AddTaskSetOpenCenterDecideButtonDirect (BgmOn, 9120, 1, 1, 0);
		AddTaskSetOpenCenterDecideButtonDirect (SoundOn, 9130, 1, 1, 0);
		// The close button opens from the right with id 9110; the remaining buttons use the bubble
		// open style with ids 9150 to 9210 in steps of ten, matching Update.
		AddTaskSetOpenRightCancelButton (buttonClose, 9110, 1, 1, 0);
		AddTaskSetOpenCenterDecideButtonBubble (buttonEvent, 9150, 1, 1, 0);
		AddTaskSetOpenCenterDecideButtonBubble (buttonTutorial, 9160, 1, 1, 0);
		AddTaskSetOpenCenterDecideButtonBubble (buttonAnnounce, 9170, 1, 1, 0);
		AddTaskSetOpenCenterDecideButtonBubble (buttonHowToPlay, 9180, 1, 1, 0);
		AddTaskSetOpenCenterDecideButtonBubble (buttonPurchaseInstruction, 9190, 1, 1, 0);
		AddTaskSetOpenCenterDecideButtonBubble (buttonHelp, 9200, 1, 1, 0);
		AddTaskSetOpenCenterDecideButtonBubble (buttonCredit, 9210, 1, 1, 0);
	}

	private void Close () {
		// The toggle pairs were reparented under windowMain in Awake, so they need no close task
		// of their own, while every button gets one.
		AddTaskSetCloseFade (black);
		AddTaskSetCloseUpperWindow (headLine);
		AddTaskSetCloseCenterWindow (windowMain);
		AddTaskSetCloseRightCancelButton (buttonClose);
		AddTaskSetCloseCenterDecideButton (buttonEvent);
		AddTaskSetCloseCenterDecideButton (buttonTutorial);
		AddTaskSetCloseCenterDecideButton (buttonAnnounce);
		AddTaskSetCloseCenterDecideButton (buttonHowToPlay);
		AddTaskSetCloseCenterDecideButton (buttonPurchaseInstruction);
		AddTaskSetCloseCenterDecideButton (buttonHelp);
		AddTaskSetCloseCenterDecideButton (buttonCredit);
	}
}
