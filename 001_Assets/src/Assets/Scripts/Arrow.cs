/*
 * Draws one arrow sprite. Set stores its position, y scale, direction and alpha and turns its
 * renderer on. Update copies those values onto the transform and the sprite colour on each frame
 * that is not paused and not erased. Erase hides the arrow again.
 */
using UnityEngine;

// 弓の矢
public class Arrow : MonoBehaviour {

	// Status
	private bool enable;
	private Vector2 position;
	private float scale;
	private float direction;
	private float alpha;

	void Awake() {
		Erase();
	}

	// Update is called once per frame
	void Update () {

		// システムポーズ中は停止
		if(CommonController.SystemPause || SceneGameController.GamePause) { return; }

		if(! enable) { return; }
		transform.position = position;
		transform.localScale = new Vector2(1f, scale);
		transform.eulerAngles = new Vector3(0, 0, Enemy.DirectionToEuler(direction + 1f));
		GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, alpha);
	}

	// 矢を消す
	public void Erase() {
		enable = false;
		renderer.enabled = enable;
	}

	// 矢の設定変更
	public void Set(Vector2 position, float scale, float direction, float alpha) {
		this.position = position;
		this.scale = scale;
		this.direction = direction;
		this.alpha = alpha;
		enable = true;
		renderer.enabled = enable;
	}

	// 透明度変更
	public void SetAlpha(float alpha) {
		// The value is only stored. The next Update that runs applies it, so it has no visible
		// effect while the arrow is erased or paused.
		this.alpha = alpha;
	}

}
