/*
 * Overlay sprite that follows an Invader, copying its position and rotation and scaling its alpha,
 * until BlownOff sends it flying; Regenerate returns it to following. Initialize must run first to
 * bind the invader, pick a sprite and set the color. While following, its fade factor climbs back
 * to 1; while flying, it slows, spins and fades with its speed. When it is not flying and its
 * invader is gone or no longer strictly alive, it destroys itself.
 */
using UnityEngine;

public class RegenerateParts : MonoBehaviour
{
	const float blownOffSpeedDefine = 0.06f ;
	const float blownOffAcceleration = - 0.002f ;
	const float blownOffRotationDefine = 18.0f ;

	private static Sprite[] sprites ;

	Invader invader ;
	int mode ;
	bool blowningOff ;
	float blownOffAlpha ;
	float blownOffRadian ;
	float blownOffSpeed ;
	float blownOffRotation ;
	Color color = new Color() ;

	void Awake
	()
	{
		// Every instance reloads this shared static array in its own Awake.
		RegenerateParts.sprites = Resources.LoadAll<Sprite>( "Texture/invader_special2" ) ;
	}

	void Start ()
	{
	}

	void Update ()
	{
		if( CommonController.SystemPause || SceneGameController.GamePause ) return ;

		if( this.blowningOff )
		{
			Vector2 position = this.transform.position ;
			// The angle is measured from +Y: sin gives x and cos gives y, so rad 0 moves straight
			// up. Each term is divided by the slow ratio, so a ratio above 1 slows the movement.
			Vector2 delta = new Vector2
			( Mathf.Sin( this.blownOffRadian ) * this.blownOffSpeed / SceneGameController.GetSlowRatio(),
			  Mathf.Cos( this.blownOffRadian ) * this.blownOffSpeed / SceneGameController.GetSlowRatio() ) ;
			position += delta ;
			this.transform.position = position ;
			this.blownOffSpeed += RegenerateParts.blownOffAcceleration / SceneGameController.GetSlowRatio() ;
			// Speed falls by 0.002 per frame from 0.06 and reaches 0 after 30 frames at ratio 1,
			// so the fade factor (speed / 0.06) drops from 1 to 0 over that time.
			if( this.blownOffSpeed < 0 ) this.blownOffSpeed = 0 ;
			this.transform.Rotate( 0.0f, 0.0f, this.blownOffRotation / SceneGameController.GetSlowRatio() ) ;
			this.blownOffAlpha = this.blownOffSpeed / RegenerateParts.blownOffSpeedDefine ;
		}
		else if( this.invader != null && this.invader.CheckAliveStrict() )
		{
			this.transform.position = this.invader.transform.position ;
			this.transform.eulerAngles = this.invader.transform.eulerAngles ;
			// After Regenerate, the fade factor climbs by 0.06 per frame and is clamped at 1; from
			// 0 that takes about 17 frames at ratio 1.
			if( this.blownOffAlpha < 1.0f )
			{
				this.blownOffAlpha += RegenerateParts.blownOffSpeedDefine / SceneGameController.GetSlowRatio() ;
				if( this.blownOffAlpha > 1.0f ) this.blownOffAlpha = 1.0f ;
			}
		}
		else
		{
			Destroy( this.gameObject ) ;
		}

		// The final alpha is the invader's own sprite alpha multiplied by the fade factor.
		this.color.a = this.invader.SpriteColor.a * this.blownOffAlpha ;
		this.ChangeColor( this.color ) ;
	}

	public void Initialize
	( Invader invader, int pattern, Color color, Vector2 scale, int sortingOrder )
	{
		this.invader = invader ;
		this.transform.position = invader.transform.position ;
		this.transform.eulerAngles = invader.transform.eulerAngles ;
		// The sprite is set before ChangeColor and Shadow.GenerateShadow run on this object.
		this.ChangeSprite( pattern ) ;
		this.blownOffAlpha = 1.0f ;
		this.color = color ;
		this.ChangeColor( color ) ;
		this.transform.localScale = scale ;
		this.renderer.sortingOrder = sortingOrder ;
		Shadow.GenerateShadow( this.gameObject ) ;
	}

	public void ChangeSprite( int pat )
	{
		SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>() ;	
		// The pattern is an offset from index 14 of the loaded sheet; for example, pattern 2 uses
		// sprites[16].
		spriteRenderer.sprite = RegenerateParts.sprites[ 14 + pat ] ;
	}

	public void ChangeColor( Color color )
	{
		SpriteRenderer SpriteRenderer = GetComponent<SpriteRenderer>() ;	
		SpriteRenderer.color = color ;
	}

	public void BlownOff( float rad )
	{
		this.blowningOff = true ;
		this.blownOffRadian = rad ;
		this.blownOffSpeed = RegenerateParts.blownOffSpeedDefine ;
		// Starts at full speed and alpha, with a random spin of 9 to 18 degrees per frame.
		this.blownOffRotation = RegenerateParts.blownOffRotationDefine * Random.Range( 0.5f, 1.0f ) ;
	}

	public void Regenerate
	()
	{
		this.blowningOff = false ;
	}

	public void Death
	()
	{
		// Moves the part two sorting-order steps lower.
		this.renderer.sortingOrder -= 2 ;
	}
}
