/*
 * Shows the end-of-round result window. The round score is counted up with two bonuses: a
 * percentage that depends on the player's level and a score-boost multiplier. The round's medals
 * are counted next, and then the retry and map buttons appear. Awake works out the bonus amounts
 * and builds every part, and Update runs a mode-numbered state machine each frame, between
 * ModePreProcess and ModePostProcess. The count-up drains bonus[] into score and
 * SceneGameController.RoundGetMedal into medal, so both end at zero. On close, when
 * Preferences.EntryMode is not 0, it uploads play data and fetches the friend ranking before
 * Finish, retrying after an error dialogue.
 */
using UnityEngine;

//##############################################################################
//##############################################################################
public class RankingClear : UserInterface
{
	private TextureMapPartsGroup	windowMain		= null;
	private TextureMapPartsGroup	stageClearTitle	= null;
	private TextureMapPartsGroup	highScoreTitle	= null;
	private FigureSet2				scoreCount		= null;
	private FontLetterSet[]			bonusMessage	= new FontLetterSet[3];
	private FigureSet2[]			bonusCount		= new FigureSet2[3];
	/// <summary>
	/// bonusBase keeps each bonus's full amount while bonus counts down to zero. The shown bonus
	/// figure is their difference, which is the part already moved into score.
	/// </summary>
	private long[]					bonusBase		= new long[2];
	private long[]					bonus			= new long[2];
	private string[]				bonusString		= {"レベルボーナス" ,"スコアUPアイテムボーナス"};
	private FigureSet2				medalCount		= null;
	private TextureMapPartsGroup	buttonRetry		= null;
	private TextureMapPartsGroup	buttonMap		= null;
	private SimpleDialogue			simpleDialogue	= null;

	private long	score	= 0;	//デイリーランキングに登録するのは合計スコア
	private long	step	= 0;
	private int		sequence= 0;

	private int		medal		= 0;
	private int		medalStep	= 0;

	//遷移モード定義=========================================
	const int				MODE_INIT				= 0;
	const int				MODE_INTERVAL			= 1;
	const int				MODE_COUNT				= 2;
	const int				MODE_COUNT_NEXT			= 3;
	const int				MODE_MEDAL				= 4;
	const int				MODE_BUTTON				= 5;
	const int				MODE_CLOSE				= 999;
	private const int		MODE_SEND_PLAY_DATA		= 1000;
	private const int		MODE_ERROR_SEND_PLAY	= 1001;
	private const int		MODE_GET_RANKING		= 1004;
	private const int		MODE_ERROR_GET_RANKING	= 1005;
	
