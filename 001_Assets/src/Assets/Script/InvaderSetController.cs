//
// 侵略者集団制御

using UnityEngine;
using System.Collections;

using System.Collections.Generic;

/// <summary>
/// Drives every live invader set through static state. Update advances the shared Timer and
/// evaluates flag conditions only while at least one set exists and neither pause is active.
/// CheckShoot and ShootFromFrontLine choose front-line shooters across all sets.
/// </summary>
public class InvaderSetController : MonoBehaviour {

	/// <summary>
	/// Countdown used by CheckShoot. Add resets it to this value whenever a set is added, while
	/// after a shot it takes the value returned by the shooter's StartAttack.
	/// </summary>
	public const int FrontLineShooterIntervalStartDefine = 40;
	public const int FrontLineShooterIntervalCutOffDefine = 40;

	/// <summary>
	/// Size of Flag. CheckFlagTable holds two ints per flag, so valid flag numbers run from 0 to
	/// 99.
	/// </summary>
	public const int FlagCount = 100;

	/// <summary>
	/// Condition types stored in CheckFlagTable. Type None matches no case in CheckFlags, so such a
	/// flag is set only by an explicit SetFlag call.
	/// </summary>
	public const int CheckFlagTypeNone  = 0;
	public const int CheckFlagTypeTime  = 1;
	public const int CheckFlagTypeInvader = 2;
	public const int CheckFlagTypeBlock = 3;
	
	public static GameObject InvaderSetPrefab;
	public static List< InvaderSet > InvaderSetList;

	/// <summary>
	/// 0 means not set and 1 means set. Once a flag is set, CheckFlags skips it until ClearAllFlags
	/// runs.
	/// </summary>
	public static int[] Flag = new int[ FlagCount ];
	/// <summary>
	/// Holds pairs laid out as type then value, at index n*2 and n*2+1. For example, flag 3 uses
	/// entries 6 and 7.
	/// </summary>
	public static int[] CheckFlagTable = new int[ FlagCount * 2 ];

	public static int FrontLineShooterInterval;
	/// <summary>
	/// Remembered so that the next random pick in ShootFromFrontLine can step off the same invader.
	/// </summary>
	public static Invader LastShooter;
	
	/// <summary>
	/// Index of the flag whose setting clears RoundInvaderWaveMask. A value of -1 disables that
	/// check.
	/// </summary>
	public static int WaveClearFlag;
	
	/// <summary>
	/// Counts Update calls in which a set existed and the game was not paused. Time-type conditions
	/// compare against it, and it is reset only in Awake.
	/// </summary>
	public static int Timer;

	void Awake () {
		InvaderSetPrefab = ( GameObject ) Resources.Load( "Prefab/InvaderSetPrefab" );
		InvaderSetList = new List< InvaderSet >();
		Timer = 0;
	}
	
	void Start () {
		
	}

	void Update () {
		// Pausing freezes both the timer and flag evaluation, so time thresholds measure unpaused
		// frames only.
		if ( CommonController.SystemPause || SceneGameController.GamePause ) return;
			
		if ( InvaderSetList.Count > 0 ) {
			Timer ++;
			CheckFlags();
		}
	}

	/// <summary>
	/// Resets only the type half of each pair, the even indices, to None. The stored values stay
	/// but have no effect until SetCheckFlag writes a new type.
	/// </summary>
	public static void ClearAllFlags () {
		for ( int i = 0; i < FlagCount; i ++ ) {
			Flag[ i ] = 0;
			CheckFlagTable[ i * 2 ] = 0;
		}
	}

	public static void Add ( string layerName, int groupId, int waveNumber, Vector2 offset, int parameterForward, float[] parameter, int[] appearFlagList, int appearWaitDefine, int appearDemo, int vanishSetFlag, int recoverType, int recoverValue, int forcedShooterInterval, int itemUfo, ArrayList kindList, ArrayList positionList ) {
		// A set with recover type 4 is skipped entirely once the round's invader wave has looped.
		if ( recoverType == 4 && SceneGameController.RoundClearInvaderWaveLooped ) return;
		InvaderSet invaderSet = InvaderSet.Request();
		invaderSet.Initialize( layerName, groupId, waveNumber, offset, parameterForward, parameter, appearFlagList, appearWaitDefine, appearDemo, vanishSetFlag, recoverType, recoverValue, forcedShooterInterval, itemUfo, kindList, positionList );
		InvaderSetList.Add( invaderSet );
		// Every add restarts the front-line countdown, so 40 CheckShoot calls pass before the next
		// shot.
		FrontLineShooterInterval = FrontLineShooterIntervalStartDefine;
	}

