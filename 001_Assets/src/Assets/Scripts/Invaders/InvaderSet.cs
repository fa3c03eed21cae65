using UnityEngine;
using System.Collections;

/// <summary>
/// Class to hold the live state for each instance of a wave during gameplay.
/// Set up from data in a wave defined in an XML file.
/// </summary>
public class InvaderSet : MonoBehaviour
{
	////////////////////////////////////////////////////////////////
	// POOLED OBJECTS
	////////////////////////////////////////////////////////////////
	
	// On-demand pool
	private const int poolCount = 80;
	static private GameObject prefab;
	static private System.Collections.Generic.List<InvaderSet>	poolFree = new System.Collections.Generic.List<InvaderSet>();   // Members are disabled, and available for reuse.
	static private System.Collections.Generic.List<InvaderSet>  poolBusy = new System.Collections.Generic.List<InvaderSet>();   // Members are enabled, and reserved for active use.
	
	////////////////////////////////////////////////////////////////
	// CONSTANTS
	////////////////////////////////////////////////////////////////
	
	// Movement dynamics
	public const int HorizontalCountMax = 16;
	public const int VerticalCountMax = 16;
	private const float horizontalDistance = 0.42f;
	private const float verticalDistance = 0.42f;
	/// <summary>
	/// One sideways step is an eighth of the horizontal spacing (0.42 / 8 = 0.0525). A downward
	/// step is half the vertical spacing.
	/// </summary>
	private const float horizontalMove = 0.0525f;
	private const float verticalMove = -0.21f;
	
	// Size of arrays used for recording wave parameter data
	public const int ParameterSize = 400;
	public const int FlagListSize = 201;
	
	// Invader set recover types
	public const int RecoverTypeResident = 0;
	public const int RecoverTypeOneWay = 1;
	public const int RecoverTypeAfterDeath = 2;
	public const int RecoverTypeAfterTime = 3;
	public const int RecoverTypeFixed = 4;
	
	// Wave parameter command codes
	public const int ParameterCommandAttackChange = 0;
	public const int ParameterCommandAttackOff = 1;
	public const int ParameterCommandAttackOn = 2;
	public const int ParameterCommandBetween = 3;
	public const int ParameterCommandPath = 4;
	public const int ParameterCommandPathEasy = 5;
	public const int ParameterCommandPathOblate = 6;
	public const int ParameterCommandHome = 7;
	public const int ParameterCommandLeave = 8;
	public const int ParameterCommandRepeat = 9;
	public const int ParameterCommandRestart = 10;
	
	// Wave parameter modes
	public const int ModeWait = 0;
	public const int ModeBetween = 1;
	public const int ModePath = 2;
	public const int ModeFixed = 3;

	// Base sorting order of invader groups
	public const int InvaderSortingOrderBase = 2100;

	////////////////////////////////////////////////////////////////
	// CONFIGURATION DATA MEMBERS - FIRED ON CREATION
	////////////////////////////////////////////////////////////////

	// Prefabs
	public GameObject InvaderPrefab;
	
	// The territory that invaders travel in
	public Vector2 Territory;
	public Vector2 TerritoryHit;

	// AFTER CONFIGURATION OF INSTANCE
	private int horizontalCount;
	private int verticalCount;
	private int minimumCycle;
	private float betweenDirectionStart;
	private float betweenDirection;
	private int betweenDirectionChangeCount;	// Change the direction when this goes to 0
	private int nextAppearLine;

	private float width;
	private float height;

	// The list to hold invaders assigned to this set
	private ArrayList invaderList;

	// Internal name of wave used in xml file
	public string LayerName;
	private int groupId;
	private int waveNumber;

	// Invader set X,Y offset
	private Vector2 offset;
	
	// The number of frames to advance parameter processing, so invader set can be pre-simulated before being shown to the player.
	private int parameterForward;
	
	// Invader set dependencies
	private int appearWaitDefine;
	private int appearDemo;	// 0 = normal, 1 = demo
	private int vanishSetFlag;
	
	// Invader set recovery configuration
	private int recoverType;
	private int recoverValue;
	public int ForcedShooterInterval;
	public int ItemUfo;
	
	// Invader set layout
	private ArrayList kindList;
	private ArrayList positionList;
	
	// Invader set parameters
	private float[] parameter = new float[ParameterSize];
	private int[] appearFlagList = new int[FlagListSize];
	
	// Invader set parameters - command pointer lookup
	private int[] parameterCommandPointer = new int[ParameterSize];
	
	// Wave map (below margin of map layout indicates not present)
	private int[,] map = new int[InvaderSet.HorizontalCountMax, InvaderSet.VerticalCountMax];

	////////////////////////////////////////////////////////////////
	// RUNTIME DATA MEMBERS - SET BY USER
	////////////////////////////////////////////////////////////////
	
	// Global attack halt switch
	public bool AttackMask;
	
	////////////////////////////////////////////////////////////////
	// RUNTIME DATA MEMBERS - SET BY USER
	////////////////////////////////////////////////////////////////
	
	// Wave script runtime state
	private bool norma;
	private int appearWait;
	private int recoverTimer;
	private int deathTimer;
	private int parameterPointer;
	private int parameterCommandCount;
	private int parameterRepeatCount;
	
	// Path calc
	private int betweenLimit;
	private float pathFrame;
	private float pathDirectionStart;
	private float pathDirectionEnd;
	private float pathDirection;
	private float pathDirectionSpeed;
	private float pathSpeedStart;
	private float pathSpeedEnd;
	private float pathSpeed;
	private float pathAcceleration;
	private float pathOblatenessX;
	private float pathOblatenessY;
	private Vector2 homePosition;
	
