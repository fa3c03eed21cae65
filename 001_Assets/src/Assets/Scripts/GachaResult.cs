/*
 * Shows the result window after a gacha draw as a per-frame mode machine. Mode 0 builds and opens
 * the window for the paddle kind in ServerAPIController.SACGachaKind, and mode 1 waits for one of
 * three buttons. Modes 100 and 101 save the player's data and retry after an error dialogue, and
 * mode 999 closes the window and calls Finish. Each mode does its setup only on the frame where
 * ModeTimer is 0, then polls windowMain's tasks or the server flags.
 */
using UnityEngine;

public class GachaResult : UserInterface {
	/// <summary>
	/// Hides the base member of the same name. InitializeWindow refills it and CurrentKind each
	/// time the window is built.
	/// </summary>
	new public static InfoUser CurrentUser;
	public static int CurrentKind;

	private TextureMapPartsGroup black,
	windowMain;
	private Character character;
	private PaddleRankIcon paddleRankIcon;
	private FontLetterSet characterName,
	characterGameName,
	characterLevel,
	characterLevelMax;
	private FontLetterSet[] characterSkillName = new FontLetterSet[2],
	characterSkillInstruction = new FontLetterSet[2];
	private TextureMapPartsGroup buttonClose, buttonAgain, buttonSet;
	private SimpleDialogue simpleDialogue;

	// Use this for initialization
	void Awake () {
		Initialize (true);
	}
	
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// When ModePreProcess returns true the whole frame is skipped, ModePostProcess included.
		if (ModePreProcess ()) {
			return;
		}
		
		switch (Mode) {
		case 0:
			if (ModeTimer == 0f) {
				InitializeWindow ();
				
				SetEnabled (true);
				Open ();
			}
			if (windowMain.CheckTaskCompleted ()) {
				Mode++;
			}
			break;
		case 1:
			if (ModeTimer == 0f) {
				ResetPushed ();
				UserInterfaceController.RequestScenarioOnce ("tutorial08");
			}
			
			// These are the ids Open gave the buttons: 3310 close, 3320 draw again, 3330 set. Only
			// set equips the drawn paddle and needs a save; the others go straight to closing.
			if (CheckPushed (3310)) {
				Mode = 999;
			}
			if (CheckPushed (3320)) {
				Mode = 999;
			}
			if (CheckPushed (3330)) {
				Preferences.InfoPlayer.Set_PaddleEquipped (ServerAPIController.SACGachaKind);
				// The page is the equipped kind divided by 8 with integer division, e.g. kind 19
				// gives page 2.
				PaddleSelect.SelectPage = Preferences.InfoPlayer.Get_PaddleEquipped () / 8;
				
				Mode = 100;
			}
			break;
		case 100:
			if (ModeTimer == 0f) {
				ServerAPIController.UserSetData ();
			}

			// A successful save posts the data and sends the profile before closing. An error or
			// timeout moves to mode 101 instead.
			if (ServerAPIController.Completed) {
				ServerAPIController.PostUserSetData ();

				// Growthy Send Profile
				ServerAPIController.GrowthySendProfile (true);
				
				Mode = 999;
			}
			if (ServerAPIController.Error || ServerAPIController.TimeOut) {
				Mode++;
			}
			break;
		case 101:
			if (ModeTimer == 0f) {
				simpleDialogue = SimpleDialogue.RequestErrorDialogue ();
			}
			
			// The dialogue reference reads null once it is gone, and stepping back to mode 100
			// tries the save again.
			if (simpleDialogue == null) {
				Mode--;
			}
			break;
		case 999:
			if (ModeTimer == 0f) {
				Close ();
			}
			
			if (windowMain.CheckTaskCompleted ()) {
				// The set button's push from mode 1 is checked again, so the equipped paddle's
				// voice plays only after that choice, once the close tasks end.
				if (CheckPushed (3330)) {
					SoundController.Snc.ResetVoice (Preferences.InfoPlayer.Get_PaddleEquipped ());
					SoundController.Snc.PlayVoice (3);
				}

				Finish ();
			}
			break;
		}
		
