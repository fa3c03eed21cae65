/*
 * Shows the round briefing window before play: the stage number, clear target, time limit, earned
 * stars, and a horizontally scrolling ranking of friends' best scores for the round, each friend
 * with an energy-send button. When DataReflesh is set, Update first saves the player's data and
 * downloads friend data through ServerAPIController, with an error dialog that retries each failed
 * request. Otherwise Awake jumps straight to building the window in mode 100. MakeRankingFriend
 * fills the static RankingFriend list and PlayerRank, which the window building, enabling,
 * opening, push handling and teardown all index in step with the unit, button and EpSend arrays.
 * An energy-send push leads through a confirm dialog and a result dialog back to mode 101.
 */
using UnityEngine;
using System.Collections.Generic;

// ラウンド確認
public class RoundInstruction : UserInterface
{
	public const int RankingFriendCountMax = 5;
	
	/// <summary>
	/// Set elsewhere to request a server sync. It is cleared in mode 2 once friend data has
	/// arrived; when it is false, Awake skips straight to mode 100.
	/// </summary>
	public static bool DataReflesh;
	/// <summary>
	/// Built in InitializeWindow. Its order is the display order, and index i matches the entries
	/// of roundInstructionUnit, buttonEpSend and epSend.
	/// </summary>
	public static List<InfoUser> RankingFriend;
	public static int PlayerRank;
	public static List<InfoUser> RankingFriendNew;
	public static int PlayerRankNew;
	
	
	EpSendConfirm epSendConfirm;
	EpSendResult epSendResult;
	SimpleDialogue simpleDialogue;

	TextureMapPartsGroup black;
	TextureMapPartsGroup headLine;
	FigureSet2 stageNumber;
	TextureMapPartsGroup windowMain;
	TextureMapPartsGroup naviCharacter;
	FontLetterSet targetMessage;
	FontLetterSet timeMessage;
	TextureMapPartsGroup buttonClose;
	TextureMapPartsGroup buttonSetUp;
	
	TextureMapPartsGroup[] windowStar = new TextureMapPartsGroup[3];
	RoundInstructionUnit[] roundInstructionUnit;

	/// <summary>
	/// Entries stay null at the player's own row, which is why every loop over them checks for
	/// null.
	/// </summary>
	TextureMapPartsGroup[] buttonEpSend;
	EpSend[] epSend;
	
	public RoundInstruction()
	{
	}
	
	void Awake()
	{
		Initialize(false);
		
		// Without a pending refresh, server modes 0 to 3 are skipped.
		if(DataReflesh == false)
		{
			Mode = 100;
		}
	}
	
	void Start()
	{
	}
	