	// Runtime state
	private int forcedShootTimer;
	private int mode;
	private int index;
	private int indexEnd;
	private int indexResume;
	private bool wait;
	private bool down;
	private bool downRequest;
	private bool skip;
	private int step;
	
	// Invaders that involve front line calculation (used for InvaderSets that are in ModeBetween)
	public ArrayList InvaderFrontLine;
	
	// Invader who attacked last via forced picking / Invader who initiated last guaranteed shot / Last shooter
	private Invader lastShooterForced;
	
	// Sorting order of shield invader group
	public int InvaderSortingOrder;

	////////////////////////////////////////////////////////////////
	// LOOKUPS
	////////////////////////////////////////////////////////////////
	
	// Sequence of operation
	// CountInvaders()
	// Initialize()
	// InitializeInvaders()
	// AnalyzeParameter()
	
	////////////////////////////////////////////////////////////////
	// MAIN CONTROLLER
	////////////////////////////////////////////////////////////////
	
	void Awake()
	{
	}
	
	void Start()
	{
	}

	////////////////////////////////////////////////////////////////
	// UPDATE
	////////////////////////////////////////////////////////////////

	void Update()
	{
if (LayerName == "wave2-4") Debug.Log(homePosition + " " + offset);
	
		if (CommonController.SystemPause || SceneGameController.GamePause)
		{
			return;
		}
		
		// Control by the current mode
		switch (mode)
		{
		// Waiting for start
		case ModeWait:
			// During a skip the set does not count down its appearance, because CheckAppearWait is
			// not reached.
			if (SceneGameController.CheckGameModeSkip())
			{
				return;
			}
			else
			{
				CheckAppearWait();
			}
			break;
		
		// Advancing between the left and right walls, or halted
		case ModeBetween:
			if (SceneGameController.CheckGameModeSkip())
			{
				return;
			}
			
			// When moving, one invader is processed per frame to prevent calculation load from exceeding a certain level.
			
			// Movement processing cycle third start? (Processes 'minimumCycle' when invaders are few.)
			indexEnd = invaderList.Count;
			if (indexEnd < minimumCycle)
			{
				indexEnd = minimumCycle;
			}
			if (index == indexEnd)
			{
				index = 0;
				skip = false;
				
				// The direction flips only at a cycle boundary, so every invader in the set has
				// taken the same number of sideways steps. It does not flip while waiting.
				if (wait == false && downRequest == true)
				{
					downRequest = false;

					betweenDirection *= -1f;
					// A change count of 0 in the Between command never reaches this branch, so the
					// set keeps bouncing between the walls and the script never advances.
					if (betweenDirectionChangeCount > 0)
					{
						betweenDirectionChangeCount--;
						if (betweenDirectionChangeCount == 0)
						{
							AnalyzeParameter();
						}
					}
				}
				
				// Move sounds
				if (invaderList.Count > 0)
				{
					if (SceneGameController.CheckRoundEnd() == false)
					{
						if (step == 0)
						{
							SoundController.Snc.PlayOneShot("InvaderStep0");
						}
						else if (step == 1)
						{
							SoundController.Snc.PlayOneShot("InvaderStep1");
						}
						else if (step == 2)
						{
							SoundController.Snc.PlayOneShot("InvaderStep2");
						}
						else if (step == 3)
						{
							SoundController.Snc.PlayOneShot("InvaderStep3");
						}
						// The four step sounds play in turn, one per movement cycle, and only
						// while the set still has invaders.
						step = (step + 1) % 4;
					}
				}
			}

			// Shield zero or round end check (Entry)
			if (wait == false)
			{
				if (SceneGameController.CheckShieldZero() || SceneGameController.CheckRoundEnd())
				{
					wait = true;
					// The index where movement stopped is remembered. Movement resumes only when
					// the cycle comes back round to that same invader, so the invaders keep their
					// order within the cycle.
					indexResume = index;
				}
			}
			
			// Shield none or round end check (Exit)
			else
			{
				if (wait == true)
				{
					if (SceneGameController.CheckShieldZero() == false && SceneGameController.CheckRoundEnd() == false)
					{
						if (index == indexResume)
						{
							wait = false;
						}
					}
				}
			}
			
			if (index < indexEnd)
			{
				if (index < invaderList.Count)
				{
					GameObject gob = (GameObject)invaderList[index];
					Invader invader = gob.GetComponent<Invader>();
					
					bool edgeReached = false;
					
					if (wait == false && skip == false)
					{
						if (down == true)
						{
							invader.Advance(new Vector2(0.0f, verticalMove));
						}
						else
						{
							edgeReached = invader.Advance(new Vector2(horizontalMove * betweenDirection, 0.0f));
						}
					}
					else
					{
						// While waiting or skipping, Advance is still called with a zero move, so
						// each invader gets its per-frame processing without moving.
						invader.Advance(new Vector2(0f, 0f));
					}
					
					// Request the direction change when the sideways move reports it.
					if (edgeReached == true)
					{
						downRequest = true;
					}
				}
				index++;
			}

			CheckShootForced();
			CheckRecover();
			break;
		
		// Follow the path
		case ModePath:
			// direction is measured in units of π: 0 moves along +y, 0.5 along +x and 1 along -y.
			// The oblateness factors stretch each axis, and the speed is divided by the slow
			// ratio.
			Vector2 move = new Vector2(Mathf.Sin(pathDirection * 3.1415927f) *  pathOblatenessX, Mathf.Cos(pathDirection * 3.1415927f) * pathOblatenessY) * pathSpeed / SceneGameController.GetSlowRatio();
			foreach (GameObject gob in invaderList)
			{
				Invader invader = gob.GetComponent<Invader>();
				
				if (invader.CheckAlive() == true)
				{
					invader.AdvancePath(move);
				}
			}
			// During a skip the invaders still take this frame's move, but the path state does not
			// advance.
			if (SceneGameController.CheckGameModeSkip() == false)
			{
				pathSpeed += pathAcceleration;
				pathDirection += pathDirectionSpeed;
				pathFrame--;
			}
			// pathFrame is a float that counts down by 1. It must start as a positive whole number
			// for this test to land exactly on 0. The same value is also the divisor in the
			// direction and speed rates.
			if (pathFrame == 0)
			{
				AnalyzeParameter();
			}
			
			CheckShootForced();
			CheckRecover();
			break;
			
		// Do not move
		case ModeFixed:
			CheckRecover();
			break;
		}
	}

