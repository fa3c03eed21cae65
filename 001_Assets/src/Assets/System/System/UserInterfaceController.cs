/*
 * Keeps a screen's shared UI state: a stack of open UserInterface layers, one "pushed button"
 * register that screens poll by id, a queue of scenarios played one at a time, and per-frame mode
 * counters. A scene calls Initialize once. Each frame it then calls ModePreProcess, runs its own
 * mode logic, and calls ModePostProcess. When ModePreProcess returns true, that frame belongs to
 * resume recovery, a scenario or the exit dialog. On resume, the pushed register is saved, the
 * session is re-checked with the server, and the register is restored. Debug-only helpers print
 * FPS and memory and jump between scenes on screen taps.
 */
using System.Collections.Generic;
using UnityEngine;

public class UserInterfaceController : MonoBehaviour
{
	public const float DefaultPixelWidth = 792f;

	public const float DefaultPixelHeight = 1136f;

	public const int DefaultSortingOrder = 10000;

	public const int HighestSortingOrder = 28000;

	public enum STEP_ID { RoundInstructionOpen = 3 }

	/// <summary>
	/// Ids written into Pushed when a button is pressed and polled with CheckPushed. Each screen's
	/// ids share one block and step by ten inside it.
	/// </summary>
	public const int PushedIdSimpleDialogueOk = 10;

	public const int PushedIdSimpleConfirmOk = 50;

	public const int PushedIdSimpleConfirmClose = 60;

	public const int PushedIdRoundContinueClose = 110;

	public const int PushedIdRoundContinuePlus = 120;

	public const int PushedIdRoundContinueContinue = 130;

	public const int PushedIdRoundOverRetry = 210;

	public const int PushedIdRoundOverMap = 220;

	public const int PushedIdRoundClearRetry = 310;

	public const int PushedIdRoundClearMap = 320;

	public const int PushedIdTimeLineConfirmClose = 410;

	public const int PushedIdTimeLineConfirmGet = 420;

	public const int PushedIdTimeLineResultOk = 510;

	public const int PushedIdRankingContinueClose = 610;

	public const int PushedIdRankingContinuePlus = 620;

	public const int PushedIdRankingContinueContinue = 630;

	public const int PushedIdRankingClearRetry = 710;

	public const int PushedIdRankingClearMap = 720;

	public const int PushedIdRoundPause = 810;

	public const int PushedIdGlobalActionCrystal = 1010;

	public const int PushedIdGlobalActionMedal = 1020;

	public const int PushedIdGlobalActionEnergy = 1030;

	public const int PushedIdTutorialDemoLeft = 1110;

	public const int PushedIdTutorialDemoRight = 1120;

	public const int PushedIdRoundInstructionClose = 2010;

	public const int PushedIdRoundInstructionSetUp = 2020;

	public const int PushedIdRoundInstructionEpSend = 2030;

	public const int PushedIdRankingInstructionClose = 2110;

	public const int PushedIdRankingInstructionSetUp = 2120;

	public const int PushedIdRankingInstructionTabFriend = 2130;

	public const int PushedIdRankingInstructionTabAll = 2140;

	public const int PushedIdRankingInstructionQuestion = 2150;

	public const int PushedIdEpSendConfirmClose = 2210;

	public const int PushedIdEpSendConfirmOk = 2220;

	public const int PushedIdEpSendResultOk = 2310;

	public const int PushedIdSetUpClose = 2410;

	public const int PushedIdSetUpCharacterChange = 2420;

	public const int PushedIdSetUpStart = 2430;

	public const int PushedIdSetUpBoostItem = 2440;

	public const int PushedIdSetUpFriendHelp = 2450;

	public const int PushedIdSetUpItemInstruction = 2460;

	public const int PushedIdItemInstructionClose = 2510;

	public const int PushedIdUpgradeClose = 2610;

	public const int PushedIdUpgradeSelect = 2620;

	public const int PushedIdUpgradeConfirmClose = 2710;

	public const int PushedIdUpgradeConfirmOk = 2720;

	public const int PushedIdUpgradeResultOk = 2810;

	public const int PushedIdFriendHelpClose = 2910;

	public const int PushedIdFriendHelpSelect = 2920;

	public const int PushedIdPaddleInstructionClose = 3010;

