/*
 * Turns mouse drags inside a rectangular area into a two-axis scroll offset, with inertia and
 * spring-back. Initialize sets the area and the scroll limits. Each Update then runs a small state
 * machine: idle becomes swipe while the button is held inside the area, swipe becomes scroll on
 * release, scroll slows down to idle, and adjust eases an out-of-range position back to the
 * limits. Callers read the result through GetScrollOffset or AdaptScroll, whose x is negated, and
 * use CheckUnitActive to test whether an item lies near the visible area.
 */
using UnityEngine;

public class SwipeScroll : MonoBehaviour
{
	/// <summary>
	/// Bit flags tested with &amp;. TypeSurface is 1 | 2, so it enables both axes.
	/// </summary>
	public const int TypeHorizontal = 1;
	public const int TypeVertical = 2;
	public const int TypeSurface = 3;

	private const int modeIdle = 0;
	private const int modeSwipe = 1;
	private const int modeScroll = 2;
	private const int modeAdjust = 3;

	private const float scrollRateDefine = 1.2f;

	/// <summary>
	/// Number of frames the release speed takes to decay to zero in modeScroll.
	/// </summary>
	private int accelerationFrame = 30;

	private UserInterface parent;
	public bool Active;
	private int type;
	public Vector2 Position;
	/// <summary>
	/// Half-extent of the touch area around Position, as the Position ± Hit bounds in
	/// CheckUnitActive and the Hit * 2 in Initialize use it.
	/// </summary>
	public Vector2 Hit;
	private Vector2 scrollArea;
	private Vector2 activeMargin;
	/// <summary>
	/// When true, the limits are not enforced while dragging or coasting, so the position may
	/// overshoot and modeAdjust pulls it back.
	/// </summary>
	private bool bound;

	/// <summary>
	/// Second rectangle the pointer must also be inside; the shorter Initialize copies Position and
	/// Hit into it.
	/// </summary>
	private Vector2 restrictPosition;
	private Vector2 restrictHit;

	public Vector2 ScrollPosition;
	private Vector2 scrollPositionMin;
	private Vector2 scrollPositionMax;

	private Vector2 touchPosition;
	private Vector2 touchPositionOld;
	private Vector2 speed;
	private Vector2 acceleration;

	private float scrollRateMultiply;

	private int mode;
	private int modeOld;
	private int modeTimer;
	private int generalTimer;

	// Use this for initialization
	private void Awake()
	{
	}

	// Use this for initialization
	private void Start()
	{
	}

	// Update is called once per frame
	private void Update()
	{
		touchPositionOld = touchPosition;
		// World-space pointer; comparing it with the previous frame's value gives the drag delta.
		touchPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);

		bool hit = CommonController.HitSquareWithPoint(Position, touchPosition, Hit) && CommonController.HitSquareWithPoint(restrictPosition, touchPosition, restrictHit);

		modeOld = mode;

