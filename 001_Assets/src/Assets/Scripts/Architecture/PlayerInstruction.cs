/*
 * Builds a modal panel showing the current player's profile and lifetime statistics, then runs it
 * as a small per-frame state machine. Awake reads Preferences.InfoPlayer once and lays out a black
 * backdrop, a main window with icons, name, level and seven label/value rows, and a separate close
 * button. The numbers shown are therefore a snapshot taken at creation. Update moves through mode
 * 0 (enable the parts, queue the opening tasks, wait for windowMain), mode 1 (wait for a push on
 * id 5610) and mode 999 (queue the closing tasks, then Finish once windowMain completes). Open
 * registers the close button with the same id that mode 1 polls.
 */
using UnityEngine;

/// <summary>
/// プレイヤーマニュアルクラス.
/// </summary>
public class PlayerInstruction : UserInterface
{
	/// <summary>
	/// ブラック.
	/// </summary>
	private TextureMapPartsGroup black;

	/// <summary>
	/// メインウィンドウ.
	/// </summary>
	private TextureMapPartsGroup windowMain;

	/// <summary>
	/// ユーザーアイコン.
	/// </summary>
	private UserIcon userIcon;

	/// <summary>
	/// キャラクターアイコン.
	/// </summary>
	private CharacterIcon characterIcon;

	/// <summary>
	/// グレードアイコン.
	/// </summary>
	private GradeIcon gradeIcon;

	/// <summary>
	/// レベルメッセージ.
	/// </summary>
	private FontLetterSet messageLevel;

	/// <summary>
	/// 名前メッセージ.
	/// </summary>
	private FontLetterSet messageName;

	/// <summary>
	/// ハイスコア.
	/// </summary>
	private FontLetterSet messageInstruction0;

	/// <summary>
	/// ハイスコアカウント.
	/// </summary>
	private FontLetterSet messageCount0;

	/// <summary>
	/// トータルスコア.
	/// </summary>
	private FontLetterSet messageInstruction1;

	/// <summary>
	/// トータルスコアカウント.
	/// </summary>
	private FontLetterSet messageCount1;

	/// <summary>
	/// プレイ回数.
	/// </summary>
	private FontLetterSet messageInstruction2;

	/// <summary>
	/// プレイ回数カウント.
	/// </summary>
	private FontLetterSet messageCount2;

	/// <summary>
	/// ステージプレイ数.
	/// </summary>
	private FontLetterSet messageInstruction3;

	/// <summary>
	/// ステージプレイ数カウント.
	/// </summary>
	private FontLetterSet messageCount3;

	/// <summary>
	/// ステージ進行度.
	/// </summary>
	private FontLetterSet messageInstruction4;

	/// <summary>
	/// ステージ進行度カウント.
	/// </summary>
	private FontLetterSet messageCount4;

	/// <summary>
	/// 総ブロック破壊数.
	/// </summary>
	private FontLetterSet messageInstruction5;

	/// <summary>
	/// 総ブロック破壊数カウント.
	/// </summary>
	private FontLetterSet messageCount5;

	/// <summary>
	/// 総インベーダー撃墜数.
	/// </summary>
	private FontLetterSet messageInstruction6;

	/// <summary>
	/// 総インベーダー撃墜数カウント.
	/// </summary>
	private FontLetterSet messageCount6;

	/// <summary>
	/// close.
	/// </summary>
	private TextureMapPartsGroup buttonClose;

	/// <summary>
	/// ユーザー情報.
	/// </summary>
	private InfoUser currentUser;

	/// <summary>
	/// シンプルダイアログ.
	/// </summary>
	private SimpleDialogue simpleDialogue;

