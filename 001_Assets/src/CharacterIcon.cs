/*
 * Shows the icon sprite for a paddle kind as a DisplayUnit, set up like Character. Initialize sets
 * placement and a new material by materialType, and Change looks up the kind's Image number.
 */
using UnityEngine;

public class CharacterIcon : DisplayUnit {

	public int Kind;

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

	public void Initialize ( int kind, Vector2 position, Vector2 scale, int sortingOrder, int materialType ) {
		Position = position;
		Scale = scale;
		renderer.sortingOrder = sortingOrder;
		SpriteRenderer sr = GetComponent<SpriteRenderer>();
		sr.material = new Material( Shader.Find( CommonController.MaterialName[ materialType ]));
		Change( kind );
		Display();
	}

	public void Change ( int kind ) {
		Kind = kind;
		ConfigPaddle paddleData = CommonController.PaddleDefine[ kind ];
		// Example: Image 12 gives sprite charactericonA012 from the character012 set.
		string iconName = string.Format( "charactericonA{0:000}", paddleData.Image );
		Sprite sprite = CommonController.LoadSprite( string.Format( "character{0:000}", paddleData.Image ), iconName );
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
