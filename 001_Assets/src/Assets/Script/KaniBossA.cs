/*
 * Crab boss stage one, an Enemy driven by a frame-counted mode machine in Update. It waits for the
 * demo and the scroll sequence, slides in from above, then side-steps and fires bullet sets. Only
 * this attack mode accepts ball hits, and every 3 points of damage trigger a stagger followed by a
 * spin. After the third stagger it returns home under its cube barrier and replaces itself with
 * KaniBossB, undoing the invader-count increments made in Initialize. A mode change takes effect
 * on the next frame, when modeTimer restarts at 0.
 */
using UnityEngine;

public class KaniBossA : Enemy {
	public const float ScaleDefine = 0.166f;
	public const float PositionZDefine = 5.0f;
	private const int noHitDefine = 16;
	private const int modeWait = 0;
	private const int modeAppear = 1;
	private const int modeAppearWait = 2;
	private const int modeAttackA = 3;
	private const int modeDamageA = 4;
	private const int modeAttackB = 5;
	private const int modeRestoreHome = 6;
	private const int modeShieldOff = 7;
	private const float appearDistance = 3.6f;
	private const int appearTime = 120;
	private const int appearWaitTime = 80;
	public const int AttackAStep = 24;
	private const int attackAInterval = 120;
	private const float attackASpeedDefine = 0.166f;
	private const float attackALimit = 0.95f;
	private const int attackADamageMax = 3;
	private const int damageACountMax = 3;
	private const int damageATime = 60;
	private const int attackBTime = 44;
	private const int restoreHomeTime = 60;
	public static Vector2 HitDefine = new Vector2(0.7304f, 0.3984f);
	
	// Public variables
	public GameObject BossBgmPrefab;
	public GameObject KaniBossBulletASetPrefab;
	public GameObject HitEffectPrefab;
	public GameObject CubeBarrierSetPrefab;
	public GameObject KaniBossBPrefab;
	
	// Private variables
	private Vector3 home;
	private float damage;
	private int noHit;			// If it is 0, damage is given when hit
	private CubeBarrierSet cubeBarrierSet;
	private int mode;
	private int modeOld;
	private float modeTimer;
	private float modeTimerOld;
	private bool modeTimerReset;
	private float attackASpeed;
	private int attackABulletASetArrange;
	private int damageACount;
	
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
		if (CommonController.SystemPause || SceneGameController.GamePause){
			return;
		}
		
		modeOld = mode;
		
		// Initialization of mutable processing
		PositionOffset3.x = 0.0f;
		PositionOffset3.y = 0.0f;
		Vector3 eulerAngles = EulerAngles;
		
