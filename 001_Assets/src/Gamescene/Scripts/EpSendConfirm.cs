/*
 * Runs a popup that confirms sending energy points to a friend, as a mode machine that advances
 * once per frame in Update. Callers set the static fields first. From picks the route,
 * CurrentUserId is the recipient, and the mail route also uses CurrentMail, UnitNumber and a
 * MailList Parent. The mail route marks that mail read and rewarded, then sends a non-returnable
 * gift, while the other routes send a returnable one. Both then message the friend, refresh the
 * player's user data and close, and each server step retries after an error dialogue.
 */
using UnityEngine;
using System.Collections.Generic;

public class EpSendConfirm : UserInterface
{
	/// <summary>
	/// Route codes stored in From: Update's decide handling sends FromMailList to mode 100 and the
	/// other three to mode 200.
	/// </summary>
	public const int FromRoundInstruction = 0;
	public const int FromFriendList = 1;
	public const int FromMailList = 2;
	public const int FromFriendInstruction = 3;

	/// <summary>
	/// Only mode 100 reads this, casting it to MailList, so it only needs to be a MailList when
	/// From is FromMailList.
	/// </summary>
	public static UserInterface Parent;
	public static int		From;
	public static Mail		CurrentMail;
	public static int		UnitNumber;
	public static int		CurrentUserId;



	enum TagName
	{
		closeButton = 2210,
		decideButton = 2220,
	};



	TextureMapPartsGroup	black;
	TextureMapPartsGroup	windowMain;
	FontLetterSet		windowMessage0;
	FontLetterSet		windowMessage1;
	FontLetterSet		countMessage;
	TextureMapPartsGroup	buttonClose;
	TextureMapPartsGroup	buttonOk;

	SimpleDialogue	simpleDialogue;







	void	Awake()
	{
		Initialize(true);
		InitializeMap("PP");



		black	=	MakePartsGroup("bg_black", "bg_black");

		windowMain	=	MakePartsGroup("window004", "window004");
		AddPartsGroup(windowMain, "item_num_bg");
		AddPartsGroup(windowMain, "icon_S");


		// アイコン差し替え
		ChangePartsSprite("icon_S", 0, "TextureParts/icon_S", 4);


		windowMessage0 = AddFontLetterSet(windowMain, "友だちにEPを支援します。", new Vector2(0.0f, 0.95f), new Vector2(1.1f, 1.1f), new Color(1.0f, 1.0f, 1.0f, 1.0f), new Vector2(0.0f, 0.0f), 0.44f, true, true, UserInterfaceSortingOrderParts, 0);
		windowMessage1 = AddFontLetterSet(windowMain, "※ 自分のEPは消費されません。", new Vector2(0.0f, 0.51f), new Vector2(1.0f, 1.0f), new Color(1.0f, 1.0f, 0.0f, 1.0f), new Vector2(0.0f, 0.0f), 0.44f, true, true, UserInterfaceSortingOrderParts, 0);
		// Shows CommonController.ReceiveEnergyPoint as read at Awake, the same amount that modes
		// 150 and 200 send.
		countMessage = AddFontLetterSet(windowMain, "×" + CommonController.ReceiveEnergyPoint, GetPosition("num"), new Vector2(1.1f, 1.1f), new Color(1.0f, 1.0f, 1.0f, 1.0f), new Vector2(0.0f, 0.0f), 0.44f, true, true, UserInterfaceSortingOrderParts, 0);


		buttonClose	=	MakePartsGroup("close_btn", "close_btn");
		buttonOk	=	MakePartsGroup("btn_support", "btn_support");



		CleanUp();
	}
	
	
	
	
	
	
	
	
	void	Start()
	{
	}
	