	void Update()
	{
		if(ModePreProcess())
		{
			return;
		}

		switch(Mode)
		{
		case 0:
			// ラウンドのベストスコアを含めたユーザー情報を更新する
			if(ModeTimer == 0)
			{
				Loading.ForceOn();
				ServerAPIController.UserSetData();
			}
			if(ServerAPIController.Completed)
			{
				ServerAPIController.PostUserSetData();
				// Skips the error mode 1 and goes on to the friend data download.
				Mode+=2;
			}
			if(ServerAPIController.Error || ServerAPIController.TimeOut)
			{
				Mode++;
			}
			break;
		case 1:
			if(ModeTimer == 0)
			{
				// エラーダイアログ 送信
				simpleDialogue = SimpleDialogue.RequestErrorDialogue();
			}
			if(simpleDialogue == null)
			{
				Mode--;													// 送受信のため１つ前に戻る
			}
			break;
		// Downloads friend data and builds the GameFriend index. Success clears DataReflesh and
		// moves on to building the window; an error goes to mode 3 and back here.
		case 2:
			if(ModeTimer == 0)
			{
				Loading.ForceOn();										// タイムアウトは自動で引く
				ServerAPIController.UserGetMultiData(ServerAPIController.SACGameFriend);
			}
			if(ServerAPIController.Completed)
			{
				// 受信
				ServerAPIController.PostUserGetMultiData(ServerAPIController.SACGameFriend);
				
				// GameFriendのインデックスを作成
				ServerAPIController.MakeGameFriendIndex();
				
				DataReflesh = false;
				Mode = 100;
			}
			if(ServerAPIController.Error || ServerAPIController.TimeOut)
			{
				Mode++;
			}
			break;
		case 3:
			if(ModeTimer == 0)
			{
				// エラーダイアログ 送信
				simpleDialogue = SimpleDialogue.RequestErrorDialogue();
			}
			if(simpleDialogue == null)
			{
				Mode--;													// 送受信のため１つ前に戻る
			}
			break;
			
			
			
		case 100:
			if(ModeTimer == 0)
			{
				// Clears the loading indicator forced on by the server modes before building the
				// window.
				Loading.ForceReset();
				
				InitializeWindow();
				SetEnabled(true);
				Open();
			}
			// Scrolling and the foster-parent change start only after the open animation ends;
			// Close undoes both.
			if(windowMain.CheckTaskCompleted())
			{
				Scroll.Active = true;										// SwipeScroll開始
				windowMain.ChangeFosterParent();
				Mode++;
			}
			break;
		case 101:
			if(ModeTimer == 0)
			{
				// Clears stale pushes, including those left by the dialogs that return to this
				// mode.
				UserInterface.ResetPushed();
				SetEnabled(true);
				
				// シナリオ(始めて起動した時に出る赤字)
				UserInterfaceController.RequestScenarioOnce("tutorial04");
			}
			if(UserInterface.CheckPushed(UserInterfaceController.PushedIdRoundInstructionClose))			// [x]ボタンを押して終了
			{
				Mode = 999;
			}
			if(UserInterface.CheckPushed(UserInterfaceController.PushedIdRoundInstructionSetUp))		// [おしえて]ボタンを押して終了
			{
				Mode = 999;
			}
			// Energy button push IDs are PushedIdRoundInstructionEpSend plus the row index, as
			// assigned in Open, so this returns the pushed row or -1.
			int index = UserInterface.CheckPushed(UserInterfaceController.PushedIdRoundInstructionEpSend, RankingFriend.Count);
			if(index != -1)
			{
				EpSendConfirm.CurrentUserId = RankingFriend[index].Get_UserId();
				Mode = 200;
			}
			break;
		
		// エネルギー送信確認ダイアログ
		case 200:
			if(ModeTimer == 0)
			{
				EpSendConfirm.Parent = this;
				EpSendConfirm.From = EpSendConfirm.FromRoundInstruction;
				
				GameObject gameObject = Instantiate(Resources.Load("Prefab/EpSendConfirmPrefab")) as GameObject;
				epSendConfirm = gameObject.GetComponent<EpSendConfirm>();
			}
			// The push is read only after the confirm dialog is destroyed. Any result other than
			// OK, including a plain close, returns to mode 101.
			if(epSendConfirm == null)
			{
				if(UserInterface.CheckPushed(UserInterfaceController.PushedIdEpSendConfirmOk))
				{
					Mode++;
				}
				else						// ダイアログでは特にIDを使わないで分岐
				{
					Mode = 101;
				}
			}
			break;
		// エネルギー送信結果ダイアログ
		case 201:
			if(ModeTimer == 0)
			{
				GameObject gameObject = Instantiate(Resources.Load("Prefab/EpSendResultPrefab")) as GameObject;
				epSendResult = gameObject.GetComponent<EpSendResult>();
			}
			if(epSendResult == null)
			{
				Mode = 101;
			}
			break;
			
			
		case 999:
			if(ModeTimer == 0)
			{
				Close();
			}
			if(windowMain.CheckTaskCompleted())
			{
				// The ranking units, energy buttons and EpSend objects are finished one by one
				// before this object, skipping the null entries of the player's row.
				for(int i = 0; i < RankingFriend.Count; i++)
				{
					roundInstructionUnit[i].Finish();
					if(buttonEpSend[i] != null)
					{
						buttonEpSend[i].FinishWithParts();
					}
					if(epSend[i] != null)
					{
						epSend[i].Finish();
					}
				}
				Finish();
			}
			break;
		}

		ModePostProcess();
	}
	
	
	/// <summary>
	/// Appends to userList every friend and the player with a positive best score for the current
	/// round, and sorts the list by that score, highest first. It returns the player's 1-based
	/// rank, or count + 1 when the player has no score. When more than userListCountMax entries
	/// remain, it trims the tail but keeps the player in the last slot if ranked below the cutoff.
	/// Finally it copies each best score into ScoreWork.
	/// </summary>
	public static int MakeRankingFriend(List<InfoUser> userList, int userListCountMax)
	{
		int round = Preferences.InfoPlayer.Get_Round();
		// フレンドのベストスコアを取得したラウンド番号が登録(ｻｰﾊﾞｰに登録されているのでﾛｰｶﾙに登録し直してｿｰﾄする)
		for(int i = 0; i < ServerAPIController.SACGameFriend.Count; i++)
		{
			if(ServerAPIController.SACGameFriend[i].Get_RoundHighScore(round) <= 0)
			{
				continue;
			}
			userList.Add(ServerAPIController.SACGameFriend[i]);
		}
		if(Preferences.InfoPlayer.Get_RoundHighScore(round) > 0)
		{
			userList.Add(Preferences.InfoPlayer);
		}
		// Bubble sort in descending order. Entries swap only when strictly lower, so equal scores
		// keep their earlier order, and the player, added last, ranks below friends with the same
		// score.
		for(int i = 0; i < userList.Count - 1; i++)
		{
			for(int j = 0; j < userList.Count - 1 - i; j++)
			{
				if(userList[j].Get_RoundHighScore(round) < userList[j + 1].Get_RoundHighScore(round))
				{
					InfoUser infoUser = userList[j];
					userList.RemoveAt(j);
					userList.Insert(j + 1, infoUser);
				}
			}
		}
		
		int playerRank = userList.Count + 1;
		// 自分の順位を取得
		for(int i = 0; i < userList.Count; i++)
		{
			if(userList[i] == Preferences.InfoPlayer)
			{
				playerRank = i + 1;
				break;
			}
		}
		if(userList.Count > userListCountMax)
		{
			// Example with a limit of 5 and 7 entries: if the player is 7th, index starts at 4 and
			// removes the 5th and 6th, leaving the top four plus the player, whose rank stays 7.
			// If the player is 3rd, index 5 removes the 6th and 7th.
			int index = userListCountMax;		// 削除はuserListCountMaxの次から開始
			if(playerRank > userListCountMax)
			{
				index--;						// playerRankがuserListCountMaxより後ろにいる時は、userListCountMaxの最終を残すためのインデックスを戻す
			}
			while(userList.Count > userListCountMax)
			{
				if(userList[index] == Preferences.InfoPlayer)
				{
					index++;
				}
				userList.RemoveAt(index);
			}
		}
		// ベストのみに書き換え
		for(int i = 0; i < userList.Count; i++)
		{
			userList[i].ScoreWork = userList[i].Get_RoundHighScore(round);
		}
		return playerRank;
	}
	
