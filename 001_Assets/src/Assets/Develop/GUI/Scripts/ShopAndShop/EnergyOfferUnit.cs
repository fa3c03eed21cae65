/// <summary>
/// Draws one row of the friend list: a plate sprite, a user icon, a character icon and a name, all
/// added to the parent group and linked to the shared SwipeScroll. Initialize places these parts
/// using static offsets that the owning screen must set first. On every unpaused frame, Display
/// shows or hides the row depending on whether the scroll reports its position as visible, and
/// shifts the plate by the scroll offset. Finish releases the parts and destroys both the scroll's
/// game object and the row's own.
/// </summary>
public class EnergyOfferUnit : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// These offsets are relative to a row's position and are shared by all rows.
	/// </summary>
	public static UnityEngine.Vector2			OffsetUserIcon;
	public static UnityEngine.Vector2			OffsetCharacterIcon;
	public static UnityEngine.Vector2			OffsetName;

	private TextureMapPartsGroup				parent;
	/// <summary>
	/// The row's unscrolled position, which CheckUnitActive uses to test visibility.
	/// </summary>
	public  UnityEngine.Vector2					position;
	private SwipeScroll							swipeScroll;

	private TextureMapParts						plate;

	private UserIcon							userIcon;

	private CharacterIcon						characterIcon;

	private FontLetterSet						fontName;

	public  bool								Enabled = false;

	private void Awake()
	{
	}

	private void Start()
	{
	}

	private void Update()
	{
		// While the system is paused, visibility and the plate offset stay frozen.
		if (CommonController.SystemPause == true)
		{
			return;
		}
		Display();
	}

	private void Display()
	{
		SetActive(swipeScroll.CheckUnitActive(position));
		// Only the plate's offset is set here; the icons and the name follow the scroll through
		// LinkSwipeScroll.
		plate.PositionOffset = swipeScroll.GetScrollOffset();
	}

	public void Initialize(UserInterface userInterface, TextureMapPartsGroup group, SwipeScroll swipeScroll, InfoUser infoUser, int unitNumber, UnityEngine.Vector2 position, int sortingOrder, int materialType)
	{
		parent              = group;
		this.position     	= position;
		this.swipeScroll	= swipeScroll;

		plate = TextureMapParts.Request();
		plate.Initialize(UnityEngine.Resources.Load<UnityEngine.Sprite>("TextureMap/list_base02"),	position, new UnityEngine.Vector2(0.0f, 0.0f),	sortingOrder, materialType);
		group.Add(plate);

		userIcon = userInterface.AddUserIcon(group, infoUser, position + OffsetUserIcon, new UnityEngine.Vector2(1.35f, 1.35f),
												sortingOrder + 1, materialType);
		userIcon.LinkSwipeScroll(swipeScroll);

		characterIcon = userInterface.AddCharacterIcon(group, infoUser.Get_PaddleEquipped(), position + OffsetCharacterIcon, new UnityEngine.Vector2(0.55f, 0.55f),
																sortingOrder + 3, materialType);
		characterIcon.LinkSwipeScroll(swipeScroll);

		// The name is trimmed by CutByWidth before the fixed prefix is prepended.
		fontName = userInterface.AddFontLetterSet(group, "\u00076" + FontLetterSet.CutByWidth(infoUser.Get_Name(), 0.7f, 1.2f + 0.02f), position + OffsetName, new UnityEngine.Vector2(0.7f, 0.7f), new UnityEngine.Color(1.0f, 1.0f, 1.0f, 1.0f), new UnityEngine.Vector2(0.0f, 0.0f), 0.0f, false, true,
													sortingOrder + 1, materialType);
		fontName.LinkSwipeScroll(swipeScroll);
		// Calling Display at once makes the row's active state and offset correct before its first
		// Update.
		Display();
	}

	public void	SetActive(bool active)
	{
		plate.gameObject    .SetActive(active);
		userIcon.gameObject .SetActive(active);
		characterIcon.gameObject .SetActive(active);
		fontName.gameObject .SetActive(active);
	}

	public void	Finish()
	{
		plate   .Finish();
		userIcon.Finish();
		characterIcon.Finish();
		fontName.Finish();
		// Also destroys the shared SwipeScroll's game object, along with the row's own.
		Destroy(swipeScroll.gameObject);
		Destroy(gameObject);
	}
}
