/*
 * Drives the map scene as a per-frame state machine keyed on the inherited Mode value. Update
 * first walks a chain of server requests in modes 0 to 14: user data, invite list, game-friend
 * data and three optional friend lists, each paired with a retry dialog step. It then jumps to
 * ModeInitializeMap, which builds the global menu and round map and picks the first screen from a
 * queue. From then on each mode instantiates one prefab on its first frame, waits until that
 * component is gone, and reads which button was pushed to choose the next mode. Static flags, the
 * static fields of other screen classes and ModeRestore carry state between modes and across scene
 * loads.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SceneMapController : UserInterfaceController
{
    /// <summary>
    /// Set true in mode 0. When it is still true on reaching mode 8, the send-EP list is requested,
    /// and it is cleared once that response has been processed.
    /// </summary>
    public static bool ListGetSendEpRequest = false;
    /// <summary>
    /// Same pattern as ListGetSendEpRequest, read by mode 10 to decide whether the help-EP list is
    /// requested or skipped.
    /// </summary>
    public static bool ListGetHelpEpRequest = false;
	/// <summary>
	/// Mode 0 sets this false, so mode 12 sends its request only if something sets it true before
	/// mode 12 runs. Otherwise mode 12 calls CommunicationSkip and moves on.
	/// </summary>
	public static bool ListGetHelpKeyRequest = false;
    /// <summary>
    /// Pushed into preModeList when tutorial level 3 is reached, so it has to be set before this
    /// scene loads to choose the screen the map opens on.
    /// </summary>
    public static int EntryMode;

    /// <summary>
    /// Named modes start at 100 so they cannot clash with the numbered fetch steps 0 to 14 handled
    /// at the top of the switch.
    /// </summary>
    public const int ModeInitializeMap = 100;
    public const int ModeRoundMap = 101;
    public const int ModeRoundInstruction = 102;
    public const int ModeRankingInstruction = 103;
    public const int ModeSetUp = 104;
    public const int ModePreDemo = 105;
    public const int ModePaddleSelect = 106;
    public const int ModeGachaConfirm = 107;
    public const int ModeGachaDemo = 108;
    public const int ModeGachaResult = 109;
    public const int ModeFriendHelp = 110;
    public const int ModeItemInstruction = 111;
    public const int ModeUpgrade = 112;
    public const int ModeMailList = 113;
    public const int ModeFriendList = 114;
    public const int ModeFriendInvite = 115;
    public const int ModeOptions = 116;
    public const int ModeEventDialogue0 = 117;
    public const int ModeEventDialogue1 = 118;
    public const int ModeEventDialogue2 = 119;
    public const int ModeEventDialogue3 = 120;
    public const int ModePlayerInstruction = 121;
    public const int ModeFriendInstruction = 122;
	public const int ModeFriendInstructionList = 123;
    /// <summary>
    /// ModeLeadLineLoginConfirm through ModeLeadLineLogin3 must stay consecutive, because the login
    /// cases move with Mode++, Mode += 2, Mode -= 2 and Mode -= 3 instead of naming their target.
    /// </summary>
    public const int ModeLeadLineLoginConfirm = 124;
    public const int ModeLeadLineLogin0 = 125;
    public const int ModeLeadLineLogin1 = 126;
    public const int ModeLeadLineLogin2 = 127;
    public const int ModeLeadLineLogin3 = 128;
    public const int ModeLogin = 129;
    public const int ModeCheckPointRewardConfirm = 130;
    public const int ModeLineUserNameConfirm = 131;
    public const int ModeEndOfArea = 132;
    public const int ModeTutorialDemo = 133;

    /// <summary>
    /// Created by ModeInitializeMap at ModeTimer 1 and kept for the rest of the scene. Later modes
    /// read its friend lists and round offset, and toggle it during the gacha and the area-start
    /// scenario.
    /// </summary>
    private RoundMap roundMap;
    /// <summary>
    /// Each screen field holds the component of the prefab its mode creates. The mode waits while
    /// the reference is live and treats it comparing equal to null, as Unity does for destroyed
    /// objects, as the signal that the screen closed.
    /// </summary>
    private RoundInstruction roundInstruction;
    private RankingInstruction rankingInstruction;
    private SetUp setUp;
    private PaddleSelect paddleSelect;
    private GachaConfirm gachaConfirm;
    private GachaResult gachaResult;
    private FriendHelp friendHelp;
    private Upgrade upgrade;
    private MailList mailList;
    private Options options;
    private EventDialogue eventDialogue;
    private EventDialogueShop eventDialogueShop;
    private TutorialDemo tutorialDemo;
	private FriendList friendList;
    private ItemInstruction itemInstruction;
	private FriendInvite friendInvite;
    private PlayerInstruction playerInstruction;
    private FriendInstruction friendInstruction;
	private FriendInstructionList friendInstructionList;
    private EndOfArea endOfArea;
    /// <summary>
    /// Root object of the gacha animation prefab. ModeGachaDemo destroys it once the animation
    /// reports completion.
    /// </summary>
    private GameObject gacha;
    /// <summary>
    /// Both tracks are created in Awake: the map track, and the gacha track that replaces it only
    /// during ModeGachaDemo.
    /// </summary>
    private Bgm bgm;
    private Bgm bgmGacha;
    /// <summary>
    /// Queue of modes to show once the map is built. It is filled at ModeTimer 16 of
    /// ModeInitializeMap and popped from the front by that case, ModeEndOfArea and
    /// ModeLineUserNameConfirm. For tutorial level 1 it holds LineUserNameConfirm then
    /// RoundInstruction, with EndOfArea in front when the top round was just cleared.
    /// </summary>
    private List<int> preModeList;
    /// <summary>
    /// Captured in ModeRoundMap from the pushed reward marker, or -1 when nothing was pushed. It is
    /// kept in a field because ModeCheckPointRewardConfirm uses it as the RoundDefine index on a
    /// later frame.
    /// </summary>
    private int rewardNumber;

    /// <summary>
    /// Resets shared pause and pool state, sets the paddle page range and loads both music tracks
    /// before the first Update.
    /// </summary>
    void Awake()
	{
        // 読み込み時とポーズ解除時にfalseにする必要あり
        CommonController.SystemPause = CommonController.SystemPauseTemp = false;

        CommonController.ResetPools();
        Initialize(true);

        // Pages hold eight paddles each, so the starting page is the one containing the equipped
        // paddle: index 13 gives page 13 / 8 = 1.
        PaddleSelect.SelectPage = Preferences.InfoPlayer.Get_PaddleEquipped() / 8;
        // The last page index is the page count rounded up, minus one: 17 opened kinds give (17 +
        // 7) / 8 - 1 = 2, so pages run 0 to 2. With no opened kinds the result is 7 / 8 - 1 = -1,
        // which the next check raises to 0.
        PaddleSelect.SelectPageMax = (Preferences.InfoPlayer.GetOpenedPaddleKindCountAll() + 7) / 8 - 1;

        if (PaddleSelect.SelectPageMax < 0) 
        {
            PaddleSelect.SelectPageMax = 0;
        }

        // Clears any help user left in shared state from before this scene loaded.
        CommonController.HelpUser = null;

        // BGM読み込み
        bgm = Bgm.Generate("bgm015");
        bgmGacha = Bgm.Generate("bgm010");
	}

    /// <summary>
    /// The map track starts here, before the server fetch steps run. ModeInitializeMap only
    /// restarts it if something has stopped it.
    /// </summary>
    void Start()
    {
        bgm.Play();
    }

    /// <summary>
    /// Runs once per frame. ModePreProcess and ModePostProcess bracket the switch, and the early
    /// returns inside some cases also skip ModePostProcess for that frame.
    /// </summary>
    void Update()
    {
        // コモンコントローラー管理データログ出力
        CommonController.LogPools();

        CheckReturnTitle();

        // When this returns true, the whole switch and ModePostProcess are skipped for this frame.
        if (ModePreProcess(true))
		{
			return;
		}
		
		// モードにより処理分岐
		switch (Mode)
		{
//---------------------------------------------------------------------------------
// プレイヤーデータ取得
//---------------------------------------------------------------------------------
            case 0:
				// 初期化
				if(ModeTimer == 0)
                {
                    // The loading overlay shows its message but no character while the startup
                    // requests run. ModeInitializeMap later turns the message off and resets the
                    // overlay.
                    Loading.MessageOn();
                    Loading.CharacterOff();
                    Loading.ForceOn();
                    GlobalMenu.UpdateEnergyDisplay = true;
                    // Both friend list requests are armed for this pass through the fetch chain,
                    // and the help-key request is disarmed.
                    ListGetSendEpRequest = true;
                    ListGetHelpEpRequest = true;
					ListGetHelpKeyRequest = false;

                    // The request is sent once, on the first frame of the mode. Later frames only
                    // poll Completed, Error and TimeOut.
                    ServerAPIController.UserGetData(Preferences.InfoPlayer.Get_UserId());
                }

                // リクエスト完了処理
                if (ServerAPIController.Completed)
                {
                    // Stores the response, then skips error step 1 and goes to the invite list
                    // fetch in mode 2.
                    ServerAPIController.PostUserGetData();
                    Mode += 2;
                }

                // [ユーザーデータ取得] エラー/タイムアウト
                if (ServerAPIController.Error || ServerAPIController.TimeOut)
                {
                    // On error or timeout, mode 1 shows an error dialog and then steps back to 0.
                    // There the first-frame branch sends the request again.
                    Mode++;
                }

				break;

            // Error step shared by the request steps of this chain. The dialog opens on the first
            // frame, and once simpleDialogue reads as null the previous request mode is retried.
            case 1:
				// 初期化
				if(ModeTimer == 0)
                {
                    simpleDialogue = SimpleDialogue.RequestErrorDialogue();
                }

                if (simpleDialogue == null)
                {
                    Mode--;
                }

                break;

//---------------------------------------------------------------------------------
// 招待リスト取得
//---------------------------------------------------------------------------------
            case 2:
				// 初期化
				if(ModeTimer == 0)
                {
                    Loading.ForceOn();
                    ServerAPIController.InviteGetData();
                }
			
                // リクエスト完了処理
                if (ServerAPIController.Completed)
                {
                    ServerAPIController.PostInviteGetData();
                    // Goes from 2 straight to 6, so values 4 and 5 are never entered by this
                    // chain.
                    Mode += 4;
                }

                // [招待リスト取得] エラー/タイムアウト
                if (ServerAPIController.Error || ServerAPIController.TimeOut)
                {
                    Mode++;
                }

				break;

            case 3:
				// 初期化
				if(ModeTimer == 0)
                {
                    simpleDialogue = SimpleDialogue.RequestErrorDialogue();
                }

                if (simpleDialogue == null)
                {
                    Mode--;
                }

                break;
//---------------------------------------------------------------------------------
// ゲームフレンドデータ取得
//---------------------------------------------------------------------------------
            case 6:
				// 初期化
				if(ModeTimer == 0)
                {
                    Loading.ForceOn();
                    ServerAPIController.UserGetMultiData(ServerAPIController.SACGameFriend);
                }
			
                // リクエスト完了処理
                if (ServerAPIController.Completed)
                {
                    ServerAPIController.PostUserGetMultiData(ServerAPIController.SACGameFriend);
                    // The game-friend index is built right after the multi-user response is
                    // stored, before the friend lists fetched in modes 8 to 12 are processed.
                    ServerAPIController.MakeGameFriendIndex();
                    Mode += 2;
                }

                // [マルチユーザーデータ取得] エラー/タイムアウト
                if (ServerAPIController.Error || ServerAPIController.TimeOut)
                {
                    Mode++;
                }

				break;

            case 7:
				// 初期化
				if(ModeTimer == 0)
                {
                    simpleDialogue = SimpleDialogue.RequestErrorDialogue();
                }

                if (simpleDialogue == null)
                {
                    Mode--;
                }

                break;

//---------------------------------------------------------------------------------
// ゲームフレンドからの贈り物取得
//---------------------------------------------------------------------------------
            case 8:
				// 初期化
				if(ModeTimer == 0)
                {
                    Loading.ForceOn();

                    // When the flag is false no request goes out. CommunicationSkip is called
                    // instead and Mode jumps to 10, returning at once, so this frame neither polls
                    // the API nor runs ModePostProcess.
                    if ( ! ListGetSendEpRequest)
                    {
                        ServerAPIController.CommunicationSkip();
                        Mode += 2;
                        return;
                    }

                    ServerAPIController.ListGetSendEp(ServerAPIController.SACGameFriend);
                }
			
                // リクエスト完了処理
                if (ServerAPIController.Completed)
                {
                    ServerAPIController.PostListGetSendEp();
                    // Clearing the flag after a processed response means a later visit to mode 8
                    // skips the request unless the flag is set again first.
                    ListGetSendEpRequest = false;
                    Mode += 2;
                }

                // ゲームフレンドからの贈り物取得 エラー/タイムアウト
                if (ServerAPIController.Error || ServerAPIController.TimeOut)
                {
                    Mode++;
                }

				break;

            case 9:
				// 初期化
				if(ModeTimer == 0)
                {
                    simpleDialogue = SimpleDialogue.RequestErrorDialogue();
                }

                if (simpleDialogue == null)
                {
                    Mode--;
                }

                break;
//---------------------------------------------------------------------------------
// ゲームフレンドへの援助取得
//---------------------------------------------------------------------------------
            case 10:
				// 初期化
				if(ModeTimer == 0)
                {
                    Loading.ForceOn();

                    // Same skip path as mode 8, moving on to mode 12.
                    if ( ! ListGetHelpEpRequest)
                    {
                        ServerAPIController.CommunicationSkip();
                        Mode += 2;
                        return;
                    }

                    ServerAPIController.ListGetHelpEp(ServerAPIController.SACGameFriend);
                }
			
                // リクエスト完了処理
                if (ServerAPIController.Completed)
                {
                    ServerAPIController.PostListGetHelpEp();
                    ListGetHelpEpRequest = false;
                    Mode += 2;
                }

                // ゲームフレンドへの援助取得 エラー/タイムアウト
                if (ServerAPIController.Error || ServerAPIController.TimeOut)
                {
                    Mode++;
                }

				break;

            case 11:
				// 初期化
				if(ModeTimer == 0)
                {
                    simpleDialogue = SimpleDialogue.RequestErrorDialogue();
                }

                if (simpleDialogue == null)
                {
                    Mode--;
                }

                break;

//---------------------------------------------------------------------------------
// ゲームフレンドからの救援要請取得
//---------------------------------------------------------------------------------
            case 12:
                // 初期化
                if (ModeTimer == 0)
                {
                    Loading.ForceOn();

                    // Same skip path, moving on to mode 14.
                    if (!ListGetHelpKeyRequest)
                    {
                        ServerAPIController.CommunicationSkip();
                        Mode += 2;
                        return;
                    }

                    ServerAPIController.ListGetHelpKey(ServerAPIController.SACGameFriend);
                }

                // リクエスト完了処理
                if (ServerAPIController.Completed)
                {
                    ServerAPIController.PostListGetHelpKey();
                    ListGetHelpEpRequest = false;
                    Mode += 2;
                }

                // ゲームフレンドからの救援要請取得 エラー/タイムアウト
                if (ServerAPIController.Error || ServerAPIController.TimeOut)
                {
                    Mode++;
                }

                break;

            case 13:
                // 初期化
                if (ModeTimer == 0)
                {
                    simpleDialogue = SimpleDialogue.RequestErrorDialogue();
                }

                if (simpleDialogue == null)
                {
                    Mode--;
                }

                break;

//---------------------------------------------------------------------------------
// データ取得完了後、各モードにジャンプ
//---------------------------------------------------------------------------------
            case 14:
				// 初期化
                Mode = ModeInitializeMap;

				break;

//---------------------------------------------------------------------------------
// マップ初期化
//---------------------------------------------------------------------------------
			case ModeInitializeMap:
                // 初期化
				if(ModeTimer == 0)
                {
                    Loading.MessageOff();
                    Loading.ForceReset();

                    // チュートリアルのラウンド開始クリア時および、通常振り分けラウンドクリア時にシナリオを読む
                    if (!GameInterfaceController.IsRankingRoundOld && GameInterfaceController.Cleared)
                    {
						int roundSet = SceneGameController.RoundSet;

						// Areas hold fifteen rounds numbered from 1. RoundSet 30 gives area 29 /
						// 15 + 1 = 2 and round 29 % 15 + 1 = 15, so the areaend02 scenario is
						// requested. RoundSet 31 gives area 3, round 1, and nothing is requested.
						int areaNumber = (roundSet - 1) / 15 + 1;
                        int roundNumber = (roundSet - 1) % 15 + 1;

                        if (roundNumber == 15)
                        {
                            // Map music stops for the area-end scenario. The ModeTimer 1 step
                            // below restarts it if it is not playing.
                            bgm.Stop();
							UserInterfaceController.RequestScenario(string.Format("areaend{0:D2}", areaNumber)); // エリア終了
                        }
                    }

                    // The cleared-round count is recomputed before the tutorial level 3 branch at
                    // ModeTimer 16 reads GetClearedRound.
                    Preferences.InfoPlayer.CalculateClearedRound();
                }

                // ゲーム起動開始フレームから1でBGM再生開始
                if (ModeTimer == 1)
                {
                    if ( ! bgm.CheckPlaying())
                    {
                        bgm.Play();
                    }

                    // The global menu and the round map are built on the second frame of the mode.
                    // Every later mode relies on Menu and roundMap being set.
                    GameObject menuObject = (GameObject)Instantiate(Resources.Load("Prefab/GlobalMenuPrefab"));
                    Menu = menuObject.GetComponent<GlobalMenu>();

                    // Set before the prefab is instantiated so the new RoundMap can see type 0
                    // from its first frame.
                    RoundMap.Type = 0; // 通常
                    GameObject roundMapObject = (GameObject)Instantiate(Resources.Load("Prefab/RoundMapPrefab"));
                    roundMap = roundMapObject.GetComponent<RoundMap>();
                }

				// ラウンドマップ初期化終了
				if(ModeTimer == 16)
				{
                    preModeList = new List<int>();

                    // The area-end screen goes first when the top round was just cleared. The flag
                    // is reset so a later return to this scene does not show it again.
                    if (GameInterfaceController.MaxRoundCleared)
                    {
                        preModeList.Add(ModeEndOfArea);

                        GameInterfaceController.MaxRoundCleared = false;
                    }

                    // チュートリアルレベルによりラウンド番号を設定し開始ダイアログ表示
                    if (Preferences.InfoPlayer.Get_TutorialLevel() == 1)
                    {
                        // Tutorial level 1 fixes the round at 2 and queues the LINE name notice
                        // before the round instruction, so the player ends up on round 2's
                        // instruction.
                        Preferences.InfoPlayer.Set_Round(2);
                        preModeList.Add(ModeLineUserNameConfirm); // LINEユーザー名表示
                        preModeList.Add(ModeRoundInstruction); // 初期ダイアログ
                    }
                    else if (Preferences.InfoPlayer.Get_TutorialLevel() == 2)
                    {
                        // Tutorial level 2 fixes the round at 3 and opens the premium gacha (id 2)
                        // without its confirm step. Because ModeRestore is ModeSetUp, confirm,
                        // demo and result lead into paddle selection, and closing that goes to
                        // SetUp rather than the map.
                        Preferences.InfoPlayer.Set_Round(3);
                        UserInterfaceController.RequestScenario("tutorial06");
                        GachaConfirm.GachaId = 2;
                        GachaConfirm.SkipConfirm = true;
				        preModeList.Add(ModeGachaConfirm); // プレミアムガチャ
                        ModeRestore = ModeSetUp;
                    }
                    else if (Preferences.InfoPlayer.Get_TutorialLevel() == 3)
                    {
                        // Scenarios are chosen by cleared round count: above 20 both are
                        // requested, above 10 only tutorial15. RequestScenarioOnce is used here
                        // rather than RequestScenario.
                        if (Preferences.InfoPlayer.GetClearedRound() > 20) UserInterfaceController.RequestScenarioOnce("tutorial11"); // エリア開放
                        if (Preferences.InfoPlayer.GetClearedRound() > 10) UserInterfaceController.RequestScenarioOnce("tutorial15"); // エリア以降
						// Outside these tutorial branches, the first screen is whatever EntryMode
						// holds.
						preModeList.Add(EntryMode); // 通常
                    }
                    
                    // Enters the front of the queue. The rest is popped later by ModeEndOfArea and
                    // ModeLineUserNameConfirm.
                    Mode = preModeList[0];
                    preModeList.RemoveAt(0);
                }
				break;

//---------------------------------------------------------------------------------
// 通常マップ処理
//---------------------------------------------------------------------------------
			case ModeRoundMap:
				// 初期化
				if(ModeTimer == 0)
                {
                    // When LoadSceneMap(false) returns true, the UI is finished here and the frame
                    // ends without the button checks or ModePostProcess.
                    if (CommonController.LoadSceneMap(false))
                    {
                        UserInterfaceController.Finish();
                        return;
                    }

                    // Entering the map marks the next round as normal. ModeRankingInstruction sets
                    // this true, and SetUp and PreDemo read it.
                    CommonController.IsRankingRound = false;
                    // Clears pushes left from the screen just closed so they are not read as map
                    // buttons.
                    ResetPushed();
				}

                // ボタン処理
                if (CheckPushed(PushedIdRoundMapMailList))
                {
                    Mode = ModeMailList;
                }

                if (CheckPushed(PushedIdRoundMapFriendList))
                {
                    // The friend list and the ranking need LINE login unless running in the editor
                    // or LineLoginType is 0. Otherwise the login prompt chain starts.
                    if (CommonController.RunningOnEditor || ServerAPIController.LineLoginType == 0)
                    {
                        FriendList.DirectOpen = false;
                        Mode = ModeFriendList;
                    }
                    else
                    {
                        Mode = ModeLeadLineLoginConfirm;
                    }
                }

                if (CheckPushed(PushedIdRoundMapOptions))
                {
                    Mode = ModeOptions;
                }

                if (CheckPushed(PushedIdRoundMapUpgrade))
                {
                    Mode = ModeUpgrade;
                }

                if (CheckPushed(PushedIdRoundMapRanking))
                {
                    if (CommonController.RunningOnEditor || ServerAPIController.LineLoginType == 0)
                    {
                        RankingInstruction.DataReflesh = true;
                        Mode = ModeRankingInstruction;
                    }
                    else
                    {
                        Mode = ModeLeadLineLoginConfirm;
                    }
                }

                if (CheckPushed(PushedIdRoundMapPaddle))
                {
                    // Records the map as the mode ModePaddleSelect returns to when it closes.
                    ModeRestore = Mode;
                    Mode = ModePaddleSelect;
                }

                if (CheckPushed(PushedIdRoundMapPlayerIcon))
                {
                    Mode = ModePlayerInstruction;
                }

                // Returns -1 when no friend icon was pushed, otherwise a number used to index
                // roundMap.FriendOnRound.
                int friendNumber = UserInterfaceController.CheckPushed(PushedIdRoundMapFriendIcon, 1000);

                if (friendNumber != -1)
                {
					// With several friends on the round, the list screen opens with all of them;
					// with one, its detail opens directly. Random.Range with ints excludes the
					// maximum, so a single entry yields index 0.
					if(roundMap.FriendOnRound[friendNumber].Count > 1)
					{
						FriendInstructionList.CurrentUserList = roundMap.FriendOnRound[friendNumber];
						Mode = ModeFriendInstructionList;
					}
					else
					{
						FriendInstruction.CurrentUser = roundMap.FriendOnRound[friendNumber][UnityEngine.Random.Range(0, roundMap.FriendOnRound[friendNumber].Count)];
                    	Mode = ModeFriendInstruction;
					}
                }
                
                int selectedRound = UserInterfaceController.CheckPushed(PushedIdRoundMapSelect, 1000);

                if (selectedRound != -1)
                {
                    // The pushed number is added to roundMap.RoundOffset to form the stored round:
                    // offset 30 with number 4 stores round 34.
                    Preferences.InfoPlayer.Set_Round(roundMap.RoundOffset + selectedRound);
                    RoundInstruction.DataReflesh = true;
                    Mode = ModeRoundInstruction;
                }

                // Kept in a field, not a local, because ModeCheckPointRewardConfirm reads it on a
                // later frame.
                rewardNumber = UserInterfaceController.CheckPushed(PushedIdRoundMapReward, 1000);

                if (rewardNumber != -1)
                {
                    Mode = ModeCheckPointRewardConfirm;
                }

				break;
//---------------------------------------------------------------------------------
// ラウンド説明処理
//---------------------------------------------------------------------------------
			case ModeRoundInstruction:
				// 初期化
				if(ModeTimer == 0)
                {
                    // The instruction screen opens on the first frame. The button that closed it
                    // decides between the map and SetUp.
                    GameObject roundInstructionObject = 
                        (GameObject)Instantiate(Resources.Load("Prefab/RoundInstructionPrefab"));
                    roundInstruction = roundInstructionObject.GetComponent<RoundInstruction>();

                    // Marks the round as normal, so closing SetUp comes back to this screen.
                    CommonController.IsRankingRound = false;
                }

                // Buttons are read only after the screen component is gone, so a push acts once
                // the screen has closed itself.
                if (roundInstruction == null)
                {
                    if (CheckPushed(PushedIdRoundInstructionClose)) Mode = ModeRoundMap;
                    if (CheckPushed(PushedIdRoundInstructionSetUp)) Mode = ModeSetUp;
                }
				break;

//---------------------------------------------------------------------------------
// ランキング説明処理
//---------------------------------------------------------------------------------
			case ModeRankingInstruction:
				// 初期化
				if(ModeTimer == 0)
                {
                    GameObject rankingInstructionObject = 
                        (GameObject)Instantiate(Resources.Load("Prefab/RankingInstructionPrefab"));
                    rankingInstruction = rankingInstructionObject.GetComponent<RankingInstruction>();

                    // The ranking flag makes SetUp's close return here and keeps ModePreDemo from
                    // running the area-start scenario.
                    CommonController.IsRankingRound = true;
                }

                if (rankingInstruction == null)
                {
                    if (CheckPushed(PushedIdRankingInstructionClose)) Mode = ModeRoundMap;
                    if (CheckPushed(PushedIdRankingInstructionSetUp)) Mode = ModeSetUp;
                }
				break;

//---------------------------------------------------------------------------------
// 準備処理
//---------------------------------------------------------------------------------
			case ModeSetUp:
				// 初期化
				if(ModeTimer == 0)
                {
                    GameObject setUpObject = (GameObject)Instantiate(Resources.Load("Prefab/SetUpPrefab"));
                    setUp = setUpObject.GetComponent<SetUp>();
                }

                if (setUp == null)
                {
                    if (CheckPushed(PushedIdSetUpClose))
                    {
                        // Close goes back to whichever instruction screen opened SetUp, chosen by
                        // IsRankingRound.
                        if (CommonController.IsRankingRound)
                        {
                            Mode = ModeRankingInstruction;
                        }
                        else
                        {
                            Mode = ModeRoundInstruction;
                        }
                    }

                    if (CheckPushed(PushedIdSetUpCharacterChange))
                    {
                        // SetUp becomes the return target, so closing paddle selection comes back
                        // here.
                        ModeRestore = Mode;
                        Mode = ModePaddleSelect;
                    }

                    if (CheckPushed(PushedIdSetUpFriendHelp))
                    {
                        Mode = ModeFriendHelp;
                    }

                    if (CheckPushed(PushedIdSetUpItemInstruction))
                    {
                        Mode = ModeItemInstruction;
                    }

                    if (CheckPushed(PushedIdSetUpStart))
                    {
                        Mode = ModePreDemo;
                    }
                }
				break;

//---------------------------------------------------------------------------------
// ゲームシーンへ移行処理
//---------------------------------------------------------------------------------
			case ModePreDemo:
                // The area-start scenario applies only to normal rounds and is checked on the
                // first frame.
                if (!CommonController.IsRankingRound && ModeTimer == 0)
				{
                    Loading.ForceReset();

                    int areaNumber = (Preferences.InfoPlayer.Get_Round() - 1) / 15 + 1;
                    // Round 16 gives area 15 / 15 + 1 = 2 and 16 % 15 = 1, so the music stops, the
                    // menu and map are disabled and areastart02 is requested. Round 17 gives 2,
                    // and the scene loads with no scenario.
                    int roundNumber = Preferences.InfoPlayer.Get_Round() % 15;

                    if (roundNumber == 1)
					{
                        bgm.Stop();

                        UserInterfaceController.Menu.SetEnabled(false); // ラウンドストーリー中にグローバルメニューを操作不能にする
                        roundMap.SetEnabled(false);

                        UserInterfaceController.RequestScenario(string.Format("areastart{0:D2}", areaNumber)); // エリア開始
					}
					
				}

				// One frame later the UI is finished and the game scene is loaded.
				if (ModeTimer == 1)
				{
                    UserInterfaceController.Finish();
                    Application.LoadLevel("SceneGame");
				}
				break;

//---------------------------------------------------------------------------------
// パドルセレクト処理
//---------------------------------------------------------------------------------
			case ModePaddleSelect:
				// 初期化
				if(ModeTimer == 0)
                {
                    GameObject paddleSelectObject = 
                        (GameObject)Instantiate(Resources.Load("Prefab/PaddleSelectPrefab"));
                    paddleSelect = paddleSelectObject.GetComponent<PaddleSelect>();
                    // Clears pushes left from the screen that opened paddle selection.
                    ResetPushed();
                }

                if (paddleSelect == null)
                {
                    if (CheckPushed(PushedIdPaddleSelectClose))
                    {
                        // The map's character button is refreshed for a possibly changed paddle.
                        // The mode then returns to the one stored in ModeRestore by whoever opened
                        // paddle selection.
                        roundMap.ChangeButtonCharacter();
                        Mode = ModeRestore;
                    }

                    if (CheckPushed(PushedIdPaddleSelectGachaNormal))
                    {
                        // Gacha id 1 here and id 2 below. ModeGachaDemo turns the id into an
                        // animation type by subtracting one.
                        GachaConfirm.GachaId = 1;
                        GachaConfirm.SkipConfirm = false;
                        Mode = ModeGachaConfirm;
                    }

                    if (CheckPushed(PushedIdPaddleSelectGachaPremium))
                    {
                        GachaConfirm.GachaId = 2;
                        GachaConfirm.SkipConfirm = false;
                        Mode = ModeGachaConfirm;
                    }
                }
				break;

//---------------------------------------------------------------------------------
// ガチャ確認処理
//---------------------------------------------------------------------------------
			case ModeGachaConfirm:
				// 初期化
				if(ModeTimer == 0)
				{
                    GameObject gachaConfirmObject = 
                        (GameObject)Instantiate(Resources.Load("Prefab/GachaConfirmPrefab"));
                    gachaConfirm = gachaConfirmObject.GetComponent<GachaConfirm>();
                }

				if (gachaConfirm == null)
				{
					// 通信エラー
					if(ServerAPIController.ErrorCode != 0)
					{
                        Mode = ModePaddleSelect;
					}
					// ガチャやめる
					else if (CheckPushed(PushedIdGachaConfirmClose))
                    {
                        Mode = ModePaddleSelect;
                    }
					// ガチャ次へ
					else
                    {
                        Mode = ModeGachaDemo;
                    }
                }

				break;

//---------------------------------------------------------------------------------
// ガチャデモ処理
//---------------------------------------------------------------------------------
			case ModeGachaDemo:
				// 初期化
				if(ModeTimer == 0)
				{
                    // The map music is swapped for the gacha track, and the menu, map and map
                    // scrolling are deactivated while the animation plays.
                    bgm.Stop();
                    bgmGacha.Play();

                    UserInterfaceController.Menu.SetActive(false);
                    roundMap.SetActive(false);
                    roundMap.Scroll.Active = false;

                    // The animation gets the image and rank of the paddle kind the server
                    // returned. gacha_type is 0 for id 1 and 1 for id 2.
                    ConfigPaddle paddle = CommonController.PaddleDefine[ServerAPIController.SACGachaKind];
                    GachaAnimationController.character_id = paddle.Image;
                    GachaAnimationController.character_rank = paddle.Rank;
                    GachaAnimationController.gacha_type = GachaConfirm.GachaId - 1;
                    // Completed is cleared before the prefab is created, so a true value left from
                    // an earlier gacha cannot end this demo on its first frame.
                    GachaAnimationController.Completed = false;
                    
                    gacha = (GameObject)Instantiate(Resources.Load("Gacha/Prefab/GachaPrefab"));
				}

                // Once the animation reports completion, music, menu, map and scrolling are
                // restored and the animation object is destroyed before the result screen.
                if (GachaAnimationController.Completed)
				{
                    bgmGacha.Stop();
                    bgm.Play();

                    UserInterfaceController.Menu.SetActive(true);
                    roundMap.SetActive(true);
                    roundMap.Scroll.Active = true;

                    Destroy(gacha);

                    Mode = ModeGachaResult;
                }

				break;

//---------------------------------------------------------------------------------
// ガチャ結果処理
//---------------------------------------------------------------------------------
			case ModeGachaResult:
				// 初期化
				if(ModeTimer == 0)
				{
                    GameObject gachaResultObject = 
                        (GameObject)Instantiate(Resources.Load("Prefab/GachaResultPrefab"));
                    gachaResult = gachaResultObject.GetComponent<GachaResult>();
                    Debug.Log(gachaResult);
                }

                if (gachaResult == null)
				{
					if (CheckPushed(PushedIdGachaResultClose))
                    {
                        Mode = ModePaddleSelect;
                    }

					if (CheckPushed(PushedIdGachaResultAgain))
                    {
                        // Again returns to the confirm step with confirmation shown, even if the
                        // previous draw skipped it.
                        GachaConfirm.SkipConfirm = false;
                        Mode = ModeGachaConfirm;
                    }

					if (CheckPushed(PushedIdGachaResultSet))
                    {
                        Mode = ModePaddleSelect;
                    }
                }

				break;

//---------------------------------------------------------------------------------
// フレンド救援処理
//---------------------------------------------------------------------------------
			case ModeFriendHelp:
				// 初期化
				if(ModeTimer == 0)
				{
                    GameObject friendHelpObject = (GameObject)Instantiate(Resources.Load("Prefab/FriendHelpPrefab"));
                    friendHelp = friendHelpObject.GetComponent<FriendHelp>();
                }

                if (friendHelp == null)
				{
					if (CheckPushed(PushedIdFriendHelpClose))
                    {
                        Mode = ModeSetUp;
                    }

					// Either the close button or the paddle-instruction set button returns to
					// SetUp.
					if (CheckPushed(PushedIdPaddleInstructionSet))
                    {
                        Mode = ModeSetUp;
                    }
                }

				break;

//---------------------------------------------------------------------------------
// アイテム説明処理
//---------------------------------------------------------------------------------
			case ModeItemInstruction:
				// 初期化
				if(ModeTimer == 0)
				{
                    GameObject itemInstructionObject =
                        (GameObject)Instantiate(Resources.Load("Prefab/ItemInstructionPrefab"));
                    itemInstruction = itemInstructionObject.GetComponent<ItemInstruction>();
                }

                if (itemInstruction == null)
				{
					if (CheckPushed(PushedIdItemInstructionClose))
                    {
                        Mode = ModeSetUp;
                    }
                }

				break;

//---------------------------------------------------------------------------------
// 強化処理
//---------------------------------------------------------------------------------
			case ModeUpgrade:
				// 初期化
				if(ModeTimer == 0)
                {
                    GameObject upgradeObject = 
                        (GameObject)Instantiate(Resources.Load("Prefab/UpgradePrefab"));
                    upgrade = upgradeObject.GetComponent<Upgrade>();
                }

                if (upgrade == null)
                {
                    if (CheckPushed(PushedIdUpgradeClose))
                    {
                        Mode = ModeRoundMap;
                    }

                    // Each of the three upgrade exits returns to the map.
                    if (CheckPushed(PushedIdUpgradeConfirmClose))
                    {
                        Mode = ModeRoundMap;
                    }

                    if (CheckPushed(PushedIdUpgradeResultOk))
                    {
                        Mode = ModeRoundMap;
                    }
                }
				break;

//---------------------------------------------------------------------------------
// メールリスト処理
//---------------------------------------------------------------------------------
			case ModeMailList:
				// 初期化
				if(ModeTimer == 0)
                {
                    GameObject mailListObject = (GameObject)Instantiate(Resources.Load("Prefab/MailListPrefab"));
                    mailList = mailListObject.GetComponent<MailList>();
                }

                if (mailList == null)
                {
                    if (CheckPushed(PushedIdMailListClose))
                    {
                        Mode = ModeRoundMap;
                    }

                    // Closing the list and confirming receive-all both return to the map.
                    if (CheckPushed(PushedIdReceiveAllConfirmOk))
                    {
                        Mode = ModeRoundMap;
                    }
                }
				break;

//---------------------------------------------------------------------------------
// フレンドリスト処理
//---------------------------------------------------------------------------------
			case ModeFriendList:
				// 初期化
				if(ModeTimer == 0)
                {
                    GameObject friendListObject = (GameObject)Instantiate(Resources.Load("Prefab/FriendListPrefab"));
                    friendList = friendListObject.GetComponent<FriendList>();
                }
			
	           	// タブ移動処理
                if (CheckPushed(PushedIdFriendListTabInvite))
                {
                    Destroy(friendList.Scroll.gameObject);
					FriendInvite.DirectOpen = true;
                    FriendInvite.ToDestroy = friendList;
					Mode = ModeFriendInvite;
                }

				// ボタン処理
                if (friendList == null && CheckPushed(PushedIdFriendListClose))
                {
                    Mode = ModeRoundMap;
                }
                
				break;

//---------------------------------------------------------------------------------
// 招待リスト処理
//---------------------------------------------------------------------------------
			case ModeFriendInvite:
				// 初期化
				if(ModeTimer == 0)
                {
                    GameObject friendInviteObject = (GameObject)Instantiate(Resources.Load("Prefab/FriendInvitePrefab"));
                    friendInvite = friendInviteObject.GetComponent<FriendInvite>();
                }
			
				
				// Mirror of the friend list tab switch: the invite scroll is destroyed and the
				// invite screen is handed to FriendList through ToDestroy.
				if (CheckPushed(PushedIdFriendInviteTabList))
                {
                    Destroy(friendInvite.Scroll.gameObject);
                    FriendList.DirectOpen = true;
                    FriendList.ToDestroy = friendInvite;
					Mode = ModeFriendList;
                }
			
				// ボタン処理
                if (friendInvite == null && CheckPushed(PushedIdFriendInviteClose))
                {
                    Mode = ModeRoundMap;
                }
                
				break;

            case ModeOptions:
				// 初期化
				if(ModeTimer == 0)
                {
                    GameObject optionsObject = (GameObject)Instantiate(Resources.Load("Prefab/OptionsPrefab"));
                    options = optionsObject.GetComponent<Options>();
                }

                if (options == null)
                {
                    // When the options screen closes, the event button starts a chain of up to
                    // four notices; any other close returns to the map.
                    if (CheckPushed(PushedIdOptionsEvent))
                    {
                        Mode = ModeEventDialogue0;
                    }
                    else
                    {
                        Mode = ModeRoundMap;
                    }
                }
                break;

            case ModeEventDialogue0:
				// 初期化
				if(ModeTimer == 0)
                {
                    // EventOffEnable is cleared on both notice types before the first notice of
                    // the chain.
                    EventDialogue.EventOffEnable = false;
                    EventDialogueShop.EventOffEnable = false;

                    // 端末認識 or お知らせ未登録 → 次へ
                    if (CommonController.RunningOnEditor || CommonController.EventURL0 == string.Empty)
                    {
                        Mode = ModeEventDialogue1;
                        return;
                    }
                    
                    // 外部イベント
                    if (CommonController.EventType0 == 0)
                    {
                        EventDialogue.URL = CommonController.EventURL0;
                        EventDialogue.Banner = CommonController.EventBanner0;

                        GameObject eventDialogueObject = (GameObject)Instantiate(Resources.Load("Prefab/EventDialoguePrefab"));
                        eventDialogue = eventDialogueObject.GetComponent<EventDialogue>();
                    }
                    // 内部イベント
                    else
                    {
                        EventDialogueShop.URL = CommonController.EventURL0;
                        EventDialogueShop.Banner = CommonController.EventBanner0;
                        EventDialogueShop.Type = CommonController.EventType0;

                        GameObject eventDialogueShopObject = (GameObject)Instantiate(Resources.Load("Prefab/EventDialogueShopPrefab"));
                        eventDialogueShop = eventDialogueShopObject.GetComponent<EventDialogueShop>();
                    }
                }

                // ボタン処理
                if (eventDialogue == null && eventDialogueShop == null)
                {
                    Mode = ModeEventDialogue1;
                }

                break;

            case ModeEventDialogue1:
				// 初期化
				if(ModeTimer == 0)
                {
                    // 端末認識 or お知らせ未登録 → 次へ
                    if (CommonController.RunningOnEditor || CommonController.EventURL1 == string.Empty)
                    {
                        Mode = ModeEventDialogue2;
                        return;
                    }

                    // 外部イベント
                    if (CommonController.EventType1 == 0)
                    {
                        EventDialogue.URL = CommonController.EventURL1;
                        EventDialogue.Banner = CommonController.EventBanner1;

                        GameObject eventDialogueObject = (GameObject)Instantiate(Resources.Load("Prefab/EventDialoguePrefab"));
                        eventDialogue = eventDialogueObject.GetComponent<EventDialogue>();
                    }
                    // 内部イベント
                    else
                    {
                        EventDialogueShop.URL = CommonController.EventURL1;
                        EventDialogueShop.Banner = CommonController.EventBanner1;
                        EventDialogueShop.Type = CommonController.EventType1;

                        GameObject eventDialogueShopObject = (GameObject)Instantiate(Resources.Load("Prefab/EventDialogueShopPrefab"));
                        eventDialogueShop = eventDialogueShopObject.GetComponent<EventDialogueShop>();
                    }
                }

                // ボタン処理
                if (eventDialogue == null && eventDialogueShop == null)
                {
                    Mode = ModeEventDialogue2;
                }

                break;

            case ModeEventDialogue2:
				// 初期化
				if(ModeTimer == 0)
				{
                    // ローカルで管理している通知解除（新規、更新）お知らせを消す。
                    Preferences.UpdateEventOff();

                    // 端末認識 or お知らせ未登録 → 次へ
                    if (CommonController.RunningOnEditor || CommonController.EventURL2 == string.Empty)
                    {
                        Mode = ModeEventDialogue3;
                        return;
                    }

                    // 外部イベント
                    if (CommonController.EventType2 == 0)
                    {
                        EventDialogue.URL = CommonController.EventURL2;
                        EventDialogue.Banner = CommonController.EventBanner2;

                        GameObject eventDialogueObject = (GameObject)Instantiate(Resources.Load("Prefab/EventDialoguePrefab"));
                        eventDialogue = eventDialogueObject.GetComponent<EventDialogue>();
                    }
                    // 内部イベント
                    else
                    {
                        EventDialogueShop.URL = CommonController.EventURL2;
                        EventDialogueShop.Banner = CommonController.EventBanner2;
                        EventDialogueShop.Type = CommonController.EventType2;

                        GameObject eventDialogueShopObject = (GameObject)Instantiate(Resources.Load("Prefab/EventDialogueShopPrefab"));
                        eventDialogueShop = eventDialogueShopObject.GetComponent<EventDialogueShop>();
                    }
                }

                // ボタン処理
                if (eventDialogue == null && eventDialogueShop == null)
                {
                    Mode = ModeEventDialogue3;
                }

                break;

            case ModeEventDialogue3:
				// 初期化
				if(ModeTimer == 0)
                {
                    // 端末認識 or お知らせ未登録 → 次へ
                    if (CommonController.RunningOnEditor || CommonController.EventURL3 == string.Empty)
                    {
                        // The chain ends back at ModeOptions, whose first frame creates the
                        // options screen again.
                        Mode = ModeOptions;
                        return;
                    }

                    // 外部イベント
                    if (CommonController.EventType3 == 0)
                    {
                        EventDialogue.URL = CommonController.EventURL3;
                        EventDialogue.Banner = CommonController.EventBanner3;

                        GameObject eventDialogueObject = (GameObject)Instantiate(Resources.Load("Prefab/EventDialoguePrefab"));
                        eventDialogue = eventDialogueObject.GetComponent<EventDialogue>();
                    }
                    // 内部イベント
                    else
                    {
                        EventDialogueShop.URL = CommonController.EventURL3;
                        EventDialogueShop.Banner = CommonController.EventBanner3;
                        EventDialogueShop.Type = CommonController.EventType3;

                        GameObject eventDialogueShopObject = (GameObject)Instantiate(Resources.Load("Prefab/EventDialogueShopPrefab"));
                        eventDialogueShop = eventDialogueShopObject.GetComponent<EventDialogueShop>();
                    }
                }

                // ボタン処理
                if (eventDialogue == null && eventDialogueShop == null)
                {
                    Mode = ModeOptions;
                }

                break;

            case ModePlayerInstruction:
				// 初期化
				if(ModeTimer == 0)
				{
                    GameObject playerInstructionObject = (GameObject)Instantiate(Resources.Load("Prefab/PlayerInstructionPrefab"));
                    playerInstruction = playerInstructionObject.GetComponent<PlayerInstruction>();
                }

                // Detail screens return to the map once closed, whichever button closed them.
                if (playerInstruction == null)
                {
                    Mode = ModeRoundMap;
                }
                break;

            case ModeFriendInstruction:
				// 初期化
				if(ModeTimer == 0)
				{
                    GameObject friendInstructionObject = (GameObject)Instantiate(Resources.Load("Prefab/FriendInstructionPrefab"));
                    friendInstruction = friendInstructionObject.GetComponent<FriendInstruction>();
                }

                if (friendInstruction == null)
                {
                    Mode = ModeRoundMap;
                }
                break;

            case ModeFriendInstructionList:
				// 初期化
				if(ModeTimer == 0)
				{
                    GameObject friendInstructionObject = (GameObject)Instantiate(Resources.Load("Prefab/FriendInstructionListPrefab"));
                    friendInstructionList = friendInstructionObject.GetComponent<FriendInstructionList>();
                }

                if (friendInstructionList == null)
                {
                    Mode = ModeRoundMap;
                }
                break;

            case ModeLeadLineLoginConfirm:
				// 初期化
				if(ModeTimer == 0)
				{
                    // Type 1 dialog prompting for LINE login. Once it closes, the login request
                    // starts whichever button closed it.
                    SimpleDialogue.Type = 1;
					SimpleDialogue.Message = "LINEログインすると\n友だちと一緒に楽しめるよ！";
					GameObject simpleDialogueObject = (GameObject)Instantiate(Resources.Load("Prefab/SimpleDialoguePrefab"));
                    simpleDialogue = simpleDialogueObject.GetComponent<SimpleDialogue>();
                }

                if (simpleDialogue == null)
                {
                    Mode = ModeLeadLineLogin0;
                }
                break;

            case ModeLeadLineLogin0:
                // リクエスト開始
                if (ModeTimer == 0)
                {
                    // The login request is sent on the first frame. Completion moves to
                    // ModeLeadLineLogin2 to wait for the result, and error or timeout moves to the
                    // retry dialog in ModeLeadLineLogin1.
                    ServerAPIController.LineLeadLineLogin();
                }

                // リクエスト完了処理
                if (ServerAPIController.Completed)
                {
                    ServerAPIController.PostLineLeadLineLogin();
                    Mode += 2;
                }

                // [LINEログインリード版] エラー/タイムアウト
                if (ServerAPIController.Error || ServerAPIController.TimeOut)
                {
                    Mode++;
                }
                break;

            case ModeLeadLineLogin1:
				// 初期化
				if(ModeTimer == 0)
				{
                    simpleDialogue = SimpleDialogue.RequestErrorDialogue();
                }

                if (simpleDialogue == null)
                {
                    // Steps back to ModeLeadLineLogin0 to resend the request.
                    Mode--;
                }
                break;

            case ModeLeadLineLogin2:
                // LINEログイン完了
                if (ServerAPIController.LineLoginSucceeded)
                {
                    ServerAPIController.PostLineLoginSucceeded();
                    UserInterfaceController.Finish();
                    SceneStartController.EntryMode = 0;
                    LineLogin.Reentry = true;
                    Application.LoadLevel("SceneStart");
                }

                // LineLoginStatus判定
                switch (ServerAPIController.LineLoginStatus)
                {
                    // ログイン済みだった場合
                    case 10:
                        // Already logged in, so the player goes back to the map.
                        Mode = ModeRoundMap;
                        break;
                    // サーバがメンテナンス中 or 通信エラー
                    case 11:
                        // Status 11 goes back two modes to ModeLeadLineLogin0 and retries the
                        // request.
                        Mode -= 2;
                        break;
                    // LINEプラットフォームからのログインエラー
                    case 32:
                        // Statuses 32 and 131200 both set an error message and go to
                        // ModeLeadLineLogin3. They differ only in the Stop flag and the message
                        // text.
                        ServerAPIController.Stop = true;
                        ServerAPIController.ErrorMessage = "ログインに失敗しました。";
                        Mode++;
                        break;
                    // LINEの認証コードが使用済みの場合
                    case 131200:
                        ServerAPIController.Stop = false;
                        ServerAPIController.ErrorMessage = "ログインに失敗しました。\n再度お試しください。";
                        Mode++;
                        break;
                }

                break;

            case ModeLeadLineLogin3:
				// 初期化
				if(ModeTimer == 0)
				{
                    simpleDialogue = SimpleDialogue.RequestErrorDialogue();
                }

                if (simpleDialogue == null)
                {
                    // After the error dialog closes, three modes back is ModeLeadLineLogin0, so
                    // login is tried again.
                    Mode -= 3;
                }
                break;

            case ModeCheckPointRewardConfirm:
				// 初期化
				if(ModeTimer == 0)
				{
					// rewardNumber comes from the marker pushed in ModeRoundMap and indexes the
					// round table directly. That round's crystal count goes into the message.
					var roundConfig = CommonController.RoundDefine[rewardNumber];
                    SimpleDialogue.Type = 1;
					SimpleDialogue.Message = "カンバンを通過すると、\nクリスタルを" + roundConfig.Crystal + "個プレゼント！";
					GameObject simpleDialogueObject = (GameObject)Instantiate(Resources.Load("Prefab/SimpleDialoguePrefab"));
                    simpleDialogue = simpleDialogueObject.GetComponent<SimpleDialogue>();
                }

                if (simpleDialogue == null)
                {
                    Mode = ModeRoundMap;
                }
                break;

			case ModeLineUserNameConfirm:
                // 初期化
				if(ModeTimer == 0)
				{
                    SimpleDialogue.Type = 1;
                    SimpleDialogue.Message = "LINE友だちの名前は、\nLINEアプリのプロフィールで\n設定した名前で表示されます。";
                    GameObject simpleDialogueObject = (GameObject)Instantiate(Resources.Load("Prefab/SimpleDialoguePrefab"));
                    simpleDialogue = simpleDialogueObject.GetComponent<SimpleDialogue>();
                }

                if (simpleDialogue == null)
                {
                    // After the name notice closes, tutorial03 is requested and the next queued
                    // mode is entered; for tutorial level 1 that is ModeRoundInstruction.
                    UserInterfaceController.RequestScenario("tutorial03");
                    Mode = preModeList[0];
                    preModeList.RemoveAt(0);
                }
				break;

            case ModeEndOfArea:
				// 初期化
				if (ModeTimer == 0)
				{
                    GameObject endOfAreaObject = (GameObject)Instantiate(Resources.Load("Prefab/EndOfAreaPrefab"));
                    endOfArea = endOfAreaObject.GetComponent<EndOfArea>();
                }

                if (endOfArea == null)
                {
                    // After the area-end screen closes, the next mode queued behind it at
                    // ModeTimer 16 is entered.
                    Mode = preModeList[0];
                    preModeList.RemoveAt(0);
                }
                break;

            case ModeTutorialDemo:
				// 初期化
                if (ModeTimer == 0)
                {
                    Loading.ForceReset();

                    // Creates the tutorial demo after resetting the loading overlay. Nothing in
                    // this case changes Mode.
                    GameObject tutorialDemoObject = (GameObject)Instantiate(Resources.Load("Prefab/TutorialDemoPrefab"));
                    tutorialDemo = tutorialDemoObject.GetComponent<TutorialDemo>();
                }

                break;
		}
		
		ModePostProcess();
	}

    private void InitializeMap()
	{
	}
}
