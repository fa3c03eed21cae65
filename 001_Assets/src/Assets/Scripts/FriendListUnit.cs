/*
 * Draws one friend row inside the scroll. Initialize creates a plate sprite, a user icon, a
 * character icon and a name text in the given parts group, all tied to the same SwipeScroll. Each
 * frame, unless the system is paused, Display shows or hides the whole row according to
 * SwipeScroll.CheckUnitActive for its position and moves the plate by the current scroll offset.
 */
using UnityEngine;

public class FriendListUnit : MonoBehaviour
{
	/// <summary>
	/// Offsets from the row position; FriendList sets them before any row is initialized.
	/// </summary>
	public static Vector2 OffsetUserIcon = Vector2.zero;
	public static Vector2 OffsetCharacterIcon = Vector2.zero;
	public static Vector2 OffsetName = Vector2.zero;

	private TextureMapPartsGroup parent = null;
	public Vector2 position = Vector2.zero;
	private SwipeScroll swipeScroll = null;
	private TextureMapParts plate = null;
	private UserIcon userIcon = null;
	private CharacterIcon characterIcon = null;
	private FontLetterSet fontName = null;
	public bool Enabled = false;

	private void Awake()
	{
	}
	
	private void Start()
	{
	}
	 
	private void Update()
	{
		if(CommonController.SystemPause)return;

		Display();
	}
 
	private void Display()
	{
		SetActive(swipeScroll.CheckUnitActive(position));

		// Only the plate gets the offset here, because the icons and the name are linked to the
		// scroll in Initialize.
		plate.PositionOffset = swipeScroll.GetScrollOffset();
	}

	public void Initialize(UserInterface userInterface, TextureMapPartsGroup group, SwipeScroll swipeScroll, InfoUser infoUser, int unitNumber, Vector2 position, int sortingOrder, int materialType)
	{
		parent = group;
		this.position = position;
		this.swipeScroll = swipeScroll;

		plate = TextureMapParts.Request();
		plate.Initialize(Resources.Load<Sprite>("TextureMap/list_base"), position, Vector2.zero, sortingOrder, materialType);
		group.Add(plate);

		userIcon= userInterface.AddUserIcon(group, infoUser, position + OffsetUserIcon, new Vector2(1.35f, 1.35f), sortingOrder + 1, materialType);
		userIcon.LinkSwipeScroll(swipeScroll);

		// The sorting orders put the user icon and the name one above the plate and the character
		// icon three above it.
		characterIcon= userInterface.AddCharacterIcon(group, infoUser.Get_PaddleEquipped(), position + OffsetCharacterIcon, new Vector2(0.55f, 0.55f), sortingOrder + 3, materialType);
		characterIcon.LinkSwipeScroll(swipeScroll);

		fontName = userInterface.AddFontLetterSet(group, "\u00076" + FontLetterSet.CutByWidth(infoUser.Get_Name(), 0.7f, 1.9f), position + OffsetName, new Vector2(0.7f, 0.7f), new Color(1f, 1f, 1f, 1f), new Vector2(0f, 0f), 0f, false, true, sortingOrder + 1, materialType);
		fontName.LinkSwipeScroll(swipeScroll);

		// Display runs once here so that visibility and the plate offset are correct before the
		// first Update.
		Display();
	}

	public void SetActive(bool active)
	{
		plate.gameObject.SetActive(active);
		userIcon.gameObject.SetActive(active);
		characterIcon.gameObject.SetActive(active);
		fontName.gameObject.SetActive(active);
	}

	public void Finish()
	{
		plate.Finish();
		userIcon.Finish();
		characterIcon.Finish();
		fontName.Finish();
		// Finishes each part before destroying the row's own GameObject.
		GameObject.Destroy(gameObject);
	}
}
