/*
 * Builds a scrollable list of medal products bought with crystals, and drives the purchase flow
 * through a mode machine in Update. Awake sizes every per-row array from how many products fit
 * under the medal cap. It lays the rows out from map positions and gives MedalShopUnit its shared
 * offsets before any unit is created. Choosing a row spawns either a confirmation or an
 * out-of-crystal prefab. The shop then polls shared button IDs and waits for those child windows
 * to become null before moving on. Closing finishes every row and row button before Finish.
 */
using UnityEngine;

public class MedalShop : UserInterface
{
	// Static
	public static int	UnitNumber;
	
	// Members
	private int		medalShopUnitCount;
	/// <summary>
	/// Mode to resume after the wait in mode 201: 1 returns to the list, 999 closes the shop.
	/// </summary>
	private int		modeNext;
	private TextureMapPartsGroup		black;				// 暗幕
	private TextureMapPartsGroup		headLine;			// ヘッドライン
	private TextureMapPartsGroup		windowMain;			// ウインドウ
	private FontLetterSet				windowMessage;
	private TextureMapPartsGroup		buttonClose;		// 閉じるボタン
	private MedalShopUnit[]				medalShopUnit;
	private TextureMapPartsGroup[]		buttonMedalShop;	// メダル交換ボタン
	private TextureMapParts[]			buttonCrystal;
	private TextureMapParts[]			buttonSale;
	private FigureSet2[]				buttonPrice;
	private MedalShopConfirm			medalShopConfirm;			// メダル交換確認
	private MedalChargeResult			medalChargeResult;			// メダルチャージ完了
	private OutOfCrystal				outOfCrystal;				// クリスタルが足りません
	
	private Vector2	unitPos;
	private Vector2	unitStep;
	private Vector2	swipePos;
	private Vector2	swipeHit;
	private Vector2	swipeArea;
	private Vector2	buttonOffset;
	private Vector2	buttonHit;
	private Vector2	buttonCrystalOffset;
	private Vector2	buttonSaleOffset;
	private Vector2	buttonPriceOffset;
	
