/*
 * Drives the overlays and result screens of a game round as a per-frame mode machine. Other code
 * raises static request flags, such as RequestContinue or RequestLevelUpAndClear, and modeIdle
 * consumes them. Overlay modes instantiate a prefab on their first frame and wait for its
 * component to be destroyed, then read the pushed button and choose the next mode. After a round
 * the chain runs from level-up through clear or over, optional timeline offers, rank-up and
 * check-point steps. It ends in ExitGame, which picks the next scene from LoadNextGame,
 * LoadRetryGame and Preferences.EntryMode.
 */
using UnityEngine;
using System;

public class GameInterfaceController : UserInterfaceController {
	/// <summary>
	/// These are the values of Mode. The result screens chain onward from modeLevelUp.
	/// </summary>
	private const int modeIdle = 0;
	private const int modePause = 1;
	private const int modeRoundContinue = 2;
	private const int modeLevelUp = 3;
	private const int modeTimeLineConfirmLevelUp = 4;
	private const int modeTimeLineResultLevelUp = 5;
	private const int modeRoundClear = 6;
	private const int modeRoundOver = 7;
	private const int modeTimeLineConfirmHighScore = 8;
	private const int modeTimeLineResultHighScore = 9;
	private const int modeRoundRankUp = 10;
	private const int modeTimeLineConfirmCheckPoint = 11;
	private const int modeTimeLineResultCheckPoint = 12;
	private const int modeRankingContinue = 13;
	private const int modeRankingClear = 14;
	private const int modeRankingRankUp = 15;

	public static GameUI RoundGameUI;

	private static Pause pause;
	private static RoundBack roundBack;

	private static RoundContinue roundContinue;
	private static RoundClear roundClear;
	private static RoundOver roundOver;
	private static LevelUp levelUp;
	private static TimeLineConfirmLevelUp timeLineConfirmLevelUp;
	private static TimeLineConfirmHighScore timeLineConfirmHighScore;
	private static TimeLineConfirmCheckPoint timeLineConfirmCheckPoint;
	private static TimeLineResult timeLineResult;
	private static RoundRankUp roundRankUp;
	private static RankingContinue rankingContinue;
	private static RankingClear rankingClear;
	private static RankingRankUp rankingRankUp;

	/// <summary>
	/// Flags exchanged with other game code. modeIdle clears each request flag it acts on.
	/// </summary>
	public static bool RequestDemoStart = false,
	RequestContinue = false;
	public static bool CompleteContinue = false,
	AbortContinue = false;
	public static bool RequestLevelUpAndClear = false,
	RequestLevelUpAndOver = false;
	public static bool RequestClear = false;
	public static bool CompleteClear = false,
	PlayerLevelUpped = false,
	Cleared = false,
	FirstCleared = false;
	public static bool IsRankingRoundOld = false;
	public static long HighScoreRegist = 0;
	/// <summary>
	/// HighScoreUpdated gates the high-score step after a ranking clear, and HighScoreUpdated2
	/// gates it after a normal round clear.
	/// </summary>
	public static bool HighScoreUpdated = false,
	HighScoreUpdated2 = false;
	/// <summary>
	/// ExitGame reads these to pick the next scene, and LoadNextGame wins if both are set.
	/// </summary>
	public static bool LoadRetryGame = false,
	LoadNextGame = false;
	public static bool MaxRoundCleared = false;
	public static int LastClearedRound;
	public static DateTime GameStartTime,
	GameEndTime;

	/// <summary>
	/// Set by OnApplicationPause and acted on only in modeIdle. A request made during a result
	/// screen therefore waits until the flow returns to idle.
	/// </summary>
	private bool requestPause = false;

	public static Bgm bgm;

