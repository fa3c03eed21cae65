/// <summary>
/// Shows the game friends whose EP support request cooldown has run out, and lets the player pick
/// one to support. Update drives a mode state machine. It fetches invite data and then friend data
/// from ServerAPIController, with an error dialogue and a retry on each failure. It then builds and
/// opens the window and polls button presses. A chosen friend is handed to OfferConfirm through
/// static fields before the confirm prefab is spawned, and a confirmed offer spawns the result
/// prefab; both return to the selection mode once their component is gone. InitializeWindow must
/// run before SetEnabled, Open, Close or FinishAll, because they index the list and the per-friend
/// arrays it creates.
/// </summary>
public class EnergyOffer : UserInterface
{
	/// <summary>
	/// Holds only the friends whose cooldown has expired. It is built in InitializeWindow, and its
	/// index i is shared by energyOfferUnit[i], buttonOffer[i] and button id 40020 + i.
	/// </summary>
	private System.Collections.Generic.List<InfoUser>	currentUserList;

	private TextureMapPartsGroup	black;
	private TextureMapPartsGroup	headLine;
	private TextureMapPartsGroup	windowMain;
	private FontLetterSet			windowMessage;
	private TextureMapPartsGroup	buttonClose;

	private EnergyOfferUnit[]		energyOfferUnit;
	private TextureMapPartsGroup[]	buttonOffer;

	private OfferConfirm			offerConfirm;
	private OfferResult				offerResult;
	private SimpleDialogue			simpleDialogue;

	private UnityEngine.Vector2		unitPos;
	private UnityEngine.Vector2		unitStep;
	private UnityEngine.Vector2		swipePos;
	private UnityEngine.Vector2		swipeHit;
	private UnityEngine.Vector2		swipeArea;
	private UnityEngine.Vector2		buttonOffset;
	private UnityEngine.Vector2		buttonHit;
	private UnityEngine.Vector2		buttonSaleOffset;
	private UnityEngine.Vector2		buttonPriceOffset;

	private void	Awake()
	{
		Initialize(true);
	}

	private void	Start()
	{
	}

	private void	Update()
	{
		// When ModePreProcess returns true, the rest of Update is skipped for this frame,
		// including ModePostProcess.
		if (ModePreProcess() == true)
		{
			return;
		}
		switch (Mode)
		{
		case 0:
			// Entry work is gated on ModeTimer being 0, so the request is issued only then; later
			// frames just poll Completed, Error and TimeOut.
			if (ModeTimer == 0.0f)
			{
				Loading.ForceOn();
				ServerAPIController.InviteGetData();
			}
			if (ServerAPIController.Completed == true)
			{
				ServerAPIController.PostInviteGetData();
				// Adding 2 skips the error mode 1 and goes straight to the friend data request in
				// mode 2.
				Mode += 2;
			}
			if (ServerAPIController.Error   == true ||
				ServerAPIController.TimeOut == true)
			{
				Mode += 1;
			}
			break;

		case 1:
			if (ModeTimer == 0.0f)
			{
				simpleDialogue = SimpleDialogue.RequestErrorDialogue();
			}
			// Once the dialogue compares equal to null, stepping back one mode resends the failed
			// request, so failures loop 0→1→0 until the call succeeds.
			if (simpleDialogue == null)
			{
				Mode -= 1;
			}
			break;

		case 2:
			if (ModeTimer == 0.0f)
			{
				Loading.ForceOn();
				ServerAPIController.UserGetMultiData2(ServerAPIController.LineGameFriend);
			}
			if (ServerAPIController.Completed == true)
			{
				// SACGameFriend is replaced by an empty list before PostUserGetMultiData2 receives
				// it, and MakeGameFriendIndex runs afterwards; InitializeWindow reads this list in
				// mode 100.
				ServerAPIController.SACGameFriend = new System.Collections.Generic.List<InfoUser>();
				ServerAPIController.PostUserGetMultiData2(ServerAPIController.SACGameFriend, true);
				ServerAPIController.MakeGameFriendIndex();
				Mode = 100;
			}
			if (ServerAPIController.Error   == true ||
				ServerAPIController.TimeOut == true)
			{
				Mode += 1;
			}
			break;

		case 3:
			if (ModeTimer == 0.0f)
			{
				simpleDialogue = SimpleDialogue.RequestErrorDialogue();
			}
			if (simpleDialogue == null)
			{
				Mode -= 1;
			}
			break;

		case 100:	// 登場
			if (ModeTimer == 0.0f)
			{
				Loading.ForceReset();
				InitializeWindow();
				SetEnabled(true);
				Open();
			}
			// Scrolling and the switch to the selection mode wait until windowMain's opening task
			// has completed.
			if (windowMain.CheckTaskCompleted() == true)
			{
				Scroll.Active = true;
				windowMain.ChangeFosterParent();
				Mode += 1;
			}
			break;

		case 101:	// 付き合い中
			if (ModeTimer == 0.0f)
			{
				ResetPushed();
			}
			// 40010 is the close button id set in Open. Both checks run in the same frame, so if
			// both report a press, the friend selection wins because it assigns Mode last.
			if (CheckPushed(40010) == true)
			{
				Mode = 999;
			}
			{
				// Open registers offer button i with id 40020 + i, so the returned value directly
				// indexes currentUserList; -1 means no offer button was pressed.
				int i = CheckPushed(40020, currentUserList.Count);
				if (i != -1)
				{
					// These static fields are filled before mode 200 instantiates the OfferConfirm
					// prefab.
					OfferConfirm.UnitNumber  = i;
					OfferConfirm.CurrentUser = currentUserList[i];
					Mode = 200;
				}
			}
			break;

		case 200:	// EP支援表示
			if (ModeTimer == 0.0f)
			{
				OfferConfirm.Parent = this;
				UnityEngine.GameObject gameObject = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Prefab/OfferConfirmPrefab"));
				offerConfirm = gameObject.GetComponent<OfferConfirm>();
			}
			// After the confirm component is gone, a press of 5420 advances to the execution mode,
			// and any other outcome returns to the list.
			if (offerConfirm == null)
			{
				if (CheckPushed(5420) == true)	// 確認画面で「EP支援」
				{
					Mode += 1;
				}
				else
				{
					Mode = 101;
				}
			}
			break;

		case 201:	// EP支援実行
			if (ModeTimer == 0.0f)
			{
				UnityEngine.GameObject gameObject = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Prefab/OfferResultPrefab"));
				offerResult = gameObject.GetComponent<OfferResult>();
			}
			// The result component's disappearance returns to mode 101, where ResetPushed clears
			// old presses.
			if (offerResult == null)
			{
				Mode = 101;
			}
			break;

		case 999:	// 終了
			if (ModeTimer == 0.0f)
			{
				Close();
			}
			// FinishAll waits for the closing task so the parts are not torn down while they are
			// still animating.
			if (windowMain.CheckTaskCompleted() == true)
			{
				FinishAll();
			}
			break;
		}
		ModePostProcess();
	}

