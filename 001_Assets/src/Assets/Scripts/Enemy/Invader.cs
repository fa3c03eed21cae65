/*
 * Runs one pooled enemy of a formation game. A static pool of prefab instances hands out invaders,
 * Initialize configures one from a row of parameterDefine chosen by a type index whose thousands
 * part selects a barrier, and Update drives it each unpaused frame through party, blown-off and
 * death handling. HitByBall applies damage according to the row's ability and may spawn extra
 * invaders, a counter ball or parts. At zero life it removes the invader from its InvaderSet,
 * scores it and enters death mode, which drops an item and, four ticks later, spawns break effects
 * and returns the object to the pool. The owning InvaderSet moves members through Advance or
 * AdvancePath, and static helpers scan every object tagged Enemy to coordinate synchronize
 * invaders and barriers.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class Invader : Enemy {
	/// <summary>
	/// Instances InitializePool creates up front; Request adds one more whenever the free list is
	/// empty, so the pool can grow past this count.
	/// </summary>
	private const int poolCount=150;
	/// <summary>
	/// Equals the number of rows in parameterDefine (0 to 167), which is the valid range of type
	/// after the modulo in Initialize.
	/// </summary>
	public const int TypeCount=168;

	/// <summary>
	/// Ability codes stored in column 6 of parameterDefine and switched on in Initialize, Update
	/// and HitByBall. No table row uses abilitySeparated; HitByBall assigns it only to the children
	/// a separate-ability invader spawns.
	/// </summary>
	private const int abilityNone=0;
	private const int abilityAccelerator=1;
	private const int abilityFleet=2;
	private const int abilityCounter=3;
	private const int abilitySeparated=4;
	private const int abilityMimicry=5;
	private const int abilityRegenerate=6;
	private const int abilitySynchronize=7;
	private const int abilityStealth=8;
	private const int abilitySeparate=9;
	private const int abilitySilver=10;
	private const int abilityGold=11;

	/// <summary>
	/// Column indices into each parameterDefine row, in the order the row literals are written.
	/// </summary>
	private const int parameterDefineActive=0;
	private const int parameterDefineTextureNumber=1;
	private const int parameterDefinePatternBase=2;
	private const int parameterDefineScale=3;
	private const int parameterDefineSize=4;
	private const int parameterDefineLife=5;
	private const int parameterDefineAbility=6;
	private const int parameterDefineAttack=7;
	private const int parameterDefineScore=8;
	private const int parameterDefineBreakType=9;
	private const int parameterDefineOption=10;

	/// <summary>
	/// Indices into SceneGameController.RoundInvaderVanishCountFiltered; VanishCount increments
	/// only the All slot.
	/// </summary>
	public const int VanishCountFilterCount=1;
	public const int VanishCountFilterAll=0;

	/// <summary>
	/// Texture index of the UFO sheet. Invaders on it skip the walking sprite swap and use their
	/// own death sprite, item source and hit sound.
	/// </summary>
	private const int textureNumberUfo=6;

	/// <summary>
	/// Frames of hit immunity after a survived hit or a fleet dodge; Update counts it down and
	/// shakes the sprite meanwhile.
	/// </summary>
	private const int noHitDefine=30;

	private const int modeParty=0;
	private const int modeBlownOff=1;
	private const int modeDeath=2;
	private const int modeFallWait=3;
	private const int modeFall=4;

	/// <summary>
	/// Blown-off speed falls by 0.002 per frame, so a speed of 0.06 reaches zero after 30 frames at
	/// slow ratio 1, and the invader then enters death mode.
	/// </summary>
	private const float blownOffSpeedDefine=0.06f;
	private const float blownOffAcceleration=-0.002f;
	private const float blownOffRotationDefine=18f;

	/// <summary>
	/// Frame counts, divided per step by the slow ratio, for the fleet dodge loop and for the slide
	/// of separated children.
	/// </summary>
	private const float escapeTimerDefine=30f;
	private const float separateTimerDefine=10f;

	private static GameObject prefab;

	public GameObject FleetPartsPrefab;
	public GameObject FleetPartsBackPrefab;
	public GameObject CounterPartsBackPrefab;
	public GameObject RegeneratePartsPrefab;
	public GameObject RegeneratePartsBackPrefab;
	public GameObject StealthPartsPrefab;
	public GameObject StealthPartsBackPrefab;
	public GameObject MimicryPartsPrefab;

	private Sprite[] sprites;
	private InvaderSet ivs;

	public Vector2 Scale=new Vector2();
	public float FallSpeedDefine=0.003f;
	public float FallSpeedMax=0.035f;
	public float FallAcceleration=0.001f;

	float counterSpeed=0.08f;
	float counterSpeedMax=0.16f;
	float counterAcceleration=0.005f;

	private Vector2 startPosition;

	int type;
	int textureNumber;
	int patternBase;
	float scale;
	public float Life;
	int ability;
	int score;
	int breakType;
	public int Option;

	int noHit;
	bool norma;
	int pat;

	int mode;
	int modeOld;
	float modeTimer;
	public float AlphaBase;

	float fallSpeed;

	float blownOffRadian;
	float blownOffSpeed;
	float blownOffRotation;

	int regenerateTimer;

	float escapeTimer;

	/// <summary>
	/// Shared by all invaders; set to the recover define whenever a synchronize invader loses its
	/// last life.
	/// </summary>
	public static int SynchronizeRecoverTimer;

	float separateTimer;
	public Vector2 SeparateOffset=new Vector2();
	/// <summary>
	/// Spacing of the 2x2 grid a separate-ability invader splits into: 1.5 blocks across and 2
	/// blocks down, with negative y meaning down.
	/// </summary>
	static Vector2 separateStep=new Vector2(BlockMapController.BlockSize.x*1.5f,BlockMapController.BlockSize.y*-2f);

	int mimicryTimer;

	int fixedSilverRecoverTimer;

	int fixedAnimationTimer;
	int fixedAnimationPattern;

	FleetParts fleetParts;
	FleetPartsBack fleetPartsBack;
	CounterPartsBack counterPartsBack;
	RegenerateParts regenerateParts;
	RegeneratePartsBack regeneratePartsBack;
	StealthParts stealthParts;
	StealthPartsBack stealthPartsBack;
	public bool StealthDamage;
	MimicryParts mimicryParts0,mimicryParts1;

	//Debug.
	public int DebugRegenerateTimerDefine=120;
	public int DebugSynchronizeRecoverTimerDefine=60;
	public int DebugMimicryTimerDefine=360;
	public int DebugFixedSilverRecoverTimerDefine=600;

	/// <summary>
	/// Static free and busy lists; Request moves an invader from free to busy and Release moves it
	/// back.
	/// </summary>
	static List<Invader> poolFree=new List<Invader>();
	static List<Invader> poolBusy=new List<Invader>();

	/// <summary>
	/// One row per type. Columns follow the parameterDefine constants: active flag, texture index
	/// into textureName, first sprite index, scale, size in blocks, life, ability, attack type,
	/// score, break effect type and option. Rows with active 0 are dropped by Initialize. The
	/// silver sprite groups at bases 49, 56 and 63 are the steps HitByBall walks through as silver
	/// life falls from 3 to 1.
	/// </summary>
	static int[,] parameterDefine={
		//Normal.
		{1,0,0,1,1,1,abilityNone,0,80,0,-1},
		{1,0,2,1,1,1,abilityNone,1,80,0,-1},
		{1,0,4,1,1,1,abilityNone,2,80,0,-1},

		{1,0,7,1,1,1,abilityNone,3,60,1,-1},
		{1,0,9,1,1,1,abilityNone,4,60,1,-1},
		{1,0,11,1,1,1,abilityNone,5,60,1,-1},

		{1,0,14,1,1,1,abilityNone,6,90,2,-1},
		{1,0,16,1,1,1,abilityNone,7,90,2,-1},
		{1,0,18,1,1,1,abilityNone,8,90,2,-1},

		{1,0,49,1,1,3,abilitySilver,9,600,7,-1},
		{1,0,51,1,1,3,abilitySilver,10,600,7,-1},
		{1,0,53,1,1,3,abilitySilver,11,600,7,-1},

		{1,0,21,1,1,1,abilityNone,12,110,3,-1},
		{1,0,23,1,1,1,abilityNone,13,110,3,-1},
		{1,0,25,1,1,1,abilityNone,14,110,3,-1},

		{1,0,28,1,1,1,abilityNone,15,50,4,-1},
		{1,0,30,1,1,1,abilityNone,16,50,4,-1},
		{1,0,32,1,1,1,abilityNone,17,50,4,-1},

		{1,0,35,1,1,1,abilityNone,18,120,5,-1},
		{1,0,37,1,1,1,abilityNone,19,120,5,-1},
		{1,0,39,1,1,1,abilityNone,20,120,5,-1},

		{1,0,42,1,1,10000,abilityGold,21,100000,6,-1},
		{1,0,44,1,1,10000,abilityGold,22,200000,6,-1},
		{1,0,46,1,1,10000,abilityGold,23,300000,6,-1},

		{1,0,56,1,1,2,abilitySilver,9,400,7,-1},
		{1,0,58,1,1,2,abilitySilver,10,400,7,-1},
		{1,0,60,1,1,2,abilitySilver,11,400,7,-1},

		{1,0,63,1,1,1,abilitySilver,9,200,7,-1},
		{1,0,65,1,1,1,abilitySilver,10,200,7,-1},
		{1,0,67,1,1,1,abilitySilver,11,200,7,-1},

		{1,0,42,1,1,10000,abilityGold,21,100000,6,0},
		{1,0,44,1,1,10000,abilityGold,22,200000,6,1},
		{1,0,46,1,1,10000,abilityGold,23,300000,6,2},

		{1,0,42,1,1,10000,abilityGold,21,100000,6,3},
		{1,0,44,1,1,10000,abilityGold,22,200000,6,4},
		{1,0,46,1,1,10000,abilityGold,23,300000,6,5},

		{1,0,42,1,1,10000,abilityGold,21,100000,6,6},
		{1,0,44,1,1,10000,abilityGold,22,200000,6,7},
		{1,0,46,1,1,10000,abilityGold,23,300000,6,8},

		{1,0,42,1,1,10000,abilityGold,21,100000,6,12},
		{1,0,44,1,1,10000,abilityGold,22,200000,6,13},
		{1,0,46,1,1,10000,abilityGold,23,300000,6,14},

		{1,0,42,1,1,10000,abilityGold,21,100000,6,15},
		{1,0,44,1,1,10000,abilityGold,22,200000,6,16},
		{1,0,46,1,1,10000,abilityGold,23,300000,6,17},

		{1,0,42,1,1,10000,abilityGold,21,100000,6,18},
		{1,0,44,1,1,10000,abilityGold,22,200000,6,19},
		{1,0,46,1,1,10000,abilityGold,23,300000,6,20},

		//Ufo.
		{1,6,0,1,1,1,abilityNone,48,5000,0,-1},
		{1,6,2,1,1,1,abilityNone,49,5000,1,-1},
		{1,6,4,1,1,1,abilityNone,50,5000,2,-1},
		{1,6,6,1,1,1,abilityNone,51,5000,3,-1},
		{1,6,8,1,1,1,abilityNone,52,5000,4,-1},
		{1,6,10,1,1,1,abilityNone,53,5000,5,-1},

		{1,6,12,1,1,10000,abilityGold,54,100000,6,48},
		{1,6,12,1,1,10000,abilityGold,55,100000,6,49},
		{1,6,12,1,1,10000,abilityGold,56,100000,6,50},
		{1,6,12,1,1,10000,abilityGold,57,100000,6,51},
		{1,6,12,1,1,10000,abilityGold,58,100000,6,52},
		{1,6,12,1,1,10000,abilityGold,59,100000,6,53},

		{1,6,14,1,1,3,abilitySilver,60,15000,7,-1},
		{1,6,16,1,1,2,abilitySilver,60,10000,7,-1},
		{1,6,18,1,1,1,abilitySilver,60,5000,7,-1},

		//Not use.
		{0,0,0,1,1,1,abilityNone,63,0,0,-1},
		{0,0,0,1,1,1,abilityNone,64,0,0,-1},
		{0,0,0,1,1,1,abilityNone,65,0,0,-1},
		{0,0,0,1,1,1,abilityNone,66,0,0,-1},
		{0,0,0,1,1,1,abilityNone,67,0,0,-1},

		{0,0,0,1,1,1,abilityNone,68,0,0,-1},
		{0,0,0,1,1,1,abilityNone,69,0,0,-1},
		{0,0,0,1,1,1,abilityNone,70,0,0,-1},
		{0,0,0,1,1,1,abilityNone,71,0,0,-1},

		//Expansion.
		{1,0,0,2,2,1,abilityNone,72,80,0,-1},
		{1,0,2,2,2,1,abilityNone,73,80,0,-1},
		{1,0,4,2,2,1,abilityNone,74,80,0,-1},

		{1,0,7,2,2,1,abilityNone,75,60,1,-1},
		{1,0,9,2,2,1,abilityNone,76,60,1,-1},
		{1,0,11,2,2,1,abilityNone,77,60,1,-1},

		{1,0,14,2,2,1,abilityNone,78,90,2,-1},
		{1,0,16,2,2,1,abilityNone,79,90,2,-1},
		{1,0,18,2,2,1,abilityNone,80,90,2,-1},

		{1,0,49,2,2,3,abilitySilver,81,600,7,-1},
		{1,0,51,2,2,3,abilitySilver,82,600,7,-1},
		{1,0,53,2,2,3,abilitySilver,83,600,7,-1},

		{1,0,21,2,2,1,abilityNone,84,110,3,-1},
		{1,0,23,2,2,1,abilityNone,85,110,3,-1},
		{1,0,25,2,2,1,abilityNone,86,110,3,-1},

		{1,0,28,2,2,1,abilityNone,87,50,4,-1},
		{1,0,30,2,2,1,abilityNone,88,50,4,-1},
		{1,0,32,2,2,1,abilityNone,89,50,4,-1},

		{1,0,35,2,2,1,abilityNone,90,120,5,-1},
		{1,0,37,2,2,1,abilityNone,91,120,5,-1},
		{1,0,39,2,2,1,abilityNone,92,120,5,-1},

		{1,0,42,2,2,10000,abilityGold,93,200000,6,-1},
		{1,0,44,2,2,10000,abilityGold,94,400000,6,-1},
		{1,0,46,2,2,10000,abilityGold,95,600000,6,-1},

		{1,3,7,1,2,4,abilityRegenerate,96,160,0,-1},
		{1,3,9,1,2,4,abilityRegenerate,97,320,0,-1},
		{1,3,11,1,2,4,abilityRegenerate,98,480,0,-1},

		{1,5,0,1,2,1,abilityCounter,99,180,2,-1},
		{1,5,2,1,2,1,abilityCounter,100,360,2,-1},
		{1,5,4,1,2,1,abilityCounter,101,540,2,-1},

		{1,3,28,1,2,2,abilityStealth,102,180,6,-1},
		{1,3,30,1,2,2,abilityStealth,103,360,6,-1},
		{1,3,32,1,2,2,abilityStealth,104,540,6,-1},

		{1,3,0,1,2,4,abilitySeparate,105,220,6,-1},
		{1,3,2,1,2,4,abilitySeparate,106,440,6,-1},
		{1,3,4,1,2,4,abilitySeparate,107,660,6,-1},

		{1,4,14,1,2,2,abilityFleet,108,80,5,-1},
		{1,4,16,1,2,2,abilityFleet,109,160,5,-1},
		{1,4,18,1,2,2,abilityFleet,110,240,5,-1},

		//Not use 2.
		{0,0,0,1,2,2,abilityNone,111,0,0,-1},
		{0,0,0,1,2,2,abilityNone,112,0,0,-1},
		{0,0,0,1,2,2,abilityNone,113,0,0,-1},

		//Expansion 2.
		{1,0,56,2,2,2,abilitySilver,81,400,7,-1},
		{1,0,58,2,2,2,abilitySilver,82,400,7,-1},
		{1,0,60,2,2,2,abilitySilver,83,400,7,-1},

		{1,0,63,2,2,1,abilitySilver,81,200,7,-1},
		{1,0,65,2,2,1,abilitySilver,82,200,7,-1},
		{1,0,67,2,2,1,abilitySilver,83,200,7,-1},

		{1,0,42,2,2,10000,abilityGold,93,200000,6,72},
		{1,0,44,2,2,10000,abilityGold,94,400000,6,73},
		{1,0,46,2,2,10000,abilityGold,95,600000,6,74},

		{1,0,42,2,2,10000,abilityGold,93,200000,6,75},
		{1,0,44,2,2,10000,abilityGold,94,400000,6,76},
		{1,0,46,2,2,10000,abilityGold,95,600000,6,77},

		{1,0,42,2,2,10000,abilityGold,93,200000,6,78},
		{1,0,44,2,2,10000,abilityGold,94,400000,6,79},
		{1,0,46,2,2,10000,abilityGold,95,600000,6,80},

		{1,0,42,2,2,10000,abilityGold,93,200000,6,84},
		{1,0,44,2,2,10000,abilityGold,94,400000,6,85},
		{1,0,46,2,2,10000,abilityGold,95,600000,6,86},

		{1,0,42,2,2,10000,abilityGold,93,200000,6,87},
		{1,0,44,2,2,10000,abilityGold,94,400000,6,88},
		{1,0,46,2,2,10000,abilityGold,95,600000,6,89},

		{1,0,42,2,2,10000,abilityGold,93,200000,6,90},
		{1,0,44,2,2,10000,abilityGold,94,400000,6,91},
		{1,0,46,2,2,10000,abilityGold,95,600000,6,92},

		//Ufo expansion.
		{1,6,0,2,2,1,abilityNone,138,5000,0,-1},
		{1,6,2,2,2,1,abilityNone,139,5000,1,-1},
		{1,6,4,2,2,1,abilityNone,140,5000,2,-1},
		{1,6,6,2,2,1,abilityNone,141,5000,3,-1},
		{1,6,8,2,2,1,abilityNone,142,5000,4,-1},
		{1,6,10,2,2,1,abilityNone,143,5000,5,-1},

		{1,6,12,2,2,10000,abilityGold,144,200000,6,48},
		{1,6,12,2,2,10000,abilityGold,145,200000,6,49},
		{1,6,12,2,2,10000,abilityGold,146,200000,6,50},
		{1,6,12,2,2,10000,abilityGold,147,200000,6,51},
		{1,6,12,2,2,10000,abilityGold,148,200000,6,52},
		{1,6,12,2,2,10000,abilityGold,149,200000,6,53},

		{1,6,14,2,2,3,abilitySilver,150,15000,7,-1},
		{1,6,16,2,2,2,abilitySilver,150,10000,7,-1},
		{1,6,18,2,2,1,abilitySilver,150,5000,7,-1},

		//Not use 3.
		{0,0,0,2,2,1,abilityNone,153,0,0,-1},
		{0,0,0,2,2,1,abilityNone,154,0,0,-1},
		{0,0,0,2,2,1,abilityNone,155,0,0,-1},
		{0,0,0,2,2,1,abilityNone,156,0,0,-1},
		{0,0,0,2,2,1,abilityNone,157,0,0,-1},

		{0,0,0,2,2,1,abilityNone,158,0,0,-1},
		{0,0,0,2,2,1,abilityNone,159,0,0,-1},
		{0,0,0,2,2,1,abilityNone,160,0,0,-1},
		{0,0,0,2,2,1,abilityNone,161,0,0,-1},
		{0,0,0,2,2,1,abilityNone,162,0,0,-1},

		{0,0,0,2,2,1,abilityNone,163,0,0,-1},
		{0,0,0,2,2,1,abilityNone,164,0,0,-1},
		{0,0,0,2,2,1,abilityNone,165,0,0,-1},
		{0,0,0,2,2,1,abilityNone,166,0,0,-1},
		{0,0,0,2,2,1,abilityNone,167,0,0,-1},
	};

	/// <summary>
	/// Sprite sheet names under Resources/Texture, indexed by the texture column; index 6 is the
	/// UFO sheet.
	/// </summary>
	static string[] textureName={
		"invader_normal",
		"invader_special0","invader_special1",
		"invader_special2","invader_special3","invader_special4",
		"invader_ufo01","invader_ufo02",
	};

	/// <summary>
	/// HitDefine is scaled by size in Initialize, so size 2 gives a 0.4 by 0.4 hit box.
	/// </summary>
	public static Vector2 HitDefine=new Vector2(0.2f,0.2f);
	public static Vector2 HitAsBallDefine=new Vector2(0.175f,0.117f);
	public static Vector2 ScaleDefine=new Vector2(1,1);

	/// <summary>
	/// Frame counts used as the start values of the regenerate, mimicry and synchronize timers;
	/// Awake overwrites them.
	/// </summary>
	public static int RegenerateTimerDefine=120;
	public static int SynchronizeRecoverTimerDefine=100;
	public static int MimicryTimerDefine=360;
	public static int FixedSilverRecoverTimerDefine=600;

	//Functions============================================================

	void Awake(){
		//Debug assignment.
		RegenerateTimerDefine=DebugRegenerateTimerDefine;
		// Each pooled instance runs this when instantiated, so the prefab's inspector values
		// replace the shared static defines for all invaders.
		SynchronizeRecoverTimerDefine=DebugSynchronizeRecoverTimerDefine;
		MimicryTimerDefine=DebugMimicryTimerDefine;
		FixedSilverRecoverTimerDefine=DebugFixedSilverRecoverTimerDefine;
	}

	void Start(){
		
	}
	
	void Update(){
		// A paused frame leaves every timer untouched, including modeTimer.
		if(CommonController.SystemPause||SceneGameController.GamePause)
			return;

		// PositionOffset starts at zero each frame, and the ability cases below rebuild it, so
		// offsets never accumulate across frames.
		TransformPositionOld=transform.position;
		PositionOffset.Set(0,0);

		// Each live UFO adds one to UfoSound.Count every frame.
		if(textureNumber==textureNumberUfo && CheckAlive())
			UfoSound.Count++;

		// The snapshot lets the end of Update reset modeTimer to zero on the frame a case changes
		// mode.
		modeOld=mode;
		switch(mode){
			//------------------------------------------------------------------------------
			case modeParty:{
				switch(ability){
					case abilityNone:{
						break;
					}
					case abilityAccelerator: {
						break;
					}
					case abilityFleet:{
						// The offset traces a circle of radius 0.3 scaled by the envelope
						// sin(pi*r0), which is zero at both ends. At escapeTimer 15, r0 is 0.5 and
						// r1 is 1, giving x near 0 and y 0.3. At 30 or 0 the offset is zero, so
						// the dodge starts and ends on the home spot.
						float r0=escapeTimer/escapeTimerDefine;
						float r1=Mathf.Sin(Mathf.PI*r0);
						PositionOffset.x=Mathf.Sin(Mathf.PI*2*r0)*0.3f*r1;
						PositionOffset.y=Mathf.Cos(Mathf.PI*2*r0)*-0.3f*r1;
						escapeTimer-=1f/SceneGameController.GetSlowRatio();
						if(escapeTimer<=0)
							escapeTimer=0;
						break;
					}
					case abilityCounter:{
						break;
					}
					case abilitySeparated:{
						// r1 runs from sin(pi/2)=1 at timer 10 down to 0, so the offset starts as
						// minus SeparateOffset and eases to zero. The child is therefore drawn
						// shifted back by its spawn offset and slides onto its own grid spot over
						// ten frames.
						float r0=separateTimer/separateTimerDefine;
						float r1=Mathf.Sin(Mathf.PI/2*r0);
						PositionOffset=-SeparateOffset*r1;
						separateTimer-=1f/SceneGameController.GetSlowRatio();
						if(separateTimer<=0)
							separateTimer=0;
						break;
					}
					case abilityMimicry:{
						// The countdown pauses in skip mode; on reaching zero the attack mask and
						// changing flag are cleared, and life returns to the table value.
						if(mimicryTimer>0){
							if(!SceneGameController.CheckGameModeSkip())
								mimicryTimer--;
							if(mimicryTimer==0){
								AttackMask=false;
								mimicryParts0.Changing=false;
								mimicryParts1.Changing=false;
								Life=parameterDefine[type,parameterDefineLife];
							}
						}
						break;
					}
					case abilityRegenerate:{
						// After HitByBall drops life to 1, this countdown restores the parts and
						// full table life when it hits zero, unless the invader is destroyed
						// first.
						if(regenerateTimer>0){
							if(!SceneGameController.CheckGameModeSkip())
								regenerateTimer--;
							if(regenerateTimer==0){
								regenerateParts.Regenerate();
								regeneratePartsBack.Regenerate();
								AttackMask=false;
								Life=parameterDefine[type,parameterDefineLife];
							}
						}
						break;
					}
					case abilitySynchronize:{
						break;
					}
					case abilityStealth:{
						//AlphaBase.
						if(Attacking||StealthDamage){
							// Alpha target rises while attacking or flagged, and falls otherwise,
							// by 0.033 per frame divided by the slow ratio, clamped to 0..1; from
							// 0 it takes about 31 frames to become fully visible at ratio 1.
							AlphaBase+=0.033f/SceneGameController.GetSlowRatio();
							if(AlphaBase>1f)
								AlphaBase=1f;
						}
						else{
							AlphaBase-=0.033f/SceneGameController.GetSlowRatio();
							if(AlphaBase<0f)
								AlphaBase=0f;
						}

						//Flag.
						if(SceneGameController.CheckGameModeInvader())
							StealthDamage=false;

						//Tutorial.
						if(SpriteColor.a==1f)
							SceneGameController.Tuto06Object=gameObject;

						//Steal hit.
						StealthDamage=SceneGameController.CheckGameModeArkanoid();
						break;
					}
					case abilitySeparate:{
						break;
					}
					case abilitySilver:{
						break;
					}
					case abilityGold:{
						break;
					}
				}

				//AlphaBase.
				if(!Hide){
					// Visible alpha moves toward AlphaBase by 0.1 per frame and clamps so it
					// cannot overshoot; 0.95 heading to 1 becomes 1.05 and is clamped to 1. Hidden
					// invaders keep their alpha unchanged.
					if(SpriteColor.a<AlphaBase){
						SpriteColor.a+=0.1f;
						if(SpriteColor.a>AlphaBase)
							SpriteColor.a=AlphaBase;
						ChangeColor(SpriteColor);
					}
					else if(SpriteColor.a>AlphaBase){
						SpriteColor.a-=0.1f;
						if(SpriteColor.a<AlphaBase)
							SpriteColor.a=AlphaBase;
						ChangeColor(SpriteColor);
					}
				}

				//Hit timer.
				if(noHit>0)
					noHit--;
				// Shake: (noHit>>1)&1 flips every two frames, so x alternates between -0.03 and
				// +0.03; noHit 5 gives -0.03, noHit 3 gives +0.03. It is skipped while a dodge or
				// slide offset is running.
				if(noHit>0 && escapeTimer==0 && separateTimer==0){
					PositionOffset.x+=((noHit>>1&1)*2-1)*0.03f;
				}

				//Attack flash.
				if(AttackTimer<0 && AttackSetCount==1){
					// A negative AttackTimer is passed as a positive count to Flash, and only when
					// one attack is set.
					Flash(-AttackTimer);
				}
				break;
			}

			//------------------------------------------------------------------------------
			case modeBlownOff:{
				// Moves along blownOffRadian, with sin for x and cos for y, so radian 0 moves
				// straight up. Speed, deceleration and spin are all divided by the slow ratio.
				Vector2 v=new Vector2(Mathf.Sin(blownOffRadian)*blownOffSpeed/SceneGameController.GetSlowRatio(),Mathf.Cos(blownOffRadian)*blownOffSpeed/SceneGameController.GetSlowRatio());
				Position+=v;
				blownOffSpeed+=blownOffAcceleration/SceneGameController.GetSlowRatio();
				transform.Rotate(0,0,blownOffRotation/SceneGameController.GetSlowRatio());
				if(blownOffSpeed<=0)
					mode=modeDeath;

				break;
			}

			//------------------------------------------------------------------------------
			case modeDeath:{
				// Runs once on the first death frame: it resets rotation, shows the broken sprite
				// and picks an item, where -1 means no drop.
				if(modeTimer==0){
					transform.eulerAngles=new Vector3(0,0,0);
					int r;
					if(textureNumber!=textureNumberUfo){
						// The last sprite of the seven-sprite row holding patternBase; base 16
						// gives 16/7*7+6 = 20.
						ChangeSprite(sprites[patternBase/7*7+6]);
						//Set item.
						r=CommonController.GetRandomSequence(SceneGameController.RoundItemInvaderLength,SceneGameController.RoundItemInvaderSequence,ref SceneGameController.RoundItemInvaderPointer,SceneGameController.RoundItemInvaderCount);
					}
					else{
						ChangeSprite(sprites[patternBase+1]);
						r=ivs.ItemUfo;
					}
					// Item 7 is dropped when skill items are disabled or the skill stock is at 3,
					// and items 3 to 5 are dropped in Arkanoid mode.
					if(r==7 && !SceneGameController.RoundSkillItemEnable)
						r=-1;
					if(r==7 && SceneGameController.RoundSkillStockCount==3)
						r=-1;
					if(r>=3 && r<=5 && SceneGameController.CheckGameModeArkanoid())
						r=-1;

					if(r!=-1){
						Item item=Item.Request();
						item.Initialize(r,Position);
					}
				}
				// From the fourth tick onward, the break effects are spawned at the drawn position
				// and the invader returns to the pool, so this branch runs once.
				if(modeTimer>=4f){
					//Enemy breaking.
					InvaderBreak breaking=InvaderBreak.Request();
					breaking.Initialize(breakType,Position,Size);

					//Counter breaking.
					InvaderBreakDot breaking2=InvaderBreakDot.Request();
					breaking2.Initialize(breakType,Position,Size);

					Vanish();
				}
				break;
			}
		}
		// The transform shows Position plus PositionOffset, so shake, dodge and slide never alter
		// the logical Position used by Advance and bounds checks.
		SceneGameController.AdaptScroll(gameObject,Position+PositionOffset);

		//Attack routine.
		UpdateAttack();
		UpdateDirectAttack();

		//ModeTimer.
		if(mode!=modeOld)
			modeTimer=0;
		else
			modeTimer+=1f/SceneGameController.GetSlowRatio();
	}

	//Object management--------------------------------------------------
	public static void InitializePool(){
		// Only the lists are cleared; instances created earlier are not destroyed by this.
		poolFree.Clear();
		poolBusy.Clear();

		// The prefab must be loaded before InitializePoolOne, which Request also calls when the
		// pool is empty.
		prefab=(GameObject)Resources.Load("Prefab/InvaderPrefab");
		for(int i=0;i<poolCount;i++)
		{
			InitializePoolOne();
		}
	}

	public static void InitializePoolOne(){
		GameObject gameObject0=(GameObject)Instantiate(prefab);
		Invader invader=gameObject0.GetComponent<Invader>();
		invader.gameObject.SetActive(false);
		poolFree.Add(invader);
		// Pooled objects survive scene loads, so the same instances are reused across rounds.
		DontDestroyOnLoad(gameObject0);
	}

	public static Invader Request(){
		// An empty free list grows the pool by one, so Request does not run out of invaders.
		if(poolFree.Count==0){
			InitializePoolOne();
		}

		Invader invader=poolFree[0];
		poolFree.Remove(invader);
		invader.gameObject.SetActive(true);
		poolBusy.Add(invader);
		return invader;
	}

	public static void Release(Invader invader){
		poolBusy.Remove(invader);
		invader.gameObject.SetActive(false);
		poolFree.Add(invader);
	}

	public static void ReleaseAll(){
		// n is read first because each Release shrinks poolBusy; the loop always releases index 0
		// until the original count is gone.
		int n=poolBusy.Count;
		for(int i=0;i<n;i++)
			Release(poolBusy[0]);
	}

	public static int GetPoolFreeCount(){return poolFree.Count;}
	public static int GetPoolBusyCount(){return poolBusy.Count;}

	//--------------------------------------------------
	public void Initialize(InvaderSet ivs,int type,bool norma,Vector2 position,float alpha,int sortingOrder){
		//Type.
		this.ivs=ivs;
		// The type encodes barrier and row: 2005 gives row 5 and BarrierType 2, which later builds
		// two barriers of kind 1.
		this.type=type%1000;
		BarrierType=type/1000;
		// Rows whose active column is 0 return before any parameter, sprite, mode or position is
		// applied.
		if(parameterDefine[this.type,parameterDefineActive]==0){
			return;
		}
		this.norma=norma;

		//Parameters.
		Kind=0;
		textureNumber=parameterDefine[this.type,parameterDefineTextureNumber];
		sprites=Resources.LoadAll<Sprite>("Texture/"+textureName[textureNumber]);
		patternBase=parameterDefine[this.type,parameterDefinePatternBase];
		scale=parameterDefine[this.type,parameterDefineScale];
		Size=parameterDefine[this.type,parameterDefineSize];
		Life=parameterDefine[this.type,parameterDefineLife];
		ability=parameterDefine[this.type,parameterDefineAbility];
		// With Condition[15] set, stealth rows behave as plain invaders and get no stealth parts.
		if(ability==abilityStealth && CommonController.Condition[15])
			ability=abilityNone;
		AttackTypeDefault=parameterDefine[this.type,parameterDefineAttack];
		AttackType=AttackTypeDefault;
		score=parameterDefine[this.type,parameterDefineScore];
		breakType=parameterDefine[this.type,parameterDefineBreakType];
		Option=parameterDefine[this.type,parameterDefineOption];
		noHit=0;
		pat=0;
		// Hit box and corner angles depend on Size, so both are recomputed for every
		// initialization.
		Hit=HitDefine*Size;
		Angle=0;
		GetCornerRadian();

		//Transform.
		startPosition=Position=position;
		PositionOffset.Set(0,0);
		SceneGameController.AdaptScroll(gameObject,Position+PositionOffset);
		TransformPositionOld=transform.position;
		transform.localScale=ScaleDefine*scale;
		transform.eulerAngles=new Vector3(0,0,0);

		//Graphics.
		ChangeSprite(sprites[patternBase+pat]);
		SpriteColor=new Color(1,1,1,alpha);
		AlphaBase=1f;
		ChangeColor(SpriteColor);
		renderer.sortingOrder=sortingOrder;

		//Status.
		AttackMask=false;
		regenerateTimer=0;
		Hide=false;

		//Mode.
		modeOld=mode=modeParty;
		modeTimer=0;
		renderer.enabled=true;

		//Part of the enemy.
		GameObject gameObject0;
		Barrier barrier;

		//Barrier.
		if(BarrierType>0){
			// Two barriers are created, one with side 1 and one with side -1; HitByBall ignores
			// every hit while BarrierType is above zero.
			gameObject0=(GameObject)Instantiate(BarrierPrefab);
			barrier=gameObject0.GetComponent<Barrier>();
			barrier.Initialize(this,BarrierType-1,1,Size);
			gameObject0=(GameObject)Instantiate(BarrierPrefab);
			barrier=gameObject0.GetComponent<Barrier>();
			barrier.Initialize(this,BarrierType-1,-1,Size);
		}

		//Ability.
		switch(ability){
			case abilityNone:
				break;
			case abilityAccelerator:
				break;
			case abilityFleet:
				gameObject0=(GameObject)Instantiate(FleetPartsPrefab);
				fleetParts=gameObject0.GetComponent<FleetParts>();
				// Front parts sit two sorting layers above the body and back parts two below;
				// patternBase%7 selects the colour column, e.g. base 16 gives 2.
				fleetParts.Initialize(this,patternBase%7,new Color(0.5f,0.5f,0.5f,alpha),transform.localScale,renderer.sortingOrder+2);
				gameObject0=(GameObject)Instantiate(FleetPartsBackPrefab);
				fleetPartsBack=gameObject0.GetComponent<FleetPartsBack>();
				fleetPartsBack.Initialize(this,patternBase%7,new Color(0.5f,0.5f,0.5f,alpha),transform.localScale,renderer.sortingOrder-2);
				break;
			case abilityCounter:
				// The direct attack type is offset by the colour column: base 2 gives 178.
				DirectAttackTypeDefault=176+patternBase%7;
				DirectAttackType=DirectAttackTypeDefault;
				gameObject0=(GameObject)Instantiate(CounterPartsBackPrefab);
				counterPartsBack=gameObject0.GetComponent<CounterPartsBack>();
				counterPartsBack.Initialize(this,patternBase%7,new Color(0.5f,0.5f,0.5f,alpha),transform.localScale,renderer.sortingOrder-2);
				break;
			case abilitySeparated:
				// Separated invaders start immune for as many frames as their slide lasts, so
				// noHit is 10.
				separateTimer=separateTimerDefine;
				noHit=(int)separateTimer;
				break;
			case abilityMimicry:
				gameObject0=(GameObject)Instantiate(MimicryPartsPrefab);
				mimicryParts0=gameObject0.GetComponent<MimicryParts>();
				mimicryParts0.Initialize(this,new Vector2(0,BlockMapController.BlockSize.y/2),renderer.sortingOrder+2);
				gameObject0=(GameObject)Instantiate(MimicryPartsPrefab);
				mimicryParts1=gameObject0.GetComponent<MimicryParts>();
				mimicryParts1.Initialize(this,new Vector2(0,-BlockMapController.BlockSize.y/2),renderer.sortingOrder+2);
				break;
			case abilityRegenerate:
				regenerateTimer=0;
				gameObject0=(GameObject)Instantiate(RegeneratePartsPrefab);
				regenerateParts=gameObject0.GetComponent<RegenerateParts>();
				regenerateParts.Initialize(this,patternBase%7,new Color(1,1,1,alpha),transform.localScale,renderer.sortingOrder+2);
				gameObject0=(GameObject)Instantiate(RegeneratePartsBackPrefab);
				regeneratePartsBack=gameObject0.GetComponent<RegeneratePartsBack>();
				regeneratePartsBack.Initialize(this,patternBase%7,new Color(1,1,1,alpha),transform.localScale,renderer.sortingOrder-2);
				break;
			case abilitySynchronize:
				DirectAttackTypeDefault=179+patternBase/2;
				DirectAttackType=DirectAttackTypeDefault;
				break;
			case abilityStealth:
				// Stealth starts with an AlphaBase of 0, so Update fades it out from the given
				// alpha.
				AlphaBase=0;
				gameObject0=(GameObject)Instantiate(StealthPartsPrefab);
				stealthParts=gameObject0.GetComponent<StealthParts>();
				stealthParts.Initialize(this,patternBase%7,new Color(1,1,1,alpha),new Vector2(1,1),SceneGameController.RoundGameMode,renderer.sortingOrder+2);
				gameObject0=(GameObject)Instantiate(StealthPartsBackPrefab);
				stealthPartsBack=gameObject0.GetComponent<StealthPartsBack>();
				stealthPartsBack.Initialize(this,patternBase%7,new Color(1,1,1,alpha),new Vector2(1,1),SceneGameController.RoundGameMode,renderer.sortingOrder-2);
				StealthDamage=false;
				break;
			case abilitySeparate:
				break;
			case abilitySilver:
				break;
			case abilityGold:
				break;
		}

		//Shadow.
		Shadow.GenerateShadow(gameObject);
	}

	public void RestartPosition(){
		Position=startPosition;
	}

	public bool Advance(Vector2 speed) {
		//Move.
		Position+=speed;
		// pat toggles 0 and 1 on each step, alternating the two walking sprites.
		pat^=1;
		if(textureNumber!=textureNumberUfo){
			ChangeSprite(sprites[patternBase+pat]);
		}

		//Bounds check(Math in local coordinates).
		float y=Position.y+BlockMapController.BlockSize.y*(Size-0.5f);
		for(int i=0;i<Size*2;i++){
			if(speed.x>0){
				// Returns true as soon as the leading edge reaches the set's territory limit, or a
				// block lies 0.3 block ahead on any sampled row when block hits are enabled.
				if(Position.x+Hit.x/2>=ivs.Territory.x+ivs.TerritoryHit.x)
					return true;
				if(CommonController.InvaderBlockHit!=0 && BlockMapController.GetBlockMap(new Vector2(Position.x+Hit.x/2+BlockMapController.BlockSize.x*0.3f,y))!=0)
					return true;
			}
			else{
				if(Position.x-Hit.x/2<=ivs.Territory.x-ivs.TerritoryHit.x)
					return true;
				if(CommonController.InvaderBlockHit!=0 && BlockMapController.GetBlockMap(new Vector2(Position.x-Hit.x/2-BlockMapController.BlockSize.x*0.3f,y))!=0)
					return true;
			}
			y-=BlockMapController.BlockSize.y;
		}
		return false;
	}

	public void AdvancePath(Vector2 speed) {
		//Move.
		Position+=speed;
		// The cast binds before the division, so the frame alternates every 8 ticks; modeTimer
		// 13.5 gives 13/8=1, so pat is 1.
		pat=(int)modeTimer/8&1;
		if(textureNumber!=textureNumberUfo){
			ChangeSprite(sprites[patternBase+pat]);
		}
	}

	public void Fall() {//Called by "InvaderSet". The process of transition to fall.
		mode=modeFall;
	}

	public void RejectFromSet(){//Call to exclude from the target of the "InvaderSet" logic.
		// Removal depends on the current mode: party members leave the InvaderSet and fall-wait
		// members leave the fall list.
		if(mode==modeParty)
			ivs.Reject(gameObject);
		if(mode==modeFallWait)
			SceneGameController.RemoveInvaderFallList(this);

		// Only counted invaders adjust the round's pre-check count; Vanish adjusts the round count
		// separately.
		if(norma)
			SceneGameController.RoundInvaderCountPreCheck--;
	}

	public void Vanish(){
		if(norma)
			SceneGameController.RoundInvaderCount--;

		Release(this);
	}

	public void VanishForcibly(){
		RejectFromSet();
		Vanish();
	}

	public bool CheckFallWait(){
		return mode==modeFallWait;
	}

	/// <summary>
	/// Blown-off invaders count as dead here but as alive for CheckAliveStrict.
	/// </summary>
	public override bool CheckAlive() {return mode!=modeBlownOff && mode!=modeDeath;}
	public bool CheckAliveStrict() {return mode!=modeDeath;}

	public bool CheckAbilityGold() {return ability==abilityGold;}

	public void FixedAnimation() {
		// Skipped for bases 7 and 8, in skip mode and while AttackTimer is negative. A negative
		// timer counts up as a cooldown. At 0 an attack shows pattern 1 for 6 calls, then pattern
		// 0 returns with a cooldown of -6 before the next swap.
		if(patternBase!=7 && patternBase!=8 && !SceneGameController.CheckGameModeSkip() && AttackTimer>=0){
			if(fixedAnimationTimer<0){
				fixedAnimationTimer++;
			}
			else if(fixedAnimationTimer==0){
				if(Attacking && fixedAnimationPattern==0){
					fixedAnimationPattern=1;
					fixedAnimationTimer=6;
				}
			}
			else{
				fixedAnimationTimer--;
				if(fixedAnimationTimer==0){
					fixedAnimationPattern=0;
					fixedAnimationTimer=-6;
				}
			}

			ChangeSprite(sprites[patternBase+fixedAnimationPattern]);
		}
	}

	public void SetBlownOff(){
		bool broken;
		bool reflect;
		// Passes a null ball with damage 1 and no pass-through flags; the broken and reflect
		// results are discarded.
		HitByBall(null,0,1f,false,false,false,false,false,out broken,out reflect);
	}

	public bool CheckGoldChangeAvailable(){
		return CheckAlive() && ability==abilityGold;
	}

	/// <summary>
	/// Only the type-derived fields change; texture, sprites, scale, Size and hit box stay from
	/// Initialize, so patternBase must index the already-loaded sheet.
	/// </summary>
	public void Change(int type){
		this.type=type;
		patternBase=parameterDefine[this.type,parameterDefinePatternBase];
		Life=parameterDefine[this.type,parameterDefineLife];
		ability=parameterDefine[this.type,parameterDefineAbility];
		AttackTypeDefault=parameterDefine[this.type,parameterDefineAttack];
		AttackType=AttackTypeDefault;
		score=parameterDefine[this.type,parameterDefineScore];
		breakType=parameterDefine[this.type,parameterDefineBreakType];
		Option=parameterDefine[this.type,parameterDefineOption];

		pat=0;
		ChangeSprite(sprites[patternBase+pat]);

		// Clears any running attack and marks it completed, so the new type starts with no attack
		// in progress.
		Attacking=false;
		AttackingCompleted=true;
		DirectAttacking=false;		
		DirectAttackingCompleted=true;
	}

	public void Blink(int type,int timer){
		// Alternates every two ticks of timer: ticks 0 and 1 show the given type's sprite, ticks 2
		// and 3 the current one. The local patternBase shadows the field only in the first branch.
		if((timer&2)==0){
			int patternBase=parameterDefine[type,parameterDefinePatternBase];
			if(textureNumber!=textureNumberUfo)
				pat=0;
			ChangeSprite(sprites[patternBase+pat]);
		}
		else{
			if(textureNumber==textureNumberUfo)
				pat=0;
			ChangeSprite(sprites[patternBase+pat]);
		}
	}

	//Ball hit.
	//broken is [true] if broken.
	//reflect is [true] if need reflect.
	public override void HitByBall(Ball ball,float rad,float damage,bool breakThrough,bool durableThrough,bool durableBreakThrough,bool immortalThrough,bool immortalBreakThrough,out bool broken,out bool reflect){
		// Reflect defaults to the opposite of breakThrough, and the cases below may override it.
		broken=false;
		reflect=!breakThrough;
		// During hit immunity, while hidden or while a barrier stands, the ball passes through
		// without damage.
		if(noHit>0 || Hide || BarrierType>0){
			reflect=false;
			return;
		}

		bool appeared=true;
		switch(ability){
			case abilityNone:
				Life-=damage;
				if(Life<0)
					Life=0;
				break;
			case abilityAccelerator:
				break;
			case abilityFleet:{
				// In Invader mode a fleet invader dodges instead: it takes no damage, starts the
				// circle offset and becomes immune for 30 frames.
				if(SceneGameController.CheckGameModeInvader()){
					noHit=noHitDefine;
					escapeTimer=escapeTimerDefine;
					reflect=false;
					return;
				}

				Life-=damage;
				if(Life<0)
					Life=0;
				break;
			}
			case abilityCounter:{
				//Ball.
				Ball ball0=Ball.Request();
				if(ball0!=null)
					ball0.Initialize(2,0.1f,Position,1,counterSpeed,counterSpeed,counterSpeedMax,counterAcceleration,1,ConfigBullet.AngleTypeNormal,false,new Vector2(),0,ConfigBullet.ReflectTypeImmediate,0,false,0,patternBase%7/2*2,0,new Color(0.5f,0.5f,0.5f,1),null);

				//Counter parts back.
				counterPartsBack.SetParentBall(ball0);

				//Vanish.
				Release(this);

				return;
			}
			case abilitySeparated:{
				Life-=damage;
				if(Life<0)
					Life=0;
				break;
			}
			case abilityMimicry:{
				Life-=damage;
				if(Life<0)
					Life=0;
				// The integer part of life is compared, so only a hit leaving life in 3..4 starts
				// the mimicry countdown; other surviving hits only play the parts animation.
				if((int)Life==3){
					AttackMask=true;
					mimicryParts0.Changing=true;
					mimicryParts1.Changing=true;
					mimicryTimer=MimicryTimerDefine;
				}
				else if(Life>0){
					mimicryParts0.StartAnimation();
					mimicryParts1.StartAnimation();
				}
				break;
			}
			case abilityRegenerate:{
				Life-=damage;
				if(Life<0)
					Life=0;
				// A hit that leaves life in 1..2 masks attacks, starts the regenerate countdown
				// and blows the parts off along the hit angle.
				if((int)Life==1){
					AttackMask=true;
					regenerateTimer=RegenerateTimerDefine;
					regenerateParts.BlownOff(rad);
				}
				break;
			}
			case abilitySynchronize:{
				Life-=damage;
				if(Life<0)
					Life=0;
				// On zero life a hidden, attack-masked copy of the same type is added at this
				// spot, every visible synchronize invader starts a direct attack, and the shared
				// recover timer is reset.
				if(Life==0){
					Invader invader2=ivs.Add(type,transform.position);
					invader2.Hide=true;
					invader2.AttackMask=true;//Hide attack.
					AttackMask=true;
					DirectAttackAllAppearSynchronize();
					SynchronizeRecoverTimer=SynchronizeRecoverTimerDefine;
				}
				break;
			}
			case abilityStealth:{
				// A fully transparent stealth invader lets the ball pass in Invader mode; damage
				// only applies when a real ball hit, so SetBlownOff does not hurt it.
				if(SpriteColor.a==0 && SceneGameController.CheckGameModeInvader()){
					reflect=false;
					return;
				}

				if(ball!=null){
					Life-=damage;
					if(Life<0)
						Life=0;
				}
				break;
			}
			case abilitySeparate:{
				Life-=damage;
				if(Life<0)
					Life=0;
				if(Life==0){
					//Separated invaders.
					Vector2 position=new Vector2(-separateStep.x/2,-separateStep.y/2);
					for(int i=0;i<2;i++){
						for(int i2=0;i2<2;i2++){
							//Random type.
							int typeTemp=UnityEngine.Random.Range(0,6);
							if(typeTemp>=3)
								typeTemp++;
							typeTemp=typeTemp*3+patternBase%7%3;

							//Add an invader.
							Invader invader2=ivs.Add(typeTemp,new Vector2(transform.position.x+position.x,transform.position.y+position.y));
							// Children become separated invaders that slide from the parent's spot
							// while immune for the slide's ten frames.
							invader2.ability=abilitySeparated;
							invader2.separateTimer=separateTimerDefine;
							invader2.noHit=(int)invader2.separateTimer;
							invader2.SeparateOffset=position;

							position.x+=separateStep.x;
						}
						position.x-=separateStep.x*2;
						position.y+=separateStep.y;
					}
				}
				break;
			}
			case abilitySilver:{
				Life-=damage;
				if(Life<0)
					Life=0;
				if(Life>0 && Life<=2){
					if(textureNumber!=textureNumberUfo){
						// Sprite steps through the silver damage groups: base 49 with life 2 gives
						// 0+8*7=56, and life 1 gives 63. UFO silver advances two sprites at a time
						// instead.
						patternBase=patternBase%7/2*2+(10-Mathf.CeilToInt(Life))*7;
						ChangeSprite(sprites[patternBase+pat]);
					}
					else{
						patternBase+=2;
						ChangeSprite(sprites[patternBase]);
					}
				}
				// Silver reflects until destroyed and, like gold, gets no immunity after a hit.
				reflect=Life>0;
				appeared=false;
				break;
			}
			case abilityGold:
				// Gold takes no damage and always reflects.
				reflect=true;
				appeared=false;
				break;
		}

		//Destroy an enemy.
		if(Life<=0){
			broken=true;
			RejectFromSet();
			ivs.UpdateFrontLine();
			RemoveParts();
			if(ability==abilityStealth)
				StealthDamage=false;
			// A separate-ability parent returns to the pool here, so its death sequence never
			// plays, because inactive objects receive no Update.
			if(ability==abilitySeparate)
				Vanish();

			//Attack off.
			if(Attacking){
				// Killing an attacking invader cancels its attack and cuts the shooter interval of
				// every set.
				Attacking=false;
				InvaderSetController.CutOffFrontLineShooterIntervalAll();
			}

			// Death starts at tick 0 with modeOld matched, so the next Update runs the first death
			// frame rather than seeing a mode change.
			mode=modeDeath;
			modeOld=modeDeath;
			modeTimer=0;
			// The drawn offset is folded into Position, so the death sprite, item and score appear
			// where the invader was shown.
			Position+=PositionOffset;

			//Score.
			long score=this.score;
			// The multiplier starts at 1 and adds each matching skill bonus; type 4 is a Kani and
			// an Invader, so it gets 1 + Kani bonus + Invader bonus.
			if(score>0){
				float multiplier=1;
				if(CheckTypeTako())
					multiplier+=SceneGameController.RoundSkillScoreMultiplyTako;
				if(CheckTypeKani())
					multiplier+=SceneGameController.RoundSkillScoreMultiplyKani;
				if(CheckTypeIka())
					multiplier+=SceneGameController.RoundSkillScoreMultiplyIka;
				if(CheckTypeInvader())
					multiplier+=SceneGameController.RoundSkillScoreMultiplyInvader;
				SceneGameController.AddScoreWithMultiplyDisplay(score,multiplier,Position);
			}

			//Vanished count.
			if(broken)
				VanishCount();

			//Combo count.
			if(ball !=null){
				// The combo counts only when a real ball caused the kill and that ball reports
				// combo.
				if(broken && ball.CheckCombo())
					SceneGameController.AddCombo();
			}

			//SE.
			if(textureNumber!=textureNumberUfo)
				SoundController.Snc.PlayOneShot("InvaderHit");
			else
				SoundController.Snc.PlayOneShot("UfoHit");
		}
		else if(appeared){
			// Survivors of a damaging hit get 30 frames of immunity.
			noHit=noHitDefine;
		}
	}

	void RemoveParts(){
	}

	void VanishCount(){
		// The UFO rows 48–62 and 138–152 are excluded from the player's vanish totals.
		if(type>=48 && type<=62 || type>=138 && type<=152)
			return;

		//Data.
		Preferences.InfoPlayer.Set_TotalInvaderVanishCount(Preferences.InfoPlayer.Get_TotalInvaderVanishCount()+1);
		SceneGameController.RoundInvaderVanishCount[type]++;
		SceneGameController.RoundInvaderVanishCountFiltered[VanishCountFilterAll]++;
	}

	/// <summary>
	/// The type class comes from the row's position within its group of three, and only for types
	/// below 144.
	/// </summary>
	bool CheckTypeTako(){return type>=0 && type<144 && type%3==0;}
	bool CheckTypeKani(){return type>=0 && type<144 && type%3==1;}
	bool CheckTypeIka(){return type>=0 && type<144 && type%3==2;}
	bool CheckTypeInvader(){return type>=0 && type<144;}

	public bool CheckAppearSynchronize(){return ability==abilitySynchronize && !Hide;}
	public bool CheckHideSynchronize(){return ability==abilitySynchronize && Hide;}

	//static
	public static int CountAppearSynchronize(){
		// Kind 0 marks an Invader, set in Initialize, so the cast is only applied to those; every
		// scan is a full tag search.
		GameObject[] gos=GameObject.FindGameObjectsWithTag("Enemy");
		int r=0;
		foreach(GameObject go in gos){
			Enemy enemy=go.GetComponent<Enemy>();
			if(enemy.Kind==0){
				Invader invader=(Invader)enemy;
				if(invader.CheckAlive() && invader.CheckAppearSynchronize())
					r++;
			}
		}
		return r;
	}

	public static void VanishAllHideSynchronize(){
		GameObject[] gos=GameObject.FindGameObjectsWithTag("Enemy");
		foreach(GameObject go in gos){
			Enemy enemy=go.GetComponent<Enemy>();
			if(enemy.Kind==0){
				Invader invader=(Invader)enemy;
				if(invader.CheckHideSynchronize())
					invader.VanishForcibly();
			}
		}
	}

	public static void DirectAttackAllAppearSynchronize(){
		GameObject[] gos=GameObject.FindGameObjectsWithTag("Enemy");
		foreach(GameObject go in gos){
			Enemy enemy=go.GetComponent<Enemy>();
			if(enemy.Kind==0){
				Invader invader=(Invader)enemy;
				if(invader.CheckAppearSynchronize())
					invader.StartDirectAttack();
			}
		}
	}

	public static void RecoverOneHideSynchronize(){
		GameObject[] gos=GameObject.FindGameObjectsWithTag("Enemy");
		int r2=0;
		foreach(GameObject go in gos){
			Enemy enemy=go.GetComponent<Enemy>();
			if(enemy.Kind==0){
				Invader invader=(Invader)enemy;
				if(invader.CheckHideSynchronize())
					r2++;
			}
		}
		// With no hidden synchronize invaders nothing happens. Otherwise a uniform index from 0 to
		// r2-1 is drawn, and the second pass reveals the invader at that position in the same
		// order.
		if(r2!=0){
			int r3=UnityEngine.Random.Range(0,r2);
			r2=0;
			foreach(GameObject go in gos){
				Enemy enemy=go.GetComponent<Enemy>();
				if(enemy.Kind==0){
					Invader invader=(Invader)enemy;
					if(invader.CheckHideSynchronize()){
						if(r2==r3){
							invader.Hide=false;
							invader.AttackMask=false;
							invader.ivs.UpdateFrontLine();
							break;
						}
						r2++;
					}
				}
			}
		}
	}

	//Barrier.
	public static void BreakBarrierAll(int type){
		GameObject[] gos=GameObject.FindGameObjectsWithTag("Enemy");
		foreach(GameObject go in gos){
			Enemy enemy=go.GetComponent<Enemy>();
			if(enemy.Kind==0){
				Invader invader=(Invader)enemy;
				// Stored BarrierType is kind+1, so BreakBarrierAll(1) clears invaders whose
				// BarrierType is 2, making them hittable again.
				if(invader.BarrierType==type+1)
					invader.BarrierType=0;
			}
		}
	}

	//Debug.
	public int DebugGetType(){return type;}
}
