/*
 * Groups sprite parts (TextureMapParts) and DisplayUnit objects under one pooled transform, and
 * moves, scales, tints and shows them together, optionally as a pressable button. Each unpaused
 * frame in which the group's layer is active, Update runs up to eight tasks stored as float rows
 * in taskList, then Display writes Position plus both offsets and Scale times ScaleRatio to the
 * transform and re-applies Enabled to the children. Tasks change only PositionOffset,
 * PositionOffset2, Scale, colour or single parts, so Position stays the base. Push tasks share the
 * static Pushing, PushMask, PrePushed and Pushed state on UserInterfaceController with every other
 * group. InitializePool must run before Request, followed by Initialize, Add and AddTask; Finish
 * or FinishWithParts returns the group to the pool.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The component must sit on the pooled prefab, because InitializePoolOne fetches it with
/// GetComponent.
/// </summary>
public class TextureMapPartsGroup : MonoBehaviour
{
	public string groupName;
	/// <summary>
	/// Captured from the active layer in Initialize and copied by Duplicate; Update and the push
	/// tasks do nothing unless this layer is the active one.
	/// </summary>
	private UserInterface layer;
	/// <summary>
	/// Base position; Add stores each child's offset from this value, not from the transform's
	/// current position.
	/// </summary>
	public Vector2 Position;
	/// <summary>
	/// Written by the move tasks through SetPosition; a push can start only while this is (0,0), so
	/// a moving group cannot be pressed.
	/// </summary>
	public Vector2 PositionOffset;
	/// <summary>
	/// Written only by the rumble task, so shaking adds to a move offset instead of replacing it.
	/// </summary>
	public Vector2 PositionOffset2;

	/// <summary>
	/// Written by the scale tasks; a push can start only while Scale.x is exactly 1.
	/// </summary>
	public Vector2 Scale;
	/// <summary>
	/// Constant multiplier on Scale in Display, left alone by the tasks.
	/// </summary>
	public float ScaleRatio;
	public Color GroupColor;
	/// <summary>
	/// Display pushes this to every child each frame, so a visibility change made directly on a
	/// child lasts one frame at most.
	/// </summary>
	public bool Enabled;
	/// <summary>
	/// Size of the hit square placed on the part named by push parameter 6.
	/// </summary>
	public Vector2 Hit;
	/// <summary>
	/// 0 blocks pushing. Any non-zero value allows it, but only 1 lets the push type change Pushed
	/// or Pushable afterwards.
	/// </summary>
	public int Pushable;
	public bool Pushed;
	private SwipeScroll swipeScroll;
	/// <summary>
	/// The pointer must also be inside this second square, of size RestrictHit. Initialize centres
	/// it at the origin with size 3.96 by 5.68.
	/// </summary>
	public Vector2 RestrictPosition;
	public Vector2 RestrictHit;
	public List<TextureMapParts> PartsList = new List<TextureMapParts>();
	private List<DisplayUnit> unitList = new List<DisplayUnit>();
	/// <summary>
	/// Indexed by the sound number stored in a task; entry 0 is empty and every caller skips number
	/// 0.
	/// </summary>
	private string[] pushSound = new string[5]
	{
		string.Empty,
		"ButtonDecide",
		"ButtonCancel",
		"WindowOpen",
		"WindowClose"
	};
	/// <summary>
	/// InitializePool builds this many instances, written there as the literal 200.
	/// </summary>
	private const int poolCount = 200;
	private static GameObject prefab;
	public const int PushableDisable = 0;
	public const int PushableEnable = 1;
	public const int PushableRestricted = 23;
	private const int taskCount = 8;
	private const int taskParameterCount = 16;
	/// <summary>
	/// Eight task slots of sixteen floats. Column 0 holds the type (0 means free), column 1 a frame
	/// timer counted from 0, and the other columns hold the per-type parameters named by the
	/// constants below.
	/// </summary>
	private float[,] taskList = new float[8, 16];
	/// <summary>
	/// The press-down and release frame counts and the bubble periods appear as literals in the
	/// push tasks; these constants document them.
	/// </summary>
	private const int pushFrame = 8;
	private const int releaseFrame = 4;
	private const int bubbleFrame1 = 16;
	private const int bubbleFrame2 = 20;
	/// <summary>
	/// Column 3 of a push task. Once disables the button and sets Pushed, Repeat clears Pushed,
	/// Toggle flips it.
	/// </summary>
	public const int PushTypeOnce = 0;
	public const int PushTypeRepeat = 1;
	public const int PushTypeToggle = 2;
	public const int TaskTypeFree = 0;
	private const int taskParameterType = 0;
	private const int taskParameterTimer = 1;
	public const int TaskTypePushSimple = 10;
	private const int taskParameterPushId = 2;
	private const int taskParameterPushType = 3;
	private const int taskParameterPushPushable = 4;
	private const int taskParameterPushPushed = 5;
	private const int taskParameterPushHitTexture = 6;
	private const int taskParameterPushSound = 7;
	private const int taskParameterPushPhase = 8;
	private const int taskPushPhaseWait = 0;
	private const int taskPushPhaseWaitDownComplete = 1;
	private const int taskPushPhasePushing = 2;
	private const int taskPushPhasePushed = 3;
	private const int taskParameterPushedTimer = 9;
	private const int taskParameterUpRegist = 10;
	private const int taskParameterDownTimer = 11;
	public const int TaskTypePushBubble = 11;
	public const int TaskTypePushDirect = 12;
	public const int TaskTypeMove = 20;
	private const int taskParameterMovePeriod = 2;
	private const int taskParameterMoveCurve = 3;
	private const int taskParameterMoveStartX = 4;
	private const int taskParameterMoveStartY = 5;
	private const int taskParameterMoveEndX = 6;
	private const int taskParameterMoveEndY = 7;
	public const int TaskTypeMoveWave = 21;
	private const int taskParameterMoveWavePeriod = 2;
	private const int taskParameterMoveWaveAmplitude = 3;
	public const int TaskTypeMoveJump = 22;
	private const int taskParameterMoveJumpSpeed = 2;
	private const int taskParameterMoveJumpAcceleration = 3;
	public const int TaskTypeMoveLand = 23;
	private const int taskParameterMoveLandPeriod = 2;
	private const int taskParameterMoveLandHeight = 3;
	private const int taskParameterMoveLandMinimumScale = 4;
	public const int TaskTypeScale = 30;
	private const int taskParameterScalePeriod = 2;
	private const int taskParameterScaleCurve = 3;
	private const int taskParameterScaleStartX = 4;
	private const int taskParameterScaleStartY = 5;
	private const int taskParameterScaleEndX = 6;
	private const int taskParameterScaleEndY = 7;
	private const int taskParameterScaleSound = 8;
	public const int TaskTypeScaleBubble = 31;
	private const int taskParameterScaleBubblePeriod1 = 2;
	private const int taskParameterScaleBubblePeriod2 = 3;
	private const int taskParameterScaleBubbleAmplitude = 4;
	private const int taskParameterScaleBubbleScaleStart = 5;
	public const int TaskTypeScaleWave = 32;
	private const int taskParameterScaleWavePeriod = 2;
	private const int taskParameterScaleWaveAmplitude = 3;
	public const int TaskTypeRotatePartsSpeed = 41;
	private const int taskParameterRotatePartsSpeedPeriod = 2;
	private const int taskParameterRotatePartsSpeedPartsNumber = 3;
	private const int taskParameterRotatePartsSpeedSpeed = 4;
	private const int taskParameterRotatePartsSpeedReverseX = 5;
	private const int taskParameterRotatePartsSpeedReverseY = 6;
	public const int TaskTypeColor = 50;
	private const int taskParameterColorPeriod = 2;
	private const int taskParameterColorCurve = 3;
	private const int taskParameterColorStartR = 4;
	private const int taskParameterColorStartG = 5;
	private const int taskParameterColorStartB = 6;
	private const int taskParameterColorStartA = 7;
	private const int taskParameterColorEndR = 8;
	private const int taskParameterColorEndG = 9;
	private const int taskParameterColorEndB = 10;
	private const int taskParameterColorEndA = 11;
	public const int TaskTypeColorEndless = 51;
	public const int TaskTypeRumble = 60;
	private const int taskParameterRumblePeriod = 2;
	private const int taskParameterRumbleCurve = 3;
	private const int taskParameterRumbleHeight = 4;
	public const int TaskTypeBlink = 70;
	private const int taskParameterBlinkPeriod = 2;
	private const int taskParameterBlinkBlinkPeriod = 3;
	private const int taskParameterBlinkOffR = 4;
	private const int taskParameterBlinkOffG = 5;
	private const int taskParameterBlinkOffB = 6;
	private const int taskParameterBlinkOffA = 7;
	private const int taskParameterBlinkOnR = 8;
	private const int taskParameterBlinkOnG = 9;
	private const int taskParameterBlinkOnB = 10;
	private const int taskParameterBlinkOnA = 11;
	public const int TaskTypeStopBlink = 71;
	public const int TaskTypeWink = 80;
	private const int taskParameterWinkPartsNumber0 = 2;
	private const int taskParameterWinkPartsNumber1 = 3;
	private const int taskParameterWinkPartsNumber2 = 4;
	private const int taskParameterWinkPeriod = 5;
	private const int taskParameterWinkLastShort = 6;

	/// <summary>
	/// Static pools shared by all groups; Request moves an instance from free to busy, Release
	/// moves it back.
	/// </summary>
	private static List<TextureMapPartsGroup> poolFree = new List<TextureMapPartsGroup>();
	private static List<TextureMapPartsGroup> poolBusy = new List<TextureMapPartsGroup>();

	private void Awake()
	{
	}

	private void Start()
	{
	}

	/// <summary>
	/// Returning early freezes every task timer, so animations pause while the system is paused or
	/// another layer is active. Tasks run before Display so this frame's offsets show at once.
	/// </summary>
	private void Update()
	{
		if (CommonController.SystemPause || !UserInterfaceController.CheckActiveLayer(layer))
		{
			return;
		}
		UpdateTask();
		Display();
	}

	/// <summary>
	/// Clears both lists and loads the prefab that InitializePoolOne instantiates, so this must run
	/// before any Request.
	/// </summary>
	public static void InitializePool()
	{
		poolFree.Clear();
		poolBusy.Clear();
		prefab = (GameObject)Resources.Load("Prefab/TextureMapPartsGroupPrefab");
		int num = 200;
		for (int i = 0; i < num; i++)
		{
			InitializePoolOne();
		}
	}

	/// <summary>
	/// New instances start inactive and are kept across scene loads by DontDestroyOnLoad, so the
	/// pool outlives scenes.
	/// </summary>
	public static void InitializePoolOne()
	{
		GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(prefab);
		TextureMapPartsGroup component = gameObject.GetComponent<TextureMapPartsGroup>();
		component.gameObject.SetActive(false);
		poolFree.Add(component);
		UnityEngine.Object.DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// Grows the pool by one when it is empty instead of failing. The group comes back active but
	/// with its previous state, so the caller must Initialize it.
	/// </summary>
	public static TextureMapPartsGroup Request()
	{
		if (poolFree.Count == 0)
		{
			InitializePoolOne();
		}
		TextureMapPartsGroup result = poolFree[0];
		poolFree.Remove(result);
		result.gameObject.SetActive(true);
		poolBusy.Add(result);
		return result;
	}

	/// <summary>
	/// Only deactivates the object and moves it between lists; children are not detached here,
	/// which is why Finish detaches them first.
	/// </summary>
	public static void Release(TextureMapPartsGroup textureMapPartsGroup)
	{
		poolBusy.Remove(textureMapPartsGroup);
		textureMapPartsGroup.gameObject.SetActive(false);
		poolFree.Add(textureMapPartsGroup);
	}

	/// <summary>
	/// The count is read before the loop because each Release shrinks poolBusy, so index 0 always
	/// holds the next busy group.
	/// </summary>
	public static void ReleaseAll()
	{
		int count = poolBusy.Count;
		for (int i = 0; i < count; i++)
		{
			Release(poolBusy[0]);
		}
	}

	public static int GetPoolFreeCount()
	{
		return poolFree.Count;
	}

	public static int GetPoolBusyCount()
	{
		return poolBusy.Count;
	}

	/// <summary>
	/// Sums the three positions, for example Position (1,2) + PositionOffset (0,0.5) +
	/// PositionOffset2 (0.1,0) = (1.1,2.5). With a linked SwipeScroll, children are activated only
	/// when the scroller reports that position as active, and the scroller may then shift it by the
	/// scroll amount. A Vector2 converts to the Vector3 scale with z 0.
	/// </summary>
	public void Display()
	{
		Vector2 position = Position + PositionOffset + PositionOffset2;
		if (swipeScroll != null)
		{
			SetActive(swipeScroll.CheckUnitActive(position));
			swipeScroll.AdaptScroll(ref position);
		}
		base.transform.position = position;
		base.transform.localScale = Scale * ScaleRatio;
		SetRendererEnabled(Enabled);
	}

	/// <summary>
	/// Resets the group to hidden, unpushable, untinted and unscaled, detaches it from any parent,
	/// frees every task slot and forgets all children without releasing them. Hit and the
	/// SwipeScroll link are left as they were. Display runs last so the transform takes the new
	/// values at once.
	/// </summary>
	public void Initialize(string groupName, Vector2 position)
	{
		base.transform.parent = null;
		this.groupName = groupName;
		layer = UserInterfaceController.GetActiveLayer();
		Position = position;
		PositionOffset = new Vector2(0f, 0f);
		PositionOffset2 = new Vector2(0f, 0f);
		Scale = new Vector2(1f, 1f);
		ScaleRatio = 1f;
		GroupColor = new Color(1f, 1f, 1f, 1f);
		RestrictPosition = new Vector2(0f, 0f);
		RestrictHit = new Vector2(3.96f, 5.68f);
		Enabled = false;
		Pushable = 0;
		Pushed = false;
		InitializeTask();
		PartsList.Clear();
		unitList.Clear();
		Display();
	}

	/// <summary>
	/// Detaches every child and finishes each DisplayUnit, but leaves the TextureMapParts alive for
	/// their owner. The poolBusy check makes a second call harmless. The lists are not cleared
	/// here; Initialize clears them.
	/// </summary>
	public void Finish()
	{
		base.transform.DetachChildren();
		foreach (TextureMapParts Parts in PartsList)
		{
			if (Parts != null)
			{
				Parts.transform.parent = null;
			}
		}
		foreach (DisplayUnit unit in unitList)
		{
			if (unit != null)
			{
				unit.transform.parent = null;
				unit.Finish();
			}
		}
		if (poolBusy.Contains(this))
		{
			groupName = "DISPOSED";
			Release(this);
		}
	}

	/// <summary>
	/// Same as Finish, except each part is also returned to the TextureMapParts pool, so the group
	/// owns its parts in this path.
	/// </summary>
	public void FinishWithParts()
	{
		base.transform.DetachChildren();
		foreach (TextureMapParts Parts in PartsList)
		{
			if (Parts != null)
			{
				Parts.transform.parent = null;
				TextureMapParts.Release(Parts);
			}
		}
		foreach (DisplayUnit unit in unitList)
		{
			if (unit != null)
			{
				unit.transform.parent = null;
				unit.Finish();
			}
		}
		if (poolBusy.Contains(this))
		{
			groupName = "DISPOSED";
			Release(this);
		}
	}

	/// <summary>
	/// A part already in the list is ignored. Otherwise the part is parented here and its offset
	/// from Position is stored as both its local position and its Position; a part at (3,4) in a
	/// group with Position (1,1) gets (2,3). The part then takes the group's visibility.
	/// </summary>
	public void Add(TextureMapParts textureMapParts)
	{
		if (!PartsList.Contains(textureMapParts))
		{
			PartsList.Add(textureMapParts);
			textureMapParts.transform.parent = base.transform;
			Vector2 a = textureMapParts.transform.position;
			textureMapParts.transform.localPosition = textureMapParts.Position = a - Position;
			textureMapParts.SetRendererEnabled(Enabled);
		}
	}

	/// <summary>
	/// The part joins the list, so it receives colour, visibility and sorting changes, but its
	/// transform stays where it is until ChangeFosterParent or RestoreFosterParent moves it.
	/// </summary>
	public void AddWithFosterParent(TextureMapParts textureMapParts)
	{
		if (!PartsList.Contains(textureMapParts))
		{
			textureMapParts.FosterParent = this;
			PartsList.Add(textureMapParts);
		}
	}

	/// <summary>
	/// Like the part overload, but only the unit's Position is set, not its
	/// transform.localPosition.
	/// </summary>
	public void Add(DisplayUnit displayUnit)
	{
		if (!unitList.Contains(displayUnit))
		{
			unitList.Add(displayUnit);
			displayUnit.transform.parent = base.transform;
			Vector2 a = displayUnit.transform.position;
			displayUnit.Position = a - Position;
			displayUnit.Enabled = Enabled;
		}
	}

	/// <summary>
	/// Listed but not reparented; the unit's visibility is set to the group's right away.
	/// </summary>
	public void AddWithFosterParent(DisplayUnit displayUnit)
	{
		if (!unitList.Contains(displayUnit))
		{
			displayUnit.FosterParent = this;
			displayUnit.Enabled = Enabled;
			unitList.Add(displayUnit);
		}
	}

	/// <summary>
	/// The part is hidden as well as detached, so a removed part does not stay on screen.
	/// </summary>
	public void Remove(TextureMapParts parts)
	{
		if (PartsList.Contains(parts))
		{
			PartsList.Remove(parts);
			parts.transform.parent = null;
			parts.SetRendererEnabled(false);
		}
	}

	public void Remove(DisplayUnit displayUnit)
	{
		if (unitList.Contains(displayUnit))
		{
			unitList.Remove(displayUnit);
			displayUnit.transform.parent = null;
		}
	}

	/// <summary>
	/// Throws for an index outside PartsList. Removing shifts later indices, which changes the
	/// parts that running tasks find through their stored indices (push hit part, rotate, wink).
	/// </summary>
	public void Remove(int number)
	{
		TextureMapParts textureMapParts = PartsList[number];
		PartsList.Remove(textureMapParts);
		textureMapParts.transform.parent = null;
		textureMapParts.SetRendererEnabled(false);
	}

	/// <summary>
	/// Removes only the parts this group shares with the other group; the other group's list is
	/// unchanged.
	/// </summary>
	public void RemovePartsGroup(TextureMapPartsGroup textureMapPartsGroup, bool enabled)
	{
		foreach (TextureMapParts Parts in textureMapPartsGroup.PartsList)
		{
			if (PartsList.Contains(Parts))
			{
				PartsList.Remove(Parts);
				Parts.transform.parent = null;
				Parts.SetRendererEnabled(enabled);
			}
		}
	}

	/// <summary>
	/// Moves every child under the other group's transform but keeps them in this group's lists.
	/// Assigning transform.parent keeps the world position, so each child's Position becomes its
	/// offset from the new parent's world position.
	/// </summary>
	public void ChangeParent(TextureMapPartsGroup newParent)
	{
		foreach (TextureMapParts Parts in PartsList)
		{
			Parts.transform.parent = newParent.transform;
			Vector2 a = Parts.transform.position;
			Vector2 vector = newParent.transform.position;
			Parts.Position = a - vector;
		}
		foreach (DisplayUnit unit in unitList)
		{
			unit.transform.parent = newParent.transform;
			Vector2 a2 = unit.transform.position;
			Vector2 vector2 = newParent.transform.position;
			unit.Position = a2 - vector2;
		}
	}

	/// <summary>
	/// Detaches the transforms only; the lists still hold the children, so colour and visibility
	/// calls still reach them.
	/// </summary>
	public void AwayParent()
	{
		foreach (TextureMapParts Parts in PartsList)
		{
			Parts.transform.parent = null;
		}
		foreach (DisplayUnit unit in unitList)
		{
			unit.transform.parent = null;
		}
	}

	/// <summary>
	/// Only children that have a foster parent move under it, and their Position is recomputed
	/// against it; RestoreFosterParent undoes this by bringing them back under this group.
	/// </summary>
	public void ChangeFosterParent()
	{
		foreach (TextureMapParts Parts in PartsList)
		{
			if (Parts.FosterParent != null)
			{
				Parts.transform.parent = Parts.FosterParent.transform;
				Vector2 a = Parts.transform.position;
				Vector2 vector = Parts.FosterParent.transform.position;
				Parts.Position = a - vector;
			}
		}
		foreach (DisplayUnit unit in unitList)
		{
			if (unit.FosterParent != null)
			{
				unit.transform.parent = unit.FosterParent.transform;
				Vector2 a2 = unit.transform.position;
				Vector2 vector2 = unit.FosterParent.transform.position;
				unit.Position = a2 - vector2;
			}
		}
	}

	public void RestoreFosterParent()
	{
		foreach (TextureMapParts Parts in PartsList)
		{
			if (Parts.FosterParent != null)
			{
				Parts.transform.parent = base.transform;
				Vector2 a = Parts.transform.position;
				Vector2 vector = base.transform.position;
				Parts.Position = a - vector;
			}
		}
		foreach (DisplayUnit unit in unitList)
		{
			if (unit.FosterParent != null)
			{
				unit.transform.parent = base.transform;
				Vector2 a2 = unit.transform.position;
				Vector2 vector2 = base.transform.position;
				unit.Position = a2 - vector2;
			}
		}
	}

	/// <summary>
	/// A linked scroller changes Display (visibility and scroll shift) and also gates the start of
	/// a push.
	/// </summary>
	public void LinkSwipeScroll(SwipeScroll swipeScroll)
	{
		this.swipeScroll = swipeScroll;
	}

	public void DebugPrintTask()
	{
		for (int i = 0; i < 8; i++)
		{
			Debug.Log(i + " " + taskList[i, 0]);
		}
	}

	/// <summary>
	/// Freeing a slot only zeroes its type; AddTask clears the rest of the row when the slot is
	/// reused.
	/// </summary>
	public void InitializeTask()
	{
		for (int i = 0; i < 8; i++)
		{
			taskList[i, 0] = 0f;
		}
	}

	/// <summary>
	/// Takes the first free slot, clears all sixteen columns and copies the arguments in, so
	/// omitted parameters read as 0 and more than sixteen throw. The task runs once at timer 0
	/// straight away, then UpdateTask advances the timer to 1. If all eight slots are busy, the
	/// task is silently dropped. Example: {30,0,8,0,1,1,0.9,0.9} scales over 8 frames on curve 0
	/// from (1,1) to (0.9,0.9).
	/// </summary>
	public void AddTask(params float[] parameters)
	{
		for (int i = 0; i < 8; i++)
		{
			if (taskList[i, 0] == 0f)
			{
				for (int j = 0; j < 16; j++)
				{
					taskList[i, j] = 0f;
				}
				for (int k = 0; k < parameters.Length; k++)
				{
					taskList[i, k] = parameters[k];
				}
				UpdateTask(i);
				break;
			}
		}
	}

	/// <summary>
	/// UpdateTask still increments the timer of the freed slot afterwards, which does no harm
	/// because AddTask rewrites it.
	/// </summary>
	public void RemoveTask(int number)
	{
		taskList[number, 0] = 0f;
	}

	/// <summary>
	/// Only move, scale and colour tasks are affected. The timer is set to the period, so the next
	/// update reaches ratio 1, applies the end value and frees the slot.
	/// </summary>
	public void SkipTask()
	{
		for (int i = 0; i < 8; i++)
		{
			switch ((int)taskList[i, 0])
			{
			case 20:
				taskList[i, 1] = taskList[i, 2];
				break;
			case 30:
				taskList[i, 1] = taskList[i, 2];
				break;
			case 50:
				taskList[i, 1] = taskList[i, 2];
				break;
			}
		}
	}

	/// <summary>
	/// Any task of type 20 or above counts as running, including ones that never end on their own
	/// (wave, endless colour, a blink with duration 0, wink). Push tasks 10 to 12 are ignored.
	/// </summary>
	public bool CheckTaskCompleted()
	{
		for (int i = 0; i < 8; i++)
		{
			if (taskList[i, 0] >= 20f)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// True while any push task has left its waiting phase (column 8 non-zero), that is, while a
	/// press is in progress.
	/// </summary>
	public bool CheckTaskPush()
	{
		for (int i = 0; i < 8; i++)
		{
			if ((taskList[i, 0] == 10f || taskList[i, 0] == 11f || taskList[i, 0] == 12f) && (int)taskList[i, 8] != 0)
			{
				return true;
			}
		}
		return false;
	}

	private void UpdateTask()
	{
		for (int i = 0; i < 8; i++)
		{
			UpdateTask(i);
		}
	}

	/// <summary>
	/// The handler runs only when the timer is not negative. The timer is incremented afterwards in
	/// every case, so a handler that sets it to -1 skips nothing and restarts at 0 on the next
	/// frame; the wink task uses this.
	/// </summary>
	private void UpdateTask(int number)
	{
		if (taskList[number, 1] >= 0f)
		{
			switch ((int)taskList[number, 0])
			{
			case 10:
				TaskPushSimple(number);
				break;
			case 11:
				TaskPushBubble(number);
				break;
			case 12:
				TaskPushDirect(number);
				break;
			case 20:
				TaskMove(number);
				break;
			case 21:
				TaskMoveWave(number);
				break;
			case 22:
				TaskMoveJump(number);
				break;
			case 23:
				TaskMoveLand(number);
				break;
			case 30:
				TaskScale(number);
				break;
			case 31:
				TaskScaleBubble(number);
				break;
			case 32:
				TaskScaleWave(number);
				break;
			case 41:
				TaskRotatePartsSpeed(number);
				break;
			case 50:
				TaskColor(number);
				break;
			case 51:
				TaskColorEndless(number);
				break;
			case 60:
				TaskRumble(number);
				break;
			case 70:
				TaskBlink(number);
				break;
			case 71:
				TaskStopBlink(number);
				break;
			case 80:
				TaskWink(number);
				break;
			}
		}
		taskList[number, 1]++;
	}

	/// <summary>
	/// The push tasks read Pushable every frame, but a push task's first frame overwrites it from
	/// its column 4.
	/// </summary>
	public void AdjustTaskPushPushable(int pushable)
	{
		Pushable = pushable;
	}

	/// <summary>
	/// Shifts both start and end of every running move task, so a tween keeps its shape when the
	/// group is moved mid-way.
	/// </summary>
	public void AdjustTaskMovePosition(Vector2 offset)
	{
		for (int i = 0; i < 8; i++)
		{
			if (taskList[i, 0] == 20f)
			{
				taskList[i, 4] += offset.x;
				taskList[i, 5] += offset.y;
				taskList[i, 6] += offset.x;
				taskList[i, 7] += offset.y;
			}
		}
	}

	/// <summary>
	/// The hit part is chosen by column 6 and the mouse position is converted to world space with
	/// the main camera. Both square tests must pass: the Hit square on that part and the
	/// RestrictHit square on RestrictPosition.
	/// </summary>
	private bool HitTextureCheckTouch(int number)
	{
		Vector2 v = PartsList[(int)taskList[number, 6]].transform.position;
		Vector2 vector = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		return CommonController.HitSquareWithPoint(v, vector, Hit) && CommonController.HitSquareWithPoint(RestrictPosition, vector, RestrictHit);
	}

	private void HitTextureSetColor(int number)
	{
	}

	/// <summary>
	/// Button with press-down and release feedback. On the first frame it resets the phase and
	/// release counter and loads Pushable and Pushed from columns 4 and 5. In phase 0 it clears the
	/// shared Pushing flag once the mouse is up. A press starts only if the layer is active, no
	/// mask is set, the group is pushable, at rest and under the pointer, the button went down this
	/// frame and the scroller (if linked) agrees. It then shrinks to 0.9 over 8 frames and enters
	/// phase 1.
	/// </summary>
	private void TaskPushSimple(int number)
	{
		bool b = true;
		if (taskList[number, 1] == 0f)
		{
			taskList[number, 8] = 0f;
			taskList[number, 9] = 0f;
			Pushable = (int)taskList[number, 4];
			Pushed = taskList[number, 5] != 0f;
			HitTextureSetColor(number);
		}
		bool flag = HitTextureCheckTouch(number);
		switch ((int)taskList[number, 8])
		{
		case 0:
			if (UserInterfaceController.Pushing && !Input.GetMouseButton(0))
			{
				UserInterfaceController.Pushing = false;
			}
			if (UserInterfaceController.CheckActiveLayer(layer) && !UserInterfaceController.PushMask && Pushable != 0 && flag && PositionOffset.x == 0f && PositionOffset.y == 0f && Scale.x == 1f && Input.GetMouseButtonDown(0))
			{
				bool flag3 = true;
				if (swipeScroll != null)
				{
					flag3 = swipeScroll.CheckMouseOnHit();
				}
				if (flag3)
				{
					AddTask(new float[8] { 30f, 0f, 8f, 0f, 1f, 1f, 0.9f, 0.9f });
					taskList[number, 10] = 0f;
					taskList[number, 11] = 0f;
					taskList[number, 8] = 1f;
				}
			}
			break;
		// Column 10 remembers a release that comes during the shrink. The post-increment compares
		// the old count, so phase 2 begins on the ninth frame of this phase, when the count reads
		// 8.
		case 1:
			if (Input.GetMouseButtonUp(0))
			{
				taskList[number, 10] = 1f;
			}
			if (taskList[number, 11]++ == 8f)
			{
				taskList[number, 8] = 2f;
			}
			break;
		// Pointer leaving the hit area cancels: scale grows back over 8 frames and the task
		// returns to phase 0. A release (now or remembered) sets the shared PushMask to block
		// other buttons, publishes the id from column 2 as PrePushed, restores scale over 4 frames
		// and plays the chosen sound.
		case 2:
			UserInterfaceController.Pushing = true;
			if (!UserInterfaceController.PushMask)
			{
				if (!flag)
				{
					AddTask(new float[8] { 30f, 0f, 8f, 0f, 0.9f, 0.9f, 1f, 1f });
					taskList[number, 8] = 0f;
				}
				else if (Input.GetMouseButtonUp(0) || taskList[number, 10] != 0f)
				{
					UserInterfaceController.PushMask = true;
					UserInterfaceController.PrePushed = taskList[number, 2];
					AddTask(new float[8] { 30f, 0f, 4f, 0f, 0.9f, 0.9f, 1f, 1f });
					taskList[number, 8] = 3f;
					int soundNumber = (int)taskList[number, 7];
					if (soundNumber != 0)
					{
						SoundController.Snc.PlayOneShot(pushSound[soundNumber]);
					}
				}
			}
			break;
		// After 4 frames the id is published as Pushed only if this layer is still active;
		// otherwise the shared push state is reset. The push type from column 3 is applied only
		// when Pushable is exactly 1.
		case 3:
			taskList[number, 9]++;
			if (taskList[number, 9] >= 4f)
			{
				taskList[number, 9] = 0f;
				taskList[number, 8] = 0f;
				if (UserInterfaceController.CheckActiveLayer(layer))
				{
					UserInterfaceController.Pushed = taskList[number, 2];
					if (Pushable == 1)
					{
						switch ((int)taskList[number, 3])
						{
						case 0:
							Pushable = 0;
							Pushed = true;
							break;
						case 1:
							Pushed = false;
							break;
						case 2:
							// b is always true, so this flips Pushed for toggle buttons.
							Pushed ^= b;
							break;
						}
						HitTextureSetColor(number);
					}
				}
				else
				{
					UserInterfaceController.ResetPushed();
				}
			}
			break;
		}
	}

	/// <summary>
	/// Same state machine as TaskPushSimple, except that the release starts a bubble scale task
	/// (periods 16 and 20, amplitude 0.2) and phase 3 waits 20 frames so the result is published
	/// when the bubble ends.
	/// </summary>
	private void TaskPushBubble(int number)
	{
		bool b = true;
		if (taskList[number, 1] == 0f)
		{
			taskList[number, 8] = 0f;
			taskList[number, 9] = 0f;
			Pushable = (int)taskList[number, 4];
			Pushed = taskList[number, 5] != 0f;
			HitTextureSetColor(number);
		}
		bool flag = HitTextureCheckTouch(number);
		switch ((int)taskList[number, 8])
		{
		case 0:
			if (UserInterfaceController.Pushing && !Input.GetMouseButton(0))
			{
				UserInterfaceController.Pushing = false;
			}
			if (UserInterfaceController.CheckActiveLayer(layer) && !UserInterfaceController.PushMask && Pushable != 0 && flag && PositionOffset.x == 0f && PositionOffset.y == 0f && Scale.x == 1f && Input.GetMouseButtonDown(0))
			{
				bool flag3 = true;
				if (swipeScroll != null)
				{
					flag3 = swipeScroll.CheckMouseOnHit();
				}
				if (flag3)
				{
					AddTask(new float[8] { 30f, 0f, 8f, 0f, 1f, 1f, 0.9f, 0.9f });
					taskList[number, 10] = 0f;
					taskList[number, 11] = 0f;
					taskList[number, 8] = 1f;
				}
			}
			break;
		case 1:
			if (Input.GetMouseButtonUp(0))
			{
				taskList[number, 10] = 1f;
			}
			if (taskList[number, 11]++ == 8f)
			{
				taskList[number, 8] = 2f;
			}
			break;
		case 2:
			UserInterfaceController.Pushing = true;
			if (!UserInterfaceController.PushMask)
			{
				if (!flag)
				{
					AddTask(new float[8] { 30f, 0f, 8f, 0f, 0.9f, 0.9f, 1f, 1f });
					taskList[number, 8] = 0f;
				}
				else if (Input.GetMouseButtonUp(0) || taskList[number, 10] != 0f)
				{
					UserInterfaceController.PushMask = true;
					UserInterfaceController.PrePushed = taskList[number, 2];
					AddTask(new float[6] { 31f, 0f, 16f, 20f, 0.2f, 0f });
					taskList[number, 8] = 3f;
					int soundNumber = (int)taskList[number, 7];
					if (soundNumber != 0)
					{
						SoundController.Snc.PlayOneShot(pushSound[soundNumber]);
					}
				}
			}
			break;
		case 3:
			taskList[number, 9]++;
			if (taskList[number, 9] >= 20f)
			{
				taskList[number, 9] = 0f;
				taskList[number, 8] = 0f;
				if (UserInterfaceController.CheckActiveLayer(layer))
				{
					UserInterfaceController.Pushed = taskList[number, 2];
					if (Pushable == 1)
					{
						switch ((int)taskList[number, 3])
						{
						case 0:
							Pushable = 0;
							Pushed = true;
							break;
						case 1:
							Pushed = false;
							break;
						case 2:
							Pushed ^= b;
							break;
						}
						HitTextureSetColor(number);
					}
				}
				else
				{
					UserInterfaceController.ResetPushed();
				}
			}
			break;
		}
	}

	/// <summary>
	/// Pushes without animation or delay: a valid press goes straight to phase 2, and the release
	/// fires at once inside the hit area. PushMask and PrePushed are not set, and the sound plays
	/// only if the layer is still active. Phases 1 and 3 are never entered.
	/// </summary>
	private void TaskPushDirect(int number)
	{
		bool b = true;
		if (taskList[number, 1] == 0f)
		{
			taskList[number, 8] = 0f;
			Pushable = (int)taskList[number, 4];
			Pushed = taskList[number, 5] != 0f;
			HitTextureSetColor(number);
		}
		bool flag = HitTextureCheckTouch(number);
		switch ((int)taskList[number, 8])
		{
		case 0:
			if (UserInterfaceController.Pushing && !Input.GetMouseButton(0))
			{
				UserInterfaceController.Pushing = false;
			}
			if (UserInterfaceController.CheckActiveLayer(layer) && !UserInterfaceController.PushMask && Pushable != 0 && flag && PositionOffset.x == 0f && PositionOffset.y == 0f && Scale.x == 1f && Input.GetMouseButtonDown(0))
			{
				bool flag3 = true;
				if (swipeScroll != null)
				{
					flag3 = swipeScroll.CheckMouseOnHit();
				}
				if (flag3)
				{
					taskList[number, 8] = 2f;
				}
			}
			break;
		case 1:
			break;
		case 2:
			UserInterfaceController.Pushing = true;
			if (!UserInterfaceController.PushMask)
			{
				if (!flag)
				{
					taskList[number, 8] = 0f;
				}
				else if (Input.GetMouseButtonUp(0))
				{
					taskList[number, 8] = 0f;
					if (UserInterfaceController.CheckActiveLayer(layer))
					{
						UserInterfaceController.Pushed = taskList[number, 2];
						if (Pushable == 1)
						{
							switch ((int)taskList[number, 3])
							{
							case 0:
								Pushable = 0;
								Pushed = true;
								break;
							case 1:
								Pushed = false;
								break;
							case 2:
								Pushed ^= b;
								break;
							}
							HitTextureSetColor(number);
						}
						int soundNumber = (int)taskList[number, 7];
						if (soundNumber != 0)
						{
							SoundController.Snc.PlayOneShot(pushSound[soundNumber]);
						}
					}
					else
					{
						UserInterfaceController.ResetPushed();
					}
				}
			}
			break;
		case 3:
			break;
		}
	}

	/// <summary>
	/// Ratio is timer over period, capped at 1, and passed with the curve id from column 3 to
	/// CommonController.GetCurveValue; at timer 5 with period 10 the ratio is 0.5. Writes
	/// PositionOffset, and frees the slot on the frame the end is reached.
	/// </summary>
	private void TaskMove(int number)
	{
		float num = taskList[number, 1];
		float num2 = taskList[number, 2];
		int num3 = (int)taskList[number, 3];
		Vector2 start = new Vector2(taskList[number, 4], taskList[number, 5]);
		Vector2 end = new Vector2(taskList[number, 6], taskList[number, 7]);
		float num4 = num / num2;
		if (num4 > 1f)
		{
			num4 = 1f;
		}
		SetPosition(CommonController.GetCurveValue(num3, num4, start, end));
		if (num4 == 1f)
		{
			RemoveTask(number);
		}
	}

	/// <summary>
	/// Endless vertical sine, with column 3 as the full peak-to-peak height. With period 60 and
	/// amplitude 0.2, frame 15 gives sin(pi/2)·0.1 = 0.1.
	/// </summary>
	private void TaskMoveWave(int number)
	{
		float num = taskList[number, 1];
		float num2 = taskList[number, 2];
		float num3 = taskList[number, 3];
		SetPosition(new Vector2(0f, Mathf.Sin(num / num2 * ((float)Math.PI * 2f)) * num3 / 2f));
	}

	/// <summary>
	/// Each frame adds the current speed to the vertical offset, then adds the acceleration to the
	/// speed and stores it back. The task ends, clamping the offset to 0, only when the offset
	/// falls below 0, so a landing needs the speed to turn negative. The timer is read but unused.
	/// </summary>
	private void TaskMoveJump(int number)
	{
		float num = taskList[number, 1];
		float num2 = taskList[number, 2];
		float num3 = taskList[number, 3];
		PositionOffset += new Vector2(0f, num2);
		num2 += num3;
		taskList[number, 2] = num2;
		if (PositionOffset.y < 0f)
		{
			PositionOffset.y = 0f;
			RemoveTask(number);
		}
	}

	/// <summary>
	/// Squash curve s = 1 − sin(pi·t)·(1 − minimum). With minimum 0.8 at t = 0.5, s = 0.8, so scale
	/// becomes (1.2, 0.8) and the group drops by 0.1 × height. The ratio is not clamped, so the
	/// task ends only on the frame the timer exactly equals the period.
	/// </summary>
	private void TaskMoveLand(int number)
	{
		float num = taskList[number, 1];
		float num2 = taskList[number, 2];
		float num3 = taskList[number, 3];
		float num4 = taskList[number, 4];
		float num5 = num / num2;
		float num6 = 1f - Mathf.Sin(num5 * (float)Math.PI) * (1f - num4);
		SetPosition(new Vector2(0f, (num6 - 1f) * num3 / 2f));
		SetScale(new Vector2(2f - num6, num6));
		if (num5 == 1f)
		{
			RemoveTask(number);
		}
	}

	/// <summary>
	/// Like TaskMove but writes Scale; the optional sound in column 8 plays only on the first
	/// frame.
	/// </summary>
	private void TaskScale(int number)
	{
		float num = taskList[number, 1];
		if (num == 0f)
		{
			int num2 = (int)taskList[number, 8];
			if (num2 != 0)
			{
				SoundController.Snc.PlayOneShot(pushSound[num2]);
			}
		}
		float num3 = taskList[number, 2];
		int num4 = (int)taskList[number, 3];
		Vector2 start = new Vector2(taskList[number, 4], taskList[number, 5]);
		Vector2 end = new Vector2(taskList[number, 6], taskList[number, 7]);
		float num5 = num / num3;
		if (num5 > 1f)
		{
			num5 = 1f;
		}
		SetScale(CommonController.GetCurveValue(num4, num5, start, end));
		if (num5 == 1f)
		{
			RemoveTask(number);
		}
	}

	/// <summary>
	/// On the first frame the current Scale.x replaces column 5 as the starting scale. x wobbles on
	/// a sine and y on a cosine with cycle length column 2; their amplitude fades linearly to 0
	/// over column 3 frames. With the push values 16, 20 and 0.2, timer 10 leaves amplitude 0.1.
	/// The result is multiplied by curve 0 from the start scale towards 1.
	/// </summary>
	private void TaskScaleBubble(int number)
	{
		if (taskList[number, 1] == 0f)
		{
			taskList[number, 5] = Scale.x;
		}
		float num = taskList[number, 1];
		float num2 = taskList[number, 2];
		float num3 = taskList[number, 3];
		float num4 = taskList[number, 4];
		float num5 = num / num3;
		if (num5 >= 1f)
		{
			num5 = 1f;
		}
		num4 *= 1f - num5;
		Vector2 vector = new Vector2(Mathf.Sin(num / num2 * ((float)Math.PI * 2f)) * num4 + 1f, Mathf.Cos(num / num2 * ((float)Math.PI * 2f)) * num4 + 1f);
		vector *= CommonController.GetCurveValue(0, num5, taskList[number, 5], 1f);
		SetScale(vector);
		if (num5 == 1f)
		{
			RemoveTask(number);
		}
	}

	/// <summary>
	/// Endless uniform pulse between 1 − amplitude and 1 + amplitude.
	/// </summary>
	private void TaskScaleWave(int number)
	{
		float num = taskList[number, 1];
		float num2 = taskList[number, 2];
		float num3 = taskList[number, 3];
		float num4 = 1f + Mathf.Sin(num / num2 * ((float)Math.PI * 2f)) * num3;
		SetScale(new Vector2(num4, num4));
	}

	/// <summary>
	/// Adds column 4 degrees per frame to one part's z angle and sets its ScaleMultiply from
	/// columns 5 and 6 every frame. The slot is freed after period frames; the angle keeps its last
	/// value.
	/// </summary>
	private void TaskRotatePartsSpeed(int number)
	{
		float num = taskList[number, 1];
		float num2 = taskList[number, 2];
		TextureMapParts textureMapParts = PartsList[(int)taskList[number, 3]];
		float num3 = taskList[number, 4];
		float num4 = num / num2;
		if (num4 >= 1f)
		{
			num4 = 1f;
		}
		textureMapParts.EulerAngles.z += num3;
		textureMapParts.ScaleMultiply = new Vector2(taskList[number, 5], taskList[number, 6]);
		if (num4 == 1f)
		{
			RemoveTask(number);
		}
	}

	/// <summary>
	/// Same timing as TaskMove, interpolating colours from RGBA in columns 4–7 to RGBA in columns
	/// 8–11 and applying the result to every child.
	/// </summary>
	private void TaskColor(int number)
	{
		float num = taskList[number, 1];
		float num2 = taskList[number, 2];
		int num3 = (int)taskList[number, 3];
		Color start = new Color(taskList[number, 4], taskList[number, 5], taskList[number, 6], taskList[number, 7]);
		Color end = new Color(taskList[number, 8], taskList[number, 9], taskList[number, 10], taskList[number, 11]);
		float num4 = num / num2;
		if (num4 > 1f)
		{
			num4 = 1f;
		}
		SetColor(CommonController.GetCurveValue(num3, num4, start, end));
		if (num4 == 1f)
		{
			RemoveTask(number);
		}
	}

	/// <summary>
	/// Ping-pong with no end: the whole number of periods elapsed picks the direction and the
	/// remainder is the ratio. With period 30, timer 45 gives cycle 1 and ratio 0.5, so the colour
	/// is halfway on its way back from end to start.
	/// </summary>
	private void TaskColorEndless(int number)
	{
		float num = taskList[number, 1];
		float num2 = taskList[number, 2];
		int number2 = (int)taskList[number, 3];
		Color start = new Color(taskList[number, 4], taskList[number, 5], taskList[number, 6], taskList[number, 7]);
		Color end = new Color(taskList[number, 8], taskList[number, 9], taskList[number, 10], taskList[number, 11]);
		int num3 = (int)(num / num2);
		float num4 = num / num2 - (float)num3;
		if (num3 % 2 == 0)
		{
			SetColor(CommonController.GetCurveValue(number2, num4, start, end));
		}
		else
		{
			SetColor(CommonController.GetCurveValue(number2, num4, end, start));
		}
	}

	/// <summary>
	/// The sign alternates every frame (−1 on even timers, +1 on odd) while the curve eases the
	/// size from column 4 towards 0, giving a horizontal shake through PositionOffset2.
	/// </summary>
	private void TaskRumble(int number)
	{
		float num = taskList[number, 1];
		float num2 = taskList[number, 2];
		int number2 = (int)taskList[number, 3];
		float num3 = taskList[number, 4];
		float num4 = num / num2;
		if (num4 > 1f)
		{
			num4 = 1f;
		}
		float num5 = ((int)num & 1) * 2 - 1;
		SetPosition2(new Vector2(CommonController.GetCurveValue(number2, num4, num3, 0f) * num5, 0f));
		if (num4 == 1f)
		{
			RemoveTask(number);
		}
	}

	/// <summary>
	/// Shows the off colour for the first column 3 frames, then alternates; with 5, frames 0–4 are
	/// off and 5–9 on. Column 2 is the total duration, and 0 means endless. When the duration is
	/// reached, the off colour is set and the slot freed.
	/// </summary>
	private void TaskBlink(int number)
	{
		float num = taskList[number, 1];
		float num2 = taskList[number, 2];
		float num3 = taskList[number, 3];
		Color color = new Color(taskList[number, 4], taskList[number, 5], taskList[number, 6], taskList[number, 7]);
		Color color2 = new Color(taskList[number, 8], taskList[number, 9], taskList[number, 10], taskList[number, 11]);
		int num4 = (int)(num / num3);
		if (num4 % 2 == 0)
		{
			SetColor(color);
		}
		else
		{
			SetColor(color2);
		}
		if (num2 > 0f && num >= num2)
		{
			SetColor(color);
			RemoveTask(number);
		}
	}

	/// <summary>
	/// Sets every other blink's duration to 1 so its next run ends it with the off colour. Blink
	/// slots after this one end this same frame; earlier slots end next frame.
	/// </summary>
	private void TaskStopBlink(int number)
	{
		for (int i = 0; i < 8; i++)
		{
			if (i != number && taskList[i, 0] == 70f)
			{
				taskList[i, 2] = 1f;
			}
		}
		RemoveTask(number);
	}

	/// <summary>
	/// Shows exactly one of three parts (columns 2–4) from a countdown in column 5. On the first
	/// frame the countdown is 20 with a 1-in-6 chance, unless the previous round was already short
	/// (column 6); otherwise it is 150–299. Counts 6–10 show the third part, 1–5 the second, any
	/// other the first, so a 20 count shows part 0 for 10 frames, part 2 for 5 and part 1 for 5. At
	/// 0 the timer becomes −1, which restarts the task at timer 0 and draws a new count.
	/// </summary>
	private void TaskWink(int number)
	{
		float num = taskList[number, 1];
		TextureMapParts textureMapParts = PartsList[(int)taskList[number, 2]];
		TextureMapParts textureMapParts2 = PartsList[(int)taskList[number, 3]];
		TextureMapParts textureMapParts3 = PartsList[(int)taskList[number, 4]];
		if (num == 0f)
		{
			if (taskList[number, 6] == 0f && UnityEngine.Random.Range(0, 6) == 0)
			{
				taskList[number, 5] = 20f;
				taskList[number, 6] = 1f;
			}
			else
			{
				taskList[number, 5] = UnityEngine.Random.Range(150, 300);
				taskList[number, 6] = 0f;
			}
		}
		if (taskList[number, 5] >= 6f && taskList[number, 5] <= 10f)
		{
			textureMapParts.SetRendererEnabledParts(false);
			textureMapParts2.SetRendererEnabledParts(false);
			textureMapParts3.SetRendererEnabledParts(true);
		}
		else if (taskList[number, 5] >= 1f && taskList[number, 5] <= 5f)
		{
			textureMapParts.SetRendererEnabledParts(false);
			textureMapParts2.SetRendererEnabledParts(true);
			textureMapParts3.SetRendererEnabledParts(false);
		}
		else
		{
			textureMapParts.SetRendererEnabledParts(true);
			textureMapParts2.SetRendererEnabledParts(false);
			textureMapParts3.SetRendererEnabledParts(false);
		}
		taskList[number, 5]--;
		if (taskList[number, 5] == 0f)
		{
			taskList[number, 1] = -1f;
		}
	}

	/// <summary>
	/// Skips null entries, so destroyed children do not throw; Display calls this every frame.
	/// </summary>
	public void SetRendererEnabled(bool enabled)
	{
		Enabled = enabled;
		foreach (TextureMapParts Parts in PartsList)
		{
			if (Parts != null)
			{
				Parts.SetRendererEnabled(enabled);
			}
		}
		foreach (DisplayUnit unit in unitList)
		{
			if (unit != null)
			{
				unit.Enabled = enabled;
			}
		}
	}

	/// <summary>
	/// Toggles only the children's GameObjects, never the group's own, so Update keeps running
	/// while scrolled out of view.
	/// </summary>
	public void SetActive(bool active)
	{
		foreach (TextureMapParts Parts in PartsList)
		{
			Parts.gameObject.SetActive(active);
		}
		foreach (DisplayUnit unit in unitList)
		{
			unit.gameObject.SetActive(active);
		}
	}

	/// <summary>
	/// Sets the tween offset only; Position, the base, is untouched.
	/// </summary>
	public void SetPosition(Vector2 position)
	{
		PositionOffset = position;
	}

	public void SetPosition2(Vector2 position)
	{
		PositionOffset2 = position;
	}

	public void SetScale(Vector2 scale)
	{
		Scale = scale;
	}

	/// <summary>
	/// Unlike SetRendererEnabled, this has no null checks, so a destroyed child in the lists throws
	/// here.
	/// </summary>
	public void SetColor(Color color)
	{
		GroupColor = color;
		foreach (TextureMapParts Parts in PartsList)
		{
			Parts.SetColor(color);
		}
		foreach (DisplayUnit unit in unitList)
		{
			unit.UnitColor = color;
		}
	}

	/// <summary>
	/// Forwards to the part's EnabledParts flag by list index.
	/// </summary>
	public void ChangePartsEnabled(int partsNumber, bool enabled)
	{
		PartsList[partsNumber].EnabledParts = enabled;
	}

	/// <summary>
	/// Loads from a Resources path; if nothing is found, Resources.Load gives null and the part
	/// shows no sprite.
	/// </summary>
	public void ChangePartsSprite(int partsNumber, string name)
	{
		Sprite sprite = Resources.Load<Sprite>(name);
		SpriteRenderer component = PartsList[partsNumber].GetComponent<SpriteRenderer>();
		component.sprite = sprite;
	}

	public void ChangePartsSprite(int partsNumber, string assetName, string spriteName)
	{
		Sprite sprite = CommonController.LoadSprite(assetName, spriteName);
		SpriteRenderer component = PartsList[partsNumber].GetComponent<SpriteRenderer>();
		component.sprite = sprite;
	}

	/// <summary>
	/// Picks one sprite by index from all sprites under the path; an index past the end throws.
	/// </summary>
	public void ChangePartsSprite(int partsNumber, string name, int spriteNumber)
	{
		Sprite[] array = Resources.LoadAll<Sprite>(name);
		SpriteRenderer component = PartsList[partsNumber].GetComponent<SpriteRenderer>();
		component.sprite = array[spriteNumber];
	}

	/// <summary>
	/// Both sorting calls forward the same value to every part and unit; how it is applied is up to
	/// each child.
	/// </summary>
	public void AddSortingOrder(int sortingOrderOffset)
	{
		foreach (TextureMapParts Parts in PartsList)
		{
			Parts.AddSortingOrder(sortingOrderOffset);
		}
		foreach (DisplayUnit unit in unitList)
		{
			unit.AddSortingOrder(sortingOrderOffset);
		}
	}

	public void AdjustSortingOrder(int sortingOrderBase)
	{
		foreach (TextureMapParts Parts in PartsList)
		{
			Parts.AdjustSortingOrder(sortingOrderBase);
		}
		foreach (DisplayUnit unit in unitList)
		{
			unit.AdjustSortingOrder(sortingOrderBase);
		}
	}

	/// <summary>
	/// Takes a fresh pooled group, copies the display and push state and the transform, and adds a
	/// duplicate of each part, which Add places relative to the copied Position. Tasks,
	/// DisplayUnits, RestrictPosition and the name are not copied, and RestrictHit is left at the
	/// Initialize default. localPosition is written after position, so it decides where the copy
	/// sits.
	/// </summary>
	public TextureMapPartsGroup Duplicate()
	{
		TextureMapPartsGroup textureMapPartsGroup = Request();
		textureMapPartsGroup.Initialize(string.Empty, default(Vector2));
		textureMapPartsGroup.layer = layer;
		textureMapPartsGroup.Position = Position;
		textureMapPartsGroup.PositionOffset = PositionOffset;
		textureMapPartsGroup.PositionOffset2 = PositionOffset2;
		textureMapPartsGroup.Scale = Scale;
		textureMapPartsGroup.ScaleRatio = ScaleRatio;
		textureMapPartsGroup.GroupColor = GroupColor;
		textureMapPartsGroup.Enabled = Enabled;
		textureMapPartsGroup.Hit = Hit;
		textureMapPartsGroup.Pushable = Pushable;
		textureMapPartsGroup.Pushed = Pushed;
		textureMapPartsGroup.swipeScroll = swipeScroll;
		textureMapPartsGroup.transform.parent = base.transform.parent;
		textureMapPartsGroup.transform.position = base.transform.position;
		textureMapPartsGroup.transform.localPosition = base.transform.localPosition;
		textureMapPartsGroup.transform.localScale = base.transform.localScale;
		textureMapPartsGroup.transform.eulerAngles = base.transform.eulerAngles;
		for (int i = 0; i < PartsList.Count; i++)
		{
			textureMapPartsGroup.Add(PartsList[i].Duplicate());
		}
		return textureMapPartsGroup;
	}
}
