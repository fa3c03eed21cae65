/*
 * Builds and runs a character selection window from the "H" texture map, with a header, the
 * equipped paddle's portrait, name, level, skills and exp bar, page icons, two gacha buttons and a
 * paged grid of eight paddle buttons. Awake assembles every parts group once. Update then runs a
 * mode machine: 0 opens, 1 waits for push codes 3110–3160, 2 scrolls the grid, 100 waits on a
 * PaddleInstruction window, and 999 closes and finishes. The static SelectPage and SelectPageMax
 * are shared by all methods and must hold valid values before Awake runs. Change and
 * SetButtonPaddle refresh the display from player data without rebuilding any parts.
 */
using UnityEngine;

//---------------------------------------

public class PaddleSelect : UserInterface {
	/// <summary>
	/// Current grid page, kept static so it survives between windows; slot i shows paddle index
	/// SelectPage * 8 + i, so page 2, slot 3 shows paddle 19.
	/// </summary>
	public static int SelectPage;
	/// <summary>
	/// Highest page index, inclusive: every page loop uses &lt;=, so there are SelectPageMax + 1
	/// page icons, all stored in the pageCountMax-sized array.
	/// </summary>
	public static int SelectPageMax;

	/// <summary>
	/// Distance each grid button travels in one page scroll, and also the jump that moves a button
	/// that left one side back in on the other side.
	/// </summary>
	private const float scrollWidth = 7.92f;
	/// <summary>
	/// Length of a scroll in frames; mode 2 hands back to mode 1 once ModeTimer reaches this.
	/// </summary>
	private const int scrollFrame = 16;
	/// <summary>
	/// World x beyond which a scrolling button is relocated and refilled with the new page's
	/// paddle.
	/// </summary>
	private const float scrollButtonChangeX = 3.3200002f;
	private const int pageCountMax = 25;

	private PaddleInstruction paddleInstruction;
	private GachaConfirm gachaConfirm;

	private TextureMapPartsGroup black;
	private TextureMapPartsGroup headLine;
	private TextureMapPartsGroup windowMain;
	private Character character;
	private PaddleRankIcon paddleRankIcon;
	private FontLetterSet characterName;
	private FontLetterSet characterLevel;
	private FontLetterSet characterLevelMax;
	private FontLetterSet[] characterSkillName = new FontLetterSet[2];
	private FontLetterSet haveCharacterMessage;
	private TextureMapPartsGroup[] pageIcon = new TextureMapPartsGroup[pageCountMax];

	private Vector2 expBarPositionDefault;

	private TextureMapPartsGroup buttonClose;
	private TextureMapPartsGroup buttonLeft;
	private TextureMapPartsGroup buttonRight;
	private TextureMapPartsGroup buttonGachaNormal;
	private TextureMapPartsGroup buttonGachaPremium;
	private TextureMapPartsGroup[] buttonPaddle = new TextureMapPartsGroup[8];
	/// <summary>
	/// 1 when the slot shows an owned paddle and can be pushed, 0 otherwise; the value is passed
	/// straight to the pushable settings.
	/// </summary>
	private int[] buttonPaddleActive = new int[8];
	private FigureSet2[] buttonPaddleLevel = new FigureSet2[8];
	private PaddleRankIcon[] buttonPaddleRank = new PaddleRankIcon[8];

	/// <summary>
	/// Width used with the default position below to keep the scaled exp bar of a grid button
	/// anchored on its left.
	/// </summary>
	private float buttonPaddleExpBarWidth;
	private Vector2 buttonPaddleExpBarPositionDefault;

	/// <summary>
	/// -1 after the right arrow and +1 after the left arrow; mode 2 reads it to decide which edge
	/// to wrap buttons at.
	/// </summary>
	private float scrollDirection;

	//---------------------------------------

