/*
 * Builds and draws one crystal product row inside a shared parts group. Initialize always creates
 * the plate, crystal icon and count. When the product has free crystals it adds the struck-through
 * original count and the bonus percentage, and a flagged row also gets a HOT icon. Update copies
 * the swipe scroll offset onto each sprite every frame, while the number displays are linked to
 * the scroll directly. Finish releases each part that was created, then destroys the scroll's
 * GameObject and the row's own.
 */
using UnityEngine;

public class CrystalShopUnit : MonoBehaviour {
	// 定数
	public static Vector2 OffsetCrystalIcon;
	public static Vector2 OffsetCount;
	public static Vector2 OffsetOriginalCount;
	public static Vector2 OffsetRedLine;
	public static Vector2 OffsetBonusBase;
	public static Vector2 OffsetBonusRatio;
	public static Vector2 OffsetHotIcon;
	// 変数
	// パーツ
	private TextureMapPartsGroup	parent;				// 親
	private TextureMapParts			plate;				// 土台
	private TextureMapParts			crystalIcon;		// クリスタルアイコン
	private FigureSet2				count;				// 個数
	private FigureSet2				originalCount;		// おまけ前の個数
	private TextureMapParts			redLine;			// 個数につく赤線
	private TextureMapParts			bonusBase;			// おまけの飾り
	private FigureSet2				bonusRatio;			// おまけのパーセンテージ
	private TextureMapParts			hotIcon;			// HOT付きユニットのHOTアイコン
	// スクリプト
	private SwipeScroll				swipeScroll;
	// フラグ
	public bool Enabled;

	// 初期化
	private void Awake() {
	}

	// 初期処理
	private void Start() {
	}

	// 進行
	private void Update() {
		// ゲーム一時停止
		if (CommonController.SystemPause) {
			return;
		}

		// 表示
		Display();
	}

	// 表示
	private void Display() {
		// Optional parts are null when the product did not need them, hence the checks; number
		// displays are moved through LinkSwipeScroll instead.
		plate.PositionOffset = swipeScroll.GetScrollOffset();
		crystalIcon.PositionOffset = swipeScroll.GetScrollOffset();
		if (redLine != null) {
			redLine.PositionOffset = swipeScroll.GetScrollOffset();
		}
		if (hotIcon != null) {
			hotIcon.PositionOffset = swipeScroll.GetScrollOffset();
		}
		if (bonusBase != null) {
			bonusBase.PositionOffset = swipeScroll.GetScrollOffset();
		}
	}

	// 初期設定
	public void Initialize(
		UserInterface userInterface, TextureMapPartsGroup group, SwipeScroll swipeScroll,
		int unitNumber, Vector2 position, int sortingOrder, int materialType)
	{
		// The row index selects a product through CrystalShopProduct, the same way CrystalShop
		// does.
		ConfigCoinList coinList = CommonController.CoinListDefine[CommonController.CrystalShopProduct[unitNumber]];

		parent = group;
		this.swipeScroll = swipeScroll;

		plate = TextureMapParts.Request();
		plate.Initialize(Resources.Load<Sprite>("TextureMap/list_base04"),
			position, new Vector2(), sortingOrder, materialType);
		group.Add(plate);

		crystalIcon = TextureMapParts.Request();
		crystalIcon.Initialize(Resources.LoadAll<Sprite>("TextureParts/icon_M")[1],
			position + OffsetCrystalIcon, new Vector2(), sortingOrder + 1, materialType);
		group.Add(crystalIcon);

		count = userInterface.AddFigureSet2(
			group, coinList.ChargeAmount, 999999, 999999, 26, "/{0:#,0}", false,
			position + OffsetCount, sortingOrder + 2, materialType);
		count.LinkSwipeScroll(swipeScroll);

		// When the product has free crystals, the paid amount is shown struck through, together
		// with the bonus ratio.
		if(coinList.NoPayAmount > 0){

			originalCount = userInterface.AddFigureSet2(
				group, coinList.PayAmount, 999999, 999999, 30, "/{0:#,0}", true,
				position + OffsetOriginalCount, sortingOrder + 3, materialType);
			originalCount.LinkSwipeScroll(swipeScroll);

			redLine = TextureMapParts.Request();
			redLine.Initialize(Resources.Load<Sprite>("TextureMap/strikethrough"),
				position + OffsetRedLine, new Vector2(), sortingOrder + 4, materialType);
			group.Add(redLine);

			bonusBase = TextureMapParts.Request();
			bonusBase.Initialize(Resources.Load<Sprite>("TextureMap/bobus_sale_bg"),
				position + OffsetBonusBase, new Vector2(), sortingOrder + 5, materialType);
			group.Add(bonusBase);

			// Integer percentage of free over paid crystals; NoPayAmount 30 and PayAmount 120 give
			// 25, and any fraction is dropped.
			bonusRatio = userInterface.AddFigureSet2(
				group, (100 * coinList.NoPayAmount) / coinList.PayAmount, 99, 99, 27, "/{0:#,0}%", true,
				position + OffsetBonusRatio, sortingOrder + 6, materialType);
			bonusRatio.LinkSwipeScroll(swipeScroll);
		}

		// The HOT flag is indexed by row position, not by product ID.
		if (CommonController.CrystalPriceByMoneyHot[unitNumber] != 0) {
			hotIcon = TextureMapParts.Request();
			hotIcon.Initialize(Resources.Load<Sprite>("TextureMap/icon_hot"),
			position + OffsetHotIcon, new Vector2(), sortingOrder + 7, materialType);
			group.Add(hotIcon);
		}


		// Draws once so the parts start at the current scroll offset.
		Display();
	}

	// 片付け
	public void Finish() {
		// Optional parts are null-checked because Initialize creates them only for bonus or HOT
		// products.
		plate.Finish();
		crystalIcon.Finish();
		count.Finish();
		if(originalCount != null){
			originalCount.Finish();
		}
		if (redLine != null) {
			redLine.Finish();
		}
		if (bonusBase != null) {
			bonusBase.Finish();
		}
		if (bonusRatio != null) {
			bonusRatio.Finish();
		}
		if (hotIcon != null) {
			hotIcon.Finish();
		}
		Destroy(swipeScroll.gameObject);
		Destroy(gameObject);
	}
}