	// Use this for initialization
	void Awake () {
		// The start event label depends on whether the tutorial level is still 0. modeLevelUp
		// sends the matching end event.
		if (CommonController.GrowthyEnable) {
			if (Preferences.InfoPlayer.Get_TutorialLevel () == 0) {
				Growthy.Growthy.trackSequentialEvent ("_gs_", "_ini_");
			} else {
				Growthy.Growthy.trackSequentialEvent ("_gs_", "_gl_");
			}
		}
		
		Initialize (false);

		GameObject o;

		o = (GameObject) Instantiate (Resources.Load ("Prefab/GameUIPrefab"));
		RoundGameUI = o.GetComponent <GameUI> ();
		
		o = (GameObject) Instantiate (Resources.Load ("Prefab/RoundBackPrefab"));
		roundBack = o.GetComponent <RoundBack> ();
		// The backdrop stays hidden during play, and HideGame turns it on when the results begin.
		roundBack.renderer.enabled = false;
		
		// Static flags keep their values across scene loads, so they are cleared each time the
		// game scene starts.
		RequestContinue = false;
		CompleteContinue = false;
		AbortContinue = false;
		RequestLevelUpAndClear = false;
		RequestLevelUpAndOver = false;
		PlayerLevelUpped = false;
		Cleared = false;
		FirstCleared = false;
		IsRankingRoundOld = false;
		HighScoreUpdated = false;
		HighScoreUpdated2 = false;
		LoadRetryGame = false;
		LoadNextGame = false;
		MaxRoundCleared = false;
		LastClearedRound = Preferences.InfoPlayer.GetClearedRound ();

		Debug.Log ("####################################### " + LastClearedRound);
		GameStartTime = DateTime.Now;

		requestPause = false;
		
		SetMode (modeIdle);
	}
	
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		CheckReturnTitleFromGame ();
		CheckReturnGameFromGame ();

		PrintFpsPrint ();

		if (ModePreProcess (true)) {
			return;
		}

