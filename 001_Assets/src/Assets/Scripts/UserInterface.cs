/*
 * Manages one layer of menu UI. Initialize loads the widget prefabs and creates a TextureMap for
 * this layer's parts. It then takes a sorting-order band based on how many layers
 * UserInterfaceController already holds, and registers the layer. Finish unregisters the layer and
 * tears down the map, the scroll and this object. Each frame a caller runs ModePreProcess, then
 * its own logic on Mode, then ModePostProcess, which keeps the timers. Most other methods forward
 * to the TextureMap with default names and 0 indices, or build a widget from a prefab. Button
 * pushes live in static UserInterfaceController fields shared by every layer.
 */
using UnityEngine;
using System;

public class UserInterface : MonoBehaviour
{
	/// <summary>
	/// Initialize overwrites every prefab field from Resources under "Prefab/", so prefabs assigned
	/// in the Inspector are replaced once Initialize runs. If a resource is missing, its field is
	/// left null and the matching Add method then fails at Instantiate.
	/// </summary>
	public GameObject	BoostIconPrefab;
	public GameObject	UserIconPrefab;
	public GameObject	UserIconRankPrefab;
	public GameObject	RankIconPrefab;
	public GameObject	GradeIconPrefab;
	public GameObject	CharacterPrefab;
	public GameObject	CharacterIconPrefab;
	public GameObject	PaddleRankIconPrefab;
	public GameObject	FigureSetPrefab;
	public GameObject	FigureSet2Prefab;
	public GameObject	FontLetterSetPrefab;
	public GameObject	CrystalShopUnitPrefab;
	public GameObject	MedalShopUnitPrefab;
	public GameObject	EnergyShopUnitPrefab;
	public GameObject	FriendHelpUnitPrefab;
	public GameObject	RankingUnitPrefab;
	public GameObject	FriendListUnitPrefab;
	public GameObject	FriendInviteUnitPrefab;
	public GameObject	EnergyOfferUnitPrefab;
	public GameObject	RoundRankUpUnitPrefab;
	public GameObject	MailListUnitPrefab;
	public GameObject	EpSendPrefab;
	public GameObject	RoundInstructionUnitPrefab;
	public GameObject	ItemInstructionUnitPrefab;

	/// <summary>
	/// Read by both MakeSwipeScroll overloads; it is loaded in Initialize together with the unit
	/// prefabs.
	/// </summary>
	public GameObject		SwipeScrollPrefab;
	/// <summary>
	/// A component on an object that Initialize instantiates as its own root object, not as a child
	/// of this one. Nearly every layout method below calls straight into it, so none of them can be
	/// used before Initialize.
	/// </summary>
	public TextureMap		UserInterfaceTextureMap;

	/// <summary>
	/// Base sorting order for this layer: 10000 plus 4000 for each layer registered before it.
	/// InitializeMap passes it on to the texture map.
	/// </summary>
	public int				UserInterfaceSortingOrder;
	/// <summary>
	/// Set to the base plus 1000. That stays inside the 4000-wide band, so it never reaches the
	/// base order of the next layer stacked above.
	/// </summary>
	public int				UserInterfaceSortingOrderParts;
	/// <summary>
	/// Neither menu sorting field is assigned anywhere in this class.
	/// </summary>
	public int				MenuInterfaceSortingOrder;
	public int				MenuInterfaceSortingOrderParts;

	/// <summary>
	/// Finish destroys this scroll's object if it is set; nothing in this class assigns it.
	/// </summary>
	public SwipeScroll Scroll;

	/// <summary>
	/// Current state number. Callers may write it directly. ModeOld holds the value Mode had when
	/// ModePreProcess last ran, which lets ModePostProcess detect a change made during the frame.
	/// </summary>
	public int		Mode;
	public int		ModeOld;
	/// <summary>
	/// Counts ModePostProcess calls since the last mode change. It only ever grows by whole steps,
	/// so the int cast in GenerateFireworks is exact.
	/// </summary>
	public float	ModeTimer;
	/// <summary>
	/// Counts every ModePostProcess call since Initialize and, unlike ModeTimer, is never reset on
	/// a mode change.
	/// </summary>
	public float	GeneralTimer;

	/// <summary>
	/// Only stored from the Initialize argument; this class never reads it.
	/// </summary>
	public bool		AboveMenu;
	/// <summary>
	/// False from Initialize until Finish starts, then true for the rest of the object's life.
	/// </summary>
	public bool		Completed;

	/// <summary>
	/// Loads the prefabs, creates the texture map, clears the shared push state, picks the sorting
	/// band, registers the layer and resets the timers and mode. Inside this method the local named
	/// gameObject is the new texture-map object, and it hides this component's own gameObject
	/// property. The sorting order must be computed before AddLayer so that LayerList.Count does
	/// not include this layer yet.
	/// </summary>
	public void Initialize(bool aboveMenu = false)
	{
		// UnitPrefab ロード
		BoostIconPrefab = (GameObject)Resources.Load("Prefab/BoostIconPrefab");
		// Each load is cast with (GameObject). A resource of another type throws
		// InvalidCastException, while a missing one simply gives null.
		UserIconPrefab = (GameObject)Resources.Load("Prefab/UserIconPrefab");
		UserIconRankPrefab = (GameObject)Resources.Load("Prefab/UserIconRankPrefab");
		RankIconPrefab = (GameObject)Resources.Load("Prefab/RankIconPrefab");
		GradeIconPrefab = (GameObject)Resources.Load("Prefab/GradeIconPrefab");
		CharacterPrefab = (GameObject)Resources.Load("Prefab/CharacterPrefab");
		CharacterIconPrefab = (GameObject)Resources.Load("Prefab/CharacterIconPrefab");
		PaddleRankIconPrefab = (GameObject)Resources.Load("Prefab/PaddleRankIconPrefab");
		FigureSetPrefab = (GameObject)Resources.Load("Prefab/FigureSetPrefab");
		FigureSet2Prefab = (GameObject)Resources.Load("Prefab/FigureSet2Prefab");
		FontLetterSetPrefab = (GameObject)Resources.Load("Prefab/FontLetterSetPrefab");
		CrystalShopUnitPrefab = (GameObject)Resources.Load("Prefab/CrystalShopUnitPrefab");
		MedalShopUnitPrefab = (GameObject)Resources.Load("Prefab/MedalShopUnitPrefab");
		EnergyShopUnitPrefab = (GameObject)Resources.Load("Prefab/EnergyShopUnitPrefab");
		FriendHelpUnitPrefab = (GameObject)Resources.Load("Prefab/FriendHelpUnitPrefab");
		RankingUnitPrefab = (GameObject)Resources.Load("Prefab/RankingUnitPrefab");
		FriendListUnitPrefab = (GameObject)Resources.Load("Prefab/FriendListUnitPrefab");
		FriendInviteUnitPrefab = (GameObject)Resources.Load("Prefab/FriendInviteUnitPrefab");
		EnergyOfferUnitPrefab = (GameObject)Resources.Load("Prefab/EnergyOfferUnitPrefab");
		RoundRankUpUnitPrefab = (GameObject)Resources.Load("Prefab/RoundRankUpUnitPrefab");
		MailListUnitPrefab = (GameObject)Resources.Load("Prefab/MailListUnitPrefab");
		EpSendPrefab = (GameObject)Resources.Load("Prefab/EpSendPrefab");
		RoundInstructionUnitPrefab = (GameObject)Resources.Load("Prefab/RoundInstructionUnitPrefab");
		ItemInstructionUnitPrefab = (GameObject)Resources.Load("Prefab/ItemInstructionUnitPrefab");

		// The scroll prefab is only loaded here; scrolls are built on demand by MakeSwipeScroll.
		SwipeScrollPrefab = (GameObject)Resources.Load("Prefab/SwipeScrollPrefab");

		// TextureMap
		GameObject gameObject = Instantiate(Resources.Load("Prefab/TextureMapPrefab")) as GameObject;
		
		// TextureMap 取得
		UserInterfaceTextureMap = gameObject.GetComponent<TextureMap>();
		
		// メインメニュー前描画判定
		AboveMenu = aboveMenu;
		
		// プッシュ保留リセット
		ResetPushed();

		// ソートオーダー
		UserInterfaceSortingOrder = 10000 + UserInterfaceController.LayerList.Count * 4000;
		// Example: with two layers already in LayerList, the base is 10000 + 2 × 4000 = 18000 and
		// the parts order is 19000, while the next layer would start at 22000.
		UserInterfaceSortingOrderParts = UserInterfaceSortingOrder + 1000;

		// Registration comes after the order calculation. If it ran first, this layer would count
		// itself and land 4000 higher.
		UserInterfaceController.AddLayer(this);

		// タイマ初期化
		GeneralTimer = 0f;

		// 終了判定
		Completed = false;
		
		// モード初期化
		SetMode(0);
	}
	