	private void Awake() {
		Initialize (false);

		InitializeMap ("H");

		// 奥
		black = MakePartsGroup ("bg_black", "bg_black");

		// ウインドウ構成要素
		headLine = MakePartsGroup ("title_base", "title_base", "title_characterset");
		RemovePartsGroup (headLine, "btn_close");

		// キャラクターセット
		windowMain = MakePartsGroup ("window04", "window04", "window_line02");
		AddPartsGroup (windowMain, "maskon_window04_bg");
		AddPartsGroup (windowMain, "maskoff_window04_body_base_line");
		AddPartsGroup(windowMain, "charaname_line");
		AddPartsGroup (windowMain, "lv_text");
		AddPartsGroup (windowMain, "maskon_expbar02_bg", "skill_bg");
		AddPartsGroup (windowMain, "skill_bg", 1);

		int paddleNumber = Preferences.InfoPlayer.Get_PaddleEquipped();

		ConfigPaddle configPaddle = CommonController.PaddleDefine [paddleNumber];

		int paddleLevel = Preferences.InfoPlayer.GetPaddleLevel ();
		int paddleMaxLevel = Preferences.InfoPlayer.GetPaddleLevelMax ();
		int paddleExp = Preferences.InfoPlayer.GetPaddleExp ();

		// キャラクター本体
		character = AddCharacter (windowMain, paddleNumber, 0, new Vector2 (-1.49f, 1.68f), Character.ScaleSetUp, GetSortingOrder ("maskoff_window04_body_base_line") + 1, 0);
		paddleRankIcon = AddPaddleRankIcon (windowMain, configPaddle.Rank, GetPosition ("character_rank", 8), new Vector2 (1.0f, 1.0f), UserInterfaceSortingOrderParts, 0);

		characterName = AddFontLetterSet (windowMain, configPaddle.Name, new Vector2 (1.08f, 2.5800002f), new Vector2 (1.0f, 1.0f), new Color (1.0f, 1.0f, 1.0f, 1.0f), new Vector2 (0.0f, 0.0f), 0.44f, true, true, UserInterfaceSortingOrderParts, 0);
		characterLevel = AddFontLetterSet (windowMain, "" + paddleLevel, new Vector2 (0.39f, 2.0900002f), new Vector2 (1.1f, 1.1f), new Color (1.0f, 1.0f, 1.0f, 1.0f), new Vector2 (0.0f, 0.0f), 0.44f, true, true, UserInterfaceSortingOrderParts, 0);
		characterLevelMax = AddFontLetterSet (windowMain, "/ " + paddleMaxLevel, new Vector2 (0.84f, 2.0800002f), new Vector2 (0.9f, 0.9f), new Color (0.7f, 0.7f, 1.0f, 1.0f), new Vector2 (0.0f, 0.0f), 0.44f, true, true, UserInterfaceSortingOrderParts, 0);

		// Two skill slots; a skill id of 0 leaves the label empty instead of indexing SkillDefine.
		for (int i = 0; i < 2; i++) {

			string skillName = "";

			if (configPaddle. Skill [i] != 0) {

				ConfigSkill configSkill = CommonController.SkillDefine [configPaddle . Skill [i]];

				skillName = configSkill . Name;

			}

			characterSkillName [i] = AddFontLetterSet (windowMain, skillName, new Vector2 (1.18f, 0.88f - 0.39f * i), new Vector2 (0.8f, 0.8f), new Color (1.0f, 1.0f, 1.0f, 1.0f), new Vector2 (), 0.44f, true, true, UserInterfaceSortingOrderParts, 0);

		}

		// メッセージ
		haveCharacterMessage = AddFontLetterSet (windowMain, "所有キャラ数 (" + Preferences.InfoPlayer.GetOpenedPaddleKindCountHave () + "/" + Preferences.InfoPlayer.GetOpenedPaddleKindCountAll () + ")", new Vector2 (-2.54f, -0.05f), new Vector2 (0.9f, 0.9f), new Color (1.0f, 1.0f, 1.0f, 1.0f), new Vector2 (), 0.44f, false, false, UserInterfaceSortingOrderParts, 0);

		// ページセレクト
		pageIcon [0] = MakePartsGroup ("H_pagenation02", 1, "H_pagenation02", 1);
		// Spacing between the two template page icons; icon i is placed at icon 0 plus i times
		// this.
		Vector2 pageIconDistance = GetDistance ("H_pagenation02", 1, "H_pagenation02", 0);
		for (int i = 1; i <= SelectPageMax; i++) {
			pageIcon [i] = DuplicatePartsGroup (pageIcon [0]);
			pageIcon [i].Position = pageIcon [0].Position + pageIconDistance * i;
		}
		// Every icon is reparented to windowMain so it moves with the window's open and close
		// tasks.
		for (int i = 0; i <= SelectPageMax; i++) {
			SetPageIcon (i);
			pageIcon [i].Display ();
			pageIcon [i].ChangeParent (windowMain);
		}

		// Stored relative to window04 so that Change can reposition the bar later from the same
		// base.
		expBarPositionDefault = GetPosition ("expbar02") - GetPosition ("window04");
		// Slides the bar left by (1 − scale) × full length; with scale 0.25 and a length of 2.0 it
		// moves 1.5 left, so only a quarter stays at the base position.
		SetPosition ("expbar02", expBarPositionDefault + new Vector2 (-(1.0f - Preferences.InfoPlayer.GetPaddleExpScale ()) * GetExpBarLengthFull("expbar02"), 0.0f));

		buttonClose = MakePartsGroup ("btn_close", "btn_close");
		buttonLeft = MakePartsGroup ("btn_ar_left", "btn_ar_left");
		buttonRight = MakePartsGroup ("btn_ar_right", "btn_ar_right");

		// ガチャ
		buttonGachaNormal = MakePartsGroup ("btn_normalgacha_base", "btn_normalgacha_base", "icon_gachasale", 0);
		MovePosition("btn_normalgacha_patarn_out", new Vector2(0.02f, 0.01f));
		MovePosition("btn_normalgacha_patarn_center", new Vector2(0.02f, 0.01f));
		MovePosition("btn_normalgacha_patarn_in", new Vector2(-0.03f, -0.01f));
		RemovePartsGroupName (buttonGachaNormal, "number_ngacha");
		// With a count of 0 the button keeps icon_gachafree and loses icon_S; otherwise it shows
		// icon_S and a price from ItemPrice2 of NormalGacha1, cast to int for the figure display.
		if (Preferences.InfoPlayer.Get_NormalGachaCount () == 0) {
			RemovePartsGroup (buttonGachaNormal, "icon_S", 0);
			RemovePartsGroup (buttonGachaNormal, "icon_gachasale");
		} else {
			ChangePartsSprite ("icon_S", 0, "TextureParts/icon_S", 0);
			RemovePartsGroup (buttonGachaNormal, "icon_gachafree");
			RemovePartsGroup (buttonGachaNormal, "icon_gachasale");
			ConfigItemList configItemList = CommonController.ItemListDefine [(int)Preferences.ItemListType.NormalGacha1];
			float price = configItemList.ItemPrice2;
			AddFigureSet (buttonGachaNormal, GetPosition ("number_ngacha", 2) + new Vector2 (-0.16f, -0.02f), 11, (int)price, GetSortingOrder ("number_ngacha", 2), 0);
		}
		buttonGachaPremium = MakePartsGroup ("gacha_premium_base", "gacha_premium_base", "icon_gachasale", 1);
		MovePosition("btn_normalgacha_patarn_out", 1, new Vector2(-0.03f, 0.01f));
		MovePosition("btn_normalgacha_patarn_center", 1, new Vector2(-0.02f, 0.01f));
		MovePosition("btn_normalgacha_patarn_in", 1, new Vector2(0.03f, -0.01f));
		RemovePartsGroupName (buttonGachaPremium, "number_pgacha");
		// Same switch for the premium button, with the price taken from ItemPrice1 of
		// PremiumGacha1 and icon_S nudged right.
		if (Preferences.InfoPlayer.Get_PremiumGachaCount () == 0) {
			RemovePartsGroup (buttonGachaPremium, "icon_S", 1);
			RemovePartsGroup (buttonGachaPremium, "icon_gachasale", 1);
		} else {
			ChangePartsSprite ("icon_S", 1, "TextureParts/icon_S", 1);
			MovePosition("icon_S", 1, new Vector2(0.15f, 0.0f));
			RemovePartsGroup (buttonGachaPremium, "icon_gachafree", 1);
			RemovePartsGroup (buttonGachaPremium, "icon_gachasale", 1);
			ConfigItemList configItemList = CommonController.ItemListDefine [(int)Preferences.ItemListType.PremiumGacha1];
			float price = configItemList.ItemPrice1;
			AddFigureSet (buttonGachaPremium, GetPosition ("number_pgacha", 2) + new Vector2 (-0.00999999f, -0.02f), 12, (int)price,GetSortingOrder ("number_pgacha", 2), 0);
		}

		// ボタン
		buttonPaddle [0] = MakePartsGroup ("charactor_unknown", "charactor_unknown", "mycharacter_lv_txt");
		buttonPaddleExpBarWidth = 1.01f;
		// Part 5 is the part SetButtonPaddle scales by exp, and its template position is the
		// anchor for that offset.
		buttonPaddleExpBarPositionDefault = buttonPaddle[0].PartsList[5].Position;

		// Column step from icon 0 to icon 1 and row step from icon 0 to icon 4 lay out a 4 × 2
		// grid.
		pageIconDistance = GetDistance ("mycharacter_icon_off", 0, "mycharacter_icon_off", 1);
		Vector2 rowDistance = GetDistance ("mycharacter_icon_off", 0, "mycharacter_icon_off", 4);
		for (int i = 1; i < 8; i++) {
			buttonPaddle [i] = DuplicatePartsGroup (buttonPaddle [0]);
			// i % 4 picks the column and i / 4 the row; button 6 lands in column 2, row 1.
			buttonPaddle [i].Position = buttonPaddle [0].Position + pageIconDistance * (i % 4) + rowDistance * (i / 4);
		}
		for (int i = 0; i < 8; i++) {
			int paddleNumber_x = SelectPage * 8 + i;
			// Level figures and rank icons are parented to their button's transform so they scroll
			// with it.
			buttonPaddleLevel [i] = AddFigureSet2(windowMain, Preferences.InfoPlayer.GetPaddleLevel(paddleNumber_x), 999, 999, 20, "{0:#,0}", true, new Vector2(0.16f, -0.68f), UserInterfaceSortingOrderParts, 3);
			buttonPaddleLevel [i].transform.parent = buttonPaddle [i].transform;
			buttonPaddleRank [i] = AddPaddleRankIcon(buttonPaddle [i], 0, buttonPaddle [i].Position + new Vector2(-0.32f, 0.42f), new Vector2(0.8f, 0.8f), UserInterfaceSortingOrderParts, 3);
			buttonPaddleRank [i].transform.parent = buttonPaddle [i].transform;
			// Fills each slot for the current page, which also sets buttonPaddleActive before Open
			// reads it.
			SetButtonPaddle (i, paddleNumber_x);
		}

		// クリーンアップ
		CleanUp ();

	}

