/*
 * Runs a mail list window as a per-frame state machine on Mode. It fetches mail from the server,
 * builds one list unit and one button per mail inside a swipe-scrolled window, and then idles
 * until the close, receive-all or per-mail buttons are pushed. Before any reward is granted, it
 * adds the rewards onto copies of the player's counts through CountReward and refuses if any cap
 * would be passed. Confirmation and result dialogues are spawned from prefabs after their static
 * fields are set, and each later mode waits for the kept component reference to become null.
 * InitializeWindow must run before SetEnabled, Open and Close, because those index the arrays it
 * creates.
 */
using UnityEngine;

using System;

public class MailList : UserInterface {
    /// <summary>
    /// Number of mails when the window was built. It sizes mailListUnit and buttonMailList, and
    /// every loop here uses it instead of the live SACMail.Count.
    /// </summary>
    private int mailListUnitCount;
    /// <summary>
    /// Mail chosen in idle mode, handed to the confirm dialogues through their static CurrentMail
    /// fields.
    /// </summary>
    private Mail currentMail;
    /// <summary>
    /// Index of the pushed list button, or -1 when CheckPushed found none. It is also the SACMail
    /// index, since units are built in SACMail order.
    /// </summary>
    private int unitNumber;

    private TextureMapPartsGroup black;
    private TextureMapPartsGroup headLine;
    private TextureMapPartsGroup windowMain;
    private FontLetterSet windowMessage;
    private TextureMapPartsGroup buttonClose;
    private TextureMapPartsGroup buttonReceiveAll;
    private MailListUnit[] mailListUnit;
    private TextureMapPartsGroup[] buttonMailList;

    private ReceiveConfirm receiveConfirm;
    private ReceiveAllConfirm receiveAllConfirm;
    private ReceiveResult receiveResult;
    private ReturnConfirm returnConfirm;
    private ReturnNoConfirm returnNoConfirm;
    private ReturnResult returnResult;
    private EpSendConfirm epSendConfirm;
    private EpSendResult epSendResult;
    private SimpleDialogue simpleDialogue;

    /// <summary>
    /// Layout vectors filled by InitializeWindow from map part positions. List unit i sits at
    /// unitPos + unitStep * i.
    /// </summary>
    private Vector2 unitPos;
    private Vector2 unitStep;
    private Vector2 swipePos;
    private Vector2 swipeHit;
    private Vector2 swipeArea;
    private Vector2 buttonOffset;
    private Vector2 buttonHit;
    private Vector2 buttonSaleOffset;
    private Vector2 buttonPriceOffset;

