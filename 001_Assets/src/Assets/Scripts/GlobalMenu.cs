/*
 * Persistent header bar showing crystal, medal and energy counts, with plus buttons that open the
 * three shop dialogs. Awake builds all the parts only when UserInterfaceController.DisplayMenu is
 * set, and every other method checks the same flag before touching them. Update refreshes the
 * counters, then runs a Mode state machine: each shop mode opens its prefab once and waits for the
 * dialog object to be gone before reading the button codes that lead back. AdjustSortingOrder
 * places the bar above or below the open UI layers and sets Pushable to match.
 */
using UnityEngine;

public class GlobalMenu : UserInterface
{
	public const int				TypeWithMenu				=	0;		//	メニュー付き
	public const int				TypeActionOnly				=	1;		//	アクションのみ

	/// <summary>
	/// Static flag set in Awake. Energy and timer figures refresh only while it is true.
	/// </summary>
	public static bool				UpdateEnergyDisplay;

	private	CrystalShop				crystalShop;
	private	MedalShop				medalShop;
	private	EnergyShop				energyShop;

	private	TextureMapPartsGroup	menu;
	private	FigureSet2				crystalCount;
	private	FigureSet2				medalCount;
	private	FigureSet2				energyCount;
	private	FigureSet2				energySurplusCount;
	private	FigureSet2				energyTimeCount;
	private	FigureSet2				energyRankingCount;
	private	FigureSet2				energyRankingSurplusCount;
	private	FigureSet2				energyRankingTimeCount;

	private	TextureMapPartsGroup	buttonCrystal;
	private	TextureMapPartsGroup	buttonMedal;
	private	TextureMapPartsGroup	buttonEnergy;

	public	int						Type;
	public	bool					Pushable;

	private	bool					isRankingRoundOld;