	////////////////////////////////////////////////////////////////
	// STATIC METHODS / POOL
	////////////////////////////////////////////////////////////////
	
	static public void InitializePool()
	{
		poolFree.Clear();
		poolBusy.Clear();
		
		prefab = (GameObject)Resources.Load("Prefab/InvaderSetPrefab");
		
		for (int i = 0; i < poolCount; i++)
		{
			InitializePoolOne();
		}
	}
	
	static public void InitializePoolOne()
	{
		GameObject gob = (GameObject)Instantiate(prefab);
		InvaderSet instance = gob.GetComponent<InvaderSet>();
		instance.gameObject.SetActive(false);
		poolFree.Add(instance);
		// Pooled sets are kept across scene loads, so the pool lists stay valid after a scene
		// change.
		DontDestroyOnLoad(gob);
	}
	
	// Request an object from the pool.
	static public InvaderSet Request()
	{
		// An empty pool grows by one instance, so Request never returns null.
		if (poolFree.Count == 0)
		{
			InitializePoolOne();
		}
		InvaderSet instance = poolFree[0];
		poolFree.Remove(instance);
		instance.gameObject.SetActive(true);
		poolBusy.Add(instance);
		return instance;
	}
	
	// Release the specified object, returning it to the pool.
	static public void Release(InvaderSet invaderSet)
	{
		poolBusy.Remove(invaderSet);
		invaderSet.gameObject.SetActive(false);
		poolFree.Add(invaderSet);
	}
	
	static public void ReleaseAll()
	{
		int count = poolBusy.Count;
		for (int i = 0; i < count; i++)
		{
			// Release removes the set from poolBusy, so entry 0 is always the next busy set. The
			// count is taken beforehand because the list shrinks as it goes.
			Release(poolBusy[0]);
		}
	}
	
	static public int GetPoolFreeCount()
	{
		return poolFree.Count;
	}
	
	static public int GetPoolBusyCount()
	{
		return poolBusy.Count;
	}
	
	////////////////////////////////////////////////////////////////
	// INITIALIZATION
	////////////////////////////////////////////////////////////////
	
	public void Initialize(
		string layerName,
		int groupId,
		int waveNumber,
		Vector2 offset,
		int parameterForward,
		float[] parameter,
		int[] appearFlagList,
		int appearWaitDefine,
		int appearDemo,
		int vanishSetFlag,
		int recoverType,
		int recoverValue,
		int forcedShooterInterval,
		int itemUfo,
		ArrayList kindList,
		ArrayList positionList
		)
	{
		LayerName = layerName;
		this.groupId = groupId;
		this.waveNumber = waveNumber;
		this.offset = offset;
		this.parameterForward = parameterForward;
		// Whole fixed-size arrays are copied, so the parameter array must hold at least
		// ParameterSize entries and appearFlagList at least FlagListSize. Copying into this set's
		// own arrays is how recovery calls Initialize on itself.
		for (int i = 0; i < ParameterSize; i++)
		{
			this.parameter[i] = parameter[i];
		}
		for (int i = 0; i < FlagListSize; i++)
		{
			this.appearFlagList[i] = appearFlagList[i];
		}
		this.appearWaitDefine = appearWaitDefine;
		this.appearDemo = appearDemo;
		this.vanishSetFlag = vanishSetFlag;
		this.recoverType = recoverType;
		this.recoverValue = recoverValue;
		this.ForcedShooterInterval = forcedShooterInterval;
		this.ItemUfo = itemUfo;
		this.kindList = new ArrayList();
		// This iterates the list that was passed in, which can be the old this.kindList. The field
		// was only reassigned to a fresh list on the line above.
		foreach (int x in kindList)
		{
			this.kindList.Add(x);
		}
		
		this.positionList = new ArrayList();
		foreach (Vector2 x in positionList)
		{
			this.positionList.Add(x);
		}
		
		homePosition = new Vector2(0f, 0f);
		// Only Resident sets count toward the round's invader total.
		norma = recoverType == RecoverTypeResident;
		appearWait = appearWaitDefine;
		if (recoverType == RecoverTypeAfterTime)
		{
			recoverTimer = recoverValue;
		}
		else
		{
			recoverTimer = 0;
		}
		deathTimer = 70;	// AfterDeath timeout

		AttackMask = false;

		forcedShootTimer = 0;
		
		// Each wave number takes four sorting orders. Example: wave 3 gives 2100 + 12 = 2112.
		InvaderSortingOrder = InvaderSortingOrderBase + waveNumber * 4;

		invaderList = new ArrayList();
		
		InvaderFrontLine = new ArrayList();
		
		// For norma
		CountInvaders();
		
		mode = ModeWait;
		CheckAppearWait();
		// Pre-simulation runs through Update, so each forward frame observes the same pause and
		// skip checks as a normal frame.
		for (int i = 0; i < this.parameterForward; i++)
		{
			Update();
		}
	}
	