    void Awake() {
        Initialize(true);
    }

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update () {
        // 受け取り全てボタンかいかによって色味変える
        CheckReceiveAllDisable();
        // プロセス前処理
        if (ModePreProcess()) {
            return;
        }
        // 状態による分岐
        switch (Mode) {
        // メール取得APIリクエスト
        case 0: // Start
            // Every case here uses ModeTimer being zero to run its entry step once; the other
            // checks are then polled each frame.
            if ( ModeTimer == 0.0f ) {
                ServerAPIController.MailGetData();
            }
            // Completion moves straight to opening the window (100). Error or timeout moves to
            // mode 1, which shows a retry dialogue.
            if ( ServerAPIController.Completed ) {
                ServerAPIController.PostMailGetData();
                Mode = 100;
            }
            if ( ServerAPIController.Error || ServerAPIController.TimeOut ) {
                Mode++;
            }
            break;
        // APIリクエスト失敗、リトライダイアログの表示
        case 1:
            if ( ModeTimer == 0.0f ) {
                simpleDialogue = SimpleDialogue.RequestErrorDialogue();
            }
            // When the error dialogue has been dismissed and destroyed, stepping back to mode 0
            // sends the mail request again.
            if ( simpleDialogue == null ) {
                Mode--;
            }
            break;
        // ウィンドウメニューのオープン
        case 100:
            if ( ModeTimer == 0.0f ) {
                InitializeWindow();
                SetEnabled(true);
                Open();
            }
            // The list only starts scrolling once windowMain's opening tasks have finished.
            if ( windowMain.CheckTaskCompleted() ) {
                Scroll.Active = true;
                windowMain.ChangeFosterParent();
                Mode++;
            }
            break;
        case 101: // Idle
            if ( ModeTimer == 0.0f ) {
                ResetPushed();
                // IncludeLimit is cleared on every return to idle, so the receive-all loop below
                // reports expiry only for the mails in the current batch.
                ReceiveResult.IncludeLimit = false;
            }
            // 4410 is the push id Open gives the close button.
            if ( CheckPushed(4410) ) {
                Mode = 999;
            }
            // 4420 is the receive-all button. The two latest-mail fields are rebuilt from zero by
            // the loop below and describe the batch to be received.
            if ( CheckPushed(4420) ) {
                ServerAPIController.SACLatestMailId = 0;
                ServerAPIController.SACLatestMailCount = 0;

                // Copies of the player's current counts. CountReward adds rewards to these copies
                // only, so the stored player values stay unchanged while the totals are tested.
                int phantomCrystal = Preferences.InfoPlayer.Get_Crystal();
                int phantomMedal = Preferences.InfoPlayer.Get_Medal();
                int phantomEpPoint = Preferences.InfoPlayer.Get_EnergyPoint();
                int phantomEnergyCount = Preferences.InfoPlayer.Get_Energy();
                int phantomEnergyCountRanking = Preferences.InfoPlayer.Get_EnergyRanking();
                int phantomAreaKey = Preferences.InfoPlayer.Get_AreaKey();
                // All 200 paddle slots are copied into a fresh array that CountReward can write
                // into without touching the player data.
                int[] phantomPaddleHave = new int[200];
                for ( int i = 0; i < 200; ++i ) {
                    phantomPaddleHave[i] = Preferences.InfoPlayer.Get_PaddleHave(i);
                }
                int phantomBoostItemStrong = Preferences.InfoPlayer.Get_BoostItemSurplus(0);
                int phantomBoostItemTwoBall = Preferences.InfoPlayer.Get_BoostItemSurplus(1);
                int phantomBoostItemMagnet = Preferences.InfoPlayer.Get_BoostItemSurplus(2);
                int phantomBoostItemSuperStrong = Preferences.InfoPlayer.Get_BoostItemSurplus(3);
                int phantomBoostItemThreeBall = Preferences.InfoPlayer.Get_BoostItemSurplus(4);
                int phantomBoostItemBigBall = Preferences.InfoPlayer.Get_BoostItemSurplus(5);

                // メールループ
                for ( int i = ServerAPIController.SACMail.Count - 1; i >= 0 ; --i ) {
                    // 個別受け取り済みは除く
                    if ( !ServerAPIController.SACMail[i].Processed ) {
                        ServerAPIController.SACMail[i].CountReward(
                            ref phantomCrystal,
                            ref phantomMedal,
                            ref phantomEpPoint,
                            ref phantomEnergyCount,
                            ref phantomEnergyCountRanking,
                            ref phantomAreaKey,
                            phantomPaddleHave,
                            ref phantomBoostItemStrong,
                            ref phantomBoostItemTwoBall,
                            ref phantomBoostItemMagnet,
                            ref phantomBoostItemSuperStrong,
                            ref phantomBoostItemThreeBall,
                            ref phantomBoostItemBigBall );
                        // キリの良いところで残っているのを強制的に取りに行くのは外部チートにつながる
                        if ( phantomCrystal > 9999
                        || phantomMedal > 999999
                        || phantomEpPoint > 990
                        || phantomEnergyCount > CommonController.EnergyMax[1]
                        || phantomEnergyCountRanking > CommonController.EnergyMax[1]
                        || phantomBoostItemStrong > 99
                        || phantomBoostItemTwoBall > 99
                        || phantomBoostItemMagnet > 99
                        || phantomBoostItemSuperStrong > 99
                        || phantomBoostItemThreeBall > 99
                        || phantomBoostItemBigBall > 99 ) {
                            break;
                        }
                        // Overwritten on each accepted mail, so it ends as the id of the
                        // lowest-index mail in the batch.
                        ServerAPIController.SACLatestMailId = ServerAPIController.SACMail[i].MailId;
                        ++ServerAPIController.SACLatestMailCount;
                        ReceiveResult.IncludeLimit |= ServerAPIController.SACMail[i].CheckExpired();
                    }
                }

                // Zero accepted mails leads to the over-limit dialogue (111); otherwise mode 800
                // asks to confirm receiving the batch.
                if (ServerAPIController.SACLatestMailCount == 0) {
                    Mode = 111;
                } else {
                    Mode = 800;
                }
            }
            // Per-mail buttons were registered with push ids 4430 + i.
            unitNumber = CheckPushed(4430, mailListUnitCount);
            if ( unitNumber != -1 ) {
                // ここで受け取り済みかどうか見て
                if ( ServerAPIController.SACMail[unitNumber].CheckExpired() ) {
                    Mode = 122;
                    break;
                }
                currentMail = ServerAPIController.SACMail[unitNumber];

                // Same cap test as receive-all, but for this one mail alone. Any overflow ends in
                // the over-limit dialogue instead of a confirm dialogue.
                int phantomCrystal = Preferences.InfoPlayer.Get_Crystal();
                int phantomMedal = Preferences.InfoPlayer.Get_Medal();
                int phantomEpPoint = Preferences.InfoPlayer.Get_EnergyPoint();
                int phantomEnergyCount = Preferences.InfoPlayer.Get_Energy();
                int phantomEnergyCountRanking = Preferences.InfoPlayer.Get_EnergyRanking();
                int phantomAreaKey = Preferences.InfoPlayer.Get_AreaKey();
                int[] phantomPaddleHave = new int[200];
                for ( int i = 0; i < 200; ++i ) {
                    phantomPaddleHave[i] = Preferences.InfoPlayer.Get_PaddleHave(i);
                }
                int phantomBoostItemStrong = Preferences.InfoPlayer.Get_BoostItemSurplus(0);
                int phantomBoostItemTwoBall = Preferences.InfoPlayer.Get_BoostItemSurplus(1);
                int phantomBoostItemMagnet = Preferences.InfoPlayer.Get_BoostItemSurplus(2);
                int phantomBoostItemSuperStrong = Preferences.InfoPlayer.Get_BoostItemSurplus(3);
                int phantomBoostItemThreeBall = Preferences.InfoPlayer.Get_BoostItemSurplus(4);
                int phantomBoostItemBigBall = Preferences.InfoPlayer.Get_BoostItemSurplus(5);
                currentMail.CountReward(
                    ref phantomCrystal,
                    ref phantomMedal,
                    ref phantomEpPoint,
                    ref phantomEnergyCount,
                    ref phantomEnergyCountRanking,
                    ref phantomAreaKey,
                    phantomPaddleHave,
                    ref phantomBoostItemStrong,
                    ref phantomBoostItemTwoBall,
                    ref phantomBoostItemMagnet,
                    ref phantomBoostItemSuperStrong,
                    ref phantomBoostItemThreeBall,
                    ref phantomBoostItemBigBall );
                // キリの良いところで残っているのを強制的に取りに行くのは外部チートにつながる
                if ( phantomCrystal > 9999
                || phantomMedal > 999999
                || phantomEpPoint > 990
                || phantomEnergyCount > CommonController.EnergyMax[1]
                || phantomEnergyCountRanking > CommonController.EnergyMax[1]
                || phantomBoostItemStrong > 99
                || phantomBoostItemTwoBall > 99
                || phantomBoostItemMagnet > 99
                || phantomBoostItemSuperStrong > 99
                || phantomBoostItemThreeBall > 99
                || phantomBoostItemBigBall > 99 ) {
                    Mode = 111;
                    break;
                }
                // Returnable EP goes to the return confirm (300). Unreturnable EP and the bonus EP
                // send go to the no-confirm dialogue (400). EP requests go to the EP send dialogue
                // (500). Bonuses and management mail go to the receive confirm (200). A kind with
                // no case here, such as SendKindRequestKey, leaves Mode at 101.
                switch(currentMail.SendKind) {
                case Mail.SendKindReceiveEpReturnable: // EPを送ります（直接送信）
                    Mode = 300;
                    break;
                case Mail.SendKindReceiveEpUnreturnable: // EPを送ります（ボタン遷移）
                    Mode = 400;
                    break;
                case Mail.SendKindRequestEp: // EPを支援してください
                    Mode = 500;
                    break;
                case Mail.SendKindBonusEpSend: // 200プレイおめでとうEP送り（ボタン遷移）
                    Mode = 400;
                    break;
                case Mail.SendKindBonusInviteEvery: // 友だち招待報酬（即時受け取りのみ）
                    Mode = 200;
                    break;
                case Mail.SendKindBonusInviteReward: // 友だち招待ボーナス（即時受け取りのみ）
                    Mode = 200;
                    break;
                case Mail.SendKindBonusTimeLinePost: // タイムライン投稿ボーナス（即時受け取りのみ）
                    Mode = 200;
                    break;
                case Mail.SendKindBonusLogin: // ログインボーナス（即時受け取りのみ）
                    Mode = 200;
                    break;
                case Mail.SendKindBonusFriendInform: // ランクアップボーナス（即時受け取りのみ）
                    Mode = 200;
                    break;
                case Mail.SendKindBonusRankingWholeReward: // 全国ランキング入賞報酬（即時受け取りのみ）
                    Mode = 200;
                    break;
                case Mail.SendKindBonusRankingFriendReward: // 友だちランキング入賞報酬（即時受け取りのみ）
                    Mode = 200;
                    break;
                case Mail.SendKindBonusCheckPointReward: // カンバン通過報酬（即時受け取りのみ）
                    Mode = 200;
                    break;
                case Mail.SendKindBonusLevelUpReward: // レベルアップ報酬（即時受け取りのみ）
                    Mode = 200;
                    break;
                case Mail.SendKindManagement: // 運営からあなたへ
                    Mode = 200;
                    break;
                }
            }
            break;
        case 111: // Not Idle
            if ( ModeTimer == 0.0f ) {
                // The static Type and Message are set before the prefab is instantiated. The
                // component reference is kept so the mode can tell when the dialogue is gone.
                SimpleDialogue.Type = 1;
                SimpleDialogue.Message = "所持数の上限を超えているため\nこれ以上のメッセージを\n受けとれません。";
                GameObject temp2 = (GameObject)Instantiate(Resources.Load("Prefab/SimpleDialoguePrefab"));
                simpleDialogue = temp2.GetComponent<SimpleDialogue>();
            }
            if ( simpleDialogue == null ) {
                Mode = 101;
            }
            break;
        case 122:
            // 受け取り期限切れのメッセージ
            if ( ModeTimer == 0.0f ) {
                SimpleDialogue.Type = 1;
                SimpleDialogue.Message = "保管期間を過ぎました。\nこのメッセージは受けとれません。";
                GameObject obj = (GameObject)Instantiate(Resources.Load("Prefab/SimpleDialoguePrefab"));
                simpleDialogue = obj.GetComponent<SimpleDialogue>();
                // The expired mail's button is switched to the completed sprite and stops being
                // pushable.
                SetButtonCompleted(unitNumber);
            }
            if ( simpleDialogue == null ) {
                Mode = 101;
            }
            break;
        case 200:
            if ( ModeTimer == 0.0f ) {
                // Parent, mail and unit index are handed over through static fields before
                // instantiation, the same order used by the return, no-confirm and EP send
                // dialogues below.
                ReceiveConfirm.Parent = this;
                ReceiveConfirm.CurrentMail = currentMail;
                ReceiveConfirm.UnitNumber = unitNumber;
                GameObject temp = (GameObject)Instantiate(Resources.Load("Prefab/ReceiveConfirmPrefab"));
                receiveConfirm = temp.GetComponent<ReceiveConfirm>();
            }
            // Once the dialogue is destroyed, the push id 4520 decides between showing the result
            // (201) and going back to idle.
            if ( receiveConfirm == null ) {
                if ( CheckPushed(4520) ) {
                    Mode++;
                } else {
                    Mode = 101;
                }
            }
            break;
        case 201:
            if ( ModeTimer == 0.0f ) {
                GameObject temp = (GameObject)Instantiate(Resources.Load("Prefab/ReceiveResultPrefab"));
                receiveResult = temp.GetComponent<ReceiveResult>();
            }
            if ( receiveResult == null ) {
                Mode = 101;
            }
            break;
        case 300:
            if ( ModeTimer == 0.0f ) {
                ReturnConfirm.Parent = this;
                ReturnConfirm.CurrentMail = currentMail;
                ReturnConfirm.UnitNumber = unitNumber;
                GameObject temp = (GameObject)Instantiate(Resources.Load("Prefab/ReturnConfirmPrefab"));
                returnConfirm = temp.GetComponent<ReturnConfirm>();
            }
            if ( returnConfirm == null ) {
                // Same close handling as the receive confirm, using push id 4820 to move on to the
                // return result.
                if ( CheckPushed(4820) ) {
                    Mode++;
                } else {
                    Mode = 101;
                }
            }
            break;
        case 301:
            if ( ModeTimer == 0.0f ) {
                GameObject temp = (GameObject)Instantiate(Resources.Load("Prefab/ReturnResultPrefab"));
                returnResult = temp.GetComponent<ReturnResult>();
            }
            if ( returnResult == null ) {
                Mode = 101;
            }
            break;
        case 400:
            if ( ModeTimer == 0.0f ) {
                ReturnNoConfirm.Parent = this;
                ReturnNoConfirm.CurrentMail = currentMail;
                ReturnNoConfirm.UnitNumber = unitNumber;
                GameObject temp = (GameObject)Instantiate(Resources.Load("Prefab/ReturnNoConfirmPrefab"));
                returnNoConfirm = temp.GetComponent<ReturnNoConfirm>();
            }
            if ( returnNoConfirm == null ) {
                Mode = 101;
            }
            break;
        case 500:
            if ( ModeTimer == 0.0f ) {
                EpSendConfirm.Parent = this;
                // Besides the mail and index, the EP send dialogue is told it was opened from the
                // mail list and which sender the EP goes to.
                EpSendConfirm.From = EpSendConfirm.FromMailList;
                EpSendConfirm.CurrentMail = currentMail;
                EpSendConfirm.UnitNumber = unitNumber;
                EpSendConfirm.CurrentUserId = currentMail.SenderId;
                GameObject temp = (GameObject)Instantiate(Resources.Load("Prefab/EpSendConfirmPrefab"));
                epSendConfirm = temp.GetComponent<EpSendConfirm>();
            }
            if ( epSendConfirm == null ) {
                // Push id 2220 selects the EP send result; anything else returns to idle.
                if ( CheckPushed(2220) ) {
                    Mode++;
                } else {
                    Mode = 101;
                }
            }
            break;
        case 501:
            if ( ModeTimer == 0.0f ) {
                GameObject temp = (GameObject)Instantiate(Resources.Load("Prefab/EpSendResultPrefab"));
                epSendResult = temp.GetComponent<EpSendResult>();
            }
            if ( epSendResult == null ) {
                Mode = 101;
            }
            break;
        case 800:
            if ( ModeTimer == 0.0f ) {
                ReceiveAllConfirm.Parent = this;
                GameObject temp = (GameObject)Instantiate(Resources.Load("Prefab/ReceiveAllConfirmPrefab"));
                receiveAllConfirm = temp.GetComponent<ReceiveAllConfirm>();
            }
            // Until 4610 or 4620 is seen after the dialogue closes, the mode stays at 800 and
            // keeps polling.
            if ( receiveAllConfirm == null ) {
                if ( CheckPushed(4610) ) {
                    Mode = 101;
                }
                if ( CheckPushed(4620) ) {
                    Mode++;
                }
            }
            break;
        case 801:
            if ( ModeTimer == 0.0f ) {
                GameObject temp = (GameObject)Instantiate(Resources.Load("Prefab/ReceiveResultPrefab"));
                receiveResult = temp.GetComponent<ReceiveResult>();
            }
            if ( receiveResult == null ) {
                // After the result closes, the unprocessed mails are recounted. Any left over
                // means the cap stopped the batch, so the over-limit dialogue is shown; none left
                // returns to idle.
                int count = 0;
                for (int i = 0; i < ServerAPIController.SACMail.Count; ++i) {
                    // 個別受け取り済みは除く
                    if ( !ServerAPIController.SACMail[i].Processed ) {
                        ++count;
                    }
                }
                if (count == 0) {
                    Mode = 101;
                } else {
                    Mode = 111;
                }
            }
            break;
        // Close Window
        case 999:
            // Close starts the closing animations. Only after windowMain's tasks finish are the
            // units and buttons finished, followed by this object.
            if ( ModeTimer == 0.0f ) {
                Close();
            }
            if ( windowMain.CheckTaskCompleted() ) {
                for ( int i = 0;i < mailListUnitCount;++i ) {
                    mailListUnit[i].Finish();
                    buttonMailList[i].FinishWithParts();
                }
                Finish();
            }
            break;
        }
        // プロセス後処理
        ModePostProcess();
    }

