/*
 * Drives a boss enemy as a frame-stepped state machine: Update runs the branch for the current
 * mode, which may pick the next mode or ask to restart the same one, and either case zeroes the
 * shared modeTimer at the end of the frame. The attack loop begins with an idle wait. It then
 * makes horizontal sweeps that spawn LaserOut objects, then slower sweeps with three lasers each,
 * then three rounds of a decelerating rush followed by a six-shot volley. After that it returns
 * home and sweeps again. HitByBall adds damage with invulnerability frames; reaching the limit
 * starts a scripted death of shaking, explosions and a fly-off that flags the round as cleared.
 */
using UnityEngine;

public class KaniBossB : Enemy
{
	public const float ScaleDefine = 1.4f;
	public const float PositionZDefine = 5f;
	/// <summary>
	/// Total damage at which HitByBall switches to modeNearDeath; with a damage of 1 per hit, the
	/// sixteenth accepted hit does it.
	/// </summary>
	private const int damageMax = 16;
	/// <summary>
	/// Invulnerability frames set after each accepted hit; noHit counts down once per Update.
	/// </summary>
	private const int noHitDefine = 16;

	private const int modeIdle = 0;
	private const int modeMoveA = 1;
	private const int modeMoveB = 2;
	private const int modeMoveC = 3;
	private const int modeMissileA = 4;
	private const int modeRestoreHome = 5;
	private const int modeNearDeath = 6;
	private const int modeExplose = 7;
	private const int modePrepareToFly = 8;
	private const int modeFlyAway = 9;

	/// <summary>
	/// Half-width of the sweep: MoveA and MoveB travel to x = ±1.3, and MoveC picks its rush target
	/// x within the same range.
	/// </summary>
	private const float moveLimit = 1.3f;

	private const float moveATimeDefine = 50f;
	private const int	moveACountMax = 4;

	private const float moveBTimeDefine = 140f;
	private const int	moveBCountMax = 2;

	private const int	moveCCountMax = 3;

	private const int missileATimeDefine = 100;
	private const int missileAShootInterval = 10;
	private const int missileACountMax = 6;
	private const float	missileAEulerRange = 7f;

	private const int restoreHomeTime = 50;

	private const int nearDeathTime = 200;

	private const float flyAwayAccelerationY = 0.01f;
	
	public GameObject LaserOutPrefab;
	public GameObject HitEffectPrefab;

	private Vector3 home;

	private Vector3 eulerAngles;
	private Vector3 localScale;

	private float damage;
	private int noHit;

	private int mode, modeOld;
	private float modeTimer, modeTimerOld;
	private bool modeTimerReset;
	/// <summary>
	/// -1 marks the very first MoveA run: that sweep lasts 25 units and fires no laser, and since
	/// the counter then climbs from -1 to 4, the first run has five sweeps while later runs start
	/// at 0 and have four.
	/// </summary>
	private int moveACount = -1;
	private float speed, speedMax, direction, acceleration; int constantTime;
	private float moveDirection;
	private float moveATime, moveBTime;
	private int moveBCount, moveCCount;
	
	private int	missileACount;	private Vector2 missileAPosition = new Vector2();
								private Vector2 missileAOffsetDefine = new Vector2(-.83f, -.415f);
								public float BallTypeMissileASpeedDefine = .03f;	private Vector2 missileAOffset = new Vector2();
								private float missileAEulerBase;
	
	private float restoreEulerX;
	
	/// <summary>
	/// Death destination, fixed at x = 0 and the scroll position captured in Initialize.
	/// </summary>
	private Vector3 homeNearDeath;
	
	private float flyAwaySpeedY;
	
	public static Vector2 HitDefine = new Vector2(.7304f, .31872f);

	// Use this for initialization
	void Awake()
	{
	}
	
	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
		if (CommonController.SystemPause || SceneGameController.GamePause) return;

		modeOld = mode;

		// Cleared every frame before the mode branch so offsets never carry over; the rendered
		// position is Position3 plus this.
		PositionOffset3.x = 0f;
		PositionOffset3.y = 0f;

