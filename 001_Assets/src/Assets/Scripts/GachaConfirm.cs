/*
 * Confirms a normal or premium gacha draw. InitializeWindow shows the price, or a free label, for
 * the gacha in GachaId and stores that price in MedalPrice or CrystalPrice, while Update steps a
 * state machine keyed by mode numbers. Pressing start compares the price with the player's
 * crystals and then medals: a shortfall leads to an out-of-crystal or out-of-medal dialogue and
 * from there to a shop; otherwise the draw is requested from the server. With SkipConfirm set,
 * Awake jumps to mode 900, which may first upload the tutorial level, and no window is built.
 * Failed requests show an error dialogue and are retried once it closes.
 */
using UnityEngine;

using System;

public class GachaConfirm : UserInterface
{
	public const int GachaIdNormal = 1;
	public const int GachaIdPremium = 2;
	public static int GachaId = GachaIdNormal;
	public static string GachaProductId = "avsi_gacha_normal";
	public static bool SkipConfirm = false;
	public static int MedalPrice = 0;
	public static int CrystalPrice = 0;

	private int paddleKindOnCancel = 0;

	private TextureMapPartsGroup black = null;
	private TextureMapPartsGroup windowMain = null;
	private FontLetterSet windowMessage = null;
	private FontLetterSet countMessage = null;
	private TextureMapPartsGroup buttonClose = null;
	private TextureMapPartsGroup buttonQuestion = null;
	private TextureMapPartsGroup buttonOk = null;
	private TextureMapPartsGroup buttonRank = null;

	private OutOfCrystal outOfCrystal = null;
	private CrystalShop crystalShop = null;
	private OutOfMedal outOfMedal = null;
	private MedalShop medalShop = null;
	private SimpleDialogue simpleDialogue = null;

	private void Awake()
	{
		Initialize(true);
		// Skipping to 900 means mode 0 never runs, so no window parts are created.
		if(SkipConfirm){SetMode(900);}
	}
	
	private void Start()
	{
	}
	
