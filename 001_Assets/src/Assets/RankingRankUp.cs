/*
 * Animates the player's rise in the friend ranking. The player's row slides up from the old rank,
 * PlayerRankOld, to the new rank from SACRankingFriendPlayerRank, while each row passed steps down
 * one slot. The Update modes run in this order: open, animate, wait for input on the close button
 * or a per-row inform button, show a confirm prefab, then show a result prefab. Movement state
 * lives in parallel arrays indexed by row. SetMoveRankingUnit fills these arrays, and
 * ProcessMoveRankingUnit advances them one frame per call, with the scroll following the player's
 * row.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RankingRankUp : UserInterface
{
	/// <summary>
	/// The rank before the rise, set by the code that opens this screen and read in
	/// InitializeWindow and the animation mode.
	/// </summary>
	public static int PlayerRankOld = 0;

	private int playerRank = 0;

	private TextureMapPartsGroup headLine;

	private TextureMapPartsGroup windowMain;

	private FontLetterSet timeLeft;

	private TextureMapPartsGroup buttonClose;

	/// <summary>
	/// Holds an inform button only for passed rows that have a nonzero high score. Every other
	/// entry stays null.
	/// </summary>
	private TextureMapPartsGroup[] buttonInform = null;

	private RankingUnit[] rankingUnit = null;

	/// <summary>
	/// These parallel arrays are sized to the friend list. A movement period of zero marks a row as
	/// not moving.
	/// </summary>
	private Vector2[] rankingUnitStartPosition = null;

	private Vector2[] rankingUnitEndPosition = null;

	private float[] rankingUnitMoveTimer = null;

	private float[] rankingUnitMovePeriod = null;

	private Vector2 buttonOffset;

	private Vector2 buttonHit;

	private Vector2 unitPos;

	private Vector2 unitStep;

	private Vector2 swipePos;

	private Vector2 swipeHit;

	private Vector2 swipeArea;

	private InformConfirm informConfirm;

	private InformResult informResult;

	private SimpleDialogue simpleDialogue;

	/// <summary>
	/// moveFrameUnit is the number of frames allowed per passed row. moveFrame is the total number
	/// of frames for the player's row to slide.
	/// </summary>
	private float moveFrameUnit;

	private float moveFrame;

	private void Awake()
	{
		this.Initialize(false);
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
				this.InitializeWindow();
				this.SetEnabled(true);
				this.Open();
			}
			// The window is reparented only after its open tasks finish. Only then does the
			// animation mode start.
			if (this.windowMain.CheckTaskCompleted())
			{
				this.windowMain.ChangeFosterParent();
				base.Mode++;
			}
			break;
		case 1:
			if (base.ModeTimer == 0f)
			{
				// The frames per passed row are 200 divided by the number of rows passed, clamped
				// to the range 2 to 40. Passing 3 rows gives 66.7, clamped to 40, for 120 frames
				// in total. Passing 50 rows gives 4, for 200 frames. If no rows are passed, the
				// float division gives infinity, which clamps to 40, and the total is 0.
				this.moveFrameUnit = 200f / (float)(RankingRankUp.PlayerRankOld - this.playerRank);
				if (this.moveFrameUnit > 40f)
				{
					this.moveFrameUnit = 40f;
				}
				else if (this.moveFrameUnit < 2f)
				{
					this.moveFrameUnit = 2f;
				}
				this.moveFrame = (float)(RankingRankUp.PlayerRankOld - this.playerRank) * this.moveFrameUnit;
				// The player's row starts at its old slot, an offset of unitStep times the rows
				// passed, and eases to offset zero.
				this.SetMoveRankingUnit(this.playerRank - 1, this.unitStep * (float)(RankingRankUp.PlayerRankOld - this.playerRank), new Vector2(0f, 0f), 0f, this.moveFrame);
				SoundController.Snc.PlayOneShot("ExceedFriend");
			}
			this.ProcessMoveRankingUnit();
			// While the condition holds, the row's timer is set back to 0 each frame, so it stays
			// at its start offset. Once the condition fails, the row slides down one slot. For
			// example, with new rank 2 and old rank 5, rows ranked 5, 4 and 3 are released when
			// the player's row has under 2.8, 1.8 and 0.8 slots left to travel.
			for (int i = this.playerRank + 1; i <= RankingRankUp.PlayerRankOld; i++)
			{
				if ((float)i <= (float)this.playerRank + 1f + this.rankingUnit[this.playerRank - 1].PositionOffset.y / this.unitStep.y - 0.8f)
				{
					this.SetMoveRankingUnit(i - 1, -this.unitStep, new Vector2(0f, 0f), 0f, this.moveFrameUnit);
				}
			}
			// The extra moveFrameUnit frames give the last released row time to finish before the
			// buttons appear.
			if (base.ModeTimer >= this.moveFrame + this.moveFrameUnit)
			{
				this.OpenButton();
				base.Mode++;
			}
			break;
		// Fireworks keep playing in this mode and in the two dialogue modes.
		case 2:
		{
			if (base.ModeTimer == 0f)
			{
				this.Scroll.Active = true;
				UserInterface.ResetPushed();
			}
			this.GenerateFireworks();
			if (UserInterface.CheckPushed(70010))
			{
				base.Mode = 999;
			}
			// Returns the list index of a pushed button among ids 70020 + index, or -1 when none
			// was pushed. These are the ids registered in OpenButton.
			int index = UserInterface.CheckPushed(70020, ServerAPIController.SACRankingFriend.Count);
			if (index != -1)
			{
				// Looks up the friend by user id in SACGameFriendIndex to obtain the value stored
				// in InformResult.InformUserMid.
				InfoUser infoUser = ServerAPIController.SACGameFriendIndex[ServerAPIController.SACRankingFriend[index].Get_UserId()];
				InformResult.InformUserMid = infoUser.Get_LineMid();
				InformResult.UnitNumber = index;
				base.Mode++;
			}
			break;
		}
		case 3:
			if (base.ModeTimer == 0f)
			{
				GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefab/InformConfirmPrefab"));
				InformConfirm.Type = 1;
				this.informConfirm = gameObject.GetComponent<InformConfirm>();
			}
			this.GenerateFireworks();
			// Input is checked only once the confirm object is gone. 6110 returns to the list, and
			// 6120 moves on to the result mode.
			if (this.informConfirm == null)
			{
				if (UserInterface.CheckPushed(6110))
				{
					base.Mode--;
				}
				if (UserInterface.CheckPushed(6120))
				{
					base.Mode++;
				}
			}
			break;
		case 4:
			if (base.ModeTimer == 0f)
			{
				// The static fields are set before Instantiate, so the new InformResult can read
				// them while it is created.
				InformResult.Type = 1;
				InformResult.Parent = this;
				GameObject gameObject2 = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefab/InformResultPrefab"));
				this.informResult = gameObject2.GetComponent<InformResult>();
			}
			this.GenerateFireworks();
			if (this.informResult == null)
			{
				// Once the result object is gone, the screen goes back to the list mode, skipping
				// the confirm mode.
				base.Mode -= 2;
			}
			break;
		case 999:
			if (base.ModeTimer == 0f)
			{
				this.Close();
			}
			if (this.windowMain.CheckTaskCompleted())
			{
				// Every row is finished, and the firework pool created in InitializeWindow is
				// released, before the interface finishes.
				for (int i = 0; i < this.rankingUnit.Length; i++)
				{
					this.rankingUnit[i].Finish();
				}
				Fireworks.FinishPool();
				this.Finish();
			}
			break;
		}
		if (this.windowMain != null)
		{
			this.timeLeft.Change(this.GetTimeLeftString());
		}
		base.ModePostProcess();
	}

	/// <summary>
	/// Builds every friend row. Inform buttons are added only for list indices from playerRank up
	/// to PlayerRankOld - 1, which are the friends the player just passed, and only when the
	/// friend's high score is nonzero. The buttons are linked to the scroll so they move with it.
	/// </summary>
	private void InitializeWindow()
	{
		this.InitializeMap("BB");
		this.playerRank = ServerAPIController.SACRankingFriendPlayerRank;
		Debug.Log("rank " + RankingRankUp.PlayerRankOld + " > " + this.playerRank);
		this.headLine = this.MakePartsGroup("title_base", "title_base");
		this.AddPartsGroup(this.headLine, "title_rankup");
		this.windowMain = this.MakePartsGroup("window10", "window10", "maskon_window03_body_base");
		this.AddPartsGroup(this.windowMain, "window_gra_top", "window10_text_base");
		this.timeLeft = this.AddFontLetterSet(this.windowMain, this.GetTimeLeftString(), this.GetPosition("window10_text") + new Vector2(0f, 0.03f), new Vector2(0.9f, 0.9f), new Color(1f, 1f, 1f, 1f), default(Vector2), 0f, true, true, base.UserInterfaceSortingOrderParts, 0);
		this.buttonClose = this.MakePartsGroup("btn_close", "btn_close");
		Vector2 position = this.GetPosition("list02_base");
		RankingUnit.DefineOffset(this.GetPosition("icon_pf") - position, this.GetPosition("ranking01_icon") - position, this.GetPosition("icon_S") - position, this.GetPosition("username_text") - position + new Vector2(-0.41f, 0.09f), this.GetPosition("character_icon") - position, this.GetPosition("num") - position + new Vector2(1f, 0f));
		this.buttonOffset = this.GetPosition("btn_inform_small") - position;
		this.buttonHit = this.GetHit("btn_inform_small") * 0.8f;
		this.unitPos = this.GetPosition("list02_base");
		this.unitStep = this.GetPosition("list02_base", 1) - this.unitPos;
		this.swipePos = this.GetPosition("maskon_window03_body_base");
		this.swipeHit = this.GetHit("maskon_window03_body_base");
		List<InfoUser> sACRankingFriend = ServerAPIController.SACRankingFriend;
		this.swipeArea = new Vector2(this.swipeHit.x * 2f, -this.unitStep.y * (float)sACRankingFriend.Count + 0.2f);
		this.Scroll = base.MakeSwipeScroll(this, 2, false, this.swipePos, this.swipeHit, this.swipeArea, new Vector2(0f, 0.6f), true);
		this.rankingUnit = new RankingUnit[sACRankingFriend.Count];
		this.rankingUnitStartPosition = new Vector2[sACRankingFriend.Count];
		this.rankingUnitEndPosition = new Vector2[sACRankingFriend.Count];
		this.rankingUnitMoveTimer = new float[sACRankingFriend.Count];
		this.rankingUnitMovePeriod = new float[sACRankingFriend.Count];
		this.buttonInform = new TextureMapPartsGroup[sACRankingFriend.Count];
		for (int i = 0; i < sACRankingFriend.Count; i++)
		{
			this.rankingUnit[i] = this.AddRankingUnit(this.windowMain, this.Scroll, sACRankingFriend[i], i + 1, this.unitPos + this.unitStep * (float)i, base.UserInterfaceSortingOrderParts, 3);
			if (i < RankingRankUp.PlayerRankOld && i >= this.playerRank)
			{
				if (sACRankingFriend[i].Get_RankingHighScore() != 0L)
				{
					this.buttonInform[i] = this.AddRankingRankUpButton(this.windowMain, "btn_inform_small", this.unitPos + this.unitStep * (float)i + this.buttonOffset, this.buttonHit, base.UserInterfaceSortingOrderParts + 1, 3);
					this.buttonInform[i].Hit = this.buttonHit;
					this.buttonInform[i].LinkSwipeScroll(this.Scroll);
				}
			}
		}
		this.CleanUp();
		// Must run after the rows and the scroll exist, because it writes row offsets and the
		// scroll position.
		this.InitilizeMoveRankingUnit();
		Fireworks.InitializePool();
	}

	/// <summary>
	/// Places the rows at their pre-rise positions. The player's row is moved down by the number of
	/// rows passed, each passed row is moved up one slot, and the scroll starts at the old rank.
	/// playerRank must be at least 1 for the index to be valid.
	/// </summary>
	private void InitilizeMoveRankingUnit()
	{
		this.rankingUnit[this.playerRank - 1].PositionOffset = this.unitStep * (float)(RankingRankUp.PlayerRankOld - this.playerRank);
		for (int i = this.playerRank + 1; i <= RankingRankUp.PlayerRankOld; i++)
		{
			this.rankingUnit[i - 1].PositionOffset = -this.unitStep;
		}
		this.Scroll.SetScrollPosition(this.unitStep, (float)(RankingRankUp.PlayerRankOld - 1));
	}

	/// <summary>
	/// The timer is usually 0. Mode 1 calls this every frame for rows that are still held, which
	/// keeps restarting their movement.
	/// </summary>
	private void SetMoveRankingUnit(int unitNumber, Vector2 startPosition, Vector2 endPosition, float moveTimer, float movePeriod)
	{
		this.rankingUnitStartPosition[unitNumber] = startPosition;
		this.rankingUnitEndPosition[unitNumber] = endPosition;
		this.rankingUnitMoveTimer[unitNumber] = moveTimer;
		this.rankingUnitMovePeriod[unitNumber] = movePeriod;
	}

	/// <summary>
	/// Each moving row gets its offset from its timer, then its timer is incremented. On the call
	/// where the timer equals the period, the row gets its end offset and stops. The scroll tracks
	/// the player's row by adding its remaining offset in slots to its final index.
	/// </summary>
	private void ProcessMoveRankingUnit()
	{
		for (int i = 0; i < this.rankingUnit.Length; i++)
		{
			if (this.rankingUnitMovePeriod[i] > 0f)
			{
				this.rankingUnit[i].PositionOffset = this.GetPositionOffset(this.rankingUnitStartPosition[i], this.rankingUnitEndPosition[i], 3, this.rankingUnitMoveTimer[i], this.rankingUnitMovePeriod[i]);
				if (this.rankingUnitMoveTimer[i] == this.rankingUnitMovePeriod[i])
				{
					this.rankingUnitMovePeriod[i] = 0f;
				}
				else
				{
					this.rankingUnitMoveTimer[i]++;
				}
			}
		}
		this.Scroll.SetScrollPosition(this.unitStep, (float)(this.playerRank - 1) + this.rankingUnit[this.playerRank - 1].PositionOffset.y / this.unitStep.y);
	}

	/// <summary>
	/// The fraction time / period is capped at 1, so overrunning timers keep the end value. The
	/// curve id is passed straight to CommonController.GetCurveValue.
	/// </summary>
	private Vector2 GetPositionOffset(Vector2 start, Vector2 end, int curve, float time, float period)
	{
		float num = time / period;
		if (num > 1f)
		{
			num = 1f;
		}
		return CommonController.GetCurveValue(curve, num, start, end);
	}

	/// <summary>
	/// The button at this index must exist. Only a still-pushable button is switched to the
	/// completed sprite and made non-pushable, so repeated calls have no further effect.
	/// </summary>
	public void SetButtonCompleted(int number)
	{
		if (this.buttonInform[number].Pushable == 1)
		{
			this.buttonInform[number].ChangePartsSprite(0, "TextureMap/btn_comp_small");
			this.buttonInform[number].Pushable = 0;
		}
	}

	private void SetEnabled(bool enabled)
	{
		this.headLine.Enabled = enabled;
		this.windowMain.Enabled = enabled;
		this.buttonClose.Enabled = enabled;
	}

	public void SetEnabledWindowMain(bool enabled)
	{
		this.windowMain.Enabled = enabled;
	}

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

	private void Open()
	{
		this.AddTaskSetOpenUpperWindow(this.headLine);
		this.AddTaskSetOpenCenterWindow(this.windowMain);
		this.AddTaskSetOpenRightCancelButton(this.buttonClose, 70010, 1, 1, 0);
	}

	/// <summary>
	/// Button ids are 70020 plus the list index, which lets mode 2 map a push back to a row. Each
	/// button's first part is reset to the origin before its open task runs.
	/// </summary>
	private void OpenButton()
	{
		for (int i = 0; i < ServerAPIController.SACRankingFriend.Count; i++)
		{
			if (this.buttonInform[i] != null)
			{
				this.buttonInform[i].Enabled = true;
				this.buttonInform[i].PartsList[0].Position = new Vector2(0f, 0f);
				this.AddTaskSetOpenCenterDecideButton(this.buttonInform[i], 70020 + i, 1, 1, 0);
			}
		}
	}

	/// <summary>
	/// The per-row inform buttons get no close task here; they are released with the window.
	/// </summary>
	private void Close()
	{
		this.Scroll.Active = false;
		this.windowMain.RestoreFosterParent();
		this.AddTaskSetCloseUpperWindow(this.headLine);
		this.AddTaskSetCloseCenterWindow(this.windowMain);
		this.AddTaskSetCloseRightCancelButton(this.buttonClose);
	}
}