	/// <summary>
	/// 作成時に呼び出される.
	/// </summary>
	void Awake()
	{
		Initialize(true);

		// Loads the part map before MakePartsGroup, AddPartsGroup and GetPosition below, which all
		// refer to parts by name, such as bg_black or FF01_text.
		InitializeMap("FFADJUST");

		#region 情報の取得.
		// Only a reference is stored, and every value below is read from it during Awake, so later
		// changes to the player's data do not update text that is already built.
		currentUser = Preferences.InfoPlayer;
		#endregion

		#region 用意.
		#region 背景.
		black = this.MakePartsGroup("bg_black", "bg_black");

		windowMain = this.MakePartsGroup("window07b", "window07b");
		// Shared vertical offset: the dummy part, the seven divider lines and all fourteen
		// statistics texts each add this -0.5 to their map y so they stay aligned. Changing it
		// moves the whole table, but not the icons, level or name.
		float yMove = -0.5f;
		this.AddPartsGroup(windowMain, "achievement_dummy");
		// The dummy part gets the same -0.5 y shift plus a 0.01 nudge on each axis, so the vector
		// passed is (0.01, -0.51).
		MovePosition("achievement_dummy", new Vector2(0.01f, -0.01f + yMove));
		// Creates seven indexed line parts, 0 to 6, matching the seven statistics rows FF01_text
		// to FF07_text. The index given to AddPartsGroup and to MovePosition must be the same for
		// each line.
		for(int count = 0; count < 7; count++)
		{
			this.AddPartsGroup(windowMain, "line", count);
			// Each line gets only the shared y shift, with no x change.
			MovePosition("line", count, new Vector2(0f, yMove));
		}

		// UserIcon.
		userIcon = this.AddUserIcon(windowMain, currentUser, this.GetPosition("pf_icon"), new Vector2(2.75f, 2.75f), UserInterfaceSortingOrderParts, 0);

		// CharacterIcon.
		characterIcon = this.AddCharacterIcon(windowMain, currentUser.Get_PaddleEquipped(), this.GetPosition("character_icon"), new Vector2(1f, 1f), UserInterfaceSortingOrderParts + 2, 0);

		// GradeIcon.
		gradeIcon = this.AddGradeIcon(windowMain, currentUser, new Vector2(-0.85f, this.GetPosition("lv_text").y), new Vector2(1.3f, 1.3f), UserInterfaceSortingOrderParts + 2, 0);

		// レベル.
		messageLevel = this.AddFontLetterSet(windowMain, "Lv. " + currentUser.Get_Level(), new Vector2( 0f, this.GetPosition("lv_text").y), new Vector2(1.1f, 1.1f), new Color(1f, 1f, 1f, 1f), new Vector2(0f, 0f), 0f, true, true, UserInterfaceSortingOrderParts, 0);

		// 名前.
		messageName = this.AddFontLetterSet(windowMain, "\u00076" + currentUser.Get_Name(), new Vector2( 0f, this.GetPosition("FF_username_txt").y), new Vector2(1.1f, 1.1f), new Color(1f, 1f, 1f, 1f), new Vector2(0f, 0f), 0f, true, true, UserInterfaceSortingOrderParts, 0);

		// 説明文.
		float xMove = -2.18f;

		// ハイスコア.
		messageInstruction0 = this.AddFontLetterSet(windowMain, "\u00076今週のハイスコア", new Vector2(xMove, this.GetPosition("FF01_text").y + yMove), new Vector2(1f, 1f), new Color(1f, 1f, 1f, 1f), new Vector2(0f, 0f), 0f, false, true, UserInterfaceSortingOrderParts, 0);

		// トータルスコア.
		messageInstruction1 = this.AddFontLetterSet(windowMain, "これまでのハイスコア", new Vector2(xMove, this.GetPosition("FF02_text").y + yMove), new Vector2(1f, 1f), new Color(1f, 1f, 1f, 1f), new Vector2(0f, 0f), 0f, false, true, UserInterfaceSortingOrderParts, 0);

		// プレイ回数.
		messageInstruction2 = this.AddFontLetterSet(windowMain, "累計　数", new Vector2(xMove, this.GetPosition("FF03_text").y + yMove), new Vector2(1f, 1f), new Color(1f, 1f, 1f, 1f), new Vector2(0f, 0f), 0f, false, true, UserInterfaceSortingOrderParts, 0);

		// ステージプレイ数.
		messageInstruction3 = this.AddFontLetterSet(windowMain, "ランキングモードプレイ回数", new Vector2(xMove, this.GetPosition("FF04_text").y + yMove), new Vector2(1f, 1f), new Color(1f, 1f, 1f, 1f), new Vector2(0f, 0f), 0f, false, true, UserInterfaceSortingOrderParts, 0);

		// ステージ進行度.
		messageInstruction4 = this.AddFontLetterSet(windowMain, "ステージ進行度", new Vector2(xMove, this.GetPosition("FF05_text").y + yMove), new Vector2(1f, 1f), new Color(1f, 1f, 1f, 1f), new Vector2(0f, 0f), 0f, false, true, UserInterfaceSortingOrderParts, 0);

		// 総ブロック破壊数.
		messageInstruction5 = this.AddFontLetterSet(windowMain, "総ブロック破壊数", new Vector2(xMove, this.GetPosition("FF06_text").y + yMove), new Vector2(1f, 1f), new Color(1f, 1f, 1f, 1f), new Vector2(0f, 0f), 0f, false, true, UserInterfaceSortingOrderParts, 0);

		// 総インベーダー撃墜数.
		messageInstruction6 = this.AddFontLetterSet(windowMain, "総インベーダー撃墜数", new Vector2(xMove, this.GetPosition("FF07_text").y + yMove), new Vector2(1f, 1f), new Color(1f, 1f, 1f, 1f), new Vector2(0f, 0f), 0f, false, true, UserInterfaceSortingOrderParts, 0);

		// The value column mirrors the labels at x -2.18. Each count uses {0:#,0}, which groups
		// thousands and still prints a lone zero; for example, 1234567 becomes 1,234,567 where the
		// current culture groups with commas, and 0 becomes 0. These calls pass one more bool than
		// the label calls, so they use a different AddFontLetterSet overload.
		xMove = 2.18f;

		// ハイスコア.
		messageCount0 = this.AddFontLetterSet(windowMain, string.Format("\u00076{0:#,0}", currentUser.Get_RankingHighScore()), new Vector2(xMove, this.GetPosition("FF01_text").y + yMove), new Vector2(1f, 1f), new Color(1f, 1f, 1f, 1f), new Vector2(0f, 0f), 0f, false, true, true, UserInterfaceSortingOrderParts, 0);

		// トータルスコア.
		messageCount1 = this.AddFontLetterSet(windowMain, string.Format("{0:#,0}", currentUser.Get_RankingHighScoreTotal()), new Vector2(xMove, this.GetPosition("FF02_text").y + yMove), new Vector2(1f, 1f), new Color(1f, 1f, 1f, 1f), new Vector2(0f, 0f), 0f, false, true, true, UserInterfaceSortingOrderParts, 0);

		// プレイ回数.
		messageCount2 = this.AddFontLetterSet(windowMain, string.Format("{0:#,0}", currentUser.GetAllGetStar()), new Vector2(xMove, this.GetPosition("FF03_text").y + yMove), new Vector2(1f, 1f), new Color(1f, 1f, 1f, 1f), new Vector2(0f, 0f), 0f, false, true, true, UserInterfaceSortingOrderParts, 0);

		// ステージプレイ数.
		messageCount3 = this.AddFontLetterSet(windowMain, string.Format("{0:#,0}", currentUser.Get_RankingStagePlayCount()), new Vector2(xMove, this.GetPosition("FF04_text").y + yMove), new Vector2(1f, 1f), new Color(1f, 1f, 1f, 1f), new Vector2(0f, 0f), 0f, false, true, true, UserInterfaceSortingOrderParts, 0);

		// ステージ進行度.
		messageCount4 = this.AddFontLetterSet(windowMain, string.Format("{0:#,0}", currentUser.GetClearedRound()), new Vector2(xMove, this.GetPosition("FF05_text").y + yMove), new Vector2(1f, 1f), new Color(1f, 1f, 1f, 1f), new Vector2(0f, 0f), 0f, false, true, true, UserInterfaceSortingOrderParts, 0);

		// 総ブロック破壊数.
		messageCount5 = this.AddFontLetterSet(windowMain, string.Format("{0:#,0}", currentUser.Get_TotalBlockVanishCount()), new Vector2(xMove, this.GetPosition("FF06_text").y + yMove), new Vector2(1f, 1f), new Color(1f, 1f, 1f, 1f), new Vector2(0f, 0f), 0f, false, true, true, UserInterfaceSortingOrderParts, 0);

		// 総インベーダー撃墜数.
		messageCount6 = this.AddFontLetterSet(windowMain, string.Format("{0:#,0}", currentUser.Get_TotalInvaderVanishCount()), new Vector2(xMove, this.GetPosition("FF07_text").y + yMove), new Vector2(1f, 1f), new Color(1f, 1f, 1f, 1f), new Vector2(0f, 0f), 0f, false, true, true, UserInterfaceSortingOrderParts, 0);

		// The close button is made as its own group rather than added to windowMain, so Open and
		// Close handle it apart from the window.
		buttonClose = this.MakePartsGroup("close_btn", "close_btn");
		#endregion
		#endregion

		// クリーンアップ.
		this.CleanUp();
	}