	public const int PushedIdPaddleInstructionSet = 3020;

	public const int PushedIdPaddleSelectClose = 3110;

	public const int PushedIdPaddleSelectLeft = 3120;

	public const int PushedIdPaddleSelectRight = 3130;

	public const int PushedIdPaddleSelectPaddle = 3140;

	public const int PushedIdPaddleSelectGachaNormal = 3150;

	public const int PushedIdPaddleSelectGachaPremium = 3160;

	public const int PushedIdGachaConfirmClose = 3210;

	public const int PushedIdGachaConfirmQuestion = 3220;

	public const int PushedIdGachaConfirmOk = 3230;

	public const int PushedIdGachaConfirmRank = 3240;

	public const int PushedIdGachaResultClose = 3310;

	public const int PushedIdGachaResultAgain = 3320;

	public const int PushedIdGachaResultSet = 3330;

	public const int PushedIdOutOfCrystalClose = 3410;

	public const int PushedIdOutOfCrystalOk = 3420;

	public const int PushedIdOutOfMedalClose = 3510;

	public const int PushedIdOutOfMedalOk = 3520;

	public const int PushedIdOutOfEnergyClose = 3610;

	public const int PushedIdOutOfEnergyOk = 3620;

	public const int PushedIdOutOfEnergyOffer = 3630;

	public const int PushedIdCrystalShopClose = 3710;

	public const int PushedIdCrystalShopSelect = 3720;

	public const int PushedIdCrystalShopTransaction = 3730;

	public const int PushedIdCrystalShopSettlement = 3740;

	public const int PushedIdCrystalChargeResultOk = 3810;

	public const int PushedIdMedalShopClose = 3910;

	public const int PushedIdMedalShopSelect = 3920;

	public const int PushedIdMedalShopConfirmClose = 4010;

	public const int PushedIdMedalShopConfirmOk = 4020;

	public const int PushedIdMedalChargeResultOk = 4110;

	public const int PushedIdEnergyShopClose = 4210;

	public const int PushedIdEnergyShopSelect = 4220;

	public const int PushedIdEnergyChargeResultOk = 4310;

	public const int PushedIdMailListClose = 4410;

	public const int PushedIdMailListReceiveAll = 4420;

	public const int PushedIdMailListSelect = 4430;

	public const int PushedIdReceiveConfirmClose = 4510;

	public const int PushedIdReceiveConfirmOk = 4520;

	public const int PushedIdReceiveAllConfirmClose = 4610;

	public const int PushedIdReceiveAllConfirmOk = 4620;

	public const int PushedIdReceiveResultOk = 4710;

	public const int PushedIdReturnConfirmClose = 4810;

	public const int PushedIdReturnConfirmOk = 4820;

	public const int PushedIdReturnNoConfirmOk = 4910;

	public const int PushedIdReturnResultOk = 5010;

	public const int PushedIdPurchaseInstructionClose = 5110;

	public const int PushedIdInviteConfirmClose = 5210;

	public const int PushedIdInviteConfirmOk = 5220;

	public const int PushedIdInviteResultOk = 5310;

	public const int PushedIdOfferConfirmClose = 5410;

	public const int PushedIdOfferConfirmOk = 5420;

	public const int PushedIdOfferResultOk = 5510;

	public const int PushedIdPlayerInstructionClose = 5610;

	public const int PushedIdFriendInstructionClose = 5710;

	public const int PushedIdFriendInstructionEpSend = 5720;

	public const int PushedIdLoadingAssetLeft = 5810;

	public const int PushedIdLoadingAssetRight = 5820;

	public const int PushedIdExitConfirmClose = 5910;

	public const int PushedIdExitConfirmOk = 5920;

	public const int PushedIdRoundRankUpClose = 6010;

	public const int PushedIdRoundRankUpOk = 6020;

	public const int PushedIdInformConfirmClose = 6110;

	public const int PushedIdInformConfirmOk = 6120;

	public const int PushedIdInformResultOk = 6210;

	public const int PushedIdRankingResultClose = 6310;

	public const int PushedIdRankingResultHelp = 6320;

	public const int PushedIdRankingResultTabFriend = 6330;

	public const int PushedIdRankingResultTabAll = 6340;