		switch (mode)
		{
		case modeIdle:
			if (Active && CheckActiveLayer() && !UserInterfaceController.Pushing && Input.GetMouseButton(0) && hit)
			{
				mode = modeSwipe;
			}

			break;
		case modeSwipe:
			// The rest of this case still runs, so the release check below can replace this mode
			// with modeScroll in the same frame.
			if (UserInterfaceController.Pushing)
			{
				mode = modeAdjust;
			}

			// x is old minus new, so dragging left raises ScrollPosition.x; y is new minus old.
			// E.g. moving from x 0.5 to 0.2 gives (0.5 - 0.2) * 1.2 = 0.36, which is then clamped
			// to ±1.
			speed.x = (touchPositionOld.x - touchPosition.x) * scrollRateDefine;
			speed.y = (touchPosition.y - touchPositionOld.y) * scrollRateDefine;

			float speedMax = 1f;

			// An axis not in type gets zero speed and zero acceleration, so it never moves.
			if (0 == (type & TypeHorizontal))
			{
				speed.x = acceleration.x = 0f;
			}

			if (speed.x > speedMax)
			{
				speed.x = speedMax;
			}
			if (speed.x < -speedMax)
			{
				speed.x = -speedMax;
			}

			if (0 == (type & TypeVertical))
			{
				speed.y = acceleration.y = 0f;
			}
			if (speed.y > speedMax)
			{
				speed.y = speedMax;
			}
			if (speed.y < -speedMax)
			{
				speed.y = -speedMax;
			}

			// Releasing, losing the active layer or leaving the area hands the speed over to
			// inertia. acceleration is the per-frame decrement that brings the speed to zero after
			// accelerationFrame steps, and the position is not advanced on this frame.
			if (Input.GetMouseButtonUp(0) || !CheckActiveLayer() || !hit)
			{
				acceleration = speed / accelerationFrame;
				mode = modeScroll;

			}
			else
			{
				ScrollPosition += speed;
			}

			// boundary
			if (!bound)
			{
				if (ScrollPosition.x < scrollPositionMin.x)
				{
					ScrollPosition.x = scrollPositionMin.x;
				}
				if (ScrollPosition.x > scrollPositionMax.x)
				{
					ScrollPosition.x = scrollPositionMax.x;
				}
				if (ScrollPosition.y < scrollPositionMin.y)
				{
					ScrollPosition.y = scrollPositionMin.y;
				}
				if (ScrollPosition.y > scrollPositionMax.y)
				{
					ScrollPosition.y = scrollPositionMax.y;
				}
			}

			break;
		case modeScroll:

			// Each frame adds the speed and then reduces it. Over 30 frames the steps are s, s -
			// s/30, ..., s/30, covering 15.5 s in total, e.g. 9.3 units for s = 0.6.
			ScrollPosition += speed;
			speed -= acceleration;

			// boundary
			if (!bound)
			{
				if (ScrollPosition.x < scrollPositionMin.x)
				{
					ScrollPosition.x = scrollPositionMin.x;
				}
				if (ScrollPosition.x > scrollPositionMax.x)
				{
					ScrollPosition.x = scrollPositionMax.x;
				}
				if (ScrollPosition.y < scrollPositionMin.y)
				{
					ScrollPosition.y = scrollPositionMin.y;
				}
				if (ScrollPosition.y > scrollPositionMax.y)
				{
					ScrollPosition.y = scrollPositionMax.y;
				}
			}

			// Only reachable when bound is true, because otherwise the clamp above has already
			// pulled the position inside.
			if (ScrollPosition.x < scrollPositionMin.x || ScrollPosition.x > scrollPositionMax.x || ScrollPosition.y < scrollPositionMin.y || ScrollPosition.y > scrollPositionMax.y)
			{
				mode = modeAdjust;
				break;
			}
			// modeTimer is 0 on the first scroll frame, so this ends coasting on the 30th frame,
			// when the speed has reached zero. A new press on the active layer stops it early.
			if (modeTimer == accelerationFrame - 1 || (CheckActiveLayer() && Input.GetMouseButtonDown(0)))
			{
				mode = modeIdle;
				break;
			}

			break;
		case modeAdjust:

			bool completed = true;

			// Each axis closes one fifth of its remaining overshoot per frame and snaps once
			// within 0.01. An overshoot of 1 shrinks to 0.8, 0.64, ... and snaps on the 21st
			// frame; completed stays false on that frame, so idle follows one frame later.
			if (ScrollPosition.x < scrollPositionMin.x)
			{
				float rate = (scrollPositionMin.x - ScrollPosition.x) / 5f;
				ScrollPosition.x += rate;
				if (ScrollPosition.x > scrollPositionMin.x - 0.01f)
				{
					ScrollPosition.x = scrollPositionMin.x;
				}

				completed = false;
			}
			else if (ScrollPosition.x > scrollPositionMax.x)
			{
				float rate = (ScrollPosition.x - scrollPositionMax.x) / 5f;
				ScrollPosition.x -= rate;
				if (ScrollPosition.x < scrollPositionMax.x + 0.01f)
				{
					ScrollPosition.x = scrollPositionMax.x;
				}

				completed = false;
			}

			if (ScrollPosition.y < scrollPositionMin.y)
			{
				float rate = (scrollPositionMin.y - ScrollPosition.y) / 5f;
				ScrollPosition.y += rate;
				if (ScrollPosition.y > scrollPositionMin.y - 0.01f)
				{
					ScrollPosition.y = scrollPositionMin.y;
				}

				completed = false;
			}
			else if (ScrollPosition.y > scrollPositionMax.y)
			{
				float rate = (ScrollPosition.y - scrollPositionMax.y) / 5f;
				ScrollPosition.y -= rate;
				if (ScrollPosition.y < scrollPositionMax.y + 0.01f)
				{
					ScrollPosition.y = scrollPositionMax.y;
				}

				completed = false;
			}

			if (completed)
			{
				mode = modeIdle;
			}
			
			break;
		}