		// transition
		switch (mode){
			case modeWait:
				// Move to next mode after demonstration
				if (!SceneGameController.DemoPlaying && !SceneGameController.RoundScrollSequenceAdvance){
					mode = modeAppear;
				}
				break;
			case modeAppear:
				if (modeTimer == 0.0f){
					SoundController.Snc.PlayOneShot("BossAppear");
				}
				
				// Eases down from appearDistance above home. For example, modeTimer 60 gives
				// sin(π/4) ≈ 0.71 and a height of about home.y + 1.05.
				Position3.y = home.y + appearDistance * (1.0f - Mathf.Sin(modeTimer / appearTime * Mathf.PI / 2.0f));
				
				if (modeTimer >= appearTime){
					mode = modeAppearWait;
				}
				break;
			case modeAppearWait:
				if (modeTimer >= appearWaitTime){
					attackASpeed = attackASpeedDefine;
					mode = modeAttackA;
				}
				break;
			case modeAttackA:
				// Every 24 frames the boss steps 0.166 sideways, turning back once it reaches
				// ±0.95.
				if (CommonController.CheckThreshold(modeTimer, modeTimerOld, 0, AttackAStep)){
					Position3.x += attackASpeed;
					if (Position3.x >= attackALimit || Position3.x <= -attackALimit){
						attackASpeed *= -1.0f;
					}
				}
				// Starting at frame 20 and then every 120 frames, a bullet set is fired below the
				// body unless the paddle is dead. The set's arrangement cycles through 0 to 3.
				if (CommonController.CheckThreshold(modeTimer, modeTimerOld, 20, attackAInterval) && !SceneGameController.CheckPaddleDeath()){
					GameObject temp = (GameObject)Instantiate(KaniBossBulletASetPrefab);
					BossCubeBulletSet bossBoxBulletSet = temp.GetComponent<BossCubeBulletSet>();
					bossBoxBulletSet.Initialize(new Vector3(Position3.x, Position3.y - 0.747f, Position3.z), attackASpeedDefine, attackABulletASetArrange, 6.0f);
					attackABulletASetArrange++;
					if (attackABulletASetArrange >= 4){
						attackABulletASetArrange = 0;
					}
				}
				
				// Interference
				PositionOffset3.x += (((noHit >> 1) & 1) * 2.0f - 1.0f) * 0.025f;
				
				// damage grows only in HitByBall during this mode. Reaching 3 resets it and starts
				// a stagger.
				if (damage >= 3.0f){
					damage = 0.0f;
					mode = modeDamageA;
				}
				break;
			case modeDamageA:
				// Interference
				float interference = 1.0f - modeTimer / damageATime;
				if (interference < 0.0f){
					interference = 0.0f;
				}
				float interferenceX = UnityEngine.Random.Range(0.0f, 0.05f) * interference * 3.0f;
				float interferenceY = UnityEngine.Random.Range(-0.05f, 0.05f) * interference * 3.0f;
				if ((((int)modeTimer) & 1) == 0){
					interferenceX *= -1.0f;
				}
				PositionOffset3.x += interferenceX;
				PositionOffset3.y += interferenceY;
				
				// Interference
				eulerAngles.y = 270.0f + Mathf.Sin(modeTimer / 20.0f * Mathf.PI * 2.0f) * interference * 36.0f;
				
				// Explosion effects
				if (CommonController.CheckThreshold(modeTimer, modeTimerOld, 0, 8)){
					GenerateExplosionRandom(Position3, HitDefine);
				}
				
				// I will let the player qualify.
				if (CommonController.CheckThreshold(modeTimer, modeTimerOld, 56) && damageACount < 2 && !SceneGameController.CheckPaddleDeath()){
					GameObject temp = (GameObject)Instantiate(KaniBossBulletASetPrefab);
					BossCubeBulletSet bossBoxBulletSet = temp.GetComponent<BossCubeBulletSet>();
					bossBoxBulletSet.Initialize(new Vector3(Position3.x, Position3.y - 0.747f, Position3.z), attackASpeedDefine, 4, 6.0f);
				}
				
				if (modeTimer >= damageATime){
					damageACount++;
					
					// The third stagger ends this phase; earlier staggers lead to the spin attack.
					if (damageACount == damageACountMax){
						mode = modeRestoreHome;
					} else {
						mode = modeAttackB;
					}
				}
				break;
			case modeAttackB:
				interference = modeTimer / attackBTime;
				if (interference > 1.0f){
					interference = 1.0f;
				}
				// A full eased turn over 44 frames; frame 22, for example, gives about 255
				// degrees. The turn is mirrored while the side-step moves left, and the boss holds
				// for 8 more frames before side-stepping again.
				float attackAngle = Mathf.Sin(interference * Mathf.PI / 2.0f) * 360.0f;
				if (attackASpeed < 0.0f){
					attackAngle *= -1.0f;
				}
				eulerAngles.y = 270.0f + attackAngle;
				
				if (modeTimer >= attackBTime + 8.0f){
					mode = modeAttackA;
				}
				break;
			case modeRestoreHome:
				if (modeTimer == 0.0f){
					cubeBarrierSet.SetEnable();
					cubeBarrierSet.SetColorMode(1);
					PositionStart3.Set(Position3.x, Position3.y, Position3.z);
					// On entry the barrier turns on with colour mode 1, and the path is fixed
					// once: from the current position to home with z lowered by 0.5.
					PositionEnd3.Set(home.x, home.y, home.z - 0.5f);
				}
				
				interference = modeTimer / restoreHomeTime;
				if (interference > 1.0f){
					interference = 1.0f;
				}
				Enemy.CalculatePosition(ref Position3, PositionStart3, PositionEnd3, interference);
				
				// The barrier tracks the boss during the return.
				cubeBarrierSet.Position = Position3;
				
				if (modeTimer >= restoreHomeTime){
					mode = modeShieldOff;
				}
				break;
			case modeShieldOff:
				if (modeTimer == 0.0f){
					// Instantiate Boss B
					GameObject temp = (GameObject)Instantiate(KaniBossBPrefab);
					KaniBossB kaniBossB = temp.GetComponent<KaniBossB>();
					kaniBossB.Initialize(Position3);
					
					// Boss A disappearing
					SceneGameController.RoundInvaderCount--;
					SceneGameController.RoundInvaderCountPreCheck--;
					Destroy(gameObject);
				}
				break;
		}
		
		
		// Decrease of noHit
		if (noHit > 0){
			noHit--;
		}
		
