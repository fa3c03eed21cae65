/*
 * Runs the round-over window as a small mode-driven state machine. Awake builds the window, the
 * navigator character and the retry and map buttons from the "W2" map. Update first opens them and
 * waits for the window's tasks to finish. It then animates the navigator and waits on pushed
 * state, closes everything, and calls Finish once the window's close tasks complete.
 */
using UnityEngine;
using System.Xml.Serialization;

public class RoundOver : UserInterface
{
    TextureMapPartsGroup windowMain;
    TextureMapPartsGroup naviCharacter;
    // ボタン
    TextureMapPartsGroup buttonRetry;
    TextureMapPartsGroup buttonMap;

    private void Awake()
    {
        Initialize();
        InitializeMap("W2");
        windowMain = MakePartsGroup("window02a", "window02a", "gameover_title");
        naviCharacter = MakePartsGroup("navico03", "navico03", "navico03");
        // This shifts the navico03 part by (0.04, 0.02) after the group is built.
        MovePosition("navico03", 0, new Vector2(0.04f, 0.02f));
        buttonRetry = MakePartsGroup("btn_retry", "btn_retry");
        buttonMap = MakePartsGroup("btn_map", "btn_map");

        CleanUp();
    }

    private void Start()
    {

    }

    private void Update()
    {
        // When pre-processing reports it has handled this frame, the mode logic and
        // ModePostProcess are both skipped.
        if (ModePreProcess())
            return;

        switch (Mode)
        {
            case 0:
                // ModeTimer is 0 only on the first frame of a mode, so the open tasks are queued
                // only once.
                if (ModeTimer == 0)
                {
                    SetEnabled(true);
                    Open();
                }
                // Only the main window's task is checked, and it gates the advance to mode 1.
                if (windowMain.CheckTaskCompleted())
                {
                    Mode++;
                }
                break;
            case 1:
                if (ModeTimer == 0)
                {
                    // Pushed state is reset when input starts, so earlier presses are not counted.
                    UserInterface.ResetPushed();
                    SetEnabled(true);
                }

                // This gives a 30-frame blink cycle: navico04 shows for timer values 15 to 24,
                // such as 45 to 54, and navico03 shows for the rest.
                if ((int)ModeTimer % 30 == 15)
                {
                    ChangePartsSprite("navico03", 0, "TextureMap/navico04");
                }
                if ((int)ModeTimer % 30 == 25)
                {
                    ChangePartsSprite("navico03", 0, "TextureMap/navico03");
                }
                if (!UserInterface.CheckPushed(0))
                {
                    Close();
                    Mode = 999;
                }
                break;
            case 999:
                // Finish waits until the main window's close task completes.
                if (windowMain.CheckTaskCompleted())
                {
                    Finish();
                }
                break;
        }

        ModePostProcess();
    }

    /// <summary>
    /// 操作可能かどうかを切り替えます
    /// </summary>
    /// <param name="enabled"></param>
    private void SetEnabled(bool enabled)
    {
        windowMain.Enabled = enabled;
        naviCharacter.Enabled = enabled;
        buttonRetry.Enabled = enabled;
        buttonMap.Enabled = enabled;
    }

    private void Open()
    {
        AddTaskSetOpenCenterWindow(windowMain);
        AddTaskSetOpenCenterWindow(naviCharacter);
        AddTaskSetOpenCenterDecideButtonBubble(buttonRetry, 210, 1, 1);
        AddTaskSetOpenCenterDecideButtonBubble(buttonMap, 220, 1, 1);
    }

    private void Close()
    {
        // The navigator is reparented to the window and gets no close task of its own, so it
        // closes along with the window.
        naviCharacter.ChangeParent(windowMain);
        AddTaskSetCloseCenterWindow(windowMain);
        AddTaskSetCloseCenterDecideButton(buttonRetry);
        AddTaskSetCloseCenterDecideButton(buttonMap);
    }
}
