/*
 * Shows a dimmed sprite of the equipped paddle's character that fades in while a skill is active
 * and fades out otherwise. Initialize must run first to set the position, scale and sprite. Each
 * unpaused frame, Update counts consecutive active frames, moves alpha one step, and plays a voice
 * on the first active frame. Display then writes the transform and color.
 */
using UnityEngine;

// スキル触り中のデモ
public class SkillDemo : MonoBehaviour {

	// 定数
	private const float bright = 0.55f;
	private const float alphaMax = 1.0f;
	/// <summary>
	/// With 0.0125 per frame, a full fade from 0 to 1 takes 80 unpaused frames.
	/// </summary>
	private const float alphaSpeed = 0.0125f;	// 80f

	private Vector2 position;
	private Vector2 scale;
	private float alpha;
	private int timer;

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

		if (SceneGameController.CheckSkillActivated()) {
			// Counts consecutive frames with an active skill; any inactive frame resets it to 0.
			timer++;
		} else {
			timer = 0;
		}

		// アルファ値遷移
		if (timer == 0) {
			alpha -= alphaSpeed;
			if (alpha < 0f) {
				alpha = 0f;
			}
		} else {
			alpha += alphaSpeed;
			if (alpha > 1f) {
				alpha = 1f;
			}
			// Timer equals 1 only on the first active frame, so the voice plays once for each
			// activation.
			if (timer == 1) {
				// スキル名呼び音
				SoundController.Snc.PlayVoice(6);
			}
		}

		Display();
	}

	// 再描画
	private void Display() {
		transform.position = position;
		transform.localScale = scale;

		SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();

		// RGB at 0.55 darkens the sprite while alpha sets its fade.
		spriteRenderer.color = new Color(bright, bright, bright, alpha);
	}

	// 初期化
	public void Initialize() {
		position = new Vector2(0f, 0.6f);
		scale = new Vector2(1.2f, 1.2f);

		// 現在装備中の情報を読み込む
		ConfigPaddle configPaddle = CommonController.PaddleDefine[Preferences.InfoPlayer.Get_PaddleEquipped()];

		// 画像読み込み(全世界で共通の1ライン目アニメーションにする)
		Sprite sprite = CommonController.LoadSprite(string.Format("character{0:000}", configPaddle.Image), string.Format("character{0:000}{1:0}", configPaddle.Image, 1));

		// 変更
		SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
		spriteRenderer.sprite = sprite;

		Display();

		timer = 0;
	}
}