		// Position gets the position without the shake; the offset is passed only to AdaptScroll.
		Position = Position3;
		SceneGameController.AdaptScroll(this.gameObject, Position3 + PositionOffset3);
		transform.eulerAngles = eulerAngles;
		
		// Mode timer processing
		modeTimerOld = modeTimer;
		// On a mode change the timer restarts at 0 with the old value at -1, so the next frame's
		// checks see the new mode's start. Otherwise it advances by 1 / slow ratio, e.g. 0.5 per
		// frame at ratio 2. This is why the exact == 0 tests only match on the first frame of a
		// mode.
		if (mode != modeOld || modeTimerReset){
			modeTimer = 0.0f;
			modeTimerOld = -1.0f;
			modeTimerReset = false;
		} else {
			modeTimer += 1.0f / SceneGameController.GetSlowRatio();
		}
	}
	
	public void Initialize(Vector3 position)
	{
		Kind = 3;
		Hit = HitDefine;
		GetCornerRadian();
		
		// Variable initialization
		damage = 0.0f;
		noHit = 0;
		home = new Vector3(position.x, position.y, PositionZDefine);
		// Starts appearDistance above home at the fixed depth, while home keeps the given x and y.
		Position3 = new Vector3(position.x, position.y + appearDistance, PositionZDefine);
		PositionOffset3 = new Vector3(0.0f, 0.0f, 0.0f);
		Position = Position3;
		SceneGameController.AdaptScroll(this.gameObject, Position3 + PositionOffset3);
		EulerAngles = new Vector3(90.0f, 270.0f, 90.0f);
		transform.localScale = new Vector3(ScaleDefine, ScaleDefine, ScaleDefine);
		
		// For invasion counting pattern
		SceneGameController.RoundInvaderCount++;
		SceneGameController.RoundInvaderCountPreCheck++;
		
		// Instantiate the cube barrier set
		GameObject temp = (GameObject)Instantiate(CubeBarrierSetPrefab);
		cubeBarrierSet = temp.GetComponent<CubeBarrierSet>();
		cubeBarrierSet.Initialize(position);
		
		// mode set
		mode = modeWait;
		modeTimer = 0.0f;
		modeTimerOld = -1.0f;
		modeTimerReset = false;
	}
	
	/// <summary>
	/// Always reports alive; the boss leaves only by destroying itself in modeShieldOff.
	/// </summary>
	public override bool CheckAlive()
	{
		return true;
	}
	
	public override void HitByBall(Ball ball, float rad, float damage, bool breakThrough, bool durableThrough, bool durableBreakThrough, bool immortalThrough, bool immortalBreakThrough, out bool broken, out bool reflect)
	{
		broken = false;
		// The ball reflects unless it breaks through. During the noHit cooldown the ball passes
		// with no reflection and no damage.
		reflect = !breakThrough;
		
		// Hit with exclusive
		if (noHit > 0){
			reflect = false;
			return;
		}
		
		// Hit in adventitia only
		switch (mode){
			// Only the side-step attack takes damage; in every other mode the ball reflects with
			// no effect.
			case modeAttackA:
				// Blocks further hits for 16 frames.
				noHit = noHitDefine;
				
				this.damage += damage;
				
				// Hits without a ball skip the hit effect but still count and play the sound.
				if (ball != null){
					// Hit effect
					GameObject temp = (GameObject)Instantiate(HitEffectPrefab);
					HitEffect hitEffect = temp.GetComponent<HitEffect>();
					hitEffect.Initialize(ball.transform.position, 1.0f);
				}
				
				SoundController.Snc.PlayOneShot("BossHit");
				break;
		}
	}
}
