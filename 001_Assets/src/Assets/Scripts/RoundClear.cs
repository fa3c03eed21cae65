/*
 * Runs the round-clear results window. It shows the round score, adds three bonuses into it one
 * after another, counts up the medals earned, then offers retry and next buttons. Awake computes
 * each bonus from the round score and builds the layout from map W. Update drives the modes: open
 * (0), pause (1), count bonuses (2–3), count medals (4), show buttons (5), and close (999). When
 * EntryMode is not 0, it then saves the player data (1000, retried via 1001). As the score grows,
 * stars are awarded at each target and a new high score is flagged. Holding the mouse button
 * finishes the current count in one frame.
 */
using UnityEngine;


/// <summary>
/// ラウンドクリア
/// </summary>
public class RoundClear : UserInterface
{
    /// <summary>
    /// メインのウィンドウ
    /// </summary>
    private TextureMapPartsGroup windowMain;

    /// <summary>
    /// ウィンドウスター
    /// </summary>
    private TextureMapPartsGroup[] windowStar = new TextureMapPartsGroup[3];

    /// <summary>
    /// ステージクリアのタイトル
    /// </summary>
    private TextureMapPartsGroup stageClearTitle;

    /// <summary>
    /// ハイスコアのタイトル
    /// </summary>
    private TextureMapPartsGroup highScoreTitle;

    /// <summary>
    /// スコアのカウント
    /// </summary>
    private FigureSet2 scoreCount;

    /// <summary>
    /// ゴールドのカウント
    /// </summary>
    private FigureSet2 medalCount;

    /// <summary>
    /// スコアのメッセージ
    /// </summary>
    private FontLetterSet[] bonusMessage = new FontLetterSet[3];

    /// <summary>
    /// ボーナスのカウント
    /// </summary>
    private FigureSet2[] bonusCount = new FigureSet2[3];

    /// <summary>
    /// リトライ
    /// </summary>
    private TextureMapPartsGroup buttonRetry;

    /// <summary>
    /// ネクスト
    /// </summary>
    private TextureMapPartsGroup buttonNext;

    /// <summary>
    /// シンプルダイアログ
    /// </summary>
    private SimpleDialogue simpleDialogue;

    /// <summary>
    /// 表示されるスコアの最終値
    /// </summary>
    private long score;

    /// <summary>
    /// ボーナスを計算する段階でのスコア基数
    /// </summary>
    private long[] bonusBase = new long[3];

    /// <summary>
    /// ボーナスを計算する段階でのスコア
    /// </summary>
    private long[] bonus = new long[3];

    /// <summary>
    /// ボーナスの文字列
    /// </summary>
    private string[] bonusString = new string[] { "レベルボーナス", "タイムゲージボーナス", "スコアUPアイテムボーナス",};

    /// <summary>
    /// 一回の変動ステップ数
    /// </summary>
    private long step;

    /// <summary>
    /// 表示しているボーナスのシーケンス
    /// </summary>
    private int sequence;

    /// <summary>
    /// メダルの最終値
    /// </summary>
    private int medal;

    /// <summary>
    /// メダルの変動するステップ数
    /// </summary>
    private int medalStep;