	void InitializeWindow()
	{
		// タイトルキャラ台座
		InitializeMap("Q");					// 英字順
		
		RankingFriend = new List<InfoUser>();
		// The limit is one more than the friend count, which the list can never exceed, so no
		// trimming happens here and PlayerRank matches the player's slot.
		PlayerRank = MakeRankingFriend(RankingFriend, ServerAPIController.SACGameFriend.Count + 1);


		black = MakePartsGroup("bg_black", "bg_black");
		// Offsets depend on the round's digit count. For round 5, title_stage moves by 0.28 and
		// the number by -0.0175; rounds of 10000 or more keep both at 0.
		float stageNumberX = 0f;
		float stageNumberY = 0f;
		float stageNumberOffsetX = 0.35f;
		// イメージとしてはStage 10の[0/]が100分の1単位のオフセットになっている
		if(Preferences.InfoPlayer.Get_Round() < 10)
		{
			stageNumberX = stageNumberOffsetX * 0.8f;
			stageNumberY = stageNumberOffsetX * -0.05f;
		}
		else
		if(Preferences.InfoPlayer.Get_Round() < 100)
		{
			stageNumberX = stageNumberOffsetX * 0.50f;
			stageNumberY = stageNumberOffsetX * 0.20f;
		}
		else
		if(Preferences.InfoPlayer.Get_Round() < 1000)
		{
			stageNumberX = 0f;
			stageNumberY = 0.25f;
		}
		else
		if(Preferences.InfoPlayer.Get_Round() < 10000)
		{
			stageNumberX = stageNumberOffsetX * -0.45f;;
			stageNumberY = stageNumberOffsetX * 1.30f;
		}
		headLine = MakePartsGroup("title_base", "title_base");
		AddPartsGroup(headLine, "title_stage");
		// stageNumberX shifts the title part, while stageNumberY is applied to the number's x
		// coordinate below.
		MovePosition("title_stage", 0, new Vector2(stageNumberX,0.0f));
		// Memo:x/y逆になってた、はず
		stageNumber = AddFigureSet2(headLine, Preferences.InfoPlayer.Get_Round(), 1000, 9999, 2, "{0:#,0}", false,
			GetPosition("number_titlestage", 2) + new Vector2(stageNumberY,0.0f), UserInterfaceSortingOrderParts);
		
		// 目標
		windowMain = MakePartsGroup("window04", "window04");
		AddPartsGroup(windowMain, "achievement_line", "icon_star_c_base");
		AddPartsGroup(windowMain, "starge_info_bg");
		AddPartsGroup(windowMain, "starge_info_goal", "starge_info_limit");
		AddPartsGroup(windowMain, "icon_limit");
		AddPartsGroup(windowMain, "maskon_ranking_bg");
		AddPartsGroup(windowMain, "maskoff__ranking_bg");
		// ナビキャラ
		naviCharacter = MakePartsGroup("nathia_typeA", "nathia_typeA");
		naviCharacter.ChangeParent(windowMain);
		// 星
		windowStar[0] = MakePartsGroup("icon_star_a", "icon_star_a");
		windowStar[1] = MakePartsGroup("icon_star_b", "icon_star_b");
		windowStar[2] = MakePartsGroup("icon_star_c", "icon_star_c");
		windowStar[0].ChangeParent(windowMain);
		windowStar[1].ChangeParent(windowMain);
		windowStar[2].ChangeParent(windowMain);
		targetMessage = AddFontLetterSet(windowMain, MakeTargetString(true),
			GetPosition("target_txt"),
			new Vector2(1.5f, 1.5f), new Color(1.0f, 1.0f, 1.0f, 1.0f), new Vector2(0, 0), 0.4f, true, true, UserInterfaceSortingOrderParts);
		// 制限時間
		ConfigRound nowRoundConfig = CommonController.RoundDefine[Preferences.InfoPlayer.Get_Round()];
		BlockMapController.ReadDefine(nowRoundConfig.Map[0], 0, 0);
		timeMessage = AddFontLetterSet(windowMain, nowRoundConfig.Time + "sec.",
			GetPosition("limit120sec") + new Vector2(0.06f,-0.02f),
			new Vector2(2f, 2f), new Color(1.0f, 1.0f, 1.0f, 1.0f), new Vector2(0, 0), 0.4f, true, true, UserInterfaceSortingOrderParts);
		// The icon comes from slot 0 of SceneGameController.RoundClearType; types 1 and 3 share
		// one icon.
		switch(SceneGameController.RoundClearType[0])
		{
		case 1:
			AddPartsGroup(windowMain, "target_icon01");
			break;
		case 2:
			AddPartsGroup(windowMain, "target_icon02");
			break;
		case 3:
			AddPartsGroup(windowMain, "target_icon01");
			break;
		case 4:
			AddPartsGroup(windowMain, "target_icon03");
			break;
		}
		
		// The three arrays are sized to the ranking so each row index lines up with RankingFriend.
		roundInstructionUnit = new RoundInstructionUnit[RankingFriend.Count];
		buttonEpSend = new TextureMapPartsGroup[RankingFriend.Count];
		epSend = new EpSend[RankingFriend.Count];
		// スクロールマスクのパーツにフレンドの数の値を参照する
		Vector2 position = new Vector2(-1.38f, -2.7f);					// Demo:6個前提の場合の左上(1箇所はユーザー用だが書いてないので6)
		Vector2 step = RoundInstructionUnit.Step;						// リソースの左下から右上までのオフセット値
		Vector2 maskPosition = GetPosition("maskon_ranking_bg");		// マスク画像の中央位置
		Vector2 maskSize = GetHit("maskon_ranking_bg");					// マスク画像のあたり判定サイズ
		// The scroll area is as wide as all rows plus 0.25 and twice the mask height; with 4 rows
		// and a step.x of 1.0, the width is 4.25.
		Vector2 fullSize = new Vector2(step.x * RankingFriend.Count+0.25f, maskSize.y * 2f);			// スクロール可能枠のサイズ
		Vector2 buttonHit = GetHit("epsend_icon") * 0.8f;										// お邪魔を送る
		Scroll = MakeSwipeScroll(this, 1, false, maskPosition, maskSize, fullSize, new Vector2(1.2f, 0.0f), true);
		for(int i = 0; i < RankingFriend.Count; i++)
		{
			int tmpRank = i + 1;
			// The player's row shows PlayerRank, which differs from the slot number only when the
			// list was trimmed.
			if(RankingFriend[i] == Preferences.InfoPlayer)
			{
				tmpRank = PlayerRank;
			}
			Vector2 offset = position + step * i;
			int[] sortingOrderRanking = {
				GetSortingOrder("maskon_ranking_bg") + 1,
				3,
			};
			roundInstructionUnit[i] = AddRoundInstructionUnit(windowMain, Scroll, RankingFriend[i],
				tmpRank, offset, sortingOrderRanking[0], sortingOrderRanking[1]);
			if(RankingFriend[i] != Preferences.InfoPlayer)														// プレイヤー以外にはエネルギーボタン配置
			{
				buttonEpSend[i] = AddEpSendButton(windowMain, Scroll, RankingFriend[i], offset + RoundInstructionUnit.OffsetButton, buttonHit, sortingOrderRanking[0], sortingOrderRanking[1], out epSend[i]);
				buttonEpSend[i].Hit = buttonHit;
				buttonEpSend[i].LinkSwipeScroll(Scroll);
			}
		}
		
		buttonClose = MakePartsGroup("btn_close", "btn_close");
		buttonSetUp = MakePartsGroup("btn_setup", "btn_setup");

		
		CleanUp();
	}
	
