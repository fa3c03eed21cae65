//
// アイテム

using UnityEngine;

using System.Collections.Generic;

/// <summary>
/// Pooled falling item. It moves by its speed each unpaused frame, is collected on contact with the
/// paddle set, and goes back to the pool once it falls below the visible bottom.
/// </summary>
public class Item : MonoBehaviour {
	
	/// <summary>
	/// Number of objects created up front by InitializePool. Request adds more, one at a time, when
	/// the free list is empty.
	/// </summary>
	private const int poolCount = 8;

    public const int ItemScore = 1000;
	
	public const int TypeCount = 8;
	
	public const int TypeShieldS = 0;
	public const int TypeShieldM = 1;
	public const int TypeShieldL = 2;
	
	public const int TypeChargeS = 3;
	public const int TypeChargeM = 4;
	public const int TypeChargeL = 5;

	public const int TypeMedal  = 6;
	public const int TypeSkill  = 7;
	
	private static GameObject prefab;
	
	private static List< Item > poolFree = new List< Item >();
	private static List< Item > poolBusy = new List< Item >();

	private static Vector2 hitDefineS = new Vector2( 0.16f, 0.10f );
	private static Vector2 hitDefineM = new Vector2( 0.19f, 0.10f );
	private static Vector2 hitDefineL = new Vector2( 0.22f, 0.10f );
	private static Vector2 hitDefineMedal = new Vector2( 0.18f, 0.18f );
	private static Vector2 hitDefineSkill = new Vector2( 0.18f, 0.18f );

	/// <summary>
	/// Indexed by type: 1 to 3 for the S, M and L sizes of shields and charges, and -1 for medal
	/// and skill.
	/// </summary>
	public static int[] EffectPowerTable = { 1, 2, 3, 1, 2, 3, -1, -1 };
	
	private static int animationStepCapsule = 5;
	/// <summary>
	/// Capsule frames advance every 5 ticks through this 10-entry loop. For example, timer 37 gives
	/// 37/5 = 7, which selects offset 5.
	/// </summary>
	private static int[] animationTableCapsule = { 0, 1, 2, 3, 4, 4, 4, 5, 6, 7 };
	private static int animationStepMedal = 3;
	/// <summary>
	/// Medal frames advance every 3 ticks through these 6 entries, but only after the bounce.
	/// </summary>
	private static int[] animationTableMedal = { 0, 1, 2, 3, 4, 5, };

	private int type;
	public Vector2 Position;
	private Vector2 speed = new Vector2( 0, -0.04f );
	private Vector2 acceleration;
	public Vector2 Hit;

	/// <summary>
	/// All per-type tables are indexed by type, so type must lie between 0 and 7.
	/// </summary>
	private Vector2[] hitTable = { hitDefineS, hitDefineM, hitDefineL, hitDefineS, hitDefineM, hitDefineL, hitDefineMedal, hitDefineSkill };
	private string[] textureName = { "di_cpsl", "di_cpsl", "di_cpsl", "di_cpsl", "di_cpsl", "di_cpsl", "di_mdl", "di_skl_icon" };
	private Sprite[] sprites;
	
	private int spriteNumberBase;
	private int spriteNumberOffset;
	/// <summary>
	/// Capsules share one sprite sheet, and each type's frames start 8 apart (type 4 starts at 32).
	/// Medal and skill use their own sheets starting at 0.
	/// </summary>
	private int[] spriteNumberBaseTable = { 0, 8, 16, 24, 32, 40, 0, 0 };

	private int messageType;
	/// <summary>
	/// -1 for the medal means no message popup is shown when it is collected.
	/// </summary>
	private int[] messageTypeTable = {
		0, 0, 0,
		1, 1, 1,
		-1,	2
	};

	private int effectType;
	private int[] effectTypeTable = {
		0, 0, 0,
		1, 1, 1,
		-1,	2
	};

    /// <summary>
    /// Set once the item has touched the paddle set; after that only a medal keeps moving.
    /// </summary>
    bool reflect;
	int timer;

	void Awake () {
		
    }
    
    void Start () {
        
    }