	/// <summary>
	/// Tears the layer down in this order: unregister from the controller, mark Completed, finish
	/// the texture map, destroy the scroll, then destroy this object. Unregistering first removes
	/// the layer from LayerList, so layers initialized afterwards count one layer fewer, and the
	/// layer stops being the one CheckActiveLayer tests.
	/// </summary>
	public void Finish()
	{
		UserInterfaceController.RemoveLayer(this);

		Completed = true;

		// The null checks let Finish run even when Initialize never completed. The texture map is
		// a separate root object, so destroying this gameObject would not reach it; its Finish
		// call is its only teardown here.
		if(UserInterfaceTextureMap != null){
			UserInterfaceTextureMap.Finish();
		}

		if(Scroll != null){
			Destroy(Scroll.gameObject);
		}

		// Here gameObject is this component's own object, not the texture-map local used in
		// Initialize.
		Destroy(gameObject);
	}
	
	/// <summary>
	/// Forwards straight to the texture map with no null check, so it throws if called before
	/// Initialize or after the map is gone.
	/// </summary>
	public void CleanUp()
	{
		UserInterfaceTextureMap.CleanUp();
	}

	/// <summary>
	/// Sets ModeOld together with Mode, so the next ModePostProcess sees no change and moves
	/// ModeTimer from 0 to 1. Assigning Mode directly instead leaves ModeOld stale, so
	/// ModePostProcess resets ModeTimer to 0. The two routes therefore differ by one frame on the
	/// timer.
	/// </summary>
	public void SetMode(int mode)
	{
		Mode = ModeOld = mode;
		ModeTimer = 0f;
	}
	
	/// <summary>
	/// Returns true when this layer should skip its mode logic for the frame, and false when it may
	/// act. The snapshot of Mode into ModeOld happens before any early return, so ModePostProcess
	/// always compares against the value at the start of this frame.
	/// </summary>
	public bool ModePreProcess()
	{
		ModeOld = Mode;

		// Skip if an exit confirmation exists, the system is paused, this layer is not the active
		// one, or the device has just resumed. One true condition is enough.
		if(UserInterfaceController.exitConfirm != null ||
		   CommonController.SystemPause ||
		   !UserInterfaceController.CheckActiveLayer(this) ||
		   CommonController.DeviceResumed){
			return true;
		}
		return false;
	}

	/// <summary>
	/// If Mode changed since ModePreProcess, ModeTimer restarts at 0; otherwise it grows by one.
	/// Example: Mode goes from 2 to 3 during the frame, so ModeTimer becomes 0, and on the next
	/// unchanged frame it becomes 1. GeneralTimer grows by one in both cases. Call this exactly
	/// once per frame, after the mode logic, for the timers to count frames.
	/// </summary>
	public void ModePostProcess()
	{
		if(Mode != ModeOld){
			ModeTimer = 0f;
		}else{
			ModeTimer++;
		}
		GeneralTimer++;
	}

	/// <summary>
	/// Static because the push state is global and shared by all layers. Initialize calls it, so
	/// opening a layer discards any press pending on the layers below.
	/// </summary>
	public static void ResetPushed()
	{
		// プッシュ番号リセット
		UserInterfaceController.PushMask = false;
		UserInterfaceController.PrePushed = 0;
		UserInterfaceController.Pushed = 0;
		UserInterfaceController.Pushing = false;
	}
	
	/// <summary>
	/// True only when the pre-push id stored on the controller equals pushedId exactly.
	/// </summary>
	public static bool CheckPrePushed(int pushedId)
	{
		return UserInterfaceController.PrePushed == pushedId;
	}

	public static bool CheckPushed(int pushedId)
	{
		return UserInterfaceController.Pushed == pushedId;
	}
	
	/// <summary>
	/// Treats pushedId as the first of count consecutive button ids and returns the offset of the
	/// pushed one, or -1 when the press is outside that run. Example: with Pushed 105, pushedId 100
	/// and count 10 it returns 5. With Pushed 99 or 110 it returns -1, and a count of 0 always
	/// gives -1.
	/// </summary>
	public static int CheckPushed(int pushedId, int count)
	{
		int value = (int)UserInterfaceController.Pushed - pushedId;
		if(value < 0 || value >= count){
			return -1;
		}
		return value;
	}

	/// <summary>
	/// Sets up the texture map with fixed 792 by 1136 dimensions and this layer's base sorting
	/// order. The map must be initialized before any named-part lookups below.
	/// </summary>
	public void InitializeMap(string name)
	{
		UserInterfaceTextureMap.Initialize(name, 792f, 1136f, UserInterfaceSortingOrder);
	}
	
	/// <summary>
	/// Same fixed dimensions and sorting order as InitializeMap, but goes through the map's
	/// Initialize2 entry point.
	/// </summary>
	public void InitializeMap2(string name)
	{
		UserInterfaceTextureMap.Initialize2(name, 792f, 1136f, UserInterfaceSortingOrder);
	}
	
	/// <summary>
	/// Creates an empty group at the origin. The overloads below pick a position and a start/end
	/// range of named parts for the texture map to put into the new group.
	/// </summary>
	public TextureMapPartsGroup MakePartsGroup()
	{
		return UserInterfaceTextureMap.MakePartsGroup(Vector2.zero);
	}
	
	public TextureMapPartsGroup MakePartsGroup(Vector2 position)
	{
		return UserInterfaceTextureMap.MakePartsGroup(position);
	}

	/// <summary>
	/// Resolves the group position from a named map position and adds no parts.
	/// </summary>
	public TextureMapPartsGroup MakePartsGroup(string positionName)
	{
		return UserInterfaceTextureMap.MakePartsGroup(UserInterfaceTextureMap.GetPosition(positionName));
	}
	
	public TextureMapPartsGroup MakePartsGroup(string positionName, string startName)
	{
		// Passing the same name with index 0 as both start and end makes the range a single part.
		return UserInterfaceTextureMap.MakePartsGroup(UserInterfaceTextureMap.GetPosition(positionName), startName, 0, startName, 0);
	}

	public TextureMapPartsGroup MakePartsGroup(string positionName, string startName, int startNumber)
	{
		// The same single-part range as above, at a chosen index.
		return UserInterfaceTextureMap.MakePartsGroup(UserInterfaceTextureMap.GetPosition(positionName), startName, startNumber, startName, startNumber);
	}

	/// <summary>
	/// Two names give a range from startName to endName; any index that is left out defaults to 0.
	/// </summary>
	public TextureMapPartsGroup MakePartsGroup(string positionName, string startName, string endName)
	{
		return UserInterfaceTextureMap.MakePartsGroup(UserInterfaceTextureMap.GetPosition(positionName), startName, 0, endName, 0);
	}

	public TextureMapPartsGroup MakePartsGroup(string positionName, string startName, int startNumber, string endName)
	{
		return UserInterfaceTextureMap.MakePartsGroup(UserInterfaceTextureMap.GetPosition(positionName), startName, startNumber, endName, 0);
	}

	public TextureMapPartsGroup MakePartsGroup(string positionName, string startName, string endName, int endNumber)
	{
		return UserInterfaceTextureMap.MakePartsGroup(UserInterfaceTextureMap.GetPosition(positionName), startName, 0, endName, endNumber);
	}

	public TextureMapPartsGroup MakePartsGroup(string positionName, string startName, int startNumber, string endName, int endNumber)
	{
		return UserInterfaceTextureMap.MakePartsGroup(UserInterfaceTextureMap.GetPosition(positionName), startName, startNumber, endName, endNumber);
	}

	/// <summary>
	/// These overloads read an indexed position, so several groups can sit at the numbered copies
	/// of one named position.
	/// </summary>
	public TextureMapPartsGroup MakePartsGroup(string positionName, int positionNumber)
	{
		return UserInterfaceTextureMap.MakePartsGroup(UserInterfaceTextureMap.GetPosition(positionName, positionNumber));
	}

	public TextureMapPartsGroup MakePartsGroup(string positionName, int positionNumber, string startName)
	{
		// Single-part range again: startName with index 0 as both ends, placed at the indexed
		// position.
		return UserInterfaceTextureMap.MakePartsGroup(UserInterfaceTextureMap.GetPosition(positionName, positionNumber), startName, 0, startName, 0);
	}

	public TextureMapPartsGroup MakePartsGroup(string positionName, int positionNumber, string startName, int startNumber)
	{
		return UserInterfaceTextureMap.MakePartsGroup(UserInterfaceTextureMap.GetPosition(positionName, positionNumber), startName, startNumber, startName, startNumber);
	}

	public TextureMapPartsGroup MakePartsGroup(string positionName, int positionNumber, string startName, string endName)
	{
		return UserInterfaceTextureMap.MakePartsGroup(UserInterfaceTextureMap.GetPosition(positionName, positionNumber), startName, 0, endName, 0);
	}

	public TextureMapPartsGroup MakePartsGroup(string positionName, int positionNumber, string startName, int startNumber, string endName)
	{
		return UserInterfaceTextureMap.MakePartsGroup(UserInterfaceTextureMap.GetPosition(positionName, positionNumber), startName, startNumber, endName, 0);
	}

	public TextureMapPartsGroup MakePartsGroup(string positionName, int positionNumber, string startName, string endName, int endNumber)
	{
		return UserInterfaceTextureMap.MakePartsGroup(UserInterfaceTextureMap.GetPosition(positionName, positionNumber), startName, 0, endName, endNumber);
	}