	/// <summary>
	/// 開始前に呼び出される.
	/// </summary>
	void Start()
	{
		
	}
	
	/// <summary>
	/// 毎フレーム実行される.
	/// </summary>
	void Update()
	{
		// When ModePreProcess returns true, the whole frame is skipped, including ModePostProcess.
		if (ModePreProcess() == true) return;

		switch (Mode)
		{
			case 0:
				// In mode 0, the parts are enabled and the opening tasks queued while ModeTimer is
				// 0. After that, each frame only polls windowMain.
				if (ModeTimer == 0)
				{
					// Enabling comes before Open, so the backdrop, window and button are enabled
					// while their opening tasks run.
					SetEnabled(true);

					Open();
				}

				// Only windowMain's tasks are awaited; the fade and button tasks are not checked
				// before input is accepted.
				if (windowMain.CheckTaskCompleted() == true) Mode++;
				break;

			case 1:
				if (ModeTimer == 0)
				{
					// Called on entering mode 1, before CheckPushed is polled, so the poll below
					// starts from a reset push state.
					ResetPushed();
				}

				// 5610 is the id given to the close button in Open. In this class, a push on it is
				// the only way out of mode 1.
				if (CheckPushed(5610) == true) Mode = 999;
				break;

			case 999:
				if (ModeTimer == 0)
				{
					// Close queues the closing tasks once. Finish then waits for windowMain alone,
					// as mode 0 does.
					Close();
				}

				if (windowMain.CheckTaskCompleted() == true) Finish();
				break;
		}

		// Runs after every frame that was not skipped, whichever mode is current.
		ModePostProcess();

	}

	/// <summary>
	/// Toggles the three groups built in Awake together; in this class it is only called with true.
	/// </summary>
	private void SetEnabled(bool enabled)
	{
		black.Enabled = enabled;
		windowMain.Enabled = enabled;
		buttonClose.Enabled = enabled;
	}

	/// <summary>
	/// 開く.
	/// </summary>
	private void Open()
	{
		AddTaskSetOpenFade(black);
		AddTaskSetOpenCenterWindow(windowMain);

		// The id here is the same 5610 that mode 1 of Update checks, so the two values must change
		// together.
		AddTaskSetOpenCenterCancelButton(buttonClose, 5610);
	}

	/// <summary>
	/// 閉じる.
	/// </summary>
	private void Close()
	{
		// RestoreFosterParent is called on windowMain before any close task is queued.
		windowMain.RestoreFosterParent();

		AddTaskSetCloseFade(black);
		AddTaskSetCloseCenterWindow(windowMain);

		// No close task is queued for buttonClose; instead it is reparented to windowMain after
		// the window's close task is added.
		buttonClose.ChangeParent(windowMain);
	}
}