	////////////////////////////////////////////////////////////////
	// PROCESSING - INVADER SET
	////////////////////////////////////////////////////////////////
	
	public void CheckShootForced()
	{
		// Pick at any time from front line
		if (SceneGameController.CheckGameModeSkip() == false)
		{
			if (ForcedShooterInterval != -1)
			{
				// An interval of -1 turns forced shots off. The timer keeps counting while
				// AttackMask is set, so a shot fires on the first unmasked frame once the interval
				// has passed.
				forcedShootTimer++;
				
				if (AttackMask == false)
				{
					if (forcedShootTimer >= ForcedShooterInterval)
					{
						forcedShootTimer = 0;
						
						ShootFromFrontLineForced();
					}
				}
				
			}
		}
	}

	////////////////////////////////////////////////////////////////
	// PROCESSING - PARAMETER ANALYSIS
	////////////////////////////////////////////////////////////////

	private void AnalyzeParameterInitialize()
	{
		// Reset pointer
		parameterPointer = 0;
		
		parameterCommandCount = 0;
		for (int i = 0; i < ParameterSize; i++)
		{
			parameterCommandPointer[i] = 0;
		}

		parameterRepeatCount = 0;
	}
	
	// Go back to this frame on the route.
	private void AnalyzeParameterPreprocess()
	{
		bool end = false;
		Vector2 cumulative = new Vector2(0f, 0f);
		while (end == false)
		{
			if (parameterRepeatCount == 0)
			{
				// In the event of a repetition, keep the starting point information without updating.
				// If you're an invader who hasn't come out yet, you'll be out of sync if you try to animate them individually and make sure you get to that frame of the route.
				parameterCommandPointer[parameterCommandCount++] = parameterPointer;
			}
			
			int command;
			command = (int)parameter[parameterPointer++];
			
			switch (command)
			{
			// Attack behavior change
			case ParameterCommandAttackChange:
				break;
			
			// Prohibit attacking
			case ParameterCommandAttackOff:
				break;
			
			// Allow attacking
			case ParameterCommandAttackOn:
				break;
			
			// Move between walls
			case ParameterCommandBetween:
				end = true;
				break;
			
			// Follow the path
			case ParameterCommandPath:
				{
					float frame;
					float direction;
					float directionStart;
					float directionEnd;
					float directionSpeed;
					float speed;
					float speedStart;
					float speedEnd;
					float acceleration;
					float oblatenessX;
					float oblatenessY;
					
					frame = parameter[parameterPointer++];
					directionStart = parameter[parameterPointer++];
					directionEnd = parameter[parameterPointer++];
					directionSpeed = (directionEnd - directionStart) / frame;
					direction = directionStart;
					speedStart = parameter[parameterPointer++] * BlockMapController.BlockSize.x;
					speedEnd = parameter[parameterPointer++] * BlockMapController.BlockSize.x;
					acceleration = (speedEnd - speedStart) / frame;
					speed = speedStart;
					oblatenessX = 1f;
					oblatenessY = 1f;
					
					while (frame > 0)
					{
						// This has to use the same per-frame formula and update order as the
						// ModePath branch of Update, or the computed homePosition will not match
						// the path the invaders actually follow.
						cumulative += new Vector2(Mathf.Sin(direction * 3.1415927f) *  oblatenessX, Mathf.Cos(direction * 3.1415927f) * oblatenessY) * speed;
						
						speed += acceleration;
						direction += directionSpeed;
						frame--;
					}
				}
				break;
			
			// Make it easy to follow the path
			case ParameterCommandPathEasy:
				{
					float frame;
					float direction;
					float directionStart;
					float directionEnd;
					float directionSpeed;
					float speed;
					float speedStart;
					float speedEnd;
					float acceleration;
					float oblatenessX;
					float oblatenessY;
					
					frame = parameter[parameterPointer++];
					direction = parameter[parameterPointer++];
					directionStart = direction;
					directionEnd = direction;
					directionSpeed = 0.0f;
					speed = parameter[parameterPointer++] * BlockMapController.BlockSize.x;
					speedStart = speed;
					speedEnd = speed;
					acceleration = 0.0f;
					oblatenessX = 1f;
					oblatenessY = 1f;
					
					while (frame > 0)
					{
						cumulative += new Vector2(Mathf.Sin(direction * 3.1415927f) *  oblatenessX, Mathf.Cos(direction * 3.1415927f) * oblatenessY) * speed;
						
						speed += acceleration;
						direction += directionSpeed;
						frame--;
					}
				}
				break;
			
			// Follows a route that spreads to the sides
			case ParameterCommandPathOblate:
				{
					float frame;
					float direction;
					float directionStart;
					float directionEnd;
					float directionSpeed;
					float speed;
					float speedStart;
					float speedEnd;
					float acceleration;
					float oblatenessX;
					float oblatenessY;
					
					frame = parameter[parameterPointer++];
					directionStart = parameter[parameterPointer++];
					directionEnd = parameter[parameterPointer++];
					directionSpeed = (directionEnd - directionStart) / frame;
					direction = directionStart;
					speedStart = parameter[parameterPointer++] * BlockMapController.BlockSize.x;
					speedEnd = parameter[parameterPointer++] * BlockMapController.BlockSize.x;
					acceleration = (speedEnd - speedStart) / frame;
					speed = speedStart;
					oblatenessX = parameter[parameterPointer++];
					oblatenessY = parameter[parameterPointer++];
					
					while (frame > 0.0f)
					{
						cumulative += new Vector2(Mathf.Sin(direction * 3.1415927f) *  oblatenessX, Mathf.Cos(direction * 3.1415927f) * oblatenessY) * speed;
						
						speed += acceleration;
						direction += directionSpeed;
						frame--;
					}
				}
				break;
			
			// Set the origin (Cumulative addition of routes)
			case ParameterCommandHome:
				// The path displacement added up so far is negated, and InitializeInvaders adds it
				// to each layout position. Invaders spawn where the path begins and arrive on
				// their layout positions when the path reaches Home. Example: a summed move of (2,
				// 0) gives a homePosition of (-2, 0).
				homePosition = cumulative * -1.0f;
				
				// Stop pre-calculation from returning home
				end = true;
				break;
			
			// Withdrawal (Stop pre-calculating)
			case ParameterCommandLeave:
				end = true;
				break;
			
			// Repetition
			case ParameterCommandRepeat:
				{
					int length = (int)parameter[parameterPointer++] + 1;
					int count = (int)parameter[parameterPointer++];
					if (count == -1)
					{
						end = true;	// Infinite loops, so end pre-calculation
					}
					// The count is the total number of passes, including the first. A count of 3
					// runs the block three times before going on. A count of 0 or -1 is never
					// reached, because parameterRepeatCount is incremented before the compare, so
					// such a block repeats forever.
					parameterRepeatCount++;
					if (parameterRepeatCount == count)
					{
						parameterRepeatCount = 0;
						
						// Don't repeat so keep going straight through it again.
					}
					else
					{
						// Repeat jumps back over the previous commands. parameterCommandCount
						// already includes this Repeat, so an argument n gives a length of n+1 and
						// lands on the start of the n commands before it. Example: after commands
						// A, B, Repeat(1, …), the count is 3, so the pointer is 3-2=1 and B runs
						// again.
						int pointer = parameterCommandCount - length;
						if (pointer < 0)
						{
							pointer = 0;
						}
						parameterPointer = parameterCommandPointer[pointer];
					}
				}
				break;
			
			// Restart
			case ParameterCommandRestart:
				// Restore the position where the invader left off in a state where you are doing precalculation, and remain with the remaining precalculation.
				end = true;
				break;
			}
		}
	}
	
