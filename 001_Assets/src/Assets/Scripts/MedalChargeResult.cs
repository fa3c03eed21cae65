/*
 * Shows a modal notice over a dark backdrop with a single OK button, run as a small mode machine
 * in Update. Mode 0 queues the open tasks and waits for the window to finish them. Mode 1 waits
 * for button ID 4110. Mode 999 queues the close tasks and calls Finish once the window completes
 * them. MedalShop spawns this from a prefab and moves on only after the component reads as null.
 */
using UnityEngine;

public class MedalChargeResult : UserInterface
{
	// Members
	private TextureMapPartsGroup	black;			// 暗幕
	private TextureMapPartsGroup	windowMain;			// ウインドウ
	private FontLetterSet			windowMessage;
	private TextureMapPartsGroup	buttonOk;			// OKボタン

	
	// Initialize
	private void Awake()
	{
		// Basic
		Initialize( true );		// フェードイン有効
		
		// Initialize Map
		InitializeMap( "P3" );
		
		// Create Parts
		black = MakePartsGroup( "bg_black", "bg_black" );
		windowMain = MakePartsGroup( "window002", "window002" );
		windowMessage = AddFontLetterSet( windowMain, "チャージが完了しました。", new Vector2( 0.0f, 0.65f ), new Vector2( 1.1f, 1.1f ), new Color( 1.0f, 1.0f, 1.0f, 1.0f ), new Vector2( 0.0f, 0.0f ), 0.44f, true, true, UserInterfaceSortingOrderParts + 0, 0 );
		buttonOk = MakePartsGroup( "btn_OK", "btn_OK" );
		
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
			// ModeTimer at zero marks the first frame of a mode, so enabling the parts and queuing
			// the open tasks happen only once.
			if ( ModeTimer == 0.0f ) {
				SetEnabled( true );
				Open();
			}
			if ( windowMain.CheckTaskCompleted() )
				Mode ++;
			break;
	
		case 1:		// select --------------------------------------------
			if ( CheckPushed( 4110 ) )
				Mode = 999;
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
		buttonOk.Enabled = enabled;
	}
	
	private void Open()
	{
		AddTaskSetOpenFade( black );
		AddTaskSetOpenCenterWindow( windowMain );
		// 4110 is the push ID that mode 1 polls with CheckPushed.
		AddTaskSetOpenCenterDecideButton( buttonOk, 4110, 1, 1, 0 );
	}
	
	private void Close()
	{
		AddTaskSetCloseFade( black );
		AddTaskSetCloseCenterWindow( windowMain );
		// The button gets no close task of its own, so it is reparented onto windowMain to leave
		// with the window's close task.
		buttonOk.ChangeParent( windowMain );
	}
}
