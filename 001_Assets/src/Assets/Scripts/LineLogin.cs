/*
 * Runs the login sequence as a state machine that advances once per frame. Each Update handles the
 * current Mode, usually starting a ServerAPIController request when the step is entered and moving
 * on once Completed, Error or TimeOut is reported. Each request step is followed by its
 * error-dialogue step: success jumps two ahead, failure goes one ahead, and the dialogue step
 * returns to its request once the dialogue object is gone. Awake picks the entry point from the
 * static Reentry and LogOut flags, and the chain ends at mode 21 by calling Finish. Loading's
 * forced show/hide flags and optional Growthy start/end events are set along the way.
 */
using UnityEngine;

public class LineLogin : UserInterface
{
    /// <summary>
    /// When true at Awake, the flow starts at the notice step (9), skipping listener registration,
    /// init, the Dramevio and prologue steps and the login request; it wins over LogOut if both are
    /// set.
    /// </summary>
    public static bool Reentry = false;
    /// <summary>
    /// When true at Awake and Reentry is false, the flow begins at -2, deleting stored auth info
    /// before running the normal sequence from 0.
    /// </summary>
    public static bool LogOut = false;
    /// <summary>
    /// Error dialogue raised by an error step; the step moves on once this compares equal to null,
    /// i.e. the dialogue object is gone.
    /// </summary>
    private SimpleDialogue simpleDialogue;
    /// <summary>
    /// Set in mode 4; the flow waits there until this object is destroyed, then goes to 100.
    /// </summary>
    private Dramevio dramevio;
    /// <summary>
    /// Set in mode 100; its destruction sends the flow to the login request at 5.
    /// </summary>
    private Prologue prologue;

    public LineLogin()
    {
    }

    private void Awake()
    {
        // Reentry is tested first, so it takes priority when both static flags are true.
        Initialize(false);
        if(Reentry)
            SetMode(9);
        else if(LogOut)
            SetMode(-2);
        else
            SetMode(0);
    }

    private void Start()
    {
    }

