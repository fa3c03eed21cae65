using UnityEngine;

// パドルのスマッシュ用影クラス
public class Smash : MonoBehaviour {

	// 親であるパドルのインスタンス(これを間接的に知る必要がある場合にセット)
	public Paddle Parent;

	// 座標(ローカル)
	public Vector2 Position;

	// Use this for initialization
	void Awake () {
		ChangeAlpha(0f);
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if (CommonController.SystemPause || SceneGameController.GamePause) {
			return;
		}

		// 親と表示設定を同じにしておく
		renderer.enabled = Parent.Active;
		
		// スクロールが発生した時に対応させる
		SceneGameController.AdaptScroll(gameObject, Position);
	}

	// 透明度を変更する
	public void ChangeAlpha(float alpha) {
		SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
		spriteRenderer.color = new Color(1f, 1f, 1f, alpha);
	}
}
