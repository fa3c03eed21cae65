/*
 * Shows a hit marker that grows and fades. Initialize sets the size, full opacity and position
 * through AdaptScroll. Each unpaused Update applies the current scale and alpha, then adds 0.02 to
 * scale and subtracts 0.033 from alpha. The object is destroyed once alpha reaches zero, about 31
 * frames later.
 */
using UnityEngine;


public class HitMark : MonoBehaviour
	{
	Vector2 position;
	float size;
	float scale;
	float alpha;
	
	void Awake()
	{
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update ()
	{
		if( CommonController.SystemPause || SceneGameController.GamePause )
			return;
		transform.localScale = new Vector2( size * scale, size * scale );
		SpriteRenderer renderer = GetComponent<SpriteRenderer>();
		renderer.color = new Color( 1f, 1f, 1f, alpha );
		scale += 0.02f;
		alpha -= 0.033f;
		if( alpha <= 0f )
			Destroy( gameObject );
		SceneGameController.AdaptScroll( gameObject, position, 0.4f );
		}


	public void Initialize( Vector2 position, float size )
		{
		this.size= size;
		this.position = position;
		SceneGameController.AdaptScroll( gameObject, position );
		scale = 1f;
		alpha = 1f;
		transform.localScale = new Vector2( size * scale, size * scale );
		SpriteRenderer renderer = GetComponent<SpriteRenderer>();
		renderer.color = new Color( 1f, 1f, 1f, alpha );
		}
	}