	public const int PushedIdRankingRewardClose = 6410;

	public const int PushedIdRankingGradeClose = 6510;

	public const int PushedIdLoginBonusClose = 6510;

	public const int PushedIdInviteRewardClose = 6610;

	public const int PushedIdEventDialogueClose = 6710;

	public const int PushedIdEventDialogueEventOff = 6720;

	public const int PushedIdEventDialogueShopClose = 6810;

	public const int PushedIdEventDialogueShopEventOff = 6820;

	public const int PushedIdEventDialogueShopShop = 6830;

	public const int PushedIdScenarioSkip = 6910;

	public const int PushedIdEndOfAreaOk = 6920;

	public const int PushedIdPauseClose = 9010;

	public const int PushedIdPauseRetry = 9020;

	public const int PushedIdPauseMap = 9030;

	public const int PushedIdPauseBgm = 9040;

	public const int PushedIdPauseSound = 9050;

	public const int PushedIdOptionsClose = 9110;

	public const int PushedIdOptionsBgm = 9120;

	public const int PushedIdOptionsSound = 9130;

	public const int PushedIdOptionsInform = 9140;

	public const int PushedIdOptionsEvent = 9150;

	public const int PushedIdOptionsTutorial = 9160;

	public const int PushedIdOptionsAnnounce = 9170;

	public const int PushedIdOptionsHowToPlay = 9180;

	public const int PushedIdOptionsPurchaseInstruction = 9190;

	public const int PushedIdOptionsHelp = 9200;

	public const int PushedIdOptionsCredit = 9210;

	public const int PushedIdOptionsGameInstruction = 9220;

	public const int PushedIdFriendListClose = 10010;

	public const int PushedIdFriendListTabInvite = 10020;

	public const int PushedIdFriendListEpSend = 10030;

	public const int PushedIdFriendInviteClose = 30010;

	public const int PushedIdFriendInviteTabList = 30020;

	public const int PushedIdFriendInviteInvite = 30030;

	public const int PushedIdEnergyOfferClose = 40010;

	public const int PushedIdEnergyOfferOffer = 40020;

	/// <summary>
	/// PushedIdRoundMapSelect leaves 2000 ids before PushedIdRoundMapReward, so
	/// CheckPushed(PushedIdRoundMapSelect, count) can return an index up to 1999 without reaching
	/// another constant.
	/// </summary>
	public const int PushedIdRoundMapSelect = 50010;

	public const int PushedIdRoundMapReward = 52010;

	public const int PushedIdRoundMapFriendIcon = 54010;

	public const int PushedIdRoundMapPlayerIcon = 56010;

	public const int PushedIdRoundMapMailList = 56020;

	public const int PushedIdRoundMapFriendList = 56030;

	public const int PushedIdRoundMapOptions = 56040;

	public const int PushedIdRoundMapUpgrade = 56050;

	public const int PushedIdRoundMapRanking = 56060;

	public const int PushedIdRoundMapPaddle = 56070;

	public const int PushedIdRoundMapMapChange = 56080;

	public const int PushedIdFriendInstructionListClose = 60010;

	public const int PushedIdFriendInstructionListEpSend = 60020;

	public const int PushedIdFriendInstructionListSelect = 62020;

	public const int PushedIdRankingRankUpClose = 70010;

	public const int PushedIdRankingRankUpInform = 70020;

	public const float OpenFrameDefault = 12f;

	public const float CloseFrameDefault = 8f;

	public const float ButtonHitRateDefault = 0.8f;

	/// <summary>
	/// Letter-scale ladder from largest (BBB) to smallest (SSSS), falling by 0.1 per step.
	/// </summary>
	public const float FontLetterScaleAlertDefaultBBB = 1.4f;

	public const float FontLetterScaleAlertDefaultBB = 1.3f;

	public const float FontLetterScaleAlertDefaultB = 1.2f;

	public const float FontLetterScaleAlertDefault = 1.1f;

	public const float FontLetterScaleAlertDefaultS = 1f;

	public const float FontLetterScaleAlertDefaultSS = 0.9f;

	public const float FontLetterScaleAlertDefaultSSS = 0.8f;

	public const float FontLetterScaleAlertDefaultSSSS = 0.7f;