    void Update () {

		if ( CommonController.SystemPause || SceneGameController.GamePause ) return;
		
		Position += speed;
		speed += acceleration;
		
		// Destroy
		if ( Position.y <= - 5.68f + SceneGameController.RoundScrollPosition - 0.2f ) {
			Release( this );
			return;
		// Get
		//   reflect : パドルセットと接触して跳ね返った
		} else if ( !reflect && PaddleSet.Pds.HitWithPaddleSet( Position, Hit ) ) {
			reflect = true;
			if ( type == TypeMedal ) {
				// A medal bounces up at 0.12 and slows by 0.006 each frame. It is collected when
				// its speed reaches 0, about 20 frames later.
				speed = new Vector2( 0, 0.12f );
				acceleration = new Vector2( 0, - 0.006f );
				timer = 0;
			} else {
				// In invader game mode a skill item is collected without any message popup.
				if ( type == TypeSkill && SceneGameController.CheckGameModeInvader() ) {
					PaddleSet.Pds.GetItem( type );
					Release( this );
					return;
				}
				if ( messageType != -1 ) {
			    	ItemMessage itemMessage = ItemMessage.Request();
			    	itemMessage.Initialize( messageType, Position , effectType, new Vector2( 0.8f, 0.1f ), EffectPowerTable[ type ] );
				}
				PaddleSet.Pds.GetItem( type );
				Release( this );
				return;
			}
		} else if ( reflect && type == TypeMedal && speed.y <= 0f ) {
			PaddleSet.Pds.GetItem( type );
			Release( this );
			return;
		}

		switch ( type ) {
		case TypeShieldS :
		case TypeShieldM :
		case TypeShieldL :
		case TypeChargeS :
		case TypeChargeM :
		case TypeChargeL :
			// The frame offset comes from the timer, so every capsule type shares the same
			// animation pace.
			spriteNumberOffset = animationTableCapsule[ ( timer / animationStepCapsule ) % animationTableCapsule.Length ];
			break;
		case TypeMedal :
			if ( !reflect ) {
				spriteNumberOffset = 0;
			} else {
				spriteNumberOffset = animationTableMedal[ ( timer / animationStepMedal ) % animationTableMedal.Length ];
			}
			break;
		case TypeSkill :
			spriteNumberOffset = 0;
			// A skill item spawns an effect every third frame.
			if ( timer % 3 == 0 ) GenerateEffect();
			break;
		}
		
		timer ++;
		Display();

	}
	
	private void Display () {
		SceneGameController.AdaptScroll( gameObject, Position );
		SpriteRenderer spriteRenderer = gameObject.GetComponent< SpriteRenderer >();
		// Adding the offset to the per-type base picks the frame inside the loaded sheet.
		spriteRenderer.sprite = sprites[ spriteNumberBase + spriteNumberOffset ];
    }
    
	public static void InitializePool () {
		poolFree.Clear();
		poolBusy.Clear();
		prefab = ( GameObject ) Resources.Load( "Prefab/ItemPrefab" );
		for ( int i = 0; i < poolCount; i ++ ) InitializePoolOne();
	}

	/// <summary>
	/// Each new object starts inactive and survives scene loads.
	/// </summary>
	public static void InitializePoolOne () {
		GameObject gameObject = ( GameObject ) Instantiate( prefab );
		Item item = gameObject.GetComponent< Item >();
		item.gameObject.SetActive( false );
		poolFree.Add( item );
		DontDestroyOnLoad( gameObject );
	}
	
	public static Item Request () {
		// An exhausted pool grows by one object instead of failing.
		if ( poolFree.Count == 0 ) InitializePoolOne();
		Item item = poolFree[ 0 ];
		poolFree.Remove( item );
		item.gameObject.SetActive( true );
		poolBusy.Add( item );
		return item;
	}

	public static void Release ( Item item ) {
		poolBusy.Remove( item );
		item.gameObject.SetActive( false );
		poolFree.Add( item );
	}
	
	public static void ReleaseAll () {
		int totalItems = poolBusy.Count;
		// Releases the first busy item repeatedly. The count is taken first because each Release
		// shrinks poolBusy.
		for ( int i = 0; i < totalItems; i ++ ) Release( poolBusy[ 0 ] );
	}
	
	public static int GetPoolFreeCount () {
		return poolFree.Count;
	}

	public static int GetPoolBusyCount () {
		return poolBusy.Count;
	}

	/// <summary>
	/// Must follow Request. It resets motion, timer and the per-type lookups, so a reused object
	/// carries no state from its last use.
	/// </summary>
	public void Initialize ( int type, Vector2 position ) {

		this.type = type;
		this.Position = position;
		speed = new Vector2( 0, - 0.04f );
		acceleration = new Vector2( 0, 0 );

		Hit = hitTable[ type ];

        sprites = Resources.LoadAll< Sprite >( "Texture/" +  textureName[ type ] );
        spriteNumberBase = spriteNumberBaseTable[ type ];
        spriteNumberOffset = 0;
        messageType = messageTypeTable[ type ];
        effectType = effectTypeTable[ type ];

        reflect = false;
        timer = 0;
        
		Display();
		
		Shadow.GenerateShadow( gameObject );
		
	}

	private void GenerateEffect () {
		if ( effectType != -1 ) {
	    	ItemEffect effect = ItemEffect.Request();
	    	// The effect is offset at random within ±1.2 times Hit on each axis around the item.
	    	effect.Initialize( effectType, Position , new Vector2( Random.Range( - Hit.x * 1.2f, Hit.x * 1.2f ), Random.Range( - Hit.y * 1.2f, Hit.y * 1.2f ) ) );
	    }
	}
}