	public void SetButtonCompleted(int number)
	{
	}
	
	void SetEnabled(bool enabled)
	{
		black.Enabled = enabled;
		headLine.Enabled = enabled;
		windowMain.Enabled = enabled;
		naviCharacter.Enabled = enabled;
		// Earned stars for the round minus one. With 2 stars, windowStar[0] and [1] are switched
		// and [2] is left untouched; with 0 stars, none are.
		int countStar = Preferences.InfoPlayer.Get_RoundGetStar(Preferences.InfoPlayer.Get_Round()) - 1;
		for(int i = 0; i < 3; i++)
		{
			if(countStar >= i)
			{
				windowStar[i].Enabled = enabled;
			}
		}
		buttonClose.Enabled = enabled;
		buttonSetUp.Enabled = enabled;
		for(int i = 0; i < RankingFriend.Count; i++)
		{
			roundInstructionUnit[i].Enabled = enabled;
			if(buttonEpSend[i] != null)
			{
				buttonEpSend[i].Enabled = enabled;
			}
		}
	}
	
	void Open()
	{
		AddTaskSetOpenFade(black);
		AddTaskSetOpenUpperWindow(headLine);
		AddTaskSetOpenCenterWindow(windowMain);

		// チュートリアル制御
		int buttonVisible = 1;
		// Before the tutorial reaches RoundInstructionOpen, the close button is passed a
		// visibility of 0 and tinted gray.
		if(Preferences.InfoPlayer.Get_TutorialLevel() < (int)UserInterfaceController.STEP_ID.RoundInstructionOpen)
		{
			buttonVisible = 0;
			buttonClose.PartsList[0].SetColor(new Color(0.5f, 0.5f, 0.5f, 1.0f));
		}
		AddTaskSetOpenRightCancelButton(buttonClose, UserInterfaceController.PushedIdRoundInstructionClose, 1, buttonVisible);
		AddTaskSetOpenLowerDecideButtonBubble(buttonSetUp, UserInterfaceController.PushedIdRoundInstructionSetUp);
		// ランキングフレンドの配置
		for(int i = 0; i < RankingFriend.Count; i++)
		{
			if(buttonEpSend[i] != null)
			{
				// Each energy button gets push ID PushedIdRoundInstructionEpSend + i, which is how
				// mode 101 maps a push back to RankingFriend[i].
				buttonEpSend[i].AddTask(new float[]{10, 0, UserInterfaceController.PushedIdRoundInstructionEpSend + i, 1, 1, 0, 0, 1});
			}
		}
	}
	
	void Close()
	{
		// Stops scrolling and undoes the foster-parent change from mode 100 before the window's
		// close animation is queued.
		Scroll.Active = false;
		windowMain.RestoreFosterParent();
		for(int i = 0; i < 3; i++)
		{
			windowStar[i].ChangeParent(windowMain);			// 親子関係をwindowMainに
		}
		
		AddTaskSetCloseFade(black);
		AddTaskSetCloseUpperWindow(headLine);
		AddTaskSetCloseCenterWindow(windowMain);
		AddTaskSetCloseRightCancelButton(buttonClose);
		AddTaskSetCloseLowerDecideButton(buttonSetUp);
	}
}
