/*
 * Shows a pooled floating score. Initialize attaches a FigureSet2 number display. Each unpaused
 * Update then lifts the object with a slowing upward speed and maps its position through
 * SceneGameController.AdaptScroll. After 40 frames of timer it finishes the display and returns
 * itself to the pool. The static pool keeps inactive objects in poolFree and handed-out ones in
 * poolBusy. InitializePool must run first, because it loads the prefab that InitializePoolOne
 * clones.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScoreBonus : MonoBehaviour
{
	const int							poolCount	= 30;

	static GameObject					prefab;





	public GameObject					FigureSet2Prefab;



	long								score;

	Vector2								position;

	Vector2								speed;

	Vector2								acceleration;

	int									timer;



	FigureSet2							figureSet2;





	void Awake()
	{
	}





	void Start()
	{
	}





	void Update()
	{
		if ( ( CommonController.SystemPause == true ) || ( SceneGameController.GamePause == true ) )
		{
			return;
		}



		position += speed;

		speed += acceleration;



		// speed.y starts at 0.08 and drops by 0.005 per frame, reaching zero after 16 frames. The
		// clamp keeps it from going negative, so the score rises roughly 0.68 units and then holds
		// still.
		if ( speed.y < 0.0f )
		{
			speed.y = 0.0f;
		}



		// The check comes before ++timer, and Initialize resets timer to 0, so the object is
		// released on its 41st unpaused Update.
		if ( timer >= 40 )
		{
			figureSet2.Finish();

			Release( this );
		}



		SceneGameController.AdaptScroll( this.gameObject, position );



		++timer;
	}





	public void Initialize( long score, Vector2 position ) { Initialize( score, position, new Vector2( 1.0f, 1.0f ) ); }





	public void Initialize( long score, Vector2 position, Vector2 scale )
	{
		speed					= new Vector2( 0.0f, ( 0.08f ) );

		acceleration			= new Vector3( 0.0f, ( -0.005f ) );



		figureSet2				= FigureSet2.Request();

		if ( figureSet2 != null )
		{
			figureSet2.transform.parent = transform;

			figureSet2.Initialize( score, score, score, 0L, 16, "{0:#,0}", true, new Vector2( 0.0f, 0.0f ), 10000, 0, true );







			this.score			= score;

			transform.position	= this.position = position;



			SceneGameController.AdaptScroll( this.gameObject, position );



			transform.localScale	= scale;
		}



		timer					= 0;
	}








	/* オブジェクト・プール方式 */

	static List<ScoreBonus>	poolFree = new List<ScoreBonus>();

	static List<ScoreBonus>	poolBusy = new List<ScoreBonus>();





	public static void InitializePool()
	{
		poolFree.Clear();

		poolBusy.Clear();



		prefab = (GameObject)Resources.Load( "Prefab/ScoreBonusPrefab" );



		for ( int i = 0 ; i < poolCount ; ++i )
		{
			InitializePoolOne();
		}
	}





	public static void InitializePoolOne()
	{
		GameObject				scoreBonusObject = (GameObject)GameObject.Instantiate( prefab );

		ScoreBonus				scoreBonus		 = scoreBonusObject.GetComponent<ScoreBonus>();



		scoreBonus.gameObject.SetActive( false );

		poolFree.Add( scoreBonus );



		GameObject.DontDestroyOnLoad( scoreBonusObject );
	}





	/// <summary>
	/// Grows the pool by one when no free object is left, so a request succeeds as long as
	/// InitializePool has loaded the prefab.
	/// </summary>
	public static ScoreBonus Request()
	{
		if ( poolFree.Count == 0 )
		{
			InitializePoolOne();
		}



		ScoreBonus				scoreBonus = poolFree[0];

		poolFree.Remove( scoreBonus );



		scoreBonus.gameObject.SetActive( true );

		poolBusy.Add( scoreBonus );



		return scoreBonus;
	}





	public static void Release( ScoreBonus scoreBonus )
	{
		poolBusy.Remove( scoreBonus );



		scoreBonus.gameObject.SetActive( false );



		poolFree.Add( scoreBonus );
	}





	public static void ReleaseAll()
	{
		// Release removes the first busy entry each time, so the count is captured up front and
		// poolBusy[0] is the next one on every pass.
		for ( int i = 0, j = poolBusy.Count ; i < j ; ++i )
		{
			Release( poolBusy[0] );
		}
	}





	public static int GetPoolFreeCount()
	{
		return( poolFree.Count );
	}





	public static int GetPoolBusyCount()
	{
		return( poolBusy.Count );
	}
}
