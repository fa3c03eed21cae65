/*
 * Shows the popup that appears after a checkpoint is passed. Awake builds it once, and Update then
 * steps through Mode: it opens in mode 0, waits for a button in mode 1, closes in 999 and then
 * calls Finish. When ServerAPIController.LineLoginType is 0, the popup adds a get button showing
 * CommonController.MedalCountByTimeLinePost and a longer message about posting to the timeline;
 * otherwise it has only the close button. Awake, SetEnabled, Open and Close all repeat the same
 * LineLoginType test, so they must stay in agreement, because buttonGet is never assigned when the
 * value is nonzero. The Fireworks pool is set up in Awake and released just before Finish.
 */
using UnityEngine;

public class TimeLineConfirmCheckPoint : UserInterface
{
    private TextureMapPartsGroup windowMain;
    private FontLetterSet dialogueMessage0;
    private FontLetterSet dialogueMessage1;
    private TextureMapPartsGroup buttonClose;
    private TextureMapPartsGroup buttonGet;

    void Awake()
    {
        Initialize(false);
        InitializeMap("P2K");
        this.windowMain = this.MakePartsGroup("window004", "window004");
        this.dialogueMessage0 = this.AddFontLetterSet(this.windowMain, "カンバンを通過しました！", new Vector2(0f, 0.7f), new Vector2(1.1f, 1.1f), new Color(1f, 1f, 1f, 1f), new Vector2(0f, 0f), 0.3f, true, true, UserInterfaceSortingOrderParts, 0);
        // Only login type 0 gets the timeline question, the reward button and its medal figure;
        // the other branch uses the shorter message alone.
        if (ServerAPIController.LineLoginType == 0)
        {
            this.dialogueMessage1 = this.AddFontLetterSet(this.windowMain, "報酬はメッセージボックスにお送りします。\nタイムラインに投稿して友だちに知らせますか？", new Vector2(0f, -0.3f), new Vector2(0.9f, 0.9f), new Color(1f, 1f, 1f, 1f), new Vector2(0f, 0f), 0.4f, true, true, UserInterfaceSortingOrderParts, 0);
            this.buttonGet = this.MakePartsGroup("btn_infobg", "btn_infobg", "icon_S");
            this.ChangePartsSprite("icon_S", 0, "TextureParts/icon_S");
            // The medal figure is placed relative to the btn_infobg part, offset by (0.33, -0.01),
            // so it lands beside the button's icon.
            this.AddFigureSet2(this.buttonGet, (long)CommonController.MedalCountByTimeLinePost, (long)CommonController.MedalCountByTimeLinePost, 1L, 5, "{0:#,0}", true, this.GetPosition("btn_infobg") + new Vector2(0.33f, -0.01f), UserInterfaceSortingOrderParts);
        }
        else
        {
            this.dialogueMessage1 = this.AddFontLetterSet(this.windowMain, "報酬はメッセージボックスにお送りします。", new Vector2(0f, -0.3f), new Vector2(0.9f, 0.9f), new Color(1f, 1f, 1f, 1f), new Vector2(0f, 0f), 0.4f, true, true, UserInterfaceSortingOrderParts, 0);
        }
        this.buttonClose = this.MakePartsGroup("close_btn", "close_btn");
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
                // A ModeTimer of zero is treated as the entry step of each mode, so this setup
                // runs once rather than every frame.
                if (ModeTimer == 0f)
                {
                    this.SetEnabled(true);
                    this.Open();
                }
                // Mode advances only once the window's open tasks have all completed, so no input
                // is read while the window is still animating.
                if (this.windowMain.CheckTaskCompleted())
                {
                    Mode++;
                }
                break;

            case 1:
                if (ModeTimer == 0f)
                {
                    // Push state is cleared on entry, so a press made during the opening animation
                    // is not read as a choice.
                    UserInterface.ResetPushed();
                    this.SetEnabled(true);
                }
                this.GenerateFireworks();
                // 410 is the id given to the close button in Open and 420 the id given to the get
                // button; here both simply lead to the closing mode.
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
                    // The pool is released only after the close animation has completed, which
                    // matches the InitializePool call in Awake.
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
        this.buttonClose.Enabled = enabled;
        if (ServerAPIController.LineLoginType == 0)
        {
            this.buttonGet.Enabled = enabled;
        }
    }

    private void Open()
    {
        this.AddTaskSetOpenCenterWindow(this.windowMain);
        this.AddTaskSetOpenCenterCancelButton(this.buttonClose, 410, 1, 1);
        // The same login-type test as in Awake, since buttonGet is null when the button was never
        // built.
        if (ServerAPIController.LineLoginType == 0)
        {
            this.AddTaskSetOpenCenterDecideButton(this.buttonGet, 420, 1, 1);
        }
    }

    private void Close()
    {
        // The close button is parented under windowMain before the close tasks are queued, so it
        // is grouped with the window for the closing step.
        this.buttonClose.ChangeParent(this.windowMain);
        this.AddTaskSetCloseCenterWindow(this.windowMain);
        this.AddTaskSetCloseCenterCancelButton(this.buttonClose);
        if (ServerAPIController.LineLoginType == 0)
        {
            this.AddTaskSetCloseCenterDecideButton(this.buttonGet);
        }
    }
}
