/*
 * Shows the player's crystal and medal balances fetched from the server. Awake only initializes.
 * Update first requests the balance with the player's Get_LineMid value; on success it calls
 * PostCoinBalance and jumps to mode 2. An error or timeout goes to mode 1, which shows an error
 * dialogue and returns to mode 0 once the dialogue is gone. Mode 2 builds the window from the
 * ServerAPIController balances and opens it, mode 3 waits for a push on id 5110, and mode 999
 * closes and calls Finish when windowMain's tasks complete.
 */
using UnityEngine;

/// <summary>
/// 購入説明クラス.
/// </summary>
public class PurchaseInstruction : UserInterface
{
	/// <summary>
	/// ブラック.
	/// </summary>
	private TextureMapPartsGroup black;

	/// <summary>
	/// 見出し.
	/// </summary>
	private TextureMapPartsGroup headLine;

	/// <summary>
	/// メインウィンドウ.
	/// </summary>
	private TextureMapPartsGroup windowMain;

	/// <summary>
	/// 所有クリスタル.
	/// </summary>
	private FigureSet2 crystalPaid;

	/// <summary>
	/// 獲得クリスタル.
	/// </summary>
	private FigureSet2 crystalFree;

	/// <summary>
	/// 所有メダル.
	/// </summary>
	private FigureSet2 medalPaid;

	/// <summary>
	/// 獲得メダル.
	/// </summary>
	private FigureSet2 medalFree;

	/// <summary>
	/// close.
	/// </summary>
	private TextureMapPartsGroup buttonClose;

	/// <summary>
	/// シンプルダイアログ.
	/// </summary>
	private SimpleDialogue simpleDialogue;

	/// <summary>
	/// 作成時に呼び出される.
	/// </summary>
	void Awake()
	{
		Initialize(true);
	}
	
	/// <summary>
	/// 開始前に呼び出される.
	/// </summary>
	void Start()
	{
		
	}
	
	/// <summary>
	/// 毎フレーム実行される.
	/// </summary>
	void Update()
	{
		if (ModePreProcess() == true) return;

		switch (Mode)
		{
			case 0:
				if (ModeTimer == 0)
				{
					// The request is issued only while ModeTimer is 0; the checks below poll
					// ServerAPIController's flags on every frame of mode 0.
					ServerAPIController.CoinBalance(Preferences.InfoPlayer.Get_LineMid());
				}

				if (ServerAPIController.Completed == true)
				{
					ServerAPIController.PostCoinBalance();

					// Adding 2 skips the error mode 1 and goes straight to building the window.
					Mode += 2;
				}

				if (ServerAPIController.Error == true || ServerAPIController.TimeOut == true)
				{
					Mode++;
				}
				break;

			case 1:
				if (ModeTimer == 0)
				{
					simpleDialogue = SimpleDialogue.RequestErrorDialogue();
				}

				if (simpleDialogue == null)
				{
					// Going back to mode 0 sends the balance request again once the dialogue is
					// gone.
					Mode--;
				}
				break;

			case 2:
				if (ModeTimer == 0)
				{
					// The window is built here rather than in Awake because its figures read the
					// balances through the ServerAPIController getters after the request has
					// completed.
					InitializeWindow();

					SetEnabled(true);
					
					Open();
				}
				
				if (windowMain.CheckTaskCompleted() == true) Mode++;
				break;
				
			case 3:
				if (CheckPushed(5110) == true)
				{
					Mode = 999;
				}
				break;
				
			case 999:
				if (ModeTimer == 0)
				{
					Close();
				}
				
				// Finish waits only for windowMain, not for the headline, fade or button tasks
				// queued by Close.
				if (windowMain.CheckTaskCompleted() == true) Finish();
				break;
		}

		ModePostProcess();
	}

	private void InitializeWindow()
	{
		InitializeMap("HHADJUST");
		
		black = this.MakePartsGroup("bg_black", "bg_black");
		headLine = this.MakePartsGroup("title_base", "title_base");
		this.AddPartsGroup(headLine, "title_buyinfo");
		windowMain = this.MakePartsGroup("window1a", "window1a", "num", 3);
		// Removes the num parts at indices 0 to 3 from windowMain.
		for(int count = 0; count < 4; count++) this.RemovePartsGroup(windowMain, "num", count);
		// Part 0 of icon_S is given sprite index 1 and part 1 is given index 0.
		this.ChangePartsSprite("icon_S", 0, "TextureParts/icon_S", 1);
		this.ChangePartsSprite("icon_S", 1, "TextureParts/icon_S", 0);

		// Each figure sits 0.98 to the right of its item_num_bg slot. Slots 0 to 3 hold paid
		// crystals, free crystals, paid medals and free medals, in that order.
		Vector2 positionMove = new Vector2(0.98f, 0f);
		
		// 所有クリスタル.
		crystalPaid = AddFigureSet2(windowMain, ServerAPIController.Get_LineCrystalPaid(), 999999999, 999999999, 0, "{0:#,0}", false, this.GetPosition("item_num_bg", 0) + positionMove, UserInterfaceSortingOrderParts, 0);
		
		// 獲得クリスタル.
		crystalFree = AddFigureSet2(windowMain, ServerAPIController.Get_LineCrystalFree(), 999999999, 999999999, 0, "{0:#,0}", false, this.GetPosition("item_num_bg", 1) + positionMove, UserInterfaceSortingOrderParts, 0);
		
		// 所有メダル.
		medalPaid = AddFigureSet2(windowMain, ServerAPIController.Get_LineMedalPaid(), 999999999, 999999999, 0, "{0:#,0}", false, this.GetPosition("item_num_bg", 2) + positionMove, UserInterfaceSortingOrderParts, 0);
		
		// 獲得メダル.
		medalFree = AddFigureSet2(windowMain, ServerAPIController.Get_LineMedalFree(), 999999999, 999999999, 0, "{0:#,0}", false, this.GetPosition("item_num_bg", 3) + positionMove, UserInterfaceSortingOrderParts, 0);

		buttonClose = this.MakePartsGroup("btn_close", "btn_close");
		
		this.CleanUp();
	}

	private void SetEnabled(bool enabled)
	{
		black.Enabled = enabled;
		headLine.Enabled = enabled;
		windowMain.Enabled = enabled;
		buttonClose.Enabled = enabled;
	}
	
	/// <summary>
	/// 開く.
	/// </summary>
	private void Open()
	{
		AddTaskSetOpenFade(black);
		AddTaskSetOpenUpperWindow(headLine);
		AddTaskSetOpenCenterWindow(windowMain);
		
		// 5110 must match the id polled in mode 3.
		AddTaskSetOpenRightCancelButton(buttonClose, 5110);
	}
	
	/// <summary>
	/// 閉じる.
	/// </summary>
	private void Close()
	{
		AddTaskSetCloseFade(black);
		AddTaskSetCloseUpperWindow(headLine);
		AddTaskSetCloseCenterWindow(windowMain);
		
		AddTaskSetCloseRightCancelButton(buttonClose);
	}
}