	public TextureMapPartsGroup MakePartsGroup(string positionName, int positionNumber, string startName, int startNumber, string endName, int endNumber)
	{
		return UserInterfaceTextureMap.MakePartsGroup(UserInterfaceTextureMap.GetPosition(positionName, positionNumber), startName, startNumber, endName, endNumber);
	}

	/// <summary>
	/// AddPartsGroup overloads add a part range to an existing group. As with MakePartsGroup, a
	/// single name becomes both ends and any missing index is 0.
	/// </summary>
	public void AddPartsGroup(TextureMapPartsGroup textureMapPartsGroup, string startName)
	{
		UserInterfaceTextureMap.AddPartsGroup(textureMapPartsGroup, startName, 0, startName, 0);
	}

	public void AddPartsGroup(TextureMapPartsGroup textureMapPartsGroup, string startName, int startNumber)
	{
		UserInterfaceTextureMap.AddPartsGroup(textureMapPartsGroup, startName, startNumber, startName, startNumber);
	}

	public void AddPartsGroup(TextureMapPartsGroup textureMapPartsGroup, string startName, string endName)
	{
		UserInterfaceTextureMap.AddPartsGroup(textureMapPartsGroup, startName, 0, endName, 0);
	}

	public void AddPartsGroup(TextureMapPartsGroup textureMapPartsGroup, string startName, int startNumber, string endName)
	{
		UserInterfaceTextureMap.AddPartsGroup(textureMapPartsGroup, startName, startNumber, endName, 0);
	}

	public void AddPartsGroup(TextureMapPartsGroup textureMapPartsGroup, string startName, string endName, int endNumber)
	{
		UserInterfaceTextureMap.AddPartsGroup(textureMapPartsGroup, startName, 0, endName, endNumber);
	}

	public void AddPartsGroup(TextureMapPartsGroup textureMapPartsGroup, string startName, int startNumber, string endName, int endNumber)
	{
		UserInterfaceTextureMap.AddPartsGroup(textureMapPartsGroup, startName, startNumber, endName, endNumber);
	}

	/// <summary>
	/// RemovePartsGroup overloads mirror AddPartsGroup's defaults, so a range added through one
	/// overload can be removed by calling the matching overload with the same arguments.
	/// </summary>
	public void RemovePartsGroup(TextureMapPartsGroup textureMapPartsGroup, string startName)
	{
		UserInterfaceTextureMap.RemovePartsGroup(textureMapPartsGroup, startName, 0, startName, 0);
	}

	public void RemovePartsGroup(TextureMapPartsGroup textureMapPartsGroup, string startName, int startNumber)
	{
		UserInterfaceTextureMap.RemovePartsGroup(textureMapPartsGroup, startName, startNumber, startName, startNumber);
	}

	public void RemovePartsGroup(TextureMapPartsGroup textureMapPartsGroup, string startName, string endName)
	{
		UserInterfaceTextureMap.RemovePartsGroup(textureMapPartsGroup, startName, 0, endName, 0);
	}

	public void RemovePartsGroup(TextureMapPartsGroup textureMapPartsGroup, string startName, int startNumber, string endName)
	{
		UserInterfaceTextureMap.RemovePartsGroup(textureMapPartsGroup, startName, startNumber, endName, 0);
	}

	public void RemovePartsGroup(TextureMapPartsGroup textureMapPartsGroup, string startName, string endName, int endNumber)
	{
		UserInterfaceTextureMap.RemovePartsGroup(textureMapPartsGroup, startName, 0, endName, endNumber);
	}

	public void RemovePartsGroup(TextureMapPartsGroup textureMapPartsGroup, string startName, int startNumber, string endName, int endNumber)
	{
		UserInterfaceTextureMap.RemovePartsGroup(textureMapPartsGroup, startName, startNumber, endName, endNumber);
	}

	/// <summary>
	/// Removes by a single name rather than a start/end range.
	/// </summary>
	public void RemovePartsGroupName(TextureMapPartsGroup textureMapPartsGroup, string name)
	{
		UserInterfaceTextureMap.RemovePartsGroupName(textureMapPartsGroup, name);
	}

	/// <summary>
	/// Duplicates a model group through the texture map with no position, enable flag or range
	/// given.
	/// </summary>
	public TextureMapPartsGroup DuplicatePartsGroup(TextureMapPartsGroup model)
	{
		return UserInterfaceTextureMap.DuplicatePartsGroup(model);
	}

	/// <summary>
	/// The other overloads also set the copy's position and enabled state and pass a part range.
	/// The range follows the same defaults as MakePartsGroup: one name means a single part, and a
	/// missing index is 0.
	/// </summary>
	public TextureMapPartsGroup DuplicatePartsGroup(TextureMapPartsGroup model, Vector2 position, bool enabled, string startName)
	{
		return UserInterfaceTextureMap.DuplicatePartsGroup(model, position, enabled, startName, 0, startName, 0);
	}

	public TextureMapPartsGroup DuplicatePartsGroup(TextureMapPartsGroup model, Vector2 position, bool enabled, string startName, int startNumber)
	{
		return UserInterfaceTextureMap.DuplicatePartsGroup(model, position, enabled, startName, startNumber, startName, startNumber);
	}

	public TextureMapPartsGroup DuplicatePartsGroup(TextureMapPartsGroup model, Vector2 position, bool enabled, string startName, string endName)
	{
		return UserInterfaceTextureMap.DuplicatePartsGroup(model, position, enabled, startName, 0, endName, 0);
	}

	public TextureMapPartsGroup DuplicatePartsGroup(TextureMapPartsGroup model, Vector2 position, bool enabled, string startName, int startNumber, string endName)
	{
		return UserInterfaceTextureMap.DuplicatePartsGroup(model, position, enabled, startName, startNumber, endName, 0);
	}

	public TextureMapPartsGroup DuplicatePartsGroup(TextureMapPartsGroup model, Vector2 position, bool enabled, string startName, string endName, int endNumber)
	{
		return UserInterfaceTextureMap.DuplicatePartsGroup(model, position, enabled, startName, 0, endName, endNumber);
	}

	public TextureMapPartsGroup DuplicatePartsGroup(TextureMapPartsGroup model, Vector2 position, bool enabled, string startName, int startNumber, string endName, int endNumber)
	{
		return UserInterfaceTextureMap.DuplicatePartsGroup(model, position, enabled, startName, startNumber, endName, endNumber);
	}

	/// <summary>
	/// Looks up a part by name with index 0.
	/// </summary>
	public TextureMapParts GetTextureMapParts(string name)
	{
		return GetTextureMapParts(name, 0);
	}
	
	public TextureMapParts GetTextureMapParts(string name, int number)
	{
		return UserInterfaceTextureMap.GetTextureMapParts(name, number);
	}

	/// <summary>
	/// Overloads without an index read entry 0.
	/// </summary>
	public Vector2 GetPosition(string name)
	{
		return GetPosition(name, 0);
	}

	public Vector2 GetPosition(string name, int number)
	{
		return UserInterfaceTextureMap.GetPosition(name, number);
	}
	
	public Vector2 GetPositionTopLeft(string name)
	{
		return GetPositionTopLeft(name, 0);
	}
	
	/// <summary>
	/// Uses hit as half-extents, as GetExpBarLengthFull does when it doubles hit.x. Example:
	/// position (1, 2) with hit (0.5, 0.3) gives (0.5, 2.3), one half-width left and one
	/// half-height up.
	/// </summary>
	public Vector2 GetPositionTopLeft(string name, int number)
	{
		Vector2 a = UserInterfaceTextureMap.GetHit(name, number);
		return UserInterfaceTextureMap.GetPosition(name, number) + new Vector2(-a.x, a.y);
	}
	
	/// <summary>
	/// Delegates to the map for the offset between the two named, indexed parts.
	/// </summary>
	public Vector2 GetDistance(string startName, int startNumber, string endName, int endNumber)
	{
		return UserInterfaceTextureMap.GetDistance(startName, startNumber, endName, endNumber);
	}

	/// <summary>
	/// Hit of the named part at index 0; other methods here read it as half-width and half-height.
	/// </summary>
	public Vector2 GetHit(string name)
	{
		return GetHit(name, 0);
	}
	
	public Vector2 GetHit(string name, int number)
	{
		return UserInterfaceTextureMap.GetHit(name, number);
	}
	
	/// <summary>
	/// Reads the sorting order of a named part, index 0 unless one is given.
	/// </summary>
	public int GetSortingOrder(string name)
	{
		return UserInterfaceTextureMap.GetSortingOrder(name, 0);
	}
	
	public int GetSortingOrder(string name, int number)
	{
		return UserInterfaceTextureMap.GetSortingOrder(name, number);
	}

	/// <summary>
	/// Three ways to name the new sprite: by sprite name, by sprite name and index, or by passing a
	/// Sprite directly.
	/// </summary>
	public void ChangePartsSprite(string name, int number, string spriteName)
	{
		UserInterfaceTextureMap.ChangePartsSprite(name, number, spriteName);
	}
	
	public void ChangePartsSprite(string name, int number, string spriteName, int spriteNumber)
	{
		UserInterfaceTextureMap.ChangePartsSprite(name, number, spriteName, spriteNumber);
	}
	
