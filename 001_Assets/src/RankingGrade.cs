/*
 * Shows the weekly ranking grade screen: a dimmed background, a title bar, a window with a large
 * icon chosen from ServerAPIController.SACRankingWholeGrade, a message and a close button. An
 * effect sprite is animated over the icon. Awake builds the parts, and Update steps through three
 * modes: opening, waiting for the close button, and waiting for the close animation to end before
 * Finish.
 */
using UnityEngine;

//##############################################################################

//##############################################################################
public class RankingGrade : UserInterface
{
	public static string	RankingName = null;			//名前
	public static int		RankingRank = 0;			//順位
	public static int		ItemKind = 0;				//アイテムの種類
	public static int		ItemCount = 0;				//アイテムの個数
	
	//メンバー-------------------------------------
	//パーツ類
	private TextureMapPartsGroup	black		= null;
	private TextureMapPartsGroup	headLine	= null;
	private TextureMapPartsGroup	windowMain	= null;
	private FontLetterSet			windowMessage = null;
	private TextureMapPartsGroup	buttonClose = null;
	private TextureMapPartsGroup	effect		= null;
	//---------------------------------------------
	
	//遷移モード定義=========================================
	const int				MODE_INIT = 0;
	const int				MODE_BUTTON = 1;
	const int				MODE_CLOSE = 999;
	
	//ソフト初期化===========================================
	private void Awake(){
		
		//ユーザーインターフェース初期化
		Initialize(false);
		
		//テクスチャマップ初期化（テクスチャマップパーツの内容依存）
		InitializeMap("C3");
		
		//パーツグループ生成
		black		= MakePartsGroup("bg_black","bg_black");
		headLine	= MakePartsGroup("title_base","title_base");
		AddPartsGroup(headLine,"title_rankinggrade");
		windowMain	= MakePartsGroup("window01a","window01a");
		AddPartsGroup(windowMain,"icon_L");
		// The sprite index falls as the grade rises: grade 3 picks index 7, and grade 10 picks
		// index 0.
		ChangePartsSprite("icon_L",0,"TextureParts/icon_L",10 - ServerAPIController.SACRankingWholeGrade);
		AddPartsGroup(windowMain,"line");

		windowMessage = AddFontLetterSet(
			windowMain,"今週のランキンググレードです。\nハイランカーを目指してがんばりましょう！",
			GetPosition("C3_text") + new Vector2(0f,0f),new Vector2(0.9f,0.9f),new Color(1.0f,1.0f,1.0f,1.0f),new Vector2(0f,0f),0.352f,true,true,UserInterfaceSortingOrderParts);
		
		buttonClose	= MakePartsGroup("btn_close","btn_close");

		effect = MakePartsGroup("rotationffects","rotationffects");
		ChangePartsSprite("rotationffects",0,"TextureMap/turneffect");
		// The effect sits on the icon and starts fully transparent (alpha 0), so it shows only
		// through the tasks that LevelUpEffect queues.
		effect.Position = GetPosition("icon_L") ;
		effect.SetColor(new Color(1f,1f,1f,0f));
		
		//１回ぶんの描画終了（内部これ以降の処理に依存）
		CleanUp();
	}
	
	//##########################################################################
	//開始時処理＝UnityEngineの仕様によりAwake()の後
	private void Start(){
	}
	
	//##########################################################################
	//アップデート処理＝UnityEngineの仕様により毎フレーム呼び出される
	private void Update(){
	
		//--------------------------------
		//表示モード毎の処理
		//--------------------------------
		if(ModePreProcess() == true){
			return;
		}
		
		switch (Mode) {
		//----------------------------
		//----------------------------
		case MODE_INIT:
			if(ModeTimer == 0){
				//ウインドウ表示状態初期化
				SetEnabled(true);
				// The effect's tasks are queued on the same frame as the window's open tasks.
				LevelUpEffect(effect);
				Open();
			}
			if(windowMain.CheckTaskCompleted() == true){
				Mode++;
			}
			break;		
		//----------------------------
		//----------------------------
		case MODE_BUTTON:
			// 6510 is the code that Open registered for the close button. Close is called here
			// rather than in MODE_CLOSE, which only waits for windowMain's tasks to finish.
			if(CheckPushed(6510) == true){
				Close();
				Mode = MODE_CLOSE;
			}
			break;		
		
		//----------------------------
		//終了処理
		//----------------------------
		case MODE_CLOSE:
			if(windowMain.CheckTaskCompleted() == true){
				Finish();
			}
			break;
		}
		
		//--------------------------------
		//表示モード後処理
		//--------------------------------
		ModePostProcess();
	}
	

	//##########################################################################
	//メンバー関数=============================================================
	//##########################################################################
	
	//--------------------------------------------------------------------------
	//表示ISなどの有効無効を設定
	//--------------------------------------------------------------------------
	private void SetEnabled(bool enabled){
		black.Enabled				= enabled;
		headLine.Enabled			= enabled;
		windowMain.Enabled			= enabled;
		buttonClose.Enabled			= enabled;
		// The effect is enabled whatever the argument is.
		effect.Enabled				= true;

	}
	
	//--------------------------------------------------------------------------
	//ウインドウ表示開始
	//--------------------------------------------------------------------------
	private void Open(){
		AddTaskSetOpenFade(black);
		AddTaskSetOpenUpperWindow(headLine);
		AddTaskSetOpenCenterWindow(windowMain);
		AddTaskSetOpenRightCancelButton(buttonClose,6510);
	}
	
	//--------------------------------------------------------------------------
	//ウインドウ表示終了
	//--------------------------------------------------------------------------
	private void Close(){
		AddTaskSetCloseFade(black);
		AddTaskSetCloseUpperWindow(headLine);
		AddTaskSetCloseCenterWindow(windowMain);
		AddTaskSetCloseRightCancelButton(buttonClose);
	}
	
	//--------------------------------------------------------------------------
	//レベルアップエフェクト
	//--------------------------------------------------------------------------
	private void LevelUpEffect(TextureMapPartsGroup group){
		// InitializeTask runs before five tasks are queued, and they run in order. The first and
		// third tasks carry pairs going from 0 to 1 and from 1 back to 0. The second and fourth
		// carry four-value groups whose last entry goes from 0 to 1 and then back to 0.
		group.InitializeTask();
		group.AddTask(new float[] {
			30f,0,
			30,2,
			0.0f,0.0f,
			1.0f,1.0f,
		});		
		group.AddTask(new float[]{
			50,0,10,0,
			1.0f,1.0f,1.0f,0.0f,
			1.0f,1.0f,1.0f,1.0f
		});
		group.AddTask(new float[] {
			30f,-30f,
			30,2,
			1.0f,1.0f,
			0.0f,0.0f
		});		
		group.AddTask(new float[]{
			50,-30,10,0,
			1.0f,1.0f,1.0f,1.0f,
			1.0f,1.0f,1.0f,0.0f
		});
		
		group.AddTask(new float[]{
			41f,0f,60f,0f,
			-2f,1f,1f,
		});	
	}
	
}