	public const float FontLetterFeedAlertDefault = 0.44f;

	/// <summary>
	/// Sound selectors from 0 (none) to 4, kept as ints.
	/// </summary>
	public const int PushSoundNone = 0;

	public const int PushSoundButtonDecide = 1;

	public const int PushSoundButtonCancel = 2;

	public const int PushSoundWindowOpen = 3;

	public const int PushSoundWindowClose = 4;

	/// <summary>
	/// Static members outlive any one controller and are shared by every screen. Initialize clears
	/// LayerList and the scenario queue but leaves Menu and the dialog references alone.
	/// </summary>
	public static bool DisplayMenu;

	public static GlobalMenu Menu;

	public Print PrintFps;

	public Print PrintMemory;

	/// <summary>
	/// ModeOld is the mode at the start of the frame, set in ModePreProcess, so ModePostProcess can
	/// tell whether Mode changed.
	/// </summary>
	public int Mode;

	public int ModeOld;

	/// <summary>
	/// Frames spent in the current mode. It is 0 on a mode's first frame and is counted up by
	/// ModePostProcess.
	/// </summary>
	public float ModeTimer;

	/// <summary>
	/// Counts every frame passed through ModePostProcess. PrintFpsPrint refreshes only when this
	/// count is a multiple of four.
	/// </summary>
	public float GeneralTimer;

	public int ModeRestore;

	public float ModeTimerRestore;

	/// <summary>
	/// State of the resume-recovery machine in ModePreProcess (0 idle, 1 to 5 steps). Its previous
	/// value and per-state frame counter sit alongside; the counter is 0 on each state's first
	/// frame.
	/// </summary>
	public int DeviceResumeMode;

	public int DeviceResumeModeOld;

	public float DeviceResumeModeTimer;

	/// <summary>
	/// Pushed-button register. Pushed holds the id of the last pressed button as a float, and the
	/// Check methods compare it against int ids.
	/// </summary>
	public static bool PushMask;

	public static float PrePushed;

	public static float Pushed;

	public static bool Pushing;

	/// <summary>
	/// One-slot backup of the register. A second SavePushed before RestorePushed overwrites the
	/// first copy.
	/// </summary>
	public static bool PushMaskSave;

	public static float PrePushedSave;

	public static float PushedSave;

	public static bool PushingSave;

	public static bool ScenarioPlaying;

	/// <summary>
	/// First-in, first-out queue of scenario ids. ModePreProcess starts the front one only when no
	/// scenario is playing.
	/// </summary>
	public static List<string> ScenarioList;

	public static Scenario scenario;

	public static ExitConfirm exitConfirm;

	public static SimpleDialogue simpleDialogue;

	/// <summary>
	/// Stack of open layers; the last element is the top, active one.
	/// </summary>
	public static List<UserInterface> LayerList = new List<UserInterface>();

	/// <summary>
	/// Resets shared state for a new scene and builds the debug text printers only when
	/// DebugDevelopment is set. It then puts both state machines at state 0 with zero timers.
	/// </summary>
	public void Initialize(bool displayMenu)
	{
		// LayerList is static, so without this, layers recorded by an earlier scene would stay on
		// the stack.
		LayerList.Clear();
		DisplayMenu = displayMenu;
		if (CommonController.DebugDevelopment)
		{
			// Two Print objects at fixed world positions; PrintTimePrint also writes through
			// PrintFps.
			PrintFps = ((GameObject)Object.Instantiate(Resources.Load("Prefab/PrintPrefab"))).GetComponent<Print>();
			PrintFps.Initialize("Texture/font0", 0.16f, 0.16f, -3.2f, 5.28f, 40, 4, 1f);
			PrintMemory = ((GameObject)Object.Instantiate(Resources.Load("Prefab/PrintPrefab"))).GetComponent<Print>();
			PrintMemory.Initialize("Texture/font0", 0.16f, 0.16f, -3.2f, 5.08f, 40, 1, 1f);
		}
		ScenarioPlaying = false;
		ScenarioList = new List<string>();
		SetMode(0);
		GeneralTimer = 0f;
		SetDeviceResumeMode(0);
	}

