using UnityEngine;

// スロー時の画面移動担当クラス
public class SlowScreen : MonoBehaviour {

	// メンバ変数
	private float offsetY;					// 画像の周期移動幅
	private Vector2 position = new Vector2();	// 画像を配置する座標
	private float speed = 0.16f;		// オフセットが変化するスピード
	private Color color = new Color();		// 画像にかける色
	private float alphaSpeed = 0.03f;	// 1フレームあたりのアルファ値の変化量

	// Use this for initialization
	void Awake () {
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if (CommonController.SystemPause || SceneGameController.GamePause) {
			return;
		}

		// アルファ値制御
		if (SceneGameController.CheckGameModeArkanoid()) {
			// スロー時はアルファ値をフルにする
			renderer.enabled = true;
			if (color.a < 1f) {
				color.a += alphaSpeed;
				// この処理が無いと行き過ぎる場合がある
				if (color.a >= 1f) {
					color.a = 1f;
				}
			}
		} else {
			// スロー以外の時はアルファ値を0にする
			renderer.enabled = false;	// 恐らくalphaが0になっても描画されているため念のため描画を却下する
			if (color.a > 0f) {
				color.a -= alphaSpeed;
				// この処理が無いと行き過ぎる場合がある
				if (color.a <= 0f) {
					color.a = 0f;
				}
			}
		}
		SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
		spriteRenderer.color = color;

		// オフセット計算
		offsetY += speed;
		if (offsetY >= 9.02f) {	// 画像の高さそのものの値を超えないとアニメーションが早送りされたように見える
			offsetY -= 10.24f;	// 画像の高さそのものの値
		}
		
		// 配置すべき座標
		transform.position = new Vector2(position.x, position.y + offsetY);
	}


		// 元になる座標が渡される
	public void Initialize(Vector2 position) {
		this.position = position;
		offsetY = 0f;
		color.r = color.g = color.b = 1f;
		color.a = 0f;
		renderer.enabled = false;
	}
}
