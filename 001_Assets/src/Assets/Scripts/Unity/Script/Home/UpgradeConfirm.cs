/*
 * Confirm dialog for buying the upgrade ToBuyType at ToBuyPrice. The caller must set both statics
 * before instantiating, because Awake reads them. Mode 1 waits for cancel (2710) or OK (2720).
 * Mode 2 sends the purchase request. On completion it calls PostCoinBuyUpgradeItem and closes; on
 * an error or timeout, mode 3 shows an error dialog and then goes back to mode 2, which sends the
 * request again.
 */
using UnityEngine;
using System.Collections.Generic;

public class UpgradeConfirm : UserInterface {
	public static int ToBuyType;
	public static int ToBuyPrice;
	
	private TextureMapPartsGroup black;
	private TextureMapPartsGroup windowMain;
	private FontLetterSet windowMessage;
	private FontLetterSet upgradePriceMessage;
	private TextureMapPartsGroup buttonClose;
	private TextureMapPartsGroup buttonOk;

	private SimpleDialogue simpleDialogue;

	// Use this for initialization
	void Awake(){
		Initialize(false);
		InitializeMap(@"K2");

		black=MakePartsGroup(@"bg_black",@"bg_black");
		ConfigUpgrade upgrade=CommonController.UpgradeDefine[ToBuyType];
		windowMain=MakePartsGroup(@"window01b",@"window01b");
		AddPartsGroup(windowMain,@"item_num_bg");
		AddPartsGroup(windowMain,@"icon_S");
		MovePosition(@"icon_S",new Vector2(0.2f,0.0f));
		ChangePartsSprite(@"icon_S",0,@"TextureParts/icon_S",0);
		windowMessage=AddFontLetterSet(windowMain,"\u00076"+upgrade.Name+"\u00077を\nアップグレードしますか？",new Vector2(0.0f,0.65f),new Vector2(1.1f,1.1f),new Color(1.0f,1.0f,1.0f,1.0f),new Vector2(0.0f,0.0f),0.44f,true,true,UserInterfaceSortingOrderParts);
		// Formatted with group separators, so 12000 shows as "12,000" under an English culture.
		upgradePriceMessage=AddFontLetterSet(windowMain,string.Format(@"{0:#,0}",ToBuyPrice),GetPosition(@"num")+new Vector2(0.0f,0.0f),new Vector2(1.1f,1.1f),new Color(1.0f,1.0f,1.0f,1.0f),new Vector2(0.0f,0.0f),0.44f,true,true,UserInterfaceSortingOrderParts);
		buttonClose=MakePartsGroup(@"close_btn",@"close_btn");
		buttonOk=MakePartsGroup(@"btn_OK",@"btn_OK");

		CleanUp();
	}
	
	void Start(){
	}

	void Update(){
		if(ModePreProcess()){
			return;
		}

		switch(Mode){
		case 0:
			if(ModeTimer==0.0f){
				SetEnabled(true);
				Open();
			}
			if(windowMain.CheckTaskCompleted()){
				Mode++;
			}
			break;
		case 1:
			if(CheckPushed(2710)){
				Mode=999;
			}
			if(CheckPushed(2720)){
				Mode++;
			}
			break;
		case 2:
			if(ModeTimer==0.0f){
				List<string> param=new List<string>();
				// The upgrade type is sent as its decimal string.
				param.Add(string.Empty+ToBuyType);
				ServerAPIController.CoinBuyUpgradeItem(Preferences.InfoPlayer.Get_LineMid(),param);
			}
			if(ServerAPIController.Completed){
				ServerAPIController.PostCoinBuyUpgradeItem();
				Mode=999;
			}
			if(ServerAPIController.Error || ServerAPIController.TimeOut){
				Mode++;
			}
			break;
		case 3:
			if(ModeTimer==0.0f){
				simpleDialogue=SimpleDialogue.RequestErrorDialogue();
			}
			if(simpleDialogue==null){
				// Going back to mode 2 resets its first frame, so the request is sent again.
				Mode-=1;
			}
			break;
		case 999:
			if(ModeTimer==0){
				Close();
			}
			if(windowMain.CheckTaskCompleted()){
				Finish();
			}
			break;
		}

		ModePostProcess();
	}

	void SetEnabled(bool enabled){
		black.Enabled=enabled;
		windowMain.Enabled=enabled;
		buttonClose.Enabled=enabled;
		buttonOk.Enabled=enabled;
	}

	void Open(){
		AddTaskSetOpenFade(black);
		AddTaskSetOpenCenterWindow(windowMain);
		AddTaskSetOpenCenterCancelButton(buttonClose,2710,1,1,0);
		AddTaskSetOpenCenterDecideButtonBubble(buttonOk,2720,1,1,0);
	}

	void Close(){
		AddTaskSetCloseFade(black);
		AddTaskSetCloseCenterWindow(windowMain);
		// The buttons are moved under windowMain so they close with it instead of running their
		// own close tasks.
		buttonClose.ChangeParent(windowMain);
		buttonOk.ChangeParent(windowMain);
	}
}
