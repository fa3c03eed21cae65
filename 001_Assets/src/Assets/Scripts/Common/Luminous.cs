/*
 * Keeps a spinning glow on a Ball. Initialize stores the ball, spin direction and scale, and must
 * run before the first Update, since Update reads the target. Each unpaused frame it copies the
 * ball's position and turns 2 degrees times direction about z, and it destroys itself once the
 * ball's GameObject is inactive. Either way the stored position goes through AdaptScroll so the
 * glow follows the background scroll.
 */
using UnityEngine;

/// <summary>
/// 発光
/// </summary>
public class Luminous : MonoBehaviour {

	// ================================================================================
	// Define
	// ================================================================================

	// ================================================================================
	// Member
	// ================================================================================

	Ball target;
	Vector2 position;
	/// <summary>
	/// Multiplies the fixed per-frame turn: 0.5 turns 1 degree each frame, and a negative value
	/// spins the other way. Speed depends on frame rate, since no delta time is used.
	/// </summary>
	float direction;

	// ================================================================================
	// Mono
	// ================================================================================

	void Awake () {
	}

	void Start () {
	}

	void Update () {

		// システムポーズ中は何もしない。
		if (CommonController.SystemPause || SceneGameController.GamePause) {
			// Returning before everything else means neither rotation nor self-destruction happens
			// while paused.
			return;
		}

		// 終了中
		if (!target.gameObject.activeSelf) {
			// Destroy takes effect at the end of the frame, so AdaptScroll below still runs once
			// with the last stored position.
			Destroy(gameObject);
		} else {

			// 位置
			position = target.Position;

			// 回転
			transform.Rotate(0, 0, 2.0f * direction);
		}

		// 位置の調整。背景のスクロールにあわせる。
		SceneGameController.AdaptScroll(gameObject, position);
	}

	// ================================================================================
	// 外部
	// ================================================================================

	/// <summary>
	/// 初期化。
	/// </summary>
	/// <param name="target">ターゲット</param>
	/// <param name="direction">方向</param>
	/// <param name="scale">幅などの倍率</param>
	public void Initialize(Ball target, float direction, float scale) {

		// ターゲット
		this.target = target;

		// 方向
		this.direction = direction;

		// 位置
		position = target.Position;

		// 位置の調整。背景のスクロールにあわせる。
		SceneGameController.AdaptScroll(gameObject, position);

		// The glow is 1.5 times the given scale: scale 2 gives a local scale of 3 on x and y, and
		// the Vector2 converts to a Vector3 with z set to 0.
		transform.localScale = new Vector2(scale * 1.5f, scale * 1.5f);
	}

	// ================================================================================
	// 内部
	// ================================================================================

}
