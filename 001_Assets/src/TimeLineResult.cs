/*
 * Posts a result to the timeline and reports the reward. The static Type must be set to
 * TypeLevelUp (1), TypeHighScore (6) or TypeCheckPoint (4) before this object is created, because
 * Awake and mode 10 both read it. Update runs a chain of modes. Mode 0 shows a SimpleConfirm and
 * ends if the player declines. Mode 10 sends the post, and mode 12 creates the reward mail. Mode
 * 11 follows a failed post and mode 13 a failed mail; each shows an error dialogue and then steps
 * back one mode to try again. Mode 100 opens the completion window, 101 waits for OK (510), and
 * 999 closes and finishes.
 */
using System;
using UnityEngine;

public class TimeLineResult : UserInterface
{
    public const int TypeLevelUp = 1;
    public const int TypeHighScore = 6;
    public const int TypeCheckPoint = 4;
    /// <summary>
    /// Set by the caller before the prefab is created; its value picks the medal count in Awake and
    /// the post contents in mode 10.
    /// </summary>
    public static int Type;
    private TextureMapPartsGroup windowMain;
    private FontLetterSet windowMessage0;
    private FontLetterSet windowMessage1;
    private FontLetterSet messageInstruction;
    private FigureSet2 itemCount;
    private TextureMapPartsGroup buttonOk;
    private int medalCount;
    private SimpleDialogue simpleDialogue;
    private SimpleConfirm simpleConfirm;

    void Awake()
    {
        Initialize(true);
        InitializeMap("X2");
        // All three known types use the same medal count; any other Type leaves medalCount at 0.
        switch (Type)
        {
            case 1:
                this.medalCount = CommonController.MedalCountByTimeLinePost;
                break;

            case 6:
                this.medalCount = CommonController.MedalCountByTimeLinePost;
                break;

            case 4:
                this.medalCount = CommonController.MedalCountByTimeLinePost;
                break;
        }
        this.windowMain = this.MakePartsGroup("window002", "window002");
        this.AddPartsGroup(this.windowMain, "icon_S");
        this.ChangePartsSprite("icon_S", 0, "TextureParts/icon_S");
        this.windowMessage0 = this.AddFontLetterSet(this.windowMain, "タイムラインへの投稿が完了しました。", this.GetPosition("X2_text"), new Vector2(1.1f, 1.1f), new Color(1f, 1f, 1f, 1f), new Vector2(), 0f, true, true, UserInterfaceSortingOrderParts, 0);
        // The leading spaces leave room at the start of the line for the medal icon, which is
        // placed there just below.
        string text = "    を" + this.medalCount + "枚お送りします。";
        this.windowMessage1 = this.AddFontLetterSet(this.windowMain, text, this.GetPosition("X2_text", 1), new Vector2(1.1f, 1.1f), new Color(1f, 1f, 1f, 1f), new Vector2(), 0f, true, true, UserInterfaceSortingOrderParts, 0);
        // The icon is moved to the left edge of the centred message: its x is the text's centre
        // minus half the text width. For example, text centred at x 0 with width 3 puts the icon
        // at -1.5, on the same y as the text.
        this.SetPosition("icon_S", new Vector2(this.windowMessage1.Position.x - (FontLetterSet.GetWidth(text) / 2f), this.windowMessage1.Position.y));
        this.buttonOk = this.MakePartsGroup("btn_OK", "btn_OK");
        CleanUp();
    }

    void Start()
    {
    }

