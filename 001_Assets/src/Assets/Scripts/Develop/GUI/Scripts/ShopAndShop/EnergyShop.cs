/// <summary>
/// Runs the energy shop: it lists the energy items that still fit under the player's energy cap and
/// buys one through the server. Awake chooses the normal or ranking tables into static fields, then
/// builds the window plus one row and one button per listed item. Update refreshes the EP count on
/// every frame, then runs a mode machine: open, select, buy request with an error retry, an
/// out-of-crystal prefab, and a result prefab before closing. Row i, button id 4220 + i and
/// Product[i] all share one index.
/// </summary>
public class EnergyShop : UserInterface
{
	/// <summary>
	/// The number of leading Product entries that fit under the cap. Counting stops at the first
	/// entry that overflows, so any later entry is not listed even if it would fit.
	/// </summary>
	private int						energyShopUnitCount;
	/// <summary>
	/// The index chosen in mode 1; mode 100 uses it to build the purchase request.
	/// </summary>
	private int						unitNumber;
	/// <summary>
	/// The mode to enter after the out-of-crystal step: 1 to keep shopping, or 999 to close.
	/// </summary>
	private int						modeNext;

	/// <summary>
	/// Product holds keys into CommonController.ItemListDefine. These statics are overwritten on
	/// each Awake.
	/// </summary>
	public	static	int[]			Product;
	public	static	int[]			Hot;
	public	static	int				CurrentEnergy;
	public	static	int				CurrentEnergyMax;

	private TextureMapPartsGroup	black;
	private TextureMapPartsGroup	headLine;
	private TextureMapPartsGroup	windowMain;
	private FontLetterSet			windowMessage0;						// ゲーム内通貨を交換できます
	private FontLetterSet			windowMessage1;						// EPは仲間とお友だちになることでGETできます
	private FigureSet2				energyPointCount;
	private TextureMapPartsGroup	buttonClose;

	private EnergyShopUnit[]		energyShopUnit;
	private TextureMapPartsGroup[]	buttonEnergyShop;
	private TextureMapParts[]		buttonCrystal;
	private TextureMapParts[]		buttonSale;
	private FigureSet2[]			buttonPrice;

	private OutOfCrystal			outOfCrystal;

	private SimpleDialogue			simpleDialogue;

	private EnergyChargeResult		energyChargeResult;

	private UnityEngine.Vector2		unitPos;
	private UnityEngine.Vector2		unitStep;
	private UnityEngine.Vector2		swipePos;
	private UnityEngine.Vector2		swipeHit;
	private UnityEngine.Vector2		swipeArea;
	private UnityEngine.Vector2		buttonOffset;
	private UnityEngine.Vector2		buttonHit;
	private UnityEngine.Vector2		buttonCrystalOffset;
	private UnityEngine.Vector2		buttonSaleOffset;
	private UnityEngine.Vector2		buttonPriceOffset;