	// Initialize
	private void Awake()
	{
		// Basic
		Initialize( true );		// フェードイン有効
		
		// Initialize Map
		InitializeMap( "P" );
		
		// Create Parts
		black = MakePartsGroup( "bg_black", "bg_black" );
		headLine = MakePartsGroup( "title_base", "title_base" );
		AddPartsGroup( headLine, "title_medalshop" );
		windowMain = MakePartsGroup( "window08", "window08" );
		windowMessage = AddFontLetterSet( windowMain, "クリスタルをメダルと交換できます。", GetPosition( "P_text" ) + new Vector2( 0.0f, 0.0f ), new Vector2( 0.9f, 0.9f ), new Color( 1.0f, 1.0f, 1.0f, 1.0f ), new Vector2( 0.0f, 0.0f ), 0.0f, true, true, UserInterfaceSortingOrderParts + 0, 0 );
		AddPartsGroup( windowMain, "maskon_window08_body_base" );	// マスク用のパーツ
		AddPartsGroup( windowMain, "maskoff_window08_body_base" );	// マスク解除用のパーツ
		buttonClose = MakePartsGroup( "btn_close", "btn_close" );
		
		medalShopUnitCount = 0;
		// Rows form a prefix of MedalShopProduct. The loop stops at the first product whose medals
		// would push the player's balance above 999999, so later products are dropped even if they
		// are smaller. Example: with 999000 medals and a first product of 2000 medals, 1001000
		// exceeds the cap, the list is empty and every array has length zero.
		for ( int i = 0 ; i < CommonController.MedalShopProduct.Length ; i ++ ) {
			ConfigItemList item = CommonController.ItemListDefine[ CommonController.MedalShopProduct[ i ] ];
			int		medal = item.ItemUseValue1;
			if ( Preferences.InfoPlayer.Get_Medal() + medal > 999999 )
				break;
			medalShopUnitCount ++;
		}
		medalShopUnit = new MedalShopUnit[ medalShopUnitCount ];
		buttonMedalShop = new TextureMapPartsGroup[ medalShopUnitCount ];
		buttonCrystal = new TextureMapParts[ medalShopUnitCount ];
		buttonSale = new TextureMapParts[ medalShopUnitCount ];
		buttonPrice = new FigureSet2[ medalShopUnitCount ];
		
		unitPos = GetPosition( "list_base04" );
		// Distance between consecutive rows, taken from the first and second placements of
		// list_base04; row i sits at unitPos + unitStep * i.
		unitStep = GetPosition( "list_base04", 1 ) - unitPos;
		
		swipePos = GetPosition( "maskon_window08_body_base" );
		swipeHit = GetHit( "maskon_window08_body_base" );
		// The scroll area is twice the mask hit width across, and the total row height plus 0.2
		// down. With unitStep.y of -1.0 and 5 rows the height is 5.2; with zero rows it is only
		// 0.2.
		swipeArea = new Vector2( swipeHit.x * 2.0f, -unitStep.y * medalShopUnitCount + 0.2f );
		
		// ボタン
		buttonOffset = GetPosition( "btn_shop_base" ) - unitPos;
		// These offsets are relative to the first row, so each row adds them to its own position;
		// the button hit area is shrunk to 80 percent.
		buttonHit = GetHit( "btn_shop_base" ) * 0.8f;
		buttonCrystalOffset = GetPosition( "icon_S" ) - unitPos;
		buttonSaleOffset = GetPosition( "icon_sale" ) - unitPos;
		buttonPriceOffset = buttonOffset + new Vector2( 0.15f, 0.0f );
		
		// These statics must be assigned before AddMedalShopUnit runs below, because
		// MedalShopUnit.Initialize adds them to each row position.
		MedalShopUnit.OffsetMedalIcon = GetPosition( "icon_M" ) - unitPos;
		MedalShopUnit.OffsetCount = GetPosition( "number_shop01", 7 ) - unitPos + new Vector2( 0.9f, 0.0f );
		MedalShopUnit.OffsetOriginalCount = GetPosition( "strikethrough" ) - unitPos;
		MedalShopUnit.OffsetRedLine = GetPosition( "strikethrough" ) - unitPos;
		MedalShopUnit.OffsetBonusBase = GetPosition( "bobus_bg" ) - unitPos;
		MedalShopUnit.OffsetBonusRatio = GetPosition( "bobus_bg" ) - unitPos + new Vector2( 0.0f, 0.09f );
		MedalShopUnit.OffsetHotIcon = GetPosition( "icon_hot" ) - unitPos;
		
		// Created before the rows because every unit, button and figure set in the loop links to
		// this Scroll.
		Scroll = MakeSwipeScroll( this, 2, false, swipePos, swipeHit, swipeArea, new Vector2( 0.0f, 0.6f ), true );
		for ( int i = 0 ; i < medalShopUnitCount ; i ++ ) {
			Vector2	unitPosition = unitPos + unitStep * i;	// 中心座標
			
			int		sortingOrder = UserInterfaceSortingOrderParts;
			int		materialType = 3;		// 即ScrollView
			
			// Every part of a row uses material type 3, and sorting orders climb from the plate at
			// sortingOrder to the price at +4, so each part draws above the one before.
			medalShopUnit[ i ] = AddMedalShopUnit( windowMain, Scroll, i, unitPosition, sortingOrder, materialType );
			
			// ボタン
			buttonMedalShop[ i ] = AddMedalShopButton( windowMain, "btn_shop_base", unitPosition + buttonOffset, buttonHit, sortingOrder + 1, materialType );
			buttonMedalShop[ i ].LinkSwipeScroll( Scroll );
			
			// クリスタル
			buttonCrystal[ i ] = TextureMapParts.Request();
			buttonCrystal[ i ].Initialize( Resources.LoadAll<Sprite>( "TextureParts/icon_S" )[ 1 ], unitPosition + buttonCrystalOffset, new Vector2( 0.0f, 0.0f ), sortingOrder + 2, materialType );
			windowMain.Add( buttonCrystal[ i ] );
			// The crystal icon, sale badge and price are made foster-children of the row button,
			// after being added to windowMain.
			buttonMedalShop[ i ].AddWithFosterParent( buttonCrystal[ i ] );
			
			// SALE（50％以上）
			if ( CommonController.MedalShopProduct[ i ] >= 23 ) {
				buttonSale[ i ] = TextureMapParts.Request();
				buttonSale[ i ].Initialize( Resources.Load<Sprite>( "TextureMap/icon_sale" ), unitPosition + buttonSaleOffset, new Vector2( 0.0f, 0.0f ), sortingOrder + 3, materialType );
				windowMain.Add( buttonSale[ i ] );
				buttonMedalShop[ i ].AddWithFosterParent( buttonSale[ i ] );
			}
			
			// 価格
			ConfigItemList item = CommonController.ItemListDefine[ CommonController.MedalShopProduct[ i ] ];
			buttonPrice[ i ] = AddFigureSet2( windowMain, item.ItemPrice1, 999, 999, 29, "{0:#,0}", true, unitPosition + buttonPriceOffset, sortingOrder + 4, materialType );
			buttonMedalShop[ i ].AddWithFosterParent( buttonPrice[ i ] );
		}
		
		// 後始末
		CleanUp();
	}
	
	private void Start()
	{
	}
	
