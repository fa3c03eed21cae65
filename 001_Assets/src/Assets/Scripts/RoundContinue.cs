/*
 * Runs the continue dialog shown after a failed round: it shows the crystal balance, progress
 * toward the round's clear target and the continue price, then steps through a per-frame mode
 * machine in Update. Awake builds every part once and hides them with CleanUp. Mode 0 enables and
 * opens the parts, and mode 1 waits for pushes 110 (close), 120 (plus) and 130 (continue). A
 * continue goes to the out-of-crystal dialog, to a free path that saves a flag to the server, or
 * to a paid path that calls the coin purchase API. Error dialogs resend the failed request, and
 * every path ends in mode 999, which closes and finishes the object.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoundContinue : UserInterface
{
	/// <summary>
	/// Lowest bit of the player's continue count. While it is clear the next continue costs
	/// nothing, and mode 996 sets it.
	/// </summary>
	private const int isFreeFilter = 1;
	private const float machineOffset = 0.4f;

	OutOfCrystal outOfCrystal;
	CrystalShop crystalShop;
	CrystalChargeResult crystalChargeResult;
	SimpleDialogue simpleDialogue;
	
	TextureMapPartsGroup black;
	TextureMapPartsGroup windowMain;
	TextureMapPartsGroup machine0;
	TextureMapPartsGroup machine1;
	
	/// <summary>
	/// Decided once in Awake. continueCrystal is 0 when free and
	/// CommonController.CrystalPerContinue otherwise; both the price display and the balance check
	/// in mode 1 use it.
	/// </summary>
	bool isFree;
	int continueCrystal;
	FontLetterSet continueMessage0;
	FontLetterSet continueMessage1;		
	TextureMapPartsGroup buttonClose;
	TextureMapPartsGroup buttonPlus;
	TextureMapPartsGroup buttonContinue;
	TextureMapPartsGroup buttonContinueOn;
	FigureSet2 crystalCount;
	FigureSet2 crystalPrice;
	
	FigureSet2 targetInformation;
	
	// 演出用
	bool continueOnPlayed;
	
	public RoundContinue()
	{
	}
	
	void Awake()
	{
		Initialize(false);
		
		InitializeMap("V");
		
		black = MakePartsGroup("bg_black", "bg_black");
		windowMain = MakePartsGroup("window06b", "window06b");
		AddPartsGroup(windowMain, "continue_bg02", "V2_title");
		AddPartsGroup(windowMain, "continue_target_bg");
		AddPartsGroup(windowMain, "status_base01", "icon_S", 1);
		ChangePartsSprite("icon_S", 1, "TextureParts/icon_S", 1);
		crystalCount = AddFigureSet2(windowMain, Preferences.InfoPlayer.Get_Crystal(), 9999, 1, 0, "{0:#,0}", false,
			GetPosition("icon_sale") + new Vector2(0.38f, 0.28f), UserInterfaceSortingOrderParts);
		continueMessage0 = AddFontLetterSet(windowMain, "タイムを　　　　追加\nして続けましょう！", GetPosition("V2_text") + new Vector2(0.0f, 0.0f), new Vector2(1.1f, 1.1f), new Color(1.0f, 1.0f, 1.0f, 1.0f), new Vector2(0.0f, 0.0f), 0.44f, true, true, UserInterfaceSortingOrderParts);
		continueMessage1 = AddFontLetterSet(windowMain, CommonController.ContinueShieldRecover + "秒", GetPosition("number_continue_time", 1) + new Vector2(0.08f, 0.02f), new Vector2(1.56f, 1.56f), new Color(1.0f, 0.75f, 0.0f, 1.0f), new Vector2(0.0f, 0.0f), 0.44f, true, true, UserInterfaceSortingOrderParts);
		// Both stay 0 when the clear type matches none of the cases below.
		int target = 0;							// 目標数値/NORMA
		int value = 0;							// 現在の数値/VALUE
		// Picks the target icon and the progress pair from slot 0 of the round's clear types. The
		// boss case shows 0/1 or 1/1.
		switch(SceneGameController.RoundClearType[0])
		{
		case 1:									// 落下させたお邪魔ブロック数
			AddPartsGroup(windowMain, "continue_target_icon01");
			value = SceneGameController.RoundInvaderVanishCountFiltered[0];
			target = SceneGameController.RoundClearInvaderCountNorma;
			break;
		case 2:									// 消去したブロック数
			AddPartsGroup(windowMain, "continue_target_icon04");
			value = SceneGameController.RoundBlockVanishCountFiltered[0];
			target = SceneGameController.RoundClearBlockCountNorma;
			break;
		case 3:									// ボスを倒せ
			AddPartsGroup(windowMain, "continue_target_icon01");
			if(SceneGameController.RoundClearBossDefeated == false)			// 倒してない
			{
				value = 0;
			}
			else															// 倒した
			{
				value = 1;
			}
			target = 1;
			break;
		case 4:									// イベント【バースデー】クリア条件：「コアをぶっこわせ」
			AddPartsGroup(windowMain, "continue_target_icon03");
			value = SceneGameController.RoundCoreVanishCount;
			target = SceneGameController.RoundClearCoreCountNorma;
			break;
		}
		if(value != -1)
		{
			// Shows value and target as one pair, so 12 of 30 blocks reads "12/30".
			targetInformation = AddFigureSet2(windowMain, value, 99999999, 99999999, target, 9, "{0:#,0}/{1:#,0}", true,
				GetPosition("continue_target_bg") + new Vector2(0.28f, -0.07f), UserInterfaceSortingOrderParts);
		}
		machine0 = MakePartsGroup("mecha_back_left", "mecha_back_left");
		AddPartsGroup(machine0, "mecha_front_left");
		machine1 = MakePartsGroup("mecha_back_right", "mecha_back_right");
		AddPartsGroup(machine1, "mecha_front_right");
		
		// Example: a continue count of 4 has bit 0 clear, so this continue is free; a count of 5
		// has it set, so it costs crystals.
		isFree = ((Preferences.InfoPlayer.Get_ContinueCount() & isFreeFilter) == 0);
		if(isFree == false)
		{
			continueCrystal = CommonController.CrystalPerContinue;
		}
		else
		{
			continueCrystal = 0;		// 無料で続けられるので0クリスタル
		}
		
		buttonClose = MakePartsGroup("close_btn", "close_btn");
		buttonPlus = MakePartsGroup("btn_plus", "btn_plus");
		buttonContinue = MakePartsGroup("btn_continue_off", "btn_continue_off");
		AddPartsGroup(buttonContinue, "icon_S");
		ChangePartsSprite("icon_S", 0, "TextureParts/icon_S", 1);
		AddPartsGroup(buttonContinue, "btn_continue_text");
		if(isFree)
		{
			AddPartsGroup(buttonContinue, "continue_icon_free");
		}
		// Shows the price on the continue button, which is 0 for a free continue.
		crystalPrice = AddFigureSet2(buttonContinue, continueCrystal, continueCrystal, 1, 7, "{0:#,0}", true,
			GetPosition("icon_S") + new Vector2(machineOffset, 0.01f), UserInterfaceSortingOrderParts);
		buttonContinueOn = MakePartsGroup("btn_continue_on", "btn_continue_on");			// 「コンティニュー」を押した演出用に表示しておく(RoundClearDialog.csのように出現し回転するように見えないといけないのでコンティニュー時に一度ボタンを表示させておく)
		
		// Hides every part built above until mode 0 enables and opens them.
		CleanUp();
		
		continueOnPlayed = false;
	}
	
	void Start()
	{
		
	}
	
	void Update()
	{
		// Refreshed before ModePreProcess can return, so the shown balance stays current, for
		// example after crystals are bought in the shop dialog.
		crystalCount.Set(Preferences.InfoPlayer.Get_Crystal());

		if(ModePreProcess())
		{
			return;
		}

		switch(Mode)
		{
		case 0:
			if(ModeTimer == 0)
			{
				SetEnabled(true);
				Open();
			}
			// Input handling starts only after the window's open animation tasks have finished.
			if(windowMain.CheckTaskCompleted())
			{
				Mode++;
			}
			break;
		case 1:
			if(ModeTimer == 0)
			{
				// Clears pushes left over from earlier so only presses made in this mode count.
				// This also runs each time a dialog returns here.
				UserInterface.ResetPushed();
				SetEnabled(true);
				
				SceneGameController.VanishAggressiveBalls();
			}
			if(UserInterface.CheckPushed(110))
			{
				Mode = 999;
			}
			if(UserInterface.CheckPushed(120))
			{
				Mode = 800;
			}
			// The pressed-button animation starts on the pre-push, before the push is confirmed.
			// It runs even when the later check finds too few crystals.
			if(UserInterface.CheckPrePushed(130) && continueOnPlayed == false)
			{
				continueOnPlayed = true;
				continueOn();
			}
			if(UserInterface.CheckPushed(130))
			{
				// The balance check runs before the free check, so a free continue, priced at 0,
				// reaches mode 996 unless the balance is negative.
				if (Preferences.InfoPlayer.Get_Crystal() < continueCrystal)
				{
					Mode = 100;
				}
				else if (isFree)
				{
					Mode = 996;
				}
				else
				{
					Mode++;
				}
			}
			break;
		// Paid continue: one purchase request for the continue item is sent when the mode starts.
		// Completion goes to 998, and an error or timeout goes to mode 3.
		case 2:
			if(ModeTimer == 0)
			{
				// コインAPI送信
				List<string> aItemCode = new List<string>();
				aItemCode.Add("avsi_continue");
				ServerAPIController.CoinBuyItem(Preferences.InfoPlayer.Get_LineMid(), 0, aItemCode);
			}
			if(ServerAPIController.Completed)
			{
				// 受信
				ServerAPIController.PostCoinBuyItem();
				
				Mode = 998;
			}
			if(ServerAPIController.Error || ServerAPIController.TimeOut)
			{
				Mode++;
			}
			break;
		case 3:
			if(ModeTimer == 0)
			{
				// エラーダイアログ 送信
				simpleDialogue = SimpleDialogue.RequestErrorDialogue();
			}
			// The dialog reference becomes null once Unity destroys the dialog object, which is
			// how closing is detected here and in the other dialog modes.
			if(simpleDialogue == null)
			{
				Mode--;														// 送受信のため１つ前に戻る
			}
			break;
			
			
		case 100:
			if(ModeTimer == 0)
			{
				GameObject gameObject = Instantiate(Resources.Load("Prefab/OutOfCrystalPrefab")) as GameObject;
				outOfCrystal = gameObject.GetComponent<OutOfCrystal>();
			}
			// Pushes are read only after the dialog object is gone. Close returns to mode 1, and
			// OK opens the crystal shop in mode 800.
			if(outOfCrystal == null)
			{
				// クリスタルが足りません
				// [YES]で1
				if(UserInterface.CheckPushed(UserInterfaceController.PushedIdOutOfCrystalClose))
				{
					Mode = 1;
				}
				// [YES]でクリスタルバイシーンへ
				if(UserInterface.CheckPushed(UserInterfaceController.PushedIdOutOfCrystalOk))
				{
					Mode = 800;
				}
			}
			break;
		case 800:
			if(ModeTimer == 0)
			{
				GameObject gameObject = Instantiate(Resources.Load("Prefab/CrystalShopPrefab")) as GameObject;
				crystalShop = gameObject.GetComponent<CrystalShop>();
			}
			// Either a finished purchase or closing the shop returns to mode 1, where the balance
			// check runs again on the next continue push.
			if(crystalShop == null)
			{
				if(UserInterface.CheckPushed(UserInterfaceController.PushedIdCrystalChargeResultOk))
				{
					Mode = 1;
				}
				if(UserInterface.CheckPushed(UserInterfaceController.PushedIdCrystalShopClose))
				{
					Mode = 1;
				}
			}
			break;
			
			
		case 996:
			if(ModeTimer == 0)
			{
				// Setting bit 0 makes the next dialog charge crystals. The change is then saved to
				// the server, and a failure shows an error dialog in 997, which returns here to
				// resend.
				Preferences.InfoPlayer.Set_ContinueCount(Preferences.InfoPlayer.Get_ContinueCount() | isFreeFilter);
				ServerAPIController.UserSetData();
			}
			if(ServerAPIController.Completed)
			{
				ServerAPIController.PostUserSetData();
				
				// Skips the error mode 997 and goes straight to the wait in 998.
				Mode += 2;
			}
			if(ServerAPIController.Error || ServerAPIController.TimeOut)
			{
				Mode++;
			}
			break;
		case 997:
			if(ModeTimer == 0)
			{
				simpleDialogue = SimpleDialogue.RequestErrorDialogue();					// エラーダイアログ 送信
			}
			if(simpleDialogue == null)
			{
				Mode--;																	// 送受信のため１つ前に戻る
			}
			break;
		case 998:
			if(ModeTimer >= CommonController.CrystalPerContinue)
			{
				Mode = 999;
			}
			break;
		case 999:
			if(ModeTimer == 0)
			{
				Close();
			}
			// Finish runs only after the window's close animation tasks complete.
			if(windowMain.CheckTaskCompleted())
			{
				Finish();
			}
			break;
		}

		ModePostProcess();
	}
	
	/// <summary>
	/// buttonContinueOn is left out here; only continueOn enables it, when the continue button is
	/// pressed.
	/// </summary>
	void SetEnabled(bool enabled)
	{
		black.Enabled = enabled;
		windowMain.Enabled = enabled;
		machine0.Enabled = enabled;
		machine1.Enabled = enabled;
		buttonClose.Enabled = enabled;
		buttonPlus.Enabled = enabled;
		buttonContinue.Enabled = enabled;
	}
	
	void Open()
	{
		OpenMachine();
		AddTaskSetOpenFade(black);
		AddTaskSetOpenCenterWindow(windowMain);
		
		// The numbers 110, 120 and 130 are the push IDs that mode 1 checks for close, plus and
		// continue.
		AddTaskSetOpenCenterCancelButton(buttonClose, 110, 1, 1, 0);
		AddTaskSetOpenCenterDecideButton(buttonPlus, 120, 1, 1, 0);
		AddTaskSetOpenLowerDecideButtonBubble(buttonContinue, 130, 1, 1, 0);
	}
	
	void Close()
	{
		buttonPlus.ChangeParent(windowMain);			// これを親にすると[ｶﾞﾁｬﾝ]とｺﾝﾃｨﾆｭｰ[YES][NO]は予約してても発動してしまうので親を入れ替えておく
		
		CloseMachine();
		AddTaskSetCloseFade(black);
		AddTaskSetCloseCenterWindow(windowMain);
		AddTaskSetCloseCenterCancelButton(buttonClose);
		AddTaskSetCloseLowerDecideButton(buttonContinue);
	}
	
	void continueOn()
	{
		buttonContinueOn.Enabled = enabled;
		buttonContinueOn.AddTask(new float[]{50, 0, 12, 0, 1, 1, 1, 0, 1, 1, 1, 1});			// 表示
		buttonContinueOn.AddTask(new float[]{50, -12, 12, 0, 1, 1, 1, 1, 1, 1, 1, 0});			// 回転していって消す
	}
	
	void OpenMachine()
	{
		// machine0 and machine1 get mirrored tasks whose x values differ only in sign, with
		// machineOffset as the right-hand end value.
		machine0.AddTask(new float[]{20, 0, 30, 4, -4.4f, 0, -0.4f, 0});
		machine1.AddTask(new float[]{20, 0, 30, 4, 4.4f, 0, machineOffset, 0});
		machine0.AddTask(new float[]{60, -18, 18, 0, 0.15f});
		machine1.AddTask(new float[]{60, -18, 18, 0, 0.15f});
	}
	
	void CloseMachine()
	{
		// Uses the opening slide's start and end values swapped, so each machine returns to where
		// it began.
		machine0.AddTask(new float[]{20, 0, 10, 2, -0.4f, 0, -4.4f, 0});
		machine1.AddTask(new float[]{20, 0, 10, 2, machineOffset, 0, 4.4f, 0});
	}
}
