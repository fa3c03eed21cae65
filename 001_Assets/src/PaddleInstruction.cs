/*
 * Shows the detail window for one paddle of CurrentUser: picture, rank icon, name, description,
 * level over max level, experience bar and up to two skills, with close and set buttons. The
 * static Type, CurrentUser and CurrentKind must be assigned before Awake runs, since Awake reads
 * them to build every part from the "Q6B" texture map. Update runs a mode machine: 0 opens, 1
 * waits for a button, 100 saves to the server, 101 shows an error dialogue and returns to 100, and
 * 999 closes and finishes.
 */
using UnityEngine;

public class PaddleInstruction : UserInterface
{
	public const int TypePlayer = 0;
	public const int TypeFriend = 1;

	private const int ButtonIDClose = 3010;
	private const int ButtonIDSet = 3020;

	public static int Type;
	public static InfoUser CurrentUser;
	public static int CurrentKind;
	
	// Use this for initialization
	void Awake()
	{
		Initialize();
		InitializeMap("Q6B");

		// Definition and per-user level data for paddle CurrentKind; CurrentKind must be a valid
		// key of PaddleDefine and CurrentUser must not be null.
		ConfigPaddle configPaddle = CommonController.PaddleDefine[CurrentKind];
		int paddleLevel = CurrentUser.GetPaddleLevel(CurrentKind);
		int paddleLevelMax = CurrentUser.GetPaddleLevelMax(CurrentKind);
		int paddleExp = CurrentUser.GetPaddleExp(CurrentKind);

		// ウィンドウ各パーツ初期化
		black = MakePartsGroup("bg_black", "bg_black");
		windowMain = MakePartsGroup("window05", "window05");
		AddPartsGroup(windowMain, "baus_bg", "window_line03");
		AddPartsGroup(windowMain, "charaname_line");
		AddPartsGroup(windowMain, "work_title_text");
		AddPartsGroup(windowMain, "line", "lv_text");
		MovePosition("lv_text", 0, new Vector2(-0.04f, 0f));
		AddPartsGroup(windowMain, "expbar99_bg");
		AddPartsGroup(windowMain, "maskon2_expbar99_bg");
		AddPartsGroup(windowMain, "maskoff_expbar99_outline");
		AddPartsGroup(windowMain, "line", 1, "skill_text_bg");
		AddPartsGroup(windowMain, "skill_text_bg", 1);
		AddPartsGroup(windowMain, "achievement_line");
		// The picture path pads the paddle's Image number to three digits, e.g. Image 7 gives
		// Character/paddle007.
		ChangePartsSprite("baus", 0, string.Format("Character/paddle{0:000}", configPaddle.Image));

		// The percentage is the experience scale times 100 truncated by the int cast, e.g. 0.756
		// gives 75.6 then 75, shown as "75%" by the #,0 format, and placed relative to expbar99.
		paddleExpRatio = AddFigureSet2(windowMain, (long)(int)(Preferences.InfoPlayer.GetPaddleExpScale(CurrentKind) * 100f), 999L, 999L, 17, "{0:#,0}%", false, GetPosition("expbar99") + new Vector2(1.56f, 0.12f), UserInterfaceSortingOrderParts);
		expBar = MakePartsGroup("expbar99", "expbar99");
		expBarPositionDefault = expBar.Position;
		// The bar slides left by the unfilled share of its full length: with scale 0.25 and a full
		// length of 4, x moves 0.75 × 4 = 3 units left of the default; at scale 1 it stays at the
		// default.
		expBar.Position.x = expBarPositionDefault.x - (1f - Preferences.InfoPlayer.GetPaddleExpScale(CurrentKind)) * GetExpBarLengthFull("expbar99");
		character = AddCharacter(windowMain, CurrentKind, 0, new Vector2(0f, 2.98f), Character.ScaleSetUp, GetSortingOrder("close_btn"));
		paddleRankIcon = AddPaddleRankIcon(windowMain, configPaddle.Rank, new Vector2(-2.16f, 1.03f), new Vector2(1f, 1f), UserInterfaceSortingOrderParts);
		characterName = AddFontLetterSet(windowMain, configPaddle.Name, new Vector2(-0.42f, 0.93f), new Vector2(1f, 1f), new Color(1f, 1f, 1f, 1f), new Vector2(0f, 0f), 0.44f, true, true, UserInterfaceSortingOrderParts);
		characterGameName = AddFontLetterSet(windowMain, configPaddle.Instruction, new Vector2(-1.25f, 0.43f), new Vector2(0.9f, 0.9f), new Color(1f, 1f, 1f, 1f), new Vector2(0f, 0f), 0.44f, false, false, UserInterfaceSortingOrderParts);
		characterLevel = AddFontLetterSet(windowMain, "" + paddleLevel, new Vector2(-1.84f, -0.26f), new Vector2(1.1f, 1.1f), new Color(1f, 1f, 1f, 1f), new Vector2(0f, 0f), 0.44f, true, true, UserInterfaceSortingOrderParts);
		characterLevelMax = AddFontLetterSet(windowMain, "/ " + paddleLevelMax, new Vector2(-1.39f, -0.27f), new Vector2(0.85f, 0.85f), new Color(0.7f, 0.7f, 1f, 1f), new Vector2(0f, 0f), 0.44f, true, true, UserInterfaceSortingOrderParts);
		
		// Up to two skill slots; a Skill id of 0 marks an empty slot and leaves both array entries
		// null. Each slot sits 1.12 lower than the previous, so slot 1's name is at y -2.28 and
		// its instruction at -2.61.
		for (int i = 0; i < 2; ++i) {
			if (configPaddle.Skill[i] != 0) {
				ConfigSkill configSkill = CommonController.SkillDefine[configPaddle.Skill[i]];
				characterSkillName[i] = AddFontLetterSet(windowMain, "◆ " + configSkill.Name, new Vector2(-2.25f, -1.16f - 1.12f * i), new Vector2(1f, 1f), new Color(1f, 1f, 0f, 1f), new Vector2(0f, 0f), 0.44f, false, false, UserInterfaceSortingOrderParts);
				
				characterSkillInstruction[i] = AddFontLetterSet(windowMain, configSkill.MakeInstruction(paddleLevel), new Vector2(-2.25f, -1.49f - 1.12f * i), new Vector2(0.9f, 0.9f), new Color(1f, 1f, 1f, 1f), new Vector2(0f, 0f), 0.3f, false, false, UserInterfaceSortingOrderParts);
			}
		}
		buttonClose = MakePartsGroup("close_btn", "close_btn");
		buttonSet = MakePartsGroup("btn_set", "btn_set");
		
		// 後始末
		CleanUp();
	}