	private void Start () {

	}

	private void Update () {

		if (ModePreProcess ()) {
			return;
		}

		switch (Mode) {
		case 0: // オープン

			// ModeTimer is 0 on the first frame of a mode, so setup here runs once per mode entry.
			if (ModeTimer == 0) {
				SetEnabled (true);
				Open ();
			}
			
			// Stays in the open mode until windowMain's open tasks finish, so no input is read
			// during the animation.
			if (windowMain.CheckTaskCompleted ()) {
				Mode++;
			}

			break;

		case 1: // 通常

			if (ModeTimer == 0) {
				// Clears pushes recorded earlier so that a press made before this mode is not
				// acted on.
				ResetPushed ();
				SetEnabled (true);
			}

			// The close button and both gacha buttons all lead to the closing mode.
			if (CheckPushed (3110)) {
				Mode = 999;
			}

			if (CheckPushed (3120)) {

				// Page changes before the scroll starts, wrapping 0 → SelectPageMax, so buttons
				// wrapped in mode 2 already show the new page.
				SelectPage--;
				if (SelectPage < 0) {
					SelectPage = SelectPageMax;
				}
				ScrollButton (1.0f);

				Mode = 2;
			}

			if (CheckPushed (3130)) {

				SelectPage++;
				if (SelectPage > SelectPageMax) {
					SelectPage = 0;
				}
				ScrollButton (-1.0f);

				Mode = 2;
			}

			// The static PaddleInstruction fields are set before the prefab is instantiated so the
			// new window can read which player and paddle index to show.
			for (int i = 0; i < 8; i++) {
				if (CheckPushed (3140 + i)) {

					PaddleInstruction.Type = PaddleInstruction.TypePlayer;
					PaddleInstruction.CurrentUser = Preferences.InfoPlayer;
					PaddleInstruction.CurrentKind = SelectPage * 8 + i;

					GameObject paddleInstructionPrefab = (GameObject)Instantiate (Resources.Load ("Prefab/PaddleInstructionPrefab"));
					// Kept so that mode 100 can tell when the instruction window has been
					// destroyed.
					paddleInstruction = paddleInstructionPrefab . GetComponent<PaddleInstruction> ();

					Mode = 100;
				}
			}

			if (CheckPushed (3150)) {
				Mode = 999;
			}

			if (CheckPushed (3160)) {
				Mode = 999;
			}

			break;

		case 2: // スクロール

			// Each frame, any button that has crossed the threshold in the scroll direction is
			// shifted by scrollWidth the other way and refilled, which makes the strip wrap
			// around.
			for (int i = 0; i < 8; i++) {
				if (scrollDirection < 0) {
					if (buttonPaddle [i].transform.position.x < -scrollButtonChangeX) {
						buttonPaddle [i].AdjustTaskMovePosition (new Vector2 (scrollWidth, 0.0f));
						SetButtonPaddle (i, SelectPage * 8 + i);
					}
				}
				if (scrollDirection > 0) {
					if (buttonPaddle [i].transform.position.x > scrollButtonChangeX) {
						buttonPaddle [i].AdjustTaskMovePosition (new Vector2 (-scrollWidth, 0.0f));
						SetButtonPaddle (i, SelectPage * 8 + i);
					}
				}
			}

			// After scrollFrame frames the page icons are redrawn for the new SelectPage and input
			// resumes.
			if (ModeTimer >= scrollFrame) {
				for (int i = 0; i <= SelectPageMax; i++) {
					SetPageIcon (i);
				}
				Mode = 1;
			}

			break;

		case 100: // nopキャラ選択中

			if (CheckPushed (3020)) {
				

			}

			// Input is ignored until the instruction object is gone, since Unity reports a
			// destroyed object as null; 3020 then replays the equipped paddle's select voice
			// before returning to mode 1.
			if (paddleInstruction == null) {

				if (CheckPushed (3010)) {

					Mode = 1;

				}

				if (CheckPushed (3020)) {

					SoundController.Snc.ResetVoice (Preferences.InfoPlayer.Get_PaddleEquipped ());
					SoundController.Snc.PlayVoice ((int)Preferences.VoiceType.Select);

					Mode = 1;

				}

			}

			break;

		case 999: // クローズ

			if (ModeTimer == 0) {
				Close ();
			}
				
			if (windowMain.CheckTaskCompleted ()) {

				// Index 0 of each array is the template made in Awake; the duplicates from index 1
				// are finished explicitly before Finish.
				for (int i = 1; i < 8; i++) {
					buttonPaddle [i].FinishWithParts ();
				}
				for (int i = 1; i <= SelectPageMax; i++) {
					pageIcon [i].FinishWithParts ();					
				}

				Finish ();
			}

			break;
		}

		ModePostProcess ();

	}