	public static void Remove ( InvaderSet invaderSet ) {
		InvaderSetList.Remove( invaderSet );
		InvaderSet.Release( invaderSet );
	}

	/// <summary>
	/// -1 means no flag and is ignored. Any other number must be 0 to 99, or the array access
	/// throws.
	/// </summary>
	public static void SetFlag ( int number ) {
		if ( number != -1 ) {
			Flag[ number ] = 1;
			Debug.Log( Timer + ": Flag" + number + " is set." );
		}
	}

	public static void SetCheckFlag ( int number, int type, int value ) {
		CheckFlagTable[ number * 2     ] = type;
		CheckFlagTable[ number * 2 + 1 ] = value;
	}

	/// <summary>
	/// Tests each unset flag against its table entry. Time compares Timer; invader compares
	/// filtered vanish count slot 0; block compares slot 0 minus slot 5. For example, time type
	/// with value 300 sets the flag on the frame Timer reaches 300.
	/// </summary>
	public static void CheckFlags () {
		for ( int i = 0; i < FlagCount; i ++ ) {
			int checkFlagType  = CheckFlagTable[ i * 2     ];
			int checkFlagValue = CheckFlagTable[ i * 2 + 1 ];
			if ( Flag[ i ] == 0 ) {
				switch ( checkFlagType ) {
				case CheckFlagTypeTime :
					if ( Timer >= checkFlagValue ) SetFlag( i );
					break;
					
				case CheckFlagTypeInvader :
					if ( SceneGameController.RoundInvaderVanishCountFiltered[ 0 ] >= checkFlagValue ) SetFlag( i );
					break;
					
				case CheckFlagTypeBlock :
					if ( SceneGameController.RoundBlockVanishCountFiltered[ 0 ] - SceneGameController.RoundBlockVanishCountFiltered[ 5 ] >= checkFlagValue ) SetFlag( i );
					break;
				}
			}
		}
		// This only moves the mask from true to false: once the wave-clear flag is set, the mask
		// turns false and this check no longer applies.
		if ( WaveClearFlag != -1 && SceneGameController.RoundInvaderWaveMask ) {
			SceneGameController.RoundInvaderWaveMask = Flag[ WaveClearFlag ] == 0;
		}
	}

	/// <summary>
	/// Each call either decrements the countdown or, once it is 0, fires a shot; after 0 is
	/// reached, the shot happens on the following call.
	/// </summary>
	public static void CheckShoot () {
		if ( SceneGameController.CheckGameModeSkip() ) return;
		if ( FrontLineShooterInterval == 0 ) {
			ShootFromFrontLine();
		} else {
			FrontLineShooterInterval --;
		}
	}
	