		switch (mode) {
		case modeIdle:
			// Idle reuses moveBTimeDefine as its wait, so attacks start after 140 timer units
			// unless StartMove forces modeMoveA earlier.
			if (modeTimer >= moveBTimeDefine) {
				mode = modeMoveA;
				// Random.Range(0, 2) returns 0 or 1, so this yields -1 or +1.
				moveDirection = Random.Range(0, 2) * 2 - 1;
			}
			break;
		case modeMoveA:
			// Per-sweep setup runs only while modeTimer is exactly 0, which the end-of-Update
			// reset provides on the first frame of each mode or restart.
			if (modeTimer == 0f) {
				if (moveACount == -1) {
					moveATime = 25f;
				} else {
					// Integer Random.Range excludes its upper bound, so later sweeps last 50 +
					// (-10..9) = 40 to 59 units.
					moveATime = moveATimeDefine + Random.Range(-10, missileAShootInterval);
				}

				PositionStart3.Set(Position3.x, Position3.y, Position3.z);
				PositionEnd3.Set(moveLimit * moveDirection, Position3.y, Position3.z);
			}
			
			float ratioMoveA = modeTimer / moveATime;
			if (ratioMoveA > 1f) ratioMoveA = 1f;

			Enemy.CalculatePosition2(ref Position3, PositionStart3, PositionEnd3, ratioMoveA);

			// Tilt grows with distance from either end of the sweep and caps at 0.1, so yaw peaks
			// at 270 ∓ 10 degrees; e.g. ratio 0.03 gives delta 0.03 and yaw 270 - 3·direction.
			float deltaA = .5f - Mathf.Abs(ratioMoveA - .5f);
			if (deltaA > .1f) deltaA = .1f;
			eulerAngles.y = 270f - deltaA * moveDirection * 100f;

			if (moveACount >= 0 && CommonController.CheckThreshold(modeTimer, modeTimerOld, 5) && !SceneGameController.CheckPaddleDeath()) {
				GameObject	go = (GameObject)Instantiate(LaserOutPrefab);
				LaserOut	lo = go.GetComponent<LaserOut>();
				lo.Initialize(this, 6);
			}
			
			// Each finished sweep flips the direction so the next heads for the opposite edge;
			// modeTimerReset restarts this mode without changing it.
			if (ratioMoveA == 1f) {
				moveDirection *= -1f;

				moveACount++;
				if (moveACount == moveACountMax) {
					moveACount = 0;
					mode = modeMoveB;
				} else {
					modeTimerReset = true;
				}
			}
			break;
		case modeMoveB:
			if (modeTimer == 0f) {
				PositionStart3.Set(Position3.x, Position3.y, Position3.z);
				PositionEnd3.Set(moveLimit * moveDirection, Position3.y, Position3.z);
				
				moveBTime = moveBTimeDefine;
			}
			
			float ratioMoveB = modeTimer / moveBTime;
			if (ratioMoveB > 1f) ratioMoveB = 1f;

			Enemy.CalculatePosition2(ref Position3, PositionStart3, PositionEnd3, ratioMoveB);

			float deltaB = .5f - Mathf.Abs(ratioMoveB - .5f);
			if (deltaB > .1f) deltaB = .1f;
			eulerAngles.y = 270f - deltaB * moveDirection * 100f;

			// Three lasers per sweep, at timer marks 12, 24 and 36, each starting LaserOut at
			// pattern 12 so it fires sooner than the pattern-6 MoveA lasers.
			if (CommonController.CheckThreshold(modeTimer, modeTimerOld, 12) || CommonController.CheckThreshold(modeTimer, modeTimerOld, 24) || CommonController.CheckThreshold(modeTimer, modeTimerOld, 36)) {
				if (!SceneGameController.CheckPaddleDeath()) {
					GameObject	go = (GameObject)Instantiate(LaserOutPrefab);
					LaserOut	lo = go.GetComponent<LaserOut>();
					lo.Initialize(this, 12);
				}
			}

			if (ratioMoveB == 1f) {
				moveDirection *= -1f;
				
				moveBCount++;
				if (moveBCount == moveBCountMax) {
					moveBCount = 0;
					mode = modeMoveC;
				} else {
					modeTimerReset = true;
				}
			}
			break;
		case modeMoveC:
			if (modeTimer == 0f) {
				speedMax = .8f;
				acceleration = .002f;
				constantTime = 0;
				// Rush target: random x within ±moveLimit and y 0 to 2.3 above the current scroll
				// position; GetRushSpeed fills the starting speed, heading and constantTime.
				Enemy.GetRushSpeed(Position3, new Vector2(Random.Range(-moveLimit, moveLimit), Random.Range(0f, 2.3f) + SceneGameController.RoundScrollPosition), speedMax, acceleration, out speed, out direction, out constantTime);
			}
			
			// Passing -acceleration with a floor of 0 slows the rush until speed reaches 0, which
			// ends it.
			Enemy.AdvanceWithAcceleration(ref Position3, ref speed, 0f, speedMax, -acceleration, direction,  ref constantTime);
			Enemy.LookAtPaddle(Position3, ref eulerAngles, 1f);
			
			// A rush that stops before 30 units restarts with a fresh target and a zeroed timer,
			// so the volley follows only a rush lasting at least 30 units.
			if (speed == 0) {
				if (modeTimer >= 30f) {
					mode = modeMissileA;
				} else {
					modeTimerReset = true;
				}
			}
			break;
		case modeMissileA:
			if (modeTimer == 0f) {
				missileACount = 0;
				// The base pitch is saved so the wobble below oscillates around it.
				missileAEulerBase = eulerAngles.x;
			}

			if (missileACount < missileACountMax && CommonController.CheckThreshold(modeTimer, modeTimerOld, 5, missileAShootInterval) && !SceneGameController.CheckPaddleDeath()) {
				float missileAEuler = eulerAngles.x + 270f;
				float missileADirection = Enemy.EulerToDirection(missileAEuler) + 1f;

				missileAOffset.Set(missileAOffsetDefine.x, missileAOffsetDefine.y);
				// Odd-numbered shots mirror the muzzle offset in x, alternating the launch side.
				if (missileACount % 2 == 1) {
					missileAOffset.x *= -1f;
				}
				Enemy.GetRelativePosition(Position, missileAOffset, missileAEuler, out missileAPosition);
				
				Ball ba = Ball.Request();
				ba.Initialize(6, .4f, missileAPosition, 1f, BallTypeMissileASpeedDefine, BallTypeMissileASpeedDefine, BallTypeMissileASpeedDefine, 0f, missileADirection, ConfigBullet.AngleTypeNormal, false, new Vector2(), 0f, ConfigBullet.ReflectTypeNormal, 0f, false, 0f, 0, 0f, new Color(1f, 1f, 1f, 1f), null);
				missileACount++;
			}
			
			// Pitch wobble of ±7 degrees; the phase advances 0.12π per unit, a period of about
			// 16.7 units.
			eulerAngles.x = missileAEulerBase + Mathf.Sin(modeTimer * 12f / 100f * 3.1415927f) * missileAEulerRange;
			
			// After 100 units the volley ends; the third MoveC/MissileA round leads to
			// RestoreHome, earlier ones to another rush.
			if (modeTimer >= missileATimeDefine) {
				moveCCount++;
				if (moveCCount == moveCCountMax) {
					moveCCount = 0;
					mode = modeRestoreHome;
				} else {
					mode = modeMoveC;
				}
			}
			break;
		case modeRestoreHome:
			if (modeTimer == 0f) {
				PositionStart3 = Position3;
				PositionEnd3 = home;
				// Stores the pitch gap to 90 so the update below closes it linearly: from 60 at
				// ratio 0.5 it gives 90 - 30·0.5 = 75.
				restoreEulerX = 90f - eulerAngles.x;
			}

			// The return takes moveATimeDefine, 50 units, and leads back to MoveA with moveACount
			// already back at 0.
			float ratioRestore = modeTimer / moveATimeDefine;
			if (ratioRestore > 1f) ratioRestore = 1f;
			Enemy.CalculatePosition(ref Position3, PositionStart3, PositionEnd3, ratioRestore);
			eulerAngles.x = 90f - restoreEulerX * (1f - ratioRestore);
			if (modeTimer >= moveATimeDefine) {
				mode = modeMoveA;
				moveDirection = Random.Range(0, 2) * 2 - 1;
			}
			break;
		case modeNearDeath:
			if (modeTimer == 0f) {
				if (SceneGameController.CheckGameModeArkanoid()) {
					SceneGameController.ChangeGameModeInvader();
				}
				// Undoes the increments made in Initialize.
				SceneGameController.RoundInvaderCount--;
				SceneGameController.RoundInvaderCountPreCheck--;
				PositionStart3 = Position3;
				PositionEnd3 = homeNearDeath;
				restoreEulerX = 90f - eulerAngles.x;
			}

			float ratioNearDeath = modeTimer / nearDeathTime;
			if (ratioNearDeath > 1f) ratioNearDeath = 1f;
			Enemy.CalculatePosition(ref Position3, PositionStart3, PositionEnd3, ratioNearDeath);
			eulerAngles.x = 90f - restoreEulerX * (1f - ratioNearDeath);

			// sc is ratio minus its ceiling, so for ratio in (0,1) it is ratio - 1 and it is 0 at
			// both ends; shake shrinks as the boss nears homeNearDeath, e.g. ratio 0.25 gives sc
			// -0.75 and x shake up to 0.1125.
			float sc = ratioNearDeath - Mathf.Ceil(ratioNearDeath);
			float xr = Random.Range(0f, .05f) * sc * 3;
			float yr = Random.Range(-.05f, .05f) * sc * 3;
			// Flips the x shake sign on even integer frames so it alternates sides.
			if (((int)modeTimer & 1) == 0) {
				xr *= -1;
			}
			Position3.x += xr;
			Position3.y += yr;

			// Yaw sway has a period of 20 units, and its amplitude grows with the ratio to 6
			// degrees.
			eulerAngles.y = 270f + Mathf.Sin(modeTimer / 20 * 3.1415927f * 2) * ratioNearDeath * 6;

			if (modeTimer % 8 == 0 && ratioNearDeath > .1f) {
				GenerateExplosionRandom((Vector2)Position3, HitDefine);
			}
			
			if (modeTimer == nearDeathTime) {
				mode = modeExplose;
			}
			break;
		case modeExplose:
			if (modeTimer == 0) {
				SceneGameController.BgmStop();
				SoundController.Snc.PlayOneShot("BossExplosionBig");
			}

			// Eight big bursts at 0, 5, ... 35; the mode then holds until unit 130.
			if (modeTimer < 40 && modeTimer % 5 == 0) {
				GenerateExplosionRandomBig(Position, HitDefine);
			}
			
			if (modeTimer == 130) {
				mode = modePrepareToFly;
			}
			break;
		case modePrepareToFly:
			// Rises 0.02 per frame, about 1.2 units, before FlyAway starts at 60.
			Position3.y += .02f;
			if (modeTimer == 60) {
				mode = modeFlyAway;
			}
			break;
		case modeFlyAway:
			if (modeTimer == 0) {
				eulerAngles.Set(90f, 180f, 0f);
				SoundController.Snc.PlayOneShot("BossAppear");
			}
			if (modeTimer <= 90) {
				float positionYOld = Position3.y;
				// For 90 units y follows 1.2 - sin(t/90·π)·5.2 above the scroll, dipping to -4 at
				// t = 45 and back to 1.2 at 90; the per-frame change is kept so the climb
				// continues and accelerates afterwards.
				Position3.y = 1.2f - Mathf.Sin(modeTimer / 90 * 3.1415927f) * 5.2f + SceneGameController.RoundScrollPosition;
				flyAwaySpeedY = Position3.y - positionYOld;
			} else {
				Position3.y += flyAwaySpeedY;
				flyAwaySpeedY += flyAwayAccelerationY;
			}
			if (modeTimer <= 90) {
				Position3.z -= flyAwayAccelerationY;
			}
			if (modeTimer <= 60) {
				// Pitch goes from 90 to -30 over the first 60 units.
				eulerAngles.x = 90f - modeTimer * 2;
			}
			if (modeTimer > 30) {
				// Roll increment grows from 0 after t = 30; at t = 100 it is about 15.4 degrees
				// per unit.
				eulerAngles.z += (1f - Mathf.Cos((modeTimer - 30) / 80f * 3.1415927f)) * 8f;
			}
			if (modeTimer < 60) {
				// Scale grows from 1.4 by 0.0035 per unit for 60 units, to about 1.61.
				localScale.x += .0035f;
				localScale.y += .0035f;
				localScale.z += .0035f;
				transform.localScale = localScale;
			}
			if (modeTimer >= 100) {
				SceneGameController.RoundClearBossDefeated = true;
				Destroy(gameObject);
			}
			break;
		}

