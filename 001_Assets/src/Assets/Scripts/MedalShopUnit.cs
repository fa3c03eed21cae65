/*
 * Builds and scrolls one row of the medal shop list. Each row has a plate, a medal icon and a
 * medal count. When the product beats the base exchange rate, it also gets a struck-through base
 * count, a bonus base and a bonus percentage. A hot icon is optional. Initialize computes the
 * figures from the item list. Each frame, Display copies the scroll offset onto the plain texture
 * parts, while the figure sets follow the scroll through LinkSwipeScroll. Finish releases every
 * part it created, then destroys the scroll object and the row itself.
 */
using UnityEngine;

public class MedalShopUnit : MonoBehaviour
{
	/// <summary>
	/// Row-relative offsets, assigned by MedalShop.Awake before any unit is initialized.
	/// </summary>
	public static Vector2	OffsetMedalIcon;
	public static Vector2	OffsetCount;
	public static Vector2	OffsetOriginalCount;
	public static Vector2	OffsetRedLine;
	public static Vector2	OffsetBonusBase;
	public static Vector2	OffsetBonusRatio;
	public static Vector2	OffsetHotIcon;
	
	private TextureMapPartsGroup	parent;			// Parent
	private TextureMapParts			plate;			// プレート
	private TextureMapParts			medalIcon;		// メダルアイコン
	private FigureSet2				count;			// 獲得メダル数
	private FigureSet2				originalCount;	// オリジナル獲得メダル数
	private TextureMapParts			redLine;		// 赤二重線
	private TextureMapParts			bonusBase;		// ボーナス土台
	private FigureSet2				bonusRatio;		// ボーナス割合
	private TextureMapParts			hotIcon;		// HOTアイコン
	private SwipeScroll				swipeScroll;
	
	public bool	Enabled;
	
	private void Awake()
	{
	}
	
	private void Start()
	{
	}
	
	private void Update()
	{
		// Pause
		if ( CommonController.SystemPause )
			return;
		
		Display();
	}
	
	private void Display()
	{
		// Figure sets are linked to the scroll and are not moved here; optional parts are null
		// when they were not created.
		plate.PositionOffset = swipeScroll.GetScrollOffset();
		medalIcon.PositionOffset = swipeScroll.GetScrollOffset();
		if ( redLine != null )
			redLine.PositionOffset = swipeScroll.GetScrollOffset();
		if ( hotIcon != null )
			hotIcon.PositionOffset = swipeScroll.GetScrollOffset();
		if ( bonusBase != null )
			bonusBase.PositionOffset = swipeScroll.GetScrollOffset();
	}
	
	// 初期化
	public void Initialize( UserInterface userInterface, TextureMapPartsGroup group, SwipeScroll swipeScroll, int unitNumber, Vector2 position, int sortingOrder, int materialType )
	{
		ConfigItemList	item;
		
		item = CommonController.ItemListDefine[ 17 ];		// クリスタル１個入手
		// Base medals per crystal from item 17, by integer division: 10 medals for 1 crystal gives
		// 10, while 25 medals for 2 crystals gives 12.
		int		medalNormalPrice = item.ItemUseValue1 / item.ItemPrice1;	// １クリスタルあたりのメダル数
		
		item = CommonController.ItemListDefine[ CommonController.MedalShopProduct[ unitNumber ] ];		// ショップのメダル郡
		int		medalGetCount = item.ItemUseValue1;			// 入手するメダルの数
		// Medals this product's crystal price would yield at the base rate, shown as the
		// struck-through value.
		int		medalOriginalCount = medalNormalPrice * item.ItemPrice1;	// オリジナルの入手するメダルの数
		
		parent = group;
		this.swipeScroll = swipeScroll;
		
		// プレート
		plate = TextureMapParts.Request();
		plate.Initialize( Resources.Load<Sprite>( "TextureMap/list_base04" ), position, new Vector2( 0.0f, 0.0f ), sortingOrder, materialType );
		group.Add( plate );
		
		// アイコン
		medalIcon = TextureMapParts.Request();
		medalIcon.Initialize( Resources.LoadAll<Sprite>( "TextureParts/icon_M" )[ 0 ], position + OffsetMedalIcon, new Vector2( 0.0f, 0.0f ), sortingOrder + 1, materialType );
		group.Add( medalIcon );
		
		// 獲得メダル数
		count = userInterface.AddFigureSet2( group, medalGetCount, 999999, 999999, 26, "/{0:#,0}", false, position + OffsetCount, sortingOrder + 2, materialType );
		count.LinkSwipeScroll( swipeScroll );
		
		// 赤二重線とボーナス
		if ( medalGetCount > medalOriginalCount ) {
			// オリジナル獲得メダル数
			originalCount = userInterface.AddFigureSet2( group, medalOriginalCount, 999999, 999999, 30, "/{0:#,0}", true, position + OffsetOriginalCount, sortingOrder + 3, materialType );
			// The original count, strike-through, bonus base and ratio exist only when the product
			// gives more medals than the base rate. Otherwise those fields stay null, which
			// Display and Finish check.
			originalCount.LinkSwipeScroll( swipeScroll );
			
			// 赤二重線
			redLine = TextureMapParts.Request();
			redLine.Initialize( Resources.Load<Sprite>( "TextureMap/strikethrough" ), position + OffsetRedLine, new Vector2( 0.0f, 0.0f ), sortingOrder + 4, materialType );
			group.Add( redLine );
			
			// ボーナス土台
			bonusBase = TextureMapParts.Request();
			bonusBase.Initialize( Resources.Load<Sprite>( "TextureMap/bobus_sale_bg" ), position + OffsetBonusBase, new Vector2( 0.0f, 0.0f ), sortingOrder + 5, materialType );
			group.Add( bonusBase );
			
			// ボーナス割合
			bonusRatio = userInterface.AddFigureSet2( group, 100 * ( medalGetCount - medalOriginalCount ) / medalOriginalCount, 99, 99, 27, "/{0:#,0}%", true, position + OffsetBonusRatio, sortingOrder + 6, materialType );
			// Bonus percent example: base rate 10 and price 50 give an original of 500. A product
			// of 600 then shows 100 * 100 / 500 = 20, truncated by integer division.
			bonusRatio.LinkSwipeScroll( swipeScroll );
		}
		
		// HOTアイコン
		if ( CommonController.MedalPriceByCrystalHot[ unitNumber ] != 0 ) {
			// The hot flag is looked up by row index unitNumber, not by product ID.
			hotIcon = TextureMapParts.Request();
			hotIcon.Initialize( Resources.Load<Sprite>( "TextureMap/icon_hot" ), position + OffsetHotIcon, new Vector2( 0.0f, 0.0f ), sortingOrder + 7, materialType );
			group.Add( hotIcon );
		}
		
		// Applies the scroll offset at once, so the parts are placed before the first Update.
		Display();
	}
	
	public void Finish()
	{
		plate.Finish();
		medalIcon.Finish();
		count.Finish();
		if ( originalCount != null )
			originalCount.Finish();
		if ( redLine != null )
			redLine.Finish();
		if ( bonusBase != null )
			bonusBase.Finish();
		if ( bonusRatio != null )
			bonusRatio.Finish();
		if ( hotIcon != null )
			hotIcon.Finish();
		// Destroys the GameObject of the SwipeScroll passed to Initialize, as well as this row's
		// own object.
		Destroy( swipeScroll.gameObject );
		Destroy( gameObject );
	}
}