	/// <summary>
	/// Awake
	/// </summary>
    private void Awake()
    {
        Initialize(false);
        InitializeMap("W");

        // score starts at the round score and grows as bonuses are counted in. The display, star
        // checks and high-score check all read it.
        score = SceneGameController.RoundScore;


        // Each bonus is stored twice: bonus[i] is the amount still to add, and bonusBase[i] is the
        // full amount. Update shows bonusBase minus bonus as the part already counted. Example: a
        // round score of 10000 with a level rate of 0.05 sets both to 500.
        bonusBase[0] = bonus[0] = (long)Mathf.Round(SceneGameController.RoundScore * ConfigPlayer.Score[Preferences.InfoPlayer.Get_Level()]);
        // The label shows the rate as a percent with one decimal: 0.125 * 1000 = 125, rounded,
        // divided by 10 = 12.5, giving （12.5%）.
        bonusString[0] = bonusString[0] + "（" + (Mathf.Round(ConfigPlayer.Score[Preferences.InfoPlayer.Get_Level()] * 1000) / 10) + "%）";

        // The second bonus scales the round score by the shield meter's ratio.
        bonusBase[1] = bonus[1] = (long)Mathf.Round(SceneGameController.RoundScore * SceneGameController.RoundMeterShield.GetRatio());

        // The third bonus scales the round score by the score-boost multiplier.
        bonusBase[2] = bonus[2] = (long)Mathf.Round(SceneGameController.RoundScore * SceneGameController.RoundBoostScoreMultiply);
        
        medal = 0;
        medalStep = 0;

        windowMain = MakePartsGroup("window06a", "window06a");
        AddPartsGroup(windowMain, "scorebg");
        AddPartsGroup(windowMain, "achievement_line");
        AddPartsGroup(windowMain, "icon_star_bg");
        AddPartsGroup(windowMain, "icon_star_a_base");
        AddPartsGroup(windowMain, "icon_star_b_base");
        AddPartsGroup(windowMain, "icon_star_c_base");
        AddPartsGroup(windowMain, "score_bg");
        AddPartsGroup(windowMain, "line");
        AddPartsGroup(windowMain, "line", 1);
        AddPartsGroup(windowMain, "line", 2);
        AddPartsGroup(windowMain, "item_num_bg");
        AddPartsGroup(windowMain, "icon_S");
        ChangePartsSprite("icon_S", 0, "TextureParts/icon_S", 0);
        MovePosition("icon_S", 0, new Vector2(0.25f, 0));

        stageClearTitle = MakePartsGroup("stageclear_title", "stageclear_title");
        highScoreTitle = MakePartsGroup("hiscore_title", "hiscore_title");
        windowStar[0] = MakePartsGroup("icon_star_a", "icon_star_a");
        windowStar[1] = MakePartsGroup("icon_star_b", "icon_star_b");
        windowStar[2] = MakePartsGroup("icon_star_c", "icon_star_c");

        //表示前に星を確認します
        for (int i = 0; i < 3; i++)
        {
            // Stars up to the count already earned for SceneGameController.RoundSet start visible.
            // The rest stay hidden until OpenStar reveals them.
            windowStar[i].Enabled = (i < Preferences.InfoPlayer.Get_RoundGetStar(SceneGameController.RoundSet)) ? true : false;
        }

        // The score display is capped at 99999999, the same cap Update applies to score.
        scoreCount = AddFigureSet2(windowMain, score, 99999999, 99999999, 6, "{0:#,0}", true, new Vector2(0, 0.74f), UserInterfaceSortingOrderParts, 0);

        float x1 = -2.31f;
        float y1 = 0f;
        float x2 = 2.3f;
        float y2 = y1 - 0.1f;
        // Rows step down by 0.5, and each count sits 0.1 below its label. Labels land at y 0, -0.5
        // and -1.0; counts at -0.1, -0.6 and -1.1.
        float gap = -0.5f;
        for (int i = 0; i < 3; i++)
        {
            bonusMessage[i] = AddFontLetterSet(windowMain, bonusString[i], new Vector2(x1, y1), new Vector2(0.9f, 0.9f), new Color(1, 1, 1, 1), new Vector2(0, 0), 0.3f, false, false, UserInterfaceSortingOrderParts, 0);
            // Each bonus count starts at 0, with bonus[i] as its limit.
            bonusCount[i] = AddFigureSet2(windowMain, 0, bonus[i], bonus[i], 0, "{0:#,0}", false, new Vector2(x2, y2), UserInterfaceSortingOrderParts, 0);
            y1 = y1 + gap;
            y2 = y2 + gap;
        }

        // The medal display starts at 0 and is raised in mode 4.
        medalCount = AddFigureSet2(windowMain, medal, 999999, 999999, 0, "{0:#,0}", true, new Vector2(0.27f, -1.96f), UserInterfaceSortingOrderParts, 0);

		buttonRetry = MakePartsGroup("btn_retry", "btn_retry");
		buttonNext = MakePartsGroup("btn_next", "btn_next");
		CleanUp();
	}

