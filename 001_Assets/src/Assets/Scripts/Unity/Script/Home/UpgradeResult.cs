/*
 * Result popup shown after an upgrade purchase. It shows the upgrade's icon, its name followed by
 * "ＵＰ!!", the level string from Upgrade.GetLevelString, and a level-up effect. Awake reads
 * UpgradeConfirm.ToBuyType, so that value must be set before this prefab is created. Mode 0 opens
 * the popup and starts the effect, mode 1 waits for OK (2810), and mode 999 waits for the close to
 * finish.
 */
using UnityEngine;

public class UpgradeResult : UserInterface {
	private TextureMapPartsGroup black;
	private TextureMapPartsGroup windowMain;
	private FontLetterSet windowMessage;
	private FontLetterSet levelMessage;
	private TextureMapPartsGroup buttonOk;
	private TextureMapPartsGroup effect;

	// Use this for initialization
	void Awake(){
		Initialize(false);
		InitializeMap(@"K3");

		black=MakePartsGroup(@"bg_black",@"bg_black");
		windowMain=MakePartsGroup(@"window02a",@"window02a");
		AddPartsGroup(windowMain,@"icon_L");
		// Uses the same 11+type icon index as the Upgrade list.
		ChangePartsSprite(@"icon_L",0,@"TextureParts/icon_L",11+UpgradeConfirm.ToBuyType);
		AddPartsGroup(windowMain,@"item_num_bg");
		AddPartsGroup(windowMain,@"upgrade_img");
		ConfigUpgrade upgrade=CommonController.UpgradeDefine[UpgradeConfirm.ToBuyType];
		windowMessage=AddFontLetterSet(windowMain,"\u00076"+upgrade.Name+"\u00077ＵＰ!!",GetPosition(@"K3_txt")+new Vector2(0.0f,0.0f),new Vector2(1.0f,1.0f),new Color(1.0f,1.0f,1.0f,1.0f),new Vector2(0.0f,0.0f),0.44f,true,true,UserInterfaceSortingOrderParts);
		// Reads the level at Awake time, so it shows whatever level InfoPlayer holds when the
		// popup is created.
		levelMessage=AddFontLetterSet(windowMain,Upgrade.GetLevelString(UpgradeConfirm.ToBuyType),GetPosition(@"item_num_bg")+new Vector2(0.0f,0.0f),new Vector2(1.0f,1.0f),new Color(0.5f,1.0f,1.0f,1.0f),new Vector2(0.0f,0.0f),0.44f,true,true,UserInterfaceSortingOrderParts);
		buttonOk=MakePartsGroup(@"btn_OK",@"btn_OK");

		effect=MakePartsGroup(@"turneffect",@"turneffect");
		// The effect starts fully transparent, and the tasks queued in LevelUpEffect animate it.
		effect.SetColor(new Color(1.0f,1.0f,1.0f,0.0f));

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
			if(ModeTimer==0){
				SetEnabled(true);
				LevelUpEffect(effect);
				Open();
			}
			if(windowMain.CheckTaskCompleted()){
				Mode++;
			}
			break;
		case 1:
			if(CheckPushed(2810)){
				// Close is called here on the OK press, so mode 999 only waits for the window
				// tasks to finish.
				Close();
				Mode=999;
			}
			break;
		case 999:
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
		buttonOk.Enabled=enabled;
		effect.Enabled=true;
	}

	void Open(){
		AddTaskSetOpenFade(black);
		AddTaskSetOpenCenterWindow(windowMain);
		AddTaskSetOpenCenterDecideButtonBubble(buttonOk,2810,1,1,0);
	}

	void Close(){
		AddTaskSetCloseFade(black);
		AddTaskSetCloseCenterWindow(windowMain);
		buttonOk.ChangeParent(windowMain);
	}

	/// <summary>
	/// Clears the group's tasks and queues five animation steps, which TextureMapPartsGroup runs.
	/// </summary>
	void LevelUpEffect(TextureMapPartsGroup group){
		group.InitializeTask();

		group.AddTask(new float[]{30.0f,0,30,2,0,0,2,2});
		group.AddTask(new float[]{50.0f,0,10,0,1,1,1,0,1,1,1,1});
		group.AddTask(new float[]{30.0f,-30,30,2,2,2,0,0});
		group.AddTask(new float[]{50.0f,-30,10,0,1,1,1,1,1,1,1,0});
		group.AddTask(new float[]{41.0f,0,60,0,-2,1,1});
	}
}
