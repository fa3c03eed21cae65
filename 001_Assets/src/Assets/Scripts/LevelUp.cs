/*
 * Runs the end-of-round results as a frame-driven state machine on Mode. It computes the boosted
 * score, medals and experience for the finished round, writes them to Preferences.InfoPlayer, and
 * sends them to the server in two or three requests, each with an error dialogue that returns to
 * its request step. After the last send it restores the level, experience, score and star values
 * saved at the start. It then opens a window whose two gauges replay the experience gain in steps
 * of about a thirtieth per frame, with level-up effects as levels rise, and it closes on a mouse
 * press or after 150 counted frames.
 */
using UnityEngine;
using MiniJSON;
using System.Collections.Generic;

public class LevelUp : UserInterface {

	// Include
	private const int gaugeFrame = 30;

	// Component
	private SimpleDialogue simpleDialogue;
	// UI
	private TextureMapPartsGroup windowMain;
	/// <summary>
	/// One slot per paddle skill; a slot stays null when the paddle's skill id there is 0.
	/// </summary>
	private FontLetterSet[] characterSkillName = new FontLetterSet[2];
	private FontLetterSet[] characterSkillInstruction = new FontLetterSet[2];
	private FontLetterSet playerLevel;
	private FontLetterSet playerLevelMax;
	private FigureSet2 playerExpRatio;
	private FontLetterSet paddleLevel;
	private FontLetterSet paddleLevelMax;
	private FigureSet2 paddleExpRatio;
	/// <summary>
	/// Offsets of the full bars from window02a, taken in InitializeWindow; Display slides each bar
	/// left from here by its missing fraction.
	/// </summary>
	private Vector2 expBar0PositionDefault;
	private Vector2 expBar1PositionDefault;
	private TextureMapPartsGroup icon0;
	private UserIcon userIcon;
	private TextureMapPartsGroup icon1;
	private Character character;
	private PaddleRankIcon paddleRankIcon;
	private FontLetterSet characterName;
	private TextureMapPartsGroup expBar0;
	private TextureMapPartsGroup expBar1;
	private TextureMapPartsGroup levelUp0;
	private TextureMapPartsGroup levelUp1;
	private TextureMapPartsGroup effect0;
	private TextureMapPartsGroup effect1;
	private TextureMapPartsGroup expMultiply0;
	private TextureMapPartsGroup expMultiply1;

	// Status
	private int playerLevelRegist;
	/// <summary>
	/// Together with playerLevelRegist, these hold the values read in case 0 before any write; case
	/// 6 writes them back once the stage-end request completes.
	/// </summary>
	private int playerExpRegist;
	private int paddleLevelRegist;
	private int paddleExpRegist;
	private long scoreRegist;
	private int starRegist;
	private int medalAdd;
	/// <summary>
	/// Set when this round's medals would take the total past 999999; it routes case 1 to the
	/// discard notice in case 3.
	/// </summary>
	private bool medalOverflow;
	/// <summary>
	/// 0 for a cleared or ranking round, 1 for an abandoned normal round; sent with UserStageEnd.
	/// </summary>
	private int reason;
	/// <summary>
	/// Experience still to animate; case 0 sets it, case 9 counts it down to 0, and it is also sent
	/// in GrowthyPlayEnd before case 9 runs.
	/// </summary>
	private int expPlayerAdd;
	private int expPaddleStep;
	private int expPaddleAdd;
	private int expPlayerStep;
	private int characterRank;
	/// <summary>
	/// Frames left before the character returns to state 0 after a paddle level-up.
	/// </summary>
	private int characterTimer;
	private bool expMultiply;
	/// <summary>
	/// Counts frames from InitializeWindow; it drives the expup sprite blink and the auto-close in
	/// case 10.
	/// </summary>
	private int expMultiplyTimer;