	/// <summary>
	/// Clears the loading overlay, then finishes layers from the top down. The loop only ends if
	/// each layer's Finish shrinks LayerList, so every layer must remove itself.
	/// </summary>
	public static void Finish()
	{
		Loading.ForceReset();
		while (LayerList.Count > 0)
		{
			LayerList[LayerList.Count - 1].Finish();
		}
	}

	/// <summary>
	/// Setting ModeOld as well makes ModePostProcess see no change, so ModeTimer goes from 0 to 1
	/// at the end of the frame. Assigning Mode directly after ModePreProcess instead leaves
	/// ModeTimer at 0 for the next frame.
	/// </summary>
	public void SetMode(int mode)
	{
		Mode = (ModeOld = mode);
		ModeTimer = 0f;
	}

	public void SetDeviceResumeMode(int mode)
	{
		DeviceResumeMode = (DeviceResumeModeOld = mode);
		DeviceResumeModeTimer = 0f;
	}

	/// <summary>
	/// Runs at the start of each frame and returns true when the caller should skip its own mode
	/// logic. That happens during device-resume recovery, while a scenario plays, or while the exit
	/// dialog is open. Passing checkResume false drops any pending resume flag.
	/// </summary>
	public bool ModePreProcess(bool checkResume)
	{
		if (checkResume)
		{
			if (DeviceResumeMode != 0)
			{
				Debug.Log("ResumeMode: " + CommonController.DeviceResumed + " " + DeviceResumeMode + " " + DeviceResumeModeTimer + " " + ServerAPIController2.Completed + " " + ServerAPIController2.TimeOut + " " + ServerAPIController2.Error + " " + ServerAPIController2.Stop);
			}
			DeviceResumeModeOld = DeviceResumeMode;
			// Steps: 0 waits for a resume, 1 verifies the token, 2 shows an error and retries 1, 3
			// fetches game time, 4 shows an error and retries 3, and 5 restores state and ends.
			// Requests and dialogs are issued only on a state's first frame, when the timer is 0.
			switch (DeviceResumeMode)
			{
			case 0:
				if (CommonController.DeviceResumed)
				{
					// Keeps the button state from before the resume so step 5 can put it back
					// after the server calls.
					SavePushed();
					DeviceResumeMode++;
				}
				break;
			case 1:
				if (DeviceResumeModeTimer == 0f)
				{
					Loading.ForceOn();
					ResetPushed();
					ServerAPIController2.UserVerifyToken(Preferences.InfoPlayer.Get_LineMid());
				}
				if (ServerAPIController2.Completed)
				{
					ServerAPIController2.PostUserVerifyToken();
					// On success, skips error step 2 and goes straight to step 3.
					DeviceResumeMode += 2;
				}
				if (ServerAPIController2.Error || ServerAPIController2.TimeOut)
				{
					// With Stop set, no retry happens: every layer is finished, pools are reset
					// and the start scene is reloaded.
					if (!ServerAPIController2.Stop)
					{
						DeviceResumeMode++;
					}
					else
					{
						Finish();
						CommonController.ResetPools();
						SceneStartController.EntryMode = 0;
						LineLogin.Reentry = false;
						Application.LoadLevel("SceneStart");
					}
				}
				break;
			case 2:
				Debug.Log("Pushed: " + Pushed);
				if (DeviceResumeModeTimer == 0f)
				{
					simpleDialogue = SimpleDialogue.RequestErrorDialogue2();
				}
				if (simpleDialogue == null)
				{
					// Once simpleDialogue reads null, moving back to 1 counts as a state change.
					// The timer returns to 0, so step 1 sends its request again.
					DeviceResumeMode--;
				}
				break;
			case 3:
				if (DeviceResumeModeTimer == 0f)
				{
					ResetPushed();
					ServerAPIController2.ConfigGetGameTime();
				}
				if (ServerAPIController2.Completed)
				{
					ServerAPIController2.PostConfigGetGameTime();
					DeviceResumeMode += 2;
				}
				if (ServerAPIController2.Error || ServerAPIController2.TimeOut)
				{
					DeviceResumeMode++;
				}
				break;
			case 4:
				if (DeviceResumeModeTimer == 0f)
				{
					simpleDialogue = SimpleDialogue.RequestErrorDialogue2();
				}
				if (simpleDialogue == null)
				{
					// Same retry as step 2, but it sends step 3's game-time request again.
					DeviceResumeMode--;
				}
				break;
			case 5:
				Loading.ForceReset();
				RestorePushed();
				DeviceResumeMode = 0;
				// Clearing DeviceResumed makes the check below return false, so normal processing
				// continues in this same frame.
				CommonController.DeviceResumed = false;
				break;
			}
			// A state change restarts the timer at 0, which is what lets each state's first-frame
			// request fire.
			if (DeviceResumeMode != DeviceResumeModeOld)
			{
				DeviceResumeModeTimer = 0f;
			}
			else
			{
				DeviceResumeModeTimer += 1f;
			}
			// Stays true through every recovery step, holding back scenarios, the exit dialog and
			// the caller's modes.
			if (CommonController.DeviceResumed)
			{
				return true;
			}
		}
		else
		{
			// Scenes that pass false ignore resumes, so a stale flag is not acted on later.
			CommonController.DeviceResumed = false;
		}
		// scenario reads null once its object is gone, which is how the end of a scenario is
		// noticed.
		if (ScenarioPlaying && scenario == null)
		{
			ScenarioPlaying = false;
		}
		if (!ScenarioPlaying && ScenarioList.Count > 0)
		{
			// ScenarioId is assigned before the prefab is instantiated, so it is already in place
			// when the new Scenario's Awake runs.
			Scenario.ScenarioId = ScenarioList[0];
			GameObject gameObject = (GameObject)Object.Instantiate(Resources.Load("Prefab/ScenarioPrefab"));
			scenario = gameObject.GetComponent<Scenario>();
			ScenarioPlaying = true;
			ScenarioList.RemoveAt(0);
		}
		if (ScenarioPlaying)
		{
			return true;
		}
		// Recording Mode here lets ModePostProcess detect any change the caller's mode logic makes
		// this frame.
		ModeOld = Mode;
		if (exitConfirm == null)
		{
			// The exit dialog opens only after pool initialisation has completed. The current
			// button state is saved first so the dialog's presses can be undone.
			if (CommonController.KeyEscape && CommonController.InitializePoolsBlockingCompleted)
			{
				CommonController.KeyEscape = false;
				SavePushed();
				GameObject gameObject2 = (GameObject)Object.Instantiate(Resources.Load("Prefab/ExitConfirmPrefab"));
				exitConfirm = gameObject2.GetComponent<ExitConfirm>();
			}
			// 5910 and 5920 are PushedIdExitConfirmClose and PushedIdExitConfirmOk, tested only
			// while exitConfirm is null. Both restore the saved state, so the screen below never
			// sees the dialog's ids.
			if (CheckPushed(5910))
			{
				RestorePushed();
			}
			if (CheckPushed(5920))
			{
				RestorePushed();
				// Growthy is stopped only if it is initialised and started, before the application
				// quits.
				if (Growthy.Growthy.isInitialized() && Growthy.Growthy.isStarted())
				{
					Growthy.Growthy.stop();
				}
				Debug.Log("@@@@@@@@ Growthy Stop");
				Application.Quit();
			}
		}
		if (exitConfirm == null)
		{
			// GetKeyUp is OR-ed in, so a release seen on any frame stays latched until the dialog
			// can open. While the dialog is up, key presses are discarded.
			CommonController.KeyEscape |= Input.GetKeyUp(KeyCode.Escape);
		}
		else
		{
			CommonController.KeyEscape = false;
		}
		return exitConfirm != null;
	}

