/*
 * Creates 49 CubeBarrier strips stacked downward from y offset 0.9772 in steps of 0.03. Once
 * enabled, it erases them one at a time, starting with the lowest offset, then destroys itself and
 * all the strips.
 */
using UnityEngine;

public class CubeBarrierSet : MonoBehaviour {
	// プレハブ
	public GameObject CubeBarrierPrefab;
	// 座標
	public Vector2 Position;
	// 状態
	private bool enable;
	// 数値
	private int eraseNumber;
	private CubeBarrier[] cubeBarrier = new CubeBarrier[CubeBarrier.PatternCount];
	// 色をどうするか
	public int ColorMode;
	// タイマー
	private float timer;
	private float timerOld;

	// 初期化
	private void Awake() {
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
		if (!enable) {
			return;
		}

		// The timer counts only while enabled, so erasing begins once it passes 60, counted from
		// SetEnable. Strips are then erased from index 48 down to 0 on frames where CheckThreshold
		// passes.
		if (timer > 60.0f && CommonController.CheckThreshold(timer, timerOld, 0, 2)) {
			cubeBarrier[eraseNumber].Erase();
			eraseNumber--;
			if (eraseNumber < 0) {
				Destroy(gameObject);
				for (int i = 0; i < CubeBarrier.PatternCount; i++) {
					Destroy(cubeBarrier[i].gameObject);
				}
			}
		}

		timerOld = timer;
		timer += 1.0f / SceneGameController.GetSlowRatio();
	}

	// 初期設定
	public void Initialize(Vector2 position) {
		Position = position;
		enable = false;
		Vector2 offset = new Vector2(0.0f, CubeBarrier.FirstOffsetY);
		for (int i = 0; i < CubeBarrier.PatternCount; i++) {
			GameObject currentCubeBarrier = (GameObject)Instantiate(CubeBarrierPrefab);
			cubeBarrier[i] = currentCubeBarrier.GetComponent<CubeBarrier>();
			cubeBarrier[i].Initialize(this, i, offset);
			// The last strip ends at 0.9772 - 48 × 0.03 = -0.4628.
			offset.y -= CubeBarrier.Height;
		}
		eraseNumber = CubeBarrier.PatternCount - 1;
		timer = 0.0f;
		timerOld = -1.0f;
	}

	// 有効にする
	public void SetEnable() {
		enable = true;
		for (int i = 0; i < CubeBarrier.PatternCount; i++) {
			cubeBarrier[i].SetEnable();
		}
	}

	public void SetColorMode(int colorMode) {
		ColorMode = colorMode;
	}
}