    void Update()
    {
        if (ModePreProcess())
        {
            return;
        }
        switch (Mode)
        {
            case 0:
                if (ModeTimer == 0f)
                {
                    // The static message and black flag are set before the prefab is created, so
                    // the new SimpleConfirm can pick them up.
                    SimpleConfirm.Message = "この結果を友だちに知らせますか？";
                    SimpleConfirm.BlackEnable = false;
                    GameObject obj2 = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefab/SimpleConfirmPrefab"));
                    this.simpleConfirm = obj2.GetComponent<SimpleConfirm>();
                }
                // A destroyed Unity object compares equal to null, so this branch runs once the
                // confirm object has removed itself; on the entry frame the reference was just
                // assigned and is not null. Its static Accept value then chooses between posting
                // and ending.
                if (this.simpleConfirm == null)
                {
                    if (SimpleConfirm.Accept)
                    {
                        Mode = 10;
                    }
                    else
                    {
                        Finish();
                    }
                }
                break;

            case 10:
                if (ModeTimer == 0f)
                {
                    // The loading indicator is forced on for the whole request and is reset only
                    // when mode 100 starts.
                    Loading.ForceOn();
                    switch (Type)
                    {
                        case 1:
                            ServerAPIController.LineTimeLinePost(1, "" + Preferences.InfoPlayer.Get_Level(), "");
                            break;

                        case 6:
                            // For a high score, an ordinary stage posts "ステージ" plus RoundSet and
                            // that round's high score, while the ranking stage posts its own label
                            // and the ranking high score.
                            if (!CommonController.IsRankingRound)
                            {
                                ServerAPIController.LineTimeLinePost(6, "ステージ" + SceneGameController.RoundSet, "" + Preferences.InfoPlayer.Get_RoundHighScore(SceneGameController.RoundSet));
                                break;
                            }
                            ServerAPIController.LineTimeLinePost(6, "ランキングステージ", "" + Preferences.InfoPlayer.Get_RankingHighScore());
                            break;

                        case 4:
                            ServerAPIController.LineTimeLinePost(4, "カンバン", "クリスタル");
                            break;
                    }
                }
                // On success the post is finished off and Mode jumps by 2 to 12, past the error
                // mode 11.
                if (ServerAPIController.Completed)
                {
                    ServerAPIController.PostLineTimeLinePost();
                    Mode += 2;
                }
                // An error or timeout goes to mode 11, which shows an error dialogue.
                if (ServerAPIController.Error || ServerAPIController.TimeOut)
                {
                    Mode++;
                }
                break;

            case 11:
                if (ModeTimer == 0f)
                {
                    this.simpleDialogue = SimpleDialogue.RequestErrorDialogue();
                }
                if (this.simpleDialogue == null)
                {
                    // Once the error dialogue has closed, the mode goes back to 10, so the post is
                    // sent again; the player has no way to give up from here.
                    Mode--;
                }
                break;

            case 12:
                if (ModeTimer == 0f)
                {
                    Loading.ForceOn();
                    // Creates the reward mail for CommonController.MedalCountByTimeLinePost
                    // medals; the other arguments are passed as they are.
                    ServerAPIController.MailCreateData(0, 0x68, 2, CommonController.MedalCountByTimeLinePost);
                }
                if (ServerAPIController.Completed)
                {
                    ServerAPIController.PostMailCreateData();
                    // Mail creation succeeded, so the completion window is shown next.
                    Mode = 100;
                }
                if (ServerAPIController.Error || ServerAPIController.TimeOut)
                {
                    Mode++;
                }
                break;

            case 13:
                if (ModeTimer == 0f)
                {
                    this.simpleDialogue = SimpleDialogue.RequestErrorDialogue();
                }
                if (this.simpleDialogue == null)
                {
                    // After an error, the mode steps back to 12 and the mail request is sent
                    // again.
                    Mode--;
                }
                break;

            case 100:
                if (ModeTimer == 0f)
                {
                    UserInterface.ResetPushed();
                    // The loading indicator turned on in modes 10 and 12 is cleared before the
                    // window opens.
                    Loading.ForceReset();
                    this.SetEnabled(true);
                    this.Open();
                }
                if (this.windowMain.CheckTaskCompleted())
                {
                    Mode++;
                }
                break;

            // 0x65 is 101, which is reached from 100 by Mode++ once the window has finished
            // opening; it waits for the OK button's id 510.
            case 0x65:
                if (UserInterface.CheckPushed(510))
                {
                    Mode = 999;
                }
                break;

            case 999:
                if (ModeTimer == 0f)
                {
                    this.Close();
                }
                if (this.windowMain.CheckTaskCompleted())
                {
                    Finish();
                }
                break;
        }
        ModePostProcess();
    }

    private void SetEnabled(bool enabled)
    {
        this.windowMain.Enabled = enabled;
        this.buttonOk.Enabled = enabled;
    }

    private void Open()
    {
        this.AddTaskSetOpenCenterWindow(this.windowMain);
        this.AddTaskSetOpenCenterDecideButton(this.buttonOk, 510, 1, 1);
    }

    private void Close()
    {
        this.AddTaskSetCloseCenterWindow(this.windowMain);
        this.buttonOk.ChangeParent(this.windowMain);
    }
}
