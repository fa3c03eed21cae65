/*
 * Confirms a crystal-for-medal exchange for the row stored in MedalShop.UnitNumber, and performs
 * it through ServerAPIController. Mode 0 opens and mode 1 waits for cancel (4010) or OK (4020).
 * Mode 2 sends the purchase and polls for completion. Mode 3 shows an error dialogue and then
 * returns to mode 2. Mode 999 closes. MedalShop polls the same button IDs after this object is
 * destroyed to decide what follows.
 */
using UnityEngine;
using System.Collections.Generic;

public class MedalShopConfirm : UserInterface
{
	// Members
	private TextureMapPartsGroup	black;				// 暗幕
	private TextureMapPartsGroup	windowMain;			// ウインドウ
	private FontLetterSet			windowMessage;
	private FigureSet2				crystalCount;		// クリスタル数
	private TextureMapPartsGroup	buttonOk;			// OKボタン
	private TextureMapPartsGroup	buttonClose;		// CLOSEボタン
	
	private SimpleDialogue	simpleDialogue;
	
	// Initialize
	private void Awake()
	{
		// Basic
		Initialize( true );		// フェードイン有効
		
		// Initialize Map
		InitializeMap( "P2" );
		
		// Create Parts
		black = MakePartsGroup( "bg_black", "bg_black" );
		windowMain = MakePartsGroup( "window004", "window004" );
		AddPartsGroup( windowMain, "item_num_bg" );
		AddPartsGroup( windowMain, "icon_S" );
		ChangePartsSprite( "icon_S", 0, "TextureParts/icon_S", 1 );
		MovePosition( "icon_S", 0, new Vector2( 0.25f, 0.0f ) );
		windowMessage = AddFontLetterSet( windowMain, "クリスタルをメダルと交換します。", new Vector2( 0.0f, 0.65f ), new Vector2( 1.1f, 1.1f ), new Color( 1.0f, 1.0f, 1.0f, 1.0f ), new Vector2( 0.0f, 0.0f ), 0.0f, true, true, UserInterfaceSortingOrderParts + 0, 0 );
		ConfigItemList item = CommonController.ItemListDefine[ CommonController.MedalShopProduct[ MedalShop.UnitNumber ] ];
		// Shows the current crystal balance, capped for display at 9999; Update overwrites it
		// every frame.
		crystalCount = AddFigureSet2( windowMain, Preferences.InfoPlayer.Get_Crystal(), 9999, 9999, 0, "{0:#,0}", false, GetPosition( "item_num_bg" ) + new Vector2( 0.65f, 0.0f ), UserInterfaceSortingOrderParts, 0 );
		buttonOk = MakePartsGroup( "btn_OK", "btn_OK" );
		buttonClose = MakePartsGroup( "close_btn", "close_btn" );
		
		// 後始末
		CleanUp();
	}
	
	private void Start()
	{
	}
	
	void Update()
	{
		// Runs before ModePreProcess, so the shown balance stays current even on frames where the
		// mode step returns early.
		crystalCount.Set( Preferences.InfoPlayer.Get_Crystal() );
		
		// 早期処理
		if ( ModePreProcess() )
			return;
		
		switch ( Mode )
		{
		case 0:		// open ----------------------------------------------
			if ( ModeTimer == 0.0f ) {
				SetEnabled( true );
				Open();
			}
			if ( windowMain.CheckTaskCompleted() )
				Mode ++;
			break;
	
		case 1:		// select --------------------------------------------
			if ( ModeTimer == 0.0f )
				ResetPushed();
			if ( CheckPushed( 4010 ) )
				Mode = 999;
			if ( CheckPushed( 4020 ) )
				Mode ++;
			break;
		
		case 2:		// medal shop exchange money -----------------------
			// The request is sent once, on the first frame of mode 2, with the chosen product's
			// single item code; later frames only poll the completion, error and timeout flags.
			if ( ModeTimer == 0.0f ) {
				List<string>	itemList = new List<string>();
				ConfigItemList	configItem = CommonController.ItemListDefine[ CommonController.MedalShopProduct[ MedalShop.UnitNumber ] ];
				itemList.Add( configItem.ItemCode );
				ServerAPIController.CoinBuyItem( Preferences.InfoPlayer.Get_LineMid(), 0, itemList );
				UnityEngine.Debug.Log( "+++++++++++++++ " + configItem.ItemCode );
			}
			if ( ServerAPIController.Completed ) {
				// After success PostCoinBuyItem is called. The boost item cost is readjusted only
				// when a SetUp instance exists.
				ServerAPIController.PostCoinBuyItem();
				if ( SetUp.setUp != null )
					SetUp.setUp.AdjustBoostItemCost();
				Mode = 999;
			}
			// Network failures go to mode 3, whose dialogue then hands control back here.
			if ( ServerAPIController.Error || ServerAPIController.TimeOut )
				Mode ++;
			break;

		case 3:		// 通信エラーダイアログ アラート
			if ( ModeTimer == 0.0f )
				simpleDialogue = SimpleDialogue.RequestErrorDialogue();
			// The dialogue reads as null once dismissed. Stepping back to mode 2 re-enters it with
			// ModeTimer at zero, so the purchase request is sent again.
			if ( simpleDialogue == null )
				Mode -= 1;
			break;
		
		case 999:	// close ---------------------------------------------
			if ( ModeTimer == 0.0f ) {
				Close();
			}
			if ( windowMain.CheckTaskCompleted() )
				Finish();
			break;
		}

		// 後処理
		ModePostProcess();
	}
	
	private void SetEnabled( bool enabled )
	{
		black.Enabled = enabled;
		windowMain.Enabled = enabled;
		buttonClose.Enabled = enabled;
		buttonOk.Enabled = enabled;
	}
	
	private void Open()
	{
		AddTaskSetOpenFade( black );
		AddTaskSetOpenCenterWindow( windowMain );
		AddTaskSetOpenCenterCancelButton( buttonClose, 4010, 1, 1, 0 );
		AddTaskSetOpenCenterDecideButton( buttonOk, 4020, 1, 1, 0 );
	}
	
	private void Close()
	{
		AddTaskSetCloseFade( black );
		AddTaskSetCloseCenterWindow( windowMain );
		// Both buttons are reparented to windowMain, so they leave with the window's close task.
		buttonClose.ChangeParent( windowMain );
		buttonOk.ChangeParent( windowMain );
	}
}