	/// <summary>
	/// Call at the end of each frame after the mode logic. If Mode went from 2 to 3 this frame,
	/// ModeTimer becomes 0; if it is unchanged, ModeTimer gains 1.
	/// </summary>
	public void ModePostProcess()
	{
		if (Mode != ModeOld)
		{
			ModeTimer = 0f;
		}
		else
		{
			ModeTimer += 1f;
		}
		GeneralTimer += 1f;
	}

	public static void ResetPushed()
	{
		PushMask = false;
		PrePushed = 0f;
		Pushed = 0f;
		Pushing = false;
	}

	/// <summary>
	/// Acts as a press of pushedId made from code: Pushed is set and PushMask raised, while
	/// PrePushed and Pushing are cleared.
	/// </summary>
	public static void SetPushed(int pushedId)
	{
		PushMask = true;
		PrePushed = 0f;
		Pushed = pushedId;
		Pushing = false;
	}

	public static void SavePushed()
	{
		Debug.Log("Saved : " + PushMask + " " + PrePushed + " " + Pushed + " " + Pushing);
		PushMaskSave = PushMask;
		PrePushedSave = PrePushed;
		PushedSave = Pushed;
		PushingSave = Pushing;
	}

	public static void RestorePushed()
	{
		PushMask = PushMaskSave;
		PrePushed = PrePushedSave;
		Pushed = PushedSave;
		Pushing = PushingSave;
		Debug.Log("Restored : " + PushMask + " " + PrePushed + " " + Pushed + " " + Pushing);
	}