	private TextureMapPartsGroup black;
	private TextureMapPartsGroup windowMain;
	private FigureSet2 paddleExpRatio;
	private TextureMapPartsGroup expBar;
	private Character character;
	private PaddleRankIcon paddleRankIcon;
	private FontLetterSet characterName;
	private FontLetterSet characterGameName;
	private FontLetterSet characterLevel;
	private FontLetterSet characterLevelMax;
	private FontLetterSet[] characterSkillName = new FontLetterSet[2];
	private FontLetterSet[] characterSkillInstruction = new FontLetterSet[2];
	private TextureMapPartsGroup buttonClose;
	private TextureMapPartsGroup buttonSet;
	private ConfigPaddle configPaddle;
	private int paddleLevel;
	private int paddleHave;
	private int paddleLevelMax;
	private int paddleExp;
	private Vector2 expBarPositionDefault;
	private SimpleDialogue simpleDialogue;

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
			
			if (windowMain.CheckTaskCompleted()) {
				
				// 下層に枠を描くので上層の枠は不要
				SetEnabledLowerWindowMain(false);
				
				++Mode;
			}
			break;
		case 1:
			// Re-enabled on every frame of mode 1; Close disables it again.
			expBar.Enabled = true;
			if (CheckPushed(ButtonIDClose)) {

				Mode = 999;
			}
			// The set button is checked after the close button, so if both report a push in the
			// same frame Mode ends at 100, not 999.
			if (CheckPushed(ButtonIDSet)) {
				switch (Type) {
				case TypePlayer:
					// パドルを装備した
					Preferences.InfoPlayer.Set_PaddleEquipped(CurrentKind);
					// For a player this expects GetLowerLayer() to be a PaddleSelect and
					// GetLowerLayer(2) to be a RoundMap; any other type makes the casts throw
					// InvalidCastException.
					PaddleSelect js = (PaddleSelect)UserInterfaceController.GetLowerLayer();
					js.Change();
					RoundMap rm = (RoundMap)UserInterfaceController.GetLowerLayer(2);
					rm.ChangeButtonCharacter();
					break;
				case TypeFriend:
					// ヘルプのやつを選択した
					CommonController.HelpUser = CurrentUser;
					break;
				}
				// Both types save the change to the server in mode 100 before closing.
				Mode = 100;
			}
			break;
		case 100:
			if (ModeTimer == 0f) {
				// The request is issued when ModeTimer is 0; the mode then polls Completed, Error
				// and TimeOut each frame.
				ServerAPIController.UserSetData();
			}
			if (ServerAPIController.Completed == true) {
				
				// ハウスキーピング
				ServerAPIController.PostUserSetData();
				ServerAPIController.GrowthySendProfile(true);
				
				Mode = 999;
			}
			// An error or timeout moves on to mode 101 for the error dialogue.
			if (ServerAPIController.Error == true || ServerAPIController.TimeOut == true) {
				++Mode;
			}
			break;
		case 101:
			if (ModeTimer == 0f) {
				// エラーダイアログ
				simpleDialogue = SimpleDialogue.RequestErrorDialogue();
			}
			// When simpleDialogue is null, Mode steps back to 100, so the save path of mode 100
			// runs again.
			if (simpleDialogue == null) {
				--Mode;
			}
			break;
		case 999:	// 終了
			if (ModeTimer == 0f) {
				
				// 閉じる
				Close();
			}
			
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
		expBar.Enabled = true;
		buttonClose.Enabled = enabled;
		buttonSet.Enabled = enabled;
	}
	
	/// <summary>
	/// 下層ページの上層Windowの有効化を切り替える
	/// </summary>
	private void SetEnabledLowerWindowMain(bool enabled)
	{
		// Type picks which lower-layer class owns the frame; a Type other than the two constants
		// changes nothing.
		switch (Type) {
		case TypePlayer: {
				PaddleSelect js = (PaddleSelect)UserInterfaceController.GetLowerLayer();
				js.SetEnabledWindowMain(enabled);
				break;
			}
		case TypeFriend: {
				FriendHelp fh = (FriendHelp)UserInterfaceController.GetLowerLayer();
				fh.SetEnabledWindowMain(enabled);
				break;
			}
		}
	}
	
	/// <summary>
	/// 開始時の動き
	/// </summary>
	private void Open()
	{
		AddTaskSetOpenFade(black);
		AddTaskSetOpenCenterWindow(windowMain);
		AddTaskSetOpenCenterCancelButton(buttonClose, ButtonIDClose, 1, 1);
		AddTaskSetOpenCenterDecideButton(buttonSet, ButtonIDSet, 1, 1);
	}
	
	/// <summary>
	/// 終了時の動き
	/// </summary>
	private void Close()
	{
		// The bar is hidden and the lower frame re-enabled before any closing task is queued.
		expBar.Enabled = false;
		
		// 下層に枠を描いたので上層の枠をまた有効にする
		SetEnabledLowerWindowMain(true);
		// The buttons move under windowMain before their own close tasks are added.
		buttonClose.ChangeParent(windowMain);
		buttonSet.ChangeParent(windowMain);
		AddTaskSetCloseFade(black);
		AddTaskSetCloseCenterWindow(windowMain);
		AddTaskSetCloseCenterCancelButton(buttonClose);
		AddTaskSetCloseCenterDecideButton(buttonSet);
	}
}