	void Update()
	{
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
			// Scrolling is enabled and the foster parents are swapped only after the open
			// animation ends; Close reverses both before queuing its close tasks.
			if ( windowMain.CheckTaskCompleted() ) {
				Scroll.Active = true;
				windowMain.ChangeFosterParent();
				Mode ++;
			}
			break;
	
		case 1:		// select --------------------------------------------
			// Clears pushes left over from earlier modes each time the list is re-entered, for
			// example after a cancelled confirmation or the out-of-crystal wait.
			if ( ModeTimer == 0.0f )
				ResetPushed();
			if ( CheckPushed( 3910 ) )
				Mode = 999;
			// Returns the index of the row whose button, registered in Open as 3920 + i, was
			// pushed, or -1 when none was.
			int		no = CheckPushed( 3920, medalShopUnitCount );
			if ( no != -1 ) {
				ConfigItemList item = CommonController.ItemListDefine[ CommonController.MedalShopProduct[ no ] ];
				// The crystal balance is checked against ItemPrice1 here. When the player is
				// short, the out-of-crystal prefab opens instead of the confirmation.
				if ( Preferences.InfoPlayer.Get_Crystal() >= item.ItemPrice1 ) {
					// Must be set before the confirmation prefab is instantiated, because
					// MedalShopConfirm reads it in its Awake to find the product.
					UnitNumber = no;
					GameObject gameObject = ( GameObject )Instantiate( Resources.Load( "Prefab/MedalShopConfirmPrefab" ) );
					medalShopConfirm = gameObject.GetComponent<MedalShopConfirm>();
					Mode = 100;
				} else {
					GameObject gameObject = ( GameObject )Instantiate( Resources.Load( "Prefab/OutOfCrystalPrefab" ) );
					outOfCrystal = gameObject.GetComponent<OutOfCrystal>();
					Mode = 200;
				}
			}
			break;
		
		case 100:		// medal shop confirm cancel or ok -----------------------
			// medalShopConfirm reads as null once that window has destroyed itself. 4010 and 4020
			// are its cancel and OK button IDs, read here only after it is gone.
			if ( medalShopConfirm == null ) {
				if ( CheckPushed( 4010 ) ) {
					Mode = 1;
				}
				if ( CheckPushed( 4020 ) ) {
					GameObject gameObject = ( GameObject )Instantiate( Resources.Load( "Prefab/MedalChargeResultPrefab" ) );
					medalChargeResult = gameObject.GetComponent<MedalChargeResult>();
					Mode ++;
				}
			}
			break;
		
		case 101:		// medal charge result ok -----------------------
			// The shop closes only once the charge-result window has gone.
			if ( medalChargeResult == null ) {
				Mode = 999;
			}
			break;
		
		case 200:		// out of crystal -------
			// Of the out-of-crystal button IDs, only 3420 leads to closing the shop; 3410, 3710
			// and 3810 all return to the list.
			if ( CheckPushed( 3410 ) ) {
				modeNext = 1;
				Mode ++;
			}
			if ( CheckPushed( 3420 ) ) {
				modeNext = 999;
				Mode ++;
			}
			if ( CheckPushed( 3710 ) ) {
				modeNext = 1;
				Mode ++;
			}
			if ( CheckPushed( 3810 ) ) {
				modeNext = 1;
				Mode ++;
			}
			break;
		
		case 201:		// out of crystal finish and wait -----------------------
			// Holds in mode 201 until ModeTimer reaches 8.0, then switches to the mode chosen in
			// mode 200.
			if ( ModeTimer >= 8.0f ) {
				Mode = modeNext;
			}
			break;
		
		case 999:	// close ---------------------------------------------
			if ( ModeTimer == 0.0f ) {
				Close();
			}
			if ( windowMain.CheckTaskCompleted() ) {
				// Each row unit and its button are finished explicitly before the shop's own
				// Finish.
				for ( int i = 0 ; i < medalShopUnitCount ; i ++ ) {
					medalShopUnit[ i ].Finish();
					buttonMedalShop[ i ].FinishWithParts();
				}
				Finish();
			}
			break;
		}

		// 後処理
		ModePostProcess();
	}
	
	private void SetEnabled( bool enabled )
	{
		black.Enabled = enabled;
		headLine.Enabled = enabled;
		windowMain.Enabled = enabled;
		buttonClose.Enabled = enabled;
		for ( int i = 0 ; i < medalShopUnitCount ; i ++ ) {
			medalShopUnit[ i ].Enabled = enabled;
			buttonMedalShop[ i ].Enabled = enabled;
		}
	}
	
	private void Open()
	{
		AddTaskSetOpenFade( black );
		AddTaskSetOpenUpperWindow( headLine );
		AddTaskSetOpenCenterWindow( windowMain );
		AddTaskSetOpenRightCancelButton( buttonClose, 3910, 1, 1, 0 );
		// Each row button's task carries 3920 + i, the push ID that CheckPushed( 3920,
		// medalShopUnitCount ) maps back to row i.
		for ( int i = 0 ; i < medalShopUnitCount ; i ++ )
			buttonMedalShop[ i ].AddTask( new float[] { 10.0f, 0.0f, 3920 + i, 1.0f, 1.0f, 0.0f, 0.0f, 1.0f } );
	}
	
	private void Close()
	{
		Scroll.Active = false;
		windowMain.RestoreFosterParent();
		AddTaskSetCloseFade( black );
		AddTaskSetCloseUpperWindow( headLine );
		AddTaskSetCloseCenterWindow( windowMain );
		AddTaskSetCloseRightCancelButton( buttonClose );
	}
}
