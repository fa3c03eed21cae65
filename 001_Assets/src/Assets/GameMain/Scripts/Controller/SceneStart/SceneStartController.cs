/*
 * Drives the start-up sequence as a per-frame state machine on Mode and ModeTimer: ModeLineLogin,
 * pool setup, ModeLogin, asset download, then either the first tutorial or the login bonus, up to
 * four event slots, last ranking results and rewards, and class placement, before loading the next
 * scene. Most steps create a prefab in an entry block at ModeTimer 0 and then poll the stored
 * component each frame. They advance once it compares equal to null, which for a Unity object also
 * holds after it is destroyed. EntryMode chooses the first step and, at exit, the next scene.
 */
using UnityEngine;

public class SceneStartController : UserInterfaceController
{
	/* 画面の状態 */

	public const int		ModeLineLogin			= 0;			// LINE ログイン

	public const int		ModeInitializePools		= 1;			// オブジェクトプール初期化

	public const int		ModeLogin				= 2;			// ログイン

	public const int		ModeLoadingAsset		= 3;			// CDN 上のアセットのダウンロード

	public const int		ModeFirstTutorial		= 4;			// 初回チュートリアル

	public const int		ModeLoginBonus			= 5;			// ログインボーナス

	public const int		ModeEventDialogue0		= 6;			// イベント

	public const int		ModeEventDialogue1		= 7;			// イベント

	public const int		ModeEventDialogue2		= 8;			// イベント

	public const int		ModeEventDialogue3		= 9;			// イベント

	public const int		ModeRankingResult		= 10;			// ランキング(前回の結果発表)

	public const int		ModeRankingRewardWhole	= 11;			// ランキング(前回の報酬)(全国)

	public const int		ModeRankingRewardFriend	= 12;			// ランキング(前回の報酬)(友だち)

	public const int		ModeRankingGrade		= 13;			// ランキング(クラス分け)



	public const int		ModeExit				= 999;			// シーン(タイトル画面)に移る








	/* 画面間で受け渡される変数 */

	public static int		EntryMode;








	/* メインオブジェクト */

	RoundBack				roundBack;

	LineLogin				lineLogin;							// LINE ログイン

	Login					login;								// ログイン

	StorageCheck			storageCheck;						// ストレージのチェック

	LoadingAsset			loadingAsset;						// CDN 上のアセットのダウンロード

	LoginBonus				loginBonus;							// ログインボーナス

	EventDialogue			eventDialogue;						// イベント

	EventDialogueShop		eventDialogueShop;					// イベント



	RoundMap				roundMap;							// マップ








	/* 特殊な表示物 */

	public static bool		RoundBackEnable;





	/* ランキング */

	RankingResult			rankingResult;						// ランキング(前回の結果発表)

	RankingReward			rankingReward;						// ランキング(前回の報酬)

	RankingGrade			rankingGrade;						// ランキング(クラス分け)








	/* 音響関係 */

	public static bool		BgmReady;

	/// <summary>
	/// Created in Update only when BgmReady is set; ModeFirstTutorial stops it on entry.
	/// </summary>
	Bgm						bgm;

	/// <summary>
	/// Index into rewardKind and rewardCount for the reward currently shown; both lists are read at
	/// the same index, so they need equal length.
	/// </summary>
	int						rewardPointer;

	/// <summary>
	/// Points at either the friend or the whole-ranking bonus list from the server, switched by
	/// SetModeRankingRewardFriend and SetModeRankingRewardWhole.
	/// </summary>
	System.Collections.Generic.List<int>	rewardKind;

	System.Collections.Generic.List<int>	rewardCount;