	void Awake()
	{
		Initialize(false);
		if (UserInterfaceController.DisplayMenu)
		{
			InitializeMap("GM");

			// Each removal below removes a sale badge slot. The remaining figures are still placed
			// from the slot positions through GetPosition("icon_sale", n).
			menu				=	MakePartsGroup("status_base01", "status_base01", "icon_sale", 2);

			RemovePartsGroupName(menu, "number_gm01");
			RemovePartsGroupName(menu, "number_gm02");

			ChangePartsSprite("icon_S", 0, "TextureParts/icon_S", 1);
			ChangePartsSprite("icon_S", 1, "TextureParts/icon_S", 0);
			ChangePartsSprite("heart_icon_01", 0, "TextureParts/icon_S", 2);

			//	ワンコインセールが無ければ消す
			bool	sale	=	false;
			// The crystal sale badge (slot 0) stays only if some product id is 7 or higher. The
			// medal badge (slot 1) uses a threshold of 23. Slot 2 is always removed.
			for (int count = 0; count < CommonController.CrystalShopProduct.Length; count++)
			{
				sale		|=	CommonController.CrystalShopProduct[count] >= 7;
			}
			if (!sale)
			{
				RemovePartsGroup(menu, "icon_sale", 0);
			}
			sale				=	false;
			for (int count = 0; count < CommonController.MedalShopProduct.Length; count++)
			{
				sale		|=	CommonController.MedalShopProduct[count] >= 23;
			}
			if (!sale)
			{
				RemovePartsGroup(menu, "icon_sale", 1);
			}

			RemovePartsGroup(menu, "icon_sale", 2);

			crystalCount		=	AddFigureSet2(menu, Preferences.InfoPlayer.Get_Crystal(), 9999, 10,
												0, "{0:#,0}", false, GetPosition("icon_sale", 0) + new Vector2(0.41f, 0.28f), 30000);
			medalCount			=	AddFigureSet2(menu, Preferences.InfoPlayer.Get_Medal(), 999999, 2000,
												0, "{0:#,0}", false, GetPosition("icon_sale", 1) + new Vector2(0.67f, 0.28f), 30000);
			int		energy		=	Preferences.InfoPlayer.Get_Energy();
			int		surplus		=	0;
			// Energy above the normal cap is shown as a separate "+n" figure. Example: energy 7
			// with cap 5 shows 5 and +2.
			if (energy > CommonController.EnergyMax[0])
			{
				surplus			=	energy - CommonController.EnergyMax[0];
				energy			=	CommonController.EnergyMax[0];
			}
			energyCount			=	AddFigureSet2(menu, energy, CommonController.EnergyMax[0], 1,
												1, "{0:#,0}", true, GetPosition("heart_icon_01") + new Vector2(0.00f, 0.00f), 30000);
			energySurplusCount	=	AddFigureSet2(menu, surplus, CommonController.EnergyMax[1] - CommonController.EnergyMax[0], 1,
												0, "+{0:#,0}", false, GetPosition("icon_sale", 2) + new Vector2(0.38f, 0.28f), 30000);
			// Recovery timer shown as two two-digit fields, minutes:seconds.
			energyTimeCount		=	AddFigureSet2(menu, 0, 99, 99,
												0, 1, "{0:00}:{1:00}", false, GetPosition("icon_sale", 2) + new Vector2(0.32f, 0.28f), 30000);

			buttonCrystal		=	MakePartsGroup("btn_plus", "btn_plus");
			buttonMedal			=	MakePartsGroup("btn_plus", 1, "btn_plus", 1);
			buttonEnergy		=	MakePartsGroup("btn_plus", 2, "btn_plus", 2);

			CleanUp();
			// The codes 1010, 1020 and 1030 are the ones Update checks with CheckPushed to open
			// each shop.
			AddTaskSetOpenCenterDecideButton	(buttonCrystal,	1010,	1,	1,	0);
			AddTaskSetOpenCenterDecideButton	(buttonMedal,	1020,	1,	1,	0);
			AddTaskSetOpenCenterDecideButton	(buttonEnergy,	1030,	1,	1,	0);


			SetEnabled(true);

			UpdateEnergyDisplay	=	true;
		}
	}

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		//	更新
		if (UserInterfaceController.DisplayMenu)
		{
			// Crystal and medal counts follow the saved values every frame. Energy waits for
			// UpdateEnergyDisplay.
			crystalCount.Set(Preferences.InfoPlayer.Get_Crystal());
			medalCount.Set(Preferences.InfoPlayer.Get_Medal());

			if (UpdateEnergyDisplay)
			{
				int energy, surplus, texture;
				// Ranking rounds use their own energy pool, cap and heart sprite index (3 instead
				// of 2).
				if (!CommonController.IsRankingRound)
				{
					energy				=	Preferences.InfoPlayer.Get_Energy();
					surplus				=	0;
					if (energy > CommonController.EnergyMax[0])
					{
						surplus			=	energy - CommonController.EnergyMax[0];
						energy			=	CommonController.EnergyMax[0];
					}
					texture				=	2;
				}
				else
				{
					energy				=	Preferences.InfoPlayer.Get_EnergyRanking();
					surplus				=	0;
					if (energy > CommonController.EnergyRankingMax[0])
					{
						surplus			=	energy - CommonController.EnergyRankingMax[0];
						energy			=	CommonController.EnergyRankingMax[0];
					}
					texture				=	3;
				}

				// Below the cap, the surplus figure is hidden through zero alpha and the recovery
				// timer is shown; at or above the cap the two swap.
				if (CommonController.IsRankingRound ? Preferences.InfoPlayer.Get_EnergyRanking() < CommonController.EnergyRankingMax[0] : Preferences.InfoPlayer.Get_Energy() < CommonController.EnergyMax[0])
				{
					energySurplusCount.SetColor(new Color(1.0f, 1.0f, 1.0f, 0));
					energyTimeCount.SetColor(new Color(1.0f, 1.0f, 1.0f, 1));
					// Remaining seconds are split into mm:ss. Example: 125 gives 02:05. Minutes
					// wrap at 60, so 3725 also shows 02:05.
					int		second			=	(int)(CommonController.IsRankingRound ? Preferences.InfoPlayer.Get_EnergyRankingRecoveryRest() : Preferences.InfoPlayer.Get_EnergyRecoveryRest());
					int		second2			=	second % 60;
					int		second1			=	(second / 60) % 60;
					energyTimeCount.SetWithBase(second1, second2);
				}
				else
				{
					energySurplusCount.SetColor(new Color(1.0f, 1.0f, 1.0f, 1));
					energyTimeCount.SetColor(new Color(1.0f, 1.0f, 1.0f, 0));
				}

				// When the round type changed since last frame, the figures jump straight to the
				// new pool's values and the heart icon is swapped. Otherwise Set is used.
				// isRankingRoundOld starts false, so the first frame of a ranking round takes this
				// branch.
				if (CommonController.IsRankingRound ^ isRankingRoundOld)
				{
					energyCount.SetDirect(energy);
					energySurplusCount.SetDirect(surplus);
					ChangePartsSprite("heart_icon_01", 0, "TextureParts/icon_S", texture);
				}
				else
				{
					energyCount.Set(energy);
					energySurplusCount.Set(surplus);
				}

				isRankingRoundOld	=	CommonController.IsRankingRound;
			}
		}