	/// <summary>
	/// スタート
	/// </summary>
    private void Start()
    {

    }

    /// <summary>
    /// 更新
    /// </summary>
    private void Update()
    {
        //スコアのどちらかに変数が設定されるだけでここに表示されますので、直接設定しても大丈夫です
        scoreCount.Set(score);
        for (int i = 0; i < 3; i++)
        {
            // Counts are refreshed on every frame before ModePreProcess, so they stay current even
            // on frames the mode machine skips.
            bonusCount[i].Set(bonusBase[i] - bonus[i]);
        }

        if (ModePreProcess())
        {
            return;
        }

        switch (Mode)
        {
            case 0:
                if (ModeTimer == 0)
                {
                    SetEnabled(true);
                    Open();
                }

                if (windowMain.CheckTaskCompleted())
                {
                    Mode++;
                }
                break;

            case 1:
                if (ModeTimer == 0)
                {
                    //星全体を見せる時間
                    UserInterface.ResetPushed();
                    // ResetPushed clears any earlier button state before the tally begins.
                    SetEnabled(true);
                }
                // The bonus tally starts once ModeTimer passes 30.
                if (ModeTimer > 30)
                {
                    Mode++;
                }
                break;

            case 2:
                // On entry, the per-frame step is the bonus spread over 60 frames, rounded down to
                // a multiple of 10, plus 7 so it is never 0. A bonus of 1234 gives 1234/60 = 20,
                // kept at 20, + 7 = 27, so it takes 46 frames. A bonus of 0 finishes on its first
                // frame.
                if (ModeTimer == 0)
                {
                    //ボーナスのカウントの一回の変動量
                    step = bonus[sequence] / 60 / 10 * 10 + 7;
                }
                if (Input.GetMouseButton(0))
                {
                    // Holding the mouse button sets the step to the whole remainder, so the bonus
                    // lands in one frame.
                    step = bonus[sequence];
                }

                //スコアを動かす
                long add = bonus[sequence];
                if (add > step)
                {
                    // The last step is cut to what remains, so bonus[sequence] reaches exactly 0.
                    add = step;
                }
                score = score + add;
                if (score > 99999999)
                {
                    // When the score hits the cap, the bonus is still reduced by the full amount,
                    // so the tally always finishes.
                    score = 99999999;
                }
                //ボーナスのスコアにきっちり最後を足します
                bonus[sequence] = bonus[sequence] - add;

                //完了条件→終わったら次のシーケンス
                if (bonus[sequence] == 0)
                {
                    Mode++;
                    // Sequences 0 and 1 go to mode 3 for the next bonus. After sequence 2, the
                    // extra increment skips ahead to the medal count in mode 4.
                    if (sequence == 2)
                    {
                        Mode++;
                    }
                }

                //星の確認を常にします
                CalculateStar();
                break;

            case 3:
                if (ModeTimer == 0)
                {
                    //次のボーナスへ
                    sequence++;
                    // Mode 3 only advances sequence and returns to mode 2. Mode 2's ModeTimer == 0
                    // entry then computes the step for the new bonus.
                    Mode -= 1;
                }
                break;

            case 4:
                // Medals use the same step formula: 150 medals gives 150/60 = 2, which becomes 0
                // after /10*10, + 7 = 7 per frame.
                if (ModeTimer == 0)
                {
                    //メダルのカウントの一回の変動量
                    medalStep = SceneGameController.RoundGetMedal / 60 / 10 * 10 + 7;
                }
                if (Input.GetMouseButton(0))
                {
                    medalStep = SceneGameController.RoundGetMedal;
                }

                //スコアを動かす
                int medalMove = SceneGameController.RoundGetMedal;
                if (medalMove > medalStep)
                {
                    // The last medal step is cut to what remains.
                    medalMove = medalStep;
                }
                medal += medalMove;
                medalCount.Set(medal);

                //メダルのスコアにきっちり最後を足します
                SceneGameController.RoundGetMedal = SceneGameController.RoundGetMedal - medalMove;

                //完了条件→終わったら次のシーケンス
                if (SceneGameController.RoundGetMedal == 0)
                {
                    Mode++;
                }
                break;

            case 5:
                //ボタン表示
                if (ModeTimer == 0)
                {
                    // The buttons open only after all bonuses and medals have been counted.
                    OpenButton();
                }

                //ボタン押下待ち
                if (!UserInterface.CheckPushed(0))
                {
                    Mode = 999;
				}
                break;

            case 999:
                //終わり
                if (ModeTimer == 0)
                {
                    // Close is queued once, on entry to mode 999.
                    Close();
                }

                if (windowMain.CheckTaskCompleted())
                {
                    //シングルの場合はここで即座に終了し、マルチの場合は試合終了を告げます
                    if (Preferences.EntryMode == 0)
                    {
                        Finish();
                    }
                    else
                    {

                        // Only the next button (320) advances the round. The round is held at
                        // RoundMap.AvailableRoundCountOnMap, and MaxRoundCleared is set when that
                        // cap is hit. Retry leaves the round unchanged.
                        if (UserInterface.CheckPushed(320))
                        {
                            Preferences.InfoPlayer.Set_Round(Preferences.InfoPlayer.Get_Round() + 1);
							if (Preferences.InfoPlayer.Get_Round() > RoundMap.AvailableRoundCountOnMap)
							{
								Preferences.InfoPlayer.Set_Round(RoundMap.AvailableRoundCountOnMap);
								GameInterfaceController.MaxRoundCleared = true;
							}
						}
                        // Moving on from 999 enters the save step, mode 1000.
                        Mode++;
                    }
                }
                break;


            case 1000:
                //セーブ開始のタスク
                if (ModeTimer == 0)
                {
                    // The player state is logged before UserSetData and logged again after
                    // PostUserSetData, so the two can be compared.
                    Debug.Log("InfoPlayer.Level " + Preferences.InfoPlayer.Get_Level());
                    Debug.Log("InfoPlayer.Exp " + Preferences.InfoPlayer.Get_Exp());
                    Debug.Log("InfoPlayer.PaddleLevel[Preferences.InfoPlayer.Get_PaddleEquipped()] " + Preferences.InfoPlayer.Get_PaddleLevel(Preferences.InfoPlayer.Get_PaddleEquipped()));
                    Debug.Log("InfoPlayer.PaddleExp[Preferences.InfoPlayer.Get_PaddleEquipped()] " + Preferences.InfoPlayer.Get_PaddleExp(Preferences.InfoPlayer.Get_PaddleEquipped()));
                    Debug.Log("SceneGameController.RoundScore " + SceneGameController.RoundScore);
                    Debug.Log("Preferences.InfoPlayer.RoundGetStar[Preferences.InfoPlayer.Get_Round()] " + Preferences.InfoPlayer.Get_RoundGetStar(Preferences.InfoPlayer.Get_Round()));
                    ServerAPIController.UserSetData();
                }
                if (ServerAPIController.Completed)
                {
                    ServerAPIController.PostUserSetData();
                    Debug.Log("->");
                    Debug.Log("InfoPlayer.Level " + Preferences.InfoPlayer.Get_Level());
                    Debug.Log("InfoPlayer.Exp " + Preferences.InfoPlayer.Get_Exp());
                    Debug.Log("InfoPlayer.PaddleLevel[Preferences.InfoPlayer.Get_PaddleEquipped()] " + Preferences.InfoPlayer.Get_PaddleLevel(Preferences.InfoPlayer.Get_PaddleEquipped()));
                    Debug.Log("InfoPlayer.PaddleExp[Preferences.InfoPlayer.Get_PaddleEquipped()] " + Preferences.InfoPlayer.Get_PaddleExp(Preferences.InfoPlayer.Get_PaddleEquipped()));
                    Debug.Log("SceneGameController.RoundScore " + SceneGameController.RoundScore);
                    Debug.Log("Preferences.InfoPlayer.RoundGetStar[Preferences.InfoPlayer.Get_Round()] " + Preferences.InfoPlayer.Get_RoundGetStar(Preferences.InfoPlayer.Get_Round()));

                    //送信完了なので終了
                    Finish();
                }
                // A failed or timed-out save goes to mode 1001, whose dialog sends the flow back
                // to resend the save.
                if (ServerAPIController.Error || ServerAPIController.TimeOut)
                {
                    //送信失敗でエラー表示へ
                    Mode++;
                }
                break;

            case 1001:
                //エラー表示
                if (ModeTimer == 0)
                {
                    simpleDialogue = SimpleDialogue.RequestErrorDialogue();
                }
                if (simpleDialogue == null)
                {
                    // After the error dialog closes, mode 1000 calls UserSetData again.
                    Mode--;
                }
                break;

        }
        ModePostProcess();

        //入ったときにライトになります
        if (Mode >= 1 && Mode <= 5)
        {
            // These checks run after ModePostProcess in modes 1 to 5, from the pause after opening
            // through the button wait.
            CheckHighScore();

            // When the integer part of GeneralTimer is divisible by 10, a light spawns over the
            // score background, sized to the current score width. Once the high-score title is
            // showing, it gets a light as well.
            if ((int)GeneralTimer % 10 == 0)
            {
                EffectLight.GenerateRandom(GetPosition("score_bg"), new Vector2(scoreCount.GetWidth() * 0.525f, 0.3f), UserInterfaceSortingOrderParts + 100, 0);
                if (highScoreTitle.Enabled)
                {
                    EffectLight.GenerateRandom(GetPosition("hiscore_title"), GetHit("hiscore_title"), UserInterfaceSortingOrderParts + 100, 0);
                }
            }
        }
    }