	private void AnalyzeParameter()
	{
		bool next = true;
		
		while (next == true)
		{
			if (parameterRepeatCount == 0)
			{
				// In the event of a repetition, keep the starting point information without updating. Details see Preprocess method.
				parameterCommandPointer[parameterCommandCount++] = parameterPointer;
			}
			
			int command;
			command = (int)parameter[parameterPointer++];
			next = false;
			
			// Attack and Home commands take effect at once and the loop reads the next command.
			// Movement commands and Leave end the loop, and their effect runs over later frames.
			switch (command)
			{
			// Attack behavior change
			case ParameterCommandAttackChange:
				int attackType;
				attackType = (int)parameter[parameterPointer++];
				
				ChangeAttackDefault(attackType);
				
				AttackMask = false;
				next = true;
				break;
			
			// Prohibit attacking
			case ParameterCommandAttackOff:
				AttackMask = true;
				next = true;
				break;
			
			// Allow attacking
			case ParameterCommandAttackOn:
				AttackMask = false;
				next = true;
				break;
			
			// Move between walls
			case ParameterCommandBetween:
				// The wall positions and speeds in the script are in blocks and are scaled here by
				// BlockSize.x.
				float leftWall = parameter[parameterPointer++] * BlockMapController.BlockSize.x;
				float rightWall = parameter[parameterPointer++] * BlockMapController.BlockSize.x;
				betweenDirection = betweenDirectionStart = parameter[parameterPointer++];
				betweenDirectionChangeCount = (int)parameter[parameterPointer++];
				
				// The territory is centred between the walls, and TerritoryHit.x is half the gap
				// between them. Example: walls at 2 and 10 give a centre of 6 and a half-width of
				// 4, in scaled block units.
				Territory.x = (leftWall + rightWall) / 2f;
				Territory.y = -0.88999987f;
				
				TerritoryHit.x = (rightWall - leftWall) / 2f;
				TerritoryHit.y = 4.79f;
				
				minimumCycle = 1;
				
				index = 0;
				wait = false;
				down = false;
				downRequest = false;
				skip = false;
				
				step = 0;
				
				mode = ModeBetween;
				break;
			
			// Follow the path
			case ParameterCommandPath:
				pathFrame = parameter[parameterPointer++];
				pathDirectionStart = parameter[parameterPointer++];
				pathDirectionEnd = parameter[parameterPointer++];
				pathDirectionSpeed = (pathDirectionEnd - pathDirectionStart) / pathFrame;
				pathDirection = pathDirectionStart;
				pathSpeedStart = parameter[parameterPointer++] * BlockMapController.BlockSize.x;
				pathSpeedEnd = parameter[parameterPointer++] * BlockMapController.BlockSize.x;
				pathAcceleration = (pathSpeedEnd - pathSpeedStart) / pathFrame;
				pathSpeed = pathSpeedStart;
				pathOblatenessX = 1f;
				pathOblatenessY = 1f;
				
				mode = ModePath;
				break;
			
			// Make it easy to follow the path
			case ParameterCommandPathEasy:
				pathFrame = parameter[parameterPointer++];
				pathDirection = parameter[parameterPointer++];
				pathDirectionStart = pathDirection;
				pathDirectionEnd = pathDirection;
				pathDirectionSpeed = 0.0f;
				pathSpeed = parameter[parameterPointer++] * BlockMapController.BlockSize.x;
				pathSpeedStart = pathSpeed;
				pathSpeedEnd = pathSpeed;
				pathAcceleration = 0.0f;
				pathOblatenessX = 1f;
				pathOblatenessY = 1f;
				
				mode = ModePath;
				break;
			
			// Follows a route that spreads to the sides
			case ParameterCommandPathOblate:
				pathFrame = parameter[parameterPointer++];
				pathDirectionStart = parameter[parameterPointer++];
				pathDirectionEnd = parameter[parameterPointer++];
				pathDirectionSpeed = (pathDirectionEnd - pathDirectionStart) / pathFrame;
				pathDirection = pathDirectionStart;
				pathSpeedStart = parameter[parameterPointer++] * BlockMapController.BlockSize.x;
				pathSpeedEnd = parameter[parameterPointer++] * BlockMapController.BlockSize.x;
				pathAcceleration = (pathSpeedEnd - pathSpeedStart) / pathFrame;
				pathSpeed = pathSpeedStart;
				pathOblatenessX = parameter[parameterPointer++];
				pathOblatenessY = parameter[parameterPointer++];
				
				mode = ModePath;
				break;
			
			// Set the origin
			case ParameterCommandHome:
				next = true;
				break;
			
			// Withdrawal
			case ParameterCommandLeave:
				Leave();
				break;
			
			// Repetition
			case ParameterCommandRepeat:
				{
					int length = (int)parameter[parameterPointer++] + 1;
					int count = (int)parameter[parameterPointer++];
					parameterRepeatCount++;
					if (parameterRepeatCount == count)
					{
						parameterRepeatCount = 0;
					}
					else
					{
						int pointer = parameterCommandCount - length;
						if (pointer < 0)
						{
							pointer = 0;
						}
						parameterPointer = parameterCommandPointer[pointer];
					}
				}
				next = true;
				break;
			
			// Restart
			case ParameterCommandRestart:
				// Living invaders are moved back first, then the pointer is reset, so the script
				// reruns from its first command.
				RestartPosition();
				AnalyzeParameterInitialize();
				
				next = true;
				break;
			}
		}
	}
	
