/*
 * Shows the friend list window. Update runs a state machine keyed by mode numbers: it fetches
 * invite data and then the friends' user data from the server, builds one scrolling row and one
 * send button for each entry in ServerAPIController.SACGameFriend, and then waits for input. A
 * failed request shows an error dialogue, and once that dialogue is closed the same request is
 * sent again. Pressing a row's send button stores that friend's user id in EpSendConfirm and opens
 * the confirm prefab, then a result prefab, before returning to standby. InitializeWindow must run
 * before SetEnabled, Open and FinishAll, because those methods walk the arrays it sizes from the
 * friend count.
 */
using UnityEngine;

using System.Collections.Generic;

public class FriendList : UserInterface
{
	/// <summary>
	/// When true, mode 100 finishes the FriendInvite held in ToDestroy and skips this window's
	/// opening animation.
	/// </summary>
	public static bool DirectOpen = false;
	public static FriendInvite ToDestroy = null;

	/// <summary>
	/// Number of rows, taken from SACGameFriend.Count in InitializeWindow; it bounds every per-row
	/// loop.
	/// </summary>
	private int friendListUnitCount = 0;

	private TextureMapPartsGroup black = null;
	private TextureMapPartsGroup headLine = null;
	private TextureMapPartsGroup windowMain = null;
	private TextureMapPartsGroup buttonClose = null;
	private TextureMapPartsGroup buttonTabList = null;
	private TextureMapPartsGroup buttonTabInvite = null;

	private FriendListUnit[] friendListUnit = null;
	private TextureMapPartsGroup[] buttonEpSend = null;
	private EpSend[] epSend = null;

	private EpSendConfirm epSendConfirm = null;
	private EpSendResult epSendResult = null;
	private SimpleDialogue simpleDialogue = null;

	private Vector2 unitPos = new Vector2();
	private Vector2 unitStep = new Vector2();
	private Vector2 swipePos = new Vector2();
	private Vector2 swipeHit = new Vector2();
	private Vector2 swipeArea = new Vector2();
	private Vector2 buttonOffset = new Vector2();
	private Vector2 buttonHit = new Vector2();
	private Vector2 buttonSaleOffset = new Vector2();
	private Vector2 buttonPriceOffset = new Vector2();

	private void Awake()
	{
	}

	private void Start()
	{
	}

