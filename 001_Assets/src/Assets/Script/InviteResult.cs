// 招待ダイアログ

using UnityEngine;


/// <summary>
/// Shows the outcome of InviteConfirm by reading its static Result in Awake, so it has to be
/// created after the confirm dialog has set Result.
/// </summary>
public class InviteResult : UserInterface {
	
    TextureMapPartsGroup black;
	TextureMapPartsGroup windowMain;

	FontLetterSet windowMessage;

	TextureMapPartsGroup buttonOk;

	void Awake () {
		Initialize( true );
		InitializeMap( "N3" );
		
        black = MakePartsGroup( "bg_black", "bg_black" );
        
        windowMain = MakePartsGroup( "window002", "window002" );
        string text = "招待メッセージを送信しました。";
        // When Result is false the text about the daily limit of 50 invites is shown; when it is
        // true, the sent message is shown.
        if ( !InviteConfirm.Result ) text = "１日に招待できるのは50人までです。";
        windowMessage = AddFontLetterSet( windowMain, text, GetPosition( "N3_text" ), new Vector2( 1.1f, 1.1f ), new Color( 1f, 1f, 1f, 1f ), new Vector2( 0f, 0f ), 0.0f, true, true, UserInterfaceSortingOrderParts, 0 );
        
        buttonOk = MakePartsGroup( "btn_OK", "btn_OK" );
        
        CleanUp();
    }

    void Start () {
        
    }
    
    void Update () {
		if ( ModePreProcess() ) return;
		switch ( Mode ) {
		
		// ●OPENING:
		case 0:
			if ( ModeTimer == 0f ) {
				SetEnabled( true );
				Open();
			}
			if ( windowMain.CheckTaskCompleted() ) Mode ++;
			break;
		case 1:
			// 5310 is the id registered for the OK button in Open, and pressing it starts closing.
			if ( CheckPushed( 5310 ) ) Mode = 999;
			break;
			
		// ●CLOSING:
		case 999:
			if ( ModeTimer == 0f ) Close();
			if ( windowMain.CheckTaskCompleted() ) Finish();			
			break;
		}
		ModePostProcess();
	}
	
	void SetEnabled ( bool enabled ) {
		black.Enabled = enabled;
		windowMain.Enabled = enabled;
        buttonOk.Enabled = enabled;
	}
	
	void Open () {
		AddTaskSetOpenFade( black );
		AddTaskSetOpenCenterWindow( windowMain );
		AddTaskSetOpenCenterDecideButton( buttonOk, 5310, 1, 1, 0 );
	}
	
	void Close () {
		AddTaskSetCloseFade( black );
		AddTaskSetCloseCenterWindow( windowMain );
        // As in InviteConfirm, the button follows the window's close animation instead of having
        // its own close task.
        buttonOk.ChangeParent( windowMain );
	}
}