	public void ChangePartsSprite(string name, int number, Sprite sprite)
	{
		UserInterfaceTextureMap.ChangePartsSprite(name, number, sprite);
	}

	/// <summary>
	/// Sets the scale of one indexed part to an absolute value.
	/// </summary>
	public void SetScale(string name, int number, Vector2 scale)
	{
		UserInterfaceTextureMap.SetScale(name, number, scale);
	}
	
	/// <summary>
	/// SetPosition places the part at an absolute position, while MovePosition below shifts it by
	/// an offset. Both use index 0 when none is given.
	/// </summary>
	public void SetPosition(string name, Vector2 position)
	{
		SetPosition(name, 0, position);
	}
	
	public void SetPosition(string name, int number, Vector2 position)
	{
		UserInterfaceTextureMap.SetPosition(name, number, position);
	}
	
	public void MovePosition(string name, Vector2 offset)
	{
		UserInterfaceTextureMap.MovePosition(name, 0, offset);
	}
	
	public void MovePosition(string name, int number, Vector2 offset)
	{
		UserInterfaceTextureMap.MovePosition(name, number, offset);
	}
	
	/// <summary>
	/// Sets Pushable to 0 and tints the group's first part to half brightness at full alpha. The
	/// group must have at least one part, or the PartsList[0] access throws.
	/// </summary>
	public void SetButtonDisable(TextureMapPartsGroup button)
	{
		button.Pushable = 0;
		button.PartsList[0].SetColor(new Color(0.5f, 0.5f, 0.5f, 1f));
	}
	
	// ブーストアイコン追加
	public BoostIcon AddBoostIcon(TextureMapPartsGroup group, int kind, Vector2 position, Vector2 scale, int sortingOrder, int materialType)
	{
		// Icon builders share one pattern: instantiate the prefab, take its component, initialize
		// it, then add it to the given group. The component must exist on the prefab, or
		// GetComponent returns null and the Initialize call throws.
		GameObject gameObject = (GameObject)Instantiate(BoostIconPrefab);
		BoostIcon boostIcon = gameObject.GetComponent<BoostIcon>();
		boostIcon.Initialize(kind, position, scale, sortingOrder, materialType);
		group.Add(boostIcon);
		return boostIcon;
	}
	
	// ユーザー情報アイコン追加
	public UserIcon AddUserIcon(TextureMapPartsGroup group, InfoUser infoUser, Vector2 position, Vector2 scale, int sortingOrder, int materialType = 0)
	{
		// materialType is optional here and defaults to 0.
		GameObject gameObject = (GameObject)Instantiate(UserIconPrefab);
		UserIcon userIcon = gameObject.GetComponent<UserIcon>();
		userIcon.Initialize(infoUser, position, scale, sortingOrder, materialType);
		group.Add(userIcon);
		return userIcon;
	}
	
	// ユーザー情報アイコン(ランク付き)追加
	public UserIconRank AddUserIconRank(TextureMapPartsGroup group, int rank, Vector2 position, Vector2 scale, int sortingOrder, int materialType)
	{
		// Takes a rank number rather than an InfoUser.
		GameObject gameObject = (GameObject)Instantiate(UserIconRankPrefab);
		UserIconRank userIconRank = gameObject.GetComponent<UserIconRank>();
		userIconRank.Initialize(rank, position, scale, sortingOrder, materialType);
		group.Add(userIconRank);
		return userIconRank;
	}
	
	// ランクアイコン追加
	public RankIcon AddRankIcon(TextureMapPartsGroup group, int rank, Vector2 position, Vector2 scale, int sortingOrder, int materialType)
	{
		GameObject gameObject = (GameObject)Instantiate(RankIconPrefab);
		RankIcon rankIcon = gameObject.GetComponent<RankIcon>();
		rankIcon.Initialize(rank, position, scale, sortingOrder, materialType);
		group.Add(rankIcon);
		return rankIcon;
	}
	
	// グレードアイコン追加
	public GradeIcon AddGradeIcon(TextureMapPartsGroup group, InfoUser infoUser, Vector2 position, Vector2 scale, int sortingOrder, int materialType)
	{
		// Gets its data from InfoUser, like AddUserIcon.
		GameObject gameObject = (GameObject)Instantiate(GradeIconPrefab);
		GradeIcon gradeIcon = gameObject.GetComponent<GradeIcon>();
		gradeIcon.Initialize(infoUser, position, scale, sortingOrder, materialType);
		group.Add(gradeIcon);
		return gradeIcon;
	}
	
	// キャラクター追加
	public Character AddCharacter(TextureMapPartsGroup group, int kind, int pattern, Vector2 position, Vector2 scale, int sortingOrder, int materialType = 0)
	{
		// A character needs both a kind and a pattern; materialType defaults to 0.
		GameObject gameObject = (GameObject)Instantiate(CharacterPrefab);
		Character character = gameObject.GetComponent<Character>();
		character.Initialize(kind, pattern, position, scale, sortingOrder, materialType);
		group.Add(character);
		return character;
	}
	
	// キャラアイコン追加
	public CharacterIcon AddCharacterIcon(TextureMapPartsGroup group, int kind, Vector2 position, Vector2 scale, int sortingOrder, int materialType)
	{
		GameObject gameObject = (GameObject)Instantiate(CharacterIconPrefab);
		CharacterIcon characterIcon = gameObject.GetComponent<CharacterIcon>();
		characterIcon.Initialize(kind, position, scale, sortingOrder, materialType);
		group.Add(characterIcon);
		return characterIcon;
	}
	
	// パドルランクアイコン追加
	public PaddleRankIcon AddPaddleRankIcon(TextureMapPartsGroup group, int rank, Vector2 position, Vector2 scale, int sortingOrder, int materialType = 0)
	{
		// Builds a paddle-rank icon from a rank number; materialType is optional.
		GameObject gameObject = (GameObject)Instantiate(PaddleRankIconPrefab);
		PaddleRankIcon paddleRankIcon = gameObject.GetComponent<PaddleRankIcon>();
		paddleRankIcon.Initialize(rank, position, scale, sortingOrder, materialType);
		group.Add(paddleRankIcon);
		return paddleRankIcon;
	}
	
	// 数字セットプレハブ
	public FigureSet AddFigureSet(TextureMapPartsGroup group, Vector2 position, int type, int value, int sortingOrder, int materialType)
	{
		// The parameter order differs from the Initialize call: position comes before type and
		// value here, and after them in Initialize.
		GameObject gameObject = (GameObject)Instantiate(FigureSetPrefab);
		FigureSet figureSet = gameObject.GetComponent<FigureSet>();
		figureSet.Initialize(type, value, position, sortingOrder, materialType);
		group.Add(figureSet);
		return figureSet;
	}

	// 数字セットプレハブ
	public FigureSet AddFigureSet(TextureMapPartsGroup group, string name, int number, int type, int value, int sortingOrder, int materialType)
	{
		// Places the figures at a named, indexed map position instead of a raw vector.
		GameObject gameObject = (GameObject)Instantiate(FigureSetPrefab);
		FigureSet figureSet = gameObject.GetComponent<FigureSet>();
		figureSet.Initialize(type, value, UserInterfaceTextureMap.GetPosition(name, number), sortingOrder, materialType);
		group.Add(figureSet);
		return figureSet;
	}

	// 数字セットプレハブ
	public FigureSet2 AddFigureSet2(TextureMapPartsGroup group, long value, long valueMax, long valueDispStep, int font, string format, bool centering, Vector2 position, int sortingOrder, int materialType = 0)
	{
		// Overloads without valueBase pass 0 for it. Every FigureSet2 overload passes false as the
		// last Initialize argument.
		GameObject gameObject = (GameObject)Instantiate(FigureSet2Prefab);
		FigureSet2 figureSet = gameObject.GetComponent<FigureSet2>();
		figureSet.Initialize(value, valueMax, valueDispStep, 0, font, format, centering, position, sortingOrder, materialType, false);

		group.Add(figureSet);
		return figureSet;
	}

	/// <summary>
	/// Adds the right flag and forwards it to the FigureSet2 Initialize overload that takes it.
	/// </summary>
	public FigureSet2 AddFigureSet2(TextureMapPartsGroup group, long value, long valueMax, long valueDispStep, int font, string format, bool centering, bool right, Vector2 position, int sortingOrder, int materialType)
	{
		GameObject gameObject = (GameObject)Instantiate(FigureSet2Prefab);
		FigureSet2 figureSet = gameObject.GetComponent<FigureSet2>();
		figureSet.Initialize(value, valueMax, valueDispStep, 0, font, format, centering, right, position, sortingOrder, materialType, false);

		group.Add(figureSet);
		return figureSet;
	}
	
	/// <summary>
	/// Resolves the position from a named, indexed map entry before initializing.
	/// </summary>
	public FigureSet2 AddFigureSet2(TextureMapPartsGroup group, long value, long valueMax, long valueDispStep, int font, string format, bool centering, string name, int number, int sortingOrder, int materialType)
	{
		GameObject gameObject = (GameObject)Instantiate(FigureSet2Prefab);
		FigureSet2 figureSet = gameObject.GetComponent<FigureSet2>();
		figureSet.Initialize(value, valueMax, valueDispStep, 0, font, format, centering, UserInterfaceTextureMap.GetPosition(name, number), sortingOrder, materialType, false);

		group.Add(figureSet);
		return figureSet;
	}