	private void Update()
	{ 
		ModePreProcess();
		// ModePreProcess still runs, but the state machine and ModePostProcess are skipped for
		// this frame while the exit confirm is open or the system or device is paused or resuming.
		if(UserInterfaceController.exitConfirm != null) return;
		if(CommonController.SystemPause) return;
		if(CommonController.DeviceResumed) return;
		if(CommonController.DevicePause) return;

		switch(Mode)
		{
		case  0: //Load from Server
			if(ModeTimer == 0)
			{
				Loading.ForceOn();
				ServerAPIController.InviteGetData();
			}
			if(ServerAPIController.Completed)
			{
				ServerAPIController.PostInviteGetData();
				// Success jumps over error state 1 straight to the friend data request in state 2.
				Mode = Mode + 2;
			}
			if(ServerAPIController.Error || ServerAPIController.TimeOut)
			{
				Mode++;
			}
			break;
		case  1: //Error Dialogue
			if(ModeTimer == 0)
			{
				simpleDialogue = SimpleDialogue.RequestErrorDialogue();
			}
			if(simpleDialogue == null)
			{
				// The dialogue reference reads as null once the dialogue is closed, and going back
				// to state 0 sends the request again.
				Mode = Mode - 1;
			}
			break;

		case  2: //Load from Server
			if(ModeTimer == 0)
			{
				Loading.ForceOn();
				ServerAPIController.UserGetMultiData2(ServerAPIController.LineGameFriend);
			}
			if(ServerAPIController.Completed)
			{
				// The list is rebuilt from scratch on each load, and MakeGameFriendIndex then runs
				// on the filled list.
				ServerAPIController.SACGameFriend = new List<InfoUser>();
				ServerAPIController.PostUserGetMultiData2(ServerAPIController.SACGameFriend, true);
				ServerAPIController.MakeGameFriendIndex();
				Mode = 100;
			}
			if(ServerAPIController.Error || ServerAPIController.TimeOut)
			{
				Mode++;
			}
			break;
		case  3: //Error Dialogue
			if(ModeTimer == 0)
			{
				simpleDialogue = SimpleDialogue.RequestErrorDialogue();
			}
			if(simpleDialogue == null)
			{
				Mode = Mode - 1;
			}
			break;

		case  100: //Make window parts
			if(ModeTimer == 0)
			{
				Loading.ForceReset();
				// With DirectOpen, the invite window is finished here and OpenSkip below jumps
				// past this window's open animation.
				if(DirectOpen) ToDestroy.FinishAll();
				Initialize(true);
				SetMode(100);
				InitializeWindow();
				SetEnabled(true);
				Open();
				if(DirectOpen)OpenSkip();
			}
			// Scrolling is switched on only after the open animation of windowMain has completed.
			if(windowMain.CheckTaskCompleted())
			{
				Scroll.Active = true;
				windowMain.ChangeFosterParent();
				Mode++;
			}
			break;
		case  101: //Standby
			if(ModeTimer == 0)
			{
				ResetPushed();
			}
			if(CheckPushed(10010))//Close window button
			{
				Mode = 999;
			}
			// Open registers the send button of row i with push id 10030+i, so the returned value
			// is the row index into SACGameFriend. For example, a push of 10032 gives 2, and -1
			// means nothing was pushed.
			int pushedIndex = CheckPushed(10030, friendListUnitCount);
			if(pushedIndex != -1)
			{
				EpSendConfirm.CurrentUserId = ServerAPIController.SACGameFriend[pushedIndex].Get_UserId();
				Mode = 200;
			}
			break;
		case 200:
			if(ModeTimer == 0)
			{
				EpSendConfirm.Parent = this;
				EpSendConfirm.From = EpSendConfirm.FromFriendList;
				GameObject gameObject = GameObject.Instantiate(Resources.Load("Prefab/EpSendConfirmPrefab")) as GameObject;
				epSendConfirm = gameObject.GetComponent<EpSendConfirm>();
			}
			// The confirm object reads as null once it is destroyed. Push 2220 then leads to the
			// result screen, and any other outcome returns to standby.
			if(epSendConfirm == null)
			{
				if(CheckPushed(2220))
				{
					Mode++;
				}
				else
				{
					Mode = 101;
				}
			}
			break;
		case 201:
			if(ModeTimer == 0)
			{
				GameObject gameObject = GameObject.Instantiate(Resources.Load("Prefab/EpSendResultPrefab")) as GameObject;
				epSendResult = gameObject.GetComponent<EpSendResult>();
			}
			if(epSendResult == null)
			{
				Mode = 101;
			}
			break;

		case  999: //Close window
			if(ModeTimer == 0)
			{
				Close();
			}
			// FinishAll runs only after the close animation of windowMain is done.
			if(windowMain.CheckTaskCompleted())
			{
				FinishAll();
			}
			break;
		}
		ModePostProcess();
	}

	/// <summary>
	/// Builds the parts from texture map M, sizes the per-row arrays from the friend count and lays
	/// the rows out from two reference positions; CleanUp runs once all parts exist.
	/// </summary>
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
		buttonTabList = MakePartsGroup("btn_EPsupport_off", "btn_EPsupport_off");
		AddPartsGroup(buttonTabList, "btn_EPsupport_on");
		buttonTabList.ChangeParent(windowMain);
		buttonTabInvite = MakePartsGroup("btn_invite_off", "btn_invite_off");
		buttonTabInvite.ChangeParent(windowMain);

		// With no friends, the arrays are empty, no rows are added and the swipe area height is
		// only 0.2.
		friendListUnitCount = ServerAPIController.SACGameFriend.Count;
		friendListUnit = new FriendListUnit[friendListUnitCount];
		buttonEpSend = new TextureMapPartsGroup[friendListUnitCount];
		epSend = new EpSend[friendListUnitCount];

		unitPos  = GetPosition("list_base");
		// The row step is the distance from the first list_base position to the second one. Row i
		// sits at unitPos + unitStep * i, so with a step of (0, -0.9) the third row is 1.8 below
		// the first.
		unitStep = GetPosition("list_base", 1) - unitPos;
		swipePos = GetPosition("maskon_window03_body_base");
		swipeHit = GetHit("maskon_window03_body_base");
		// The scroll height covers all rows plus 0.2: with a step y of -0.9 and 5 friends it is
		// 4.5 + 0.2 = 4.7.
		swipeArea = new Vector2(swipeHit.x * 2f, -unitStep.y * (float)friendListUnitCount + 0.2f);
		buttonOffset = GetPosition("epsend_icon") - unitPos;
		// Send buttons react to 80 percent of the icon's hit size.
		buttonHit = (GetHit("epsend_icon")) * 0.8f;

