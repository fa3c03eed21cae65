// 招待報酬ダイアログ

using UnityEngine;


/// <summary>
/// Reward dialog for reaching an invite count. The caller sets InviteCount, ItemKind and ItemCount
/// before creation, since Awake builds the text and icon from them.
/// </summary>
public class InviteReward : UserInterface {
	
	public static int InviteCount;
	public static int ItemKind;
	public static int ItemCount;
	
    TextureMapPartsGroup black;
    TextureMapPartsGroup headLine;
	TextureMapPartsGroup windowMain;

	FontLetterSet windowMessage;
	FontLetterSet countMessage;

	TextureMapPartsGroup buttonClose;
	TextureMapPartsGroup effect;

	void Awake () {
		Initialize( false );
		InitializeMap( "C2I" );
		
        black = MakePartsGroup( "bg_black", "bg_black" );

        headLine = MakePartsGroup( "title_base", "title_base" );
        AddPartsGroup( headLine, "title_invitereward" );

        windowMain = MakePartsGroup( "window01a", "window01a" );
        AddPartsGroup( windowMain, "icon_L" );
		
		string textureName = string.Empty;
		int animationFrequency = 0;
		float textureScale = 1f;
		// Looks up the texture name, animation frequency and scale for the item kind. The icon
		// sprite and its scale are then replaced with those values.
		CommonController.GetItemTexture( ItemKind, 2, out textureName, out animationFrequency, out textureScale );
        ChangePartsSprite( "icon_L", 0, "TextureParts/" + textureName, animationFrequency );
        SetScale( "icon_L", 0, new Vector2( textureScale, textureScale ) );

        AddPartsGroup( windowMain, "line" );
        windowMessage = AddFontLetterSet( windowMain, "友だち招待" + InviteCount + "人達成！\n報酬はメッセージボックスにお送りします。", GetPosition( "C2_txt" ) + new Vector2( 0f, 0f ), new Vector2( 0.9f, 0.9f ), new Color( 1f, 1f, 1f, 1f ), new Vector2( 0f, 0f ), 0.352f, true, true, UserInterfaceSortingOrderParts, 0 );

        // Kind 7 gets no count badge; the icon is moved down by 0.20 instead.
        if ( ItemKind != 7 ) {
        AddPartsGroup( windowMain, "item_num_bg" );
		countMessage = AddFontLetterSet( windowMain, "× " + ItemCount, GetPosition( "item_num_bg" ), new Vector2( 1.1f, 1.1f ), new Color( 1f, 1f, 1f, 1f ), new Vector2( 0f, 0f ), 0.0f, true, true, UserInterfaceSortingOrderParts, 0 );
		} else {
			MovePosition( "icon_L", 0, new Vector2( 0, -0.20f ) );
		}
		
        buttonClose = MakePartsGroup( "btn_close", "btn_close" );
		
		// The rotating effect starts fully transparent at the icon position. The tasks queued by
		// LevelUpEffect animate it when the dialog opens.
		effect = MakePartsGroup( "rotationffects", "rotationffects" );
		ChangePartsSprite( "rotationffects", 0, "TextureMap/turneffect" );
		effect.Position = GetPosition( "icon_L" );
		effect.SetColor( new Color( 1f, 1f, 1f, 0f ) );
		
        CleanUp();
    }

    void Start () {
        
    }
    
    void Update () {
		if ( ModePreProcess() ) return;
		switch ( Mode ) {
		
		// ●OPENING:
		case 0:
			// The effect tasks are queued on the first opening frame, alongside the window open
			// tasks.
			if ( ModeTimer == 0f ) {
				SetEnabled( true );
				LevelUpEffect( effect );
				Open();
			}
			if ( windowMain.CheckTaskCompleted() ) Mode ++;
			break;
		case 1:
			// 6610 is the id registered for the close button in Open.
			if ( CheckPushed( 6610 ) ) Mode = 999;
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
        headLine.Enabled = enabled;
		windowMain.Enabled = enabled;
        buttonClose.Enabled = enabled;
		effect.Enabled = true;
	}
	
	void Open () {
		AddTaskSetOpenFade( black );
		AddTaskSetOpenUpperWindow( headLine );
		AddTaskSetOpenCenterWindow( windowMain );
		AddTaskSetOpenRightCancelButton( buttonClose, 6610, 1, 1, 0 );
	}
	
	void Close () {
		AddTaskSetCloseFade( black );
		AddTaskSetCloseUpperWindow( headLine );
		AddTaskSetCloseCenterWindow( windowMain );
		// Unlike the other two dialogs, the close button here gets its own close task instead of
		// being reparented to the window.
		AddTaskSetCloseRightCancelButton( buttonClose );
	}
	
    /// <summary>
    /// Clears the group's task queue and queues five task rows. How each row is read is decided by
    /// TextureMapPartsGroup.AddTask.
    /// </summary>
    void LevelUpEffect ( TextureMapPartsGroup group ) {
		group.InitializeTask();
		group.AddTask( new float[] {  30,  0,  30,  2,  0, 0, 1, 1 } );
		group.AddTask( new float[] {  50,  0,  10,  0, 1, 1, 1, 0, 1, 1, 1, 1 } );
		group.AddTask( new float[] {  30, -30, 30,  2, 1, 1, 0, 0 } );
		group.AddTask( new float[] {  50, -30, 10,  0, 1, 1, 1, 1, 1, 1, 1, 0 } );
		group.AddTask( new float[] {  41,  0,  60,  0, -2, 1, 1 } );
	}
}