	public FigureSet2 AddFigureSet2(TextureMapPartsGroup group, long value, long valueMax, long valueDispStep, int font, string format, bool centering, bool right, string name, int number, int sortingOrder, int materialType)
	{
		GameObject gameObject = (GameObject)Instantiate(FigureSet2Prefab);
		FigureSet2 figureSet = gameObject.GetComponent<FigureSet2>();
		figureSet.Initialize(value, valueMax, valueDispStep, 0, font, format, centering, right, UserInterfaceTextureMap.GetPosition(name, number), sortingOrder, materialType, false);
		
		group.Add(figureSet);
		return figureSet;
	}
	
	// 数字セットプレハブ
	public FigureSet2 AddFigureSet2(TextureMapPartsGroup group, long value, long valueMax, long valueDispStep, long valueBase, int font, string format, bool centering, Vector2 position, int sortingOrder, int materialType = 0)
	{
		// Overloads from here on take valueBase explicitly instead of defaulting it to 0.
		GameObject gameObject = (GameObject)Instantiate(FigureSet2Prefab);
		FigureSet2 figureSet = gameObject.GetComponent<FigureSet2>();
		figureSet.Initialize(value, valueMax, valueDispStep, valueBase, font, format, centering, position, sortingOrder, materialType, false);
		
		group.Add(figureSet);
		return figureSet;
	}
	
	public FigureSet2 AddFigureSet2(TextureMapPartsGroup group, long value, long valueMax, long valueDispStep, long valueBase, int font, string format, bool centering, bool right, Vector2 position, int sortingOrder, int materialType)
	{
		GameObject gameObject = (GameObject)Instantiate(FigureSet2Prefab);
		FigureSet2 figureSet = gameObject.GetComponent<FigureSet2>();
		figureSet.Initialize(value, valueMax, valueDispStep, valueBase, font, format, centering, right, position, sortingOrder, materialType, false);
		
		group.Add(figureSet);
		return figureSet;
	}
	
	public FigureSet2 AddFigureSet2(TextureMapPartsGroup group, long value, long valueMax, long valueDispStep, long valueBase, int font, string format, bool centering, string name, int number, int sortingOrder, int materialType)
	{
		GameObject gameObject = (GameObject)Instantiate(FigureSet2Prefab);
		FigureSet2 figureSet = gameObject.GetComponent<FigureSet2>();
		figureSet.Initialize(value, valueMax, valueDispStep, valueBase, font, format, centering, UserInterfaceTextureMap.GetPosition(name, number), sortingOrder, materialType, false);
		
		group.Add(figureSet);
		return figureSet;
	}
	
	public FigureSet2 AddFigureSet2(TextureMapPartsGroup group, long value, long valueMax, long valueDispStep, long valueBase, int font, string format, bool centering, bool right, string name, int number, int sortingOrder, int materialType)
	{
		GameObject gameObject = (GameObject)Instantiate(FigureSet2Prefab);
		FigureSet2 figureSet = gameObject.GetComponent<FigureSet2>();
		figureSet.Initialize(value, valueMax, valueDispStep, valueBase, font, format, centering, right, UserInterfaceTextureMap.GetPosition(name, number), sortingOrder, materialType, false);
		
		group.Add(figureSet);
		return figureSet;
	}
	
	// 文字セットプレハブ
	public FontLetterSet AddFontLetterSet(TextureMapPartsGroup group, string str, Vector2 position, Vector2 scale, Color color, Vector2 areaSize, float feed, bool centeringHorizontal, bool centeringVertical, int sortingOrder, int materialType = 0)
	{
		// Adds a text block with area size, feed and centering options, then attaches it to the
		// group.
		GameObject gameObject = (GameObject)Instantiate(FontLetterSetPrefab);
		FontLetterSet fontLetterSet = gameObject.GetComponent<FontLetterSet>();
		fontLetterSet.Initialize(str, position, scale, color, areaSize, feed, centeringHorizontal, centeringVertical, sortingOrder, materialType);
		group.Add(fontLetterSet);
		return fontLetterSet;
	}

	public FontLetterSet AddFontLetterSet(TextureMapPartsGroup group, string str, Vector2 position, Vector2 scale, Color color, Vector2 areaSize, float feed, bool centeringHorizontal, bool centeringVertical, bool right, int sortingOrder, int materialType)
	{
		// Adds a right flag ahead of sortingOrder; materialType is required in this overload.
		GameObject gameObject = (GameObject)Instantiate(FontLetterSetPrefab);
		FontLetterSet fontLetterSet = gameObject.GetComponent<FontLetterSet>();
		fontLetterSet.Initialize(str, position, scale, color, areaSize, feed, centeringHorizontal, centeringVertical, right, sortingOrder, materialType);
		group.Add(fontLetterSet);
		return fontLetterSet;
	}
	
	public CrystalShopUnit AddCrystalShopUnit(TextureMapPartsGroup group, SwipeScroll swipeScroll, int unitNumber, Vector2 position, int sortingOrder, int materialType)
	{
		// Unlike the icon builders, unit builders do not call group.Add. They pass this layer and
		// the group to the unit's Initialize, which is left to attach itself.
		GameObject gameObject = (GameObject)Instantiate(CrystalShopUnitPrefab);
		CrystalShopUnit crystalShopUnit = gameObject.GetComponent<CrystalShopUnit>();
		crystalShopUnit.Initialize(this, group, swipeScroll, unitNumber, position, sortingOrder, materialType);
		return crystalShopUnit;
	}
	
	public TextureMapPartsGroup AddCrystalShopButton(TextureMapPartsGroup group, string spriteName, Vector2 position, Vector2 hit, int sortingOrder, int materialType)
	{
		// Button builders share one pattern. A pooled part is initialized with the sprite at
		// "TextureMap/" + spriteName and added to the given group for display. A new group made at
		// the same position then takes the part through AddWithFosterParent and gets the hit size.
		// That new group is the one returned.
		TextureMapParts parts = TextureMapParts.Request();
		parts.Initialize(Resources.Load<Sprite>("TextureMap/" + spriteName), position, hit, sortingOrder, materialType);
		group.Add(parts);
		
		TextureMapPartsGroup shopButton = MakePartsGroup(position);
		shopButton.AddWithFosterParent(parts);
		shopButton.Hit = hit;

		return shopButton;
	}

	public MedalShopUnit AddMedalShopUnit(TextureMapPartsGroup group, SwipeScroll swipeScroll, int unitNumber, Vector2 position, int sortingOrder, int materialType)
	{
		// Medal shop units take the same arguments and follow the same unit pattern as crystal
		// shop units.
		GameObject gameObject = (GameObject)Instantiate(MedalShopUnitPrefab);
		MedalShopUnit medalShopUnit = gameObject.GetComponent<MedalShopUnit>();
		medalShopUnit.Initialize(this, group, swipeScroll, unitNumber, position, sortingOrder, materialType);
		return medalShopUnit;
	}
	
	public TextureMapPartsGroup AddMedalShopButton(TextureMapPartsGroup group, string spriteName, Vector2 position, Vector2 hit, int sortingOrder, int materialType)
	{
		// Same button pattern as AddCrystalShopButton.
		TextureMapParts parts = TextureMapParts.Request();
		parts.Initialize(Resources.Load<Sprite>("TextureMap/" + spriteName), position, hit, sortingOrder, materialType);
		group.Add(parts);
		
		TextureMapPartsGroup shopButton = MakePartsGroup(position);
		shopButton.AddWithFosterParent(parts);
		shopButton.Hit = hit;
		
		return shopButton;
	}
	
	public EnergyShopUnit AddEnergyShopUnit(TextureMapPartsGroup group, SwipeScroll swipeScroll, int unitNumber, Vector2 position, int sortingOrder, int materialType)
	{
		// Energy shop units likewise rely on their own Initialize to attach to the group.
		GameObject gameObject = (GameObject)Instantiate(EnergyShopUnitPrefab);
		EnergyShopUnit energyShopUnit = gameObject.GetComponent<EnergyShopUnit>();
		energyShopUnit.Initialize(this, group, swipeScroll, unitNumber, position, sortingOrder, materialType);
		return energyShopUnit;
	}
	
	public TextureMapPartsGroup AddEnergyShopButton(TextureMapPartsGroup group, string spriteName, Vector2 position, Vector2 hit, int sortingOrder, int materialType)
	{
		// Same button pattern, for energy shop rows.
		TextureMapParts parts = TextureMapParts.Request();
		parts.Initialize(Resources.Load<Sprite>("TextureMap/" + spriteName), position, hit, sortingOrder, materialType);
		group.Add(parts);
		
		TextureMapPartsGroup shopButton = MakePartsGroup(position);
		shopButton.AddWithFosterParent(parts);
		shopButton.Hit = hit;
		
		return shopButton;
	}
	