	void	Update()
	{
		if(ModePreProcess() == true) return;



		// Modes 0 and 1 open the popup and wait for a button, and 100, 150, 200, 300 and 900 are
		// server steps. The mode one above each step shows an error dialogue and then steps back
		// to retry. Mode 999 closes the popup.
		switch(Mode)
		{
		case 0:
			if(ModeTimer == 0)
			{
				SetEnabled(true);

				Open();
			}

			// The popup stays in mode 0 until the window's open task finishes, so button presses
			// during the opening are not checked.
			if(windowMain.CheckTaskCompleted() == true)
			{
				Mode++;
			}
			break;

		case 1:
			if(UserInterface.CheckPushed((int)TagName.closeButton) == true)
			{
				Mode = 999;
			}

			// This is checked after the close button, so if both are pushed on the same frame the
			// decide route overwrites Mode = 999. A From value outside the four constants leaves
			// Mode at 1.
			if(UserInterface.CheckPushed((int)TagName.decideButton) == true)
			{
				switch(From)
				{
				case FromRoundInstruction:
					Mode = 200;
					break;

				case FromFriendList:
					Mode = 200;
					break;

				case FromMailList:
					Mode = 100;
					break;

				case FromFriendInstruction:
					Mode = 200;
					break;
				}
			}
			break;

		case 100:
			if(ModeTimer == 0)
			{
				// Marks CurrentMail read on the server. On completion the reward is applied
				// locally, the sender's send wait is reset, the mail is flagged processed, and row
				// UnitNumber of the parent list is shown completed, before mode 150 sends the
				// gift.
				Loading.ForceOn();

				ServerAPIController.MailReadData(CurrentMail);
			}

			if(ServerAPIController.Completed == true)
			{
				ServerAPIController.PostMailReadData(CurrentMail);


				CurrentMail.AddReward();

				// EPを送るの周期判定のクリア
				ServerAPIController.ResetEpSendWait(CurrentMail.SenderId);

				CurrentMail.Processed = true;
				((MailList)(Parent)).SetButtonCompleted(UnitNumber);


				Mode = 150;
			}
			// Mode 101 shows an error dialogue, and once simpleDialogue becomes null it drops back
			// to 100, which issues the whole request again.
			if(ServerAPIController.Error == true || ServerAPIController.TimeOut == true)
			{
				Mode++;
			}
			break;

		case 101:
			if(ModeTimer == 0)
			{
				simpleDialogue = SimpleDialogue.RequestErrorDialogue();
			}

			if(simpleDialogue == null)
			{
				Mode--;
			}
			break;


		case 150:
			if(ModeTimer == 0)
			{
				// The mail route sends SendKindReceiveEpUnreturnable, where mode 200 sends
				// SendKindReceiveEpReturnable. The recipient, kind and amount are otherwise the
				// same.
				Loading.ForceOn();

				// ＃１：過去に送信した履歴を取得してキー（秒）を取得する（受取リストへ書き込みを行う）
				// ＃２：受取履歴の更新
				ServerAPIController.MailCreateData(CurrentUserId, Mail.SendKindReceiveEpUnreturnable, Mail.GetKindEp, CommonController.ReceiveEnergyPoint);
			}

			if(ServerAPIController.Completed == true)
			{
				ServerAPIController.PostMailCreateData();

				// EPを送るの周期判定のクリア
				ServerAPIController.ResetEpSendWait(CurrentUserId);

				// グロウシーアナリティクスへ
				if(ServerAPIController.SACGameFriendIndex.ContainsKey(CurrentUserId) == true)
				{
					// The analytics call runs only when the recipient is in SACGameFriendIndex,
					// because the friend's identifier comes from that entry.
					ServerAPIController.GrowthySocial("6", 
					                                  Preferences.InfoPlayer.Get_LineMid(), 
					                                  "" + Preferences.InfoPlayer.GetClearedRound(), 
					                                  ServerAPIController.SACGameFriendIndex[CurrentUserId].Get_LineMid(), 
					                                  ServerAPIController.MakeGrowthyTimeNow());
				}

				Mode = 300;
			}
			if(ServerAPIController.Error == true || ServerAPIController.TimeOut == true)
			{
				Mode++;
			}
			break;

		case 151:
			if(ModeTimer == 0)
			{
				simpleDialogue = SimpleDialogue.RequestErrorDialogue();
			}
			
			if(simpleDialogue == null)
			{
				Mode--;
			}
			break;

			
			

			
		case 200:
			if(ModeTimer == 0)
			{
				Loading.ForceOn();

				// ＃１：過去に送信した履歴を取得してキー（秒）を取得する（受取リストへ書き込みを行う）
				// ＃２：受取履歴の更新
				ServerAPIController.MailCreateData(CurrentUserId, Mail.SendKindReceiveEpReturnable, Mail.GetKindEp, CommonController.ReceiveEnergyPoint);
			}

			if(ServerAPIController.Completed == true)
			{
				ServerAPIController.PostMailCreateData();


				// EPを送るの周期判定のクリア
				ServerAPIController.ResetEpSendWait(CurrentUserId);

				// グロウシーアナリティクスへ
				if(ServerAPIController.SACGameFriendIndex.ContainsKey(CurrentUserId) == true)
				{
					ServerAPIController.GrowthySocial("6", 
					                                  Preferences.InfoPlayer.Get_LineMid(), 
					                                  "" + Preferences.InfoPlayer.GetClearedRound(), 
					                                  ServerAPIController.SACGameFriendIndex[CurrentUserId].Get_LineMid(), 
					                                  ServerAPIController.MakeGrowthyTimeNow());
				}

				Mode = 300;
			}
			if(ServerAPIController.Error == true || ServerAPIController.TimeOut == true)
			{
				Mode++;
			}
			break;
			
		case 201:
			if(ModeTimer == 0)
			{
				simpleDialogue = SimpleDialogue.RequestErrorDialogue();
			}
			
			if(simpleDialogue == null)
			{
				Mode--;
			}
			break;


			
		case 300:
			if(ModeTimer == 0)
			{
				Loading.ForceOn();
				
				List<string> mids = new List<string>();

				// A recipient missing from SACGameFriendIndex has no identifier to message, so the
				// flow skips straight to the user refresh. The early return also skips
				// ModePostProcess for this frame.
				if(ServerAPIController.SACGameFriendIndex.ContainsKey(CurrentUserId) == false)
				{
					Mode = 900;	// 送信しただけにした
					return;
				}

				InfoUser user = ServerAPIController.SACGameFriendIndex[CurrentUserId];
				
				mids.Add(user.Get_LineMid());
				


				// These are placeholder values for the message template named in the
				// LineSendMessage call, and owner is the player's own name.
				Dictionary<string, string> replaceWord = new Dictionary<string, string>();
				
				replaceWord.Add("title", "LINE アルカノイドvsインベーダー");
				replaceWord.Add("owner", Preferences.InfoPlayer.Get_Name());
				replaceWord.Add("EP", "EP");
				replaceWord.Add("medal", "メダル");

				ServerAPIController.LineSendMessage(mids, "present_LGAKI_jp", replaceWord);

			}
			

			if(ServerAPIController.Completed == true)
			{
				ServerAPIController.PostLineSendMessage();

				Mode = 900;
			}
			if(ServerAPIController.Error == true || ServerAPIController.TimeOut == true)
			{
				Mode++;
			}
			break;

			
		case 301:
			if(ModeTimer == 0)
			{
				simpleDialogue = SimpleDialogue.RequestErrorDialogue();
			}
			
			if(simpleDialogue == null)
			{
				Mode--;
			}
			break;


			


		case 900:
			// ついでにユーザー情報を取得してゲーム内情報を最新の状態に更新しておく
			if(ModeTimer == 0)
			{
				Loading.ForceOn();

				// Refetches the player's own data after every send, and a failure loops through
				// 901 like the other steps.
				ServerAPIController.UserGetData(Preferences.InfoPlayer.Get_UserId());
			}

			if(ServerAPIController.Completed == true)
			{
				ServerAPIController.PostUserGetData();

				Mode = 999;
			}
			if(ServerAPIController.Error == true || ServerAPIController.TimeOut == true)
			{
				Mode++;
			}
			break;

		case 901:
			if(ModeTimer == 0)
			{
				simpleDialogue = SimpleDialogue.RequestErrorDialogue();
			}
			
			if(simpleDialogue == null)
			{
				Mode--;
			}
			break;


			






		case 999:
			if(ModeTimer == 0)
			{
				// Clears the loading indicator that the server steps forced on. Finish then waits
				// for the window's close task.
				Loading.ForceReset();

				Close();
			}

			if(windowMain.CheckTaskCompleted() == true)
			{
				Finish();	
			}
			break;
		}



		ModePostProcess();
	}
	
	
	
	
	
	void	SetEnabled(bool enabled)
	{
		black.Enabled			=	enabled;
		windowMain.Enabled		=	enabled;
		buttonClose.Enabled		=	enabled;
		buttonOk.Enabled		=	enabled;
	}
	


	void	Open()
	{
	    AddTaskSetOpenFade(black);
	    AddTaskSetOpenCenterWindow(windowMain);
	    AddTaskSetOpenCenterCancelButton(buttonClose, (int)TagName.closeButton, 1, 1, 0);
		AddTaskSetOpenCenterDecideButtonBubble(buttonOk, (int)TagName.decideButton, 1, 1, 0);
	}

	void	Close()
	{
		AddTaskSetCloseFade(black);
		AddTaskSetCloseCenterWindow(windowMain);

		// Only the fade and the window get close tasks, and both buttons are reparented under
		// windowMain instead.
		buttonClose.ChangeParent(windowMain);
		buttonOk.ChangeParent(windowMain);
	}
}
