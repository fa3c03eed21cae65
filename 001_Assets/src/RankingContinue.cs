/*
 * Runs the continue dialogue, showing the round score, the ranking high score, the crystal balance
 * and the continue price. Awake builds every part and decides from a bit in the player's continue
 * count whether this continue is free. Update then drives a mode-numbered state machine each
 * frame. From the button mode the player can close, open the crystal shop, or continue. Continuing
 * branches to the out-of-crystal screen, to a free continue that records its use and uploads user
 * data, or to a paid purchase through ServerAPIController. Server failures show an error dialogue
 * and retry, and every path ends in the close animation and Finish.
 */
using UnityEngine;
using System.Collections.Generic;

//##############################################################################
//コンティニュー確認ダイアログ
//##############################################################################
public class RankingContinue : UserInterface {
	//==========================================================================
	//読み込みデータ
	//==========================================================================
	private const int isFreeFilter = 2;										//無料コンティニュー判別用フィルタ
	private OutOfCrystal outOfCrystal;										//結晶不足状態画面
	private CrystalShop crystalShop;										//ストアへの参照変数
	private CrystalChargeResult crystalChargeResult;						//結晶購入後の王本出現！
	private	SimpleDialogue simpleDialogue = null;							//エラー表示用ダイアログ

	//==========================================================================
	//定数定義
	//==========================================================================
	private const float machineOffset = 0.4f;		//機械の手のオフセット
	
	//==========================================================================
	//変数定義
	//==========================================================================
	//ウインドウ関連
	//------------------------------------------
	private TextureMapPartsGroup	black			= null;
	private TextureMapPartsGroup	windowMain		= null;
	private TextureMapPartsGroup	machine0		= null;
	private TextureMapPartsGroup	machine1		= null;
	//------------------------------------------
	//本体データ
	private bool isFree;	//無料コンティニューかどうか
	private int	continueCrystal;	//コンティニューに必要なクリスタル
	//------------------------------------------
	//メッセージ
	private FontLetterSet		continueMessage0= null;
	private FontLetterSet		continueMessage1= null;
	private FontLetterSet		continueMessage2= null;
	//------------------------------------------
	//ボタン
	private TextureMapPartsGroup		buttonClose			= null;
	private TextureMapPartsGroup		buttonPlus			= null;
	private TextureMapPartsGroup		buttonContinue		= null;
	private TextureMapPartsGroup		buttonContinueOn	= null;
	//------------------------------------------
	//数値
	private FigureSet2			crystalCount	= null;
	private FigureSet2			crystalPrice	= null;
	private FigureSet2			newScore		= null;
	private FigureSet2			highScore		= null;
	//------------------------------------------
	public bool					HighScoreAccomplished = false;
	//------------------------------------------

	bool continueOnPlayed = false;
	//==========================================================================
	//遷移モード定義
	//==========================================================================
	const int	MODE_INITIAL			= 0;
	/// <summary>
	/// The mode values are not contiguous, and their spacing matters. MODE_INTERVAL's Mode++ lands
	/// on 2, and errors from 2 step to 3. MODE_FREE_SEND_DATA's Mode+=2 lands on MODE_SEND_DATA.
	/// The error modes step back to their request with Mode--. Changing any of these numbers would
	/// break those jumps.
	/// </summary>
	const int	MODE_INTERVAL			= 1;
	const int	MODE_BUTTON				= 2;
	const int	MODE_OUT_OF_CSTAL_CHECK	= 100;
	const int	MODE_ERROR_POST			= 997;
	const int	MODE_FREE_SEND_DATA		= 996;
	const int	MODE_SHOP				= 800;
	const int	MODE_CLOSE				= 999;
	const int	MODE_SEND_DATA			= 998;
	