	private void	Awake()
	{
		Initialize(true);
		InitializeMap("DD");
		// A ranking round uses separate product, price, energy and cap tables, and the cap is read
		// from index 1 of the max array.
		if (CommonController.IsRankingRound == false)
		{
			Product				= CommonController.EnergyShopProduct;
			Hot					= CommonController.EnergyPriceByExchangeHot;
			CurrentEnergy		= Preferences.InfoPlayer.Get_Energy();
			CurrentEnergyMax	= CommonController.EnergyMax[1];
		}
		else
		{
			Product				= CommonController.EnergyRankingShopProduct;
			Hot					= CommonController.EnergyRankingPriceByExchangeHot;
			CurrentEnergy		= Preferences.InfoPlayer.Get_EnergyRanking();
			CurrentEnergyMax	= CommonController.EnergyRankingMax[1];
		}

		black      = MakePartsGroup("bg_black",      "bg_black");
		headLine   = MakePartsGroup("title_base",    "title_base");						AddPartsGroup(headLine, "title_energyshop");
		windowMain = MakePartsGroup("window07a",   "window07a");
		windowMessage0 = AddFontLetterSet(windowMain, "クリスタルまたはEPと\n　エナジーを交換できます。",
														GetPosition("DD_text") + new UnityEngine.Vector2(0.0f, 0.0f), new UnityEngine.Vector2(0.9f, 0.9f), new UnityEngine.Color(1.0f, 1.0f, 1.0f, 1.0f), new UnityEngine.Vector2(0.0f, 0.0f), 0.308f, true, true,
														UserInterfaceSortingOrderParts, 0);
		windowMessage1 = AddFontLetterSet(windowMain, "EPは友だちと支援しあうことでGETできます。\n“友だち”ボタンを押して支援してみましょう！", GetPosition("DD_text", 1) + new UnityEngine.Vector2(0.0f, 0.0f), new UnityEngine.Vector2(0.9f, 0.9f), new UnityEngine.Color(1.0f, 1.0f, 1.0f, 1.0f), new UnityEngine.Vector2(0.0f, 0.0f), 0.396f, true, true,
														UserInterfaceSortingOrderParts, 0);

		AddPartsGroup(windowMain, "maskon_window07a_body_base");
		AddPartsGroup(windowMain, "maskoff_window07a_body_line");
		AddPartsGroup(windowMain, "ep_base");
		AddPartsGroup(windowMain, "icon_S", 3);			ChangePartsSprite("icon_S", 3,"TextureParts/icon_S",4);	// クリスタルに変える
		// Update resets this display from the player's EP on every frame.
		energyPointCount = AddFigureSet2(windowMain, (long)Preferences.InfoPlayer.Get_EnergyPoint(), 990, 10, 0, "{0:#,0}", true,
													GetPosition("ep_base") + new UnityEngine.Vector2(0.22f, -0.01f), UserInterfaceSortingOrderParts, 0);
		buttonClose  = MakePartsGroup("btn_close",    "btn_close");


		// 商品数計算(MAXを越える分は買えませんので)
		energyShopUnitCount = 0;
		// Example: with energy 90 and cap 100, products adding 5, 10 and 20 give 95 and 100 (not
		// over the cap), then 110 breaks the loop, so the count is 2.
		for (int i = 0; i < Product.Length; i++)
		{
			ConfigItemList itemList	= CommonController.ItemListDefine[Product[i]];
			int exAdd				= itemList.ItemUseValue1;
			if (CurrentEnergy + exAdd > CurrentEnergyMax)
			{
				break;
			}
			++energyShopUnitCount;
		}
			
		energyShopUnit					= new EnergyShopUnit[energyShopUnitCount];
		buttonEnergyShop				= new TextureMapPartsGroup[energyShopUnitCount];
		buttonCrystal					= new TextureMapParts[energyShopUnitCount];
		buttonSale						= new TextureMapParts[energyShopUnitCount];
		buttonPrice						= new FigureSet2[energyShopUnitCount];
		unitPos							= GetPosition("list_base04");
		unitStep						= GetPosition("list_base04", 1) - unitPos;
		swipePos						= GetPosition("maskon_window07a_body_base");
		swipeHit						= GetHit("maskon_window07a_body_base");
		// The scroll content height is one row step per listed item plus a 0.2 margin.
		swipeArea						= new UnityEngine.Vector2(swipeHit.x * 2.0f, -unitStep.y * energyShopUnitCount + 0.2f);
		buttonOffset					= GetPosition("btn_shop_base")                - unitPos;
		buttonHit						= GetHit("btn_shop_base") * 0.8f;
		buttonCrystalOffset				= GetPosition("icon_S")                       - unitPos;
		buttonSaleOffset				= GetPosition("icon_sale")                    - unitPos;
		buttonPriceOffset				= buttonOffset + new UnityEngine.Vector2(0.24f, 0.0f);

		EnergyShopUnit.OffsetEnergyIcon 	= GetPosition("icon_M")                - unitPos;
		EnergyShopUnit.OffsetCount			= GetPosition("number_shop01", 1)      - unitPos + new UnityEngine.Vector2(0.9f, 0.0f);
		// The original count and the red line share the strikethrough position.
		EnergyShopUnit.OffsetOriginalCount	= GetPosition("strikethrough")         - unitPos;
		EnergyShopUnit.OffsetRedLine		= GetPosition("strikethrough")         - unitPos;
		EnergyShopUnit.OffsetBonusBase		= GetPosition("bobus_bg")              - unitPos;
		EnergyShopUnit.OffsetBonusRatio		= GetPosition("bobus_bg")              - unitPos + new UnityEngine.Vector2(0.0f, 0.09f);
		EnergyShopUnit.OffsetHotIcon		= GetPosition("icon_hot")              - unitPos;

		Scroll = MakeSwipeScroll(this, 2, false,	// 横スクロールはしないので、SwipeType is X. true -> 2
								swipePos, swipeHit, swipeArea, new UnityEngine.Vector2(0.0f, 0.6f), true);

		for (int i = 0; i < energyShopUnitCount; i++)
		{
			UnityEngine.Vector2 pos			= unitPos + unitStep * i;
			int					sortingOrder= UserInterfaceSortingOrderParts;
			int					materialType= 3;

			// The row receives only index i, so its order must match Product.
			energyShopUnit[i]              = AddEnergyShopUnit  (windowMain, Scroll, i, pos, sortingOrder, materialType);
			buttonEnergyShop[i]            = AddEnergyShopButton(windowMain, "btn_shop_base", pos + buttonOffset, buttonHit, sortingOrder + 1, materialType);
			buttonEnergyShop[i].LinkSwipeScroll(Scroll);

			ConfigItemList itemList	= CommonController.ItemListDefine[Product[i]];
			buttonCrystal[i]        = TextureMapParts.Request();														// ボタン上部クリスタル
			int				setNumber = 1;
			// An item with ItemPrice1 of 0 has no crystal price: it shows sprite 4 of icon_S, and
			// its cost falls back to ItemPrice3. Example: ItemPrice1 0 and ItemPrice3 300 shows
			// 300.
			if (itemList.ItemPrice1 == 0)
			{
				setNumber = 4;
			}
			buttonCrystal[i].Initialize(UnityEngine.Resources.LoadAll<UnityEngine.Sprite>("TextureParts/icon_S")[setNumber], pos + buttonCrystalOffset, new UnityEngine.Vector2(0.0f, 0.0f), sortingOrder + 2, materialType);
			windowMain.Add(buttonCrystal[i]);
			// The icon and the price are added to windowMain and are also attached to the button
			// as foster children.
			buttonEnergyShop[i].AddWithFosterParent(buttonCrystal[i]);
			int				cost = itemList.ItemPrice1;
			if (cost == 0)
			{
				cost = itemList.ItemPrice3;
			}
			buttonPrice[i] = AddFigureSet2(windowMain, cost, 9999, 9999, 29, "{0:#,0}", true, pos + buttonPriceOffset,
												 sortingOrder + 4, materialType);
			buttonEnergyShop[i].AddWithFosterParent(buttonPrice[i]);
		}
		CleanUp();
	}