	/// <summary>
	/// Exact float comparison works because ids are whole numbers well within the range a float
	/// represents exactly.
	/// </summary>
	public static bool CheckPrePushed(int pushedId)
	{
		return PrePushed == pushedId;
	}

	public static bool CheckPushed(int pushedId)
	{
		return Pushed == pushedId;
	}

	/// <summary>
	/// Returns Pushed's offset from pushedId when it lies in [0, count), else -1. For example,
	/// Pushed 50013 with pushedId 50010 and count 5 gives 3; Pushed 50009 gives -1; count 0 always
	/// gives -1.
	/// </summary>
	public static int CheckPushed(int pushedId, int count)
	{
		int num = (int)Pushed - pushedId;
		if (num < 0 || num >= count)
		{
			return -1;
		}
		return num;
	}

	/// <summary>
	/// Pushes a layer on top and logs the whole stack. It then asks Menu, if present, to adjust its
	/// sorting order for the new stack.
	/// </summary>
	public static void AddLayer(UserInterface userInterface)
	{
		LayerList.Add(userInterface);
		string text = "Layers: ";
		foreach (UserInterface layer in LayerList)
		{
			text = text + layer + ", ";
		}
		Debug.Log(text);
		if (Menu != null)
		{
			Menu.AdjustSortingOrder();
		}
	}

	public static void RemoveLayer(UserInterface userInterface)
	{
		// Remove takes out the first match wherever it sits, so a layer closed from below the top
		// is dropped too. An absent layer leaves the list unchanged.
		LayerList.Remove(userInterface);
		string text = "Layers: ";
		foreach (UserInterface layer in LayerList)
		{
			text = text + layer + ", ";
		}
		Debug.Log(text);
		if (Menu != null)
		{
			Menu.AdjustSortingOrder();
		}
	}

	/// <summary>
	/// The list must not be empty; List indexing throws ArgumentOutOfRangeException otherwise.
	/// </summary>
	public static UserInterface GetActiveLayer()
	{
		return LayerList[LayerList.Count - 1];
	}

	/// <summary>
	/// True for the top layer, and for Menu whenever Menu.Pushable is set even if Menu is not on
	/// top. With no layers, even Menu gets false.
	/// </summary>
	public static bool CheckActiveLayer(UserInterface userInterface)
	{
		if (LayerList.Count == 0)
		{
			return false;
		}
		return userInterface == LayerList[LayerList.Count - 1] || (userInterface == Menu && Menu.Pushable);
	}

	public static UserInterface GetLowerLayer()
	{
		if (LayerList.Count < 2)
		{
			return null;
		}
		return LayerList[LayerList.Count - 2];
	}

	/// <summary>
	/// count 0 returns the top and 1 the layer under it. With 3 layers, count 2 gives index 0 and
	/// count 3 gives null.
	/// </summary>
	public static UserInterface GetLowerLayer(int count)
	{
		if (LayerList.Count < count + 1)
		{
			return null;
		}
		return LayerList[LayerList.Count - (count + 1)];
	}

	public static void RequestScenario(string scenarioId)
	{
		ScenarioList.Add(scenarioId);
	}

	/// <summary>
	/// Ids starting with "tutorial" carry a number after the prefix, so "tutorial3" gives 3, and
	/// already-played tutorials are not queued. A non-numeric suffix makes int.Parse throw. Other
	/// ids are always queued, duplicates included.
	/// </summary>
	public static void RequestScenarioOnce(string scenarioId)
	{
		if (scenarioId.Left(8) == "tutorial")
		{
			int num = int.Parse(scenarioId.Substring(8));
			if (Preferences.InfoPlayer.CheckTutorialPlayed(num))
			{
				return;
			}
		}
		ScenarioList.Add(scenarioId);
	}