	//==========================================================================
	//ソフト初期化
	//==========================================================================
	private void Awake(){
		
		//ユーザーインターフェース初期化
		Initialize(false);
		
		//テクスチャマップ初期化（テクスチャマップパーツの内容依存）
		InitializeMap("V2ADJUST");
		
		// HighScoreAccomplished is set only when the round score is strictly above the stored
		// ranking high score. It is public, so other classes can read it.
		if(SceneGameController.RoundScore > Preferences.InfoPlayer.Get_RankingHighScore()){
			HighScoreAccomplished = true;
		}else{
			HighScoreAccomplished = false;
		}
		
		//-------------------------------------
		//パーツグループ作成
		//-------------------------------------
		//後ろだけ暗く
		black					= MakePartsGroup("bg_black","bg_black");
		
		windowMain				= MakePartsGroup("window06b","window06b");
		AddPartsGroup(windowMain, "continue_bg02", "continue_txt_sortie");
		AddPartsGroup(windowMain, "status_base01", "icon_S", 1);
		AddPartsGroup(windowMain, "V2_text2");
		ChangePartsSprite("icon_S",1,"TextureParts/icon_S",1);
			
		//所持クリスタル
		crystalCount = AddFigureSet2(windowMain,Preferences.InfoPlayer.Get_Crystal(),9999L,1L,0,"{0:#,0}",false,GetPosition("icon_sale") + new Vector2(0.38f,0.28f),UserInterfaceSortingOrderParts);
					
		//コンティニューに使われるメッセージ群
		continueMessage0= AddFontLetterSet(windowMain	,"タイムを　　　　追加\nして続けましょう！"		,GetPosition("V2_text1")			+new Vector2(0f   ,0f	),new Vector2(1.1f,1.1f),new Color(1f,1f,1f,1f),new Vector2(0f,0f),0.44f,true,true,UserInterfaceSortingOrderParts);
		continueMessage1= AddFontLetterSet(windowMain	,CommonController.ContinueShieldRecover + "秒",GetPosition("number_continue_time",1)			+new Vector2(0.08f,0.02f	),new Vector2(1.3f*1.2f,1.3f*1.2f),new Color(1f,0.75f,0f,1f),new Vector2(0f,0f),0.44f,true,true,UserInterfaceSortingOrderParts);
		
		string extraComment = string.Empty;
		// A score below the high score gets the near-miss message, and an equal or higher score
		// gets the other one. A tie therefore shows the second message, even though
		// HighScoreAccomplished stays false for it.
		if(SceneGameController.RoundScore < Preferences.InfoPlayer.Get_RankingHighScore()){
			extraComment = "もう少しでハイスコアを\n更新できそうです！";
		}else{
			extraComment = "ハイスコアをさらに\n大きく伸ばすチャンス！";
		}
		continueMessage2= AddFontLetterSet(windowMain	,extraComment						,GetPosition("V2_text0")			+new Vector2(-1.2f,0f	),new Vector2(1f,1f),new Color(1f,1f,1f,1f),new Vector2(0f,0f),0.352f,false,true,UserInterfaceSortingOrderParts);
		
		newScore		= AddFigureSet2(windowMain,SceneGameController.RoundScore,SceneGameController.RoundScore,SceneGameController.RoundScore,6,"{0:#,0}",true,new Vector2(0f,2.45f),UserInterfaceSortingOrderParts);
		highScore		= AddFigureSet2(windowMain,Preferences.InfoPlayer.Get_RankingHighScore(),Preferences.InfoPlayer.Get_RankingHighScore(),Preferences.InfoPlayer.Get_RankingHighScore(),0,"{0:#,0}",false,GetPosition("V2_text2")		+new Vector2(2.7f,0f),UserInterfaceSortingOrderParts);

		//機械
		machine0				= MakePartsGroup("mecha_back_left","mecha_back_left");
		AddPartsGroup(machine0,"mecha_front_left");
		machine1				= MakePartsGroup("mecha_back_right","mecha_back_right");
		AddPartsGroup(machine1,"mecha_front_right");
		
		//コンティニュー情報を取得
		isFree = ((Preferences.InfoPlayer.Get_ContinueCount() & isFreeFilter) == 0);
		// Bit value 2 of the continue count marks that the free continue has been used. A count of
		// 0 or 1 is free, and a count of 2 or 3 is not. A free continue costs 0 crystals.
		if(isFree == true){
			continueCrystal	= 0;
		}else{
			continueCrystal	= CommonController.CrystalPerContinue;
		}
		//------------------------------------------
		//ボタン
		//------------------------------------------
		buttonClose		= MakePartsGroup("close_btn"		,"close_btn");
		buttonPlus		= MakePartsGroup("btn_plus"			,"btn_plus");
		//--------------------------------
		buttonContinue	= MakePartsGroup("btn_continue_off","btn_continue_off");
		AddPartsGroup(buttonContinue,"icon_S");
		ChangePartsSprite("icon_S",0,"TextureParts/icon_S",1);
		AddPartsGroup(buttonContinue,"btn_continue_text");
		if(isFree == true){
			AddPartsGroup(buttonContinue,"continue_icon_free");
		}
		crystalPrice	= AddFigureSet2(buttonContinue,continueCrystal,continueCrystal,1,7,"{0:#,0}",true,GetPosition("icon_S") + new Vector2(machineOffset,0.01f),UserInterfaceSortingOrderParts);

		//--------------------------------
		buttonContinueOn	= MakePartsGroup("btn_continue_on","btn_continue_on");
		
		//１回ぶんの描画終了（内部これ以降の処理に依存）
		CleanUp();
		
		// This flag makes the continue-button animation play at most once for each dialogue.
		// Nothing in this class sets it back to false.
		continueOnPlayed = false;
		
	}

