/*
 * Shows a scrolling window listing the users in the static CurrentUserList. Each row has an
 * EP-send button and a select button, and pushing one hands off to a separate confirmation, result
 * or instruction prefab. Update drives a mode machine. Mode 0 builds the window and animates it
 * open, and mode 1 waits for pushes. Modes 100, 101 and 200 each spawn a prefab and wait until it
 * is gone before returning to mode 1. Mode 999 animates closing and tears everything down. The
 * per-row arrays are sized once from CurrentUserList.Count, and later loops index them by that
 * same count.
 */
using UnityEngine;
using System.Collections.Generic;
public class FriendInstructionList : UserInterface
{
    /// <summary>
    /// Row i of the window, its button ids 60020 + i and 62020 + i, and index i of every per-row
    /// array all refer to CurrentUserList[i], so the list must be filled before the window is built
    /// and keep its count while it exists.
    /// </summary>
    public static List<InfoUser> CurrentUserList;

    // 黒背景
    private TextureMapPartsGroup black;
    // ヘッドライン
    private TextureMapPartsGroup headLine;
    // ウィンドウメイン
    private TextureMapPartsGroup windowMain;
    // ×ボタン
    private TextureMapPartsGroup buttonClose;

    // 取得したユーザー情報
    private FriendListUnit[] friendListUnit;
    // EPボタン
    private TextureMapPartsGroup[] buttonEpSend;
    // EP選択
    private EpSend[] epSend;
    // 選択ボタン
    private TextureMapPartsGroup[] buttonSelect;
    /// <summary>
    /// Each of these holds the component of a spawned child prefab, and Update polls it against
    /// null to tell that the child has closed.
    /// </summary>
    private EpSendConfirm epSendConfirm;
    private EpSendResult epSendResult;
    private FriendInstruction friendInstruction;
    // シンプルダイアログ
    private SimpleDialogue simpleDialogue;

    // スクロールの基本位置
    private Vector2 unitPos;
    // スクロールの間隔
    private Vector2 unitStep;
    // スクロールの座標
    private Vector2 swipePos;
    // スクロールの判定
    private Vector2 swipeHit;
    // スクロールの移動範囲
    private Vector2 swipeArea;
    // ボタンのオフセット位置
    private Vector2 buttonOffset;
    // ボタンの判定
    private Vector2 buttonHit;

    public FriendInstructionList()
    {
    }

    private void Awake()
    {
        // Base setup is done at Awake, while the visual parts wait for the first pass of mode 0 in
        // Update.
        Initialize(true);
    }

    private void Start()
    {
    }

