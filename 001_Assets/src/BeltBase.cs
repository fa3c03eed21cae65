/*
 * Keeps a belt base at its stored position by passing it to SceneGameController.AdaptScroll every
 * unpaused frame; Initialize sets that position and applies it once.
 */
using UnityEngine;

/// <summary>ベルトコンベヤの土台</summary>
public class BeltBase : MonoBehaviour {

	private Vector2 position;

	void Awake() {
	}

	void Start() {
	}

	void Update() {
		if (CommonController.SystemPause || SceneGameController.GamePause) {
			return;
		}
		SceneGameController.AdaptScroll(gameObject, position, BlockMapController.BlockSize.y);
	}

	/// <summary>初期化</summary>
	public void Initialize(Vector2 position) {
		this.position = position;
		SceneGameController.AdaptScroll(gameObject, position);
	}
}