	//##########################################################################
	//開始時処理＝UnityEngineの仕様によりAwake()の後
	private void Start() {}
	
	//##########################################################################
	//アップデート処理＝UnityEngineの仕様により毎フレーム呼び出される
	private void Update() {
		//------------------------------------------
		//本体データ取得
		//------------------------------------------
		crystalCount.Set(Preferences.InfoPlayer.Get_Crystal());

		//------------------------------------------
		//表示モード毎の処理
		//------------------------------------------
		if(ModePreProcess() == true){return;}
		
		switch (Mode) {
		//**********************************************************************
		case MODE_INITIAL:
			if(ModeTimer == 0){
				SetEnabled(true);
						
				Open();
			}
			if(windowMain.CheckTaskCompleted() == true){
				Mode++;
			}
			break;		
		//**********************************************************************
		case MODE_INTERVAL:
			if(ModeTimer == 0){
				ResetPushed();
				SetEnabled(true);

				//エリミネ無し・攻撃的なボール無しを保障してやる
				SceneGameController.VanishAggressiveBalls();
			}
			// 610, 620 and 630 are the codes that Open registered for the close, plus and continue
			// buttons.
			if(CheckPushed(610) == true){
				Mode = MODE_CLOSE;
			}
			if(CheckPushed(620) == true){
				Mode = MODE_SHOP;
			}
			// The pre-push of the continue button starts the buttonContinueOn animation before the
			// push itself is handled below.
			if(CheckPrePushed(630) == true && continueOnPlayed == false){
				continueOnPlayed = true;
				continueOn();
			}
			if(CheckPushed(630) == true){
				// The price check comes before the free check. A free continue is priced 0, so it
				// passes for any balance of 0 or more.
				if(Preferences.InfoPlayer.Get_Crystal() < continueCrystal){
					Mode = MODE_OUT_OF_CSTAL_CHECK;
				}else if(isFree == true){
					//---------------------------
					//無料コンティニュー
					Mode = MODE_FREE_SEND_DATA;
				}else{
					//---------------------------
					//無料コンティニューでない場合
					Mode++;
				}
			}
			break;		
		//**********************************************************************
		//有料コンティニュー
		case 2:
			// Mode 2 is the paid continue. One purchase of the single product id is requested,
			// using the value of Get_LineMid. When it completes, PostCoinBuyItem runs and the mode
			// moves to MODE_SEND_DATA.
			if(ModeTimer == 0){
				List<string> products = new List<string>();
				products.Add("avsi_continue");
				ServerAPIController.CoinBuyItem(Preferences.InfoPlayer.Get_LineMid(),0,products);
			}
			if(ServerAPIController.Completed == true){
				ServerAPIController.PostCoinBuyItem();
				Mode = MODE_SEND_DATA;
			}
			// An error or timeout moves to mode 3. Its dialogue steps back to mode 2 once
			// dismissed, so the purchase request is sent again.
			if((ServerAPIController.Error) || (ServerAPIController.TimeOut)){
				Mode++;
			}
			break;		
		//コンティニューの送信失敗
		case 3:
			if(ModeTimer == 0){
				simpleDialogue = SimpleDialogue.RequestErrorDialogue();
			}
			if(simpleDialogue == null){
				Mode--;
			}
			break;

		//**********************************************************************
		//不足時のショップ起動
		case MODE_OUT_OF_CSTAL_CHECK:
			if(ModeTimer == 0){
				// The out-of-crystal screen is created from its prefab on the first frame. Its
				// button codes are read only after its component reference compares equal to null,
				// which Unity reports once the object is destroyed.
				GameObject go_outOfCrystal = (GameObject)Instantiate(Resources.Load("Prefab/OutOfCrystalPrefab"));
				outOfCrystal = go_outOfCrystal.GetComponent<OutOfCrystal>();
			}
			if(outOfCrystal == null){
				// Code 3410 returns to the button mode, and code 3420 opens the shop.
				if(CheckPushed(3410) == true){
					Mode = MODE_INTERVAL;
				}
				if(CheckPushed(3420) == true){
					Mode = MODE_SHOP;	
				}
			}
			break;
		case MODE_SHOP:
			if(ModeTimer == 0){
				GameObject go_crystalShop = (GameObject)Instantiate(Resources.Load("Prefab/CrystalShopPrefab"));
				crystalShop = go_crystalShop.GetComponent<CrystalShop>();
			}
			// Both shop exits, 3710 and 3810, return to the button mode. The per-frame refresh of
			// crystalCount then shows any new balance.
			if(crystalShop == null){
				//---------------------------
				//購入せずもどる場合
				if(CheckPushed(3710) == true){
					Mode = MODE_INTERVAL;
				}
				//---------------------------
				//購入ボタン
				if(CheckPushed(3810) == true){
					Mode = MODE_INTERVAL;
				}
			}
			break;		
		//**********************************************************************
		//無料コンティニューの送信
		case MODE_FREE_SEND_DATA:
			if(ModeTimer == 0){
				// Setting bit 2 before the upload marks the free continue as used, so the next
				// dialogue charges crystals. A retry through MODE_ERROR_POST runs this again, and
				// the bit stays set.
				Preferences.InfoPlayer.Set_ContinueCount(Preferences.InfoPlayer.Get_ContinueCount() | isFreeFilter);
				ServerAPIController.UserSetData();
			}
			if(ServerAPIController.Completed == true){
				ServerAPIController.PostUserSetData();
				// 996 + 2 lands on MODE_SEND_DATA, skipping MODE_ERROR_POST at 997.
				Mode+=2;
			}
			if((ServerAPIController.Error == true) || (ServerAPIController.TimeOut == true)){
				Mode = MODE_ERROR_POST;
			}
			break;		
		//**********************************************************************
		//無料コンティニューの送信失敗
		case MODE_ERROR_POST:
			if(ModeTimer == 0){
				simpleDialogue = SimpleDialogue.RequestErrorDialogue();
			}
			if(simpleDialogue == null){
				Mode--;
			}
			break;	
		//**********************************************************************
		//効果処理
		case MODE_SEND_DATA:
			// This waits until ModeTimer reaches continueCrystal. A free continue is priced 0, so
			// it closes on its first frame here.
			if(ModeTimer >= continueCrystal){
				Mode = MODE_CLOSE;
			}
			break;
		//**********************************************************************
		//終了処理
		case MODE_CLOSE:
			if(ModeTimer == 0){
				Close();
			}
			if(windowMain.CheckTaskCompleted() == true){
				Finish();
			}
			break;
			
		}
		
		ModePostProcess();
	}
	