	void Awake() {
		Initialize(false);
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		// A true return skips the whole frame, including the counter increment and
		// ModePostProcess.
		if(ModePreProcess()) { return; }

		switch(Mode) {

		case 0:

			if(ModeTimer == 0) {
				Debug.Log("InfoPlayer.Level " + Preferences.InfoPlayer.Get_Level());
				Debug.Log("InfoPlayer.Exp " + Preferences.InfoPlayer.Get_Exp());
				Debug.Log("InfoPlayer.PaddleLevel[Preferences.InfoPlayer.Get_PaddleEquipped()] " + Preferences.InfoPlayer.Get_PaddleLevel(Preferences.InfoPlayer.Get_PaddleEquipped()));
				Debug.Log("InfoPlayer.PaddleExp[Preferences.InfoPlayer.Get_PaddleEquipped()] " + Preferences.InfoPlayer.Get_PaddleExp(Preferences.InfoPlayer.Get_PaddleEquipped()));

				Debug.Log("SceneGameController.RoundScore " + SceneGameController.RoundScore);
				Debug.Log("Preferences.InfoPlayer.RoundGetStar[Preferences.InfoPlayer.Get_Round()] " + Preferences.InfoPlayer.Get_RoundGetStar(Preferences.InfoPlayer.Get_Round()));

				// Snapshot taken before the writes below, so case 6 can restore the pre-round
				// state.
				playerLevelRegist = Preferences.InfoPlayer.Get_Level();
				playerExpRegist = Preferences.InfoPlayer.Get_Exp();
				paddleLevelRegist = Preferences.InfoPlayer.Get_PaddleLevel(Preferences.InfoPlayer.Get_PaddleEquipped());
				paddleExpRegist = Preferences.InfoPlayer.Get_PaddleExp(Preferences.InfoPlayer.Get_PaddleEquipped());
				scoreRegist = SceneGameController.RoundScore;
				starRegist = Preferences.InfoPlayer.Get_RoundGetStar(Preferences.InfoPlayer.Get_Round());

				// The high score is recorded here, before this round can raise it.
				if(! CommonController.IsRankingRound) {
					GameInterfaceController.HighScoreRegist = Preferences.InfoPlayer.Get_RoundHighScore(Preferences.InfoPlayer.Get_Round());
				} else {
					GameInterfaceController.HighScoreRegist = Preferences.InfoPlayer.Get_RankingHighScore();
				}

				medalAdd = SceneGameController.RoundGetMedal;
				// Example: holding 999990 and gaining 20 gives 1000010, so the flag is set; a gain
				// of 0 never sets it.
				medalOverflow = (medalAdd > 0) && (Preferences.InfoPlayer.Get_Medal() + medalAdd > 999999);

				expPlayerAdd = SceneGameController.RoundGetPlayerExp;
				expPaddleAdd = SceneGameController.RoundGetPaddleExp;

				// A round not cleared keeps only the ExpAttenuation share, truncated to an int; a
				// factor of 0.5 turns 75 into 37.
				if(! GameInterfaceController.Cleared) {
					expPlayerAdd = (int)(expPlayerAdd * CommonController.ExpAttenuation);
					expPaddleAdd = (int)(expPaddleAdd * CommonController.ExpAttenuation);
				}

				Debug.Log("Add Medal/PlayerExp/PaddleExp: " + medalAdd + "/" + expPlayerAdd + "/" + expPaddleAdd);

				// The level bonus uses the level the player would reach after this gain. Example:
				// base 1000, level factor 0.1, shield ratio 0.5 and boost 0 give 1000 + 100 + 500
				// + 0 = 1600, before the cap of 99999999.
				int playerLevelExpecting = Preferences.InfoPlayer.GetPlayerExpectingLevel(expPlayerAdd);
				long scorePlayerLevel = (long)Mathf.Round(SceneGameController.RoundScore * ConfigPlayer.Score[playerLevelExpecting]);
				long scoreShield = (long)Mathf.Round(SceneGameController.RoundScore * SceneGameController.RoundMeterShield.GetRatio());
				long scoreBoostItem = (long)Mathf.Round(SceneGameController.RoundScore * SceneGameController.RoundBoostScoreMultiply);
				long score = SceneGameController.RoundScore + scorePlayerLevel + scoreShield + scoreBoostItem;
				if(score > 99999999) { score = 99999999; } // 9999万9999点

				Debug.Log("Score: " + SceneGameController.RoundScore + "+" + scorePlayerLevel + "+" + scoreShield + "+" + scoreBoostItem + " = " + score);

				// Experience is added directly and the round score replaced by the boosted total;
				// case 6 undoes these after the server has them.
				Preferences.InfoPlayer.Set_Exp(Preferences.InfoPlayer.Get_Exp() + expPlayerAdd);
				Preferences.InfoPlayer.Set_PaddleExp(Preferences.InfoPlayer.Get_PaddleEquipped(), (Preferences.InfoPlayer.Get_PaddleExp(Preferences.InfoPlayer.Get_PaddleEquipped()) + expPaddleAdd));
				SceneGameController.RoundScore = score;

				if(GameInterfaceController.Cleared) {
					int getStar = Preferences.InfoPlayer.Get_RoundGetStar(Preferences.InfoPlayer.Get_Round());
					// Each target from the current star count upward that the score meets adds one
					// star; with 1 star and the targets at index 1 and 2 both met, the count
					// becomes 3.
					for(int index = getStar; index < 3; index ++) {
						if(score >= SceneGameController.RoundScoreTarget[index]) {
							Preferences.InfoPlayer.Set_RoundGetStar(Preferences.InfoPlayer.Get_Round(), (Preferences.InfoPlayer.Get_RoundGetStar(Preferences.InfoPlayer.Get_Round()) + 1));
						}
					}
				}

				Debug.Log("->");
				Debug.Log("InfoPlayer.Level " + Preferences.InfoPlayer.Get_Level());
				Debug.Log("InfoPlayer.Exp " + Preferences.InfoPlayer.Get_Exp());
				Debug.Log("InfoPlayer.PaddleLevel[Preferences.InfoPlayer.Get_PaddleEquipped()] " + Preferences.InfoPlayer.Get_PaddleLevel(Preferences.InfoPlayer.Get_PaddleEquipped()));
				Debug.Log("InfoPlayer.PaddleExp[Preferences.InfoPlayer.Get_PaddleEquipped()] " + Preferences.InfoPlayer.Get_PaddleExp(Preferences.InfoPlayer.Get_PaddleEquipped()));

				Debug.Log("SceneGameController.RoundScore " + SceneGameController.RoundScore);
				Debug.Log("Preferences.InfoPlayer.RoundGetStar[Preferences.InfoPlayer.Get_Round()] " + Preferences.InfoPlayer.Get_RoundGetStar(Preferences.InfoPlayer.Get_Round()));



				if(! CommonController.IsRankingRound) {

					// 通常ラウンドを遊んだ時の処理
					if(GameInterfaceController.Cleared) {

						// 初クリア時の解放演出に備えてここでデータ更新
						if(Preferences.InfoPlayer.Get_RankingStageOpened() == 0 && Preferences.InfoPlayer.Get_Round() == 20) {
							// Clearing round 20 opens the ranking stage once, and clearing round
							// 10 likewise opens boost items below.
							Preferences.InfoPlayer.Set_RankingStageOpened(1);
						}
						if(Preferences.InfoPlayer.Get_BoostItemOpened() == 0 && Preferences.InfoPlayer.Get_Round() == 10) { // 「ブーストアイテム」の解放演出に必要
							Preferences.InfoPlayer.Set_BoostItemOpened(1);
						}

						// The stored round high score is only ever raised.
						if(score > Preferences.InfoPlayer.Get_RoundHighScore(Preferences.InfoPlayer.Get_Round())) {
							Preferences.InfoPlayer.Set_RoundHighScore(Preferences.InfoPlayer.Get_Round(), score);
						}
						RoundInstruction.RankingFriendNew = new List<InfoUser>();
						// A fresh friend ranking is built with room for the friend count plus one,
						// and the player's new rank is kept next to PlayerRank.
						RoundInstruction.PlayerRankNew = RoundInstruction.MakeRankingFriend(RoundInstruction.RankingFriendNew, ServerAPIController.SACGameFriend.Count + 1);
						Debug.Log(RoundInstruction.PlayerRank + " -> " + RoundInstruction.PlayerRankNew);

						// 今クリア
						reason = 0;

					// NG
					} else {

						// 今も途中放棄
						reason = 1;

					}

				// ランキングラウンドを遊んだ時の処理
				} else {

					// 情報を記録
					Preferences.InfoPlayer.Set_RankingStagePlayCount(Preferences.InfoPlayer.Get_RankingStagePlayCount() + 1);
					if(score > Preferences.InfoPlayer.Get_RankingHighScore()) {
						Preferences.InfoPlayer.Set_RankingHighScore(score);
					}
					// RankingHighScoreTotal is raised to match RankingHighScore whenever it falls
					// below it.
					if(Preferences.InfoPlayer.Get_RankingHighScore() > Preferences.InfoPlayer.Get_RankingHighScoreTotal()) {
						Preferences.InfoPlayer.Set_RankingHighScoreTotal(Preferences.InfoPlayer.Get_RankingHighScore());
					}

					// 今必ずクリア
					reason = 0;

				}

				// This case does all its work in its first frame, then advances once.
				Mode ++;

			}

			break;

		case 1:

			if(ModeTimer == 0) {

				Loading.ForceOn();
				// The request is issued on entry only; later frames poll Completed, Error and
				// TimeOut.
				ServerAPIController.UserSetData();

			}

			if(ServerAPIController.Completed) {

				ServerAPIController.PostUserSetData();

				// On success, an overflow goes to the discard notice in case 3, a ranking round to
				// the ranking send in case 4, and any other round to the stage-end send in case 6.
				if(medalOverflow) {
					Mode += 2;
				} else if(CommonController.IsRankingRound) {
					Mode += 3;
				} else {
					Mode += 5;
				}

			}

			// Error or timeout goes to case 2, whose dialogue steps back to this request case.
			if(ServerAPIController.Error || ServerAPIController.TimeOut) {
				Mode ++;
			}

			break;

		case 2:

			// 通信失敗通知ウィンドウ表示
			if(ModeTimer == 0) {
				simpleDialogue = SimpleDialogue.RequestErrorDialogue();
			}
			// The reference comparing null marks the dialogue as closed.
			if(simpleDialogue == null) {
				Mode --;
			}

			break;

		case 3:

			// メダル破棄通知
			if(ModeTimer == 0) {

				// The loading display is reset so the notice can be seen.
				Loading.ForceReset();
				SimpleDialogue.Type = 1;
				SimpleDialogue.Message = "所持数が上限を超えたメダルは\n破棄されます。";
				GameObject simpleDialogueObject = (GameObject)Instantiate(Resources.Load("Prefab/SimpleDialoguePrefab"));
				simpleDialogue = simpleDialogueObject.GetComponent<SimpleDialogue>();

			}
			// After the notice, ranking rounds continue to the ranking send and normal rounds skip
			// to the stage-end send.
			if(simpleDialogue == null) {
				if(CommonController.IsRankingRound) {
					Mode ++;
				} else {
					Mode += 3;
				}
			}

			break;

		case 4:

			if(ModeTimer == 0) {

				// The ranking high score is sent under a name made of Left(2) of the player name
				// followed by six asterisks.
				Loading.ForceOn();
				// ここで通信
				ServerAPIController.RankingSetData(1, Preferences.InfoPlayer.Get_RankingHighScore(), Preferences.InfoPlayer.Get_Name().Left(2) + "******");

			}

			if(ServerAPIController.Completed) {
				ServerAPIController.PostRankingSetData();
				// Success skips error case 5 and goes to 6.
				Mode += 2;
			}

			if(ServerAPIController.Error || ServerAPIController.TimeOut) {
				Mode ++;
			}

			break;

		case 5:

			// 通信失敗通知ウィンドウ表示
			if(ModeTimer == 0) {
				simpleDialogue = SimpleDialogue.RequestErrorDialogue();
			}
			if(simpleDialogue == null) {
				Mode --;
			}

			break;

		case 6:

			if(ModeTimer == 0) {

				Loading.ForceOn();
				if(! CommonController.IsRankingRound) {
					// FirstCleared is decided before the round is marked cleared below, so it
					// becomes true only when the round was not yet marked.
					if(Preferences.InfoPlayer.Get_RoundCleared(Preferences.InfoPlayer.Get_Round()) == 0) {
						GameInterfaceController.FirstCleared = true;
					}
					Preferences.InfoPlayer.Set_RoundCleared(Preferences.InfoPlayer.Get_Round(), 1);
					Preferences.InfoPlayer.CalculateClearedRound();
					// medalAdd and reason come from case 0; ranking rounds send round id 1.
					ServerAPIController.UserStageEnd(Preferences.InfoPlayer.Get_Round(), medalAdd, 1f, reason);
				} else {
					ServerAPIController.UserStageEnd(1, medalAdd, 1f, reason);
				}

			}

			if(ServerAPIController.Completed) {

				ServerAPIController.PostUserStageEnd();

				// growthy_mode is 2 only for an abandoned normal round; stage_type is 2 for
				// ranking. score_rate is the star count plus one for a cleared normal round, so 2
				// stars give "3"; it is "0" when abandoned and "1" for ranking. The stars here
				// already include those added in case 0, since the restore comes later.
				string growthy_mode = "1";
				if(! CommonController.IsRankingRound && ! GameInterfaceController.Cleared) {
					growthy_mode = "2";
				}
				string stage_type = "1";
				if(CommonController.IsRankingRound) {
					stage_type = "2";
				}
				// Play time is in whole seconds, with the fraction dropped.
				int play_time = (int)(GameInterfaceController.GameEndTime - GameInterfaceController.GameStartTime).TotalSeconds;
				string score_rate = string.Empty;
				if(! CommonController.IsRankingRound) {
					if(GameInterfaceController.Cleared) {
						score_rate = string.Empty + (Preferences.InfoPlayer.Get_RoundGetStar(Preferences.InfoPlayer.Get_Round()) + 1);
					} else {
						score_rate = "0";
					}
				} else {
					score_rate = "1";
				}
				string game_type = "1";
				// game_type is 2 when the boosted score or the stored round high score is
				// non-zero.
				if(SceneGameController.RoundScore != 0 || Preferences.InfoPlayer.Get_RoundHighScore(Preferences.InfoPlayer.Get_Round()) != 0) {
					game_type = "2";
				}

Debug.Log("####################################### " + Preferences.InfoPlayer.GetClearedRound());
				ServerAPIController.GrowthyPlayEnd(growthy_mode, string.Empty + Preferences.InfoPlayer.Get_LineMid(), string.Empty + Preferences.InfoPlayer.GetClearedRound(), string.Empty + GameInterfaceController.LastClearedRound, stage_type, SceneGameController.RoundScore, ServerAPIController.Get_LineCrystal(), ServerAPIController.Get_LineMedal(), expPlayerAdd, play_time, string.Empty + Preferences.InfoPlayer.Get_Round(), score_rate, ServerAPIController.MakeGrowthyTimeNow(), game_type);

				// プロフィール
				ServerAPIController.GrowthySendProfile(true);

				// ステージボタン攻略率
				if(!CommonController.IsRankingRound && GameInterfaceController.Cleared) {
					// Measurement events fire only on clearing rounds 1, 15, 30 and 45.
					if(Preferences.InfoPlayer.Get_Round() == 1) {
						MatPlugin.matMeasureEventName("stage1_clear");
					}
					if(Preferences.InfoPlayer.Get_Round() == 15) {
						MatPlugin.matMeasureEventName("stage15_clear");
					}
					if(Preferences.InfoPlayer.Get_Round() == 30) {
						MatPlugin.matMeasureEventName("stage30_clear");
					}
					if(Preferences.InfoPlayer.Get_Round() == 45) {
						MatPlugin.matMeasureEventName("stage45_clear");
					}
				}




					// Restores the case 0 snapshot after the server has the new values, so case 9
					// can re-add expPlayerAdd and expPaddleAdd through AddPlayerExp and
					// AddPaddleExp and show levels rising; score and stars also return to their
					// pre-round values.
					Preferences.InfoPlayer.Set_Level(playerLevelRegist);
					Preferences.InfoPlayer.Set_Exp(playerExpRegist);
					Preferences.InfoPlayer.Set_PaddleLevel(Preferences.InfoPlayer.Get_PaddleEquipped(), paddleLevelRegist);
					Preferences.InfoPlayer.Set_PaddleExp(Preferences.InfoPlayer.Get_PaddleEquipped(), paddleExpRegist);
					SceneGameController.RoundScore = scoreRegist;
					Preferences.InfoPlayer.Set_RoundGetStar(Preferences.InfoPlayer.Get_Round(), starRegist);

					Debug.Log("<-");
					Debug.Log("InfoPlayer.Level " + Preferences.InfoPlayer.Get_Level());
					Debug.Log("InfoPlayer.Exp " + Preferences.InfoPlayer.Get_Exp());
					Debug.Log("InfoPlayer.PaddleLevel[Preferences.InfoPlayer.Get_PaddleEquipped()] " + Preferences.InfoPlayer.Get_PaddleLevel(Preferences.InfoPlayer.Get_PaddleEquipped()));
					Debug.Log("InfoPlayer.PaddleExp[Preferences.InfoPlayer.Get_PaddleEquipped()] " + Preferences.InfoPlayer.Get_PaddleExp(Preferences.InfoPlayer.Get_PaddleEquipped()));

					Debug.Log("SceneGameController.RoundScore " + SceneGameController.RoundScore);
					Debug.Log("Preferences.InfoPlayer.RoundGetStar[Preferences.InfoPlayer.Get_Round()] " + Preferences.InfoPlayer.Get_RoundGetStar(Preferences.InfoPlayer.Get_Round()));

				// Goes to 8, skipping error case 7.
				Mode += 2;

			}

			if(ServerAPIController.Error || ServerAPIController.TimeOut) {
				Mode ++;
			}

			break;

		case 7:

			// 通信失敗通知ウィンドウ表示
			if(ModeTimer == 0) {
				simpleDialogue = SimpleDialogue.RequestErrorDialogue();
			}
			if(simpleDialogue == null) {
				Mode --;
			}

			break;

		case 8:

			// ウィンドウ表示
			if(ModeTimer == 0) {
				Loading.ForceReset();
				// Window parts are built only now, after all sends; Display and the gauge case
				// depend on them.
				InitializeWindow();
				SetEnabled(true);
				Open();
			}
			// Waits for the open animation before the gauges start.
			if(windowMain.CheckTaskCompleted()) {
				Mode ++;
			}
			break;

		case 9:

			// ゲージ動作
			if(ModeTimer == 0) {
				// Example: a gain of 95 gives step 3, so the gauge empties in 32 frames (31 steps
				// of 3, then 2); a gain under 30 moves 1 per frame.
				expPlayerStep = Mathf.Max(expPlayerAdd / gaugeFrame, 1);
				expPaddleStep = Mathf.Max(expPaddleAdd / gaugeFrame, 1);

				// The boost badges animate only when RoundBoostExpMultiply is above 1, as set in
				// InitializeWindow.
				if(expMultiply) {
					expMultiply0.Enabled = true;
					expMultiply0.AddTask(new float[] {31, 0, 24, 30, 0.2f, 0});
					expMultiply1.Enabled = true;
					expMultiply1.AddTask(new float[] {30, 0, 48, 4, 3, 3, 1, 1, 0});
					expMultiply1.AddTask(new float[] {50, 0, 24, 0, 1, 1, 1, 0, 1, 1, 1, 1});
				}
			}
			int exp = expPlayerAdd;
			if(exp > expPlayerStep) { exp = expPlayerStep; }
			expPlayerAdd -= exp;
			// A non-zero return is treated as a level-up and restarts the banner and effect on the
			// player row.
			if(Preferences.InfoPlayer.AddPlayerExp(exp) != 0) {
				GameInterfaceController.PlayerLevelUpped = true;
				LevelUpMessage(levelUp0);
				LevelUpEffect(effect0);
			}
			exp = expPaddleAdd;
			if(exp > expPaddleStep) { exp = expPaddleStep; }
			expPaddleAdd -= exp;
			if(Preferences.InfoPlayer.AddPaddleExp(exp) != 0) {
				LevelUpMessage(levelUp1);
				LevelUpEffect(effect1);

				// ランク変更
				if(Preferences.InfoPlayer.GetPaddleRank() != 3) {
					character.Change(1);
					characterTimer = 40;
				}

				// スキル데이터
				ConfigPaddle paddle = CommonController.PaddleDefine[Preferences.InfoPlayer.Get_PaddleEquipped()];
				// Skill instructions are rebuilt for the new paddle level, passing true where
				// InitializeWindow passes false.
				for(int index = 0; index < 2; index ++) {
					if(paddle.Skill[index] != 0) {
						ConfigSkill skill = CommonController.SkillDefine[paddle.Skill[index]];
						characterSkillInstruction[index].Change(skill.MakeInstruction2(Preferences.InfoPlayer.GetPaddleLevel(), true));
					}
				}

			}
			if(characterTimer > 0) {
				characterTimer --;
				if(characterTimer == 0) {
					character.Change(0);
				}
			}

			// 終了
			if(expPlayerAdd == 0 && expPaddleAdd == 0
				&& levelUp0.CheckTaskCompleted() && levelUp1.CheckTaskCompleted() && effect0.CheckTaskCompleted() && effect1.CheckTaskCompleted()
				) {
				// Leaves only when both gains are used up and all four level-up animations have
				// finished, so a late level-up plays out.
				Mode ++;
			}

			// Display runs every frame here so texts and bars follow each step.
			Display();

			break;

		case 10:

			// ボタン入力
			if(expMultiplyTimer > 150 || Input.GetMouseButton(0)) {
				// expMultiplyTimer has counted since InitializeWindow, so the auto-close comes
				// once it passes 150 frames from then; a held mouse button closes sooner.
				Mode = 999;
			}

			Display();
			break;

		case 999:

			// ウィンドウ退場アニメーション
			if(ModeTimer == 0) {
				// Close runs once on entry; Finish waits for the window's close animation.
				Close();
			}
			if(windowMain.CheckTaskCompleted()) {
				Finish();
			}
			break;

		default:
			break;
		}

		// Counts every frame not skipped by ModePreProcess, in every mode.
		expMultiplyTimer ++;

		ModePostProcess();

	}

