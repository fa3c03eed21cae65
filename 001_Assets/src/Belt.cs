/*
 * Animates a conveyor belt tile. It accumulates a flow distance at the round's belt speed and maps
 * it to one of four sprites in this type's row of the sheet. Initialize sets the type, position
 * and first sprite; Update steps the animation and passes the position to AdaptScroll.
 */
using UnityEngine;

/// <summary>ベルトコンベヤ（属性マップの種類の向きに流れる）</summary>
public class Belt : MonoBehaviour {

	/// <summary>
	/// 種類ごとのアニメパターン数
	/// </summary>
	private const int patternCount = 4;

	/// <summary>
	/// アニメ１パターンの移動量
	/// </summary>
	private const float patternStep = 0.05f;

	/// <summary>
	/// 速度（ピクセル）からワールド座標への換算
	/// </summary>
	private const float pixelToUnit = 0.01f;

	private static Sprite[] sprites;

	private int type;
	private Vector2 position;
	private float flow;

	void Awake() {
		sprites = Resources.LoadAll<Sprite>("Texture/belt");
	}

	void Start() {
	}

	void Update() {
		if (CommonController.SystemPause || SceneGameController.GamePause) {
			return;
		}

		// ベルトの速度で流す
		flow += SceneGameController.RoundBeltSpeed * pixelToUnit / SceneGameController.GetSlowRatio();
		// Each 0.05 of flow advances one frame; for example, type 1 with flow 0.12 gives sprite 4
		// + 2 = 6.
		ChangeSprite(type * patternCount + (int)(flow / patternStep) % patternCount);
		SceneGameController.AdaptScroll(gameObject, position, BlockMapController.BlockSize.y);
	}

	/// <summary>初期化（種類は属性マップのベルトコンベヤ番号 - 1）</summary>
	public void Initialize(int type, Vector2 position) {
		this.type = type;
		this.position = position;
		flow = 0f;
		ChangeSprite(type * patternCount);
		SceneGameController.AdaptScroll(gameObject, position);
	}

	private void ChangeSprite(int pat) {
		SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
		spriteRenderer.sprite = sprites[pat];
	}
}