	/// <summary>
	/// Resets the pause flags, builds the hidden background and starts the state machine at
	/// EntryMode. Any entry other than ModeLineLogin also resets the object pools and turns the
	/// background on.
	/// </summary>
	void Awake()
	{
		CommonController.SystemPause = CommonController.SystemPauseTemp = false;

		Initialize(true);





		/* 背景を生成 */

		GameObject			roundBackObject		= (GameObject)Instantiate(Resources.Load("Prefab/RoundBackPrefab"));

		roundBack								= roundBackObject.GetComponent<RoundBack>();



		roundBack.renderer.sortingOrder			= DefaultSortingOrder;

		// The renderer starts hidden; Update copies RoundBackEnable into it every frame, so the
		// flag, not the renderer, decides visibility.
		roundBack.renderer.enabled = RoundBackEnable	= false;

		roundBack.renderer.sortingOrder	= 1000;





		/* BGM をストップ */

		BgmReady = false;





		if ( EntryMode != ModeLineLogin )
		{
			CommonController.ResetPools();



			RoundBackEnable = true;
		}



		SetMode( EntryMode );
	}





	void Start()
	{
	}





	void Update()
	{
		// When ModePreProcess reports true the whole frame is skipped, including the mode switch
		// and ModePostProcess.
		if ( ModePreProcess( false ) )
		{
			return;
		}





		// Clearing the flag makes the BGM start only once for each time BgmReady is raised.
		if ( BgmReady )
		{
			bgm = Bgm.Generate( "bgm006" );
			bgm.Play();
			BgmReady = false;
		}



		roundBack.renderer.enabled = RoundBackEnable;





		switch ( Mode )
		{
#region ModeLineLogin
			case ModeLineLogin :
				// Entry block: clears the loading overlay and creates the login screen that the
				// code below waits on.
				if ( ModeTimer == 0.0f )
				{
					Loading.MessageOff();

					Loading.CharacterOff();

					Loading.ForceReset();





					if ( CommonController.GrowthyEnable )
					{
						Growthy.Growthy.trackSequentialEvent( "_spl_", "_ini_" );
						Growthy.Growthy.trackSequentialEvent( "SPLASH", "INFLOW_SEQUENTIAL" );
					}





					GameObject				lineLoginObject	= (GameObject)Instantiate( Resources.Load("Prefab/LineLoginPrefab") );

					lineLogin								= lineLoginObject.GetComponent<LineLogin>();
				}





				// The login screen counts as done once lineLogin compares equal to null. Growthy
				// then gets a login user chosen by LineLoginType: 0 and 1 pick the two user types,
				// and any other value skips setLoginUser but still calls start.
				if ( lineLogin == null )
				{
					if ( CommonController.GrowthyEnable )
					{
						switch ( ServerAPIController.LineLoginType )
						{
							
							case 0 : Growthy.Growthy.setLoginUser( Preferences.InfoPlayer.Get_LineMid(), Growthy.Growthy.UserLoginType.UserLoginTypeLine ); break;

							case 1 : Growthy.Growthy.setLoginUser( Preferences.InfoPlayer.Get_LineMid(), Growthy.Growthy.UserLoginType.UserLoginTypeGuest ); break;
						}
						Debug.Log("@@@@@@@@ Growthy Set Login User");


						
						Growthy.Growthy.start();
						Debug.Log("@@@@@@@@ Growthy Start");
					}





					Mode = ModeInitializePools;
				}
				break;
#endregion
#region ModeInitializePools
			case ModeInitializePools :
				if ( ModeTimer == 0.0f )
				{
					Loading.ForceOn();
				}



				// Pool setup starts at ModeTimer 1, after the step where Loading.ForceOn ran; this
				// mode then waits on InitializePoolsCompleted.
				if ( ModeTimer == 1.0f )
				{
					StartCoroutine( CommonController.InitializePools() );
				}



				if ( CommonController.InitializePoolsCompleted == true )
				{
					Mode = ModeLogin;
				}
				break;
#endregion
#region ModeLogin
			case ModeLogin :
				if ( ModeTimer == 0.0f )
				{
					Loading.ForceOn();





					if ( CommonController.GrowthyEnable )
					{
						Growthy.Growthy.trackSequentialEvent( "_bl_", "_ini_" );
					}





					GameObject				loginObject	= (GameObject)Instantiate( Resources.Load("Prefab/LoginPrefab") );

					login								= loginObject.GetComponent<Login>();
				}





				if ( login == null )
				{
					if ( CommonController.GrowthyEnable )
					{
						Growthy.Growthy.trackSequentialEvent( "_al_", "_ini_" );
					}





					Mode = ModeLoadingAsset;
				}
				break;
#endregion
#region ModeLoadingAsset
			case ModeLoadingAsset :
				if ( ModeTimer == 0.0f )
				{
					if ( CommonController.GrowthyEnable )
					{
						Growthy.Growthy.trackSequentialEvent( "CDN_DOWNLOAD_S", "INFLOW_SEQUENTIAL" );
					}





					GameObject				loadingAssetObject	= (GameObject)Instantiate( Resources.Load("Prefab/LoadingAssetPrefab") );

					loadingAsset								= loadingAssetObject.GetComponent<LoadingAsset>();
				}





				if ( loadingAsset == null )
				{
					if ( CommonController.GrowthyEnable )
					{
						Growthy.Growthy.trackSequentialEvent( "CDN_DOWNLOAD_E", "INFLOW_SEQUENTIAL" );
					}



					// A TutorialLevel of 0 sends the player to the first tutorial. Otherwise a
					// nonzero LoginNewDay shows the login bonus, with LoginBonus.DayCount copied
					// first, and any other case goes straight to event slot 0.
					if ( Preferences.InfoPlayer.Get_TutorialLevel() == 0 )
					{
						Mode = ModeFirstTutorial;
					}
					else if ( Preferences.InfoPlayer.Get_LoginNewDay() != 0 )
					{
						LoginBonus.DayCount = Preferences.InfoPlayer.Get_LoginDayCount();



						Mode = ModeLoginBonus;
					}
					else
					{
						Mode = ModeEventDialogue0;
					}



					// Runs on every one of these branches, once the download screen is gone.
					SoundController.Snc.Prepare();
				}
				break;
#endregion
#region ModeFirstTutorial
			case ModeFirstTutorial :
				if ( ModeTimer == 0.0f )
				{
					// The tutorial path hides the background, stops the BGM and then plays the
					// tutorial00 scenario.
					roundBack.renderer.enabled = false;

					bgm.Stop();





					if ( CommonController.GrowthyEnable )
					{
						Growthy.Growthy.trackSequentialEvent( "TUTORIAL_S", "INFLOW_SEQUENTIAL" );
					}





					Scenario.ScenarioId			= "tutorial00";



					GameObject					scenarioObject	= (GameObject)Instantiate( Resources.Load("Prefab/ScenarioPrefab") );

					scenario									= scenarioObject.GetComponent<Scenario>();
				}





				// After the scenario ends the tutorial goes straight into SceneGame at round 1 as
				// a non-ranking round, skipping the event, ranking and exit steps.
				if ( scenario == null )
				{
					CommonController.ResetUpdateTime();



					Preferences.InfoPlayer.Set_Round( 1 );



					SoundController.Snc.ResetVoice( Preferences.InfoPlayer.Get_PaddleEquipped() );



					CommonController.IsRankingRound = false;



					Application.LoadLevel( "SceneGame" );
				}
				break;
#endregion
#region ModeLoginBonus
			case ModeLoginBonus :
				if ( ModeTimer == 0.0f )
				{
					GameObject				loginBonusObject = (GameObject)Instantiate( Resources.Load("Prefab/LoginBonusPrefab") );

					loginBonus								 = loginBonusObject.GetComponent<LoginBonus>();
				}





				if ( loginBonus == null )
				{
					Mode = ModeEventDialogue0;
				}
				break;
#endregion
#region ModeEventDialogue0
			case ModeEventDialogue0 :
				if ( ModeTimer == 0.0f )
				{
					// Slots 0 and 2 refresh the event-off state with UpdateEventOff before testing
					// CheckEventOff; slots 1 and 3 reuse the state from the slot before.
					Preferences.UpdateEventOff();



					// Set only here in slot 0 and left on for the later slots.
					EventDialogue.EventOffEnable		= true;

					EventDialogueShop.EventOffEnable	= true;



					// A slot is skipped when running in the editor, when its URL is empty or when
					// CheckEventOff is true. The return ends this frame without reaching
					// ModePostProcess.
					if ( ( CommonController.RunningOnEditor == true ) || ( CommonController.EventURL0 == string.Empty ) || ( Preferences.CheckEventOff() == true ) )
					{
						Mode = ModeEventDialogue1;



						return;
					}
					else
					{
						// EventType 0 opens the plain dialogue; any other type opens the shop
						// dialogue and passes the type on to it.
						if ( CommonController.EventType0 == 0 )
						{
							EventDialogue.URL				= CommonController.EventURL0;

							EventDialogue.Banner			= CommonController.EventBanner0;



							GameObject			eventDialogueObject	= (GameObject)Instantiate( Resources.Load("Prefab/EventDialoguePrefab") );

							eventDialogue					= eventDialogueObject.GetComponent<EventDialogue>();
						}
						else
						{
							EventDialogueShop.URL			= CommonController.EventURL0;

							EventDialogueShop.Banner		= CommonController.EventBanner0;

							EventDialogueShop.Type			= CommonController.EventType0;



							GameObject			eventDialogueShopObject	= (GameObject)Instantiate( Resources.Load("Prefab/EventDialogueShopPrefab") );

							eventDialogueShop					= eventDialogueShopObject.GetComponent<EventDialogueShop>();
						}
					}
				}





				// Waits until both references compare equal to null. Only one of them is created
				// per slot; the other is already null, because the earlier slot waited for it.
				if ( ( eventDialogue == null ) && ( eventDialogueShop == null ) )
				{
					Mode = ModeEventDialogue1;
				}
				break;
#endregion
#region ModeEventDialogue1
			case ModeEventDialogue1 :
				if ( ModeTimer == 0.0f )
				{
					if ( ( CommonController.RunningOnEditor == true ) || ( CommonController.EventURL1 == string.Empty ) || ( Preferences.CheckEventOff() == true ) )
					{
						Mode = ModeEventDialogue2;



						return;
					}
					else
					{
						if ( CommonController.EventType1 == 0 )
						{
							EventDialogue.URL				= CommonController.EventURL1;

							EventDialogue.Banner			= CommonController.EventBanner1;



							GameObject			eventDialogueObject	= (GameObject)Instantiate( Resources.Load("Prefab/EventDialoguePrefab") );

							eventDialogue					= eventDialogueObject.GetComponent<EventDialogue>();
						}
						else
						{
							EventDialogueShop.URL			= CommonController.EventURL1;

							EventDialogueShop.Banner		= CommonController.EventBanner1;

							EventDialogueShop.Type			= CommonController.EventType1;



							GameObject			eventDialogueShopObject	= (GameObject)Instantiate( Resources.Load("Prefab/EventDialogueShopPrefab") );

							eventDialogueShop					= eventDialogueShopObject.GetComponent<EventDialogueShop>();
						}
					}
				}





				if ( ( eventDialogue == null ) && ( eventDialogueShop == null ) )
				{
					Mode = ModeEventDialogue2;
				}
				break;
#endregion
#region ModeEventDialogue2
			case ModeEventDialogue2 :
				if ( ModeTimer == 0.0f )
				{
					Preferences.UpdateEventOff();



					if ( ( CommonController.RunningOnEditor == true ) || ( CommonController.EventURL2 == string.Empty ) || ( Preferences.CheckEventOff() == true ) )
					{
						Mode = ModeEventDialogue3;



						return;
					}
					else
					{
						if ( CommonController.EventType2 == 0 )
						{
							EventDialogue.URL				= CommonController.EventURL2;

							EventDialogue.Banner			= CommonController.EventBanner2;



							GameObject			eventDialogueObject	= (GameObject)Instantiate( Resources.Load("Prefab/EventDialoguePrefab") );

							eventDialogue					= eventDialogueObject.GetComponent<EventDialogue>();
						}
						else
						{
							EventDialogueShop.URL			= CommonController.EventURL2;

							EventDialogueShop.Banner		= CommonController.EventBanner2;

							EventDialogueShop.Type			= CommonController.EventType2;



							GameObject			eventDialogueShopObject	= (GameObject)Instantiate( Resources.Load("Prefab/EventDialogueShopPrefab") );

							eventDialogueShop					= eventDialogueShopObject.GetComponent<EventDialogueShop>();
						}
					}
				}



				if ( ( eventDialogue == null ) && ( eventDialogueShop == null ) )
				{
					Mode = ModeEventDialogue3;
				}
				break;
#endregion
#region ModeEventDialogue3
			case ModeEventDialogue3 :
				if ( ModeTimer == 0.0f )
				{
					// Skipping the last slot moves on to the ranking results.
					if ( ( CommonController.RunningOnEditor == true ) || ( CommonController.EventURL3 == string.Empty ) || ( Preferences.CheckEventOff() == true ) )
					{
						Mode = ModeRankingResult;



						return;
					}
					else
					{
						if ( CommonController.EventType3 == 0 )
						{
							EventDialogue.URL				= CommonController.EventURL3;

							EventDialogue.Banner			= CommonController.EventBanner3;



							GameObject			eventDialogueObject	= (GameObject)Instantiate( Resources.Load("Prefab/EventDialoguePrefab") );

							eventDialogue					= eventDialogueObject.GetComponent<EventDialogue>();
						}
						else
						{
							EventDialogueShop.URL			= CommonController.EventURL3;

							EventDialogueShop.Banner		= CommonController.EventBanner3;

							EventDialogueShop.Type			= CommonController.EventType3;



							GameObject			eventDialogueShopObject	= (GameObject)Instantiate( Resources.Load("Prefab/EventDialogueShopPrefab") );

							eventDialogueShop					= eventDialogueShopObject.GetComponent<EventDialogueShop>();
						}
					}
				}





				if ( ( eventDialogue == null ) && ( eventDialogueShop == null ) )
				{
					Mode = ModeRankingResult;
				}
				break;
#endregion
#region ModeRankingResult
			case ModeRankingResult :
				if ( ModeTimer == 0.0f )
				{
					// With neither ranking bonus flagged, all ranking screens are skipped and the
					// scene exits.
					if ( ( ServerAPIController.SACRankingWholeBonusGet == 0 ) && ( ServerAPIController.SACRankingFriendBonusGet == 0 ) )
					{
						Mode = ModeExit;



						return;
					}



					GameObject					rankingResultObject	= (GameObject)Instantiate( Resources.Load("Prefab/RankingResultPrefab") );

					rankingResult									= rankingResultObject.GetComponent<RankingResult>();
				}





				// The result screen leads into the friend rewards first;
				// SetModeRankingRewardFriend loads that list and resets rewardPointer.
				if ( rankingResult == null )
				{
					SetModeRankingRewardFriend();
				}
				break;
#endregion
#region ModeRankingRewardFriend
			case ModeRankingRewardFriend :
				if ( ModeTimer == 0.0f )
				{
					// When rewardPointer has passed the last entry, or the list is empty, the
					// whole-ranking rewards follow.
					if ( rewardPointer >= rewardKind.Count )
					{
						SetModeRankingRewardWhole();



						return;
					}



					RankingReward.ItemKind					= rewardKind[ rewardPointer ];

					RankingReward.ItemCount					= rewardCount[ rewardPointer ];



					GameObject					rankingRewardObject	= (GameObject)Instantiate( Resources.Load("Prefab/RankingRewardPrefab") );

					rankingReward									= rankingRewardObject.GetComponent<RankingReward>();
				}





				// After each reward screen closes, the pointer moves on and ModeTimer is set to
				// -1, so that once it advances to 0 this entry block shows the next reward.
				// Example: with two rewards, indices 0 and 1 are shown, then index 2 hands over to
				// the whole ranking.
				if ( rankingReward == null )
				{
					rewardPointer++;



					ModeTimer = -1.0f;
				}
				break;
#endregion
#region ModeRankingRewardWhole
			case ModeRankingRewardWhole :
				if ( ModeTimer == 0.0f )
				{
					// The same loop for whole-ranking rewards; when it runs out, class placement
					// follows.
					if ( rewardPointer >= rewardKind.Count )
					{
						Mode = ModeRankingGrade;



						return;
					}



					RankingReward.ItemKind					= rewardKind[ rewardPointer ];

					RankingReward.ItemCount					= rewardCount[ rewardPointer ];



					GameObject					rankingRewardObject	= (GameObject)Instantiate( Resources.Load("Prefab/RankingRewardPrefab") );

					rankingReward									= rankingRewardObject.GetComponent<RankingReward>();
				}





				if ( rankingReward == null )
				{
					rewardPointer++;



					ModeTimer = -1.0f;
				}
				break;
#endregion
#region ModeRankingGrade
			case ModeRankingGrade :
				if ( ModeTimer == 0.0f )
				{
					// A SACRankingWholeGrade of 6 skips the class placement screen.
					if ( ServerAPIController.SACRankingWholeGrade == 6 )
					{
						Mode = ModeExit;



						return;
					}



					GameObject				rankingGradeObject	= (GameObject)Instantiate( Resources.Load("Prefab/RankingGradePrefab") );

					rankingGrade								= rankingGradeObject.GetComponent<RankingGrade>();
				}





				if ( rankingGrade == null )
				{
					Mode = ModeExit;
				}
				break;
#endregion
#region ModeExit
			case ModeExit :
				// This case has no ModeTimer check, so these calls run on every frame the mode
				// stays active.
				CommonController.ResetUpdateTime();

				SoundController.Snc.ResetVoice( Preferences.InfoPlayer.Get_PaddleEquipped() );




				
				CommonController.IsRankingRound = false;



				// A start-up that began at ModeLineLogin continues to SceneTitle; any other entry
				// mode returns to SceneMap.
				if ( EntryMode != ModeLineLogin )
				{
					Application.LoadLevel( "SceneMap" );
				}
				else
				{
					Application.LoadLevel( "SceneTitle" );
				}
				break;
#endregion
		}



		ModePostProcess();
	}





	/// <summary>
	/// Switches the reward loop to the whole-ranking lists and rank. rewardPointer must restart at
	/// 0, because the friend loop left it past the end of its own list.
	/// </summary>
	void SetModeRankingRewardWhole()
	{
		rewardKind			=  ServerAPIController.SACRankingWholeBonusKind;

		rewardCount			=  ServerAPIController.SACRankingWholeBonusCount;

		rewardPointer		=  0;



		RankingReward.RankingName	= "全国ランキング";

		RankingReward.RankingRank	=  ServerAPIController.SACRankingWholePlayerRank;



		Mode = ModeRankingRewardWhole;
	}





	/// <summary>
	/// Loads the friend-ranking reward lists, rank and label for RankingReward, then enters
	/// ModeRankingRewardFriend with the pointer at 0.
	/// </summary>
	void SetModeRankingRewardFriend()
	{
		rewardKind			=  ServerAPIController.SACRankingFriendBonusKind;

		rewardCount			=  ServerAPIController.SACRankingFriendBonusCount;

		rewardPointer		=  0;



		RankingReward.RankingName	= "友だちランキング";

		RankingReward.RankingRank	=  ServerAPIController.SACRankingFriendPlayerRank;



		Mode = ModeRankingRewardFriend;
	}
}