	/// <summary>
	/// Builds every window part from the W3 map; it must run before Display, SetEnabled, Open or
	/// Close, which use the groups made here.
	/// </summary>
	private void InitializeWindow() {

		InitializeMap("W3");

		windowMain = MakePartsGroup("window02a", "window02a", "bg_line01", 1);

		AddPartsGroup(windowMain, "txt_skill"); // スキル

		AddPartsGroup(windowMain, "txt_skill01_bg"); // スキル1

		AddPartsGroup(windowMain, "txt_skill02_bg"); // スキル2

		// Index 0 parts form the player row, index 1 the paddle row.
		for(int index = 0; index < 2; index ++) {
			AddPartsGroup(windowMain, "lv_text", index);
			AddPartsGroup(windowMain, "maskon_expbar01_bg", index);
			AddPartsGroup(windowMain, "expbar01", index);
			AddPartsGroup(windowMain, "maskoff_expbar01_outline", index);
		}
		playerLevel = AddFontLetterSet(
			windowMain, "Lv " + Preferences.InfoPlayer.Get_Level(),
			GetPosition("expbar01") + new Vector2(-1.35f, 0.53f), new Vector2(1.1f, 1.1f), new Color(1, 1, 1, 1),
			new Vector2(0.0f, 0),
			0.44f, false, false
			,UserInterfaceSortingOrderParts, 0
		);
		// The percentage is the experience scale times 100, truncated.
		playerExpRatio = AddFigureSet2(windowMain, (int)(Preferences.InfoPlayer.GetPlayerExpScale() * 100), 999, 999, 17, "{0:#,0}%",
			false,
			GetPosition("expbar01") + new Vector2(1.31f, 0.16f), UserInterfaceSortingOrderParts, 0
			);
		paddleLevel = AddFontLetterSet(
			windowMain, "Lv " + Preferences.InfoPlayer.GetPaddleLevel(),
			GetPosition("expbar01", 1) + new Vector2(-1.35f, 0.53f), new Vector2(1.1f, 1.1f), new Color(1, 1, 1, 1),
			new Vector2(0.0f, 0),
			0.44f, false, false
			,UserInterfaceSortingOrderParts, 0
		);
		// The max label is placed just after the width of the paddle level text.
		paddleLevelMax = AddFontLetterSet(
			windowMain, "/ " + Preferences.InfoPlayer.GetPaddleLevelMax(),
			GetPosition("expbar01", 1) + new Vector2(-1.35f + paddleLevel.GetWidth() + 0.13f, 0.49f), new Vector2(0.9f, 0.9f), new Color(0.7f, 0.7f, 1, 1),
			new Vector2(0.0f, 0),
			0.44f, false, false
			,UserInterfaceSortingOrderParts, 0
		);
		paddleExpRatio = AddFigureSet2(windowMain, (int)(Preferences.InfoPlayer.GetPaddleExpScale() * 100), 999, 999, 17, "{0:#,0}%",
			false,
			GetPosition("expbar01", 1) + new Vector2(1.31f, 0.16f), UserInterfaceSortingOrderParts, 0
			);

		paddleRankIcon = AddPaddleRankIcon(windowMain, Preferences.InfoPlayer.GetPaddleRank(), GetPosition("character_rank"), new Vector2(1, 1), UserInterfaceSortingOrderParts + 1, 0);

		characterName = AddFontLetterSet(
			windowMain, Preferences.InfoPlayer.GetPaddleName(), GetPosition("charaname_line") + new Vector2(0, 0.12f), new Vector2(1, 1), new Color(1, 1, 1, 1),
			new Vector2(0, 0),
			0.44f, true, true
			,UserInterfaceSortingOrderParts, 0
		);

		// スキル
		ConfigPaddle paddle = CommonController.PaddleDefine[Preferences.InfoPlayer.Get_PaddleEquipped()];
		for(int index = 0; index < 2; index ++) {
			// Skill slots whose id is 0 are skipped, leaving their array entries null.
			if(paddle.Skill[index] != 0) {
				Vector2 position = GetPosition("txt_skill0" + (index + 1) + "_bg");
				ConfigSkill skill = CommonController.SkillDefine[paddle.Skill[index]];
				characterSkillName[index] = AddFontLetterSet(
					windowMain, skill.Name, position + new Vector2(-1.25f, 0.26f), new Vector2(0.8f, 0.8f), new Color(1, 1, 1, 1),
					new Vector2(0, 0),
					0.44f, false, false
					,UserInterfaceSortingOrderParts, 0
				);
				characterSkillInstruction[index] = AddFontLetterSet(
					windowMain, skill.MakeInstruction2(Preferences.InfoPlayer.GetPaddleLevel(), false), position + new Vector2(0, -0.1f), new Vector2(1, 1), new Color(1, 1, 1, 1),
					new Vector2(0, 0),
					0.2f, true, true
					,UserInterfaceSortingOrderParts, 0
				);
			}
		}

		expMultiply = (SceneGameController.RoundBoostExpMultiply > 1);
		expMultiply0 = MakePartsGroup("expup01", "expup01");
		expMultiply1 = MakePartsGroup("expup02", "expup02");



		// Kept relative to window02a so Display can offset the bars from fixed defaults.
		expBar0PositionDefault = GetPosition("expbar01") - GetPosition("window02a");
		expBar1PositionDefault = GetPosition("expbar01", 1) - GetPosition("window02a");

		icon0 = MakePartsGroup(GetPosition("pf_icon"));
		userIcon = AddUserIcon(icon0, Preferences.InfoPlayer, icon0.Position, new Vector2(2.25f, 2.25f), UserInterfaceSortingOrderParts, 0);

		// The paddle icon sits below the player icon by the vertical gap between the two
		// turneffect parts, shifted 0.18 left.
		icon1 = MakePartsGroup(GetPosition("pf_icon") + new Vector2(-0.18f, (GetPosition("turneffect", 1).y - GetPosition("turneffect").y)));
		character = AddCharacter(icon1, Preferences.InfoPlayer.Get_PaddleEquipped(), 0, icon1.Position, Character.ScaleLoading, UserInterfaceSortingOrderParts, 0);

		levelUp0 = MakePartsGroup("lvup", "lvup");
		// The banners get 1000 added to their sorting order and start fully transparent until
		// their tasks run; the effects below also start transparent.
		levelUp0.AddSortingOrder(1000);
		levelUp0.SetColor(new Color(1, 1, 1, 0));
		levelUp1 = MakePartsGroup("lvup", 1, "lvup", 1);
		levelUp1.AddSortingOrder(1000);
		levelUp1.SetColor(new Color(1, 1, 1, 0));

		effect0 = MakePartsGroup("turneffect", "turneffect");
		effect0.SetColor(new Color(1, 1, 1, 0));
		effect1 = MakePartsGroup("turneffect", 1, "turneffect", 1);
		effect1.SetColor(new Color(1, 1, 1, 0));

		// Reset here so a newly built window starts the blink and the auto-close count from zero.
		characterTimer = 0;
		expMultiplyTimer = 0;

		CleanUp();

		Display();

	}

