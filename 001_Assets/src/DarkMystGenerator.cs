/*
 * Fills a rectangular area with dark mist sprites and keeps it filled. Initialize spawns 36 fully
 * visible mists, and each mist calls GenerateDarkMyst with zero alpha when its life ends, so every
 * expiry is matched by a new mist that starts invisible.
 */
using UnityEngine;

public class DarkMystGenerator : MonoBehaviour {
	// プレハブ
	public GameObject DarkMystPrefab;
	// パラメーター
	private int frequency;
	// 内部変数
	private int timer;
	private Vector2 territory = new Vector2();
	private Vector2 territoryHit = new Vector2();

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

		if (!SceneGameController.CheckGameModeSkip()) {
			timer++;
		}

		SceneGameController.AdaptScroll(gameObject, territory, 0.8f);
	}

	// 初期設定
	public void Initialize(Vector2 territory, Vector2 territoryHit, int frequency) {
		this.territory = territory;
		SceneGameController.AdaptScroll(gameObject, territory);
		this.territoryHit = territoryHit;
		this.frequency = frequency;
		for (int i = 0; i < 36; i++) {
			GenerateDarkMyst(1.0f);
		}
		timer = 0;
	}

	// ダークミストを発生させる
	public void GenerateDarkMyst(float alpha) {
		GameObject darkMystInst = (GameObject)Instantiate(DarkMystPrefab);
		DarkMyst darkMyst = darkMystInst.GetComponent<DarkMyst>();
		// Positions are uniform within ±territoryHit of territory; lifetimes are whole frames from
		// 120 to 479, because the integer Random.Range excludes its upper bound.
		float positionX = territory.x + Random.Range(-territoryHit.x, territoryHit.x);
		float positionY = territory.y + Random.Range(-territoryHit.y, territoryHit.y);
		darkMyst.Initialize(this, new Vector2(positionX, positionY), Random.Range(120, 480), alpha);
	}
}