	private void Update()
	{ 
		// Nothing else runs for the frame when ModePreProcess returns true.
		if(ModePreProcess()) return;

		switch(Mode)
		{
		case 0: //Make window parts
			if(ModeTimer == 0)
			{
				InitializeWindow();
				SetEnabled(true);
				Open();
			}
			if(windowMain.CheckTaskCompleted())
			{
				Mode++;
			}
			break;

		case 1: //Standby
			if(ModeTimer == 0)
			{
				ResetPushed();
			}
			if(CheckPushed(3210))//Close window button
			{
				Mode = 999;
			}
			if(CheckPushed(3220))//Question button
			{
				// A LinePhase of "REAL" picks the production help page and any other value picks
				// the test page; the push is reset afterwards so standby keeps waiting.
				if(ServerAPIController.LinePhase == "REAL")
				{
					Application.OpenURL("https://help2.line.me/LGAKI/android/categoryId/10002900/sp?lang=ja");
				}
				else
				{
					Application.OpenURL("https://help2.line-beta.me/LGAKI/android/categoryId/10003037/sp?lang=ja");
				}
				ResetPushed();
			}
			if(CheckPushed(3230))//Start button
			{
				// Crystals are checked before medals. For a known gacha only one price can be
				// nonzero, and both are 0 for a free draw, so a free draw passes both checks. For
				// example, a premium price of 300 with 250 crystals opens the out-of-crystal
				// dialogue.
				if(CrystalPrice > Preferences.InfoPlayer.Get_Crystal())
				{
					Mode = 100;
				}
				else if(MedalPrice > Preferences.InfoPlayer.Get_Medal())
				{
					Mode = 200;
				}
				else
				{
					Mode = 902;
				}
			}
			if(CheckPushed(3240))//Rank button
			{
				if(ServerAPIController.LinePhase == "REAL")
				{
					Application.OpenURL("https://help2.line.me/LGAKI/android/sp?contentId=10014763&lang=ja");
				}
				else
				{
					Application.OpenURL("https://help2.line-beta.me/LGAKI/android/sp?contentId=10006119&lang=ja");
				}
				ResetPushed();
			}
			break;
		case 100:
			if(ModeTimer == 0)
			{
				GameObject gameObject = GameObject.Instantiate(Resources.Load("Prefab/OutOfCrystalPrefab")) as GameObject;
				outOfCrystal = gameObject.GetComponent<OutOfCrystal>();
			}
			// Once the dialogue is gone, push 3410 returns to standby and 3420 opens the crystal
			// shop.
			if(outOfCrystal == null)
			{
				if(CheckPushed(3410))
				{
					Mode = 1;
				}
				if(CheckPushed(3420))
				{
					Mode = 800;
				}
			}
			break;
		case 200:
			if(ModeTimer == 0)
			{
				GameObject gameObject = GameObject.Instantiate(Resources.Load("Prefab/OutOfMedalPrefab")) as GameObject;
				outOfMedal = gameObject.GetComponent<OutOfMedal>();
			}
			// Once the dialogue is gone, push 3510 returns to standby and 3520 opens the medal
			// shop.
			if(outOfMedal == null)
			{
				if(CheckPushed(3510))
				{
					Mode = 1;
				}
				if(CheckPushed(3520))
				{
					Mode = 810;
				}
			}
			break;
		case 800:
			if(ModeTimer == 0)
			{
				GameObject gameObject = GameObject.Instantiate(Resources.Load("Prefab/CrystalShopPrefab")) as GameObject;
				crystalShop = gameObject.GetComponent<CrystalShop>();
			}
			if(crystalShop == null)
			{
				if(CheckPushed(3710))
				{
					Mode = 1;
				}
				if(CheckPushed(3810))
				{
					Mode = 1;
				}
			}
			break;
		case 810:
			if(ModeTimer == 0)
			{
				GameObject gameObject = GameObject.Instantiate(Resources.Load("Prefab/MedalShopPrefab")) as GameObject;
				medalShop = gameObject.GetComponent<MedalShop>();
			}
			// From the medal shop, 3910 or 4110 go back to standby, while 3420 opens a crystal
			// shop in mode 811 that returns here when it is closed.
			if(medalShop == null)
			{
				if(CheckPushed(3910))
				{
					Mode = 1;
				}
				if(CheckPushed(4110))
				{
					Mode = 1;
				}
				if(CheckPushed(3420))
				{
					Mode++;
				}
			}
			break;
		case 811:
			if(ModeTimer == 0)
			{
				GameObject gameObject = GameObject.Instantiate(Resources.Load("Prefab/CrystalShopPrefab")) as GameObject;
				crystalShop = gameObject.GetComponent<CrystalShop>();
			}
			if(crystalShop == null)
			{
				if(CheckPushed(3710))
				{
					Mode = Mode - 1;
				}
				if(CheckPushed(3810))
				{
					Mode = Mode - 1;
				}
			}
			break;

		case 900: //Load from Server
			if(ModeTimer == 0)
			{
				// Only tutorial level 2 is raised to 3 and uploaded. Any other level skips
				// straight to the draw request in 902, returning before ModePostProcess runs.
				if(Preferences.InfoPlayer.Get_TutorialLevel() == 2)
				{
					Preferences.InfoPlayer.Set_TutorialLevel(3);
					Loading.ForceOn();
					ServerAPIController.UserSetData();
				}
				else
				{
					Mode = Mode + 2;
					return;
				}
			}
			if(ServerAPIController.Completed)
			{
				ServerAPIController.PostUserSetData();
				// Success skips error state 901.
				Mode = Mode + 2;
			}
			if(ServerAPIController.Error || ServerAPIController.TimeOut)
			{
				Mode++;
			}
			break;

		case 901: //Error Dialogue
			if(ModeTimer == 0)
			{
				simpleDialogue = SimpleDialogue.RequestErrorDialogue();
			}
			if(simpleDialogue == null)
			{
				Mode = Mode - 1;
			}
			break;

		case 902: //Load from Server
			if(ModeTimer == 0)
			{
				Loading.ForceOn();
				// The equipped paddle is saved before the request and set again after
				// PostGachaGetData, so the paddle equipped before the draw is the one left
				// equipped.
				paddleKindOnCancel = Preferences.InfoPlayer.Get_PaddleEquipped();
				ServerAPIController.GachaGetData(GachaId);
			}
			if(ServerAPIController.Completed)
			{
				ServerAPIController.PostGachaGetData();
				Preferences.InfoPlayer.Set_PaddleEquipped(paddleKindOnCancel);
				Mode = 999;
			}
			else if (ServerAPIController.ErrorCode == 50001)
			{
				Mode = 904;
			}
			else if(ServerAPIController.Error || ServerAPIController.TimeOut)
			{
				Mode++;
			}
			break;

		case 903: //Error Dialogue
			if(ModeTimer == 0)
			{
				simpleDialogue = SimpleDialogue.RequestErrorDialogue();
			}
			if(simpleDialogue == null)
			{
				Mode = Mode - 1;
			}
			break;

		case 904: //Get Nothing Amount Error Dialogue
			if(ModeTimer == 0)
			{
				Loading.ForceReset();

				// テキスト調整
				SimpleDialogue.Type = 1;
				SimpleDialogue.Message = "このガチャの獲得可能キャラクターが\n全てマスター状態のため\nガチャを購入できません。";

				// Type and Message are static and are set before the prefab is instantiated.
				GameObject gameObject = GameObject.Instantiate(Resources.Load("Prefab/SimpleDialoguePrefab")) as GameObject;
				simpleDialogue = gameObject.GetComponent<SimpleDialogue>();
			}
			if(simpleDialogue == null)
			{
				Mode = 999;
			}
			break;

		case 999: //Close window
			if(ModeTimer == 0)
			{
				Loading.ForceReset();
			}
			// With SkipConfirm no window was built, so the object finishes at once instead of
			// running the close animation.
			if(SkipConfirm)
			{
				Finish();
			}
			else
			{
				if(ModeTimer == 0)
				{
					Close();
				}
				if(windowMain.CheckTaskCompleted())
				{
					Finish();
				}
			}
			break;
		}
		ModePostProcess();
	}

