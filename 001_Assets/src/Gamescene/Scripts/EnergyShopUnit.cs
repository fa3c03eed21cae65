/*
 * Builds and updates one plate in the EP shop list. Initialize picks the slot's product from the
 * normal or ranking table and adds texture parts and digit sets to the given group, placed at
 * fixed offsets from the plate position. When the product gives more EP than the base rate
 * implies, it also adds a struck-through count and a bonus percentage. Each unpaused frame,
 * Display moves the texture parts by the shared scroll offset, while the digit sets follow the
 * scroll through their own link. Finish releases every part it created and destroys the scroll
 * object and this object.
 */
using UnityEngine;


// 「EPショット」のプレートの１つを制御するスクリプト
public class EnergyShopUnit : MonoBehaviour
{
	#region アタッチツール項目
	/// <summary>
	/// These offsets are added to each plate's position; being static, one setting applies to every
	/// unit.
	/// </summary>
	public static Vector2 OffsetEnergyIcon;
	public static Vector2 OffsetCount;
	public static Vector2 OffsetOriginalCount;
	public static Vector2 OffsetRedLine;
	public static Vector2 OffsetBonusBase;
	public static Vector2 OffsetBonusRatio;
	public static Vector2 OffsetHotIcon;
	#endregion





	TextureMapPartsGroup parent;

	TextureMapParts plate;
	TextureMapParts energyIcon;
	FigureSet2 count;
	FigureSet2 originalCount;
	/// <summary>
	/// These stay null unless the slot shows a discount or a hot mark, so every use checks them
	/// first.
	/// </summary>
	TextureMapParts redLine;
	TextureMapParts bonusBase;
	FigureSet2 bonusRatio;
	TextureMapParts hotIcon;


	/// <summary>
	/// This unit owns the scroll, because Finish destroys its game object.
	/// </summary>
	SwipeScroll swipeScroll;

	public bool Enabled;






	void Awake()
	{
	}
	
	void Start()
	{
	}

	void Update()
	{
		if(CommonController.SystemPause == true) { return; }

		Display();
	}







	/// <summary>
	/// Only the texture parts move here; the digit sets were linked to the scroll in Initialize.
	/// </summary>
	void Display()
	{
		// スクロール位置に合わせて位置を決める
		plate.PositionOffset = swipeScroll.GetScrollOffset();
		energyIcon.PositionOffset = swipeScroll.GetScrollOffset();

		if(redLine != null) { redLine.PositionOffset = swipeScroll.GetScrollOffset(); }
		if(hotIcon != null) { hotIcon.PositionOffset = swipeScroll.GetScrollOffset(); }
		if(bonusBase != null) { bonusBase.PositionOffset = swipeScroll.GetScrollOffset(); }
	}







