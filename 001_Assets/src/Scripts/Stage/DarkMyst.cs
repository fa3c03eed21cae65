/*
 * Animates one mist puff for DarkMystGenerator. It fades in, loops through 46 frames while pulsing
 * in size, and fades out over the last 60 frames of its life. It then asks the generator for a
 * replacement and destroys itself.
 */
using UnityEngine;

public class DarkMyst : MonoBehaviour {
	// 定数
	private const int patternCount = 46;
	// 変数
	private static Sprite[] sprites;
	// スクリプト
	private DarkMystGenerator parent;
	// 座標
	private Vector2 position;
	// 状態
	private int type;
	private float lifeTimer;
	private int pattern;
	private Color color;
	// パラメーター
	private Vector2 scaleDefine = new Vector2(4.0f, 1.33f);

	// 初期化
	private void Awake() {
		sprites = Resources.LoadAll<Sprite>("Texture/darkmyst");
	}

	// 初期処理
	private void Start() {
	}

	// 進行
	private void Update() {
		// ゲーム一時停止
		if (CommonController.SystemPause || SceneGameController.GamePause) {
			return;
		}

		if (!SceneGameController.CheckGameModeSkip()) {
			// 状態遷移
			if (lifeTimer < 60.0f) {
				color.a -= 0.01667f;
			} else {
				color.a += 0.01667f;
			}
			if (color.a < 0.0f) color.a = 0.0f;
			if (color.a > 1.0f) color.a = 1.0f;
			lifeTimer--;
			// The sprite frame advances once every 3 lifetime frames, wrapping after the 46th.
			if (lifeTimer % 3.0f == 0.0f) {
				pattern = (pattern + 1) % patternCount;
			}
			// The exact-zero test works because lifetimes start as whole numbers and drop by 1
			// each frame.
			if (lifeTimer == 0.0f) {
				parent.GenerateDarkMyst(0.0f);
				Destroy(gameObject);
			}
		}

		Display();
	}

	// 表示物を更新
	private void Display() {
		SceneGameController.AdaptScroll(gameObject, position, 0.8f);
		ChangeSprite(sprites[pattern]);
		// Scale pulses between 0.7 and 1.3 over 180 frames; at lifeTimer 45 it is 1.3, giving 5.2
		// by 1.729.
		float scale = Mathf.Sin(Mathf.PI * 2.0f * lifeTimer / 180.0f) * 0.3f + 1.0f;
		transform.localScale = scaleDefine * scale;
		ChangeColor(color);
	}

	// 初期設定
	public void Initialize(DarkMystGenerator parent, Vector2 position, float lifeTimer, float alpha) {
		this.parent = parent;
		this.position = position;
		SceneGameController.AdaptScroll(gameObject, position);
		transform.localScale = scaleDefine;
		this.lifeTimer = lifeTimer;
		pattern = Random.Range(0, patternCount);
		color = new Color(0.0f, 0.0f, 0.0f, alpha);
		Display();
	}

	// 画像変更
	public void ChangeSprite(Sprite sprite) {
		SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
		spriteRenderer.sprite = sprite;
	}

	// 色を変更
	public void ChangeColor(Color color) {
		SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
		spriteRenderer.color = color;
	}
}
