/*
 * Moves this object to the target's position every frame and hides its renderer while no target is
 * set.
 */
using UnityEngine;

public class DebugMarker : MonoBehaviour {
	// ターゲット
	public GameObject Target;

	// 初期化
	private void Awake() {
	}

	// 初期処理
	private void Start() {
	}

	// 進行
	private void Update() {
		if (this.Target != null) {
			transform.position = this.Target.transform.position;
			renderer.enabled = true;
		} else {
			renderer.enabled = false;
		}
	}

	// 設定
	public void Set(GameObject target) {
		this.Target = target;
	}
}
