/*
 * Draws a straight line between two points by stretching and rotating this object's sprite each
 * frame. Set stores the endpoints and alpha and shows the renderer, Erase hides it, and Update
 * does nothing while the line is hidden or the system or game is paused.
 */
using UnityEngine;

public class Line : MonoBehaviour {

	// Constant
	private const float textureSize = 1.28f;

	// Status
	private bool enable;
	private Vector2 positionStart, positionEnd; // 始点・終点位置
	private float alpha; // 透明度

	void Awake() {
		Erase();
	}

	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {

		// システムポーズ中は停止
		if(CommonController.SystemPause || SceneGameController.GamePause) { return; }

		// 描画の為に必要な処理
		if(! enable) { return; }
		transform.position = (positionStart + positionEnd) / 2;
		float progressX = (positionEnd.x - positionStart.x);
		float progressY = (positionEnd.y - positionStart.y);
		// Length divided by 1.28 makes the sprite span the endpoints; a segment 2.56 long gives a
		// y-scale of 2.
		transform.localScale = new Vector2(0.5f, Mathf.Sqrt(progressX * progressX + progressY * progressY) / textureSize);
		float angle = Mathf.Atan2(progressX, progressY) / Mathf.PI;
		transform.eulerAngles = new Vector3(0, 0, (1 - angle) * 180);
		GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, this.alpha);

	}

	// 線を消す
	public void Erase() {
		enable = false;
		renderer.enabled = enable;
	}

	// 線の設定変更
	public void Set(Vector2 positionStart, Vector2 positionEnd, float alpha) {
		this.positionStart = positionStart;
		this.positionEnd = positionEnd;
		this.alpha = alpha;
		enable = true;
		renderer.enabled = enable;
	}

	// 線の設定変更（からの透明度変更）
	public void SetAlpha(float alpha) {
		this.alpha = alpha;
	}

}
