/*
 * Runs the title screen. It shows the title and a pulsing button and starts the BGM a few frames
 * in. On a mouse press it blinks the button while fading both sprites to black, then loads
 * SceneMap with EntryMode 101.
 */
using UnityEngine;

public class SceneTitleController : UserInterfaceController
{
	static GameObject		title;

	static GameObject		titleButton;





	static Bgm				bgm;





	static int				mode;

	static int				timer;

	static int				modeTimer;

	static float			color;

	static float			alpha;





	void Awake()
	{
		CommonController.SystemPause = CommonController.SystemPauseTemp = false;



		title						= (GameObject)Instantiate( Resources.Load("Prefab/TitlePrefab") );

		title.GetComponent<SpriteRenderer>().sprite	= CommonController.LoadSprite( "title" );



		titleButton					= (GameObject)Instantiate( Resources.Load("Prefab/TitleButtonPrefab") );

		titleButton.transform.position				= new Vector2( 0.0f, -3.4f );



		bgm							= Bgm.Generate( "bgm001" );



		mode						= 0;

		timer						= 0;

		color						= 1.0f;

		alpha						= 0.0f;
	}





	void Start()
	{
		SoundController.Snc.StopAll();
	}





	void Update()
	{
		// Checked before ModePreProcess, so the BGM starts even when that call skips the frame.
		if ( timer == 5 )
		{
			bgm.Play();
		}





		if ( ModePreProcess( true ) )
		{
			return;
		}





		switch ( mode )
		{
			case 0 :
				{
					float	tmp;

					// Triangle wave with a 60-frame period: modeTimer 15 gives tmp 0.25 and alpha
					// 0.9, and modeTimer 30 gives tmp 0.5 and alpha 1.4, after which it falls
					// again.
					tmp = ( (float)modeTimer ) / 60.0f;

					tmp -= Mathf.Floor( tmp );

					if ( tmp >= 0.5f )
					{
						tmp = 1.0f - tmp;
					}

					alpha = 0.2f + ( tmp * 2.0f ) + 0.2f;
				}
				if ( Input.GetMouseButtonDown( 0 ) )
				{
					mode++;

					// Set to -1 so the ++modeTimer at the end of this Update starts the fade at 0.
					modeTimer = -1;



					SoundController.Snc.PlayOneShot( "ButtonDecide" );
				}
				break;

			case 1 :
				{
					color -= 0.015f;

					// modeTimer / 6 is integer division, so alpha flips between 0 and 1 every 6
					// frames.
					alpha = ( (float)( modeTimer / 6 & 1 ) );



					// color falls 0.015 a frame, so from 1.0 it reaches 0 on about the 67th frame.
					if ( color <= 0.0f )
					{
						color = 0.0f;



						SceneMapController.EntryMode	= 101;

						Application.LoadLevel( "SceneMap" );
					}
				}
				break;
		}





		ModePostProcess();





		title		.GetComponent<SpriteRenderer>().color = new Color( color, color, color, 1.00f	);

		titleButton	.GetComponent<SpriteRenderer>().color = new Color( color, color, color, alpha	);





		++timer;

		++modeTimer;
	}
}