	/// <summary>
	/// Refreshes the header panel, exp bar and all eight slots from current player data, reusing
	/// the existing parts; for use after the equipped paddle changes.
	/// </summary>
	public void Change() {
		int paddleNumber = Preferences.InfoPlayer.Get_PaddleEquipped();

		ConfigPaddle configPaddle = CommonController.PaddleDefine [paddleNumber];

		int paddleLevel = Preferences.InfoPlayer.GetPaddleLevel ();
		int paddleMaxLevel = Preferences.InfoPlayer.GetPaddleLevelMax ();
		int paddleExp = Preferences.InfoPlayer.GetPaddleExp ();

		character . Change (paddleNumber, 0);
		paddleRankIcon . Change (configPaddle . Rank);
		characterName . Change (configPaddle . Name);
		characterLevel . Change ("" + paddleLevel);
		characterLevelMax . Change ("/ " + paddleMaxLevel);

		for (int i = 0; i < 2; i++) {

			string SkillName = "";

			if (configPaddle. Skill [i] != 0) {
				
				ConfigSkill configSkill = CommonController.SkillDefine [configPaddle . Skill [i]];
				
				SkillName = configSkill . Name;
				
			}

			characterSkillName [i] . Change ( SkillName );

		}

		SetPosition ("expbar02", expBarPositionDefault + new Vector2 (-(1.0f - Preferences.InfoPlayer.GetPaddleExpScale ()) * GetExpBarLengthFull("expbar02"), 0.0f));

		for (int i = 0; i < 8; i++) {
			SetButtonPaddle (i, SelectPage * 8 + i);
		}

	}

