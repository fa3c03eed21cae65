// 招待ダイアログ

using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// Confirmation dialog for inviting one user. The caller fills Parent, UnitNumber and CurrentUser
/// before creation, because Awake reads CurrentUser to build the icon and name.
/// </summary>
public class InviteConfirm : UserInterface {
	
	public static FriendInvite Parent;
	public static int UnitNumber;
	
	public static InfoUser CurrentUser;

	/// <summary>
	/// InviteResult reads this to choose its message. It is true after a successful invite and
	/// false when the server returns error code 70002.
	/// </summary>
	public static bool Result;
	
    TextureMapPartsGroup black;
	TextureMapPartsGroup windowMain;

    UserIcon userIcon;
	FontLetterSet messageName;
	FontLetterSet messageInstruction0;
	FontLetterSet messageInstruction1;
	FigureSet2 itemCount;

	TextureMapPartsGroup buttonOk;
    TextureMapPartsGroup buttonClose;

	SimpleDialogue simpleDialogue;

	void Awake () {
		Initialize( true );
		InitializeMap( "N2" );
		
        black = MakePartsGroup( "bg_black", "bg_black" );
        
        windowMain = MakePartsGroup( "window004", "window004" );
        AddUserIcon( windowMain, CurrentUser, GetPosition( "pf_icon" ), new Vector2( 1.35f, 1.35f ), UserInterfaceSortingOrderParts, 0 );
        messageName = AddFontLetterSet( windowMain, "\x07" + "6" + CurrentUser.Get_Name(), GetPosition( "username_text" ), new Vector2( 1.1f, 1.1f ), new Color( 1f, 1f, 1f, 1f ), new Vector2( 0f, 0f ), 0.0f, true, true, UserInterfaceSortingOrderParts, 0 );
		messageInstruction0 = AddFontLetterSet( windowMain, "友だちを招待しますか？", GetPosition( "N2_text" ), new Vector2( 1f, 1f ), new Color( 1f, 1f, 1f, 1f ), new Vector2( 0f, 0f ), 0.0f, true, true, UserInterfaceSortingOrderParts, 0 );
		messageInstruction1 = AddFontLetterSet( windowMain, "\x07" + "6" + "※ 招待は一度だけ可能です。", GetPosition( "N2_text", 1 ), new Vector2( 0.8f, 0.8f ), new Color( 1f, 1f, 1f, 1f ), new Vector2( 0f, 0f ), 0.0f, true, true, UserInterfaceSortingOrderParts, 0 );
        
        buttonOk = MakePartsGroup( "btn_invote", "btn_invote" );
        buttonClose = MakePartsGroup( "close_btn", "close_btn" );
        
        CleanUp();
    }

    void Start () {
        
    }
    
    void Update () {
		if ( ModePreProcess() ) return;
		// Mode steps: 0 opens and 1 waits for a button. 2 sends the invite, and 3 shows an error
		// before retrying 2. 4 sends the message, 5 retries 4 after an error, and 999 closes.
		switch ( Mode ) {
		
		// ●OPENING:
		case 0:
			// ModeTimer at 0 marks the first frame of a mode, so this setup runs once each time
			// the mode is entered.
			if ( ModeTimer == 0f ) {
				SetEnabled( true );
				Open();
			}
			if ( windowMain.CheckTaskCompleted() ) Mode ++;
			break;
		case 1:
			// These ids match the ones registered in Open: 5210 for the close button and 5220 for
			// the decide button.
			if ( CheckPushed( 5210 ) ) Mode = 999;
			if ( CheckPushed( 5220 ) ) Mode ++;
			break;
		// ●WAIT_USER_SENDING:
		case 2:
			if ( ModeTimer == 0f ) {
				Loading.ForceOn();
				// The request starts here, and the following frames poll Completed, Error and
				// TimeOut.
				ServerAPIController.InviteSetData( CurrentUser.Get_LineMid() );
			}
			if ( ServerAPIController.Completed ) {
				Result = true;
				ServerAPIController.PostInviteSetData();
				// On success the parent marks this unit's button completed and the invite is
				// reported. Mode then jumps past the error step to 4.
				Parent.SetButtonCompleted( UnitNumber );

				ServerAPIController.GrowthySocial( "1", Preferences.InfoPlayer.Get_LineMid(), "" + Preferences.InfoPlayer.GetClearedRound(), CurrentUser.Get_LineMid(), ServerAPIController.MakeGrowthyTimeNow() );
				ServerAPIController.GrowthySendProfile( true );

				Mode += 2;
			} else if ( ServerAPIController.Error && ServerAPIController.ErrorCode == 70002 ) {
				Result = false;
				Mode = 999;
			} else if ( ServerAPIController.Error || ServerAPIController.TimeOut ) Mode ++;
			break;
		// ●ERROR_DIALOGUE:
		case 3:
			if ( ModeTimer == 0f ) {
				simpleDialogue = SimpleDialogue.RequestErrorDialogue();
			}
			// Waits until the dialogue reference compares equal to null, then returns to the
			// sending mode.
			if ( simpleDialogue == null ) Mode --;
			break;
			
		// ●WAIT_MESSAGE_SENDING:
		case 4:
			if ( ModeTimer == 0f ) {
				Loading.ForceOn();
				List< string > lineMidList = new List< string >();
				lineMidList.Add( CurrentUser.Get_LineMid() );
				Dictionary< string, string > lineMessageParams = new Dictionary< string, string >();
				lineMessageParams.Add( "title", "LINE アルカノイドvsインベーダー" );
				// Sends one message, with a title parameter, to just the invited user.
				ServerAPIController.LineSendMessage( lineMidList, "invitation_LGAKI_jp", lineMessageParams );
			}
			if ( ServerAPIController.Completed ) {
				ServerAPIController.PostLineSendMessage();
				// Completion closes the dialog directly, and Result keeps the value set in mode 2.
				Mode = 999;
			}
			if ( ServerAPIController.Error || ServerAPIController.TimeOut ) Mode ++;
			break;
		// ●ERROR_DIALOGUE:
		case 5:
			if ( ModeTimer == 0f ) {
				simpleDialogue = SimpleDialogue.RequestErrorDialogue();
			}
			if ( simpleDialogue == null ) Mode --;
			break;
			
		// ●CLOSING:
		case 999:
			if ( ModeTimer == 0f ) {
				// The loading indicator was forced on in modes 2 and 4, so it is reset before
				// closing.
				Loading.ForceReset();
				Close();
			}
			if ( windowMain.CheckTaskCompleted() ) Finish();
			break;
		}
		ModePostProcess();
	}
	
	void SetEnabled ( bool enabled ) {
		black.Enabled = enabled;
		windowMain.Enabled = enabled;
        buttonClose.Enabled = enabled;
        buttonOk.   Enabled = enabled;
	}
	
	void Open () {
		AddTaskSetOpenFade( black );
		AddTaskSetOpenCenterWindow( windowMain );
		AddTaskSetOpenCenterCancelButton( buttonClose, 5210, 1, 1, 0 );
		AddTaskSetOpenCenterDecideButton( buttonOk,    5220, 1, 1, 0 );
	}
	
	void Close () {
		AddTaskSetCloseFade( black );
		AddTaskSetCloseCenterWindow( windowMain );
		// The buttons are reparented to the window so that they move with its close animation
		// instead of having close tasks of their own.
		buttonClose.ChangeParent( windowMain );
		buttonOk.   ChangeParent( windowMain );
	}
}
