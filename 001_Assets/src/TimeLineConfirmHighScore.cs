/*
 * Shows the popup that appears after a new high score, asking whether to post it to the timeline.
 * It uses the same Mode flow as the other timeline confirm popups: Awake builds the parts, mode 0
 * opens, mode 1 waits for the close button (410) or the get button (420), and 999 closes and
 * finishes. A guide character opens together with the window. While mode 1 waits, the character
 * swaps between two sprites and has tasks queued on a 60-tick cycle of ModeTimer. SetEnabled, Open
 * and Close must cover the same four groups, because each one is a separate group until Close
 * reparents it.
 */
using UnityEngine;

public class TimeLineConfirmHighScore : UserInterface
{
    private TextureMapPartsGroup black;
    private TextureMapPartsGroup windowMain;
    private FontLetterSet countRankingEnergy;
    private FontLetterSet dialogueMessage;
    private TextureMapPartsGroup naviCharacter;
    private TextureMapPartsGroup buttonClose;
    private TextureMapPartsGroup buttonGet;

    void Awake()
    {
        Initialize(false);
        InitializeMap("X");
        this.windowMain = this.MakePartsGroup("window06b", "window06b");
        this.AddPartsGroup(this.windowMain, "hiscore_img");
        this.dialogueMessage = this.AddFontLetterSet(this.windowMain, "ハイスコアを更新！\nタイムラインに投稿して友だちに知らせますか？", new Vector2(0f, -1.96f), new Vector2(0.9f, 0.9f), new Color(1f, 1f, 1f, 1f), new Vector2(0f, 0f), 0.3f, true, true, UserInterfaceSortingOrderParts, 0);
        // The guide character is its own group, so it has to be enabled, opened and reparented
        // alongside the window.
        this.naviCharacter = this.MakePartsGroup("navico01", "navico01", "navico01");
        this.MovePosition("navico01", 0, new Vector2(0.36f, 0.12f));
        this.buttonClose = this.MakePartsGroup("close_btn", "close_btn");
        this.buttonGet = this.MakePartsGroup("btn_infobg", "btn_infobg", "icon_S");
        this.ChangePartsSprite("icon_S", 0, "TextureParts/icon_S");
        // The reward figure shows MedalCountByTimeLinePost at an offset of (0.33, -0.01) from
        // btn_infobg, so it sits beside the icon on the get button.
        this.AddFigureSet2(this.buttonGet, (long)CommonController.MedalCountByTimeLinePost, (long)CommonController.MedalCountByTimeLinePost, 1L, 5, "{0:#,0}", true, this.GetPosition("btn_infobg") + new Vector2(0.33f, -0.01f), UserInterfaceSortingOrderParts);
        CleanUp();
        Fireworks.InitializePool();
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
                // The entry step of mode 0 runs when ModeTimer is zero: it enables every group and
                // queues the open tasks.
                if (ModeTimer == 0f)
                {
                    this.SetEnabled(true);
                    this.Open();
                }
                // Only windowMain's tasks are checked, so the mode advances once the window has
                // opened, whatever state the character or buttons are in.
                if (this.windowMain.CheckTaskCompleted())
                {
                    Mode++;
                }
                break;

            case 1:
                if (ModeTimer == 0f)
                {
                    // Earlier presses are cleared on entry, so only a press made after opening
                    // counts.
                    UserInterface.ResetPushed();
                    this.SetEnabled(true);
                }
                this.GenerateFireworks();
                // ModeTimer is truncated to an int and taken modulo 60, so this fires at ticks 20,
                // 80, 140 and so on; for example 80 % 60 = 20.
                if (((int)ModeTimer) % 60 == 20)
                {
                    // The guide's sprite is switched to navico02 and a task is queued with the
                    // values shown.
                    this.ChangePartsSprite("navico01", 0, "TextureMap/navico02");
                    this.naviCharacter.AddTask(new float[] { 22f, 0f, 0.24f, -0.02f });
                }
                // At ticks 45, 105 and so on, the sprite goes back to navico01 and a second task
                // is queued; its values use twice the y of the navico02 hit box.
                if (((int)ModeTimer) % 60 == 45)
                {
                    this.ChangePartsSprite("navico01", 0, "TextureMap/navico01");
                    this.naviCharacter.AddTask(new float[] { 23f, 0f, 6f, this.GetHit("navico02").y * 2f, 0.9f });
                }
                // Both buttons lead to the same closing mode; 410 and 420 are the ids assigned to
                // them in Open.
                if (UserInterface.CheckPushed(410))
                {
                    Mode = 999;
                }
                if (UserInterface.CheckPushed(420))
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
                    // The fireworks pool set up in Awake is released once the close animation has
                    // finished, and only then is Finish called.
                    Fireworks.FinishPool();
                    Finish();
                }
                break;
        }
        ModePostProcess();
    }

    private void SetEnabled(bool enabled)
    {
        this.windowMain.Enabled = enabled;
        this.naviCharacter.Enabled = enabled;
        this.buttonClose.Enabled = enabled;
        this.buttonGet.Enabled = enabled;
    }

    private void Open()
    {
        this.AddTaskSetOpenCenterWindow(this.windowMain);
        // The character is opened with the same window-open task as windowMain, so the two appear
        // together.
        this.AddTaskSetOpenCenterWindow(this.naviCharacter);
        this.AddTaskSetOpenCenterCancelButton(this.buttonClose, 410, 1, 1);
        this.AddTaskSetOpenCenterDecideButton(this.buttonGet, 420, 1, 1);
    }

    private void Close()
    {
        // The button and the character are parented under windowMain before the close tasks are
        // queued, so all three are grouped for the close.
        this.buttonClose.ChangeParent(this.windowMain);
        this.naviCharacter.ChangeParent(this.windowMain);
        this.AddTaskSetCloseCenterWindow(this.windowMain);
        this.AddTaskSetCloseCenterCancelButton(this.buttonClose);
        this.AddTaskSetCloseCenterDecideButton(this.buttonGet);
    }
}