	public FriendHelpUnit AddFriendHelpUnit(TextureMapPartsGroup group, SwipeScroll swipeScroll, InfoUser infoUser, int rank, Vector2 position, int sortingOrder, int materialType)
	{
		// Passes an InfoUser and a rank instead of a unit number.
		GameObject gameObject = (GameObject)Instantiate(FriendHelpUnitPrefab);
		FriendHelpUnit friendHelpUnit = gameObject.GetComponent<FriendHelpUnit>();
		friendHelpUnit.Initialize(this, group, swipeScroll, infoUser, rank, position, sortingOrder, materialType);
		return friendHelpUnit;
	}
	
	public TextureMapPartsGroup AddFriendHelpButton(TextureMapPartsGroup group, string spriteName, Vector2 position, Vector2 hit, int sortingOrder, int materialType)
	{
		// Same pattern; the returned group is the hit area tied to the displayed part.
		TextureMapParts parts = TextureMapParts.Request();
		parts.Initialize(Resources.Load<Sprite>("TextureMap/" + spriteName), position, hit, sortingOrder, materialType);
		group.Add(parts);
		
		TextureMapPartsGroup shopButton = MakePartsGroup(position);
		shopButton.AddWithFosterParent(parts);
		shopButton.Hit = hit;
		
		return shopButton;
	}
	
	public RankingUnit AddRankingUnit(TextureMapPartsGroup group, SwipeScroll swipeScroll, InfoUser infoUser, int rank, Vector2 position, int sortingOrder, int materialType)
	{
		// Ranking rows receive the user and rank together with the scroll.
		GameObject gameObject = (GameObject)Instantiate(RankingUnitPrefab);
		RankingUnit rankingUnit = gameObject.GetComponent<RankingUnit>();
		rankingUnit.Initialize(this, group, swipeScroll, infoUser, rank, position, sortingOrder, materialType);
		return rankingUnit;
	}

	public RoundRankUpUnit AddRoundRankUpUnit(TextureMapPartsGroup group, InfoUser infoUser, int rank, bool up, Vector2 position, int sortingOrder, int materialType)
	{
		// Takes no swipe scroll, and takes an up flag that is passed on to the unit.
		GameObject gameObject = (GameObject)Instantiate(RoundRankUpUnitPrefab);
		RoundRankUpUnit roundRankUpUnit = gameObject.GetComponent<RoundRankUpUnit>();
		roundRankUpUnit.Initialize(this, group, infoUser, rank, up, position, sortingOrder, materialType);
		return roundRankUpUnit;
	}

	public TextureMapPartsGroup AddRankingRankUpButton(TextureMapPartsGroup group, string spriteName, Vector2 position, Vector2 hit, int sortingOrder, int materialType)
	{
		// Same button pattern, used for ranking and rank-up rows.
		TextureMapParts parts = TextureMapParts.Request();
		parts.Initialize(Resources.Load<Sprite>("TextureMap/" + spriteName), position, hit, sortingOrder, materialType);
		group.Add(parts);
		
		TextureMapPartsGroup shopButton = MakePartsGroup(position);
		shopButton.AddWithFosterParent(parts);
		shopButton.Hit = hit;
		
		return shopButton;
	}
	
	public MailListUnit AddMailListUnit(TextureMapPartsGroup group, SwipeScroll swipeScroll, Mail mail, int unitNumber, Vector2 position, int sortingOrder, int materialType)
	{
		// Mail rows receive a Mail object and their unit number.
		GameObject gameObject = (GameObject)Instantiate(MailListUnitPrefab);
		MailListUnit mailListUnit = gameObject.GetComponent<MailListUnit>();
		mailListUnit.Initialize(this, group, swipeScroll, mail, unitNumber, position, sortingOrder, materialType);
		return mailListUnit;
	}
	
	public TextureMapPartsGroup AddMailListButton(TextureMapPartsGroup group, string spriteName, Vector2 position, Vector2 hit, int sortingOrder, int materialType)
	{
		// Same button pattern for mail rows.
		TextureMapParts parts = TextureMapParts.Request();
		parts.Initialize(Resources.Load<Sprite>("TextureMap/" + spriteName), position, hit, sortingOrder, materialType);
		group.Add(parts);
		
		TextureMapPartsGroup shopButton = MakePartsGroup(position);
		shopButton.AddWithFosterParent(parts);
		shopButton.Hit = hit;
		
		return shopButton;
	}
	
	public FriendListUnit AddFriendListUnit(TextureMapPartsGroup group, SwipeScroll swipeScroll, InfoUser infoUser, int unitNumber, Vector2 position, int sortingOrder, int materialType)
	{
		// Friend list rows are initialized from an InfoUser and a unit number.
		GameObject gameObject = (GameObject)Instantiate(FriendListUnitPrefab);
		FriendListUnit friendListUnit = gameObject.GetComponent<FriendListUnit>();
		friendListUnit.Initialize(this, group, swipeScroll, infoUser, unitNumber, position, sortingOrder, materialType);
		return friendListUnit;
	}
	
	public FriendInviteUnit AddFriendInviteUnit(TextureMapPartsGroup group, SwipeScroll swipeScroll, InfoUser infoUser, int unitNumber, Vector2 position, int sortingOrder, int materialType)
	{
		// Invite rows take the same arguments as friend list rows.
		GameObject gameObject = (GameObject)Instantiate(FriendInviteUnitPrefab);
		FriendInviteUnit friendInviteUnit = gameObject.GetComponent<FriendInviteUnit>();
		friendInviteUnit.Initialize(this, group, swipeScroll, infoUser, unitNumber, position, sortingOrder, materialType);
		return friendInviteUnit;
	}
	
	public TextureMapPartsGroup AddFriendInviteButton(TextureMapPartsGroup group, string spriteName, Vector2 position, Vector2 hit, int sortingOrder, int materialType)
	{
		// Same button pattern for invite rows.
		TextureMapParts parts = TextureMapParts.Request();
		parts.Initialize(Resources.Load<Sprite>("TextureMap/" + spriteName), position, hit, sortingOrder, materialType);
		group.Add(parts);
		
		TextureMapPartsGroup shopButton = MakePartsGroup(position);
		shopButton.AddWithFosterParent(parts);
		shopButton.Hit = hit;
		
		return shopButton;
	}
	
	public EnergyOfferUnit AddEnergyOfferUnit(TextureMapPartsGroup group, SwipeScroll swipeScroll, InfoUser infoUser, int unitNumber, Vector2 position, int sortingOrder, int materialType)
	{
		// Energy offer rows follow the same unit pattern.
		GameObject gameObject = (GameObject)Instantiate(EnergyOfferUnitPrefab);
		EnergyOfferUnit energyOfferUnit = gameObject.GetComponent<EnergyOfferUnit>();
		energyOfferUnit.Initialize(this, group, swipeScroll, infoUser, unitNumber, position, sortingOrder, materialType);
		return energyOfferUnit;
	}
	
	public TextureMapPartsGroup AddEnergyOfferButton(TextureMapPartsGroup group, string spriteName, Vector2 position, Vector2 hit, int sortingOrder, int materialType)
	{
		// Same button pattern for energy offer rows.
		TextureMapParts parts = TextureMapParts.Request();
		parts.Initialize(Resources.Load<Sprite>("TextureMap/" + spriteName), position, hit, sortingOrder, materialType);
		group.Add(parts);
		
		TextureMapPartsGroup shopButton = MakePartsGroup(position);
		shopButton.AddWithFosterParent(parts);
		shopButton.Hit = hit;
		
		return shopButton;
	}
	
	public RoundInstructionUnit AddRoundInstructionUnit(TextureMapPartsGroup group, SwipeScroll swipeScroll, InfoUser infoUser, int rank, Vector2 position, int sortingOrder, int materialType)
	{
		// The only unit builder here that does not pass this layer to the unit's Initialize.
		GameObject gameObject = (GameObject)Instantiate(RoundInstructionUnitPrefab);
		RoundInstructionUnit roundInstructionUnit = gameObject.GetComponent<RoundInstructionUnit>();
		roundInstructionUnit.Initialize(group, swipeScroll, infoUser, rank, position, sortingOrder, materialType);
		return roundInstructionUnit;
	}
	
	public TextureMapPartsGroup AddFriendInstructionListButton(TextureMapPartsGroup group, SwipeScroll swipeScroll, Vector2 position, Vector2 hit, int sortingOrder, int materialType)
	{
		// The part is initialized with a null sprite, so it contributes position, hit and sorting
		// order but no image of its own.
		TextureMapParts parts = TextureMapParts.Request();
		parts.Initialize(null, position, hit, sortingOrder, materialType);
		group.Add(parts);
		
		TextureMapPartsGroup shopButton = MakePartsGroup(position);
		shopButton.AddWithFosterParent(parts);
		shopButton.Hit = hit;
		
		return shopButton;
	}
	
	public ItemInstructionUnit AddItemInstructionUnit(TextureMapPartsGroup group, SwipeScroll swipeScroll, int unitNumber, int kind, Vector2 position, int sortingOrder, int materialType)
	{
		// Item instruction rows receive both a unit number and an item kind.
		GameObject gameObject = (GameObject)Instantiate(ItemInstructionUnitPrefab);
		ItemInstructionUnit itemInstructionUnit = gameObject.GetComponent<ItemInstructionUnit>();
		itemInstructionUnit.Initialize(this, group, swipeScroll, unitNumber, kind, position, sortingOrder, materialType);
		return itemInstructionUnit;
	}
	