	/// <summary>
	/// Hides every part and clears the active flag first, then shows a blank, unpushable slot for
	/// indices at or beyond the opened kind count and only part 0 for an unowned paddle; an owned
	/// paddle gets parts 1 onward, level, rank and icon.
	/// </summary>
	public void SetButtonPaddle(int buttonNumber, int paddleNumber) {

		buttonPaddleActive [buttonNumber] = 0;
		for (int l = 0; l < buttonPaddle [buttonNumber].PartsList.Count; l++) {
			buttonPaddle [buttonNumber].ChangePartsEnabled (l, false);
		}
		buttonPaddleLevel [buttonNumber].SetEnabledFigure (false);
		buttonPaddleRank [buttonNumber] . EnabledUnit = false;
		if (paddleNumber < Preferences.InfoPlayer.GetOpenedPaddleKindCountAll () ) {
			ConfigPaddle configPaddle = CommonController.PaddleDefine [paddleNumber];
			if (Preferences.InfoPlayer.Get_PaddleHave (paddleNumber) == 0) {
				buttonPaddle [buttonNumber].ChangePartsEnabled (0, true);
			} else {
				ConfigPaddle configPaddle2 = CommonController.PaddleDefine[paddleNumber];
				buttonPaddleActive [buttonNumber] = 1;
				for (int l = 1; l < buttonPaddle [buttonNumber].PartsList.Count; l++) {
					buttonPaddle [buttonNumber].ChangePartsEnabled (l, true);
				}
				// Parts 1 and 2 are alternatives, and only part 2 shows for the equipped paddle.
				if (paddleNumber == Preferences.InfoPlayer.Get_PaddleEquipped ()) {
					buttonPaddle [buttonNumber].ChangePartsEnabled (1, false);
					buttonPaddle [buttonNumber].ChangePartsEnabled (2, true);
				} else {
					buttonPaddle [buttonNumber].ChangePartsEnabled (1, true);
					buttonPaddle [buttonNumber].ChangePartsEnabled (2, false);
				}
				
				float expScale = Preferences.InfoPlayer . GetPaddleExpScale (paddleNumber);
				
				buttonPaddle [buttonNumber].PartsList [5].SetScale (new Vector2 (expScale, 1.0f));
				// Scaling works about the centre, so the shift width × (scale − 1) / 2 keeps the
				// left edge fixed; scale 0.5 gives −0.2525.
				buttonPaddle [buttonNumber].PartsList [5].Position = buttonPaddleExpBarPositionDefault + new Vector2 (buttonPaddleExpBarWidth * (expScale - 1.0f) / 2, 0.0f);
				
				// Image is padded to three digits, so Image 7 selects "character007" /
				// "charactericonB007".
				buttonPaddle [buttonNumber].ChangePartsSprite (3, "character" + string.Format ("{0:000}", configPaddle2.Image), "charactericonB" + string.Format ("{0:000}", configPaddle2.Image));
				buttonPaddleLevel [buttonNumber].SetEnabledFigure (true);
				buttonPaddleLevel [buttonNumber].SetDirect (Preferences.InfoPlayer.GetPaddleLevel (paddleNumber));
				buttonPaddleRank [buttonNumber] . EnabledUnit = true;
				buttonPaddleRank [buttonNumber] . Change (configPaddle2.Rank);
			}	
		}
		// Applies the final active flag so locked and empty slots cannot be pushed.
		buttonPaddle [buttonNumber].AdjustTaskPushPushable (buttonPaddleActive [buttonNumber]);

	}