	////////////////////////////////////////////////////////////////
	// PROCESSING - SET INTERNAL
	////////////////////////////////////////////////////////////////
	
	// Determine whether to display wave or flag settings to wait for them to be met.
	private void CheckAppearWait()
	{
		int flagCount = 0;
		bool ok = true;
		string log = "";
		
		if (CommonController.DebugWaveFlag)
		{
			log += InvaderSetController.Timer + ": FlagList (";
		}
		
		// Flag check
		while (appearFlagList[flagCount] != -1)
		{
			int flag = appearFlagList[flagCount++];
			// This local mode is the required flag value. It is not the set's mode field.
			int mode = appearFlagList[flagCount++];
			
			// Flag OFF WAIT
			if (InvaderSetController.Flag[flag] != mode)
			{
				ok = false;
				break;
			}
			
			// Collect information for logs
			if (CommonController.DebugWaveFlag)
			{
				log += "Flag" + flag;
				
				if (mode == 0)
				{
					log += " Off, ";
				}
				else if (mode == 1)
				{
					log += " On, ";
				}
			}
		}

		if (ok == true)
		{
			if (appearWait == 0)
			{
				// Fixed sets never run the wave script, so homePosition stays zero and the
				// invaders appear directly on their layout positions.
				if (recoverType == RecoverTypeFixed)	// Fixed
				{
					InitializeInvaders();
					mode = ModeFixed;
				}
				else
				{
					// The order matters. The preprocess pass has to set homePosition before
					// InitializeInvaders uses it. The pointer is then reset so the script runs for
					// real from its first command.
					AnalyzeParameterInitialize();
					AnalyzeParameterPreprocess();
					
					InitializeInvaders();
					
					AnalyzeParameterInitialize();
					AnalyzeParameter();
				}
				
				if (CommonController.DebugWaveFlag)
				{
					log += ") is true & " + appearWaitDefine + " frames elapsed.";
					Debug.Log(log);
					
					log = InvaderSetController.Timer + ": Group" + groupId + "-" + waveNumber + " " + LayerName + " ";
					if (recoverType == RecoverTypeResident)
					{
						log += "(Type:Resident)";
					}
					else if (recoverType == RecoverTypeOneWay)
					{
						log += "(Type:OneWay)";
					}
					else if (recoverType == RecoverTypeAfterDeath)
					{
						log += "(Type:AfterDeath)";
					}
					else if (recoverType == RecoverTypeAfterTime)
					{
						log += "(Type:AfterTime " + recoverValue + ")";
					}
					else if (recoverType == RecoverTypeFixed)
					{
						log += "(Type:Fixed)";
					}
					log += " is awakened.";
					Debug.Log(log);
				}
			}
			else
			{
				// The appearance delay counts down only on frames when every flag condition holds.
				appearWait--;
			}
		}
	}
	