    /// <summary>
    /// Builds every part from map "G". It fills the unit and button arrays and the layout vectors
    /// that SetEnabled, Open, Close and CheckReceiveAllDisable depend on.
    /// </summary>
    private void InitializeWindow() {
        // マップの初期化
        InitializeMap("G");
        // 黒背景
        black = MakePartsGroup("bg_black", "bg_black");
        // タイトル
        headLine = MakePartsGroup("title_base", "title_base");
        AddPartsGroup(headLine, "title_message");
        // ウィンドウメイン
        windowMain = MakePartsGroup("window03", "window03");
        // インフォメーションメッセージ
        windowMessage = AddFontLetterSet(windowMain, "メッセージ保管件数:300件　保管期間:30日以内\n（保管件数・期間を超えると削除されます。）", GetPosition("G_txt_01")+new Vector2(0.0f,-0.05f), new Vector2(0.8f,0.8f), new Color(1.0f,1.0f,1.0f,1.0f), new Vector2(),  0.264f, true, true, UserInterfaceSortingOrderParts, 0 );
        // スワイプつけて
        AddPartsGroup(windowMain, "maskon_03");
        AddPartsGroup(windowMain, "maskoff_03");
        // クローズボタン
        buttonClose = MakePartsGroup("btn_close", "btn_close");
        // 全て受け取りボタン位置調整
        buttonReceiveAll = MakePartsGroup("btn_get_all", "btn_get_all");
        // Shifts the receive-all button 0.15 units down from its map position.
        MovePosition("btn_get_all", 0, new Vector2(0.0f, -0.15f));

        // Snapshot of the mail count; later changes to SACMail do not resize the list.
        mailListUnitCount = ServerAPIController.SACMail.Count;

        mailListUnit = new MailListUnit[mailListUnitCount];
        buttonMailList = new TextureMapPartsGroup[mailListUnitCount];
        // 配置
        unitPos = GetPosition("list01_base");
        // The row step is the gap between the first and second list01_base positions. For example,
        // a step y of -0.5 puts unit 3 at unitPos.y - 1.5.
        unitStep = GetPosition("list01_base", 1) - unitPos;
        swipePos = GetPosition("maskon_03");
        swipeHit = GetHit("maskon_03");
        // The scroll area is twice the mask's half-width wide and one row height per mail plus 0.2
        // tall. With 10 mails and a step y of -0.5, that is 5.2.
        swipeArea = new Vector2(swipeHit.x * 2.0f, -unitStep.y * mailListUnitCount + 0.2f);
        buttonOffset = GetPosition("btn_conf") - unitPos;
        // List buttons take 80% of the btn_conf hit size.
        buttonHit = GetHit("btn_conf") * 0.8f;

        // Static offsets shared by every MailListUnit and measured from the row origin. The
        // message starts 0.5 right of the icon, and the name uses the same x.
        MailListUnit.OffsetIcon = GetPosition("icon_pf") - unitPos;
        MailListUnit.OffsetMessage.x = MailListUnit.OffsetIcon.x + 0.5f;
        MailListUnit.OffsetMessage.y = GetPosition("G_text").y - unitPos.y;
        MailListUnit.OffsetName.x = MailListUnit.OffsetMessage.x;
        MailListUnit.OffsetName.y = GetPosition("username_text").y - unitPos.y;
        // スワイプ機能追加
        Scroll = MakeSwipeScroll(this, 2, false, swipePos, swipeHit, swipeArea, new Vector2(0.0f, 0.6f), true);
        // ステージユニット
        for ( int i = 0; i < mailListUnitCount; ++i ) {
            // Every unit and its button share the same sorting base, with the button drawn one
            // order above its unit.
            Vector2 position = unitPos+unitStep*(float)i;
            int sortingOrder = UserInterfaceSortingOrderParts;
            int materialType = 3;
            mailListUnit[i] = AddMailListUnit(windowMain, Scroll, ServerAPIController.SACMail[i], i, position, sortingOrder, materialType);
            // ボタンを変化させる
            string textureName = "btn_accept";
            // Request mails (EP or key) get the btn_conf texture; every other kind gets
            // btn_accept.
            if ( ServerAPIController.SACMail[i].SendKind == Mail.SendKindRequestEp || ServerAPIController.SACMail[i].SendKind == Mail.SendKindRequestKey ) {
                textureName = "btn_conf";
            }
            buttonMailList[i] = AddMailListButton(windowMain, textureName, position + buttonOffset, buttonHit, sortingOrder + 1, materialType);
            // Linking to the scroll makes each button move with the swiped list.
            buttonMailList[i].LinkSwipeScroll(Scroll);
        }

        CleanUp();
    }
    /// <summary>
    /// Acts only while the button is pushable, so repeated calls are harmless. It swaps in the
    /// completed sprite and clears Pushable.
    /// </summary>
    public void SetButtonCompleted(int number) {
        if ( buttonMailList[number].Pushable == 1 ) {
            buttonMailList[number].PartsList[0].ChangeSprite("TextureMap/btn_comp");
            buttonMailList[number].Pushable = 0;
        }
    }