	/// <summary>
	/// Builds one button group holding two icon parts and a timer figure, then attaches an EpSend
	/// component that is given the button, the figure and the user. The button group is returned,
	/// and the EpSend component comes back through the out parameter.
	/// </summary>
	public TextureMapPartsGroup AddEpSendButton(TextureMapPartsGroup group, SwipeScroll swipeScroll, InfoUser infoUser, Vector2 position, Vector2 hit, int sortingOrder, int materialType, out EpSend epSend)
	{
		// パーツグループ
		TextureMapPartsGroup epSendButton = MakePartsGroup(position);
		// The hit size is set on the button group before any parts are added to it.
		epSendButton.Hit = hit;
		
		// Linking is optional: a null scroll leaves the button unlinked.
		if(swipeScroll != null){
			// スワイプスクロール
			epSendButton.LinkSwipeScroll(swipeScroll);
		}
		
		// + ボタン
		TextureMapParts parts = TextureMapParts.Request();
		// Both icons share the same position, hit and sorting order. The icon part is added to the
		// display group and then taken by the button group.
		parts.Initialize(Resources.Load<Sprite>("TextureMap/epsend_icon"), position, hit, sortingOrder, materialType);
		group.Add(parts);
		
		epSendButton.AddWithFosterParent(parts);

		// - ボタン
		parts = TextureMapParts.Request();
		// The second icon repeats the same placement and is taken by the same button group.
		parts.Initialize(Resources.Load<Sprite>("TextureMap/epsend_off_icon"), position, hit, sortingOrder, materialType);
		group.Add(parts);

		epSendButton.AddWithFosterParent(parts);

		// 時刻表示
		FigureSet2 timelimitFigure = AddFigureSet2(group, 0, 99, 99, 0, 31, "{0:00}:{1:00}", true, position + new Vector2(0f, -0.19f), sortingOrder + 1, materialType);
		
		// The figure starts at 0 with max 99 and format "{0:00}:{1:00}". It sits 0.19 below the
		// icons with sortingOrder + 1, so it draws above them.
		epSendButton.AddWithFosterParent(timelimitFigure);
		
		GameObject gameObject = (GameObject)Instantiate(EpSendPrefab);
		epSend = gameObject.GetComponent<EpSend>();
		// Initialize receives the button group, the timer figure and the user; the new component
		// reaches the caller through the out parameter.
		epSend.Initialize(epSendButton, timelimitFigure, infoUser);
		
		return epSendButton;
	}

	/// <summary>
	/// The parent is passed in rather than taken from this, so a scroll can belong to another
	/// layer. bound defaults to true.
	/// </summary>
	public SwipeScroll MakeSwipeScroll(UserInterface parent, int type, bool active, Vector2 position, Vector2 hit, Vector2 scrollArea, Vector2 activeMargin, bool bound = true)
	{
		GameObject gameObject = (GameObject)Instantiate(SwipeScrollPrefab);
		SwipeScroll swipeScroll = gameObject.GetComponent<SwipeScroll>();
		swipeScroll.Initialize(parent, type, active, position, hit, scrollArea, activeMargin, bound);
		return swipeScroll;
	}

	/// <summary>
	/// Adds a restrict position and hit, which are passed through to the scroll's Initialize.
	/// </summary>
	public SwipeScroll MakeSwipeScroll(UserInterface parent, int type, bool active, Vector2 position, Vector2 hit, Vector2 scrollArea, Vector2 activeMargin, bool bound, Vector2 restrictPosition, Vector2 restrictHit)
	{
		GameObject gameObject = (GameObject)Instantiate(SwipeScrollPrefab);
		SwipeScroll swipeScroll = gameObject.GetComponent<SwipeScroll>();
		swipeScroll.Initialize(parent, type, active, position, hit, scrollArea, activeMargin, bound, restrictPosition, restrictHit);
		return swipeScroll;
	}
	
	/// <summary>
	/// The AddTaskSet methods queue fixed float arrays on a group. Open sets use 12f and close sets
	/// use 8f in the third entry.
	/// </summary>
	public void AddTaskSetOpenFade(TextureMapPartsGroup group)
	{
		group.AddTask(new float[]{50, 0f, 12f, 2, 1, 1, 1, 0, 1f, 1f, 1f, 1f});
	}
	
	/// <summary>
	/// The close fade differs from the open fade only in entries 7 and 11, which trade 0 and 1.
	/// </summary>
	public void AddTaskSetCloseFade(TextureMapPartsGroup group)
	{
		group.AddTask(new float[]{50, 0f, 8f, 2, 1, 1, 1, 1, 1f, 1f, 1f, 0f});
	}
	
	/// <summary>
	/// Queues two tasks: the window body task followed by the header task.
	/// </summary>
	public void AddTaskSetOpenUpperWindow(TextureMapPartsGroup group)
	{
		// ウィンドウ開き
		group.AddTask(new float[]{30, 0f, 12f, 2, 1, 0, 1, 1});
		
		// ウィンドウヘッダを移動
		group.AddTask(new float[]{20, 0f, 12f, 2, 0, 2, 0, 0});
	}
	
	/// <summary>
	/// For the header task, entries 4–5 and 6–7 trade places relative to the open set.
	/// </summary>
	public void AddTaskSetCloseUpperWindow(TextureMapPartsGroup group)
	{
		// ウィンドウ閉じ
		group.AddTask(new float[]{30, 0f, 8f, 2, 1, 1, 1, 0});
		
		// ウィンドウヘッダを移動
		group.AddTask(new float[]{20, 0f, 8f, 2,0, 0, 0, 2});
	}
	
	/// <summary>
	/// Queues a single task; its fourth and ninth entries (4 and 3) differ from the close set's (2
	/// and 4).
	/// </summary>
	public void AddTaskSetOpenCenterWindow(TextureMapPartsGroup group)
	{
		group.AddTask(new float[]{30, 0f, 12f, 4, 1, 0, 1, 1, 3});
	}
	
	public void AddTaskSetCloseCenterWindow(TextureMapPartsGroup group)
	{
		group.AddTask(new float[]{30, 0f, 8f, 2, 1, 1, 1, 0, 4});
	}
	
	/// <summary>
	/// Differs from the center-window open set only in the fifth entry, 0 instead of 1.
	/// </summary>
	public void AddTaskSetOpenCenterItem(TextureMapPartsGroup group)
	{
		group.AddTask(new float[]{30, 0f, 12f, 4, 0, 0, 1, 1, 3});
	}
	
	public void AddTaskSetCloseCenterItem(TextureMapPartsGroup group)
	{
		group.AddTask(new float[]{30, 0f, 8f, 2, 1, 1, 0, 0, 4});
	}

	/// <summary>
	/// Queues the body task, then a button task. The button task puts buttonId, pushType, pushable
	/// and pushed into entries 2 to 5 as floats, so ids up to 16777216 convert exactly.
	/// </summary>
	public void AddTaskSetOpenCenterCancelButton(TextureMapPartsGroup group, int buttonId, int pushType = 1, int pushable = 1, int pushed = 0)
	{
		// 本体を開く
		group.AddTask(new float[]{30, 0f, 12f, 2, 0, 0, 1, 1});
		
		// ボタン
		group.AddTask(new float[]{10, 0f, buttonId, pushType, pushable, pushed, 0, 2});
	}
	
	/// <summary>
	/// Only the body is closed here; entries 4–5 and 6–7 are swapped relative to the open set.
	/// </summary>
	public void AddTaskSetCloseCenterCancelButton(TextureMapPartsGroup group)
	{
		// 本体を閉じる
		group.AddTask(new float[]{30, 0f, 8f, 2, 1, 1, 0, 0});
	}

	/// <summary>
	/// Adds a task starting with 20 between the body and the button, with 2 in entry 4.
	/// </summary>
	public void AddTaskSetOpenRightCancelButton(TextureMapPartsGroup group, int buttonId, int pushType = 1, int pushable = 1, int pushed = 0)
	{
		// 本体を開く
		group.AddTask(new float[]{30, 0f, 12f, 2, 0, 0, 1, 1});
		
		// 顔
		group.AddTask(new float[]{20, 0f, 12f, 2, 2, 0, 0, 0});

		// ボタン
		group.AddTask(new float[]{10, 0f, buttonId, pushType, pushable, pushed, 0, 2});
	}

	/// <summary>
	/// Queues only the button task, with no body or type-20 task, and every argument is required.
	/// </summary>
	public void AddTaskSetOpenRightCancelButtonImmediately(TextureMapPartsGroup group, int buttonId, int pushType, int pushable, int pushed)
	{
		// ボタン
		group.AddTask(new float[]{10, 0f, buttonId, pushType, pushable, pushed, 0, 2});
	}
	
	/// <summary>
	/// The type-20 task moves its 2 from entry 4 to entry 6, mirroring the open set.
	/// </summary>
	public void AddTaskSetCloseRightCancelButton(TextureMapPartsGroup group)
	{
		// 本体を閉じる
		group.AddTask(new float[]{30, 0f, 8f, 2, 1, 1, 0, 0});
		
		// 顔
		group.AddTask(new float[]{20, 0f, 8f, 2, 0, 0, 2, 0});
	}

