/*
 * Draws one horizontal strip of a barrier built by CubeBarrierSet. Each strip uses the sprite
 * matching its number, sits at the set's position plus its own offset, and stays hidden until
 * SetEnable. Every frame it recolours itself, either solid dark red or a cycling tint, and after
 * Erase it also fades out.
 */
using UnityEngine;

public class CubeBarrier : MonoBehaviour {
	// 定数
	public const int PatternCount = 49;
	public const float Height = 0.03f;
	public const float FirstOffsetY = 0.9772f;
	private const int colorSpeed = 24;
	private const int modeIdle = 0;
	private const int modeErase = 1;
	// 変数
	private static Sprite[] sprites;
	// スクリプト
	private CubeBarrierSet cubeBarrierSet;
	// フラグ
	private bool enable;
	// 座標
	private Vector2 offset = new Vector2();
	// 状態
	private Color color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
	// 数値
	private int number;
	// 動作
	private int mode;
	// タイマー
	private float timer;
	private float timerOld;

	// 初期化
	private void Awake() {
		sprites = Resources.LoadAll<Sprite>("Texture/cubebarrier");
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

		switch (mode) {
		case modeIdle:
			ColorShift();
			break;
		case modeErase:
			ColorShift();
			// Alpha drops 0.05 per unpaused frame, so a strip is invisible after 20 frames.
			color.a -= 0.05f;
			if (color.a <= 0.0f) {
				color.a = 0.0f;
			}
			break;
		}

		SceneGameController.AdaptScroll(gameObject, cubeBarrierSet.Position + offset);
		ChangeColor(color);

		timerOld = timer;
		// When the slow ratio is above 1, each frame adds less than one step, which slows the
		// colour cycle.
		timer += 1.0f / SceneGameController.GetSlowRatio();
	}

	// 色を変化させる
	private void ColorShift() {
		if (cubeBarrierSet.ColorMode == 0) {
			color.r = 0.5f;
			color.g = 0.0f;
			color.b = 0.0f;
		} else {
			float[] ratio = new float[3];
			for (int i = 0; i < 3; i++) {
				// Each channel follows a triangle wave with a period of 24 timer steps, phased 0,
				// 8 and 16 apart, and number shifts each strip by one step; strip 0 at timer 0
				// gets r 0, g 0.33, b 0.33 after halving.
				ratio[i] = ((timer + number + colorSpeed * i / 3) % colorSpeed) / colorSpeed * 2.0f;
				if (ratio[i] > 1.0f) {
					ratio[i] = 2.0f - ratio[i];
				}
			}
			color.r = ratio[0] * 0.5f;
			color.g = ratio[1] * 0.5f;
			color.b = ratio[2] * 0.5f;
		}
	}

	// スプライト変更
	private void ChangeSprite(int pat) {
		SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
		spriteRenderer.sprite = sprites[pat];
	}

	// 色を変更
	private void ChangeColor(Color color) {
		SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
		spriteRenderer.color = this.color;
	}

	// 初期設定
	public void Initialize(CubeBarrierSet cubeBarrierSet, int number, Vector2 offset) {
		enable = renderer.enabled = false;
		this.cubeBarrierSet = cubeBarrierSet;
		this.number = number;
		this.offset = offset;
		SceneGameController.AdaptScroll(gameObject, cubeBarrierSet.Position + offset);
		ChangeSprite(this.number);
		ColorShift();
		ChangeColor(color);
		mode = modeIdle;
		timer = 0.0f;
		timerOld = -1.0f;
	}

	// 有効にする
	public void SetEnable() {
		enable = renderer.enabled = true;
	}

	// 消滅させる
	public void Erase() {
		mode = modeErase;
	}
}