	/// <summary>
	/// Builds the window from map "PP3", filters the friends, lays out one scrolling row and one
	/// offer button per remaining friend, and must run before the list's static unit offsets are
	/// read.
	/// </summary>
	private void	InitializeWindow()
	{
		InitializeMap("PP3");
		currentUserList = new System.Collections.Generic.List<InfoUser>();
		for (int i = 0; i < ServerAPIController.SACGameFriend.Count; i++)
		{
			int userid = ServerAPIController.SACGameFriend[i].Get_UserId();
			int r      = 0;
			if (ServerAPIController.SACEpRequest.ContainsKey(userid))
			{
				// r is the number of seconds until the stored request time, clamped to 0. Example:
				// stored 1000 and now 900 gives r = 100, so the friend is omitted; stored 800
				// gives -200, clamped to 0, so the friend is listed. A friend with no entry keeps
				// r = 0 and is listed.
				r = (int)(ServerAPIController.SACEpRequest[userid] - CommonController.DateTimeToUnixTime(System.DateTime.UtcNow));
				if (r < 0)
				{
					r = 0;
				}
			}
			if (r == 0)
			{
				currentUserList.Add(ServerAPIController.SACGameFriend[i]);
			}
		}

		black      = MakePartsGroup("bg_black",      "bg_black");
		headLine   = MakePartsGroup("title_base",    "title_base");	AddPartsGroup(headLine, "title_epsupportrequest");
		windowMain = MakePartsGroup("window03",    "window03");
		windowMessage = AddFontLetterSet(windowMain, "EPはエナジーと交換できるポイントです。",
														GetPosition("KK_text"), new UnityEngine.Vector2(0.9f, 0.9f), new UnityEngine.Color(1.0f, 1.0f, 1.0f, 1.0f), new UnityEngine.Vector2(0.0f, 0.0f), 0.44f, true, true,
														UserInterfaceSortingOrderParts, 0);

		AddPartsGroup(windowMain, "maskon_window03_body_base");
		AddPartsGroup(windowMain, "maskoff_window03_body_base_line");
		buttonClose  = MakePartsGroup("btn_close",    "btn_close");

		unitPos  = GetPosition("list_base02");
		// unitStep is the gap between the first two list_base02 positions, and row i sits at
		// unitPos + unitStep * i.
		unitStep = GetPosition("list_base02", 1) - unitPos;
		{
			swipePos = GetPosition("maskon_window03_body_base");
			swipeHit = GetHit("maskon_window03_body_base");
		}
		// The content height is -unitStep.y per row plus a 0.2 margin. Example: a step y of -1.0
		// with 5 friends gives 5.2.
		swipeArea    = new UnityEngine.Vector2(swipeHit.x * 2.0f, -unitStep.y * currentUserList.Count + 0.2f);
		buttonOffset = GetPosition("btn_epsupportrequest") - unitPos;
		buttonHit    = GetHit("btn_epsupportrequest") * 0.8f;

		Scroll = MakeSwipeScroll(this, 2, false,	// 横スクロールはしないので、SwipeType is X. true -> 2
								swipePos, swipeHit, swipeArea, new UnityEngine.Vector2(0.0f, 0.6f), true);

		// These offsets are static and shared by every EnergyOfferUnit, so they must be set before
		// AddEnergyOfferUnit creates any row.
		EnergyOfferUnit.OffsetUserIcon       = GetPosition("icon_pf")        - unitPos;
		EnergyOfferUnit.OffsetCharacterIcon  = GetPosition("character_icon") - unitPos;
		EnergyOfferUnit.OffsetName.x		 = EnergyOfferUnit.OffsetUserIcon.x + 1.0f;	// フレームかぶらないように
		EnergyOfferUnit.OffsetName.y		 = GetPosition("username_text").y - unitPos.y;

		energyOfferUnit = new EnergyOfferUnit[currentUserList.Count];
		buttonOffer     = new TextureMapPartsGroup[currentUserList.Count];
		for (int i = 0; i < currentUserList.Count; i++)
		{
			UnityEngine.Vector2 pos = unitPos + unitStep * i;
			int sortingOrder = UserInterfaceSortingOrderParts;
			int materialType = 3;

			// 汎用的に作りましたが、シチュエーションを固定してシンプルなつくりでもオッケーです
			energyOfferUnit[i] = AddEnergyOfferUnit(windowMain, Scroll, currentUserList[i], i, pos, sortingOrder, materialType);
			buttonOffer[i]     = AddEnergyOfferButton(windowMain, "btn_epsupportrequest", pos + buttonOffset, buttonHit, sortingOrder, materialType);
			buttonOffer[i].Hit = buttonHit;
			buttonOffer[i].LinkSwipeScroll(Scroll);
		}
			
		CleanUp();
	}

