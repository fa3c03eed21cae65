/*
 * Draws one ring that follows a gravity object, growing from a start size to an end size over a
 * period and fading out near the end before it restarts. Initialize sets the ring up and draws it
 * once at once, and the ring destroys itself once its target is gone.
 */
using UnityEngine;


public class GravityCircle : MonoBehaviour
{
	const float textureSize = 2.4f;
	Gravity target;
	Vector2 position;
	Color baseColor = new Color();
	Color color = new Color();
	float startSize;
	float endSize;
	float period;
	float timer;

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
		if( target == null )
			{
			Destroy( gameObject );
			return;
			}
		Display();

		// Advancing by the inverse of the slow ratio stretches the cycle during slow motion.
		timer += 1f / SceneGameController.GetSlowRatio();
		}

	
	public void ChangeColor( Color color )
		{
		SpriteRenderer renderer = GetComponent<SpriteRenderer>();
		renderer.color = color;
		}


	void Display()
		{
		position = target.Position;
		SceneGameController.AdaptScroll( gameObject, position );
		float rate = timer / period;
		if( rate >= 1f )
			{
			rate = 1f;
			timer = 0;
			}
		float scale = (startSize + (endSize - startSize) * rate) / textureSize;
		transform.localScale = new Vector2( scale, scale );
		// The ring fades only in the last fifth of the cycle: rate 0.9 gives 0.5, rate 1 gives 0,
		// and anything below 0.8 is clamped to 1.
		float alpha = 1f - (rate - 0.8f) * 5f;
		if( alpha > 1f )
			alpha = 1f;
		color = baseColor;
		color.a = alpha * 0.66f;
		ChangeColor( color );
		}


	public void Initialize(
		Gravity gravity, float startSize, float endSize,
		Color baseColor, float period, float timer )
		{
		target = gravity;
		this.startSize = startSize;
		this.endSize = endSize;
		this.baseColor = baseColor;
		this.period = period;
		this.timer = timer;
		
		Display();
		}
	}
