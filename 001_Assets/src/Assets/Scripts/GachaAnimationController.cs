/*
 * Plays the capsule animation for a gacha result. Awake shows the normal capsule when the static
 * gacha_type is 0 and the premium one otherwise. Update counts calls, not seconds. On the 90th
 * call it swaps in the character sprite. It sets the static Completed flag on the 150th call, or
 * earlier on a mouse release after call 90.
 */
using UnityEngine;

// ガチャの演出(カプセルが開いてキャラクターが出る。終わるかタップでCompleted)
public class GachaAnimationController : MonoBehaviour {
	public static int character_id;
	public static int character_rank;
	public static int gacha_type;
	public static bool Completed;

	private const int openTime = 90;
	private const int appearTime = 150;
	private int timer;

	void Awake () {
		timer = 0;
		SpriteRenderer sr = GetComponent<SpriteRenderer> ();
		sr.sprite = CommonController.LoadSprite (gacha_type == 0 ? "gachaad_normal" : "gachaad_premium");
	}

	void Update () {
		timer++;
		if (timer == openTime) {
			// キャラクター登場(ランクはGachaResultで表示)
			SpriteRenderer sr = GetComponent<SpriteRenderer> ();
			sr.sprite = CommonController.LoadSprite (string.Format ("character{0:000}", character_id), string.Format ("character{0:000}{1:0}", character_id, 1));
		}
		if (timer >= appearTime || (timer > openTime && Input.GetMouseButtonUp (0))) {
			Completed = true;
		}
	}
}
