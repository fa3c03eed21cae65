/*
 * Shows a paddle character sprite as a DisplayUnit, redrawn every frame while the system is not
 * paused. Initialize sets position, scale and sorting order, gives the renderer a new material
 * from the shader named by CommonController.MaterialName[materialType], then loads the sprite. The
 * Change methods pick the sprite from the PaddleDefine entry's Image number and a pattern digit.
 */
using UnityEngine;

public class Character : DisplayUnit {

	public int Kind;
	public int Pattern;

	public Character () {
	}

	public static Vector2 ScaleSetUp = new Vector2( 0.6f, 0.6f );
	public static Vector2 ScaleLoading = new Vector2( 0.5f, 0.5f );

	void Awake () {
	}

	void Start () {
	}

	void Update () {
		if ( CommonController.SystemPause ) {
			return;
		}
		Display();
	}

	private void Display () {
		DisplayUnitDisplay();
	}

	public void Initialize ( int kind, int pattern, Vector2 position, Vector2 scale, int sortingOrder, int materialType ) {
		Position = position;
		Scale = scale;
		renderer.sortingOrder = sortingOrder;
		SpriteRenderer sr = GetComponent<SpriteRenderer>();
		sr.material = new Material( Shader.Find( CommonController.MaterialName[ materialType ]));
		Change( kind, pattern );
		Display();
	}

	public void Change ( int kind, int pattern ) {
		Kind = kind;
		Pattern = pattern;
		ConfigPaddle paddleData = CommonController.PaddleDefine[ kind ];
		// Example: Image 12 and pattern 3 ask LoadSprite for sprite character0123 in set
		// character012.
		Sprite sprite = CommonController.LoadSprite( string.Format( "character{0:000}", paddleData.Image ), string.Format( "character{0:000}{1:0}", paddleData.Image, Pattern ));
		SpriteRenderer sr = GetComponent<SpriteRenderer>();
		sr.sprite = sprite;
	}

	public void Change ( int pattern ) {
		Pattern = pattern;
		// Keeps the current Kind, so Initialize or the two-argument Change must have set it first.
		ConfigPaddle paddleData = CommonController.PaddleDefine[ Kind ];
		Sprite sprite = CommonController.LoadSprite( string.Format( "character{0:000}", paddleData.Image ), string.Format( "character{0:000}{1:0}", paddleData.Image, Pattern ));
		SpriteRenderer sr = GetComponent<SpriteRenderer>();
		sr.sprite = sprite;
	}

	public void Change2 ( int kind, int pattern ) {
		Kind = kind;
		Pattern = pattern;
		ConfigPaddle paddleData = CommonController.PaddleDefine[ kind ];
		// Loads the same name as a single asset under Resources/Character instead of going through
		// LoadSprite.
		Sprite sprite = Resources.Load<Sprite>(	string.Format( "Character/character{0:000}{1:0}", paddleData.Image, Pattern ));
		SpriteRenderer sr = GetComponent<SpriteRenderer>();
		sr.sprite = sprite;
	}

	public override void SetRendererEnabled() {
		renderer.enabled = Enabled;
	}

	public override void Finish () {
		Destroy( gameObject );
	}

}