	private void CheckRecover()
	{
		switch (recoverType)
		{
		case RecoverTypeResident:
		case RecoverTypeOneWay:
			if (invaderList.Count == 0)
			{
				InvaderSetController.SetFlag(vanishSetFlag);
				InvaderSetController.Remove(this);
			}
			break;
			
		case RecoverTypeAfterDeath:
			if (invaderList.Count == 0)
			{
				// deathTimer counts down only while the set is empty. Once it reaches 0, the set
				// re-arms after 70 empty frames unless the round is already cleared.
				if (deathTimer > 0)
				{
					deathTimer--;
				}
			}
			if (deathTimer == 0)
			{
				InvaderSetController.SetFlag(vanishSetFlag);
				
				if (SceneGameController.CheckRoundClear() == false)
				{
					// The set restarts with its own stored configuration. parameterForward is 0,
					// so the restart is not pre-simulated.
					Initialize(LayerName, groupId, waveNumber, offset, 0, parameter, appearFlagList, appearWaitDefine, appearDemo, vanishSetFlag, recoverType, recoverValue, ForcedShooterInterval, ItemUfo, kindList, positionList);
				}
			}
			break;
			
		case RecoverTypeAfterTime:
			if (SceneGameController.CheckGameModeSkip() == false)
			{
				if (recoverTimer > 0)
				{
					recoverTimer--;
					if (recoverTimer == 0)
					{
						// When the time runs out, every invader is forced to vanish. The set
						// re-arms below once the list is empty.
						Leave();
					}
				}
			}
			// A recoverValue of 0 leaves recoverTimer at 0, so the set re-arms as soon as it is
			// empty.
			if (recoverTimer == 0 && invaderList.Count == 0)
			{
				InvaderSetController.SetFlag(vanishSetFlag);
				
				if (SceneGameController.CheckRoundClear() == false)
				{
					// The appear wait is passed as 0 here, so after a timed recovery the set waits
					// only for its flags.
					Initialize(LayerName, groupId, waveNumber, offset, 0, parameter, appearFlagList, 0, appearDemo, vanishSetFlag, recoverType, recoverValue, ForcedShooterInterval, ItemUfo, kindList, positionList);
				}
			}
			break;
		
		case RecoverTypeFixed:
			break;
		}
	}
	
	// Restart position sequence.
	private void RestartPosition()
	{
		for (int i = 0; i < invaderList.Count; i++)
		{
			GameObject gob = (GameObject)invaderList[i];
			Invader invader = gob.GetComponent<Invader>();
			if (invader.CheckAlive() == true)
			{
				invader.RestartPosition();
			}
		}
	}
	
	// Change all invaders attack strategies
	private void ChangeAttackDefault(int attackType)
	{
		for (int i = 0; i < invaderList.Count; i++)
		{
			GameObject gob = (GameObject)invaderList[i];
			Invader invader = gob.GetComponent<Invader>();
			invader.AttackTypeDefault = attackType;
		}
	}
	
	// Ask all invaders to retreat
	private void Leave()
	{
		int count = invaderList.Count;
		// Each pass reads entry 0, and the count is taken beforehand. This walks the whole set
		// only if VanishForcibly takes each invader out of invaderList.
		for (int i = 0; i < count; i++)
		{
			GameObject gob = (GameObject)invaderList[0];
			Invader invader = gob.GetComponent<Invader>();
			invader.VanishForcibly();
		}
	}
	
	// Prepare to create an invader, count the norms, and determine the number of vertical and horizontal layouts.
	private void CountInvaders()
	{
		for (int i = 0; i < kindList.Count; i++)
		{
			int kind = (int)kindList[i];
			
			// Cumulative number of norms
			if (norma == true)
			{
				SceneGameController.RoundInvaderCount++;
				SceneGameController.RoundInvaderCountPreCheck++;
			}
		}
	}
	
	private void InitializeInvaders()
	{
		for (int i = 0; i < kindList.Count; i++)
		{
			int kind = (int)kindList[i];
			
			Invader invader = Invader.Request();
			// When the invader pool returns null, that slot is skipped, so invaderList can be
			// shorter than kindList. Index i still pairs each kind with its position.
			if(invader != null) {
				invader.Initialize(this, kind, norma, (Vector2)positionList[i] + homePosition + offset, 0, InvaderSortingOrder);
				
				invaderList.Add(invader.gameObject);
			}
		}
		
		UpdateFrontLine();
	}
	
	////////////////////////////////////////////////////////////////
	// PROCESSING - SET EXTERNAL
	////////////////////////////////////////////////////////////////
	
	public void Destroy()
	{
		// Don't destroy in fixed mode.
		if (recoverType == RecoverTypeFixed)
		{
			return;
		}

		// Alive invaders are gathered first, so the loop over invaderList finishes before any
		// invader is blown off.
		ArrayList tempList = new ArrayList();

		for (int i = 0; i < invaderList.Count; i++)
		{
			GameObject gob = (GameObject)invaderList[i];
			Invader invader = gob.GetComponent<Invader>();
			if (invader.CheckAlive() == true)
			{
				tempList.Add(invader);
			}
		}
		
		for (int i = 0; i < tempList.Count; i++)
		{
			Invader invader = (Invader)tempList[i];
			invader.SetBlownOff();
		}
	}
	