		if (noHit > 0)
			noHit--;

		// LaserOut.SetPosition reads this 2D copy to place its muzzle.
		Position = (Vector2)Position3;
		SceneGameController.AdaptScroll(gameObject, Position3 + PositionOffset3);
		transform.eulerAngles = eulerAngles;

		modeTimerOld = modeTimer;
		// A mode change or reset request zeroes the timer and sets modeTimerOld to -1 so the
		// timer-0 setup runs next frame; otherwise it advances by 1/GetSlowRatio, e.g. 0.5 per
		// frame if that returns 2.
		if (mode != modeOld || modeTimerReset) {
			modeTimer = 0f;
			modeTimerOld = -1f;
			modeTimerReset = false;
		} else {
			modeTimer += 1f / SceneGameController.GetSlowRatio();
		}
	}

	/// <summary>
	/// Skips the idle wait; moveACount is untouched, so a first run still gets its short silent
	/// sweep.
	/// </summary>
	public void StartMove()
	{
		mode = modeMoveA;
	}

	public void Initialize(Vector3 position)
	{
		Kind = 4;

		Hit = HitDefine;
		GetCornerRadian();

		damage = 0f;
		noHit = 0;

		// home holds the spawn point at z = 5, and RestoreHome returns here.
		Position3 = home = new Vector3(position.x, position.y, PositionZDefine);
		PositionOffset3 = new Vector3(0f, 0f);
		Position = (Vector2)Position3;

		eulerAngles = new Vector3(90f, 270f, 90f);
		localScale = new Vector3(ScaleDefine, ScaleDefine, ScaleDefine);

		SceneGameController.AdaptScroll(gameObject, Position3 + PositionOffset3);
		transform.eulerAngles = eulerAngles;
		transform.localScale = localScale;

		homeNearDeath = new Vector3(0f, SceneGameController.RoundScrollPosition, PositionZDefine);

		// Counted as a remaining invader; modeNearDeath reverses both increments.
		SceneGameController.RoundInvaderCount++;
		SceneGameController.RoundInvaderCountPreCheck++;


		mode = modeOld = modeIdle;
		modeTimer = 0f;
		modeTimerOld = -1f;
		modeTimerReset = false;
	}

	/// <summary>
	/// Always reports alive; its removal happens in the fly-off at the end of Update.
	/// </summary>
	public override bool CheckAlive()
	{
		return true;
	}
	
	public override void HitByBall(Ball ball, float rad, float damage, bool breakThrough, bool durableThrough, bool durableBreakThrough, bool immortalThrough, bool immortalBreakThrough, out bool broken, out bool reflect)
	{
		broken = false;
		// A ball reflects unless it breaks through, but during invulnerability frames it neither
		// reflects nor deals damage.
		reflect = !breakThrough;

		if (noHit > 0) {
			reflect = false;
			return;
		}
		
		// Damage counts only in the attack modes; in idle and the death sequence the ball still
		// reflects but nothing else happens.
		switch (mode) {
		case modeMoveA:
		case modeMoveB:
		case modeMoveC:
		case modeMissileA:
		case modeRestoreHome:
			noHit = noHitDefine;
			this.damage += damage;
			if (this.damage >= damageMax) {
				mode = modeNearDeath;
				// Update detects changes only against the mode it saw at its own start, so a
				// switch made here is not seen as one; zeroing the timer lets modeNearDeath's
				// setup run.
				modeTimer = 0f;
			}
			if (ball != null) {
				GameObject	go = (GameObject)Instantiate(HitEffectPrefab);
				HitEffect	he = go.GetComponent<HitEffect>();
				he.Initialize((Vector2)ball.transform.position, 1f);
			}
			SoundController.Snc.PlayOneShot("BossHit");
			break;
		}
	}
}