	/// <summary>
	/// Layers climb from sortingOrder for the plate to sortingOrder + 7 for the hot icon, so each
	/// later overlay draws on top.
	/// </summary>
	public void Initialize(UserInterface userInterface, TextureMapPartsGroup group, SwipeScroll swipeScroll, int unitNumber, Vector2 position, int sortingOrder, int materialType)
	{
		ConfigItemList item;
		if(CommonController.IsRankingRound == false) { item = CommonController.ItemListDefine[8]; }	// 通常時は EP2 を使う
		else { item = CommonController.ItemListDefine[11]; }									// ランキング用 EP2 を使う

		// For example, a reference item giving 100 EP for 100 yen yields 1.0 EP per yen.
		float energyPointPerYen = (float)item.ItemUseValue1 / (float)item.ItemPrice1;			// 円当たり何 EP として受け取れるか


		if(CommonController.IsRankingRound == false) { item = CommonController.ItemListDefine[CommonController.EnergyShopProduct[unitNumber]]; }
		else { item = CommonController.ItemListDefine[CommonController.EnergyRankingShopProduct[unitNumber]]; }
		int originalEnergyPoint = item.ItemUseValue1;											// 本来の得られる EP カウント
		// The estimate is the product's price at the base rate, truncated: at 1.0 EP per yen, a
		// 500 yen product gives 500.
		int estimateEnergyPoint = (int)(energyPointPerYen * item.ItemPrice1);					// 課金後受け取れる EP カウントの想定



		this.parent = group;
		this.swipeScroll = swipeScroll;







		// プレート部分レイヤー設定
		plate = TextureMapParts.Request();

		plate.Initialize(Resources.Load<Sprite>("TextureMap/list_base04"), position, new Vector2(0, 0), sortingOrder, materialType);

		group.Add(plate);

		// EP アイコンレイヤー設定
		energyIcon = TextureMapParts.Request();

		int index = 2;
		if(CommonController.IsRankingRound == true) { index = 3; }

		energyIcon.Initialize(Resources.LoadAll<Sprite>("TextureParts/icon_M")[index], position + OffsetEnergyIcon, new Vector2(0, 0), sortingOrder + 1, materialType);

		group.Add(energyIcon);

		// 獲得カウント数字
		count = userInterface.AddFigureSet2(group, item.ItemUseValue1, 999999, 999999, 26, "/{0:#,0}", false, position + OffsetCount, sortingOrder + 2, materialType);
	
		// スクロールと連携
		count.LinkSwipeScroll(swipeScroll);




		// Slot 0 never shows the discount overlays, whatever its rate.
		if( unitNumber != 0 )
		{
			// For example, an actual 600 against an estimate of 500 shows 500 struck through and a
			// bonus of 100 * 100 / 500 = 20 percent, using integer division.
			if( originalEnergyPoint > estimateEnergyPoint )
			{
				// The smaller estimated figure goes under the red line, while count shows the
				// product's actual EP.
				originalCount = userInterface.AddFigureSet2(group, estimateEnergyPoint, 999999, 999999, 30, "/{0:#,0}", true, position + OffsetOriginalCount, sortingOrder + 3, materialType);
		
				// スクロールと連携
				originalCount.LinkSwipeScroll(swipeScroll);


				// 取り消し線の画像
				redLine = TextureMapParts.Request();

				redLine.Initialize(Resources.Load<Sprite>("TextureMap/strikethrough"), position + OffsetRedLine, new Vector2(0, 0), sortingOrder + 4, materialType);

				group.Add(redLine);



				// ボーナス％のベース画像
				bonusBase = TextureMapParts.Request();

				bonusBase.Initialize(Resources.Load<Sprite>("TextureMap/bobus_sale_bg"), position + OffsetBonusBase, new Vector2(0, 0), sortingOrder + 5, materialType);

				group.Add(bonusBase);


				// ボーナス％
				bonusRatio = userInterface.AddFigureSet2(group, (100 * (originalEnergyPoint - estimateEnergyPoint) / estimateEnergyPoint), 99, 99, 27, "/{0:#,0}%", true, position + OffsetBonusRatio, sortingOrder + 6, materialType);
		
				// スクロールと連携
				bonusRatio.LinkSwipeScroll(swipeScroll);
			}
		}

		
		
		// Hot アイコン
		if(EnergyShop.Hot[unitNumber] != 0)
		{
			hotIcon = TextureMapParts.Request();

			hotIcon.Initialize(Resources.Load<Sprite>("TextureMap/icon_hot"), position + OffsetHotIcon, new Vector2(0, 0), sortingOrder + 7, materialType);
			

			group.Add(hotIcon);
		}



		// Places the parts at the current scroll offset before the first Update.
		Display();	
	}

	// 後処理
	public void Finish()
	{
		// Plate, icon and count always exist after Initialize; the rest depend on the slot.
		plate.Finish();
		energyIcon.Finish();
		count.Finish();

		if(originalCount != null) { originalCount.Finish(); }
		if(redLine != null) { redLine.Finish(); }
		if(bonusBase != null) { bonusBase.Finish(); }
		if(bonusRatio != null) { bonusRatio.Finish(); }
		if(hotIcon != null) { hotIcon.Finish(); }

		Destroy(swipeScroll.gameObject);
		Destroy(this.gameObject);
	}
}
