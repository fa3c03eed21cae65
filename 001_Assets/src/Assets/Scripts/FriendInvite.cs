/*
 * Fetches invite data and then the friend list from the server, drops already-invited users, and
 * shows the rest in a scrolling window. Each row has an invite button, and the window also shows a
 * count label and a progress bar toward the final invite tier. Update runs a mode machine: modes 0
 * and 2 issue the two requests in order, and modes 1 and 3 show an error dialogue and then retry.
 * Mode 100 builds and opens the window and mode 101 waits for pushes. Modes 200, 201 and 300 chain
 * the confirmation, result and reward prefabs, and mode 999 closes.
 */
using UnityEngine;
using System.Collections.Generic;

public class FriendInvite : UserInterface
{
    // 直接遷移かどうか
    public static bool DirectOpen = false;
    /// <summary>
    /// Used only when DirectOpen is true: mode 100 calls its FinishAll before this window is built,
    /// and OpenSkip drops the open animations so the switch appears at once.
    /// </summary>
    public static FriendList ToDestroy;

    // 招待されているユーザーの人数
    private int friendInviteUnitCount;
    /// <summary>
    /// inviteCountMax is the Count of the last InviteDefine entry, and inviteCount is the number of
    /// invited users capped at 999. The count label and the bar are both derived from these two
    /// values.
    /// </summary>
    private int inviteCountMax;
    private int inviteCount;

    // 黒背景
    private TextureMapPartsGroup black;
    // ヘッドライン
    private TextureMapPartsGroup headLine;
    // ウィンドウメイン
    private TextureMapPartsGroup windowMain;
    // 招待人数説明テキスト
    private FontLetterSet messageInstruction;
    // 招待人数見出しテキスト
    private FontLetterSet messageInvite;
    // 招待人数テキスト
    private FontLetterSet messageInviteCount;
    // 招待可能なフレンドがいませんテキスト
    private FontLetterSet messageNoFriend;
    // ×ボタン
    private TextureMapPartsGroup buttonClose;

    // フレンドリストへ遷移ボタン
    private TextureMapPartsGroup buttonTabList;
    // 招待下のリストへ遷移ボタン
    private TextureMapPartsGroup buttonTabInvite;

    // 取得したユーザー情報
    private FriendInviteUnit[] friendInviteUnit;
    // 招待ボタン
    private TextureMapPartsGroup[] buttonInvite;
    // 招待メーター
    private Vector2 barPositionDefault;

    // 招待プレゼント一覧
    private List<int> rewardKind;
    /// <summary>
    /// Both lists are copied from the server results in mode 201, and rewardPointer walks them in
    /// step, with one reward dialogue per entry.
    /// </summary>
    private List<int> rewardCount;
    private int rewardPointer;

    // フレンド招待確認
    private InviteConfirm inviteConfirm;
    // フレンド招待結果
    private InviteResult inviteResult;
    // フレンド招待特典
    private InviteReward inviteReward;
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
    // 販売中立方体手前エフェクトの移動距離オフセット
    private Vector2 buttonSaleOffset;
    // 価格タグの見出しアイコンのオフセット位置
    private Vector2 buttonPriceOffset;

    public FriendInvite()
    {
    }

    private void Awake()
    {
    }

    private void Start()
    {
    }