		ModePostProcess ();
	}
	
	private void InitializeWindow () {
		InitializeMap ("J4ADJUST");
	
		CurrentUser = Preferences.InfoPlayer;
		CurrentKind = ServerAPIController.SACGachaKind;
		ConfigPaddle config = CommonController.PaddleDefine [CurrentKind];
		int level = CurrentUser.GetPaddleLevel (CurrentKind);
		int levelMax = CurrentUser.GetPaddleLevelMax (CurrentKind);
		int exp = CurrentUser.GetPaddleExp (CurrentKind);
			
		// 映像の作成
		black = MakePartsGroup ("bg_black", "bg_black");
		
		// ウインドウ本体の作成
		windowMain = MakePartsGroup ("windowJ4", "windowJ4");
		AddPartsGroup (windowMain, "baus_bg", "window_line03");
		AddPartsGroup (windowMain, "charaname_line");
		AddPartsGroup (windowMain, "work_title_text");
		AddPartsGroup (windowMain, "maskon_expbar01_bg");
		AddPartsGroup (windowMain, "maskoff_expbar01_outline");
		AddPartsGroup (windowMain, "line", "skill_text_bg");
		AddPartsGroup (windowMain, "skill_text_bg", 1);
		AddPartsGroup (windowMain, "achievement_line");
		
		ChangePartsSprite ("baus", 0, string.Format ("Character/paddle{0:000}", config.Image));

		character = AddCharacter (windowMain, CurrentKind, 0, new Vector2 (0f, 2.4f), Character.ScaleSetUp, GetSortingOrder ("close_btn"));
		paddleRankIcon = AddPaddleRankIcon (windowMain, config.Rank, new Vector2 (-2.16f, 0.45f), new Vector2 (1f, 1f), UserInterfaceSortingOrderParts);
		characterName = AddFontLetterSet (windowMain, config.Name, new Vector2 (-0.42f, 0.35f), new Vector2 (1f, 1f), new Color (1f, 1f, 1f, 1f), new Vector2 (0f, 0f), 0.44f, true, true, UserInterfaceSortingOrderParts);
		characterGameName = AddFontLetterSet (windowMain, config.Instruction, new Vector2 (-1.25f, -0.15f), new Vector2 (0.9f, 0.9f), new Color (1f, 1f, 1f, 1f), new Vector2 (0f, 0f), 0.44f, false, false, UserInterfaceSortingOrderParts);

		// There are two skill slots, and a skill id of 0 leaves that slot's entries null. Each
		// slot sits 1.12 lower: slot 0 has its name at y -1.13 and its text at -1.46, slot 1 at
		// -2.25 and -2.58. The text is built for the current level.
		for (int i = 0; i < 2; i ++) {
			if (config.Skill [i] != 0) {
				ConfigSkill skill = CommonController.SkillDefine [config.Skill [i]];
		
				characterSkillName [i] = AddFontLetterSet (windowMain, "◆ " + skill.Name, new Vector2 (-2.25f, -1.16f - 1.12f * i + 0.03f), new Vector2 (1f, 1f), new Color (1f, 1f, 0f, 1f), new Vector2 (), 0.44f, false, false, UserInterfaceSortingOrderParts);
				characterSkillInstruction [i] = AddFontLetterSet (windowMain, skill.MakeInstruction (level), new Vector2 (-2.25f, -1.49f - 1.12f * i + 0.03f), new Vector2 (0.9f, 0.9f), new Color (1f, 1f, 1f, 1f), new Vector2 (), 0.3f, false, false, UserInterfaceSortingOrderParts);
			}
		}
		
		// OK / CANCEL ボタンの作成
		buttonClose = MakePartsGroup ("close_btn", "close_btn");
		buttonSet = MakePartsGroup ("btn_characterset", "btn_characterset");
		buttonAgain = MakePartsGroup ("btn_gacharetry", "btn_gacharetry");
		AddPartsGroup (buttonAgain, "icon_S");

		// The retry price follows GachaConfirm.GachaId. Id 1 uses item list entry 30's ItemPrice2
		// with icon frame 0, id 2 uses entry 29's ItemPrice1 with frame 1, and any other id leaves
		// 0. The format shows 1500 as 1,500.
		int price = 0;
		if (GachaConfirm.GachaId == 1) {
			ConfigItemList configItemList2 = CommonController.ItemListDefine [30];
			price = configItemList2.ItemPrice2;
			ChangePartsSprite ("icon_S", 0, "TextureParts/icon_S", 0);
		}
		if (GachaConfirm.GachaId == 2) {
			ConfigItemList configItemList1 = CommonController.ItemListDefine [29];
			price = configItemList1.ItemPrice1;
			ChangePartsSprite ("icon_S", 0, "TextureParts/icon_S", 1);
		}
		AddFigureSet2 (buttonAgain, price, price, price, 5, "{0:#,0}", true, GetPosition ("btn_gacharetry") + new Vector2 (0.32f, -0.18f), UserInterfaceSortingOrderParts);

		// クリーンアップ
		CleanUp ();
	}
	
	/// <summary>
	/// Called with true before Open, so all five groups are visible when their open tasks start.
	/// </summary>
	private void SetEnabled (bool enabled) {
		black.Enabled = enabled;
		windowMain.Enabled = enabled;
		buttonClose.Enabled = enabled;
		buttonAgain.Enabled = enabled;
		buttonSet.Enabled = enabled;
	}

	private void Open () {
		AddTaskSetOpenFade (black);
		AddTaskSetOpenCenterWindow (windowMain);
		AddTaskSetOpenCenterCancelButton (buttonClose, 3310, 1, 1);
		AddTaskSetOpenCenterDecideButtonBubble (buttonAgain, 3320, 1, 1);
		AddTaskSetOpenCenterDecideButtonBubble (buttonSet, 3330, 1, 1);
	}
	
	private void Close () {

		buttonAgain.ChangeParent (windowMain);
		buttonSet.ChangeParent (windowMain);
		AddTaskSetCloseFade (black);
		AddTaskSetCloseCenterWindow (windowMain);
		buttonClose.ChangeParent (windowMain);

	}
}
