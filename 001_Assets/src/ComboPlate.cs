/*
 * Shows a combo count of up to three digits using three ComboFig sprites. Set turns the plate on
 * or off and restarts the animation timer only when the number changes. Update then pops the
 * digits in, holds them, and fades them out.
 */
using UnityEngine;

public class ComboPlate : MonoBehaviour {

	public GameObject ComboFigPrefab;

	private Vector2 position;
	private int number;
	private int timer;

	private const int figureCount = 3;

	private Color color = new Color( 0.5f, 0.5f, 0.5f, 0f );

	private ComboFig[] ComboFigList = new ComboFig[ figureCount ];

	private Vector2 figureSize = new Vector2( 0.8f, 0.8f );
	private float figureOffsetY = -0.44f;
	private const float figureScaleStart = 2.2f;
	private const float figureScaleEnd = 1.2f;
	private const int scaleTime = 10;
	private int fadeOutStart = 60;
	private int fadeOutTime = 30;

	void Awake () {
		for ( int i = 0; i < figureCount; i++ ) {
			GameObject gameObject = ( GameObject )Instantiate( ComboFigPrefab );
			ComboFigList[ i ] = gameObject.GetComponent<ComboFig>();
		}
	}

	void Start () {
	}

	void Update () {
		if ( CommonController.SystemPause || SceneGameController.GamePause ) {
			return;
		}

		//拡大度合いの算出。
		float scale;
		// For combos of 10 or more, scale eases from 2.2 down to 1.2 over the first 10 frames;
		// smaller counts appear at 1.2 at once.
		if ( number >= scaleTime && timer <= scaleTime ) {
			scale = figureScaleStart + -1f * Mathf.Sin ( ( Mathf.PI / 2f ) * ( ( ( float )timer ) / scaleTime ) );
		} else {
			scale = figureScaleEnd;
		}

		//色を算出。
		float alpha;
		// Fully opaque until frame 60, then fading to 0 by frame 90.
		if ( timer >= fadeOutStart ) {
			alpha = 1f - ( ( float ) ( timer - fadeOutStart ) / fadeOutTime );
			if ( alpha < 0f ) {
				alpha = 0f;
			}
		} else {
			alpha = 1f;
		}
		color.a = alpha;
		ChangeColor( color );

		int buf = number;
		if ( buf > 999 ) {
			buf = 999;
		}
		int keta = 0;
		if ( buf <= 9 ) {
			keta = 1;
		} else if ( buf <= 99 ) {
			keta = 2;
		} else {
			keta = 3;
		}

		//桁数表示の描画。
		Vector2 figurePosition = new Vector2( position.x + figureSize.x / 2f * ( keta - 1 ) * scale, position.y + figureOffsetY - ( figureSize.y / 2f * ( scale - 1f ) ));
		for ( int i = 0; i < keta; i++ ) {
			ComboFigList [ i ].Set( figurePosition, buf % 10, scale, color );
			figurePosition.x -= figureSize.x * scale;
			buf /= 10;
		}
		for ( int i = keta; i < figureCount; i++ ) {
			ComboFigList[ i ].Erase();
		}
		timer++;
	}

	public void Initialize ( Vector2 position ) {
		this.position = position;
		transform.position = this.position;
		number = 0;
		// A large timer keeps the plate faded out until Set supplies a new number.
		timer = 9999;
	}

	private void ChangeColor ( Color color ) {
		SpriteRenderer sr = GetComponent<SpriteRenderer>();
		sr.color = color;
	}

	public void Set ( int number ) {
		if ( number == 0 ) {
			renderer.enabled = false;
			for ( int i = 0; i < figureCount; i++ ) {
				ComboFigList[ i ].Erase();
			}
		} else {
			renderer.enabled = true;
			if ( this.number != number ) {
				this.number = number;
				timer = 0;
			}

			color.r = 0.5f;
			color.g = 0.5f;
			color.b = 0.5f;
		}

	}

}