	// Destroy while the invader set is processed.
	public void DestroyActive()
	{
		// Destroy applies only once the set has appeared, meaning in any mode after ModeWait.
		if (mode > ModeWait)
		{
			Destroy();
		}
	}
	
	// Create an invader and register it in the invader list.
	public Invader Add(int kind, Vector2 position)
	{
		// Invaders added here are instantiated directly rather than taken from the Invader pool.
		// They are counted toward the round total in the same way as CountInvaders.
		GameObject gob = (GameObject)Instantiate(InvaderPrefab);
		invaderList.Add(gob);
		Invader invader = gob.GetComponent<Invader>();
		invader.Initialize(this, kind, norma, position, 0.0f, InvaderSortingOrder);
		
		// For norma
		if (norma == true)
		{
			SceneGameController.RoundInvaderCount++;
			SceneGameController.RoundInvaderCountPreCheck++;
		}
		
		UpdateFrontLine();
		
		return invader;
	}
	
	// Reject the Gameobject of the invader while the invader object executes self-removal processing (when life gets to 0).
	public void Reject(GameObject gob)
	{
		int index = invaderList.IndexOf(gob);
		if (index != -1)
		{
			// When an invader earlier in the list is removed, the cursors shift down by one so
			// that the next invader in the cycle is not skipped.
			if (this.index > index)
			{
				this.index--;
			}
			
			if (indexResume > index)
			{
				indexResume--;
			}
			
			invaderList.Remove(gob);
			
			// A resume point equal to the new count would be past the last invader, so it wraps to
			// 0.
			if (indexResume == invaderList.Count)
			{
				indexResume = 0;
			}
		}
	}
	
	////////////////////////////////////////////////////////////////
	// INTERFACE - FRONT LINE
	////////////////////////////////////////////////////////////////
	
	// What is the frontline invader?
	public void UpdateFrontLine()
	{
		// Invaders that don't hide and don't lose vitality are the first to calculate (provisional)
		InvaderFrontLine.Clear();
		for (int i = 0; i < invaderList.Count; i++)
		{
			GameObject gob = (GameObject)invaderList[i];
			Invader invader = gob.GetComponent<Invader>();
			if (invader.CheckAlive())
			{
				if (invader.Hide == false)
				{
					InvaderFrontLine.Add(invader);
				}
			}
		}
		
		// A list leaving behind any invaders who are hiding behind their backs.
		ArrayList removeList = new ArrayList();
		for (int i = 0; i < InvaderFrontLine.Count; i++)
		{
			Invader invaderTemp = (Invader)InvaderFrontLine[i];
			for (int j = 0; j < InvaderFrontLine.Count; j++)
			{
				Invader invaderTemp2 = (Invader)InvaderFrontLine[j];
				if (i != j)
				{
					// Two invaders share a column when their x distance is less than 0.8 of their
					// combined Hit.x. Example: with Hit.x of 0.2 each, centres closer than 0.32
					// overlap. The higher one is dropped, leaving the lowest invader of each
					// column.
					if (Mathf.Abs(invaderTemp.transform.position.x - invaderTemp2.transform.position.x) < (invaderTemp.Hit.x + invaderTemp2.Hit.x) * 0.8f)
					{
						if (invaderTemp.transform.position.y > invaderTemp2.transform.position.y)
						{
							// Exclude at least one from the list.
							if (removeList.Contains(invaderTemp) == false)
							{
								removeList.Add(invaderTemp);
							}
						}
						else
						{
							if (removeList.Contains(invaderTemp2) == false)
							{
								removeList.Add(invaderTemp2);
							}
						}
					}
				}
			}
		}
		
		for (int i = 0; i < removeList.Count; i++)
		{
			InvaderFrontLine.Remove(removeList[i]);
		}
	}
	
	// Fire a shot from a random invader on the front line.
	public void ShootFromFrontLineForced()
	{
		int count = InvaderFrontLine.Count;
		if (count > 0)
		{
			int offset = UnityEngine.Random.Range(0, count);
			Invader invader = (Invader)InvaderFrontLine[offset];
			
			// If the same person fired it last time, seek another one.
			if (count > 1)
			{
				// A repeat pick moves to the next front-line entry, wrapping to 0, so two
				// different invaders alternate when at least two are available.
				if (invader == lastShooterForced)
				{
					offset = (offset + 1) % count;
					invader = (Invader)InvaderFrontLine[offset];
				}
			}
			invader.StartAttack();
			lastShooterForced = invader;
		}
	}
	
	// Abort the invader who was deciding to fire a shot.
	public void AbortLastShooter()
	{
		if (InvaderSetController.LastShooter != null)
		{
			// Abort the attack/make it ready to fire a shot again
			InvaderSetController.LastShooter.Attacking = false;
			InvaderSetController.LastShooter.AttackTimer = 0;
			
			InvaderSetController.LastShooter.Flash(0);
		}
	}
	
	// Release the range of firing a front-end rushing shot.
	public void SetFrontLineShooterInterval(int interval)
	{
		InvaderSetController.FrontLineShooterInterval = interval;
	}
	
	// Cut the rushing interval.
	public void CutOffFrontLineShooterInterval()
	{
		// Only intervals between 41 and 899 frames are cut to 40. Values of 40 or less and of 900
		// or more are left unchanged.
		if (InvaderSetController.FrontLineShooterInterval > 20 * 2)
		{
			if (InvaderSetController.FrontLineShooterInterval < 15 * 60)
			{
				InvaderSetController.FrontLineShooterInterval = 20 * 2;
			}
		}
	}
}