		switch (Mode) {
		case modeIdle:
			if (ModeTimer == 0f) {
				ResetPushed ();
			}

			Vector2 pointerPosition = (Vector2)Camera.main.ScreenToWorldPoint (Input.mousePosition);
			
			// The checks run in order and each can overwrite Mode. If a pause and
			// RequestLevelUpAndClear arrive in the same frame, modeLevelUp wins.
			if (requestPause) {
				requestPause = false;
				Mode = modePause;
			}
			
			if (CheckPushed (PushedIdRoundPause)) {
				Mode = modePause;
			}
			if (RequestContinue) {
				RequestContinue = false;

				if (CommonController.IsRankingRound) {
					Mode = modeRankingContinue;
				} else {
					Mode = modeRoundContinue;
				}
			}
			if (RequestLevelUpAndClear) {
				RequestLevelUpAndClear = false;

				// Both level-up requests snapshot the ranking-round state and the end time. Only
				// Cleared differs, and ExitLevelUp later uses it to choose clear or over.
				Cleared = true;
				IsRankingRoundOld = CommonController.IsRankingRound;
				GameEndTime = DateTime.Now;
				Mode = modeLevelUp;
			}
			if (RequestLevelUpAndOver) {
				RequestLevelUpAndOver = false;

				Cleared = false;
				IsRankingRoundOld = CommonController.IsRankingRound;
				GameEndTime = DateTime.Now;
				Mode = modeLevelUp;
			}
			break;
		case modePause:
			if (ModeTimer == 0f) {
				GameObject o = (GameObject) Instantiate (Resources.Load ("Prefab/PausePrefab"));

				pause = o.GetComponent <Pause> ();
			}
			
			// The component reads as null once Unity has destroyed its object, and that is when
			// the mode moves on.
			if (pause == null) {
				Mode = modeIdle;
			}
			break;
		case modeRoundContinue:
			if (ModeTimer == 0f) {
				GameObject obj = (GameObject) Instantiate (Resources.Load ("Prefab/RoundContinuePrefab"));

				roundContinue = obj.GetComponent <RoundContinue> ();
			}
			
			if (roundContinue == null) {
				// Ids 110 and 130 are the continue screen's abort and accept. Idle then clears the
				// pushes and returns to modeIdle.
				if (CheckPushed (110)) {
					AbortContinue = true;
				}
				if (CheckPushed (130)) {
					CompleteContinue = true;
				}
				
				Idle ();
			}
			break;
		case modeLevelUp:
			if (ModeTimer == 0f) {
				// In EntryMode 0 the results are skipped, and ExitGame loads SceneTitle because
				// LoadNextGame is set. The return also skips ModePostProcess.
				if (Preferences.EntryMode == 0) {
					LoadNextGame = true;
					ExitGame ();
					return;
				}

				if (CommonController.GrowthyEnable) {
					if (Preferences.InfoPlayer.Get_TutorialLevel () == 0) {
						Growthy.Growthy.trackSequentialEvent ("_ge_", "_ini_");
					} else {
						Growthy.Growthy.trackSequentialEvent ("_ge_", "_gl_");
					}
					Growthy.Growthy.flushAllEvents ();
				}


				// The tutorial level advances only on a normal round clear, one step at a time: 0
				// to 1 after RoundSet 1, and 1 to 2 after RoundSet 2.
				if (!IsRankingRoundOld && Cleared) {
					if (Preferences.InfoPlayer.Get_TutorialLevel () == 0 && SceneGameController.RoundSet == 1) {
						Preferences.InfoPlayer.Set_TutorialLevel (1);
					} else if (Preferences.InfoPlayer.Get_TutorialLevel () == 1 && SceneGameController.RoundSet == 2) {
						Preferences.InfoPlayer.Set_TutorialLevel (2);
					}
				}
				
				// Game music stops and the results music is kept in the static bgm. The game is
				// covered and its UI and scene are finished before the level-up screen is made.
				SceneGameController.BgmStop ();
				bgm = Bgm.Generate ("bgm011");
				bgm.Play ();

				HideGame ();
				
				RoundGameUI.FinishAll ();
				SceneGameController.Finish ();

				GameObject o = (GameObject) Instantiate (Resources.Load ("Prefab/LevelUpPrefab"));

				levelUp = o.GetComponent <LevelUp> ();
			}
			
			if (levelUp == null) {
				// The level-up timeline offer needs both a level-up and LineLoginType 0. Otherwise
				// ExitLevelUp goes straight on.
				if (PlayerLevelUpped && ServerAPIController.LineLoginType == 0) {
					Mode = modeTimeLineConfirmLevelUp;
				} else {
					ExitLevelUp ();
				}
			}
			break;
		case modeTimeLineConfirmLevelUp:
			if (ModeTimer == 0f) {
				// Type is set on entry to each confirm step: 1 here, 6 for high score and 4 for
				// check point. These three flows later share TimeLineResultPrefab.
				TimeLineResult.Type = 1;

				GameObject o = (GameObject) Instantiate (Resources.Load ("Prefab/TimeLineConfirmLevelUpPrefab"));

				timeLineConfirmLevelUp = o.GetComponent <TimeLineConfirmLevelUp> ();
			}
			
			if (timeLineConfirmLevelUp == null) {
				if (CheckPushed (PushedIdTimeLineConfirmClose)) {
					ExitLevelUp ();
				}
				if (CheckPushed (PushedIdTimeLineConfirmGet)) {
					Mode = modeTimeLineResultLevelUp;
				}
			}
			break;
		case modeTimeLineResultLevelUp:
			if (ModeTimer == 0f) {
				GameObject o = (GameObject)Instantiate (Resources.Load ("Prefab/TimeLineResultPrefab"));

				timeLineResult = o.GetComponent <TimeLineResult> ();
			}
			
			if (timeLineResult == null) {
				ExitLevelUp ();
			}
			break;
		case modeRoundClear:
			if (ModeTimer == 0f) {
				GameObject o = (GameObject) Instantiate (Resources.Load ("Prefab/RoundClearPrefab"));

				roundClear = o.GetComponent <RoundClear> ();
			}
			
			if (roundClear == null) {
				if (CheckPushed (PushedIdRoundClearRetry)) {
					LoadRetryGame = true;
				}
				if (CheckPushed (PushedIdRoundClearMap)) {
					LoadNextGame = true;
				}

				// With LineLoginType 0 the flow shows the high-score offer or the rank-up step.
				// Any other login type goes straight to the check-point step.
				if (HighScoreUpdated2 && ServerAPIController.LineLoginType == 0) {
					Mode = modeTimeLineConfirmHighScore;
				} else if (ServerAPIController.LineLoginType == 0) {
					Mode = modeRoundRankUp;
				} else {
					Mode = modeTimeLineConfirmCheckPoint;
				}
			}
			break;
		case modeRoundOver:
			if (ModeTimer == 0f) {
				GameObject o = (GameObject) Instantiate (Resources.Load ("Prefab/RoundOverPrefab"));

				roundOver = o.GetComponent <RoundOver> ();
			}
			
			if (roundOver == null) {
				// Id 210 asks for a retry. If neither load flag is set, ExitGame takes its last
				// branch.
				if (CheckPushed (210)) {
					LoadRetryGame = true;
				}

				ExitGame ();
			}
			break;
		case modeTimeLineConfirmHighScore:
			if (ModeTimer == 0f) {
				TimeLineResult.Type = 6;

				GameObject o = (GameObject) Instantiate (Resources.Load ("Prefab/TimeLineConfirmHighScorePrefab"));

				timeLineConfirmHighScore = o.GetComponent <TimeLineConfirmHighScore> ();
			}
			
			if (timeLineConfirmHighScore == null) {
				if (CheckPushed (PushedIdTimeLineConfirmClose)) {
					ExitTimeLineHighScore ();
				}
				if (CheckPushed (PushedIdTimeLineConfirmGet)) {
					Mode = modeTimeLineResultHighScore;
				}
			}
			break;
		case modeTimeLineResultHighScore:
			if (ModeTimer == 0f) {
				GameObject o = (GameObject)Instantiate (Resources.Load ("Prefab/TimeLineResultPrefab"));

				timeLineResult = o.GetComponent <TimeLineResult> ();
			}
			
			if (timeLineResult == null) {
				ExitTimeLineHighScore ();
			}
			break;
		case modeRoundRankUp:
			if (ModeTimer == 0f) {
				// No rank-up screen is shown when PlayerRank is not above PlayerRankNew, e.g. 5
				// and 5. The return skips the rest of this frame.
				if (RoundInstruction.PlayerRank <= RoundInstruction.PlayerRankNew) {
					Mode = modeTimeLineConfirmCheckPoint;
					
					return;
				}

				GameObject o = (GameObject) Instantiate (Resources.Load ("Prefab/RoundRankUpPrefab"));

				roundRankUp = o.GetComponent <RoundRankUp> ();
			}
			
			if (roundRankUp == null) {
				Mode = modeTimeLineConfirmCheckPoint;
			}
			break;
		case modeTimeLineConfirmCheckPoint:
			if (ModeTimer == 0f) {
				ConfigRound config = CommonController.RoundDefine [SceneGameController.RoundSet];
				// The check-point offer needs a non-zero Crystal on the round and a first clear.
				// Otherwise the game exits here.
				if (config.Crystal == 0 || !FirstCleared) {
					ExitGame ();
					
					return;
				}

				TimeLineResult.Type = 4;

				GameObject o = (GameObject) Instantiate (Resources.Load ("Prefab/TimeLineConfirmCheckPointPrefab"));

				timeLineConfirmCheckPoint = o.GetComponent <TimeLineConfirmCheckPoint> ();
			}
			
			if (timeLineConfirmCheckPoint == null) {
				if (CheckPushed (PushedIdTimeLineConfirmClose)) {
					ExitGame ();
				}
				if (CheckPushed (PushedIdTimeLineConfirmGet)) {
					Mode = modeTimeLineResultCheckPoint;
				}
			}
			break;
		case modeTimeLineResultCheckPoint:
			if (ModeTimer == 0f) {
				GameObject o = (GameObject)Instantiate (Resources.Load ("Prefab/TimeLineResultPrefab"));

				timeLineResult = o.GetComponent <TimeLineResult> ();
			}
			
			if (timeLineResult == null) {
				ExitGame ();
			}
			break;
		case modeRankingContinue:
			if (ModeTimer == 0f) {
				GameObject obj = (GameObject) Instantiate (Resources.Load ("Prefab/RankingContinuePrefab"));

				rankingContinue = obj.GetComponent <RankingContinue> ();
			}
			
			if (rankingContinue == null) {
				if (CheckPushed (PushedIdRankingContinueClose)) {
					AbortContinue = true;
				}
				if (CheckPushed (PushedIdRankingContinueContinue)) {
					CompleteContinue = true;
				}
				
				Idle ();
			}
			break;
		case modeRankingClear:
			if (ModeTimer == 0f) {
				GameObject o = (GameObject) Instantiate (Resources.Load ("Prefab/RankingClearPrefab"));

				rankingClear = o.GetComponent <RankingClear> ();
			}
			
			if (rankingClear == null) {
				if (CheckPushed (PushedIdRankingClearRetry)) {
					LoadRetryGame = true;
				}
				if (CheckPushed (PushedIdRankingClearMap)) {
					LoadNextGame = true;
				}
				
				// With a non-zero LineLoginType the ranking flow ends without the rank-up step.
				if (HighScoreUpdated && ServerAPIController.LineLoginType == 0) {
					Mode = modeTimeLineConfirmHighScore;
				} else if (ServerAPIController.LineLoginType == 0) {
					Mode = modeRankingRankUp;
				} else {
					ExitGame ();
				}
			}
			break;
		case modeRankingRankUp:
			if (ModeTimer == 0f) {
				// Skips the ranking rank-up screen when the old rank is not above the friend
				// ranking rank from the server.
				if (RankingRankUp.PlayerRankOld <= ServerAPIController.SACRankingFriendPlayerRank) {
					ExitGame ();
					
					return;
				}

				GameObject o = (GameObject) Instantiate (Resources.Load ("Prefab/RankingRankUpPrefab"));

				rankingRankUp = o.GetComponent <RankingRankUp> ();
			}
			
			if (rankingRankUp == null) {
				ExitGame ();
			}
			break;
		}