    private void Update()
    {
        // When ModePreProcess returns true the whole frame is skipped, including ModePostProcess.
        if (!ModePreProcess())
        {
            switch (Mode)
            {
                case 0:
                    // The ModeTimer == 0 blocks act as one-time entry steps for each mode.
                    if (ModeTimer == 0.0f)
                    {
                        InitializeWindow();
                        SetEnabled(true);
                        Open();
                    }
                    // Scrolling is turned on and the window re-parented only after the open tasks
                    // on windowMain have finished; Close undoes both before the closing tasks
                    // start.
                    if (windowMain.CheckTaskCompleted())
                    {
                        Scroll.Active = true;
                        windowMain.ChangeFosterParent();
                        Mode++;
                    }
                    break;
                case 1:
                    if (ModeTimer == 0.0f)
                    {
                        ResetPushed();
                    }
                    // 60010 is the id given to the close button in Open.
                    if (CheckPushed(60010))
                    {
                        Mode = 999;
                    }
                    {
                        // The result is -1 when no EP button was pushed; otherwise it indexes
                        // CurrentUserList, matching the ids 60020 + i given in Open, so pushing
                        // row 3's button yields 3.
                        int pushed = CheckPushed(60020, CurrentUserList.Count);
                        if (pushed != -1)
                        {
                            EpSendConfirm.CurrentUserId = CurrentUserList[pushed].Get_UserId();
                            Mode = 100;
                        }
                    }
                    {
                        // The select buttons use the same scheme with ids 62020 + i, and the
                        // chosen user reaches the instruction prefab through the static
                        // FriendInstruction.CurrentUser.
                        int pushed = CheckPushed(62020, CurrentUserList.Count);
                        if (pushed != -1)
                        {
                            FriendInstruction.CurrentUser = CurrentUserList[pushed];
                            Mode = 200;
                        }
                    }
                    break;
                case 100:
                    if (ModeTimer == 0.0f)
                    {
                        // The statics are set before Instantiate, so they are already in place
                        // when the new confirmation object starts.
                        EpSendConfirm.Parent = this;
                        EpSendConfirm.From = EpSendConfirm.FromFriendList;
                        GameObject gameObject = Instantiate(Resources.Load("Prefab/EpSendConfirmPrefab")) as GameObject;
                        epSendConfirm = gameObject.GetComponent<EpSendConfirm>();
                    }
                    // Unity's == treats a destroyed component as null, so this waits until the
                    // confirmation prefab is gone. A recorded push of id 2220 then leads to the
                    // result screen in mode 101, and anything else returns to the list.
                    if (epSendConfirm == null)
                    {
                        if (CheckPushed(2220))
                        {
                            Mode++;
                        }
                        else
                        {
                            Mode = 1;
                        }
                    }
                    break;
                case 101:
                    if (ModeTimer == 0.0f)
                    {
                        GameObject gameObject = Instantiate(Resources.Load("Prefab/EpSendResultPrefab")) as GameObject;
                        epSendResult = gameObject.GetComponent<EpSendResult>();
                    }
                    if (epSendResult == null)
                    {
                        // Once the result prefab is gone the list is shown again as it was,
                        // without being rebuilt.
                        Mode = 1;
                    }
                    break;
                case 200:
                    if (ModeTimer == 0.0f)
                    {
                        // フレンド指示へ
                        GameObject gameObject = Instantiate(Resources.Load("Prefab/FriendInstructionPrefab")) as GameObject;
                        friendInstruction = gameObject.GetComponent<FriendInstruction>();
                    }
                    if (friendInstruction == null)
                    {
                        Mode = 1;
                    }
                    break;
                case 999:
                    if (ModeTimer == 0.0f)
                    {
                        // Close runs once on entry, and FinishAll waits until windowMain's closing
                        // tasks complete.
                        Close();
                    }
                    if (windowMain.CheckTaskCompleted())
                    {
                        FinishAll();
                    }
                    break;
            }
            ModePostProcess();
        }
    }

