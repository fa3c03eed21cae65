/*
 * Upgrade screen that lists every upgrade type with its name, level, description and a price
 * button. Awake builds all the parts from the "KADJUST" layout. Update runs a mode machine: 0
 * opens, 1 waits for a press, 100 shows the out-of-medal dialog, 810 and 811 show the medal and
 * crystal shops, 200 confirms, 300 shows the result, and 999 closes. Each child dialog is a
 * separate prefab. This screen waits until the child's reference becomes null, which happens once
 * the object is destroyed, and then reads which button code was pushed. Prices and level texts are
 * refreshed from Preferences.InfoPlayer when the screen opens and after an upgrade result.
 */
using UnityEngine;

public class Upgrade : UserInterface {
	OutOfCrystal outOfCrystal;
	CrystalShop crystalShop;
	OutOfMedal outOfMedal;
	MedalShop medalShop;

	private UpgradeConfirm upgradeConfirm;
	private UpgradeResult upgradeResult;

	private TextureMapPartsGroup black;
	private TextureMapPartsGroup headLine;
	private TextureMapPartsGroup windowMain;
	private TextureMapPartsGroup buttonClose;

	private FontLetterSet[] upgradeName=new FontLetterSet[(int)CommonController.UpgradeType.Count];
	private FontLetterSet[] upgradeLevel=new FontLetterSet[(int)CommonController.UpgradeType.Count];
	private FontLetterSet[] upgradeInstruction=new FontLetterSet[(int)CommonController.UpgradeType.Count];
	private FigureSet2[] upgradePriceFigure=new FigureSet2[(int)CommonController.UpgradeType.Count];
	private FontLetterSet[] upgradeLevelMax=new FontLetterSet[(int)CommonController.UpgradeType.Count];
	private TextureMapPartsGroup[] buttonSelect=new TextureMapPartsGroup[(int)CommonController.UpgradeType.Count];

	private int[] upgradePrice=new int[(int)CommonController.UpgradeType.Count];

	/// <summary>
	/// Offsets of the row parts relative to K_base, measured on the first row and reused for every
	/// row; they are overwritten on each Awake.
	/// </summary>
	public static Vector2 OffsetUpgradeIcon;
	public static Vector2 OffsetUpgradeName;
	public static Vector2 OffsetUpgradeLevel;
	public static Vector2 OffsetUpgradeInstruction;