		// タイマーカウント
		if (mode != modeOld)
		{
			// modeTimer counts the frames spent in the current mode, starting from 0 on the frame
			// the mode changed.
			modeTimer = 0;
		}
		else
		{
			modeTimer++;
		}
		generalTimer++;

	}

	/// <summary>
	/// Starts idle at offset zero. The scroll range runs from 0 to scrollArea minus the area's full
	/// size, floored at 0; e.g. scrollArea (0, 10) with Hit (2, 3) gives a maximum of (0, 4).
	/// </summary>
	public void Initialize(UserInterface parent, int type, bool active, Vector2 position, Vector2 hit, Vector2 scrollArea, Vector2 activeMargin, bool bound)
	{
		this.parent = parent;
		this.type = type;
		Active = active;
		Position = position;
		Hit = hit;
		this.scrollArea = scrollArea;
		this.activeMargin = activeMargin;
		this.bound = bound;

		restrictPosition = position;
		restrictHit = hit;

		ScrollPosition = new Vector2(0f, 0f);
		scrollPositionMin = new Vector2(0f, 0f);
		scrollPositionMax = scrollArea - Hit * 2f;
		if (scrollPositionMax.x < scrollPositionMin.x)
		{
			scrollPositionMax.x = scrollPositionMin.x;
		}
		if (scrollPositionMax.y < scrollPositionMin.y)
		{
			scrollPositionMax.y = scrollPositionMin.y;
		}

		mode = modeIdle;
	}

	/// <summary>
	/// Same as the other overload, but with a separate restriction rectangle for the pointer test.
	/// </summary>
	public void Initialize(UserInterface parent, int type, bool active, Vector2 position, Vector2 hit, Vector2 scrollArea, Vector2 activeMargin, bool bound, Vector2 restrictPosition, Vector2 restrictHit)
	{
		this.parent = parent;
		this.type = type;
		Active = active;
		Position = position;
		Hit = hit;
		this.scrollArea = scrollArea;
		this.activeMargin = activeMargin;
		this.bound = bound;

		this.restrictPosition = restrictPosition;
		this.restrictHit = restrictHit;

		ScrollPosition = new Vector2(0f, 0f);
		scrollPositionMin = new Vector2(0f, 0f);
		scrollPositionMax = scrollArea - Hit * 2f;
		if (scrollPositionMax.x < scrollPositionMin.x)
		{
			scrollPositionMax.x = scrollPositionMin.x;
		}
		if (scrollPositionMax.y < scrollPositionMin.y)
		{
			scrollPositionMax.y = scrollPositionMin.y;
		}

		mode = modeIdle;
	}

	/// <summary>
	/// Only the minimum changes; the maximum set by Initialize stays as it was.
	/// </summary>
	public void SetScrollPositionMin(Vector2 scrollPositionMin)
	{
		this.scrollPositionMin = scrollPositionMin;
	}

	public bool CheckMouseOnHit()
	{
		Vector2 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		return CommonController.HitSquareWithPoint(Position, mousePosition, Hit) && CommonController.HitSquareWithPoint(restrictPosition, mousePosition, restrictHit);
	}

	/// <summary>
	/// Tests whether an item, shifted by the scroll offset, lies within the area widened by
	/// activeMargin. An axis whose margin is exactly 0 is not tested, so it always passes. E.g.
	/// Position.y 0, Hit.y 3 and margin 1 accept a shifted y strictly between -4 and 4.
	/// </summary>
	public bool CheckUnitActive(Vector2 unitPosition)
	{
		bool active = true;

		if (activeMargin.x != 0f)
		{
			active &= unitPosition.x - ScrollPosition.x > Position.x - Hit.x - activeMargin.x && unitPosition.x - ScrollPosition.x < Position.x + Hit.x + activeMargin.x;
		}
		if (activeMargin.y != 0f)
		{
			active &= unitPosition.y + ScrollPosition.y < Position.y + Hit.y + activeMargin.y && unitPosition.y + ScrollPosition.y > Position.y - Hit.y - activeMargin.y;
		}

		return active;
	}

	public bool CheckActiveLayer()
	{
		return UserInterfaceController.CheckActiveLayer(parent);
	}

	public Vector2 GetScrollPosition()
	{
		return ScrollPosition;
	}

	/// <summary>
	/// x is negated and y kept, which is the same offset CheckUnitActive and AdaptScroll apply to
	/// item positions.
	/// </summary>
	public Vector2 GetScrollOffset()
	{
		return new Vector2(-ScrollPosition.x, ScrollPosition.y);
	}

	/// <summary>
	/// Clamps to the limits whatever the value of bound.
	/// </summary>
	public void SetScrollPosition(Vector2 position)
	{
		ScrollPosition = position;

		// boundary
		if (ScrollPosition.x < scrollPositionMin.x)
		{
			ScrollPosition.x = scrollPositionMin.x;
		}
		if (ScrollPosition.x > scrollPositionMax.x)
		{
			ScrollPosition.x = scrollPositionMax.x;
		}
		if (ScrollPosition.y < scrollPositionMin.y)
		{
			ScrollPosition.y = scrollPositionMin.y;
		}
		if (ScrollPosition.y > scrollPositionMax.y)
		{
			ScrollPosition.y = scrollPositionMax.y;
		}
	}

	/// <summary>
	/// Offsets the scroll by item number plus one half times unitStep. Along a vertical list Hit.y
	/// is also subtracted; e.g. unitStep (0, -1.2), number 4 and Hit.y 3 give 5.4 - 3 = 2.4, which
	/// is then clamped. The lower clamp uses 0, not scrollPositionMin.
	/// </summary>
	public void SetScrollPosition(Vector2 unitStep, float number)
	{
		ScrollPosition = - unitStep * (number + 0.5f);
		if (unitStep.x == 0f)
		{
			ScrollPosition.y -= Hit.y;
			if (ScrollPosition.y < 0f)
			{
				ScrollPosition.y = 0f;
			}
			if (ScrollPosition.y > scrollPositionMax.y)
			{
				ScrollPosition.y = scrollPositionMax.y;
			}
		}
		if (unitStep.y == 0f)
		{
			if (ScrollPosition.x < 0f)
			{
				ScrollPosition.x = 0f;
			}
			if (ScrollPosition.x > scrollPositionMax.x)
			{
				ScrollPosition.x = scrollPositionMax.x;
			}
		}
	}

	public void AdaptScroll(ref Vector2 pos)
	{
		pos = pos + new Vector2(-ScrollPosition.x, ScrollPosition.y);
	}
}