    // 画面を構成するビジュアルの初期化
    private void InitializeWindow()
    {
        // The map name selects the layout whose named positions and hits are read by every Make,
        // Add and Get call below.
        InitializeMap("KK");

        black = MakePartsGroup("bg_black", "bg_black");
        headLine = MakePartsGroup("title_base", "title_base");
        AddPartsGroup(headLine, "title_arrivalfriends");
        windowMain = MakePartsGroup("window03", "window03");
        AddPartsGroup(windowMain, "maskon_02");
        AddPartsGroup(windowMain, "maskoff_02");
        buttonClose = MakePartsGroup("btn_close", "btn_close");

        friendListUnit = new FriendListUnit[CurrentUserList.Count];
        buttonEpSend = new TextureMapPartsGroup[CurrentUserList.Count];
        epSend = new EpSend[CurrentUserList.Count];
        buttonSelect = new TextureMapPartsGroup[CurrentUserList.Count];

        unitPos = GetPosition("list_base");
        // Row spacing is the difference between the first two list_base entries, so row i sits at
        // unitPos + unitStep * i.
        unitStep = GetPosition("list_base", 1) - unitPos;
        swipePos = GetPosition("maskon_02");
        swipeHit = GetHit("maskon_02");
        // unitStep.y is negated because rows step downward. The scrollable height covers every row
        // plus a 0.2 margin: with unitStep.y = -1.2 and 5 users it is 1.2 * 5 + 0.2 = 6.2.
        swipeArea = new Vector2(swipeHit.x * 2, -unitStep.y * CurrentUserList.Count + 0.2f);
        buttonOffset = GetPosition("epsend_icon") - unitPos;
        // The EP button's touch area is shrunk to 80% of its layout hit, so (0.5, 0.3) becomes
        // (0.4, 0.24).
        buttonHit = GetHit("epsend_icon") * 0.8f;

        // These static offsets are shared by every FriendListUnit and are assigned before any row
        // is added.
        FriendListUnit.OffsetUserIcon = GetPosition("icon_pf") - unitPos;
        FriendListUnit.OffsetCharacterIcon = GetPosition("character_icon") - unitPos;
        // The name starts 1.0 to the right of the user icon and 0.08 above the username_text
        // position relative to the row.
        FriendListUnit.OffsetName.x = FriendListUnit.OffsetUserIcon.x + 1.0f;
        FriendListUnit.OffsetName.y = GetPosition("username_text").y - unitPos.y + 0.08f;
        Scroll = MakeSwipeScroll(this, 2, false, swipePos, swipeHit, swipeArea, new Vector2(0.0f, 0.6f));

        for (int i = 0; i < CurrentUserList.Count; i++)
        {
            Vector2 unitPosition = unitPos + unitStep * i;
            int baseSortingOrder = UserInterfaceSortingOrderParts;
            int materialType = 3;
            friendListUnit[i] = AddFriendListUnit(windowMain, Scroll, CurrentUserList[i], i, unitPosition, baseSortingOrder, materialType);
            // AddEpSendButton also hands back the row's EpSend through out, stored at the same
            // index so FinishAll can finish it.
            buttonEpSend[i] = AddEpSendButton(windowMain, Scroll, CurrentUserList[i], unitPosition + buttonOffset, buttonHit, baseSortingOrder, materialType, out epSend[i]);
            buttonEpSend[i].Hit = buttonHit;
            // Linking each button to Scroll makes it follow the swipe together with its row.
            buttonEpSend[i].LinkSwipeScroll(Scroll);
            buttonSelect[i] = AddFriendInstructionListButton(windowMain, Scroll, unitPosition + FriendListUnit.OffsetUserIcon, GetHit("icon_pf"), baseSortingOrder, materialType);
            buttonSelect[i].LinkSwipeScroll(Scroll);
        }

        CleanUp();
    }

    public void SetButtonCompleted(int number)
    {
    }

    // 各パーツの有効状態設定
    private void SetEnabled(bool enabled)
    {
        black.Enabled = enabled;
        headLine.Enabled = enabled;
        windowMain.Enabled = enabled;
        buttonClose.Enabled = enabled;

        for (int i = 0; i < CurrentUserList.Count; i++)
        {
            friendListUnit[i].Enabled = enabled;
            buttonEpSend[i].Enabled = enabled;
        }
    }

    // パーツの開始演出
    private void Open()
    {
        AddTaskSetOpenFade(black);
        AddTaskSetOpenUpperWindow(headLine);
        AddTaskSetOpenCenterWindow(windowMain);
        AddTaskSetOpenRightCancelButton(buttonClose, 60010);

        for (int i = 0; i < CurrentUserList.Count; i++)
        {
            // The third value carries the push id 60020 + i that mode 1 maps back to row i.
            buttonEpSend[i].AddTask(new float[] { 10.0f, 0.0f, 60020 + i, 1.0f, 1.0f, 0.0f, 0.0f, 1.0f });
            AddTaskSetOpenCenterDecideButtonDirect(buttonSelect[i], 62020 + i);
        }
    }

    // パーツの終了演出
    private void Close()
    {
        Scroll.Active = false;
        windowMain.RestoreFosterParent();
        AddTaskSetCloseFade(black);
        AddTaskSetCloseUpperWindow(headLine);
        AddTaskSetCloseCenterWindow(windowMain);
        AddTaskSetCloseRightCancelButton(buttonClose);
    }

    // 終了処理
    public void FinishAll()
    {
        // Each row and EP button is set active before it is finished, and the EpSend gathered in
        // InitializeWindow is finished with it.
        for (int i = 0; i < CurrentUserList.Count; i++)
        {
            friendListUnit[i].SetActive(true);
            friendListUnit[i].Finish();
            buttonEpSend[i].SetActive(true);
            buttonEpSend[i].FinishWithParts();
            epSend[i].Finish();
        }
        Finish();
    }
}