    private void Update()
    {
        // ModePreProcess runs every frame. While an exit confirmation or any pause or resume flag
        // is set, the frame stops here and skips both the mode logic and ModePostProcess.
        ModePreProcess();
        if (UserInterfaceController.exitConfirm != null || CommonController.SystemPause || CommonController.DeviceResumed || CommonController.DevicePause)
        {
            return;
        }
        switch (Mode)
        {
            case 0:
                if (ModeTimer == 0.0f)
                {
                    // A successful invite-data request jumps straight to mode 2; an error or
                    // timeout goes to mode 1 instead.
                    Loading.ForceOn();
                    ServerAPIController.InviteGetData();
                }
                if (ServerAPIController.Completed)
                {
                    ServerAPIController.PostInviteGetData();
                    Mode = 2;
                }
                if (ServerAPIController.Error || ServerAPIController.TimeOut)
                {
                    Mode++;
                }
                break;
            case 1:
                if (ModeTimer == 0.0f)
                {
                    simpleDialogue = SimpleDialogue.RequestErrorDialogue();
                }
                if (simpleDialogue == null)
                {
                    // After the error dialogue closes, stepping back to mode 0 issues the request
                    // again.
                    Mode--;
                }
                break;
            case 2:
                if (ModeTimer == 0.0f)
                {
                    Loading.ForceOn();
                    ServerAPIController.UserGetMultiData2(ServerAPIController.LineFriend);
                }
                if (ServerAPIController.Completed)
                {
                    // A fresh list is assigned before the response is parsed into it and then
                    // filtered by RemoveInvitedUser. InitializeWindow takes its row count from
                    // this filtered list, and rows index it directly.
                    ServerAPIController.SACLineFriend = new List<InfoUser>();
                    ServerAPIController.PostUserGetMultiData2(ServerAPIController.SACLineFriend, false);
                    ServerAPIController.RemoveInvitedUser(ServerAPIController.SACLineFriend);
                    Mode = 100;
                }
                if (ServerAPIController.Error || ServerAPIController.TimeOut)
                {
                    Mode++;
                }
                break;
            case 3:
                if (ModeTimer == 0.0f)
                {
                    simpleDialogue = SimpleDialogue.RequestErrorDialogue();
                }
                if (simpleDialogue == null)
                {
                    Mode--;
                }
                break;
            case 100:
                if (ModeTimer == 0.0f)
                {
                    Loading.ForceReset();
                    // When opened directly, the previous friend list window is finished before
                    // this one is built.
                    if (DirectOpen)
                    {
                        ToDestroy.FinishAll();
                    }
                    // Setup happens here instead of in Awake, once both server responses are in.
                    Initialize(true);
                    SetMode(100);
                    InitializeWindow();
                    SetEnabled(true);
                    Open();
                    if (DirectOpen)
                    {
                        // OpenSkip must follow Open, since it skips the open tasks that Open has
                        // just added.
                        OpenSkip();
                    }
                }
                if (windowMain.CheckTaskCompleted())
                {
                    Scroll.Active = true;
                    windowMain.ChangeFosterParent();
                    Mode++;
                }
                break;
            case 101:
                if (ModeTimer == 0.0f)
                {
                    ResetPushed();
                }
                // 30010 is the id given to the close button in Open.
                if (CheckPushed(30010)) //Invite window close
                {
                    Mode = 999;
                }
                {
                    // The result is -1 when no invite button was pushed; otherwise it is the row
                    // index matching the ids 30030 + i set in Open. The same index picks the user
                    // in SACLineFriend and is passed on as UnitNumber, the row number that
                    // SetButtonCompleted expects.
                    int pushed = CheckPushed(30030, friendInviteUnitCount); //Invite
                    if (pushed != -1)
                    {
                        InviteConfirm.UnitNumber = pushed;
                        InviteConfirm.CurrentUser = ServerAPIController.SACLineFriend[pushed];
                        Mode = 200;
                    }
                }
                break;
            case 200:
                if (ModeTimer == 0.0f)
                {
                    InviteConfirm.Parent = this;
                    GameObject gameObject = Instantiate(Resources.Load("Prefab/InviteConfirmPrefab")) as GameObject;
                    inviteConfirm = gameObject.GetComponent<InviteConfirm>();
                }
                if (inviteConfirm == null)
                {
                    // Once the confirmation is gone, a recorded push of id 5220 moves on to the
                    // result screen, and anything else returns to the list.
                    if (CheckPushed(5220))
                    {
                        Mode++;
                    }
                    else
                    {
                        Mode = 101;
                    }
                }
                break;
            case 201:
                if (ModeTimer == 0.0f)
                {
                    GameObject gameObject = Instantiate(Resources.Load("Prefab/InviteResultPrefab")) as GameObject;
                    inviteResult = gameObject.GetComponent<InviteResult>();
                }
                if (inviteResult == null)
                {
                    // A false InviteConfirm.Result returns to the list. On success, a nonzero
                    // SACInviteBonusGet starts the reward sequence with the server's reward lists
                    // and the pointer at 0; otherwise the list is shown again.
                    if (InviteConfirm.Result == false)
                    {
                        Mode = 101;
                    }
                    else
                    {
                        if (ServerAPIController.SACInviteBonusGet != 0)
                        {
                            InviteReward.InviteCount = ServerAPIController.SACInviteCount;
                            rewardKind = ServerAPIController.SACInviteBonusKind;
                            rewardCount = ServerAPIController.SACInviteBonusCount;
                            rewardPointer = 0;
                            Mode = 300;
                        }
                        else
                        {
                            Mode = 101;
                        }
                    }
                }
                break;
            case 300:
                if (ModeTimer == 0.0f)
                {
                    // When every reward has been shown the list resumes, and the return skips
                    // ModePostProcess for this frame.
                    if (this.rewardPointer >= this.rewardKind.Count)
                    {
                        Mode = 101;
                        return;
                    }
                    InviteReward.ItemKind = rewardKind[rewardPointer];
                    InviteReward.ItemCount = rewardCount[rewardPointer];
                    GameObject gameObject = Instantiate(Resources.Load("Prefab/InviteRewardPrefab")) as GameObject;
                    inviteReward = gameObject.GetComponent<InviteReward>();
                    // 招待経路の記録
                    switch (ServerAPIController.SACInviteCount)
                    {
                        case 10:
                            MatPlugin.matMeasureEventName("invite_10");
                            break;
                        case 30:
                            MatPlugin.matMeasureEventName("invite_30");
                            break;
                        case 50:
                            MatPlugin.matMeasureEventName("invite_50");
                            break;
                        default:
                            break;
                    }
                }
                if (inviteReward == null)
                {
                    rewardPointer++;
                    // The pointer advances and ModeTimer is set to -1 instead of changing Mode, so
                    // mode 300 comes back to its ModeTimer == 0 entry for the next reward. With
                    // two rewards this shows entry 0, then entry 1, then returns to mode 101.
                    ModeTimer = -1.0f;
                }
                break;
            case 999:
                if (ModeTimer == 0.0f)
                {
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

    // 画面を構成するビジュアルの初期化
    private void InitializeWindow()
    {
        InitializeMap("N");

        // The target is the Count of the final InviteDefine entry, so the bar is full only at the
        // last tier; tiers ending at 50 give a maximum of 50.
        inviteCountMax = CommonController.InviteDefine[CommonController.InviteDefine.Count - 1].Count;
        inviteCount = ServerAPIController.SACInvitedUser.Count;
        // Capped so that a larger server count is shown as 999/max.
        if (inviteCount > 999)
        {
            inviteCount = 999;
        }

        black = MakePartsGroup("bg_black", "bg_black");
        headLine = MakePartsGroup("title_base", "title_base");
        AddPartsGroup(headLine, "title_friends");
        windowMain = MakePartsGroup("window03", "window03");
        AddPartsGroup(windowMain, "maskon_window11_body_base");
        AddPartsGroup(windowMain, "maskoff_window07a_body_line");
        AddPartsGroup(windowMain, "textbox1_icon");
        AddPartsGroup(windowMain, "maskon_invitebar_bg", "character_rank");
        ChangePartsSprite("character_rank", 0, "TextureParts/character_rank", 3);
        SetScale("character_rank", 0, new Vector2(0.8f, 0.8f));
        ChangePartsSprite("reward_character", 0, "TextureMap/navicoinvite");
        MovePosition("reward_character", 0, new Vector2(-0.03f, 0.24f));
        messageInstruction = AddFontLetterSet(windowMain, "招待数に応じて特別報酬をプレゼント！\n50人報酬限定キャラ「ナティア」を\nGETしよう！", GetPosition("N_text01") + new Vector2(-1.58f, 0.0f), new Vector2(0.7f, 0.7f), new Color(1.0f, 1.0f, 1.0f, 1.0f), new Vector2(), 0.22f, false, true, UserInterfaceSortingOrderParts, 0);
        messageInvite = AddFontLetterSet(windowMain, "\u00076招待人数", GetPosition("N_text02") + new Vector2(0.0f, 0.0f), new Vector2(0.7f, 0.7f), new Color(1.0f, 1.0f, 1.0f, 1.0f), new Vector2(), 0.0f, true, true, UserInterfaceSortingOrderParts, 0);
        messageInviteCount = AddFontLetterSet(windowMain, inviteCount + "/" + inviteCountMax, GetPosition("N_text02") + new Vector2(0.0f, -0.22f), new Vector2(0.9f, 0.9f), new Color(1.0f, 1.0f, 1.0f, 1.0f), new Vector2(), 0.0f, true, true, UserInterfaceSortingOrderParts, 0);

        buttonClose = MakePartsGroup("btn_close", "btn_close");

        buttonTabList = MakePartsGroup("btn_EPsupport_off", "btn_EPsupport_off");
        // The tab buttons are attached to windowMain so that they are handled with the window.
        buttonTabList.ChangeParent(windowMain);
        buttonTabInvite = MakePartsGroup("btn_invite_off", "btn_invite_off");
        AddPartsGroup(buttonTabInvite, "btn_invite_on");
        buttonTabInvite.ChangeParent(windowMain);

        // Rows, invite buttons and push ids 30030 + i all use the same index into the filtered
        // friend list.
        friendInviteUnitCount = ServerAPIController.SACLineFriend.Count;
        friendInviteUnit = new FriendInviteUnit[friendInviteUnitCount];
        buttonInvite = new TextureMapPartsGroup[friendInviteUnitCount];

        unitPos = GetPosition("list01_base");
        unitStep = GetPosition("list01_base", 1) - unitPos;
        swipePos = GetPosition("maskon_window11_body_base");
        swipeHit = GetHit("maskon_window11_body_base");
        // The scrollable height covers every row plus 0.2, so with no friends it is just 0.2.
        swipeArea = new Vector2(swipeHit.x * 2, -unitStep.y * friendInviteUnitCount + 0.2f);
        buttonOffset = GetPosition("btn_invite") - unitPos;
        // The invite button's touch area is 80% of its layout hit.
        buttonHit = GetHit("btn_invite") * 0.8f;

        // FriendInviteUnit.Initialize places its parts with these statics, so they must be set
        // before the loop below creates any unit. The medal and EP counts sit 0.2 and 0.25 to the
        // right of their icons.
        FriendInviteUnit.OffsetUserIcon = GetPosition("icon_pf") - unitPos;
        FriendInviteUnit.OffsetName.x = FriendInviteUnit.OffsetUserIcon.x + 1.0f;
        FriendInviteUnit.OffsetName.y = GetPosition("username_text").y - unitPos.y;
        FriendInviteUnit.OffsetMedal = GetPosition("icon_S") - unitPos;
        FriendInviteUnit.OffsetMedalCount = FriendInviteUnit.OffsetMedal + new Vector2(0.2f, 0.0f);
        // The EP icon takes the layout's second icon_S position.
        FriendInviteUnit.OffsetEp = GetPosition("icon_S", 1) - unitPos;
        FriendInviteUnit.OffsetEpCount = FriendInviteUnit.OffsetEp + new Vector2(0.25f, 0.0f);
        Scroll = MakeSwipeScroll(this, 2, false, swipePos, swipeHit, swipeArea, new Vector2(0.0f, 0.6f));

        for (int i = 0; i < friendInviteUnitCount; i++)
        {
            Vector2 unitPosition = unitPos + unitStep * i;
            int baseSortingOrder = UserInterfaceSortingOrderParts;
            int materialType = 3;
            friendInviteUnit[i] = AddFriendInviteUnit(windowMain, Scroll, ServerAPIController.SACLineFriend[i], i, unitPosition, baseSortingOrder, materialType);
            buttonInvite[i] = AddFriendInviteButton(windowMain, "btn_invite", unitPosition + buttonOffset, buttonHit, baseSortingOrder, materialType);
            buttonInvite[i].Hit = buttonHit;
            buttonInvite[i].LinkSwipeScroll(Scroll);
        }
        // With no invitable friends the list stays empty, and a message is placed at the list
        // mask's position.
        if (friendInviteUnitCount == 0)
        {
            messageNoFriend = AddFontLetterSet(windowMain, "招待できる友だちがいません。", GetPosition("maskon_window11_body_base"), new Vector2(0.9f, 0.9f), new Color(1.0f, 1.0f, 1.0f, 1.0f), new Vector2(), 0.0f, true, true, UserInterfaceSortingOrderParts, 0);
        }
        // Stored as the bar's position minus the window's position; this is the base that
        // SetBarPosition offsets from.
        barPositionDefault = GetPosition("invitebar") - GetPosition("window03");
        SetBarPosition();

        CleanUp();
    }

    private void SetBarPosition()
    {
        // The fill rate is invited/max, clamped to 1, and the bar slides left by the unfilled
        // share of its full length. For example, 15 of 50 gives 0.3, so with a full length of 2.0
        // the bar moves 0.7 * 2.0 = 1.4 left. A count of 60 of 50 clamps to 1 and leaves the bar
        // at its default.
        float rate = (float)inviteCount / (float)inviteCountMax;
        if (rate > 1.0f)
        {
            rate = 1.0f;
        }
        SetPosition("invitebar", barPositionDefault + new Vector2(-(1.0f - rate) * GetExpBarLengthFull("invitebar"), 0.0f));
    }

    /// <summary>
    /// Only a button whose Pushable is 1 is changed, so repeated calls for the same row count once.
    /// The call swaps the sprite, stops further pushes, and raises the label and bar by one.
    /// </summary>
    public void SetButtonCompleted(int number)
    {
        if (buttonInvite[number].Pushable == 1)
        {
            buttonInvite[number].PartsList[0].ChangeSprite("TextureMap/btn_comp");
            buttonInvite[number].Pushable = 0;
            inviteCount++;
            messageInviteCount.Change(inviteCount + "/" + inviteCountMax);
            SetBarPosition();
        }
    }

    // 各パーツの有効状態設定
    private void SetEnabled(bool enabled)
    {
        black.Enabled = enabled;
        headLine.Enabled = enabled;
        windowMain.Enabled = enabled;
        buttonClose.Enabled = enabled;
        buttonTabList.Enabled = enabled;
        buttonTabInvite.Enabled = enabled;
        for (int i = 0; i < friendInviteUnitCount; i++)
        {
            friendInviteUnit[i].Enabled = enabled;
            buttonInvite[i].Enabled = enabled;
        }
    }

    // パーツの開始演出
    private void Open()
    {
        AddTaskSetOpenFade(black);
        AddTaskSetOpenUpperWindow(headLine);
        AddTaskSetOpenCenterWindow(windowMain);
        AddTaskSetOpenRightCancelButton(buttonClose, 30010);
        AddTaskSetOpenCenterDecideButtonDirect(buttonTabList, 30020);
        for (int i = 0; i < friendInviteUnitCount; i++)
        {
            // The third value carries the push id 30030 + i that mode 101 maps back to row i.
            buttonInvite[i].AddTask(new float[] { 10.0f, 0.0f, 30030 + i, 1.0f, 1.0f, 0.0f, 0.0f, 1.0f });
        }
    }

    // 直接遷移時の開始演出
    private void OpenSkip()
    {
        black.SkipTask();
        headLine.SkipTask();
        windowMain.SkipTask();
        buttonClose.SkipTask();
        buttonTabList.SkipTask();
        for (int i = 0; i < friendInviteUnitCount; i++)
        {
            buttonInvite[i].SkipTask();
        }
    }

    // パーツの終了演出
    private void Close()
    {
        // The scrolling and re-parenting set up after the open animation are undone before the
        // closing tasks are added.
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
        // Each row and invite button is set active before it is finished.
        for (int i = 0; i < friendInviteUnitCount; i++)
        {
            friendInviteUnit[i].SetActive(true);
            friendInviteUnit[i].Finish();
            buttonInvite[i].SetActive(true);
            buttonInvite[i].FinishWithParts();
        }
        Finish();
    }
}