		//	前処理
		if (ModePreProcess())
		{
			return;
		}

		switch (Mode)
		{
			// Idle state: on its first frame, stale button presses are cleared. If several codes
			// are pushed in one frame, the last check wins.
			case 0:				//	待機
				//	初めて来たとき
				if (ModeTimer == 0)
				{
					ResetPushed();
				}

				//	クリスタルショップ
				if (CheckPushed(1010))
				{
					Mode				=	800;
				}

				//	メダルショップ
				if (CheckPushed(1020))
				{
					Mode				=	810;
				}

				//	エナジーショップ
				if (CheckPushed(1030))
				{
					Mode				=	820;
				}
				break;
			case 800:			//	クリスタルショップ
				//	初めて来たとき
				if (ModeTimer == 0)
				{
					GameObject	gameObject				=	(GameObject)Instantiate(Resources.Load("Prefab/CrystalShopPrefab"));
					crystalShop							=	gameObject.GetComponent<CrystalShop>();
				}

				//	ダイアログ待ち
				if (crystalShop == null)
				{
					//	抜ける
					if (CheckPushed(3710))
					{
						Mode				=	0;
					}

					//	戻る
					if (CheckPushed(3810))
					{
						Mode				=	0;
					}
				}
				break;
			case 810:			//	メダルショップ
				//	初めて来たとき
				if (ModeTimer == 0)
				{
					GameObject	gameObject				=	(GameObject)Instantiate(Resources.Load("Prefab/MedalShopPrefab"));
					medalShop							=	gameObject.GetComponent<MedalShop>();
				}

				//	ダイアログ待ち
				if (medalShop == null)
				{
					//	抜ける
					if (CheckPushed(3910))
					{
						Mode				=	0;
					}

					//	戻る
					if (CheckPushed(4110))
					{
						Mode				=	0;
					}

					//	クリスタルへ
					if (CheckPushed(3420))
					{
						Mode++;
					}
				}
				break;
			case 811:			//	クリスタルショップ
				//	初めて来たとき
				if (ModeTimer == 0)
				{
					GameObject	gameObject				=	(GameObject)Instantiate(Resources.Load("Prefab/CrystalShopPrefab"));
					crystalShop							=	gameObject.GetComponent<CrystalShop>();
				}

				//	ダイアログ待ち
				if (crystalShop == null)
				{
					//	抜ける
					if (CheckPushed(3710))
					{
						Mode--;
					}

					//	戻る
					if (CheckPushed(3810))
					{
						Mode--;
					}
				}
				break;
			case 820:			//	エナジーショップ
				//	初めて来たとき
				if (ModeTimer == 0)
				{
					GameObject	gameObject				=	(GameObject)Instantiate(Resources.Load("Prefab/EnergyShopPrefab"));
					energyShop							=	gameObject.GetComponent<EnergyShop>();
				}

				//	ダイアログ待ち
				if (energyShop == null)
				{
					//	抜ける
					if (CheckPushed(4210))
					{
						Mode				=	0;
					}

					//	戻る
					if (CheckPushed(4310))
					{
						Mode				=	0;
					}

					//	クリスタルへ
					if (CheckPushed(3420))
					{
						Mode++;
					}
				}
				break;
			// Same as 811, but reached from the energy shop; Mode-- returns to 820.
			case 821:			//	クリスタルショップ
				//	初めて来たとき
				if (ModeTimer == 0)
				{
					GameObject	gameObject				=	(GameObject)Instantiate(Resources.Load("Prefab/CrystalShopPrefab"));
					crystalShop							=	gameObject.GetComponent<CrystalShop>();
				}

				//	ダイアログ待ち
				if (crystalShop == null)
				{
					//	抜ける
					if (CheckPushed(3710))
					{
						Mode--;
					}

					//	戻る
					if (CheckPushed(3810))
					{
						Mode--;
					}
				}
				break;
		}