    /// <summary>
    /// ハイスコア確認
    /// </summary>
    private void CheckHighScore()
    {
        // This fires only once, because the title being enabled blocks repeats. Any score above
        // the registered high score sets HighScoreUpdated. The title and HighScoreUpdated2
        // additionally need a previous high score other than 0, so a first-ever score sets only
        // the first flag.
        if (!highScoreTitle.Enabled && score > GameInterfaceController.HighScoreRegist)
        {
            GameInterfaceController.HighScoreUpdated = true;
            if (GameInterfaceController.HighScoreRegist != 0)
            {
                GameInterfaceController.HighScoreUpdated2 = true;
                highScoreTitle.Enabled = true;
                highScoreTitle.AddTask(31, 0, 24, 30, 0.2f, 0);
            }
        }
    }

    /// <summary>
    /// 星の計算
    /// </summary>
    private void CalculateStar()
    {
        //獲得済みの星の数
        int star = Preferences.InfoPlayer.Get_RoundGetStar(Preferences.InfoPlayer.Get_Round());

        //未獲得の星について目標スコアに達したかを確認します
        for (int i = star; i < 3; i++)
        {
            // Targets are checked from the first unearned star, and the stored count rises by one
            // per hit. Example: holding 1 star, a score that passes target 1 but not target 2
            // raises the count to 2 and reveals star index 1.
            if (score >= SceneGameController.RoundScoreTarget[i])
            {
                Preferences.InfoPlayer.Set_RoundGetStar(Preferences.InfoPlayer.Get_Round(), Preferences.InfoPlayer.Get_RoundGetStar(Preferences.InfoPlayer.Get_Round()) + 1);
                // Stars earned during the tally open with no delay.
                OpenStar(i, 0);
            }
        }
    }