	private void	Start()
	{
	}

	private void	Update()
	{
		// This runs before ModePreProcess, so the EP count updates even on frames whose mode logic
		// is skipped.
		energyPointCount.Set((long)Preferences.InfoPlayer.Get_EnergyPoint());
		if (ModePreProcess() == true)
		{
			return;
		}
		switch (Mode)
		{
		case 0:	// 登場
			if (ModeTimer == 0.0f)
			{
				SetEnabled(true);
				Open();
			}
			if (windowMain.CheckTaskCompleted() == true)
			{
				Scroll.Active = true;
				windowMain.ChangeFosterParent();
				Mode += 1;
			}
			break;

		case 1:	// 選択
			if (ModeTimer == 0.0f)
			{
				ResetPushed();
			}
			// 4210 is the close button id registered in Open.
			if (CheckPushed(4210) == true)
			{
				Mode = 999;
			}
			{
				int i = CheckPushed(4220, energyShopUnitCount);
				if (i != -1)
				{
					unitNumber = i;
					// 所持クリスタル不足ならクリスタル選択へ
					ConfigItemList itemList	= CommonController.ItemListDefine[Product[unitNumber]];
					// An EP-priced item (ItemPrice1 of 0) always passes this check. Whether it is
					// affordable is decided by Open, which makes its button unpushable when
					// ItemPrice3 exceeds the player's EP.
					if (Preferences.InfoPlayer.Get_Crystal() >= itemList.ItemPrice1)
					{
						Mode = 100;
					}
					else
					{
						Mode = 200;
					}
				}
			}
			break;

		case 100:	//「ゲーム内通貨を買う」要求
			if (ModeTimer == 0.0f)
			{
				Loading.ForceOn();
				System.Collections.Generic.List<string> codes = new System.Collections.Generic.List<string>();
				ConfigItemList itemList = CommonController.ItemListDefine[Product[unitNumber]];
				codes.Add(itemList.ItemCode);
				// The request carries a single item code in the list.
				ServerAPIController.CoinBuyItem(Preferences.InfoPlayer.Get_LineMid(), 0, codes);
				UnityEngine.Debug.Log("+++++++++++++++ " + itemList.ItemCode);
			}
			if (ServerAPIController.Completed == true)
			{
				ServerAPIController.PostCoinBuyItem();
				// AdjustBoostItemCost is called only when a SetUp instance exists.
				if (SetUp.setUp != null)
				{
					SetUp.setUp.AdjustBoostItemCost();
				}
				Mode = 400;
			}
			if (ServerAPIController.Error   == true ||
				ServerAPIController.TimeOut == true)
			{
				// Mode 101 shows the error dialogue and then steps back to 100, which resends the
				// purchase.
				Mode += 1;
			}
			break;

		case 101:
			if (ModeTimer == 0.0f)
			{
				simpleDialogue = SimpleDialogue.RequestErrorDialogue();
			}
			if (simpleDialogue == null)
			{
				Mode -= 1;
			}
			break;

		case 200:	//「ゲーム内通貨不足ですよ」(アップグレードを強要)
			if (ModeTimer == 0.0f)
			{
				UnityEngine.GameObject gameObject = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Prefab/OutOfCrystalPrefab"));
				outOfCrystal = gameObject.GetComponent<OutOfCrystal>();
			}
			// All four ids close the out-of-crystal screen. Only 3420 leads to closing the shop;
			// the others return to selection through mode 201.
			if (CheckPushed(3410) == true)		// Close Out Of Crystal
			{
				modeNext = 1;
				Mode += 1;
			}
			if (CheckPushed(3420) == true)		// Close Out Of Crystal
			{
				modeNext = 999;
				Mode += 1;
			}
			if (CheckPushed(3710) == true)		// Close Out Of Crystal
			{
				modeNext = 1;
				Mode += 1;
			}
			if (CheckPushed(3810) == true)		// Close Out Of Crystal
			{
				modeNext = 1;
				Mode += 1;
			}
			break;

		case 201:	// 下位モード動作中
			// Waits until ModeTimer reaches 8.0 before entering modeNext.
			if (ModeTimer >= 8.0f)
			{
				Mode = modeNext;
			}
			break;

		case 400:	// ゲーム内通貨を変更が完了して..
			if (ModeTimer == 0.0f)
			{
				Loading.ForceReset();
				UnityEngine.GameObject gameObject = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Prefab/EnergyChargeResultPrefab"));
				energyChargeResult = gameObject.GetComponent<EnergyChargeResult>();
			}
			// When the result component is gone, the shop closes.
			if (energyChargeResult == null)
			{
				Mode = 999;
			}
			break;

		case 999:	// 終了
			if (ModeTimer == 0.0f)
			{
				Close();
			}
			if (windowMain.CheckTaskCompleted() == true)
			{
				// Rows and buttons are finished only after the closing task ends, then the screen
				// itself finishes.
				for (int i = 0; i < energyShopUnitCount; ++i)
				{
					energyShopUnit  [i].Finish();
					buttonEnergyShop[i].FinishWithParts();
				}
				Finish();
			}
			break;
		}
		ModePostProcess();
	}