	/// <summary>
	/// The same layout as the cancel button, except the button task's last entry is 1 instead of 2.
	/// </summary>
	public void AddTaskSetOpenCenterDecideButton(TextureMapPartsGroup group, int buttonId, int pushType = 1, int pushable = 1, int pushed = 0)
	{
		// 本体を開く
		group.AddTask(new float[]{30, 0f, 12f, 2, 0, 0, 1, 1});
		
		// ボタン
		group.AddTask(new float[]{10, 0f, buttonId, pushType, pushable, pushed, 0, 1});
	}
	
	/// <summary>
	/// Uses 11 instead of 10 as the first entry of the button task.
	/// </summary>
	public void AddTaskSetOpenCenterDecideButtonBubble(TextureMapPartsGroup group, int buttonId, int pushType = 1, int pushable = 1, int pushed = 0)
	{
		// 本体を開く
		group.AddTask(new float[]{30, 0f, 12f, 2, 0, 0, 1, 1});
		
		// バブルボタン
		group.AddTask(new float[]{11, 0f, buttonId, pushType, pushable, pushed, 0, 1});
	}

	/// <summary>
	/// Queues only a button task that starts with 12, without opening the body.
	/// </summary>
	public void AddTaskSetOpenCenterDecideButtonDirect(TextureMapPartsGroup group, int buttonId, int pushType = 1, int pushable = 1, int pushed = 0)
	{
		// ボタン
		group.AddTask(new float[]{12, 0f, buttonId, pushType, pushable, pushed, 0, 1});
	}

	/// <summary>
	/// The same task starting with 12, preceded by the body task.
	/// </summary>
	public void AddTaskSetOpenCenterDecideButtonDirect2(TextureMapPartsGroup group, int buttonId, int pushType = 1, int pushable = 1, int pushed = 0)
	{
		// 本体を開く
		group.AddTask(new float[]{30, 0f, 12f, 2, 0, 0, 1, 1});
		
		// ボタン
		group.AddTask(new float[]{12, 0f, buttonId, pushType, pushable, pushed, 0, 1});
	}

	public void AddTaskSetCloseCenterDecideButton(TextureMapPartsGroup group)
	{
		// 本体を閉じる
		group.AddTask(new float[]{30, 0f, 8f, 2, 1, 1, 0, 0});
	}
	
	/// <summary>
	/// The type-20 task carries -2 in entry 4 here, where the right-side sets use 2.
	/// </summary>
	public void AddTaskSetOpenLeftDecideButton(TextureMapPartsGroup group, int buttonId, int pushType = 1, int pushable = 1, int pushed = 0)
	{
		// 本体を開く
		group.AddTask(new float[]{30, 0f, 12f, 2, 0, 0, 1, 1});
		
		// 顔
		group.AddTask(new float[]{20, 0f, 12f, 2, -2, 0, 0, 0});
		
		// ボタン
		group.AddTask(new float[]{10, 0f, buttonId, pushType, pushable, pushed, 0, 1});
	}
	
	/// <summary>
	/// Mirrors the left open set: -2 moves to entry 6.
	/// </summary>
	public void AddTaskSetCloseLeftDecideButton(TextureMapPartsGroup group)
	{
		// 本体を閉じる
		group.AddTask(new float[]{30, 0f, 8f, 2, 1, 1, 0, 0});
		
		// 顔
		group.AddTask(new float[]{20, 0f, 8f, 2, 0, 0, -2, 0});
	}

	/// <summary>
	/// Identical to the right cancel open set except for the button task's last entry, 1.
	/// </summary>
	public void AddTaskSetOpenRightDecideButton(TextureMapPartsGroup group, int buttonId, int pushType = 1, int pushable = 1, int pushed = 0)
	{
		// 本体を開く
		group.AddTask(new float[]{30, 0f, 12f, 2, 0, 0, 1, 1});
		
		// 顔
		group.AddTask(new float[]{20, 0f, 12f, 2, 2, 0, 0, 0});
		
		// ボタン
		group.AddTask(new float[]{10, 0f, buttonId, pushType, pushable, pushed, 0, 1});
	}
	
	/// <summary>
	/// The same close tasks as AddTaskSetCloseRightCancelButton.
	/// </summary>
	public void AddTaskSetCloseRightDecideButton(TextureMapPartsGroup group)
	{
		// 本体を閉じる
		group.AddTask(new float[]{30, 0f, 8f, 2, 1, 1, 0, 0});
		
		// 顔
		group.AddTask(new float[]{20, 0f, 8f, 2, 0, 0, 2, 0});
	}
	
	/// <summary>
	/// The type-20 task carries -2 in entry 5, and the button task starts with 11.
	/// </summary>
	public void AddTaskSetOpenLowerDecideButtonBubble(TextureMapPartsGroup group, int buttonId, int pushType = 1, int pushable = 1, int pushed = 0)
	{
		// 本体を開く
		group.AddTask(new float[]{30, 0f, 12f, 2, 0, 0, 1, 1});
		
		// 顔
		group.AddTask(new float[]{20, 0f, 12f, 2, 0, -2, 0, 0});
		
		// バブルボタン
		group.AddTask(new float[]{11, 0f, buttonId, pushType, pushable, pushed, 0, 1});
	}
	
	/// <summary>
	/// Mirrors the lower open set: -2 moves to entry 7.
	/// </summary>
	public void AddTaskSetCloseLowerDecideButton(TextureMapPartsGroup group)
	{
		// 本体を閉じる
		group.AddTask(new float[]{30, 0f, 8f, 2, 1, 1, 0, 0});
		
		// 顔
		group.AddTask(new float[]{20, 0f, 8f, 2, 0, 0, 0, -2});
	}
	
	/// <summary>
	/// Doubles the named part's half-width. Example: hit.x of 1.5 gives a full length of 3.
	/// </summary>
	public float GetExpBarLengthFull(string texture)
	{
		return GetHit(texture).x * 2f;
	}
	
	/// <summary>
	/// Returns 90% of the full length regardless of the user. Example: hit.x of 1.5 gives 1.5 × 2 ×
	/// 0.9 = 2.7.
	/// </summary>
	public float GetExpBarLength(string texture, InfoUser infoUser)
	{
		return GetHit(texture).x * 2f * 0.9f;
	}

	/// <summary>
	/// Builds the round's objective text from the current round's settings. When read is true, the
	/// first map's definition is read first. Either way, the switch uses whatever values
	/// SceneGameController holds at that moment.
	/// </summary>
	public string MakeTargetString(bool read)
	{
		// Indexes RoundDefine with the player's current round; a round outside the table throws.
		ConfigRound round = CommonController.RoundDefine[Preferences.InfoPlayer.Get_Round()];
		CommonController.ReadConfigArea(round.Area);		
		
		int mapCount = round.MapCount;
		
		if(read){
			// Reads only Map[0] of the round; the switch below looks only at RoundClearType[0].
			BlockMapController.ReadDefine(round.Map[0], 0, 0);
		}
		
		string targetString = string.Empty;
		
		// Types 0 to 4 each produce their own text. Any other value leaves the empty string.
		switch(SceneGameController.RoundClearType[0]){
		case 0: targetString = "全インベーダーの\n撃破";		break;
		case 1: targetString = "インベーダー\n" + SceneGameController.RoundClearInvaderCount + "体の撃破"; break;
		case 2:
			// A block ratio of exactly 100 uses fixed text with no count; any other ratio inserts
			// RoundClearBlockCount.
			if(SceneGameController.RoundClearBlockRatio == 100){
				targetString = "全ブロック破壊";
			}else{
				targetString = "ブロック\n" + SceneGameController.RoundClearBlockCount + "個の破壊";
			}
			break;
		case 3: targetString = "ボスの撃破";					break;
		case 4: targetString = "コア" + SceneGameController.RoundClearCoreCount + "個の破壊";		break;
		}
		
		return targetString;
	}

	/// <summary>
	/// Spawns at most one firework per call. Call it once per frame for the 30-frame rhythm below
	/// to hold.
	/// </summary>
	public void GenerateFireworks()
	{
		// Spawns whenever ModeTimer is a multiple of 30 (0, 30, 60 …), and otherwise with a
		// 1-in-30 chance, since the int overload of Random.Range excludes its upper bound. A mode
		// change resets ModeTimer, which restarts the rhythm at 0.
		if((int)ModeTimer % 30 == 0 || UnityEngine.Random.Range(0, 30) == 0){
			Fireworks fireworks = Fireworks.Request();
			// A single random value is used for both axes, so fireworks stay uniformly scaled.
			float scale = UnityEngine.Random.Range(1f, 2.5f);
			// The int range gives kind 0 or 1. The fixed sorting order 8010 is below the lowest
			// base order of 10000 that Initialize gives a layer.
			fireworks.Initialize(UnityEngine.Random.Range(0, 2), 		// kind
			                     new Vector2(UnityEngine.Random.Range(-3.96f, 3.96f), UnityEngine.Random.Range(-5.68f, 5.68f)),	// position
			                     new Vector2(scale, scale),	// scale
			                     8010);		// sortingOrder
		}
	}
}
