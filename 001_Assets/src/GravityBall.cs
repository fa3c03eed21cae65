/*
 * Builds a gravity object whose hit box, pull range and pull strength all scale with the size
 * passed to Initialize, then spawns three GravityCircle rings that follow it at staggered phases.
 * Awake loads the shared sprites, and Initialize must run before the object is used. Update is
 * skipped while paused and otherwise only tracks mode timers and keeps the object aligned with
 * scrolling.
 */
using UnityEngine;


public class GravityBall : Gravity
{
	const float scaleDefine = 0.25f;
	const int modeNormal = 0;
	const float textureSize = 1.54f;
	public GameObject GravityCirclePrefab;
	GravityCircle[] circles = new GravityCircle[4];
	static Sprite[] sprites;
	static Vector2 hitDefine = new Vector2( 0.15f, 0.15f );
	float scale;
	public float DebugDistance = 3f;
	public float DebugPower    = 0.001f;


	void Awake()
	{
		sprites
			= Resources.LoadAll<Sprite>( "Texture/gravityball" );
	}


	void Start()
	{
	}


	void Update()
	{
		if( CommonController.SystemPause || SceneGameController.GamePause )
			return;

		// ModeOld is captured before the switch so that a mode change made inside it resets
		// ModeTimer below.
		ModeOld = Mode;
		switch( Mode )
			{
			case modeNormal:
			break;
			}

		if( Mode != ModeOld )
			{
			ModeTimer = 0f;
			}
		else
			{
			ModeTimer ++;
			}
		
		// スクロールによる調整
		SceneGameController.AdaptScroll( gameObject, Position, 2f );
		GeneralTimer ++;
		}
	

	public void Initialize( Vector2 territory, float size )
		{
		Kind = 0;
		Position = territory;
		SceneGameController.AdaptScroll( gameObject, Position );
		Size = size;
		Hit = hitDefine * Size;
		float distance = DebugDistance;
		// Squared pull range, from the hit box times DebugDistance; with size 1, Hit is 0.15 by
		// 0.15, so 0.45² + 0.45² = 0.405.
		DistanceSquare
			= Hit.x * distance * Hit.x * distance
			+ Hit.y * distance * Hit.y * distance;
		GetCornerRadian();
		Reflect = true;
		Power = DebugPower * Size;
		scale = scaleDefine * Size;
		transform.localScale = new Vector2( scale, scale );

		Mode = ModeOld = modeNormal;
		ModeTimer = 0f;
		GeneralTimer = 0f;
		// With the 80-frame period these rings start at timers 0, 26.4 and 53.6, a third of a
		// cycle apart.
		GenerateGravityCircle( 0f );
		GenerateGravityCircle( 0.33f );
		GenerateGravityCircle( 0.67f );

		Shadow.GenerateShadow( gameObject );
		}


	void GenerateGravityCircle( float ratio )
		{
		GameObject circleObject;
		GravityCircle circle;
		circleObject = (GameObject)Instantiate( GravityCirclePrefab );
		circle = circleObject.GetComponent<GravityCircle>();
		float period = 80f;
		circle.Initialize(
			this,
			textureSize * scale,
			Mathf.Sqrt(DistanceSquare) * 2f,
			new Color( 0f, 1f, 1f, 0.75f ),
			period,
			period * ratio );
		}

	public override bool HitByBall( Ball ball, float rad, int damage )
		{
		return true;
		}
	}