	//ソフト初期化===========================================
	private void Awake(){
		
		//ユーザーインターフェース初期化
		Initialize(false);
		
		//テクスチャマップ初期化（テクスチャマップパーツの内容依存）
		InitializeMap("AA");
		
		score = SceneGameController.RoundScore;
		// The level bonus is the round score times the level's rate, rounded. A round score of
		// 10000 at a rate of 0.15 gives 1500.
		bonus[0] = bonusBase[0] = (long)Mathf.Round((float)SceneGameController.RoundScore * ConfigPlayer.Score[Preferences.InfoPlayer.Get_Level()]);
		// The rate is shown as a percentage with one decimal. A rate of 0.15 gives Round(150)/10 =
		// 15, and 0.125 gives 12.5.
		bonusString[0] += "（" + Mathf.Round(ConfigPlayer.Score[Preferences.InfoPlayer.Get_Level()]*1000)/10 + "%）";
		bonus[1] = bonusBase[1] = (long)Mathf.Round((float)SceneGameController.RoundScore * SceneGameController.RoundBoostScoreMultiply);
		medal = 0;
		medalStep = 0;
		
		//パーツグループ生成
		windowMain = MakePartsGroup("window02a","window02a");
		AddPartsGroup(windowMain,"score_bg");
		AddPartsGroup(windowMain,"achievement_line");
		AddPartsGroup(windowMain,"score_bg");
		AddPartsGroup(windowMain,"line");
		MovePosition("line",0,new Vector2(0f,-0.25f));
		AddPartsGroup(windowMain,"line",1);
		MovePosition("line",1,new Vector2(0f,-0.25f));
		AddPartsGroup(windowMain,"item_num_bg");
		AddPartsGroup(windowMain,"icon_S");
		ChangePartsSprite("icon_S",0,"TextureParts/icon_S",0);
		MovePosition("icon_S",0,new Vector2(0.25f,0f));
		highScoreTitle = MakePartsGroup("score_textimg","score_textimg");
		scoreCount = AddFigureSet2(windowMain,score,99999999L,99999999L,6,"{0:#,0}",true,new Vector2(0f,1.65f),UserInterfaceSortingOrderParts);
		
		float x = -2.31f;
		float y = -0.25f;
		float fltX = 2.3f;
		// Each count sits 0.83 above its label's y, so the first row has its label at -0.25 and
		// its count at 0.58. Both move down 0.5 for each row.
		float fltY = y - 0.1f + 0.93f;
		float fltH = -0.5f;
		for(int i=0;i<2;i++){
			bonusMessage[i] = AddFontLetterSet(windowMain,bonusString[i],new Vector2(x,y),new Vector2(0.9f,0.9f),new Color(1.0f,1.0f,1.0f,1.0f),new Vector2(0f,0.93f),0.3f,false,false,UserInterfaceSortingOrderParts);
			bonusCount[i] = AddFigureSet2(windowMain,0,bonus[i],bonus[i],0,"{0:#,0}",false,new Vector2(fltX,fltY),UserInterfaceSortingOrderParts);
			y += fltH;
			fltY += fltH;
		}
		
		medalCount = AddFigureSet2(windowMain,medal,999999,999999,0,"{0:#,0}",true,new Vector2(0.27f,-1.03f),UserInterfaceSortingOrderParts);

		buttonRetry	= MakePartsGroup("btn_retry","btn_retry");
		buttonMap	= MakePartsGroup("btn_map","btn_map");
		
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
		
		// The displays are refreshed before ModePreProcess, so they also update on frames where it
		// returns early.
		scoreCount.Set(score);
		for(int i=0;i<2;i++){
			bonusCount[i].Set(bonusBase[i] - bonus[i]);
		}
		
		if(ModePreProcess() == true){
			return;
		}
		
		switch (Mode){
		case MODE_INIT:
			if(ModeTimer == 0f){
				SetEnabled(true);
				
				Open();
			}
			if(windowMain.CheckTaskCompleted() == true){
				Mode++;
			}
			break;
		case MODE_INTERVAL:
			if(ModeTimer == 0f){
				ResetPushed();
				SetEnabled(true);
			}
			if(ModeTimer > 30f){
				Mode++;
			}
			break;
		case MODE_COUNT:
			if(ModeTimer == 0){
				// The step per frame is a sixtieth of the bonus, truncated to a multiple of 10,
				// plus 7. A 1500 bonus gives 25/10*10+7 = 27 per frame, which takes about 56
				// frames. A zero bonus still gives 7, and the zero check below then moves on in
				// the same frame.
				step = bonus[sequence]/60/10*10 + 7;
			}
			// Holding the mouse button sets the step to the whole remainder, so this bonus
			// finishes in one frame.
			if(Input.GetMouseButton(0) == true){
				step = bonus[sequence];
			}
			long p = bonus[sequence];
			if(p > step){
				p = step;
			}
			score += p;
			// The score is capped at the eight-digit maximum that scoreCount was created with.
			if(score > 99999999){
				score = 99999999;
			}
			bonus[sequence] -= p;
			// After the first bonus this goes to MODE_COUNT_NEXT, which advances sequence and
			// steps back to MODE_COUNT. After the second bonus it skips that mode and goes
			// straight to MODE_MEDAL.
			if(bonus[sequence] == 0){
				Mode++;
				if(sequence == 1){
					Mode++;
				}
			}
			break;
		case MODE_COUNT_NEXT:
			if(ModeTimer == 0){
				sequence++;
				Mode--;
			}
			break;
		case MODE_MEDAL:
			if(ModeTimer == 0){
				// This uses the same step formula as the bonuses. For example, 250 medals give
				// 250/60 = 4, then 4/10*10 = 0, so 7 per frame.
				medalStep = SceneGameController.RoundGetMedal/60/10*10 + 7;
			}
			if(Input.GetMouseButton(0) == true){
				medalStep = SceneGameController.RoundGetMedal;
			}
			int stp = SceneGameController.RoundGetMedal;
			if(stp > medalStep){
				stp = medalStep;
			}
			medal += stp;
			medalCount.Set(medal);
			// The medal total is drained from the shared SceneGameController.RoundGetMedal, so
			// that value reads 0 once this mode ends.
			SceneGameController.RoundGetMedal -= stp;
			if(SceneGameController.RoundGetMedal == 0){
				Mode++;
			}
			break;
		case MODE_BUTTON:
			if(ModeTimer == 0f){
				OpenButton();
			}
			if(CheckPushed(0) == false){
				Mode = MODE_CLOSE;
			}
			break;
		case MODE_CLOSE:
			if(ModeTimer == 0f){
				Close();
			}
			if(windowMain.CheckTaskCompleted() == true){
				// With EntryMode 0 the window ends here with no server calls. Any other value
				// uploads play data and refreshes the ranking first.
				if(Preferences.EntryMode == 0){
					Finish();
				}else{
					Mode = MODE_SEND_PLAY_DATA;
				}
			}
			break;
		case MODE_SEND_PLAY_DATA:
			if(ModeTimer == 0){
				Loading.ForceOn();
				ServerAPIController.UserSetData();
			}
			if(ServerAPIController.Completed == true){
				ServerAPIController.PostUserSetData();
				Mode = MODE_GET_RANKING;
			}
			if((ServerAPIController.Error == true) || (ServerAPIController.TimeOut == true)){
				Mode = MODE_ERROR_SEND_PLAY;
			}
			break;
		case MODE_ERROR_SEND_PLAY:
			if(ModeTimer == 0){
				simpleDialogue = SimpleDialogue.RequestErrorDialogue();
			}
			// The dialogue reference turning null signals that it was dismissed, and the upload is
			// then sent again from the start.
			if(simpleDialogue == null){
				Mode = MODE_SEND_PLAY_DATA;
			}
			break;
		case MODE_GET_RANKING:
			if(ModeTimer == 0){
				Loading.ForceOn();
				// The friend rank is saved before the new ranking is requested, so RankingRankUp
				// can compare the old rank with the new one.
				RankingRankUp.PlayerRankOld = ServerAPIController.SACRankingFriendPlayerRank;
				ServerAPIController.RankingGetFriendData(1,0);//友達ランキングゲット
			}
			if(ServerAPIController.Completed == true){
				ServerAPIController.PostRankingGetFriendData(0);
				Loading.ForceReset();
				//リザルトでは友達のことに触れない
				Finish();
			}
			if((ServerAPIController.Error) || (ServerAPIController.TimeOut)){
				Mode = MODE_ERROR_GET_RANKING;
			}
			break;
		case MODE_ERROR_GET_RANKING:
			if(ModeTimer == 0){
				simpleDialogue = SimpleDialogue.RequestErrorDialogue();
			}
			if(simpleDialogue == null){
				Mode = MODE_GET_RANKING;
			}
			break;
		}
		
		ModePostProcess();
		
		// From MODE_INTERVAL through MODE_BUTTON the high-score check runs every frame. Sparkles
		// spawn whenever the integer part of GeneralTimer is a multiple of 10, and the width of
		// the score sparkle follows the current width of the score figure.
		if((Mode >= MODE_INTERVAL)&&(Mode <= MODE_BUTTON)){
			CheckHighScore();		
			if(((int)GeneralTimer)%10 == 0){
				EffectLight.GenerateRandom(GetPosition("score_bg"),new Vector2(scoreCount.GetWidth()*0.525f,0.3f),UserInterfaceSortingOrderParts + 100);		
				if(highScoreTitle.Enabled == true){
					EffectLight.GenerateRandom(GetPosition("score_textimg"),GetHit("score_textimg"),UserInterfaceSortingOrderParts + 100);		
				}
			}
		}
	}
	