    /// <summary>
    /// Called every frame, and skipped before InitializeWindow because buttonReceiveAll is still
    /// null. It counts mails that are neither requests nor already processed, and disables
    /// receive-all when none remain. This method only ever disables the button.
    /// </summary>
    private void CheckReceiveAllDisable() {
        if ( buttonReceiveAll != null ) {
            int enableCount = 0;
            for ( int i = 0; i < mailListUnitCount; ++i ) {
                Mail mail = ServerAPIController.SACMail[i];
                if (mail.SendKind != Mail.SendKindRequestEp
                && mail.SendKind != Mail.SendKindRequestKey
                && !mail.Processed ) {
                    ++enableCount;
                }
            }
            if (enableCount == 0) {
                SetButtonDisable(buttonReceiveAll);
            }
        }
    }
    /// <summary>
    /// Toggles every built part together, including all list units and buttons.
    /// </summary>
    private void SetEnabled( bool enabled ) {
        black.Enabled = enabled;
        headLine.Enabled = enabled;
        windowMain.Enabled = enabled;
        buttonClose.Enabled = enabled;
        buttonReceiveAll.Enabled = enabled;
        for ( int i = 0;i < mailListUnitCount;++i ) {
            mailListUnit[i].Enabled = enabled;
            buttonMailList[i].Enabled = enabled;
        }
    }
    /// <summary>
    /// Queues the opening animations and registers push ids: 4410 for close, 4420 for receive-all
    /// and 4430 + i for each mail button.
    /// </summary>
    private void Open() {
        AddTaskSetOpenFade(black);
        AddTaskSetOpenUpperWindow(headLine);
        AddTaskSetOpenCenterWindow(windowMain);
        AddTaskSetOpenRightCancelButton(buttonClose, 4410, 1, 1, 0);
        int enabled;
        float alpha;
        // With no mails, receive-all is created unpushable and dimmed to half brightness. For
        // example, 0 mails gives enabled 0 and alpha 0.5.
        if ( mailListUnitCount == 0 ) {
            enabled = 0;
            alpha = 0.5f;
        } else {
            enabled = 1;
            alpha = 1.0f;
        }
        Color color = new Color(alpha,alpha,alpha,1.0f);
        buttonReceiveAll.PartsList[0].SetColor(color);
        AddTaskSetOpenCenterDecideButtonBubble(buttonReceiveAll, 4420, 1, enabled, 0);
        for ( int i = 0;i < mailListUnitCount;++i ) {
            buttonMailList[i].AddTask(new float[]{
                10.0f, 0.0f, 4430.0f + (float)i, 1.0f, 1.0f, 0.0f, 0.0f, 1.0f
                } );
        }
    }
    /// <summary>
    /// Scrolling is stopped and the foster parent set in mode 100 is restored before the closing
    /// animations are queued.
    /// </summary>
    private void Close() {
        Scroll.Active = false;
        windowMain.RestoreFosterParent();
        AddTaskSetCloseFade(black);
        AddTaskSetCloseUpperWindow(headLine);
        AddTaskSetCloseCenterWindow(windowMain);
        AddTaskSetCloseRightCancelButton(buttonClose);
        // Receive-all is re-parented under windowMain at close.
        buttonReceiveAll.ChangeParent(windowMain);
    }
}