    /// <summary>
    /// 有効化
    /// </summary>
    /// <param name="enabled">有効かどうか</param>
    private void SetEnabled(bool enabled)
    {
        windowMain.Enabled = enabled;
        // max is the index of the last earned star. With 2 stars, stars 0 and 1 are enabled and
        // parented to the window; unearned stars are left as they are.
        int max = Preferences.InfoPlayer.Get_RoundGetStar(Preferences.InfoPlayer.Get_Round()) - 1;
        for (int i = 0; i < 3; i++)
        {
            if (max >= i)
            {
                windowStar[i].Enabled = enabled;
                windowStar[i].ChangeParent(windowMain);
            }
        }
        stageClearTitle.Enabled = enabled;
        medalCount.Enabled = enabled;
    }

    /// <summary>
    /// 開く
    /// </summary>
    private void Open()
    {
        AddTaskSetOpenCenterWindow(windowMain);
        // The stage-clear title gets its own task alongside the window's open task.
        stageClearTitle.AddTask(30, 0, 60, 4, 3, 3, 1.0f, 1.0f, 0);
    }

    /// <summary>
    /// スターを開く
    /// </summary>
    /// <param name="number">番号</param>
    /// <param name="wait">待ち時間</param>
    private void OpenStar(int number, int wait)
    {
        switch (number)
        {
            case 0:
                windowStar[0].Enabled = true;
                windowStar[0].AddTask(30, wait, 24, 2, 2.5f, 2.5f, 1.0f, 1.0f);
                break;
            case 1:
                windowStar[1].Enabled = true;
                windowStar[1].AddTask(30, wait, 24, 2, 2.5f, 2.5f, 1.0f, 1.0f);
                // Stars 1 and 2 each get a second task 20, with opposite first offsets of -0.5 and
                // 0.5.
                windowStar[1].AddTask(20, wait, 24, 2, -0.5f, 0, 0, 0);
                break;
            case 2:
                windowStar[2].Enabled = true;
                windowStar[2].AddTask(30, wait, 24, 2, 2.5f, 2.5f, 1.0f, 1.0f);
                windowStar[2].AddTask(20, wait, 24, 2, 0.5f, 0, 0, 0);
                break;
        }
    }