	private void CheckHighScore(){
		// Once the title is shown the check is skipped, so the flags and the title task are set at
		// most once. score includes the bonus counted so far, so the title can appear partway
		// through the count-up.
		if(highScoreTitle.Enabled == true){
			return;
		}else{
			if(score > GameInterfaceController.HighScoreRegist){
				GameInterfaceController.HighScoreUpdated = true;
				GameInterfaceController.HighScoreUpdated2 = true;
				highScoreTitle.Enabled = true;
				highScoreTitle.AddTask(new float[]{31f,0f,24f,30f,0.2f,0f});
			}
		}
	}

	private void SetEnabled(bool enabled){
		windowMain.Enabled = enabled;
		medalCount.Enabled = enabled;
	}
	
	private void Open(){
		AddTaskSetOpenCenterWindow(windowMain);
		highScoreTitle.ChangeParent(windowMain);
	}
	
	private void OpenButton(){
		buttonRetry.Enabled = enabled;
		buttonMap.Enabled = enabled;
		AddTaskSetOpenCenterDecideButton(buttonRetry,710);
		AddTaskSetOpenCenterDecideButton(buttonMap,720);
	}
	
	private void Close(){
		AddTaskSetCloseCenterWindow(windowMain);
		AddTaskSetCloseCenterDecideButton(buttonRetry);
		AddTaskSetCloseCenterDecideButton(buttonMap);
	}
}