    private void Update()
    {
        // When ModePreProcess returns true the frame is claimed: no step runs and ModePostProcess
        // is skipped.
        if(ModePreProcess())
            return;
        switch(Mode)
        {
        // Logout path: ForceOn shows the loading screen while stored auth info is deleted;
        // completion goes to 0 (+2), error or timeout to the dialogue at -1.
        case -2:
            if(ModeTimer == 0)
            {
                Loading.ForceOn();
                ServerAPIController.LineDeleteAuthInfo();
            }
            if(ServerAPIController.Completed)
            {
                ServerAPIController.PostLineDeleteAuthInfo();
                Mode += 2;
            }
            if(ServerAPIController.Error || ServerAPIController.TimeOut)
                Mode++;
            break;
        // Shows the error dialogue when ModeTimer is zero and waits until it is gone, then retries
        // -2. Modes 1, 3, 6, 10, 14, 16, 18 and 20 repeat this pattern for their own request step.
        case -1:
            if(ModeTimer == 0)
                simpleDialogue = SimpleDialogue.RequestErrorDialogue();
            if(simpleDialogue == null)
                Mode--;
            break;
        // Reached when init at 2 succeeds. ForceReset clears both forced flags, so Loading falls
        // back to its plain display flag while the Dramevio prefab runs; once that object is
        // destroyed the flow jumps to the prologue at 100.
        case 4:
            if(ModeTimer == 0)
            {
                Loading.ForceReset();
                GameObject dramevioPrefab = Instantiate(Resources.Load("Prefab/DramevioPrefab")) as GameObject;
                dramevio = dramevioPrefab.GetComponent<Dramevio>();
            }
            if(dramevio == null)
                Mode = 100;
            break;
        // Default entry. ForceOff hides the loading screen only if ForceOn is not still set; after
        // the logout path's ForceOn it stays visible. Success moves to init at 2.
        case 0:
            if(ModeTimer == 0)
            {
                Loading.ForceOff();
                ServerAPIController.LineAddListner();
            }
            if(ServerAPIController.Completed)
            {
                ServerAPIController.PostLineAddListner();
                Mode += 2;
            }
            if(ServerAPIController.Error || ServerAPIController.TimeOut)
                Mode++;
            break;
        case 1:
            if(ModeTimer == 0)
                simpleDialogue = SimpleDialogue.RequestErrorDialogue();
            if(simpleDialogue == null)
                Mode -= 1;
            break;
        // Init request, bracketed by SDK_INIT_S and SDK_INIT_E events when GrowthyEnable is true;
        // success leads to mode 4.
        case 2:
            if(ModeTimer == 0)
            {
                Loading.ForceOff();
                if(CommonController.GrowthyEnable)
                    Growthy.Growthy.trackSequentialEvent("SDK_INIT_S", "INFLOW_SEQUENTIAL");
                ServerAPIController.LineInit();
            }
            if(ServerAPIController.Completed)
            {
                ServerAPIController.PostLineInit();
                if(CommonController.GrowthyEnable)
                    Growthy.Growthy.trackSequentialEvent("SDK_INIT_E", "INFLOW_SEQUENTIAL");
                Mode += 2;
            }
            if(ServerAPIController.Error || ServerAPIController.TimeOut)
                Mode++;
            break;
        case 3:
            if(ModeTimer == 0)
                simpleDialogue = SimpleDialogue.RequestErrorDialogue();
            if(simpleDialogue == null)
                Mode -= 1;
            break;
        // Login request, with RoundBackEnable set before it starts. Completion here only means the
        // call returned; the outcome is awaited at 7.
        case 5:
            if(ModeTimer == 0)
            {
                Loading.ForceOn();
                SceneStartController.RoundBackEnable = true;
                if(CommonController.GrowthyEnable)
                    Growthy.Growthy.trackSequentialEvent("SDK_LOGIN_S", "INFLOW_SEQUENTIAL");
                ServerAPIController.LineLogin();
            }
            if(ServerAPIController.Completed)
            {
                ServerAPIController.PostLineLogin();
                Mode += 2;
            }
            if(ServerAPIController.Error || ServerAPIController.TimeOut)
                Mode++;
            break;
        case 6:
            if(ModeTimer == 0)
                simpleDialogue = SimpleDialogue.RequestErrorDialogue();
            if(simpleDialogue == null)
                Mode -= 1;
            break;
        // KeyEscape is cleared on every frame of this step, so only status 2010 leaves it true
        // when the step is left. A reported success moves on to the notice step at 9.
        case 7:
            CommonController.KeyEscape = false;
            if(ModeTimer == 0)
                Loading.ForceOn();
            if(ServerAPIController.LineLoginSucceeded)
            {
                ServerAPIController.PostLineLoginSucceeded();
                if(CommonController.GrowthyEnable)
                    Growthy.Growthy.trackSequentialEvent("SDK_LOGIN_E", "INFLOW_SEQUENTIAL");
                Mode += 2;
            }
            // Status codes read while waiting: 21, 22, 26 and any unlisted code keep waiting; 24,
            // 10, 11 and 35 return to the login request at 5; 2010 does the same and re-enables
            // KeyEscape; the rest set the message and Stop flag for the dialogue at 8.
            switch(ServerAPIController.LineLoginStatus)
            {
            case 21:
            case 22:
            case 26:
                break;
            case 24:
            case 10:
            case 11:
            case 35:
                Mode -= 2;
                break;
            case 2010:
                Mode -= 2;
                CommonController.KeyEscape = true;
                break;
            case 25:
            case 32:
            case 2001:
                // Stop is true for these codes and false for 301 and 131200 below; either way the
                // dialogue at 8 shows the message set here.
                ServerAPIController.Stop = true;
                ServerAPIController.ErrorMessage = "ログインに失敗しました。";
                Mode++;
                break;
            case 301:
            case 131200:
                ServerAPIController.Stop = false;
                ServerAPIController.ErrorMessage = "ログインに失敗しました。\n再度お試しください。";
                Mode++;
                break;
            }
            break;
        // Mode -= 3 lands on 5, so every failure reported in the login-status step re-runs the
        // login request.
        case 8:
            if(ModeTimer == 0)
                simpleDialogue = SimpleDialogue.RequestErrorDialogue();
            if(simpleDialogue == null)
                Mode -= 3;
            break;
        // Notice step, also the Reentry entry point. Completed is checked first: a completed call
        // that still reports Error goes to the dialogue at 10, otherwise to 11; Error or TimeOut
        // without completion also goes to 10.
        case 9:
            if(ModeTimer == 0)
            {
                Loading.ForceOn();
                if(CommonController.GrowthyEnable)
                    Growthy.Growthy.trackSequentialEvent("SDK_NOTICE_S", "INFLOW_SEQUENTIAL");
                ServerAPIController.LineShowNotice();
            }
            if(ServerAPIController.Completed)
            {
                ServerAPIController.PostLineShowNotice();
                if(ServerAPIController.Error)
                    Mode++;
                else
                {
                    if(CommonController.GrowthyEnable)
                        Growthy.Growthy.trackSequentialEvent("SDK_NOTICE_E", "INFLOW_SEQUENTIAL");
                    Mode += 2;
                }
            }
            else if(ServerAPIController.Error || ServerAPIController.TimeOut)
                Mode++;
            break;
        case 10:
            if(ModeTimer == 0)
                simpleDialogue = SimpleDialogue.RequestErrorDialogue();
            if(simpleDialogue == null)
                Mode -= 1;
            break;
        // Waits while LineNoticeStatus is -1; 0 continues to verification at 13, any other value
        // goes to the dialogue at 12.
        case 11:
            if(ServerAPIController.LineNoticeStatus != -1)
            {
                if(ServerAPIController.LineNoticeStatus == 0)
                    Mode += 2;
                else
                    Mode++;
            }
            break;
        // Dialogue id 2 with a debug text or a user-facing network message chosen by DebugServer;
        // after it closes the flow restarts from login at 5, not from the notice.
        case 12:
            if(ModeTimer == 0)
            {
                Loading.ForceOn();
                string errorMessage = string.Empty;
                if(CommonController.DebugServer)
                    errorMessage = "LINE onNoticeResult Failed.";
                else
                    errorMessage = "ネットワーク状態が不安定です。\n\n接続状態を確認してください。";
                simpleDialogue = SimpleDialogue.RequestErrorDialogue( 2, errorMessage);
            }
            if(simpleDialogue == null)
                Mode = 5;
            break;
        // Verification: success goes to profile at 15 and a completed Error to 14. A nonzero
        // ErrorCode then overrides that with login at 5, and if Error or TimeOut is also set the
        // final increment applies to whatever Mode now holds, e.g. 5 becomes 6.
        case 13:
            if(ModeTimer == 0)
            {
                Loading.ForceOn();
                ServerAPIController.LineGetAggregatedInfoVerify();
            }
            if(ServerAPIController.Completed)
            {
                ServerAPIController.PostLineGetAggregatedInfoVerify();
                if(ServerAPIController.Error)
                    Mode++;
                else
                    Mode += 2;
            }
            if(ServerAPIController.ErrorCode != 0)
                Mode = 5;
            if(ServerAPIController.Error || ServerAPIController.TimeOut)
                Mode++;
            break;
        case 14:
            if(ModeTimer == 0)
                simpleDialogue = SimpleDialogue.RequestErrorDialogue();
            if(simpleDialogue == null)
                Mode -= 1;
            break;
        // Profile request with SDK_PROFILE events; success goes to the friends request at 17.
        case 15:
            if(ModeTimer == 0)
            {
                Loading.ForceOn();
                if(CommonController.GrowthyEnable)
                    Growthy.Growthy.trackSequentialEvent("SDK_PROFILE_S", "INFLOW_SEQUENTIAL");
                ServerAPIController.LineGetMyProfile();
            }
            if(ServerAPIController.Completed)
            {
                ServerAPIController.PostLineGetMyProfile();
                if(CommonController.GrowthyEnable)
                    Growthy.Growthy.trackSequentialEvent("SDK_PROFILE_E", "INFLOW_SEQUENTIAL");
                Mode += 2;
            }
            if(ServerAPIController.Error || ServerAPIController.TimeOut)
                Mode++;
            break;
        case 16:
            if(ModeTimer == 0)
                simpleDialogue = SimpleDialogue.RequestErrorDialogue();
            if(simpleDialogue == null)
                Mode -= 1;
            break;
        // Fetches friends with the arguments 500 and 1, bracketed by Growthy events; success goes
        // to 19.
        case 17:
            if(ModeTimer == 0)
            {
                Loading.ForceOn();
                if(CommonController.GrowthyEnable)
                    Growthy.Growthy.trackSequentialEvent("SDK_GET_FRIENDS_S", "INFLOW_SEQUENTIAL");
                ServerAPIController.LineGetMyFriends(500, 1);
            }
            if(ServerAPIController.Completed)
            {
                ServerAPIController.PostLineGetMyFriends();
                if(CommonController.GrowthyEnable)
                    Growthy.Growthy.trackSequentialEvent("SDK_GET_FRIENDS_E", "INFLOW_SEQUENTIAL");
                Mode += 2;
            }
            if(ServerAPIController.Error || ServerAPIController.TimeOut)
                Mode++;
            break;
        case 18:
            if(ModeTimer == 0)
                simpleDialogue = SimpleDialogue.RequestErrorDialogue();
            if(simpleDialogue == null)
                Mode -= 1;
            break;
        // Game friends, same arguments, no Growthy events; success reaches the final step 21.
        case 19:
            if(ModeTimer == 0)
            {
                Loading.ForceOn();
                ServerAPIController.LineGetMyGameFriends(500, 1);
            }
            if(ServerAPIController.Completed)
            {
                ServerAPIController.PostLineGetMyGameFriends();
                Mode += 2;
            }
            if(ServerAPIController.Error || ServerAPIController.TimeOut)
                Mode++;
            break;
        case 20:
            if(ModeTimer == 0)
                simpleDialogue = SimpleDialogue.RequestErrorDialogue();
            if(simpleDialogue == null)
                Mode -= 1;
            break;
        // End of the sequence; Finish is called on each frame Mode remains 21.
        case 21:
            Finish();
            break;
        // INTRO_S is sent when the prologue prefab is created, INTRO_E once that object is
        // destroyed, which also sends the flow to the login request at 5.
        case 100:
            if(ModeTimer == 0)
            {
                GameObject prologuePrefab = Instantiate(Resources.Load("Prefab/ProloguePrefab")) as GameObject;
                prologue = prologuePrefab.GetComponent<Prologue>();
                if(CommonController.GrowthyEnable)
                    Growthy.Growthy.trackSequentialEvent("INTRO_S", "INFLOW_SEQUENTIAL");
            }
            if(prologue == null)
            {
                Mode = 5;
                if(CommonController.GrowthyEnable)
                    Growthy.Growthy.trackSequentialEvent("INTRO_E", "INFLOW_SEQUENTIAL");
            }
            break;
        }
        // Runs after the step on every frame not claimed by ModePreProcess.
        ModePostProcess();
    }
}
