/*
 * Confirmation popup for claiming every unprocessed mail at once; it reports back to the MailList
 * held in the static Parent. After the open animation, mode 1 waits for cancel button 4610, which
 * goes straight to close, or OK button 4620. Mode 2 calls MailReadAll; on success it applies
 * rewards locally and marks list buttons. Mode 900 then refreshes user data before mode 999
 * closes. Each server step has an error-dialogue mode that steps back to retry once the dialogue
 * is gone.
 */
using UnityEngine;

public class ReceiveAllConfirm : UserInterface
{
		/// <summary>
		/// Must be set before this popup reaches mode 2, which calls SetButtonCompleted on it.
		/// </summary>
		public static MailList Parent ;
		
		TextureMapPartsGroup black ;
		TextureMapPartsGroup windowMain ;
		FontLetterSet windowMessage ;
		TextureMapPartsGroup buttonOk ;
		TextureMapPartsGroup buttonClose ;

		SimpleDialogue simpleDialogue ;

		void Awake
		()
		{
		    Initialize( true ) ;

		    InitializeMap( "G3" ) ;

		    black = MakePartsGroup( "bg_black", "bg_black" ) ;
		    windowMain = MakePartsGroup( "window01b", "window01b" ) ;
		    windowMessage = AddFontLetterSet( windowMain, "プレゼントを全て受け取りますか？",
		    		GetPosition( "G3_text" ),
		    		new Vector2( 1.1f, 1.1f ), new Color( 1.0f, 1.0f, 1.0f, 1.0f ), new Vector2( 0.0f, 0.0f ), 0.0f, true, true, UserInterfaceSortingOrderParts ) ;
		    buttonOk = MakePartsGroup( "btn_OK", "btn_OK" ) ;
		    buttonClose = MakePartsGroup( "close_btn", "close_btn" ) ;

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
			    if( UserInterface.CheckPushed( 4610 ) )
			    {
			    	Mode = 999 ;
			    }
			    if( UserInterface.CheckPushed( 4620 ) )
			    {
			    	Mode ++ ;
			    }
			    break ;

			case 2:
				if( ModeTimer == 0.0f )
				{
					ServerAPIController.MailReadAll() ;
				}
				if( ServerAPIController.Completed )
				{
					ServerAPIController.PostMailReadAll() ;
					int rest = ServerAPIController.SACLatestMailCount ;
					// Walks the mail list from the end and handles unprocessed entries until
					// SACLatestMailCount of them are done. For example, with a count of 2 and
					// mails 0 to 4 unprocessed, it handles 4 and 3, then stops. If the count
					// starts at 0, rest goes negative and every unprocessed mail is handled.
					for( int i = ServerAPIController.SACMail.Count - 1 ; i >= 0 ; i -- )
					{
						Mail mail = ServerAPIController.SACMail[ i ] ;
						if( ! mail.Processed )
						{
							mail.AddReward() ;
							mail.Processed = true ;
							// The list index i is passed so the matching row in Parent changes
							// state.
							ReceiveAllConfirm.Parent.SetButtonCompleted( i ) ;
							rest -- ;
							if( rest == 0 ) break ;
						}
					}
					Mode = 900 ;
				}
				// On error or timeout, mode 3 shows a dialogue, then returns to mode 2, whose
				// first-frame block sends MailReadAll again.
				if( ServerAPIController.Error || ServerAPIController.TimeOut )
				{
					Mode ++ ;
				}
				break ;

			case 3:
				if( ModeTimer == 0.0f )
				{
					simpleDialogue = SimpleDialogue.RequestErrorDialogue() ;
				}
				// Steps back to the request mode once simpleDialogue compares equal to null.
				if( simpleDialogue == null )
				{
					Mode -- ;
				}
				break ;

			case 900:
				if( ModeTimer == 0.0f )
				{
					ServerAPIController.UserGetData( Preferences.InfoPlayer.Get_UserId() ) ;
				}
				if( ServerAPIController.Completed )
				{
					ServerAPIController.PostUserGetData() ;
					// After user data is refreshed, the popup goes straight to closing.
					Mode = 999 ;
				}
				if( ServerAPIController.Error || ServerAPIController.TimeOut )
				{
					Mode ++ ;
				}
				break ;

			case 901:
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
		    buttonClose.Enabled = enabled ;
		    buttonOk.Enabled = enabled ;
		}

		void Open ()
		{
		    AddTaskSetOpenFade( black ) ;
		    AddTaskSetOpenCenterWindow( windowMain ) ;
		    AddTaskSetOpenCenterCancelButton( buttonClose, 4610, 1, 1 ) ;
		    AddTaskSetOpenCenterDecideButton( buttonOk, 4620, 1, 1 ) ;
		}

		void Close ()
		{
		    AddTaskSetCloseFade( black ) ;
		    AddTaskSetCloseCenterWindow( windowMain ) ;
		    // The buttons are reparented to windowMain instead of being given their own close
		    // tasks.
		    buttonClose.ChangeParent( windowMain ) ;
		    buttonOk.ChangeParent( windowMain ) ;
		}
}