	// Use this for initialization
	void Awake(){
		Initialize(false);
		InitializeMap(@"KADJUST");

		black=MakePartsGroup(@"bg_black",@"bg_black");
		headLine=MakePartsGroup(@"title_base",@"title_base");
		AddPartsGroup(headLine,@"title_upgrade");

		Vector2 position=GetPosition(@"K_base");
		OffsetUpgradeIcon=GetPosition(@"icon_L")-position;
		OffsetUpgradeName=GetPosition(@"K_title01")-position;
		OffsetUpgradeLevel=GetPositionTopLeft(@"K_text01")-position;
		// The instruction text is moved 0.05 up from its layout corner.
		OffsetUpgradeInstruction=GetPositionTopLeft(@"K_text02")-position+new Vector2(0.0f,0.05f);
		windowMain=MakePartsGroup(@"window09",@"window09");
		for(int i=0;i<(int)CommonController.UpgradeType.Count;i++){
			ConfigUpgrade upgrade=CommonController.UpgradeDefine[i];

			upgradePrice[i]=Preferences.InfoPlayer.GetUpgradePrice(i);

			AddPartsGroup(windowMain,@"K_base",i);
			AddPartsGroup(windowMain,@"icon_L",i);
			// The icon sprite index is 11+i, the same mapping UpgradeResult uses with
			// 11+ToBuyType.
			ChangePartsSprite(@"icon_L",i,@"TextureParts/icon_L",11+i);

			position=GetPosition(@"K_base",i);

			upgradeName[i]=AddFontLetterSet(windowMain,upgrade.Name,position+OffsetUpgradeName,new Vector2(0.9f,0.9f),new Color(1.0f,0.85f,0.18f,1.0f),new Vector2(0.0f,0.0f),0.44f,true,true,UserInterfaceSortingOrderParts);
			upgradeLevel[i]=AddFontLetterSet(windowMain,GetLevelString(i),position+OffsetUpgradeLevel,new Vector2(0.8f,0.8f),new Color(0.5f,1.0f,1.0f,1.0f),new Vector2(0.0f,0.0f),0.44f,false,false,UserInterfaceSortingOrderParts);
			upgradeInstruction[i]=AddFontLetterSet(windowMain,upgrade.Instruction,position+OffsetUpgradeInstruction,new Vector2(0.7f,0.7f),new Color(1.0f,1.0f,1.0f,1.0f),new Vector2(0.0f,0.0f),0.22f,false,false,UserInterfaceSortingOrderParts);

			buttonSelect[i]=MakePartsGroup(@"btn_blank",i,@"btn_blank",i,@"icon_S",i);
			ChangePartsSprite(@"icon_S",i,@"TextureParts/icon_S",0);
			upgradePriceFigure[i]=AddFigureSet2(buttonSelect[i],upgradePrice[i],999999,upgradePrice[i],5,@"{0:#,0}",true,GetPosition(@"btn_blank",i)+new Vector2(0.2f,0.0f),UserInterfaceSortingOrderParts);
			// Starts as a blank placeholder; UpdateMessages fills it for upgrades at max level.
			upgradeLevelMax[i]=AddFontLetterSet(windowMain,@" ",GetPosition(@"btn_blank",i)+new Vector2(-0.28f,0.00f),new Vector2(0.8f,0.8f),new Color(1.0f,0.3f,0.3f,1.0f),new Vector2(0.0f,0.0f),0.00f,true,true,UserInterfaceSortingOrderParts);
		}

		buttonClose=MakePartsGroup(@"btn_close",@"btn_close");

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
			// ModeTimer==0 is the first-frame check for each mode.
			if(ModeTimer==0){
				SetEnabled(true);
				Open();
				UpdateMessages();
			}
			if(windowMain.CheckTaskCompleted()){
				Mode++;
			}
			break;
		case 1:
			if(ModeTimer==0){
				ResetPushed();
			}
			// 2610 is the close button code given in Open, and rows use 2620+i.
			if(CheckPushed(2610)){
				Mode=999;
			}
			for(int i=0;i<(int)CommonController.UpgradeType.Count;i++){
				if(CheckPushed(2620+i)){
					// A row at max level ignores the press and clears the pushed state.
					if(Preferences.InfoPlayer.GetUpgradeLevel(i)==Preferences.InfoPlayer.GetUpgradeLevelMax(i)){
						//already at max level
						ResetPushed();
					}
					else if(Preferences.InfoPlayer.Get_Medal()<upgradePrice[i]){
						//medal shortage

						Mode=100;
					}
					else{
						// Set before Instantiate because UpgradeConfirm's Awake, which runs during
						// instantiation, reads these statics.
						UpgradeConfirm.ToBuyType=i;
						UpgradeConfirm.ToBuyPrice=upgradePrice[i];
						GameObject ucfObject=(GameObject)GameObject.Instantiate(Resources.Load(@"Prefab/UpgradeConfirmPrefab"));
						upgradeConfirm=ucfObject.GetComponent<UpgradeConfirm>();
						Mode=200;
					}
				}
			}
			break;
		case 100:
			if(ModeTimer==0){
				GameObject goomObject=(GameObject)GameObject.Instantiate(Resources.Load(@"Prefab/OutOfMedalPrefab"));
				outOfMedal=goomObject.GetComponent<OutOfMedal>();
			}
			if(outOfMedal==null){
				// Codes 3510 and 3520 come from the out-of-medal dialog: 3510 returns to the list
				// and 3520 opens the medal shop.
				if(CheckPushed(3510)){
					Mode=1;
				}
				if(CheckPushed(3520)){
					Mode=810;
				}
			}
			break;
		case 200:
			if(upgradeConfirm==null){
				if(CheckPushed(2710)){
					Mode=1;
				}
				// Opens the result only after the confirm object is gone and its OK code (2720)
				// was pushed.
				if(CheckPushed(2720)){
					GameObject urObject=(GameObject)GameObject.Instantiate(Resources.Load(@"Prefab/UpgradeResultPrefab"));
					upgradeResult=urObject.GetComponent<UpgradeResult>();
					Mode=300;
				}
			}
			break;
		case 300:
			if(upgradeResult==null){
				if(CheckPushed(2810)){
					// Reloads levels and prices so the list shows the new values.
					UpdateMessages();
					Mode=1;
				}
			}
			break;
		case 800:
			if(ModeTimer==0){
				GameObject gsObject=(GameObject)GameObject.Instantiate(Resources.Load(@"Prefab/CrystalShopPrefab"));
				crystalShop=gsObject.GetComponent<CrystalShop>();
			}
			if(crystalShop==null){
				if(CheckPushed(3710)){
					Mode=1;
				}
				if(CheckPushed(3810)){
					Mode=1;
				}
			}
			break;
		case 810:
			if(ModeTimer==0){
				GameObject msObject=(GameObject)GameObject.Instantiate(Resources.Load(@"Prefab/MedalShopPrefab"));
				medalShop=msObject.GetComponent<MedalShop>();
			}
			if(medalShop==null){
				if(CheckPushed(3910)){
					Mode=1;
				}
				if(CheckPushed(4110)){
					Mode=1;
				}
				// 3420 from the medal shop opens the crystal shop in mode 811, which returns to
				// 810 when that shop closes.
				if(CheckPushed(3420)){
					Mode++;
				}
			}
			break;
		case 811:
			if(ModeTimer==0){

				GameObject gsObject=(GameObject)GameObject.Instantiate(Resources.Load(@"Prefab/CrystalShopPrefab"));
				crystalShop=gsObject.GetComponent<CrystalShop>();
			}
			if(crystalShop==null){
				if(CheckPushed(3710)){
					Mode--;
				}
				if(CheckPushed(3810)){
					Mode--;
				}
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
		headLine.Enabled=enabled;
		windowMain.Enabled=enabled;
		buttonClose.Enabled=enabled;

		for(int i=0;i<(int)CommonController.UpgradeType.Count;i++){
			buttonSelect[i].Enabled=enabled;
			upgradeLevelMax[i].Enabled=enabled;
			upgradeLevelMax[i].SetRendererEnabled();
		}
	}

	void UpdateMessages(){
		for(int i=0;i<(int)CommonController.UpgradeType.Count;i++){
			upgradeLevel[i].Change(GetLevelString(i));

			ConfigUpgrade upgrade=CommonController.UpgradeDefine[i];

			upgradePrice[i]=Preferences.InfoPlayer.GetUpgradePrice(i);
			upgradePriceFigure[i].Set(upgradePrice[i]);

			// A maxed row disables its button, makes the price transparent and shows the max-level
			// text.
			if(Preferences.InfoPlayer.GetUpgradeLevel(i)==Preferences.InfoPlayer.GetUpgradeLevelMax(i)){
				buttonSelect[i].Enabled=false;
				buttonSelect[i].Pushable=0;
				upgradePriceFigure[i].SetColor(new Color(1.0f,1.0f,1.0f,0.0f));
				upgradeLevelMax[i].Change(@"これ以上アップグレードできません。");
			}
			else{
				buttonSelect[i].Enabled=true;
				buttonSelect[i].Pushable=1;
				upgradePriceFigure[i].SetColor(new Color(1.0f,1.0f,1.0f,1.0f));
				upgradeLevelMax[i].Change(@" ");
			}
		}
	}

	/// <summary>
	/// For example, level 3 with a maximum of 10 gives "Lv.3 / 10".
	/// </summary>
	public static string GetLevelString(int upgradeType){
		return @"Lv."+Preferences.InfoPlayer.GetUpgradeLevel(upgradeType) + @" / " + Preferences.InfoPlayer.GetUpgradeLevelMax(upgradeType);
	}

	void Open(){
		AddTaskSetOpenFade(black);
		AddTaskSetOpenUpperWindow(headLine);
		AddTaskSetOpenCenterWindow(windowMain);
		AddTaskSetOpenRightCancelButton(buttonClose,2610,1,1,0);
		for(int i=0;i<(int)CommonController.UpgradeType.Count;i++){
			// Each row button gets code 2620+i, which mode 1 matches.
			AddTaskSetOpenCenterDecideButtonBubble(buttonSelect[i],2620+i,1,1,0);
		}
	}

	void Close(){
		AddTaskSetCloseFade(black);
		AddTaskSetCloseUpperWindow(headLine);
		AddTaskSetCloseCenterWindow(windowMain);
		AddTaskSetCloseRightCancelButton(buttonClose);
		for(int i=0;i<(int)CommonController.UpgradeType.Count;i++){
			AddTaskSetCloseCenterDecideButton(buttonSelect[i]);
		}
	}
}
