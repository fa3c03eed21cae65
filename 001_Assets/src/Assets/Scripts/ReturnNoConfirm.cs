/*
 * Shows a notice-only dialog for a received EP mail that cannot be returned. Like the confirm
 * dialog, it needs the static Parent, CurrentMail and UnitNumber set first. Its modes are: read
 * the mail and grant its reward (0, retried via 1), open the window (2), wait for OK (3), reload
 * the player's data (900, retried via 901), then close and tell Parent the unit is done (999). It
 * never forces the loading indicator on or off.
 */
using UnityEngine;

/// <summary>
/// 送り返せない代わりの確認ウィンドウ
/// </summary>
public class ReturnNoConfirm : UserInterface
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
        if (ModePreProcess())
        {
            return;
        }

        switch (Mode)
        {
            case 0:
                if (ModeTimer == 0)
                {
                    //読んでいないのならば読みます
                    ServerAPIController.MailReadData(CurrentMail);
                }
                if (ServerAPIController.Completed)
                {
                    ServerAPIController.PostMailReadData(CurrentMail);
                    CurrentMail.AddReward();
                    CurrentMail.Processed = true;
                    // Adding 2 skips error mode 1 and goes straight to building the window.
                    Mode += 2;
                }
                if (ServerAPIController.Error || ServerAPIController.TimeOut)
                {
                    // A failed or timed-out read goes to mode 1, which shows the error dialog and
                    // then returns to mode 0 to retry.
                    Mode++;
                }
                break;

            case 1:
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

            case 2:
                if (ModeTimer == 0)
                {
                    InitializeWindow();
                    SetEnabled(true);
                    Open();
                }

                // OK is not polled until the main window's open tasks have finished.
                if (windowMain.CheckTaskCompleted())
                {
                    Mode++;
                }
                break;

            case 3:
                //ボタン選択を待ちます
                if (UserInterface.CheckPushed(4910))
                {
                    // OK (button 4910) always leads through the data reload; there is no cancel
                    // path.
                    Mode = 900;
                }
                break;

            case 900:
                //本人はセーブデータを更新することで処理が正常化
                if (ModeTimer == 0)
                {
                    // The reload uses the player's own user id so that local data matches the
                    // server after the read.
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
                    // After the error dialog closes, mode 900 resends the reload.
                    Mode--;
                }
                break;

            case 999:
                if (ModeTimer == 0)
                {
                    //入っていたウィンドウにフィードバックを送り、自分を削除して終了です
                    Parent.SetButtonCompleted(UnitNumber);
                    Close();
                }

                if (windowMain.CheckTaskCompleted())
                {
                    // Finish waits for the main window's close tasks.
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
        // Layout map G6 supplies the part names and positions used here.
        InitializeMap("G6");
        black = MakePartsGroup("bg_black", "bg_black");
        windowMain = MakePartsGroup("window01a", "window01a");
        string str = "\u00076" + FontLetterSet.FormatByWidth(CurrentMail.SenderName, 1.1f, 4.5f, 1f) + "\u00077";
        // A SenderId of 0 gets no honorific after the name; any other sender gets さん appended.
        if (CurrentMail.SenderId != 0)
        {
            str = str + "さん";
        }
        // The message only states that EP was received; it asks no question because OK is the only
        // choice.
        windowMessage = AddFontLetterSet(windowMain, str + "から\nEPを受け取りました。", GetPosition("G6_text"), new Vector2(1.1f, 1.1f), new Color(1, 1, 1, 1), new Vector2(), 0.44f, true, true, UserInterfaceSortingOrderParts, 0);
        buttonOk = MakePartsGroup("btn_OK", "btn_OK");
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
        buttonOk.Enabled = enabled;
    }

    /// <summary>
    /// 開く
    /// </summary>
    private void Open()
    {
        AddTaskSetOpenFade(black);
        AddTaskSetOpenCenterWindow(windowMain);
        // 4910 is the id that mode 3 polls.
        AddTaskSetOpenCenterDecideButton(buttonOk, 4910, 1, 1, 0);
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
