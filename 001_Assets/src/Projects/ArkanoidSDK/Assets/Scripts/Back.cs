/*
 * Each unpaused frame, places the background at x 0 and at the round's scroll height.
 */
using UnityEngine;

// ラウンドの背景(スクロールに追従する)
public class Back : MonoBehaviour {

	void Update () {
		if (CommonController.SystemPause || SceneGameController.GamePause) {
			return;
		}

		transform.position = new Vector2(0f, SceneGameController.RoundScrollPosition);
	}
}