	/// <summary>
	/// Greys out offer button number and makes it unpushable. The Pushable == 1 check makes
	/// repeated calls for the same button do nothing.
	/// </summary>
	public void		SetButtonCompleted(int number)
	{
		if (buttonOffer[number].Pushable == 1)
		{
			buttonOffer[number].PartsList[0].SetColor(new UnityEngine.Color(0.5f, 0.5f, 0.5f, 1.0f));
			buttonOffer[number].Pushable = 0;
		}
	}

	private void	SetEnabled(bool enabled)
	{
		black     .Enabled     = enabled;
		headLine  .Enabled     = enabled;
		windowMain.Enabled     = enabled;
		buttonClose .Enabled   = enabled;
		// The null checks allow for rows that were not created.
		for (int i = 0; i < currentUserList.Count; i++)
		{
			if (energyOfferUnit[i] != null)
			{
				energyOfferUnit[i].Enabled = enabled;
			}
			if (buttonOffer[i] != null)
			{
				buttonOffer[i].Enabled = enabled;
			}
		}
	}

	private void	Open()
	{
		AddTaskSetOpenFade				  (black);
		AddTaskSetOpenUpperWindow		  (headLine);
		AddTaskSetOpenCenterWindow		  (windowMain);
		AddTaskSetOpenRightCancelButton	  (buttonClose,	40010, 1, 1, 0);
		for (int i = 0; i < currentUserList.Count; i++)
		{
			if (buttonOffer[i] != null)
			{
				// The third value is the button id that CheckPushed(40020, count) maps back to
				// index i.
				buttonOffer[i].AddTask(new float[] {10.0f, 0.0f, 40020 + i, 1.0f, 1.0f, 0.0f, 0.0f, 1.0f});
			}
		}
	}

	private void	Close()
	{
		// Undoes the scroll activation and foster parent change made in mode 100, before the
		// closing tasks start.
		Scroll.Active = false;
		windowMain.RestoreFosterParent();
		AddTaskSetCloseFade				 (black);
		AddTaskSetCloseUpperWindow		 (headLine);
		AddTaskSetCloseCenterWindow		 (windowMain);
		AddTaskSetCloseRightCancelButton (buttonClose);
	}

	public void	FinishAll()
	{
		// Each row and button is reactivated before its finish call, because EnergyOfferUnit
		// deactivates its parts whenever it is scrolled out of view.
		for (int i = 0; i < currentUserList.Count; i++)
		{
			if (energyOfferUnit[i] != null)
			{
				energyOfferUnit[i].SetActive(true);
				energyOfferUnit[i].Finish();
			}
			if (buttonOffer[i] != null)
			{
				buttonOffer[i].SetActive(true);
				buttonOffer[i].FinishWithParts();
			}
		}
		Finish();
	}
}