	/// <summary>
	/// Picks one front-line invader uniformly across all eligible sets by treating their front
	/// lines as one combined range. A set is eligible with no forced interval, no attack mask and a
	/// non-empty front line.
	/// </summary>
	public static void ShootFromFrontLine() {
		List< InvaderSet > offListTemp       = new List< InvaderSet >();
		List< int >        offInvaderNumTemp = new List< int        >();
		int trigger = 0;
		for ( int i = 0; i < InvaderSetList.Count; i ++ ) {
			InvaderSet invaderSetTemp = InvaderSetList[ i ];
			int invaderNum = invaderSetTemp.InvaderFrontLine.Count;
			if ( invaderSetTemp.ForcedShooterInterval == -1 && !invaderSetTemp.AttackMask && invaderNum > 0 ) {
				offListTemp.       Add( invaderSetTemp );
				offInvaderNumTemp.Add( invaderNum );
				trigger += invaderNum;
			}
		}
		if ( trigger > 0 ) {
			int rnd = Random.Range( 0, trigger );
			int rnd1 = rnd;
			int j = 0;
			// Walks the sets subtracting their counts. Example: counts 3 and 4 give trigger 7; rnd
			// 5 passes set 0 (5>=3, rnd1 becomes 2) and stops in set 1 at index 2.
			for ( ; rnd1 >= offInvaderNumTemp[ j ]; rnd1 -= offInvaderNumTemp[ j ], j++ );
			InvaderSet iSetTemp      = offListTemp[ j ];
			Invader    invaderShoot  = ( Invader ) iSetTemp.InvaderFrontLine[ rnd1 ];
			// If the pick repeats the previous shooter and another candidate exists, the next
			// index in the combined range is used, wrapping 6 back to 0 when trigger is 7.
			if ( trigger > 1 && invaderShoot == LastShooter ) {
				rnd = ( rnd + 1 ) % trigger;
				rnd1 = rnd;
				j = 0;
				for ( ; rnd1 >= offInvaderNumTemp[ j ]; rnd1 -= offInvaderNumTemp[ j ], j++ );
				iSetTemp = offListTemp[ j ];
				invaderShoot = ( Invader ) iSetTemp.InvaderFrontLine[ rnd1 ];
			}
			FrontLineShooterInterval = invaderShoot.StartAttack();
			LastShooter = invaderShoot;
		} else {
			// With no candidates the interval stays 0, so the next CheckShoot call tries again at
			// once.
			FrontLineShooterInterval = 0;
		}
	}
	
	public static void DestroyWave () {
		// The count is read once before the loop, and each set present at that point is asked to
		// destroy its invaders.
		for ( int totalSets = InvaderSetList.Count, i = 0; i < totalSets; i ++ ) InvaderSetList[ i ].Destroy();
	}

	public static void DestroyWaveActive () {
		for ( int totalSets = InvaderSetList.Count, i = 0; i < totalSets; i ++ ) InvaderSetList[ i ].DestroyActive();
	}

	public static void AbortLastShooterAll () {
		for ( int i = 0; i < InvaderSetList.Count; i ++ ) {
			InvaderSetList[ i ].AbortLastShooter();
		}
	}

	public static void SetFrontLineShooterIntervalAll ( int interval ) {
		for ( int i = 0; i < InvaderSetList.Count; i ++ ) {
			InvaderSetList[ i ].SetFrontLineShooterInterval( interval );
		}
	}
	
	public static void CutOffFrontLineShooterIntervalAll () {
		for ( int i = 0; i < InvaderSetList.Count; i ++ ) {
			InvaderSetList[ i ].CutOffFrontLineShooterInterval();
		}
	}
	
	/// <summary>
	/// Scans every object tagged Enemy and treats Kind 0 as an Invader. Only invaders passing
	/// CheckGoldChangeAvailable are changed, each using its own Option.
	/// </summary>
	public static void ChangeAllGoldInvaders () {
		GameObject[] gameobjects = GameObject.FindGameObjectsWithTag( "Enemy" );
		foreach ( GameObject gameobject in gameobjects ) {
			Enemy enemy = gameobject.GetComponent< Enemy >();
			if ( enemy.Kind == 0 ) {
				Invader invader = ( Invader ) enemy;
				if ( invader.CheckGoldChangeAvailable() ) invader.Change( invader.Option );
			}
		}
	}

	/// <summary>
	/// Uses the same selection as ChangeAllGoldInvaders but blinks each match for the given timer
	/// value.
	/// </summary>
	public static void BlinkAllGoldInvaders ( int timer ) {
		GameObject[] gameobjects = GameObject.FindGameObjectsWithTag( "Enemy" );
		foreach ( GameObject gameobject in gameobjects ) {
			Enemy enemy = gameobject.GetComponent< Enemy >();
			if ( enemy.Kind == 0 ) {
				Invader invader = ( Invader ) enemy;
				if ( invader.CheckGoldChangeAvailable() ) invader.Blink( invader.Option, timer );
			}
		}
	}
}
