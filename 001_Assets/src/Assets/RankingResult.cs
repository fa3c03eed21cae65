/*
 * Shows the ranking window with friend and whole tabs. It is built entirely in Awake from the
 * lists already held by ServerAPIController, with no fetching. Update runs mode 0 to open, mode 1
 * to handle buttons, and mode 999 to close. The static Type chooses the list that MakeRankingUnit
 * turns into rows, and a tab press rebuilds the rows and recreates the scroll.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RankingResult : UserInterface
{
	public const int TypeFriend = 0;

	public const int TypeWhole = 1;

	/// <summary>
	/// Static and shared across instances. InitializeWindow resets it to TypeFriend.
	/// </summary>
	public static int Type = RankingResult.TypeFriend;

	private TextureMapPartsGroup black;

	private TextureMapPartsGroup headLine;

	private TextureMapPartsGroup windowMain;

	private FontLetterSet timeLeft;

	private TextureMapPartsGroup buttonClose;

	private TextureMapPartsGroup buttonHelp;

	private TextureMapPartsGroup buttonTabFriend;

	private TextureMapPartsGroup buttonTabAll;

	private RankingUnit[] rankingUnit = null;

	private Vector2 unitPos;

	private Vector2 unitStep;

	private Vector2 swipePos;

	private Vector2 swipeHit;

	private Vector2 swipeArea;

	private SimpleDialogue simpleDialogue;

	private void Awake()
	{
		this.Initialize(false);
		// The window is built during Awake, so the mode 0 open step only enables and opens the
		// parts.
		this.InitializeWindow();
	}

	private void Start()
	{
	}

	private void Update()
	{
		if (base.ModePreProcess())
		{
			return;
		}
		switch (base.Mode)
		{
		case 0:
			if (base.ModeTimer == 0f)
			{
				this.SetEnabled(true);
				this.Open();
			}
			// Scrolling is turned on only once the open tasks on windowMain have completed.
			if (this.windowMain.CheckTaskCompleted())
			{
				this.Scroll.Active = true;
				this.windowMain.ChangeFosterParent();
				base.Mode++;
			}
			break;
		case 1:
			if (base.ModeTimer == 0f)
			{
				UserInterface.ResetPushed();
			}
			if (UserInterface.CheckPushed(6310))
			{
				base.Mode = 999;
			}
			// A push of id 6320 only clears the pushed state and changes nothing else.
			if (UserInterface.CheckPushed(6320))
			{
				UserInterface.ResetPushed();
			}
			if (UserInterface.CheckPushed(6330))
			{
				// Rebuilding the rows replaces the scroll object, so the new scroll must be made
				// active again.
				UserInterface.ResetPushed();
				RankingResult.Type = RankingResult.TypeFriend;
				this.MakeRankingUnit();
				this.ChangeButtonFilter();
				this.Scroll.Active = true;
			}
			if (UserInterface.CheckPushed(6340))
			{
				UserInterface.ResetPushed();
				RankingResult.Type = RankingResult.TypeWhole;
				this.MakeRankingUnit();
				this.ChangeButtonFilter();
				this.Scroll.Active = true;
			}
			break;
		case 999:
			if (base.ModeTimer == 0f)
			{
				this.Close();
			}
			// Rows are finished only after the close animation completes.
			if (this.windowMain.CheckTaskCompleted())
			{
				this.FinishRankingUnit();
				this.Finish();
			}
			break;
		}
		base.ModePostProcess();
	}

	private void InitializeWindow()
	{
		// Every position and part name below is read from the "CADJUST" map, so InitializeMap must
		// come first. The "on" sprite of each tab is added second, making it PartsList[1], which
		// ChangeButtonFilter toggles.
		this.InitializeMap("CADJUST");
		RankingResult.Type = RankingResult.TypeFriend;
		this.black = this.MakePartsGroup("bg_black", "bg_black");
		this.headLine = this.MakePartsGroup("title_base", "title_base");
		this.AddPartsGroup(this.headLine, "title_ranking");
		this.windowMain = this.MakePartsGroup("window10", "window10");
		this.AddPartsGroup(this.windowMain, "maskon_02");
		this.AddPartsGroup(this.windowMain, "maskoff_02");
		this.buttonClose = this.MakePartsGroup("btn_close", "btn_close");
		this.buttonHelp = this.MakePartsGroup("btn_help", "btn_help");
		this.buttonTabFriend = this.MakePartsGroup("btn_friends_off", "btn_friends_off");
		this.AddPartsGroup(this.buttonTabFriend, "btn_friends_on");
		this.buttonTabFriend.ChangeParent(this.windowMain);
		this.buttonTabAll = this.MakePartsGroup("btn_japan_off", "btn_japan_off");
		this.AddPartsGroup(this.buttonTabAll, "btn_japan_on");
		this.buttonTabAll.ChangeParent(this.windowMain);
		this.InitializeRankingUnit();
		this.CleanUp();
	}

	private void SetEnabled(bool enabled)
	{
		this.black.Enabled = enabled;
		this.headLine.Enabled = enabled;
		this.windowMain.Enabled = enabled;
		this.buttonClose.Enabled = enabled;
		this.buttonTabFriend.Enabled = enabled;
		this.buttonTabAll.Enabled = enabled;
	}

	public void SetEnabledWindowMain(bool enabled)
	{
		this.windowMain.Enabled = enabled;
	}

	/// <summary>
	/// The selected tab becomes non-pushable and shows its "on" part. Any other Type value leaves
	/// both tabs unchanged.
	/// </summary>
	private void ChangeButtonFilter()
	{
		if (RankingResult.Type == RankingResult.TypeFriend)
		{
			this.buttonTabFriend.Pushable = 0;
			this.buttonTabAll.Pushable = 1;
			this.buttonTabFriend.PartsList[1].SetRendererEnabledParts(true);
			this.buttonTabAll.PartsList[1].SetRendererEnabledParts(false);
		}
		else if (RankingResult.Type == RankingResult.TypeWhole)
		{
			this.buttonTabFriend.Pushable = 1;
			this.buttonTabAll.Pushable = 0;
			this.buttonTabFriend.PartsList[1].SetRendererEnabledParts(false);
			this.buttonTabAll.PartsList[1].SetRendererEnabledParts(true);
		}
	}

	/// <summary>
	/// Row offsets are measured from the first "list02_base". Its second instance sets the step
	/// between rows, and the "maskon_02" part sets the scroll's position and hit size.
	/// </summary>
	private void InitializeRankingUnit()
	{
		Vector2 position = this.GetPosition("list02_base");
		RankingUnit.DefineOffset(this.GetPosition("icon_pf") - position, this.GetPosition("ranking01_icon") - position, this.GetPosition("icon_S") - position, this.GetPosition("username_text") - position + new Vector2(-0.41f, 0.09f), this.GetPosition("character_icon") - position, this.GetPosition("num") - position + new Vector2(1f, 0f));
		this.unitPos = this.GetPosition("list02_base");
		this.unitStep = this.GetPosition("list02_base", 1) - this.unitPos;
		this.swipePos = this.GetPosition("maskon_02");
		this.swipeHit = this.GetHit("maskon_02");
		this.MakeRankingUnit();
	}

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
	/// The scroll height is the row count times the row pitch plus 0.2. For example, 20 rows at a
	/// pitch of 0.4 give 8.2. The scroll starts at index rank - 1 so the player's row is in view,
	/// and rows are numbered i + 1.
	/// </summary>
	private void MakeRankingUnit()
	{
		this.FinishRankingUnit();
		List<InfoUser> list = ServerAPIController.SACRankingFriend;
		int num = ServerAPIController.SACRankingFriendPlayerRank;
		if (RankingResult.Type == RankingResult.TypeWhole)
		{
			list = ServerAPIController.SACRankingWhole;
			num = ServerAPIController.SACRankingWholePlayerRank;
		}
		this.swipeArea = new Vector2(this.swipeHit.x * 2f, -this.unitStep.y * (float)list.Count + 0.2f);
		if (this.Scroll != null)
		{
			UnityEngine.Object.Destroy(this.Scroll.gameObject);
		}
		this.Scroll = base.MakeSwipeScroll(this, 2, false, this.swipePos, this.swipeHit, this.swipeArea, new Vector2(0f, 0.6f), true);
		this.Scroll.SetScrollPosition(this.unitStep, (float)(num - 1));
		this.rankingUnit = new RankingUnit[list.Count];
		for (int i = 0; i < list.Count; i++)
		{
			this.rankingUnit[i] = this.AddRankingUnit(this.windowMain, this.Scroll, list[i], i + 1, this.unitPos + this.unitStep * (float)i, base.UserInterfaceSortingOrderParts, 3);
		}
	}

	/// <summary>
	/// The tab ids 6330 and 6340 are the ones checked in mode 1. The filter is applied after the
	/// open tasks are queued.
	/// </summary>
	private void Open()
	{
		this.AddTaskSetOpenFade(this.black);
		this.AddTaskSetOpenUpperWindow(this.headLine);
		this.AddTaskSetOpenCenterWindow(this.windowMain);
		this.AddTaskSetOpenRightCancelButton(this.buttonClose, 6310, 1, 1, 0);
		this.AddTaskSetOpenCenterDecideButtonDirect(this.buttonTabFriend, 6330, 1, 1, 0);
		this.AddTaskSetOpenCenterDecideButtonDirect(this.buttonTabAll, 6340, 1, 1, 0);
		this.ChangeButtonFilter();
	}

	/// <summary>
	/// The fosterage from opening is undone, and the tabs are reparented to windowMain before their
	/// close tasks are queued.
	/// </summary>
	private void Close()
	{
		this.Scroll.Active = false;
		this.windowMain.RestoreFosterParent();
		this.buttonTabFriend.ChangeParent(this.windowMain);
		this.buttonTabAll.ChangeParent(this.windowMain);
		this.AddTaskSetCloseFade(this.black);
		this.AddTaskSetCloseUpperWindow(this.headLine);
		this.AddTaskSetCloseCenterWindow(this.windowMain);
		this.AddTaskSetCloseRightCancelButton(this.buttonClose);
		this.AddTaskSetCloseCenterDecideButton(this.buttonTabFriend);
		this.AddTaskSetCloseCenterDecideButton(this.buttonTabAll);
	}
}
