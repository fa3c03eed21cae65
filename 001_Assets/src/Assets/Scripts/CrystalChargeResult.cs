/*
 * Shows a purchase-complete dialog with a dark backdrop, a message window and an OK button, driven
 * by a mode state machine. Awake builds and hides the parts. Update opens everything in mode 0 and
 * waits for the window's open tasks to finish. It then waits in mode 1 for button 3810, and in
 * mode 999 it waits for the close tasks and calls Finish. Each frame is bracketed by
 * ModePreProcess, which can skip the frame, and ModePostProcess.
 */
using UnityEngine;

//クリスタル決済完了画面
public class CrystalChargeResult : UserInterface
{
    //パーツ群
    private TextureMapPartsGroup black;
    private TextureMapPartsGroup windowMain;
    private FontLetterSet windowMessage;
    private TextureMapPartsGroup buttonOk;

	//起動時呼び出し初期化用
	private void Awake()
	{
        Initialize(true);
        InitializeMap("PP2");

        //パーツ作成
        black = MakePartsGroup("bg_black", "bg_black");
        windowMain = MakePartsGroup("window002", "window002");
        // Message is attached to the main window, so it is not toggled separately in SetEnabled.
        windowMessage = AddFontLetterSet(windowMain, "チャージが完了しました。", new Vector2(0.0f, 0.65f), new Vector2(1.1f, 1.1f), new Color(1.0f, 1.0f, 1.0f, 1.0f), new Vector2(), 0.44f, true, true, UserInterfaceSortingOrderParts, 0);
        buttonOk = MakePartsGroup("btn_OK", "btn_OK");

        //管轄のパーツを非表示にしておく
        CleanUp();
	}

    //初期化
    private void Start()
	{
        
	}

    //更新処理
    private void Update()
    {
        //非表示か受信待ちならなにもしない
        if (ModePreProcess())
        {
            return;
        }

        //モード処理
        switch (Mode)
        {
            case 0:
                // Runs only on the first frame of mode 0, so the open tasks are queued once.
                if (ModeTimer == 0.0f)
                {
                    //表示切替
                    SetEnabled(true);
                    //開く
                    Open();
                }
                //開く終了待ち
                if (windowMain.CheckTaskCompleted())
                {
                    Mode++;
                }
                break;
            case 1:
                //OK
                if (CheckPushed(3810))
                {
                    //閉じる
                    Close();
                    // 999 is the closing state; no other mode value is used after it.
                    Mode = 999;
                }
                break;
            case 999:
                //閉じる終了待ち
                if (windowMain.CheckTaskCompleted())
                {
                    Finish();
                }
                break;
        }

        //モード後処理
        ModePostProcess();
    }

    private void SetEnabled(bool enabled)
    {
        //パーツ群
        black.Enabled = enabled;
        windowMain.Enabled = enabled;
        buttonOk.Enabled = enabled;
    }

    private void Open()
    {
        //パーツ群
        AddTaskSetOpenFade(black);
        AddTaskSetOpenCenterWindow(windowMain);
        // Registers the button under id 3810, which Update polls to detect the OK press.
        AddTaskSetOpenCenterDecideButton(buttonOk, 3810, 1, 1, 0);
    }

    //閉じる
    private void Close()
    {
        AddTaskSetCloseFade(black);
        AddTaskSetCloseCenterWindow(windowMain);
        // The button gets no close task of its own; instead it is reparented under the main
        // window.
        buttonOk.ChangeParent(windowMain);
    }
}
