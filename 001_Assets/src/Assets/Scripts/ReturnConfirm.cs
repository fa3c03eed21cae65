/*
 * Shows a confirm dialog for a received EP mail and, if the player agrees, returns EP to the
 * sender. The caller must set the static Parent, CurrentMail and UnitNumber first. Update then
 * steps through numbered modes: mark the mail read and grant its reward (0), open the window
 * (100), wait for a button (101), create the return mail (102), message the sender (104), reload
 * the player's data (900) and close (999). Each server mode polls ServerAPIController's Completed,
 * Error and TimeOut flags. A failure moves to the mode one above, which shows an error dialog and
 * then steps back to resend the request.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 送り返すことを確認するウィンドウ
/// </summary>
public class ReturnConfirm : UserInterface
{
    /// <summary>
    /// 入る親
    /// </summary>
    public static MailList Parent;

    /// <summary>
    /// 対象のメール
    /// </summary>
    public static Mail CurrentMail;

    /// <summary>
    /// 番号
    /// </summary>
    public static int UnitNumber;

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

    /// <summary>
    /// 閉じるボタン
    /// </summary>
    private TextureMapPartsGroup buttonClose;

    /// <summary>
    /// シンプルダイアログ
    /// </summary>
    private SimpleDialogue simpleDialogue;



    /// <summary>
    /// Awake
    /// </summary>
    private void Awake()
    {
        Initialize(true);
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
        // When ModePreProcess ends the frame early, ModePostProcess is not reached either.
        if (ModePreProcess())
        {
            return;
        }

        switch (Mode)
        {
            case 0:
                // Each mode sends its request when ModeTimer is 0 and only polls the result on
                // later frames.
                if (ModeTimer == 0)
                {
                    //読んでいないのならば読みます
                    ServerAPIController.MailReadData(CurrentMail);
                }
                // The reward is granted and the mail marked processed before the window opens, so
                // the reward stands even if the player then cancels.
                if (ServerAPIController.Completed)
                {
                    ServerAPIController.PostMailReadData(CurrentMail);
                    CurrentMail.AddReward();
                    CurrentMail.Processed = true;
                    Mode = 100;
                }
                // A failed or timed-out read goes to mode 1 to show the error.
                if (ServerAPIController.Error || ServerAPIController.TimeOut)
                {
                    Mode++;
                }
                break;

            case 1:
                //エラー表示
                if (ModeTimer == 0)
                {
                    simpleDialogue = SimpleDialogue.RequestErrorDialogue();
                }
                // A null simpleDialogue is taken to mean the error dialog has closed. Stepping
                // back to mode 0 resends the read request.
                if (simpleDialogue == null)
                {
                    Mode--;
                }
                break;

            case 100:
                if (ModeTimer == 0)
                {
                    InitializeWindow();
                    SetEnabled(true);
                    Open();
                }

                // Buttons are only polled after the main window's open tasks have finished.
                if (windowMain.CheckTaskCompleted())
                {
                    Mode++;
                }
                break;

            case 101:
                //ボタン選択を待ちます
                if (UserInterface.CheckPushed(4810))
                {
                    // Cancel (button 4810, registered in Open) goes straight to closing and skips
                    // the player-data reload in mode 900.
                    Mode = 999;
                }
                if (UserInterface.CheckPushed(4820))
                {
                    // The return button (4820) starts the send sequence in mode 102.
                    Mode++;
                }
                break;

            case 102:
                //送信側の送信ができるかを確認
                if (ModeTimer == 0)
                {
                    // The loading indicator is forced on for each server round trip. It is only
                    // reset at mode 999.
                    Loading.ForceOn();

                    //メール作成をします
                    ServerAPIController.MailCreateData(CurrentMail.SenderId, Mail.SendKindReceiveEpUnreturnable, Mail.GetKindEp, CommonController.ReceiveEnergyPoint);
                }

                if (ServerAPIController.Completed)
                {
                    // On success the result is applied locally. If the sender is in the friend
                    // index, a social event is also reported before moving on.
                    ServerAPIController.PostMailCreateData();

                    //送信するとグロウシーソーシャルイベントを取得します
                    if (ServerAPIController.SACGameFriendIndex.ContainsKey(CurrentMail.SenderId)) ServerAPIController.GrowthySocial("6", Preferences.InfoPlayer.Get_LineMid(), "" + Preferences.InfoPlayer.GetClearedRound(), ServerAPIController.SACGameFriendIndex[CurrentMail.SenderId].Get_LineMid(), ServerAPIController.MakeGrowthyTimeNow());

                    // Success jumps past the create-mail error mode 103 straight to messaging in
                    // 104.
                    Mode = 104;
                }

                if (ServerAPIController.Error || ServerAPIController.TimeOut)
                {
                    Mode++;
                }
                break;

            case 103:
                //エラー表示
                if (ModeTimer == 0)
                {
                    simpleDialogue = SimpleDialogue.RequestErrorDialogue();
                }
                if (simpleDialogue == null)
                {
                    // After the error dialog closes, mode 102 is entered again and the return mail
                    // request is resent.
                    Mode--;
                }
                break;


            case 104:
                //送信側にメッセージを送信
                if (ModeTimer == 0)
                {
                    Loading.ForceOn();

                    // The recipient list holds a single entry, the sender's id taken from the
                    // friend index.
                    List<string> ToList = new List<string>();
                    // A sender missing from the friend index cannot be messaged. In that case the
                    // message step is skipped and the flow goes on to the data reload.
                    if (!ServerAPIController.SACGameFriendIndex.ContainsKey(CurrentMail.SenderId))
                    {
                        Mode = 900;
                        // Returning here also skips ModePostProcess for this frame.
                        return;
                    }
                    InfoUser infoUser = ServerAPIController.SACGameFriendIndex[CurrentMail.SenderId];
                    ToList.Add(infoUser.Get_LineMid());

                    Dictionary<string, string> Variables = new Dictionary<string, string>();
                    Variables.Add("title", "LINE アルカノイドvsインベーダー");
                    Variables.Add("owner", Preferences.InfoPlayer.Get_Name());
                    Variables.Add("EP", "EP");
                    Variables.Add("medal", "メダル");

                    // The template id and the variables are passed together; the player's name
                    // fills the owner entry.
                    ServerAPIController.LineSendMessage(ToList, "present_LGAKI_jp", Variables);
                }

                if (ServerAPIController.Completed)
                {
                    ServerAPIController.PostLineSendMessage();
                    // The player data is reloaded whether the message was sent or skipped.
                    Mode = 900;
                }

                if (ServerAPIController.Error || ServerAPIController.TimeOut)
                {
                    Mode++;
                }
                break;

            case 105:
                //エラー表示
                if (ModeTimer == 0)
                {
                    simpleDialogue = SimpleDialogue.RequestErrorDialogue();
                }
                if (simpleDialogue == null)
                {
                    // Back in mode 104, the message is rebuilt and sent again.
                    Mode--;
                }
                break;

            case 900:
                //本人はセーブデータを更新することで処理が正常化
                if (ModeTimer == 0)
                {
                    Loading.ForceOn();
                    // The reload uses the player's own user id, not the sender's.
                    ServerAPIController.UserGetData(Preferences.InfoPlayer.Get_UserId());
                }
                if (ServerAPIController.Completed)
                {
                    ServerAPIController.PostUserGetData();
                    //完了
                    Mode = 999;
                }
                if (ServerAPIController.Error || ServerAPIController.TimeOut)
                {
                    Mode++;
                }
                break;

            case 901:
                //エラー表示
                if (ModeTimer == 0)
                {
                    simpleDialogue = SimpleDialogue.RequestErrorDialogue();
                }
                if (simpleDialogue == null)
                {
                    Mode--;
                }
                break;


            case 999:
                if (ModeTimer == 0)
                {
                    // The loading indicator is reset here on both paths into 999, whether cancel
                    // or a completed send.
                    Loading.ForceReset();
                    //入っていたウィンドウにフィードバックを送り、自分を削除して終了です
                    Parent.SetButtonCompleted(UnitNumber);
                    // Parent is told the unit is complete before the close animation starts.
                    Close();
                }

                if (windowMain.CheckTaskCompleted())
                {
                    // Finish waits until the main window's close tasks have completed.
                    Finish();
                }
                break;
        }

        ModePostProcess();
    }

    /// <summary>
    /// ウィンドウ作成
    /// </summary>
    private void InitializeWindow()
    {
        // Layout map G5 supplies the part names and positions used below. This runs only when
        // entering mode 100, after the mail has been read.
        InitializeMap("G5");
        black = MakePartsGroup("bg_black", "bg_black");
        windowMain = MakePartsGroup("window01b", "window01b");
        // The sender name goes through FormatByWidth before it is placed in the question text.
        windowMessage = AddFontLetterSet(windowMain, "\u00076" + FontLetterSet.FormatByWidth(CurrentMail.SenderName, 1.1f, 4.5f, 1f) + "\u00077さんから\nEPを受け取りました。\nお返ししますか？", GetPosition("G5_text"), new Vector2(1.1f, 1.1f), new Color(1, 1, 1, 1), new Vector2(), 0.44f, true, true, UserInterfaceSortingOrderParts, 0);
        buttonOk = MakePartsGroup("btn_return", "btn_return");
        buttonClose = MakePartsGroup("close_btn", "close_btn");
        CleanUp();
    }

    /// <summary>
    /// 有効化
    /// </summary>
    /// <param name="enabled">有効かどうか</param>
    private void SetEnabled(bool enabled)
    {
        black.Enabled = enabled;
        windowMain.Enabled = enabled;
        buttonClose.Enabled = enabled;
        buttonOk.Enabled = enabled;
    }

    /// <summary>
    /// 開く
    /// </summary>
    private void Open()
    {
        AddTaskSetOpenFade(black);
        AddTaskSetOpenCenterWindow(windowMain);
        // The ids 4810 and 4820 registered here are the ones Update polls with CheckPushed in mode
        // 101.
        AddTaskSetOpenCenterCancelButton(buttonClose, 4810, 1, 1, 0);
        AddTaskSetOpenCenterDecideButton(buttonOk, 4820, 1, 1, 0);
    }

    /// <summary>
    /// 閉じる
    /// </summary>
    private void Close()
    {
        AddTaskSetCloseFade(black);
        AddTaskSetCloseCenterWindow(windowMain);
        // Both buttons are reparented under the main window, and no separate close tasks are added
        // for them.
        buttonClose.ChangeParent(windowMain);
        buttonOk.ChangeParent(windowMain);
    }
}