		// FriendListUnit.Initialize reads these shared offsets, so they are set before the loop
		// below adds the rows.
		FriendListUnit.OffsetUserIcon = GetPosition("icon_pf") - unitPos;
		FriendListUnit.OffsetCharacterIcon = GetPosition("character_icon") - unitPos;
		FriendListUnit.OffsetName.x = FriendListUnit.OffsetUserIcon.x + 1;
		FriendListUnit.OffsetName.y = GetPosition("username_text").y - unitPos.y + 0.08f;

		Scroll = MakeSwipeScroll(this, 2, false, swipePos, swipeHit, swipeArea, new Vector2(0.0f, 0.6f));
 
		for(int i = 0; i < friendListUnitCount; i++)
		{
			Vector2 position = unitPos + (unitStep * i);
			int sortingOrder = UserInterfaceSortingOrderParts;
			int materialType = 3;
			friendListUnit[i] = AddFriendListUnit(windowMain, Scroll, ServerAPIController.SACGameFriend[i], i, position, sortingOrder, materialType);
			// Each row gets a send button whose EpSend object comes back through the out
			// parameter; FinishAll finishes it later.
			buttonEpSend[i] = AddEpSendButton(windowMain, Scroll, ServerAPIController.SACGameFriend[i], position + buttonOffset, buttonHit, sortingOrder, materialType, out epSend[i]);
			buttonEpSend[i].Hit = buttonHit;
			buttonEpSend[i].LinkSwipeScroll(Scroll);
		}
		CleanUp();
	} 

	public void SetButtonCompleted(int number)
	{
	}

	private void SetEnabled(bool enabled)
	{
		black.Enabled = enabled;
		headLine.Enabled = enabled;
		windowMain.Enabled = enabled;
		buttonClose.Enabled = enabled;
		buttonTabList.Enabled = enabled;
		buttonTabInvite.Enabled = enabled;

		for(int i = 0; i < friendListUnitCount; i++)
		{
			friendListUnit[i].Enabled = enabled;
			buttonEpSend[i].Enabled = enabled;
		}
	}

	private void Open()
	{
		AddTaskSetOpenFade(black);
		AddTaskSetOpenUpperWindow(headLine);
		AddTaskSetOpenCenterWindow(windowMain);

		AddTaskSetOpenRightCancelButton(buttonClose, 10010);
		AddTaskSetOpenCenterDecideButtonDirect(buttonTabInvite, 10020);

		for(int i = 0; i < friendListUnitCount; i++)
		{
			// The third value of the task array carries the push id 10030+i that standby checks.
			buttonEpSend[i].AddTask(new float[]{10,0,10030+i,1,1,0,0,1});
		}
	}

	/// <summary>
	/// Called only with DirectOpen, right after Open, so the open tasks just queued are skipped.
	/// </summary>
	private void OpenSkip()
	{
		black.SkipTask();
		headLine.SkipTask();
		windowMain.SkipTask();
		buttonClose.SkipTask();
		buttonTabInvite.SkipTask();

		for(int i = 0; i < friendListUnitCount; i++)
		{
			buttonEpSend[i].SkipTask();
		}
	}

	private void Close()
	{
		// Switching off the scroll and restoring the foster parent undo what mode 100 set up once
		// opening had finished.
		Scroll.Active = false;
		windowMain.RestoreFosterParent();

		AddTaskSetCloseFade(black);
		AddTaskSetCloseUpperWindow(headLine);
		AddTaskSetCloseCenterWindow(windowMain);

		AddTaskSetCloseRightCancelButton(buttonClose);
	}

	public void FinishAll()
	{
		// Rows hidden by the scroll are reactivated before each row, its button with its parts and
		// its EpSend are finished; the window itself is finished last.
		for(int i = 0; i < friendListUnitCount; i++)
		{
			(friendListUnit[i] as FriendListUnit).SetActive(true);
			(friendListUnit[i] as FriendListUnit).Finish();
			buttonEpSend[i].SetActive(true);
			buttonEpSend[i].FinishWithParts();
			epSend[i].Finish();
		}
		Finish();
	}
}