		ModePostProcess ();
		// Logs each mode change together with both load flags.
		if (Mode != ModeOld) {
			Debug.Log ("************************* " + ModeOld + " > " + Mode + " " + LoadRetryGame + " " + LoadNextGame + " *************************");
		}
	}
	
	public void Idle () {
		ResetPushed ();
		
		Mode = modeIdle;
	}
	
	/// <summary>
	/// Ranking rounds always go to the ranking clear. For other rounds, Cleared picks clear or
	/// over.
	/// </summary>
	public void ExitLevelUp () {
		if (CommonController.IsRankingRound) {
			Mode = modeRankingClear;
		} else if (Cleared) {
			Mode = modeRoundClear;
		} else {
			Mode = modeRoundOver;
		}
	}
	
	/// <summary>
	/// After the high-score timeline, the flow continues to the rank-up step for the matching round
	/// type.
	/// </summary>
	public void ExitTimeLineHighScore () {
		if (CommonController.IsRankingRound) {
			Mode = modeRankingRankUp;
		} else {
			Mode = modeRoundRankUp;
		}
	}
	
	/// <summary>
	/// LoadNextGame is checked before LoadRetryGame. EntryMode 0 loads SceneTitle for next and
	/// SceneGame otherwise. Other entry modes open the map with EntryMode 101 or 102 for next
	/// (ranking or normal), 104 for retry and 101 for neither. Finish runs before every load.
	/// </summary>
	public void ExitGame () {
		Debug.Log ("=== " + LoadRetryGame + " " + LoadNextGame);
		if (LoadNextGame) {
			if (Preferences.EntryMode == 0) {
				UserInterfaceController.Finish ();

				Application.LoadLevel ("SceneTitle");
			} else {
				if (CommonController.IsRankingRound) {
					SceneMapController.EntryMode = 101;
				} else {
					SceneMapController.EntryMode = 102;
				}
				UserInterfaceController.Finish ();

				CommonController.LoadSceneMap ();
			}
		} else if (LoadRetryGame) {
			if (Preferences.EntryMode == 0) {
				UserInterfaceController.Finish ();

				Application.LoadLevel ("SceneGame");
			} else {
				SceneMapController.EntryMode = 104;
				UserInterfaceController.Finish ();

				CommonController.LoadSceneMap ();
			}
		} else {
			if (Preferences.EntryMode == 0) {
				UserInterfaceController.Finish ();
				
				Application.LoadLevel ("SceneGame");
			} else {
				SceneMapController.EntryMode = 101;
				UserInterfaceController.Finish ();

				CommonController.LoadSceneMap ();
			}
		}
	}

	public static void HideGame () {
		roundBack.renderer.enabled = true;
	}

	void OnApplicationPause (bool pauseStatus) {
		// Reacts only when the app goes to the background, the game UI exists and allows pausing,
		// and no pause overlay is open. At most one request is queued.
		if (pauseStatus && RoundGameUI != null && RoundGameUI.PauseEnable && pause == null) {
			requestPause = true;
		}
	}
}