	/// <summary>
	/// Refreshes texts, percentages and bar positions from InfoPlayer. Example bar: scale 0.25 and
	/// full length 4 slide the bar 3 left of its default. Both bars use the full length of expbar01
	/// index 0.
	/// </summary>
	private void Display() {

		playerLevel.Change("Lv " + Preferences.InfoPlayer.Get_Level());
		paddleLevel.Change("Lv " + Preferences.InfoPlayer.GetPaddleLevel());

		playerExpRatio.SetDirect((int)(Preferences.InfoPlayer.GetPlayerExpScale() * 100));
		paddleExpRatio.SetDirect((int)(Preferences.InfoPlayer.GetPaddleExpScale() * 100));

		SetPosition("expbar01", new Vector2(expBar0PositionDefault.x - ((1 - Preferences.InfoPlayer.GetPlayerExpScale()) * GetExpBarLengthFull("expbar01")), expBar0PositionDefault.y));
		SetPosition("expbar01", 1, new Vector2(expBar1PositionDefault.x - ((1 - Preferences.InfoPlayer.GetPaddleExpScale()) * GetExpBarLengthFull("expbar01")), expBar1PositionDefault.y));

		if(expMultiply && expMultiply1.Enabled) {
			// (expMultiplyTimer / 10) & 1 alternates every 10 frames, swapping between expup02 and
			// expup03.
			expMultiply1.PartsList[0].ChangeSprite("TextureMap/expup0" + (((expMultiplyTimer / 10) & 1) + 2));
		}

	}

