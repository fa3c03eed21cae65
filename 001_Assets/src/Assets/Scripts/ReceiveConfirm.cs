/*
 * Confirmation popup for claiming one mail, CurrentMail, shown as row UnitNumber of the MailList
 * in Parent. Awake draws up to two item icons with count badges from the mail's kinds and counts.
 * After the open animation, mode 1 waits for cancel button 4510 or OK button 4520. Mode 2 sends
 * MailReadData; on success it applies the reward, marks the mail processed and updates Parent's
 * row. Mode 900 then refreshes user data before mode 999 closes. Each server call has an error
 * mode that shows a dialogue and then retries.
 */
using UnityEngine;

public class ReceiveConfirm : UserInterface
{
		public static MailList Parent ;
		/// <summary>
		/// CurrentMail and UnitNumber must be set before the popup wakes: Awake reads CurrentMail's
		/// kinds and counts, and mode 2 passes UnitNumber to Parent.
		/// </summary>
		public static Mail CurrentMail ;
		public static int  UnitNumber ;

		TextureMapPartsGroup black ;
		TextureMapPartsGroup windowMain ;
		FontLetterSet windowMessage ;
		TextureMapPartsGroup buttonOk ;
		TextureMapPartsGroup buttonClose ;

		SimpleDialogue simpleDialogue ;

		FontLetterSet[] itemCount = new FontLetterSet[ 3 ] ;

		void Awake
		()
		{
		    Initialize( true ) ;

		    InitializeMap( "G2W" ) ;

		    black = MakePartsGroup( "bg_black", "bg_black" ) ;
		    windowMain = MakePartsGroup( "window02b", "window02b" ) ;
		    string textureName = string.Empty ;
		    int spriteNumber = 0 ;
		    float rate = 1.0f ;
		    // A single kind uses icon slot 0 at full scale. With more than one kind, the count is
		    // capped at 2, drawn in slots 1 and 2 at 0.6 scale, so three kinds show only the first
		    // two.
		    int count = CurrentMail.GetKind.Count ;
		    int icon = 0 ;
		    float rate2 = 1.0f ;
		    if( count > 1 )
		    {
			    count = 2 ;
			    icon = 1 ;
			    rate2 = 0.6f ;
		    }
		    for( int i = 0 ; i < count ; i ++ )
		    {
			    AddPartsGroup( windowMain, "icon_L", icon ) ;
			    CommonController.GetItemTexture( CurrentMail.GetKind[ i ], 2, out textureName, out spriteNumber, out rate ) ;
			    ChangePartsSprite( "icon_L", icon, "TextureParts/" + textureName, spriteNumber ) ;
			    // The final scale is the item's own rate times rate2; for example, rate 1.0 with
			    // two kinds gives 0.6.
			    SetScale( "icon_L", icon, new Vector2( rate * rate2, rate * rate2 ) ) ;
			    // Kind 7 gets no count badge; its icon moves down by 0.5 instead.
			    if( CurrentMail.GetKind[ i ] != 7 )
			    {
				    AddPartsGroup( windowMain, "item_num_bg", icon ) ;
				    // The count text goes on the badge of the same icon slot.
				    itemCount[ i ] = AddFontLetterSet( windowMain, "× " + CurrentMail.Count[ i ],
				    		GetPosition( "item_num_bg", icon ),
				    		new Vector2( 1.1f, 1.1f ), new Color( 1.0f, 1.0f, 1.0f, 1.0f ), new Vector2( 0.0f, 0.0f ), 0.0f, true, true, UserInterfaceSortingOrderParts ) ;
			    }
			    else
			    {
			    	MovePosition( "icon_L", icon, new Vector2( 0.0f, -0.5f ) ) ;
			    }
			    icon ++ ;
		    }
		    windowMessage = AddFontLetterSet( windowMain, "プレゼントを受け取りますか？",
		    		GetPosition( "G2_text" ),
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
			    if( UserInterface.CheckPushed( 4510 ) )
			    {
			    	Mode = 999 ;
			    }
			    if( UserInterface.CheckPushed( 4520 ) )
			    {
			    	Mode ++ ;
			    }
			    break ;

			case 2:
				if( ModeTimer == 0.0f )
				{
					// Only this one mail is sent to the server.
					ServerAPIController.MailReadData( CurrentMail ) ;
				}
				if( ServerAPIController.Completed )
				{
					ServerAPIController.PostMailReadData( CurrentMail ) ;
					// The reward is applied locally only after the server reports completion, and
					// the mail is then flagged so it is not handled twice.
					CurrentMail.AddReward() ;
					CurrentMail.Processed = true ;
					ReceiveConfirm.Parent.SetButtonCompleted( ReceiveConfirm.UnitNumber ) ;
					Mode = 900 ;
				}
				// On error or timeout, mode 3 shows a dialogue and then steps back to mode 2,
				// which resends the request on entry.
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
				if( simpleDialogue == null )
				{
					Mode -- ;
				}
				break ;

			case 900:
				if( ModeTimer == 0.0f )
				{
					// Refreshes the player's data after claiming; a failure here retries through
					// mode 901.
					ServerAPIController.UserGetData( Preferences.InfoPlayer.Get_UserId() ) ;
				}
				if( ServerAPIController.Completed )
				{
					ServerAPIController.PostUserGetData() ;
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
		    AddTaskSetOpenCenterCancelButton( buttonClose, 4510, 1, 1 ) ;
		    AddTaskSetOpenCenterDecideButton( buttonOk, 4520, 1, 1 ) ;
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