	private void	SetEnabled(bool enabled)
	{
		black     .Enabled     = enabled;
		headLine  .Enabled     = enabled;
		windowMain.Enabled     = enabled;
		buttonClose.Enabled    = enabled;
		for (int i = 0; i < energyShopUnitCount; i++)
		{
			energyShopUnit  [i].Enabled = enabled;
			buttonEnergyShop[i].Enabled = enabled;
		}
	}

	private void	Open()
	{
		AddTaskSetOpenFade				  (black);
		AddTaskSetOpenUpperWindow		  (headLine);
		AddTaskSetOpenCenterWindow		  (windowMain);
		AddTaskSetOpenRightCancelButton	  (buttonClose,		4210, 1, 1, 0);
		for (int i = 0; i < energyShopUnitCount; i++)
		{
			int   a = 1;
			float c = 1.0f;
			ConfigItemList itemList = CommonController.ItemListDefine[Product[i]];
			// A button is made unpushable (a = 0) and tinted 0.5 grey when ItemPrice3 is more than
			// the player's EP. Example: with EP 200, a price of 300 is greyed out. A crystal item
			// with ItemPrice3 of 0 stays pushable whenever EP is not negative.
			if (itemList.ItemPrice3 > Preferences.InfoPlayer.Get_EnergyPoint())
			{
				a = 0;
				c = 0.5f;
			}
			buttonEnergyShop[i].AddTask(new float[] {10.0f, 0.0f, 4220 + i, 1.0f,     a, 0.0f, 0.0f, 1.0f});
			UnityEngine.Color color = new UnityEngine.Color(c, c, c, 1.0f);
			// The button's first two parts and its price figures share the same tint.
			buttonEnergyShop[i].PartsList[0].SetColor(color);
			buttonEnergyShop[i].PartsList[1].SetColor(color);
			buttonPrice[i].SetColor(color);
		}
	}

	private void	Close()
	{
		// Reverses the scroll activation and foster parent change that mode 0 made after opening.
		Scroll.Active = false;
		windowMain.RestoreFosterParent();
		AddTaskSetCloseFade				 (black);
		AddTaskSetCloseUpperWindow		 (headLine);
		AddTaskSetCloseCenterWindow		 (windowMain);
		AddTaskSetCloseRightCancelButton (buttonClose);
	}
}
