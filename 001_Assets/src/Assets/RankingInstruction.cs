/*
 * Shows a scrollable ranking window with a friend tab and a whole tab, driven by a per-frame mode
 * switch in Update. Awake forces Mode to 100 unless DataReflesh is set. If it is set, modes 0 to 3
 * first fetch the whole ranking and then the friend ranking, and each fetch goes through an error
 * dialogue and retries on failure. Mode 100 builds and opens the window, mode 101 handles button
 * presses, and mode 999 closes it. The static Type chooses which cached list MakeRankingUnit turns
 * into rows, and the remaining-time label is refreshed every frame once the window exists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RankingInstruction : UserInterface
{
	public const int TypeFriend = 0;

	public const int TypeWhole = 1;

	/// <summary>
	/// When true as Awake runs, the screen refetches ranking data before opening. Mode 2 clears it
	/// once the friend data has been stored.
	/// </summary>
	public static bool DataReflesh = false;

	/// <summary>
	/// Static, so it is shared with any other instance. InitializeWindow resets it to TypeFriend
	/// each time the window is built.
	/// </summary>
	public static int Type = RankingInstruction.TypeFriend;

	private TextureMapPartsGroup black;

	private TextureMapPartsGroup headLine;

	private TextureMapPartsGroup windowMain;

	private FontLetterSet timeLeft;

	private TextureMapPartsGroup buttonClose;

	private TextureMapPartsGroup buttonSetUp;

	private TextureMapPartsGroup buttonTabFriend;

	private TextureMapPartsGroup buttonTabAll;

	private TextureMapPartsGroup buttonQuestion;

	/// <summary>
	/// Holds one row per entry of the list currently shown. MakeRankingUnit finishes the old rows
	/// and replaces this array on every tab change.
	/// </summary>
	private RankingUnit[] rankingUnit = null;

	/// <summary>
	/// unitPos is the position of the first row. unitStep is the offset from one row to the next,
	/// and row i is placed at unitPos + unitStep * i.
	/// </summary>
	private Vector2 unitPos;

	private Vector2 unitStep;

	private Vector2 swipePos;

	private Vector2 swipeHit;

	/// <summary>
	/// The scroll area is recomputed from the row count of the selected list each time the rows are
	/// rebuilt.
	/// </summary>
	private Vector2 swipeArea;

	private SimpleDialogue simpleDialogue;

	private void Awake()
	{
		this.Initialize(false);
		// Without a refresh request, the fetch modes are skipped and the window opens on the lists
		// already held by ServerAPIController.
		if (!RankingInstruction.DataReflesh)
		{
			base.Mode = 100;
		}
	}

	private void Start()
	{
	}

	private void Update()
	{
		// A true result from ModePreProcess skips the rest of this frame's processing, including
		// ModePostProcess.
		if (base.ModePreProcess())
		{
			return;
		}
		switch (base.Mode)
		{
		// The request is issued only on the first frame of the mode, and Completed is polled on
		// later frames. On success Mode += 2 skips the error mode and goes straight to the friend
		// fetch.
		case 0:
			if (base.ModeTimer == 0f)
			{
				Loading.ForceOn();
				ServerAPIController.RankingGetData(1, 0, 1, 100);
			}
			if (ServerAPIController.Completed)
			{
				ServerAPIController.PostRankingGetData(0);
				base.Mode += 2;
			}
			if (ServerAPIController.Error || ServerAPIController.TimeOut)
			{
				base.Mode++;
			}
			break;
		// Shows an error dialogue. When the dialogue reference becomes null, the mode steps back
		// to 0 so the whole-ranking request is issued again.
		case 1:
			if (base.ModeTimer == 0f)
			{
				this.simpleDialogue = SimpleDialogue.RequestErrorDialogue();
			}
			if (this.simpleDialogue == null)
			{
				base.Mode--;
			}
			break;
		// Fetches the friend ranking in the same way as mode 0. On success it clears the refresh
		// flag and jumps to building the window.
		case 2:
			if (base.ModeTimer == 0f)
			{
				Loading.ForceOn();
				ServerAPIController.RankingGetFriendData(1, 0);
			}
			if (ServerAPIController.Completed)
			{
				ServerAPIController.PostRankingGetFriendData(0);
				RankingInstruction.DataReflesh = false;
				base.Mode = 100;
			}
			if (ServerAPIController.Error || ServerAPIController.TimeOut)
			{
				base.Mode++;
			}
			break;
		// Error handling for the friend fetch. Stepping back to mode 2 retries only the friend
		// request, not the whole ranking.
		case 3:
			if (base.ModeTimer == 0f)
			{
				this.simpleDialogue = SimpleDialogue.RequestErrorDialogue();
			}
			if (this.simpleDialogue == null)
			{
				base.Mode--;
			}
			break;
		// The window is built here rather than in Awake, so it uses whatever data the fetch modes
		// just stored. Scrolling is enabled only after the open animation tasks on windowMain
		// report completion.
		case 100:
			if (base.ModeTimer == 0f)
			{
				Loading.ForceReset();
				this.InitializeWindow();
				this.SetEnabled(true);
				this.Open();
			}
			if (this.windowMain.CheckTaskCompleted())
			{
				this.Scroll.Active = true;
				this.windowMain.ChangeFosterParent();
				base.Mode++;
			}
			break;
		// Button ids match those registered in Open. 2110 (close) and 2120 (setup) both lead to
		// closing the window.
		case 101:
			if (base.ModeTimer == 0f)
			{
				UserInterface.ResetPushed();
			}
			if (UserInterface.CheckPushed(2110))
			{
				base.Mode = 999;
			}
			if (UserInterface.CheckPushed(2120))
			{
				base.Mode = 999;
			}
			if (UserInterface.CheckPushed(2130))
			{
				// After a tab switch, MakeRankingUnit has replaced the scroll object, so the new
				// scroll must be activated again here.
				UserInterface.ResetPushed();
				RankingInstruction.Type = RankingInstruction.TypeFriend;
				this.MakeRankingUnit();
				this.ChangeButtonFilter();
				this.Scroll.Active = true;
			}
			if (UserInterface.CheckPushed(2140))
			{
				UserInterface.ResetPushed();
				RankingInstruction.Type = RankingInstruction.TypeWhole;
				this.MakeRankingUnit();
				this.ChangeButtonFilter();
				this.Scroll.Active = true;
			}
			if (UserInterface.CheckPushed(2150))
			{
				// The page opened depends on ServerAPIController.LinePhase being "REAL"; any other
				// value selects the second page.
				if (ServerAPIController.LinePhase == "REAL")
				{
					Application.OpenURL("https://help2.line.me/LGAKI/android/categoryId/10002915/sp?lang=ja");
				}
				else
				{
					Application.OpenURL("https://help2.line-beta.me/LGAKI/android/categoryId/10003043/sp?lang=ja");
				}
				UserInterface.ResetPushed();
			}
			break;
		// Waits for the close animation tasks to finish before releasing the rows and finishing
		// the interface.
		case 999:
			if (base.ModeTimer == 0f)
			{
				this.Close();
			}
			if (this.windowMain.CheckTaskCompleted())
			{
				this.FinishRankingUnit();
				this.Finish();
			}
			break;
		}
		// windowMain stays null until mode 100 builds the window, so the label is not touched
		// during the fetch modes.
		if (this.windowMain != null)
		{
			this.timeLeft.Change(this.GetTimeLeftString());
		}
		base.ModePostProcess();
	}

	/// <summary>
	/// Calls InitializeMap first, because every GetPosition and MakePartsGroup call below reads
	/// from the "Z" map. Both tabs are parented to windowMain so that they move with it, and the
	/// rows are created before CleanUp.
	/// </summary>
	private void InitializeWindow()
	{
		this.InitializeMap("Z");
		RankingInstruction.Type = RankingInstruction.TypeFriend;
		this.black = this.MakePartsGroup("bg_black", "bg_black");
		this.headLine = this.MakePartsGroup("title_base", "title_base", "title_rankingmode");
		this.windowMain = this.MakePartsGroup("window11", "window11", "maskon_05");
		this.AddPartsGroup(this.windowMain, "maskoff_05", "Z_text_bg");
		this.timeLeft = this.AddFontLetterSet(this.windowMain, this.GetTimeLeftString(), this.GetPosition("Z_text") + new Vector2(0f, 0.03f), new Vector2(0.9f, 0.9f), new Color(1f, 1f, 1f, 1f), default(Vector2), 0f, true, true, base.UserInterfaceSortingOrderParts, 0);
		this.buttonClose = this.MakePartsGroup("btn_close", "btn_close");
		this.buttonSetUp = this.MakePartsGroup("btn_setup", "btn_setup");
		this.buttonTabFriend = this.MakePartsGroup("btn_friends_off", "btn_friends_off");
		this.AddPartsGroup(this.buttonTabFriend, "btn_friends_on");
		this.buttonTabFriend.ChangeParent(this.windowMain);
		this.buttonTabAll = this.MakePartsGroup("btn_japan_off", "btn_japan_off");
		this.AddPartsGroup(this.buttonTabAll, "btn_japan_on");
		this.buttonTabAll.ChangeParent(this.windowMain);
		this.buttonQuestion = this.MakePartsGroup("btn_Q", "btn_Q");
		this.InitializeRankingUnit();
		this.CleanUp();
	}

	private void SetEnabled(bool enabled)
	{
		this.black.Enabled = enabled;
		this.headLine.Enabled = enabled;
		this.windowMain.Enabled = enabled;
		this.buttonClose.Enabled = enabled;
		this.buttonSetUp.Enabled = enabled;
		this.buttonTabFriend.Enabled = enabled;
		this.buttonTabAll.Enabled = enabled;
		this.buttonQuestion.Enabled = enabled;
	}

	public void SetEnabledWindowMain(bool enabled)
	{
		this.windowMain.Enabled = enabled;
	}

	/// <summary>
	/// Clamps a past end time to zero, so the label never shows negative values. Seconds are
	/// dropped. For example, an end 1 day 2 hours 30 minutes 45 seconds away gives Days 1, Hours 2,
	/// Minutes 30.
	/// </summary>
	private string GetTimeLeftString()
	{
		TimeSpan tspan = ServerAPIController.SACRankingEnd - DateTime.UtcNow;
		TimeSpan tspan2 = new TimeSpan(0L);
		if (tspan < tspan2)
		{
			tspan = tspan2;
		}
		return string.Concat(new object[]
		{
			"ランキング確定まで ",
			tspan.Days,
			"日",
			tspan.Hours,
			"時間",
			tspan.Minutes,
			"分"
		});
	}

	/// <summary>
	/// The selected tab is made non-pushable and its second part is shown. That part is the "on"
	/// sprite added by AddPartsGroup in InitializeWindow. A Type that is neither constant leaves
	/// both tabs unchanged.
	/// </summary>
	private void ChangeButtonFilter()
	{
		if (RankingInstruction.Type == RankingInstruction.TypeFriend)
		{
			this.buttonTabFriend.Pushable = 0;
			this.buttonTabAll.Pushable = 1;
			this.buttonTabFriend.PartsList[1].SetRendererEnabledParts(true);
			this.buttonTabAll.PartsList[1].SetRendererEnabledParts(false);
		}
		else if (RankingInstruction.Type == RankingInstruction.TypeWhole)
		{
			this.buttonTabFriend.Pushable = 1;
			this.buttonTabAll.Pushable = 0;
			this.buttonTabFriend.PartsList[1].SetRendererEnabledParts(false);
			this.buttonTabAll.PartsList[1].SetRendererEnabledParts(true);
		}
	}

	/// <summary>
	/// Row layout comes from the map. The second instance of "list02_base" defines the step between
	/// rows, and the element offsets are taken relative to the first row's base.
	/// </summary>
	private void InitializeRankingUnit()
	{
		Vector2 position = this.GetPosition("list02_base");
		// DefineOffset is a static call on RankingUnit, so each ranking screen sets it again
		// before creating its own rows.
		RankingUnit.DefineOffset(this.GetPosition("icon_pf") - position, this.GetPosition("ranking01_icon") - position, this.GetPosition("icon_S") - position, this.GetPosition("username_text") - position + new Vector2(-0.41f, 0.09f), this.GetPosition("character_icon") - position, this.GetPosition("num") - position + new Vector2(1f, 0f));
		this.unitPos = this.GetPosition("list02_base");
		this.unitStep = this.GetPosition("list02_base", 1) - this.unitPos;
		this.swipePos = this.GetPosition("maskon_05");
		this.swipeHit = this.GetHit("maskon_05");
		this.MakeRankingUnit();
	}

	/// <summary>
	/// rankingUnit is null on the first build, so there is nothing to finish then.
	/// </summary>
	private void FinishRankingUnit()
	{
		if (this.rankingUnit != null)
		{
			for (int i = 0; i < this.rankingUnit.Length; i++)
			{
				this.rankingUnit[i].Finish();
			}
		}
	}

	/// <summary>
	/// The scroll height is the row count times the row pitch plus 0.2. With unitStep.y = -0.5 and
	/// 10 rows, the height is 5.2. The scroll starts at index rank - 1, so rank 1 shows the top
	/// row. Rows are numbered i + 1 in list order.
	/// </summary>
	private void MakeRankingUnit()
	{
		this.FinishRankingUnit();
		List<InfoUser> list = ServerAPIController.SACRankingFriend;
		int num = ServerAPIController.SACRankingFriendPlayerRank;
		if (RankingInstruction.Type == RankingInstruction.TypeWhole)
		{
			list = ServerAPIController.SACRankingWhole;
			num = ServerAPIController.SACRankingWholePlayerRank;
		}
		this.swipeArea = new Vector2(this.swipeHit.x * 2f, -this.unitStep.y * (float)list.Count + 0.2f);
		if (this.Scroll != null)
		{
			UnityEngine.Object.Destroy(this.Scroll.gameObject);
		}
		// The old scroll object is destroyed and a fresh one is created each time, so that its
		// area matches the new list length.
		this.Scroll = base.MakeSwipeScroll(this, 2, false, this.swipePos, this.swipeHit, this.swipeArea, new Vector2(0f, 0.6f), true);
		this.Scroll.SetScrollPosition(this.unitStep, (float)(num - 1));
		this.rankingUnit = new RankingUnit[list.Count];
		for (int i = 0; i < list.Count; i++)
		{
			this.rankingUnit[i] = this.AddRankingUnit(this.windowMain, this.Scroll, list[i], i + 1, this.unitPos + this.unitStep * (float)i, base.UserInterfaceSortingOrderParts, 3);
		}
	}

	/// <summary>
	/// Each button id registered here is the value that Update checks with CheckPushed.
	/// ChangeButtonFilter runs after the open tasks so the tab states match Type.
	/// </summary>
	private void Open()
	{
		this.AddTaskSetOpenFade(this.black);
		this.AddTaskSetOpenUpperWindow(this.headLine);
		this.AddTaskSetOpenCenterWindow(this.windowMain);
		this.AddTaskSetOpenRightCancelButton(this.buttonClose, 2110, 1, 1, 0);
		this.AddTaskSetOpenLowerDecideButtonBubble(this.buttonSetUp, 2120, 1, 1, 0);
		this.AddTaskSetOpenCenterDecideButtonDirect(this.buttonTabFriend, 2130, 1, 1, 0);
		this.AddTaskSetOpenCenterDecideButtonDirect(this.buttonTabAll, 2140, 1, 1, 0);
		this.AddTaskSetOpenCenterDecideButton(this.buttonQuestion, 2150, 1, 1, 0);
		this.ChangeButtonFilter();
	}

	/// <summary>
	/// RestoreFosterParent undoes the ChangeFosterParent done after opening. The tabs and the
	/// question button are then reparented to windowMain so they leave with the window.
	/// </summary>
	private void Close()
	{
		this.Scroll.Active = false;
		this.windowMain.RestoreFosterParent();
		this.buttonTabFriend.ChangeParent(this.windowMain);
		this.buttonTabAll.ChangeParent(this.windowMain);
		this.buttonQuestion.ChangeParent(this.windowMain);
		this.AddTaskSetCloseFade(this.black);
		this.AddTaskSetCloseUpperWindow(this.headLine);
		this.AddTaskSetCloseCenterWindow(this.windowMain);
		this.AddTaskSetCloseRightCancelButton(this.buttonClose);
		this.AddTaskSetCloseLowerDecideButton(this.buttonSetUp);
		this.AddTaskSetCloseCenterDecideButton(this.buttonTabFriend);
		this.AddTaskSetCloseCenterDecideButton(this.buttonTabAll);
	}
}
