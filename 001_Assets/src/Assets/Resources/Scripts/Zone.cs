/*
 * Lowers the shield by the damage less the damage-down skill share, except while the bottom
 * barrier timer runs.
 */
using UnityEngine;

/// <summary>ゾーン（画面下の防衛ライン）</summary>
public class Zone : MonoBehaviour {

	/// <summary>ゾーンがダメージを受けてシールドが減る</summary>
	public static void GetDamage(float damage) {
		// 下部バリア中は受けない
		if (SceneGameController.RoundSkillBarrierTimer > 0f) {
			return;
		}
		SceneGameController.AddShield(-damage * (1f - SceneGameController.RoundSkillDamageDown));
	}
}
