/*
 * One digit of the combo counter: a sprite picked by index from the Texture/combofig set, shown or
 * hidden by ComboPlate.
 */
using UnityEngine;

public class ComboFig : MonoBehaviour {

	private static Sprite[] sprites;

	//おまけボーナスの桁表現の画像

	public ComboFig () {
	}

	void Awake () {
		// The array is static, so all digits share it; each instance's Awake reloads it.
		sprites =	( Sprite[] )Resources.LoadAll<Sprite>( "Texture/combofig" );
	}

	void Start () {
	}

	void Update () {
		if ( CommonController.SystemPause || SceneGameController.GamePause ) {
			return;
		}
	}
	
	public void ChangeSprite ( int pat ) {
		SpriteRenderer sr = GetComponent<SpriteRenderer>();
		sr.sprite = sprites[ pat ];
	}

	private void ChangeColor ( Color color ) {
		SpriteRenderer sr = GetComponent<SpriteRenderer>();
		sr.color = color;
	}

	public void Set ( Vector2 position, int number, float scale, Color color ) {
		renderer.enabled = true;
		transform.position = position;
		ChangeSprite( number );
		transform.localScale = new Vector2( scale, scale );
		ChangeColor( color );
	}

	public void Erase () {
		renderer.enabled = false;
	}

}
