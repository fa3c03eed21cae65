/*
 * Fades a barrier sprite in while SceneGameController.RoundSkillBarrierTimer is positive and out
 * once it is not, blinking it as the timer nears its end. Initialize fixes its position and starts
 * it transparent and hidden.
 */
using UnityEngine;

/// <summary>ゾーンの下部バリア（スキル発動中に表示）</summary>
public class ZoneBarrier : MonoBehaviour {

	private const float alphaSpeed = 0.05f;		// 1フレームあたりのアルファ値の変化量
	private const float blinkTime = 120f;		// 終了前に点滅する時間

	private Vector2 position = new Vector2();
	private Color color = new Color(1f, 1f, 1f, 0f);

	void Awake() {
	}

	void Start() {
	}

	void Update() {
		if (CommonController.SystemPause || SceneGameController.GamePause) {
			return;
		}

		float timer = SceneGameController.RoundSkillBarrierTimer;
		if (timer > 0f) {
			if (color.a < 1f) {
				// At 0.05 per frame, a fade from 0 to 1 takes 20 frames.
				color.a += alphaSpeed;
				if (color.a > 1f) {
					color.a = 1f;
				}
			}
		} else {
			if (color.a > 0f) {
				color.a -= alphaSpeed;
				if (color.a < 0f) {
					color.a = 0f;
				}
			}
		}

		// 終了前は点滅
		bool blink = timer > 0f && timer < blinkTime && (SceneGameController.Timer & 4) != 0;
		// The renderer is switched off whenever alpha is 0, as well as during blink-off frames.
		renderer.enabled = color.a > 0f && !blink;
		SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
		spriteRenderer.color = color;
		transform.position = position;
	}

	/// <summary>表示位置を指定して初期化</summary>
	public void Initialize(Vector2 position) {
		this.position = position;
		color.a = 0f;
		transform.position = position;
		renderer.enabled = false;
	}
}
