/*
 * Shows a ranking-reward popup whose content comes from four static fields that a caller fills in
 * before the object wakes. Awake reads them once to lay out a dimmed background, a title, a window
 * with the item icon and count, a close button and a rotating effect. Update runs the
 * UserInterface mode machine. Mode 0 enables the parts, starts the effect and opens the window.
 * Mode 1 waits for close button 6410. Mode 999 queues the close animations and calls Finish once
 * the window's tasks complete.
 */
using UnityEngine;

public class RankingReward : UserInterface
{
		/// <summary>
		/// Set these before the component is created; Awake reads them only once, so later changes
		/// do not update the popup.
		/// </summary>
		public static string RankingName ;
		public static int    RankingRank ;
		public static int    ItemKind ;
		public static int    ItemCount ;

		TextureMapPartsGroup black ;
		TextureMapPartsGroup headLine ;
		TextureMapPartsGroup windowMain ;
		FontLetterSet windowMessage ;
		FontLetterSet countMessage ;
		TextureMapPartsGroup buttonClose ;
		TextureMapPartsGroup effect ;

		void Awake
		()
		{
		    Initialize( false ) ;

		    // Runs before every MakePartsGroup and GetPosition call below, which look up parts
		    // such as "bg_black" and "C2_txt" by name.
		    InitializeMap( "C2" ) ;

		    black = MakePartsGroup( "bg_black", "bg_black" ) ;
		    headLine = MakePartsGroup( "title_base", "title_base" ) ;
		    AddPartsGroup( headLine, "title_rankingreward" ) ;
		    windowMain = MakePartsGroup( "window01a", "window01a" ) ;
		    AddPartsGroup( windowMain, "icon_L" ) ;
		    string textureName = string.Empty ;
		    int spriteNumber = 0 ;
		    float rate = 1.0f ;
		    // Fills textureName and spriteNumber for ItemKind; the returned rate is not applied
		    // here, unlike in ReceiveConfirm.
		    CommonController.GetItemTexture( ItemKind, 2, out textureName, out spriteNumber, out rate ) ;
		    ChangePartsSprite( "icon_L", 0, "TextureParts/" + textureName, spriteNumber ) ;
		    AddPartsGroup( windowMain, "item_num_bg" ) ;
			AddPartsGroup( windowMain, "line" ) ;
			// RankingName and RankingRank are joined with no separator before the fixed text; for
			// example, name "Weekly" and rank 5 give "Weekly5" followed by the message.
			windowMessage = AddFontLetterSet( windowMain, RankingName + RankingRank + "位に入賞しました！\n報酬はメッセージボックスにお送りします。",
		    		GetPosition( "C2_txt" ) + new Vector2( 0.0f, 0.0f ),
		    		new Vector2( 0.9f, 0.9f ), new Color( 1.0f, 1.0f, 1.0f, 1.0f ), new Vector2( 0.0f, 0.0f ), 0.352f, true, true, UserInterfaceSortingOrderParts ) ;
		    countMessage = AddFontLetterSet( windowMain, "× " + ItemCount,
		    		GetPosition( "item_num_bg" ),
		    		new Vector2( 1.1f, 1.1f ), new Color( 1.0f, 1.0f, 1.0f, 1.0f ), new Vector2( 0.0f, 0.0f ), 0.0f, true, true, UserInterfaceSortingOrderParts ) ;
		    buttonClose = MakePartsGroup( "btn_close", "btn_close" ) ;
		    effect = MakePartsGroup( "rotationffects", "rotationffects" ) ;
		    ChangePartsSprite( "rotationffects", 0, "TextureMap/turneffect" );
		    effect.Position = GetPosition( "icon_L" ) ;
		    // The effect starts at alpha 0 on the icon's position and stays invisible until
		    // LevelUpEffect's task sequence changes it.
		    effect.SetColor( new Color( 1.0f, 1.0f, 1.0f, 0.0f ) ) ;

		    CleanUp() ;
		}

		void Start ()
		{
		}

		void Update ()
		{
			// When ModePreProcess returns true, the whole frame is skipped, ModePostProcess
			// included.
			if( ModePreProcess() ) return ;

			switch( Mode )
			{
			case 0:
				// ModeTimer == 0 is the first-frame guard every mode here uses, so this setup runs
				// once on entry.
				if( ModeTimer == 0.0f )
				{
					SetEnabled( true ) ;
					LevelUpEffect( effect ) ;
					Open() ;
				}
			    // Only windowMain's tasks gate the move to mode 1; the other groups' open tasks
			    // are not checked.
			    if( windowMain.CheckTaskCompleted() ) Mode ++ ;
				break ;

			case 1:
			    if( UserInterface.CheckPushed( 6410 ) )
			    {
			    	// 999 is the closing mode; Finish runs there after the window's close tasks
			    	// complete.
			    	Mode = 999 ;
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
		    headLine.Enabled = enabled ;
		    windowMain.Enabled = enabled ;
		    buttonClose.Enabled = enabled ;
		    effect.Enabled = true ;
		}

		void Open ()
		{
		    AddTaskSetOpenFade( black ) ;
		    AddTaskSetOpenUpperWindow( headLine ) ;
		    AddTaskSetOpenCenterWindow( windowMain ) ;
		    // Registers the button under id 6410, the same id that mode 1 polls with CheckPushed.
		    AddTaskSetOpenRightCancelButton( buttonClose, 6410, 1, 1 ) ;
		}

		void Close ()
		{
		    AddTaskSetCloseFade( black ) ;
		    AddTaskSetCloseUpperWindow( headLine ) ;
		    AddTaskSetCloseCenterWindow( windowMain ) ;
		    AddTaskSetCloseRightCancelButton( buttonClose ) ;
		}

		/// <summary>
		/// Clears the group's task list, then queues five tasks whose arrays are passed to AddTask
		/// unchanged.
		/// </summary>
		void LevelUpEffect( TextureMapPartsGroup group )
		{
		    group.InitializeTask() ;
		    group.AddTask( new float[]{  30.0f,  0.0f, 30.0f, 2.0f, 0.0f, 0.0f, 1.0f, 1.0f } ) ;
		    group.AddTask( new float[]{  50.0f,  0.0f, 10.0f, 0.0f, 1.0f, 1.0f, 1.0f, 0.0f, 1.0f, 1.0f, 1.0f, 1.0f } ) ;
		    group.AddTask( new float[]{  30.0f,-30.0f, 30.0f, 2.0f, 1.0f, 1.0f, 0.0f, 0.0f } ) ;
		    group.AddTask( new float[]{  50.0f,-30.0f, 10.0f, 0.0f, 1.0f, 1.0f, 1.0f, 1.0f, 1.0f, 1.0f, 1.0f, 0.0f } ) ;
		    group.AddTask( new float[]{  41.0f,  0.0f, 60.0f, 0.0f,-2.0f, 1.0f, 1.0f } ) ;
		}
}
