/*
 * Opens a scrollable window that lists each entry of ServerAPIController.SACGameFriend as a row
 * with a select button, and lets the player open a PaddleInstruction for that friend's equipped
 * paddle. Update steps through modes. Mode 0 builds the parts and opens them, then waits for
 * windowMain's tasks. Mode 1 waits for the close button or a row press. Mode 2 waits until the
 * instruction object is gone. Mode 999 closes the window and finishes every row and button. The
 * arrays and friendHelpUnitCount are filled in InitializeWindow, and SetEnabled, Open and
 * FinishAll loop over them.
 */
using UnityEngine;

// フレンド救援(フレンドの装備キャラクターを選んで説明を見る)
public class FriendHelp : UserInterface
{
	/// <summary>
	/// Read from SACGameFriend.Count in InitializeWindow. Every loop uses it, and a pressed row
	/// index is used directly to index SACGameFriend, so the friend list must keep its order while
	/// the window is open.
	/// </summary>
	private int friendHelpUnitCount = 0;

	private TextureMapPartsGroup black = null;
	private TextureMapPartsGroup headLine = null;
	private TextureMapPartsGroup windowMain = null;
	private TextureMapPartsGroup buttonClose = null;

	private FriendHelpUnit[] friendHelpUnit = null;
	private TextureMapPartsGroup[] buttonSelect = null;

	private PaddleInstruction paddleInstruction = null;

	private void Update()
	{
		if(ModePreProcess()) return;

		switch(Mode)
		{
		case  0: //Make window parts
			if(ModeTimer == 0)
			{
				// The order matters here. Initialize and InitializeWindow create the groups, and
				// SetEnabled and Open read them.
				Initialize(true);
				InitializeWindow();
				SetEnabled(true);
				Open();
			}
			// The scroll is activated and windowMain is foster-parented only after the open
			// animation has completed. Close undoes both before it queues the closing tasks.
			if(windowMain.CheckTaskCompleted())
			{
				Scroll.Active = true;
				windowMain.ChangeFosterParent();
				Mode++;
			}
			break;
		case  1: //Standby
			if(ModeTimer == 0)
			{
				ResetPushed();
			}
			if(CheckPushed(UserInterfaceController.PushedIdFriendHelpClose))
			{
				Mode = 999;
			}
			int pushedIndex = CheckPushed(UserInterfaceController.PushedIdFriendHelpSelect, friendHelpUnitCount);
			if(pushedIndex != -1)
			{
				InfoUser friend = ServerAPIController.SACGameFriend[pushedIndex];
				// The friend and their equipped paddle reach the new PaddleInstruction only
				// through these static fields, so they are set before Instantiate.
				PaddleInstruction.Type = PaddleInstruction.TypeFriend;
				PaddleInstruction.CurrentUser = friend;
				PaddleInstruction.CurrentKind = friend.Get_PaddleEquipped();
				GameObject gameObject = (GameObject)Instantiate(Resources.Load("Prefab/PaddleInstructionPrefab"));
				paddleInstruction = gameObject.GetComponent<PaddleInstruction>();
				Mode++;
			}
			break;
		case  2: //Paddle instruction
			// Unity compares a destroyed object equal to null, so this holds once the instruction
			// has closed itself. If it recorded the PushedIdPaddleInstructionSet press, the whole
			// window closes. Otherwise control returns to standby, where ResetPushed runs again.
			if(paddleInstruction == null)
			{
				Mode = CheckPushed(UserInterfaceController.PushedIdPaddleInstructionSet) ? 999 : 1;
			}
			break;

		case  999: //Close window
			if(ModeTimer == 0)
			{
				Close();
			}
			if(windowMain.CheckTaskCompleted())
			{
				FinishAll();
			}
			break;
		}
		ModePostProcess();
	}

