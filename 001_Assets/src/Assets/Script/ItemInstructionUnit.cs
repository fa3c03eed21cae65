/*
 * One scrollable row of the item list: a plate, an icon frame and a boost icon drawn as
 * texture-map parts, plus a name and a description drawn as font letter sets. Initialize requests
 * the parts, adds them to the parent group and takes the text from CommonController.BoostDefine.
 * After that, Display runs every frame: it hides the row when the swipe scroll reports its
 * position out of view and shifts the three sprite parts by the scroll offset. The text sets
 * follow the scroll through LinkSwipeScroll.
 */
using UnityEngine;
using System;

public class ItemInstructionUnit : MonoBehaviour {
	public static Vector2 OffsetIcon;
	public static Vector2 OffsetName;
	public static Vector2 OffsetInstruction;
	
	private TextureMapPartsGroup parent;
	public Vector2 position;
	private SwipeScroll swipeScroll;
	private TextureMapParts plate;
	private TextureMapParts icon;
	private TextureMapParts item;
	private FontLetterSet name;
	private FontLetterSet instruction;
	public bool Enabled;
	
	// Human:For Object
	void Awake()
	{
	}
	
	// Initialize
	void Start()
	{
	}
	
	// Advance game processing
	void Update()
	{
		if (CommonController.SystemPause){
			return;
		}
		
		Display();
	}
	
	private void Display()
	{
		// Visibility is judged from the unscrolled position, and the scroll supplies the offset
		// separately.
		SetActive(swipeScroll.CheckUnitActive(position));
		plate.PositionOffset = swipeScroll.GetScrollOffset();
		icon.PositionOffset = swipeScroll.GetScrollOffset();
		item.PositionOffset = swipeScroll.GetScrollOffset();
	}
	
	public void Initialize(UserInterface userInterface, TextureMapPartsGroup group, SwipeScroll swipeScroll, int unitNumber, int kind, Vector2 position, int sortingOrder, int materialType)
	{
		parent = group;
		this.position = position;
		this.swipeScroll = swipeScroll;
		ConfigBoost configBoost = CommonController.BoostDefine[kind];
		
		plate = TextureMapParts.Request();
		plate.Initialize(Resources.Load<Sprite>("TextureMap/Q4_base"), position, Vector2.zero, sortingOrder, materialType);
		group.Add(plate);
		icon = TextureMapParts.Request();
		// Draw order within the row: the plate sits at sortingOrder, the frame and both texts one
		// above it, and the boost icon two above.
		icon.Initialize(Resources.Load<Sprite>("TextureMap/item_stan2"), position + OffsetIcon, Vector2.zero, sortingOrder + 1, materialType);
		group.Add(icon);
		item = TextureMapParts.Request();
		// unitNumber picks a sprite from the icon_boost sheet, while kind picks the config entry.
		item.Initialize(Resources.LoadAll<Sprite>("TextureParts/icon_boost")[unitNumber], position + OffsetIcon, Vector2.zero, sortingOrder + 2, materialType);
		group.Add(item);
		
		name = userInterface.AddFontLetterSet(group, "\u00076" + configBoost.Name, position + OffsetName, new Vector2(0.7f, 0.7f), Color.white, Vector2.zero, 0.3f, false, false, sortingOrder + 1, materialType);
		name.LinkSwipeScroll(swipeScroll);
		// A "//" in the config text marks a line break.
		instruction = userInterface.AddFontLetterSet(group, configBoost.Instruction.Replace("//", "\n"), position + OffsetInstruction, new Vector2(0.7f, 0.7f), Color.white, Vector2.zero, 0.23f, false, false, sortingOrder + 1, materialType);
		instruction.LinkSwipeScroll(swipeScroll);
		
		Display();
	}
	
	public void SetActive(bool active)
	{
		plate.gameObject.SetActive(active);
		icon.gameObject.SetActive(active);
		item.gameObject.SetActive(active);
		name.gameObject.SetActive(active);
		instruction.gameObject.SetActive(active);
	}
	
	// Purge of textureMap parts and Script
	public void Finish()
	{
		plate.Finish();
		icon.Finish();
		item.Finish();
		name.Finish();
		instruction.Finish();
		// Also destroys the swipe scroll's GameObject along with the row.
		Destroy(swipeScroll.gameObject);
		Destroy(gameObject);
	}
}