	/// <summary>
	/// Debug-only shortcut: a click in the top-right of the world view (y &gt; 4, x &gt; 3) goes to
	/// the title scene. It is ignored while loading is on.
	/// </summary>
	public void CheckReturnTitle()
	{
		if (CommonController.DebugDevelopment)
		{
			Vector2 vector = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			if (!Loading.CheckOn() && Input.GetMouseButtonDown(0) && vector.y > 4f && vector.x > 3f)
			{
				Finish();
				Application.LoadLevel("SceneTitle");
			}
		}
	}

	/// <summary>
	/// Same as CheckReturnTitle, but a click in the narrow top-centre strip (-0.2 &lt; x &lt; 0.2)
	/// reloads the map.
	/// </summary>
	public void CheckReturnMap()
	{
		if (CommonController.DebugDevelopment)
		{
			Vector2 vector = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			if (!Loading.CheckOn() && Input.GetMouseButtonDown(0) && vector.y > 4f && vector.x > -0.2f && vector.x < 0.2f)
			{
				Finish();
				CommonController.LoadSceneMap(true);
			}
		}
	}

	/// <summary>
	/// In-game variant: it finishes the game controller first when one exists.
	/// </summary>
	public void CheckReturnTitleFromGame()
	{
		if (CommonController.DebugDevelopment)
		{
			Vector2 vector = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			if (!Loading.CheckOn() && Input.GetMouseButtonDown(0) && vector.y > 4f && vector.x > 3f)
			{
				if (SceneGameController.InstanceObject != null)
				{
					SceneGameController.Finish();
				}
				Finish();
				Finish();
				Application.LoadLevel("SceneTitle");
			}
		}
	}

	public void CheckReturnGameFromGame()
	{
		if (CommonController.DebugDevelopment)
		{
			Vector2 vector = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			if (!Loading.CheckOn() && Input.GetMouseButtonDown(0) && vector.y > 4f && vector.x > -0.2f && vector.x < 0.2f)
			{
				if (SceneGameController.InstanceObject != null)
				{
					SceneGameController.Finish();
				}
				Finish();
				Finish();
				Application.LoadLevel("SceneGame");
			}
		}
	}

	public void PrintFpsPrint()
	{
		if (CommonController.DebugDevelopment && !CommonController.DebugPublicity)
		{
			if (CommonController.SystemPause)
			{
				PrintFps.Out("PAUSED", 0, 0);
			}
			else if (((int)GeneralTimer & 3) == 0)
			{
				// Frames per second from the last frame time, clamped to 0..60. For example, a
				// deltaTime of 0.02 gives 50, printed as "FPS:50".
				int num = (int)(1f / Time.deltaTime);
				if (num > 60)
				{
					num = 60;
				}
				if (num < 0)
				{
					num = 0;
				}
				PrintFps.Out(string.Format("FPS:{0:d2}", num), 0, 0);
			}
		}
	}

	public void PrintMemoryPrint()
	{
		if (CommonController.DebugDevelopment && !CommonController.DebugPublicity)
		{
			// Padding with spaces and then cutting to 32 characters keeps the output at one fixed
			// width.
			PrintMemory.Out((Profiler.GetTotalAllocatedMemory() + "/" + Profiler.GetTotalReservedMemory() + "                                ").Left(32), 0, 0);
		}
	}

	public void PrintTimePrint()
	{
		if (CommonController.DebugDevelopment && !CommonController.DebugPublicity)
		{
			// Each value is padded and cut to exactly 7 characters so the columns line up.
			PrintFps.Out((CommonController.ApplicationTimeMeasure + "          ").Left(7) + " " + (CommonController.ApplicationTimeMeasureOld + "          ").Left(7) + " " + (CommonController.ApplicationTime + "          ").Left(7) + " " + (CommonController.ApplicationTimeOld + "          ").Left(7) + " " + (Preferences.InfoPlayer.Get_EnergyRecoveryRest() + "          ").Left(7), 0, 0);
		}
	}
}