	/// <summary>
	/// Only the window and icons follow the argument; the banner and effect groups are always
	/// enabled (they start transparent), and the expup groups stay off until case 9 turns them on.
	/// </summary>
	private void SetEnabled(bool enabled) {
		windowMain.Enabled = enabled;
		icon0.Enabled = enabled;
		icon1.Enabled = enabled;
		levelUp0.Enabled = true;
		levelUp1.Enabled = true;
		effect0.Enabled = true;
		effect1.Enabled = true;
		expMultiply0.Enabled = false;
		expMultiply1.Enabled = false;
	}

	private void Open() {

		AddTaskSetOpenCenterWindow(windowMain);

		AddTaskSetOpenCenterItem(icon0);
		AddTaskSetOpenCenterItem(icon1);

	}

	private void Close() {

		// The icons and badges are reparented to the window before its close task is queued, so
		// they move with it.
		icon0.ChangeParent(windowMain);
		icon1.ChangeParent(windowMain);
		expMultiply0.ChangeParent(windowMain);
		expMultiply1.ChangeParent(windowMain);

		AddTaskSetCloseCenterWindow(windowMain);

	}

	/// <summary>
	/// Each call runs InitializeTask before queuing four steps, and case 9 may call it again on a
	/// later level-up while earlier steps are still pending.
	/// </summary>
	private void LevelUpMessage(TextureMapPartsGroup group) {
		
		group.InitializeTask();
		group.AddTask(new float[] {30, 0, 30, 2, 1, 1, 1.2f, 1.2f});
		group.AddTask(new float[] {20, 0, 30, 2, 0, 0, 0, 0.3f});
		group.AddTask(new float[] {50, 0, 10, 0, 1, 1, 1, 0, 1, 1, 1, 1});
		group.AddTask(new float[] {50, -30, 20, 0, 1, 1, 1, 1, 1, 1, 1, 0});

	}

	/// <summary>
	/// Same pattern as LevelUpMessage, with five steps for the turn effect.
	/// </summary>
	private void LevelUpEffect(TextureMapPartsGroup group) {
		
		group.InitializeTask();
		group.AddTask(new float[] {30, 0, 30, 2, 0, 0, 1, 1});
		group.AddTask(new float[] {50, 0, 10, 0, 1, 1, 1, 0, 1, 1, 1, 1});
		group.AddTask(new float[] {30, -30, 30, 2, 1, 1, 0, 0});
		group.AddTask(new float[] {50, -30, 10, 0, 1, 1, 1, 1, 1, 1, 1, 0});
		group.AddTask(new float[] {41, 0, 60, 0, -2, 1, 1});

	}

}