	/// <summary>
	/// Gives the H_pagenation01 sprite to the icon whose index equals SelectPageMax − SelectPage
	/// and H_pagenation02 to all others; with SelectPageMax 2 and page 0, icon 2 is the marked one.
	/// </summary>
	public void SetPageIcon(int iconNumber) {
		if (iconNumber == SelectPageMax - SelectPage) {
			pageIcon [iconNumber].ChangePartsSprite (0, "TextureMap/H_pagenation01");
		} else {
			pageIcon [iconNumber].ChangePartsSprite (0, "TextureMap/H_pagenation02");
		}
	}

	//---------------------------------------

	private void SetEnabled(bool enabled) {
		black.Enabled = enabled;
		headLine.Enabled = enabled;
		windowMain.Enabled = enabled;
		buttonClose.Enabled = enabled;
		buttonLeft.Enabled = enabled;
		buttonRight.Enabled = enabled;
		buttonGachaNormal.Enabled = enabled;
		buttonGachaPremium.Enabled = enabled;
		for (int i = 0; i < 8; i++) {
			buttonPaddle [i].Enabled = enabled;
		}
		for (int i = 0; i <= SelectPageMax; i++) {
			pageIcon [i].Enabled = enabled;
		}
	}

	/// <summary>
	/// Toggles only the main window and leaves the buttons and header as they are.
	/// </summary>
	public void SetEnabledWindowMain(bool enabled) {
		windowMain.Enabled = enabled;
	}
	