    /// <summary>
    /// ボタンを開く
    /// </summary>
    private void OpenButton()
    {
        buttonRetry.Enabled = enabled;
        buttonNext.Enabled = enabled;
        int mode = 1;
        // Below tutorial level 3, the retry button is greyed out and opened with mode 0 instead of
        // 1.
        if (Preferences.InfoPlayer.Get_TutorialLevel() < 3)
        {
            mode = 0;
            buttonRetry.PartsList[0].SetColor(new Color(0.5f, 0.5f, 0.5f, 1.0f));
        }
        // Retry registers id 310 and next registers id 320. The branch in mode 999 checks for 320.
        AddTaskSetOpenCenterDecideButton(buttonRetry, 310, 1, mode, 0);
        AddTaskSetOpenCenterDecideButton(buttonNext, 320, 1, 1, 0);
    }

    /// <summary>
    /// 閉じる
    /// </summary>
    private void Close()
    {
        // The titles and stars are reparented under the main window before its close task is
        // added. The two buttons get their own close tasks.
        stageClearTitle.ChangeParent(windowMain);
        highScoreTitle.ChangeParent(windowMain);
		for (int i = 0; i < 3; i++)
		{
			windowStar[i].ChangeParent(windowMain);
		}
		AddTaskSetCloseCenterWindow(windowMain);
        AddTaskSetCloseCenterDecideButton(buttonRetry);
        AddTaskSetCloseCenterDecideButton(buttonNext);
    }
}