	//##########################################################################
	//メンバー関数
	//##########################################################################
	
	//--------------------------------------------------------------------------
	//表示ISなどの有効無効を設定
	//--------------------------------------------------------------------------
	private void SetEnabled(bool enabled){
		// buttonContinueOn is not in this set; only continueOn enables it.
		black.Enabled 			= enabled;
		windowMain.Enabled		= enabled;
		machine0.Enabled		= enabled;
		machine1.Enabled		= enabled;
		buttonClose.Enabled		= enabled;
		buttonPlus.Enabled		= enabled;
		buttonContinue.Enabled	= enabled;
	}
	
	//--------------------------------------------------------------------------
	//ウインドウ表示開始
	//--------------------------------------------------------------------------
	private void Open(){
		OpenMachine();
		AddTaskSetOpenFade(black);
		AddTaskSetOpenCenterWindow(windowMain);
		AddTaskSetOpenCenterCancelButton(buttonClose,610);
		AddTaskSetOpenCenterDecideButton(buttonPlus,620);
		AddTaskSetOpenLowerDecideButtonBubble(buttonContinue,630);
	}
	
	//--------------------------------------------------------------------------
	//ウインドウ表示終了
	//--------------------------------------------------------------------------
	private void Close(){
		// buttonPlus gets no close task of its own. It is reparented to windowMain before the
		// window's close task is added.
		buttonPlus.ChangeParent(windowMain);
		CloseMachine();
		AddTaskSetCloseFade(black);
		AddTaskSetCloseCenterWindow(windowMain);
		AddTaskSetCloseCenterCancelButton(buttonClose);
		AddTaskSetCloseLowerDecideButton(buttonContinue);
	}