		//	後処理
		ModePostProcess();
	}

	//	セールがあるかチェック
	private	bool	CheckSale(int[] priceSale, int[] countSale)
	{
		// True when any entry of either array is nonzero. Two empty arrays give false.
		bool sale		=	false;

		for (int count = 0; count < priceSale.Length; count++)
		{
			sale		|=	priceSale[count] != 0;
		}
		for (int count = 0; count < countSale.Length; count++)
		{
			sale		|=	countSale[count] != 0;
		}

		return	sale;
	}

	//	有効化設定
	public	void	SetEnabled(bool enabled)
	{
		// The parts exist only if Awake built them under this same flag.
		if (UserInterfaceController.DisplayMenu)
		{
			menu.Enabled										=	enabled;
			crystalCount.EnabledFigure							=	enabled;
			medalCount.EnabledFigure							=	enabled;
			energyTimeCount.EnabledFigure						=	enabled;
			energySurplusCount.EnabledFigure					=	enabled;
			energyCount.EnabledFigure							=	enabled;

			buttonCrystal.Enabled								=	enabled;
			buttonMedal.Enabled									=	enabled;
			buttonEnergy.Enabled								=	enabled;
		}
	}

	//	可視化設定
	public	void	SetActive(bool active)
	{
		if (UserInterfaceController.DisplayMenu)
		{
			menu.gameObject.SetActive(active);
			crystalCount.gameObject.SetActive(active);
			medalCount.gameObject.SetActive(active);
			energyTimeCount.gameObject.SetActive(active);
			energySurplusCount.gameObject.SetActive(active);
			energyCount.gameObject.SetActive(active);

			buttonCrystal.gameObject.SetActive(active);
			buttonMedal.gameObject.SetActive(active);
			buttonEnergy.gameObject.SetActive(active);
		}
	}

	public	void	AdjustSortingOrder()
	{
		if (UserInterfaceController.DisplayMenu)
		{
			int			sortingOrder	=	0;
			// The first layer marked AboveMenu puts the bar 2000 below that layer's order and
			// makes it unpushable.
			foreach (UserInterface o in UserInterfaceController.LayerList)
			{
				sortingOrder			=	o.UserInterfaceSortingOrder;
				if (o.AboveMenu)
				{
					sortingOrder		-=	2000;
					menu.AdjustSortingOrder(sortingOrder);
					buttonCrystal.AdjustSortingOrder(sortingOrder);
					buttonMedal.AdjustSortingOrder(sortingOrder);
					buttonEnergy.AdjustSortingOrder(sortingOrder);
					Pushable			=	false;
					MenuInterfaceSortingOrder		=	sortingOrder;
					MenuInterfaceSortingOrderParts	=	sortingOrder + 1000;
					return;
				}
			}

			// With no layer above the menu, the bar sits 2000 above the last layer's order (2000
			// if the list is empty). Example: layers 100 and 300 give 2300. Parts always go 1000
			// above the base.
			sortingOrder				+=	2000;
			menu.AdjustSortingOrder(sortingOrder);
			buttonCrystal.AdjustSortingOrder(sortingOrder);
			buttonMedal.AdjustSortingOrder(sortingOrder);
			buttonEnergy.AdjustSortingOrder(sortingOrder);
			Pushable					=	true;
			MenuInterfaceSortingOrder		=	sortingOrder;
			MenuInterfaceSortingOrderParts	=	sortingOrder + 1000;
		}
	}
}
