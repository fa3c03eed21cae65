/*
 * Shows a dimmed background, a message window and an OK button, then steps through a per-frame
 * mode machine: mode 0 opens the parts and waits for the window's open task, mode 1 waits for
 * button 4310, and mode 999 waits for the close task and then finishes. Awake builds every part
 * before Update uses them.
 */
using UnityEngine;

public class EnergyChargeResult : UserInterface
{
    private TextureMapPartsGroup black;
    private TextureMapPartsGroup windowMain;
    private FontLetterSet windowMessage;
    private TextureMapPartsGroup buttonOk;

    private void Awake()
    {
        Initialize(true);
        InitializeMap("PP2");

        black = MakePartsGroup("bg_black", "bg_black");

        windowMain = MakePartsGroup("window002", "window002");
        windowMessage = AddFontLetterSet(windowMain, "チャージが完了しました。", new Vector2(0.0f, 0.65f), new Vector2(1.1f, 1.1f), new Color(1.0f, 1.0f, 1.0f, 1.0f), new Vector2(0.0f, 0.0f), 0.44f, true, true, UserInterfaceSortingOrderParts, 0);

        buttonOk = MakePartsGroup("btn_OK", "btn_OK");

        CleanUp();
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (ModePreProcess()) return;
        switch (Mode)
        {
        case 0:
            // Opening runs only while ModeTimer is 0, so the open tasks are not queued again on
            // later frames of mode 0.
            if(ModeTimer == 0)
            {
                SetEnabled(true);
                Open();
            }
            if (windowMain.CheckTaskCompleted()) Mode++;
            break;
        case 1:
            if (UserInterface.CheckPushed(4310))
            {
                Close();
                // Mode 999 is where Update waits for the window's close task before calling
                // Finish.
                Mode = 999;
            }
            break;
        case 999:
            if (windowMain.CheckTaskCompleted()) Finish();
            break;
        }
        ModePostProcess();
    }

    private void SetEnabled(bool enabled)
    {
        black.Enabled = enabled;
        windowMain.Enabled = enabled;
        buttonOk.Enabled = enabled;
    }

    private void Open()
    {
        AddTaskSetOpenFade(black);
        AddTaskSetOpenCenterWindow(windowMain);
        // The id 4310 must match the one checked in Update, or mode 1 never ends.
        AddTaskSetOpenCenterDecideButton(buttonOk, 4310, 1, 1, 0);
    }

    private void Close()
    {
        AddTaskSetCloseFade(black);
        AddTaskSetCloseCenterWindow(windowMain);
        // The button gets no close task of its own; it is moved under windowMain instead.
        buttonOk.ChangeParent(windowMain);
    }
}
