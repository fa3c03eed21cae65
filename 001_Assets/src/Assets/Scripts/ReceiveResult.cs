/*
 * Final notice after mail is claimed; IncludeLimit selects a longer message. After OK button 4710
 * is pressed, it refreshes user data in mode 100 and then the coin balance in mode 102, and
 * finally closes in mode 999. Each request has its own error mode (101, 103) that shows a dialogue
 * and steps back to retry. A loading indicator is forced on for each request and reset when
 * closing begins.
 */
using UnityEngine;

public class ReceiveResult : UserInterface
{
	/// <summary>
	/// Set before creation; Awake reads it once to choose between the two fixed messages.
	/// </summary>
	public static bool IncludeLimit ;

	TextureMapPartsGroup black ;
	TextureMapPartsGroup windowMain ;
	FontLetterSet windowMessage ;
	TextureMapPartsGroup buttonOk ;

	SimpleDialogue simpleDialogue ;

	void Awake
	()
	{
		Initialize( true ) ;

		InitializeMap( "G4" ) ;

		black = MakePartsGroup( "bg_black", "bg_black" ) ;
		windowMain = MakePartsGroup( "window01a", "window01a" ) ;
		string msg = "プレゼントを受け取りました。" ;
		if( IncludeLimit )
		{
			msg = "プレゼントを受け取りました。\n保管期限を過ぎた一部のメッセージは\n受け取れませんでした。" ;
		}
		windowMessage = AddFontLetterSet( windowMain, msg,
				GetPosition( "G4_text" ),
				new Vector2( 1.1f, 1.1f ), new Color( 1.0f, 1.0f, 1.0f, 1.0f ), new Vector2( 0.0f, 0.0f ), 0.44f, true, true, UserInterfaceSortingOrderParts ) ;
		buttonOk = MakePartsGroup( "btn_OK", "btn_OK" ) ;

		CleanUp() ;
	}

	void Start ()
	{
	}

	void Update ()
	{
		if( ModePreProcess() ) return ;

		switch( Mode )
		{
		case 0:
			if( ModeTimer == 0.0f )
			{
				SetEnabled( true ) ;
				Open() ;
			}
		    if( windowMain.CheckTaskCompleted() ) Mode ++ ;
			break ;

		case 1:
		    if( UserInterface.CheckPushed( 4710 ) )
		    {
		    	// Pressing OK starts the refresh requests rather than closing immediately.
		    	Mode = 100 ;
		    }
		    break ;

		case 100:
			if( ModeTimer == 0.0f )
			{
				// Forced on again on every entry, including retries after an error dialogue, and
				// reset only in mode 999.
				Loading.ForceOn() ;
				ServerAPIController.UserGetData( Preferences.InfoPlayer.Get_UserId() ) ;
			}
			if( ServerAPIController.Completed )
			{
				ServerAPIController.PostUserGetData() ;
				// Adds 2 to skip error mode 101 and go straight to the coin-balance request.
				Mode += 2 ;
			}
			if( ServerAPIController.Error || ServerAPIController.TimeOut )
			{
				Mode ++ ;
			}
			break ;

		case 101:
			if( ModeTimer == 0.0f )
			{
				simpleDialogue = SimpleDialogue.RequestErrorDialogue() ;
			}
			if( simpleDialogue == null )
			{
				Mode -- ;
			}
			break ;

		case 102:
			if( ModeTimer == 0.0f )
			{
				Loading.ForceOn() ;
				// The balance is requested by the player's Get_LineMid value, not by the user id
				// used in mode 100.
				ServerAPIController.CoinBalance( Preferences.InfoPlayer.Get_LineMid() ) ;
			}
			if( ServerAPIController.Completed )
			{
				ServerAPIController.PostCoinBalance() ;
				Mode = 999 ;
			}
			if( ServerAPIController.Error || ServerAPIController.TimeOut )
			{
				Mode ++ ;
			}
			break ;

		case 103:
			if( ModeTimer == 0.0f )
			{
				simpleDialogue = SimpleDialogue.RequestErrorDialogue() ;
			}
			if( simpleDialogue == null )
			{
				Mode -- ;
			}
			break ;

		case 999:
			if( ModeTimer == 0.0f )
			{
				// Resets the loading indicator forced on by the request modes before the close
				// animation.
				Loading.ForceReset() ;
				Close() ;
			}
		    if( windowMain.CheckTaskCompleted() ) Finish() ;
		    break ;
		}

		ModePostProcess() ;
	}

	void SetEnabled( bool enabled )
	{
	    black.Enabled = enabled ;
	    windowMain.Enabled = enabled ;
	    buttonOk.Enabled = enabled ;
	}

	void Open ()
	{
	    AddTaskSetOpenFade( black ) ;
	    AddTaskSetOpenCenterWindow( windowMain ) ;
	    AddTaskSetOpenCenterDecideButton( buttonOk, 4710, 1, 1 ) ;
	}

	void Close ()
	{
	    AddTaskSetCloseFade( black ) ;
	    AddTaskSetCloseCenterWindow( windowMain ) ;
	    buttonOk.ChangeParent( windowMain ) ;
	}
}
