/*
 * Shows the notice that EP was returned to the sender. At Awake it takes the mail from
 * ReturnConfirm's static CurrentMail, so that value must still be set when this component wakes.
 * Awake builds the whole window from layout G6. Update opens the window (mode 0), waits for OK
 * button 5010 (mode 1), then plays the close animation and finishes (999). It makes no server
 * calls and does not report back to a list.
 */
using UnityEngine;

/// <summary>
/// 送り返したリザルト
/// </summary>
public class ReturnResult : UserInterface
{
    /// <summary>
    /// 対象のメール
    /// </summary>
    private Mail currentMail;

    /// <summary>
    /// 暗幕
    /// </summary>
    private TextureMapPartsGroup black;

    /// <summary>
    /// ウィンドウメイン
    /// </summary>
    private TextureMapPartsGroup windowMain;

    /// <summary>
    /// ウィンドウメッセージ
    /// </summary>
    private FontLetterSet windowMessage;

    /// <summary>
    /// Okボタン
    /// </summary>
    private TextureMapPartsGroup buttonOk;

    private Mail mail;


    /// <summary>
    /// Awake
    /// </summary>
    private void Awake()
    {
        Initialize(true);
        InitializeMap("G6");
        // The mail is read once here, so later changes to ReturnConfirm.CurrentMail do not affect
        // the text already built.
        currentMail = ReturnConfirm.CurrentMail;
        black = MakePartsGroup("bg_black", "bg_black");
        windowMain = MakePartsGroup("window01a", "window01a");
        windowMessage = AddFontLetterSet(windowMain, "\u00076" + FontLetterSet.FormatByWidth(currentMail.SenderName, 1.1f, 4.5f, 1f) + "\u00077さんに\nEPをお返ししました。", GetPosition("G6_text"), new Vector2(1.1f, 1.1f), new Color(1, 1, 1, 1), new Vector2(), 0.44f, true, true, UserInterfaceSortingOrderParts, 0);
        buttonOk = MakePartsGroup("btn_OK", "btn_OK");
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
                    // The OK button is not polled until the open tasks on the main window have
                    // completed.
                    Mode++;
                }
                break;

            case 1:
                //ボタン選択を待ちます
                if (UserInterface.CheckPushed(5010))
                {
                    // 5010 is the id registered for the OK button in Open.
                    Mode = 999;
                }
                break;

            case 999:
                if (ModeTimer == 0)
                {
                    Close();
                }

                if (windowMain.CheckTaskCompleted())
                {
                    // Finish waits until the main window's close tasks are done.
                    Finish();
                }
                break;
        }

        ModePostProcess();
    }

    /// <summary>
    /// 有効化
    /// </summary>
    /// <param name="enabled">有効かどうか</param>
    private void SetEnabled(bool enabled)
    {
        black.Enabled = enabled;
        windowMain.Enabled = enabled;
        buttonOk.Enabled = enabled;
    }

    /// <summary>
    /// 開く
    /// </summary>
    private void Open()
    {
        AddTaskSetOpenFade(black);
        AddTaskSetOpenCenterWindow(windowMain);
        AddTaskSetOpenCenterDecideButton(buttonOk, 5010, 1, 1, 0);
    }

    /// <summary>
    /// 閉じる
    /// </summary>
    private void Close()
    {
        AddTaskSetCloseFade(black);
        AddTaskSetCloseCenterWindow(windowMain);
        // The OK button is reparented under the main window, and no separate close task is added
        // for it.
        buttonOk.ChangeParent(windowMain);
    }
}