	//---------------------------------------
	
	private void Open() {
		AddTaskSetOpenFade (black);
		AddTaskSetOpenUpperWindow (headLine);
		AddTaskSetOpenCenterWindow (windowMain);
		AddTaskSetOpenRightCancelButton (buttonClose, 3110, 1, 1);
		AddTaskSetOpenLeftDecideButton (buttonLeft, 3120, 1, 1);
		AddTaskSetOpenRightDecideButton (buttonRight, 3130, 1, 1);
		AddTaskSetOpenLowerDecideButtonBubble (buttonGachaNormal, 3150, 1, 1);
		AddTaskSetOpenLowerDecideButtonBubble (buttonGachaPremium, 3160, 1, 1);
		for (int i = 0; i < 8; i++) {
			AddTaskSetOpenCenterDecideButton (buttonPaddle [i], 3140 + i, 1, buttonPaddleActive [i]);
		}
		buttonGachaNormal.AddTask(new float[] { 41.0f, 0.0f, -1.0f, 1.0f, 1.0f, 1.0f, 1.0f });
		buttonGachaNormal.AddTask(new float[] { 41.0f, 0.0f, -1.0f, 2.0f, 2.0f, 1.0f, 1.0f });
		buttonGachaNormal.AddTask(new float[] { 41.0f, 0.0f, -1.0f, 3.0f, -1.0f, 1.0f, 1.0f });
		buttonGachaPremium.AddTask(new float[] { 41.0f, 0.0f, -1.0f, 1.0f, 1.0f, -1.0f, 1.0f });
		buttonGachaPremium.AddTask(new float[] { 41.0f, 0.0f, -1.0f, 2.0f, 2.0f, -1.0f, 1.0f });
		buttonGachaPremium.AddTask(new float[] { 41.0f, 0.0f, -1.0f, 3.0f, -1.0f, -1.0f, 1.0f });
	}

	/// <summary>
	/// Every button gets one move task whose offset is scrollWidth × direction, for example −7.92
	/// after the right arrow.
	/// </summary>
	private void ScrollButton(float direction) {
		scrollDirection = direction;
		for (int i = 0; i < 8; i++) {
			buttonPaddle [i].AddTask (new float[]{ scrollFrame + 4.0f, 0.0f, scrollFrame, 4.0f, 0.0f, 0.0f, scrollWidth * direction, 0.0f });
		}
	}

	/// <summary>
	/// Grid buttons are reparented to windowMain first so they follow its close animation, then
	/// close tasks are queued on the other groups.
	/// </summary>
	private void Close() {
		for (int i = 0; i < 8; i++) {
			buttonPaddle [i].ChangeParent (windowMain);
		}
		AddTaskSetCloseFade (black);
		AddTaskSetCloseUpperWindow (headLine);
		AddTaskSetCloseCenterWindow (windowMain);
		AddTaskSetCloseRightCancelButton (buttonClose);
		AddTaskSetCloseLeftDecideButton (buttonLeft);
		AddTaskSetCloseRightDecideButton (buttonRight);
		AddTaskSetCloseLowerDecideButton (buttonGachaNormal);
		AddTaskSetCloseLowerDecideButton (buttonGachaPremium);
	}
}
