/*
 * Plays a short damage animation that drifts upward and then removes itself. Initialize loads the
 * shared sprite set and places the object. Each unpaused Update then rises 0.015 units and shows
 * frame timer/3. It destroys the object at timer 27, so nine sprites show for three frames each.
 */
using UnityEngine;


public class HitEffect : MonoBehaviour
	{
	const int animationSpeed = 3;
	/// <summary>
	/// Every instance shares this, and each Initialize call reloads it. It must hold at least nine
	/// sprites.
	/// </summary>
	static Sprite[] sprites;
	Vector2 position = new Vector2();
	float scaleX;
	float scaleY;
	int timer;

	void Awake()
	{
	}


	void Start()
		{
		}


	void Update()
	{
		if( CommonController.SystemPause || SceneGameController.GamePause )
			return;
		position.y += 0.015f;
		transform.position = position;
		transform.localScale = new Vector2( scaleX, scaleY );
		ChangeSprite( timer / animationSpeed );
		timer ++;
		if( timer == 9 * animationSpeed )
			Destroy( gameObject );
		}
		
		
	public void Initialize( Vector2 position, float scale )
		{
		this.position = position;
		scaleX = scaleY = scale;
		transform.position = position;
		transform.localScale = new Vector2( scaleX, scaleY );
		sprites = Resources.LoadAll<Sprite>( "Boss/effect/effect_damage" );
		}


	public void Initialize( Vector2 position, float scale, int type )
		{
		scale *= 1.25f;
		sprites = Resources.LoadAll<Sprite>( "Boss/effect/effect_damage" );
		this.position = position;
		scaleX = scaleY = scale;
		transform.position = position;
		transform.localScale = new Vector2( scaleX, scaleY );
		}


	public void ChangeSprite( int pat )
		{
		SpriteRenderer renderer = GetComponent<SpriteRenderer>();
		renderer.sprite = sprites[pat];
		}
	}
