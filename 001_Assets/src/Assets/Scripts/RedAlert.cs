/*
 * Pulses the sprite's alpha as a warning while SceneGameController's shield time is at most 10 and
 * the round has not ended; otherwise it hides the renderer and resets the pulse. The pulse gets
 * faster as the time runs down.
 */
using UnityEngine;

public class RedAlert : MonoBehaviour
{
	const float alphaSpeedMinimum = 0.01f ;
    const float alphaSpeedMax = 0.125f ;
    const float timeLimit = 10.0f ;
    
    float alpha ;
    float alphaDirection ;

	// Awake is called when the script instance is being loaded.
	void Awake ()
	{
		this.alpha = 0.0f ;
		this.alphaDirection = 1.0f ;
	}

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		if( CommonController.SystemPause || SceneGameController.GamePause ) return ;

		float time = SceneGameController.GetShieldTime() ;
		if( time > RedAlert.timeLimit || SceneGameController.CheckRoundEnd() )
		{
			this.renderer.enabled = false ;

			this.alpha = 0.0f ;
			this.alphaDirection = 1.0f ;
		}
		else
		{
			this.renderer.enabled = true ;

			// Speed falls linearly from 0.125 per frame at time 0 to 0.01 at time 10; for example,
			// time 5 gives 0.125 − 0.115 × 0.5 = 0.0675.
			float speed = RedAlert.alphaSpeedMax - ( RedAlert.alphaSpeedMax - RedAlert.alphaSpeedMinimum ) * time / RedAlert.timeLimit ;
			this.alpha += speed * this.alphaDirection ;
			// Alpha bounces between 0 and 1: it is clamped at each end and the direction flips.
			if( this.alpha < 0 )
			{
				this.alpha = 0.0f ;
				this.alphaDirection = 1.0f ;
			}
			if( this.alpha > 1 )
			{
				this.alpha = 1.0f ;
				this.alphaDirection = - 1.0f ;
			}
		}

		SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>() ;
	    // The color is written every unpaused frame, so the hidden branch also sets alpha 0.
	    spriteRenderer.color = new Color( 1.0f, 1.0f, 1.0f, this.alpha ) ;
	}
}
