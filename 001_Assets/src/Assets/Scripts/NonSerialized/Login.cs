/*
 * Runs the post-login server sequence as a Mode state machine: user login, coin balance, game
 * config and invite data, then friends, game friends, two rankings, two friend rankings, coin list
 * and item list, ending with Finish at mode 999. Each odd mode starts one ServerAPIController call
 * on entry and polls it. On Completed it runs the matching Post method and adds 2, skipping its
 * error mode; on Error or TimeOut it moves to the even mode after it. That even mode shows the
 * error dialogue and, once the dialogue is gone, steps back to retry the same call, so the calls
 * run strictly one after another.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Growthy;
using UnityEngine;

public class Login : UserInterface
{
	private SimpleDialogue simpleDialogue;

	private void Awake()
	{
		Initialize(false);
	}

	private void Start()
	{
		;
	}

	private void Update()
	{
		ModePreProcess();

		switch(Mode)
		{
			case 0:
				// Mode 0 passes straight to 1, so IsOpened is true on the first frame of mode 1.
				Mode++;
				break;

			case 1:
				if(ModeTimer == 0f)
				{
					Loading.ForceOn();
					if(CommonController.GrowthyEnable)
					{
						// Growthy events are sent only when CommonController.GrowthyEnable is set.
						Growthy.Growthy.trackSequentialEvent("GAME_LOGIN_S", "INFLOW_SEQUENTIAL");
					}
					ServerAPIController.UserLogin();
				}
				if(ServerAPIController.Completed)
				{
					ServerAPIController.PostUserLogin();
					if(CommonController.GrowthyEnable)
					{
						Growthy.Growthy.trackSequentialEvent("GAME_LOGIN_E", "INFLOW_SEQUENTIAL");
						Growthy.Growthy.trackSequentialEvent("SDK_VERIFY_S", "INFLOW_SEQUENTIAL");
						Growthy.Growthy.trackSequentialEvent("SDK_VERIFY_E", "INFLOW_SEQUENTIAL");
					}
					MatPlugin.matMeasureEventName("registration");
					Mode += 2;
				}
				if(ServerAPIController.Error || ServerAPIController.TimeOut)
				{
					Mode++;
				}
				break;

			case 2:
				if(ModeTimer == 0f)
				{
					simpleDialogue = SimpleDialogue.RequestErrorDialogue();
				}
				if(simpleDialogue == null)
				{
					// The dialogue is closed, so mode 1 sends the login again.
					Mode--;
				}
				break;

			case 3:
				if(ModeTimer == 0f)
				{
					Loading.ForceOn();
					ServerAPIController.CoinBalance(Preferences.InfoPlayer.Get_LineMid());
				}
				if(ServerAPIController.Completed)
				{
					// Cleared rounds are recalculated before GrowthyConnect reads GetClearedRound.
					Preferences.InfoPlayer.CalculateClearedRound();
					ServerAPIController.PostCoinBalance();
					ServerAPIController.GrowthyConnect("1", Preferences.InfoPlayer.Get_LineMid(), string.Empty + Preferences.InfoPlayer.GetClearedRound(), ServerAPIController.Get_LineCrystalPaid(), ServerAPIController.Get_LineCrystalFree(), ServerAPIController.Get_LineMedalPaid(), ServerAPIController.Get_LineMedalFree(), Preferences.InfoPlayer.Get_EnergyPoint(), Preferences.InfoPlayer.Get_Energy(), string.Empty, ServerAPIController.MakeGrowthyTimeNow());
					Mode += 2;
				}
				if(ServerAPIController.Error || ServerAPIController.TimeOut)
				{
					Mode++;
				}
				break;

			case 4:
				if(ModeTimer == 0f)
				{
					simpleDialogue = SimpleDialogue.RequestErrorDialogue();
				}
				if(simpleDialogue == null)
				{
					Mode--;
				}
				break;

			case 5:
				if(ModeTimer == 0f)
				{
					Loading.CharacterOn();
					Loading.ForceOn();
					ServerAPIController.ConfigGetGameConfig();
				}
				if(ServerAPIController.Completed)
				{
					ServerAPIController.PostConfigGetGameConfig();
					Loading.Prepare();
					Mode += 2;
				}
				if(ServerAPIController.Error || ServerAPIController.TimeOut)
				{
					Mode++;
				}
				break;

			case 6:
				if(ModeTimer == 0f)
				{
					simpleDialogue = SimpleDialogue.RequestErrorDialogue();
				}
				if(simpleDialogue == null)
				{
					Mode--;
				}
				break;

			case 7:
				if(ModeTimer == 0f)
				{
					Loading.ForceOn();
					ServerAPIController.InviteGetData();
				}
				if(ServerAPIController.Completed)
				{
					ServerAPIController.PostInviteGetData();
					Mode += 2;
				}
				if(ServerAPIController.Error || ServerAPIController.TimeOut)
				{
					Mode++;
				}
				break;

			case 8:
				if(ModeTimer == 0f)
				{
					simpleDialogue = SimpleDialogue.RequestErrorDialogue();
				}
				if(simpleDialogue == null)
				{
					Mode--;
				}
				break;

			case 9:
				if(ModeTimer == 0f)
				{
					Loading.ForceOn();
					ServerAPIController.UserGetMultiData2(ServerAPIController.LineFriend);
				}
				if(ServerAPIController.Completed)
				{
					// A fresh list is passed to PostUserGetMultiData2 to fill, and invited users
					// are then removed from it.
					ServerAPIController.SACLineFriend = new List<InfoUser>();
					ServerAPIController.PostUserGetMultiData2(ServerAPIController.SACLineFriend, false);
					ServerAPIController.RemoveInvitedUser(ServerAPIController.SACLineFriend);
					Mode += 2;
				}
				if(ServerAPIController.Error || ServerAPIController.TimeOut)
				{
					Mode++;
				}
				break;

			case 10:
				if(ModeTimer == 0f)
				{
					simpleDialogue = SimpleDialogue.RequestErrorDialogue();
				}
				if(simpleDialogue == null)
				{
					Mode--;
				}
				break;

			case 11:
				if(ModeTimer == 0f)
				{
					Loading.ForceOn();
					ServerAPIController.UserGetMultiData2(ServerAPIController.LineGameFriend);
				}
				if(ServerAPIController.Completed)
				{
					ServerAPIController.SACGameFriend = new List<InfoUser>();
					ServerAPIController.PostUserGetMultiData2(ServerAPIController.SACGameFriend, true);
					ServerAPIController.MakeGameFriendIndex();
					ServerAPIController.ResetRankingGrade();
					// Passes false only when LoginNewDay and LoginDayCount are both 1, and true
					// otherwise.
					ServerAPIController.GrowthySendProfile(Preferences.InfoPlayer.Get_LoginNewDay() != 1 || Preferences.InfoPlayer.Get_LoginDayCount() != 1);
					Mode += 2;
				}
				if(ServerAPIController.Error || ServerAPIController.TimeOut)
				{
					Mode++;
				}
				break;

			case 12:
				if(ModeTimer == 0f)
				{
					simpleDialogue = SimpleDialogue.RequestErrorDialogue();
				}
				if(simpleDialogue == null)
				{
					Mode--;
				}
				break;

			case 13:
				if(ModeTimer == 0f)
				{
					Loading.ForceOn();
					// Modes 13 and 15 fetch rankings with second argument 0 and 1, and post the
					// results under the same index.
					ServerAPIController.RankingGetData(1, 0, 1, 100);
				}
				if(ServerAPIController.Completed)
				{
					ServerAPIController.PostRankingGetData(0);
					Mode += 2;
				}
				if(ServerAPIController.Error || ServerAPIController.TimeOut)
				{
					Mode++;
				}
				break;

			case 14:
				if(ModeTimer == 0f)
				{
					simpleDialogue = SimpleDialogue.RequestErrorDialogue();
				}
				if(simpleDialogue == null)
				{
					Mode--;
				}
				break;

			case 15:
				if(ModeTimer == 0f)
				{
					Loading.ForceOn();
					ServerAPIController.RankingGetData(1, 1, 1, 100);
				}
				if(ServerAPIController.Completed)
				{
					ServerAPIController.PostRankingGetData(1);
					Mode += 2;
				}
				else if(ServerAPIController.Error && ServerAPIController.ErrorCode == 80001)
				{
					// Error code 80001 is checked before the general error case:
					// PostRankingGetDataBusy runs and Mode += 6 jumps to 21, skipping both
					// friend-ranking steps and their dialogues.
					ServerAPIController.PostRankingGetDataBusy();
					Mode += 6;
				}
				else if(ServerAPIController.Error || ServerAPIController.TimeOut)
				{
					Mode++;
				}
				break;

			case 16:
				if(ModeTimer == 0f)
				{
					simpleDialogue = SimpleDialogue.RequestErrorDialogue();
				}
				if(simpleDialogue == null)
				{
					Mode--;
				}
				break;

			case 17:
				if(ModeTimer == 0f)
				{
					Loading.ForceOn();
					// Friend rankings for index 0 and 1 are fetched in modes 17 and 19, matching
					// the two ranking fetches.
					ServerAPIController.RankingGetFriendData(1, 0);
				}
				if(ServerAPIController.Completed)
				{
					ServerAPIController.PostRankingGetFriendData(0);
					Mode += 2;
				}
				if(ServerAPIController.Error || ServerAPIController.TimeOut)
				{
					Mode++;
				}
				break;

			case 18:
				if(ModeTimer == 0f)
				{
					simpleDialogue = SimpleDialogue.RequestErrorDialogue();
				}
				if(simpleDialogue == null)
				{
					Mode--;
				}
				break;

			case 19:
				if(ModeTimer == 0f)
				{
					Loading.ForceOn();
					ServerAPIController.RankingGetFriendData(1, 1);
				}
				if(ServerAPIController.Completed)
				{
					ServerAPIController.PostRankingGetFriendData(1);
					Mode += 2;
				}
				if(ServerAPIController.Error || ServerAPIController.TimeOut)
				{
					Mode++;
				}
				break;

			case 20:
				if(ModeTimer == 0f)
				{
					simpleDialogue = SimpleDialogue.RequestErrorDialogue();
				}
				if(simpleDialogue == null)
				{
					Mode--;
				}
				break;

			case 21:
				if(ModeTimer == 0f)
				{
					Loading.ForceOn();
					ServerAPIController.ConfigGetCoinList();
				}
				if(ServerAPIController.Completed)
				{
					ServerAPIController.PostConfigGetCoinList();
					Mode += 2;
				}
				if(ServerAPIController.Error || ServerAPIController.TimeOut)
				{
					Mode++;
				}
				break;

			case 22:
				if(ModeTimer == 0f)
				{
					simpleDialogue = SimpleDialogue.RequestErrorDialogue();
				}
				if(simpleDialogue == null)
				{
					Mode--;
				}
				break;

			case 23:
				if(ModeTimer == 0f)
				{
					Loading.ForceOn();
					ServerAPIController.ConfigGetItemList();
				}
				if(ServerAPIController.Completed)
				{
					ServerAPIController.PostConfigGetItemList();
					// After the last call, mode 999 calls Finish.
					Mode = 999;
				}
				if(ServerAPIController.Error || ServerAPIController.TimeOut)
				{
					Mode++;
				}
				break;

			case 24:
				if(ModeTimer == 0f)
				{
					simpleDialogue = SimpleDialogue.RequestErrorDialogue();
				}
				if(simpleDialogue == null)
				{
					Mode--;
				}
				break;

			case 999:
				Finish();
				break;
		}

		ModePostProcess();
	}

	public bool IsOpened()
	{
		// True only on the first frame of mode 1, when the login request is sent.
		return Mode == 1 && ModeTimer == 0f;
	}

	public bool IsStay()
	{
		// True for every frame of mode 1, while the login is being sent or waited on.
		return Mode == 1;
	}
}
