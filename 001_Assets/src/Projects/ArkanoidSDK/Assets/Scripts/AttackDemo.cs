/*
 * Shows the equipped paddle's character sprite, dimmed to 0.55 brightness. It fades in while a
 * 120-frame timer set by Play or SetFinal runs and fades out once the timer ends. Initialize must
 * come first, to load the sprite and set alpha to 0.
 */
using UnityEngine;

// アルカノイドモード開始・最後の回復時のデモ
public class AttackDemo : MonoBehaviour {

	// 定数
	private const float bright = 0.55f;
	private const float alphaSpeed = 0.0125f;	// 80f
	private const int playTime = 120;

	private Vector2 position;
	private Vector2 scale;
	private float alpha;
	private int timer;

	// Update is called once per frame
	void Update () {

		if (CommonController.SystemPause || SceneGameController.GamePause) {
			return;
		}

		// アルファ値遷移(再生中は明るく、終わったら消える)
		if (timer > 0) {
			timer--;
			// Fading in runs four times as fast as fading out: 0.05 a frame reaches full in 20
			// frames.
			alpha += alphaSpeed * 4f;
			if (alpha > 1f) {
				alpha = 1f;
			}
		} else {
			alpha -= alphaSpeed;
			if (alpha < 0f) {
				alpha = 0f;
			}
		}

		Display();
	}

	// 再描画
	private void Display() {
		transform.position = position;
		transform.localScale = scale;

		SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();

		spriteRenderer.color = new Color(bright, bright, bright, alpha);
	}

	// 初期化
	public void Initialize() {
		position = new Vector2(0f, 0.6f);
		scale = new Vector2(1.2f, 1.2f);

		// 現在装備中の情報を読み込む
		ConfigPaddle configPaddle = CommonController.PaddleDefine[Preferences.InfoPlayer.Get_PaddleEquipped()];

		// 画像読み込み(攻撃のアニメーション2ライン目)
		Sprite sprite = CommonController.LoadSprite(string.Format("character{0:000}", configPaddle.Image), string.Format("character{0:000}{1:0}", configPaddle.Image, 2));

		SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
		spriteRenderer.sprite = sprite;

		alpha = 0f;
		timer = 0;
		Display();
	}

	// 再生
	public void Play() {
		// Calling again during play restarts the 120 frames and leaves alpha as it is.
		timer = playTime;
	}

	// 最後の回復時の再生(スキル名呼びと一緒に)
	public void SetFinal() {
		timer = playTime;
		SoundController.Snc.PlayVoice(6);
	}
}