	//--------------------------------------------------------------------------
	//機械登場開始
	//--------------------------------------------------------------------------
	private void continueOn(){
		// This queues two tasks in order. In the four-value groups the last value goes from 0 to 1
		// in the first task and from 1 back to 0 in the second.
		buttonContinueOn.Enabled		= enabled;
		buttonContinueOn.AddTask(new float[]{
			50f,	 0,12,0,
			1.0f,1.0f,1.0f,0.0f,
			1.0f,1.0f,1.0f,1.0f
		});
		buttonContinueOn.AddTask(new float[]{
			50f,-12,12,0,
			1.0f,1.0f,1.0f,1.0f,
			1.0f,1.0f,1.0f,0.0f
		});
	}
	//--------------------------------------------------------------------------
	//機械登場開始
	//--------------------------------------------------------------------------
	private void OpenMachine(){
		// Each machine half gets a move task and then a second task. The x values mirror each
		// other: machine0 goes from -4.4 to -machineOffset, and machine1 goes from 4.4 to
		// machineOffset.
		machine0.AddTask(new float[] {
			20,0,
			30,4,
			-4.4f,0,-machineOffset,0
		});
		machine1.AddTask(new float[] {
			20,0,
			30,4,
			 4.4f,0,machineOffset,0
		});
		machine0.AddTask(new float[] {
			60,-18,18,0,
			0.15f,
		});
		machine1.AddTask(new float[] {
			60,-18,18,0,
			0.15f,
		});
	}
	
	//--------------------------------------------------------------------------
	//機械登場終了
	//--------------------------------------------------------------------------
	private void CloseMachine(){
		// This reverses the opening move, taking each half from ±machineOffset back to ±4.4.
		machine0.AddTask(new float[] {
			20,0,
			10,2,
			-machineOffset,0,-4.4f,0
		});
		machine1.AddTask(new float[] {
			20,0,
			10,2,
			 machineOffset,0,4.4f,0
		});
	}
}