	private void InitializeWindow()
	{
		InitializeMap("M");

		black = MakePartsGroup("bg_black", "bg_black");

		headLine = MakePartsGroup("title_base", "title_base");
		AddPartsGroup(headLine, "title_friends");

		windowMain = MakePartsGroup("window03", "window03");
		AddPartsGroup(windowMain, "maskon_window03_body_base");
		AddPartsGroup(windowMain, "maskoff_window03_body_base_line");
		buttonClose = MakePartsGroup("btn_close", "btn_close");

		friendHelpUnitCount = ServerAPIController.SACGameFriend.Count;
		friendHelpUnit = new FriendHelpUnit[friendHelpUnitCount];
		buttonSelect = new TextureMapPartsGroup[friendHelpUnitCount];

		Vector2 unitPos  = GetPosition("list_base");
		// The step is the offset between the first and second list_base entries of the map, so row
		// i sits at unitPos + unitStep * i.
		Vector2 unitStep = GetPosition("list_base", 1) - unitPos;
		Vector2 swipePos = GetPosition("maskon_window03_body_base");
		Vector2 swipeHit = GetHit("maskon_window03_body_base");
		// The height covers every row plus 0.2. For example, a step y of -1.2 with 5 friends gives
		// 1.2 * 5 + 0.2 = 6.2. The width is twice the body's hit size.
		Vector2 swipeArea = new Vector2(swipeHit.x * 2f, -unitStep.y * (float)friendHelpUnitCount + 0.2f);
		Vector2 unitHit = GetHit("list_base");

		// These offsets are static and shared by all rows. FriendHelpUnit.Initialize reads them,
		// so they must be set before any AddFriendHelpUnit call below.
		FriendHelpUnit.OffsetUserIcon = GetPosition("icon_pf") - unitPos;
		FriendHelpUnit.OffsetCharacterIcon = GetPosition("character_icon") - unitPos;
		// The rank icon sits 0.3 to the right of and 0.3 below the character icon. The name starts
		// 1 unit right of the user icon.
		FriendHelpUnit.OffsetRankIcon = FriendHelpUnit.OffsetCharacterIcon + new Vector2(0.3f, -0.3f);
		FriendHelpUnit.OffsetName.x = FriendHelpUnit.OffsetUserIcon.x + 1;
		FriendHelpUnit.OffsetName.y = GetPosition("username_text").y - unitPos.y + 0.08f;

		Scroll = MakeSwipeScroll(this, 2, false, swipePos, swipeHit, swipeArea, new Vector2(0.0f, 0.6f));

		for(int i = 0; i < friendHelpUnitCount; i++)
		{
			InfoUser friend = ServerAPIController.SACGameFriend[i];
			Vector2 position = unitPos + (unitStep * i);
			// The rank comes from the paddle definition of the friend's equipped paddle.
			int rank = CommonController.PaddleDefine[friend.Get_PaddleEquipped()].Rank;
			friendHelpUnit[i] = AddFriendHelpUnit(windowMain, Scroll, friend, rank, position, UserInterfaceSortingOrderParts, 3);
			buttonSelect[i] = MakePartsGroup(position);
			buttonSelect[i].Hit = unitHit;
			buttonSelect[i].LinkSwipeScroll(Scroll);
		}
		CleanUp();
	}

	public void SetEnabledWindowMain(bool enabled)
	{
		windowMain.Enabled = enabled;
	}

	private void SetEnabled(bool enabled)
	{
		black.Enabled = enabled;
		headLine.Enabled = enabled;
		windowMain.Enabled = enabled;
		buttonClose.Enabled = enabled;

		for(int i = 0; i < friendHelpUnitCount; i++)
		{
			buttonSelect[i].Enabled = enabled;
		}
	}

	private void Open()
	{
		AddTaskSetOpenFade(black);
		AddTaskSetOpenUpperWindow(headLine);
		AddTaskSetOpenCenterWindow(windowMain);

		AddTaskSetOpenRightCancelButton(buttonClose, UserInterfaceController.PushedIdFriendHelpClose);

		for(int i = 0; i < friendHelpUnitCount; i++)
		{
			// Button i pushes PushedIdFriendHelpSelect + i. CheckPushed with friendHelpUnitCount
			// maps that id back to row i in mode 1.
			buttonSelect[i].AddTask(new float[]{10,0,UserInterfaceController.PushedIdFriendHelpSelect+i,1,1,0,0,1});
		}
	}

	private void Close()
	{
		// This reverses what mode 0 did once the window had opened.
		Scroll.Active = false;
		windowMain.RestoreFosterParent();

		AddTaskSetCloseFade(black);
		AddTaskSetCloseUpperWindow(headLine);
		AddTaskSetCloseCenterWindow(windowMain);

		AddTaskSetCloseRightCancelButton(buttonClose);
	}

	private void FinishAll()
	{
		// FriendHelpUnit.Display deactivates rows that are scrolled out of view, so each row and
		// button is reactivated before Finish.
		for(int i = 0; i < friendHelpUnitCount; i++)
		{
			friendHelpUnit[i].SetActive(true);
			friendHelpUnit[i].Finish();
			buttonSelect[i].SetActive(true);
			buttonSelect[i].Finish();
		}
		Finish();
	}
}