	/// <summary>
	/// Builds the window from texture map J2B. The price and count text depend on GachaId and on
	/// the player's draw count for that gacha.
	/// </summary>
	private void InitializeWindow()
	{
		InitializeMap("J2B");

		black = MakePartsGroup("bg_black", "bg_black");
		windowMain = MakePartsGroup("window02b", "window02b");
		AddPartsGroup(windowMain, "item_num_bg");
		AddPartsGroup(windowMain, "crystal_icon_01");

		Vector2 messageCountPosition = new Vector2(0.0f, -0.16f);
		// The count background and its icon are moved down together by 0.16.
		MovePosition("item_num_bg", 0, messageCountPosition);
		MovePosition("crystal_icon_01", 0, messageCountPosition);

		string message = string.Empty;
		string count = string.Empty;
		Vector2 deviation = new Vector2();

		// Both prices are reset so that only the shown gacha's price takes part in the standby
		// checks. An unknown GachaId leaves both prices at 0 and both texts empty.
		MedalPrice = CrystalPrice = 0;
		switch(GachaId)
		{
		case GachaIdNormal:
			GachaProductId = "avsi_gacha_normal";
			ChangePartsSprite("set_character", 0, CommonController.LoadSprite("gachaad_normal"));
			ChangePartsSprite("crystal_icon_01", 0, "TextureParts/icon_S", 0);
			message = "ノーマルガチャを回しますか？";
			// A draw count of 0 shows a fixed label instead of a price and leaves MedalPrice at 0.
			if(Preferences.InfoPlayer.Get_NormalGachaCount() == 0)
			{
				count = "無料";
				deviation = new Vector2(0.2f, -0.16f);
				MovePosition("crystal_icon_01", 0, new Vector2(0.1f, 0.0f));
			}
			else
			{
				// A later normal draw costs medals, taken from ItemPrice2 of entry 30 in
				// ItemListDefine.
				ConfigItemList itemList = CommonController.ItemListDefine[30];
				MedalPrice = itemList.ItemPrice2;
				count = string.Empty + MedalPrice;
				deviation = new Vector2(0.1f, -0.16f);
				MovePosition("crystal_icon_01", 0, new Vector2(0.0f, 0.0f));
			}
			break;
		case GachaIdPremium:
			GachaProductId = "avsi_gacha_rare";
			ChangePartsSprite("set_character", 0, CommonController.LoadSprite("gachaad_premium"));
			ChangePartsSprite("crystal_icon_01", 0, "TextureParts/icon_S", 1);
			message = "プレミアムガチャを回しますか？";
			if(Preferences.InfoPlayer.Get_PremiumGachaCount() == 0)
			{
				count = "無料";
				deviation = new Vector2(0.20f, -0.16f);
				MovePosition("crystal_icon_01", 0, new Vector2(0.1f, 0.0f));
			}
			else
			{
				// A later premium draw costs crystals, taken from ItemPrice1 of entry 29.
				ConfigItemList itemList = CommonController.ItemListDefine[29];
				CrystalPrice = itemList.ItemPrice1;
				count = string.Empty + CrystalPrice;
				deviation = new Vector2(0.25f, -0.16f);
				MovePosition("crystal_icon_01", 0, new Vector2(0.15f, 0.0f));
			}
			break;
		}
		windowMessage = AddFontLetterSet(windowMain, message, new Vector2(0.0f, -1.13f), new Vector2(1.1f, 1.1f), new Color(1f, 1f, 1f, 1f), new Vector2(0f, 0f), 0.44f, true, true, UserInterfaceSortingOrderParts, 0);
		// The count text sits at item_num_bg shifted by (-0.2, 0) plus deviation; for a paid
		// premium draw that is (0.05, -0.16) from item_num_bg.
		countMessage = AddFontLetterSet(windowMain, count, GetPosition("item_num_bg") + new Vector2(-0.2f, 0.0f) + deviation, new Vector2(1.1f, 1.1f), new Color(1f, 1f, 1f, 1f), new Vector2(0f, 0f), 0f, false, true, UserInterfaceSortingOrderParts, 0);

		buttonClose = MakePartsGroup("close_btn", "close_btn");
		buttonQuestion = MakePartsGroup("btn_Q", "btn_Q");
		buttonOk = MakePartsGroup("btn_OK", "btn_OK");
		buttonRank = MakePartsGroup("set_character", "set_character");
		// The banner sprite doubles as the rank button and gets its own hit size.
		buttonRank.Hit = new Vector2(1.89f, 0.99f);
		CleanUp();
	}

	private void SetEnabled(bool enabled)
	{
		black.Enabled = enabled;
		windowMain.Enabled = enabled;
		buttonClose.Enabled = enabled;
		buttonQuestion.Enabled = enabled;
		buttonOk.Enabled = enabled;
		buttonRank.Enabled = enabled;
	}

	private void Open()
	{
		AddTaskSetOpenFade(black);
		AddTaskSetOpenCenterWindow(windowMain);

		AddTaskSetOpenCenterCancelButton(buttonClose, 3210);
		AddTaskSetOpenCenterDecideButton(buttonQuestion, 3220);
		AddTaskSetOpenCenterDecideButtonBubble(buttonOk, 3230);
		AddTaskSetOpenCenterDecideButtonDirect2(buttonRank, 3240);
	}

	private void Close()
	{
		// The buttons are reparented under windowMain because only the fade and the window get
		// close tasks, so the buttons leave together with the window.
		buttonOk.ChangeParent(windowMain);
		buttonQuestion.ChangeParent(windowMain);

		AddTaskSetCloseFade(black);
		AddTaskSetCloseCenterWindow(windowMain);

		buttonClose.ChangeParent(windowMain);
		buttonRank.ChangeParent(windowMain);
	}
}
