/*
 * Shows the level-up popup. It lists the bonuses of the new level (a percentage taken from
 * ConfigPlayer.Score, one crystal, and energy and ranking energy refilled to MAX) and asks whether
 * to post the level to the timeline. Awake builds all the parts once and removes the
 * ranking-energy row for players below the round threshold. Update then runs the shared Mode flow:
 * mode 0 opens, mode 1 waits for button 410 or 420, and 999 closes and calls Finish. The guide
 * character is parented under windowMain as soon as it is created, so Open and Close only need to
 * handle the window and the two buttons.
 */
using UnityEngine;

public class TimeLineConfirmLevelUp : UserInterface
{
    private TextureMapPartsGroup black;
    private TextureMapPartsGroup windowMain;
    private FontLetterSet countLevel;
    private FontLetterSet countCrystal;
    private FontLetterSet countEnergy;
    private FontLetterSet countRankingEnergy;
    private FontLetterSet dialogueMessage;
    private TextureMapPartsGroup naviCharacter;
    private TextureMapPartsGroup buttonClose;
    private TextureMapPartsGroup buttonGet;

    void Awake()
    {
        Initialize(false);
        InitializeMap("Y");
        this.windowMain = this.MakePartsGroup("window06b", "window06b");
        this.AddPartsGroup(this.windowMain, "lvup", "lvup_result_bg");
        // Three icon_S slots (0 to 2) are added to the window for the bonus rows; the get button
        // later uses slot 3.
        this.AddPartsGroup(this.windowMain, "lvup_result_lvbonus", "icon_S", 2);
        // Slots 0, 1 and 2 are given the icon_S sprite variants 1, 2 and 3, one for each bonus
        // row.
        this.ChangePartsSprite("icon_S", 0, "TextureParts/icon_S", 1);
        this.ChangePartsSprite("icon_S", 1, "TextureParts/icon_S", 2);
        this.ChangePartsSprite("icon_S", 2, "TextureParts/icon_S", 3);
        // The level bonus is the difference between the Score entries for the current level and
        // the level before, shown as a percentage to one decimal place. For example, 1.15 - 1.10 =
        // 0.05; 0.05 × 1000 = 50, rounded stays 50, and 50 / 10 gives "+ 5%". The code expects a
        // level of at least 1, because it also reads the Score entry at index level - 1.
        this.countLevel = this.AddFontLetterSet(this.windowMain, "+ " + (Mathf.Round((ConfigPlayer.Score[Preferences.InfoPlayer.Get_Level()] - ConfigPlayer.Score[Preferences.InfoPlayer.Get_Level() - 1]) * 1000f) / 10f) + "%", this.GetPosition("icon_S", 0) + new Vector2(0.8f, 0.94f), new Vector2(1.2f, 1.2f), new Color(0.85f, 1f, 1f, 1f), new Vector2(0f, 0f), 0f, false, true, UserInterfaceSortingOrderParts, 0);
        // The crystal and energy rows use fixed text and are placed at the same offset from their
        // own icons.
        this.countCrystal = this.AddFontLetterSet(this.windowMain, "+ 1", this.GetPosition("icon_S", 0) + new Vector2(0.8f, 0.02f), new Vector2(1.2f, 1.2f), new Color(0.85f, 1f, 1f, 1f), new Vector2(0f, 0f), 0f, false, true, UserInterfaceSortingOrderParts, 0);
        this.countEnergy = this.AddFontLetterSet(this.windowMain, "+ MAX", this.GetPosition("icon_S", 1) + new Vector2(0.8f, 0.02f), new Vector2(1.2f, 1.2f), new Color(0.85f, 1f, 1f, 1f), new Vector2(0f, 0f), 0f, false, true, UserInterfaceSortingOrderParts, 0);
        this.countRankingEnergy = this.AddFontLetterSet(this.windowMain, "+ MAX", this.GetPosition("icon_S", 2) + new Vector2(0.8f, 0.02f), new Vector2(1.2f, 1.2f), new Color(0.85f, 1f, 1f, 1f), new Vector2(0f, 0f), 0f, false, true, UserInterfaceSortingOrderParts, 0);
        // The new level number is built into the message when the popup is created, so the message
        // shows the level as it was at that moment.
        this.dialogueMessage = this.AddFontLetterSet(this.windowMain, "レベル " + Preferences.InfoPlayer.Get_Level() + " になりました！\nタイムラインに投稿して友だちに知らせますか？", new Vector2(0f, -1.96f), new Vector2(0.9f, 0.9f), new Color(1f, 1f, 1f, 1f), new Vector2(0f, 0f), 0.3f, true, true, UserInterfaceSortingOrderParts, 0);
        // 0x15 is round 21. Unless DebugDevelopment is set, a player who has cleared fewer rounds
        // (for example 20) loses the ranking-energy text and its icon slot 2.
        if (!CommonController.DebugDevelopment && (Preferences.InfoPlayer.GetClearedRound() < 0x15))
        {
            this.countRankingEnergy.Finish();
            this.RemovePartsGroup(this.windowMain, "icon_S", 2);
        }
        this.naviCharacter = this.MakePartsGroup("nathia_typeA", "nathia_typeA", "nathia_typeA");
        // The character is parented under the window from the start, so it opens and closes with
        // windowMain and SetEnabled is its only separate handling.
        this.naviCharacter.ChangeParent(this.windowMain);
        this.buttonClose = this.MakePartsGroup("close_btn", "close_btn");
        // The get button's icon is slot 3, the slot after the three bonus icons, and it gets the
        // base icon_S sprite.
        this.buttonGet = this.MakePartsGroup("btn_infobg", "btn_infobg", "icon_S", 3);
        this.ChangePartsSprite("icon_S", 3, "TextureParts/icon_S");
        // The medal figure for the timeline reward sits at (0.33, -0.01) from btn_infobg, next to
        // the button's icon.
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
                if (ModeTimer == 0f)
                {
                    this.SetEnabled(true);
                    this.Open();
                }
                // The mode advances once windowMain's open tasks have completed.
                if (this.windowMain.CheckTaskCompleted())
                {
                    Mode++;
                }
                break;

            case 1:
                if (ModeTimer == 0f)
                {
                    // Pushes made before this point are cleared, so only presses after the window
                    // has opened are counted.
                    UserInterface.ResetPushed();
                    this.SetEnabled(true);
                }
                this.GenerateFireworks();
                // 410 is the close button and 420 the get button, as set in Open; both lead to
                // closing.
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
                    // The fireworks pool set up in Awake is released once the window has finished
                    // closing.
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
        this.AddTaskSetOpenCenterCancelButton(this.buttonClose, 410, 1, 1);
        this.AddTaskSetOpenCenterDecideButton(this.buttonGet, 420, 1, 1);
    }

    private void Close()
    {
        // The close button is moved under the window before the close tasks are queued; the
        // character is already there from Awake.
        this.buttonClose.ChangeParent(this.windowMain);
        this.AddTaskSetCloseCenterWindow(this.windowMain);
        this.AddTaskSetCloseCenterCancelButton(this.buttonClose);
        this.AddTaskSetCloseCenterDecideButton(this.buttonGet);
    }
}
