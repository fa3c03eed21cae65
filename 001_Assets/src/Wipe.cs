/*
 * Loads wipe sprite number wipeType and hides it. Set places the sprite, tints it black at the
 * given alpha and shows it, dividing the size by 1.28, so a size of 2.56 gives a scale of 2.
 */
using UnityEngine;

// チュートリアルのワイプ(注目箇所以外を暗くする)
public class Wipe : MonoBehaviour
{
	private const float textureSize = 1.28f;

	public void Initialize(int wipeType)
	{
		SpriteRenderer sr = GetComponent<SpriteRenderer>();
		sr.sprite = Resources.Load<Sprite>("Texture/wipe" + wipeType);
		renderer.enabled = false;
	}

	// 位置・大きさ・濃さの設定
	public void Set(Vector2 position, Vector2 size, float alpha)
	{
		transform.position = position;
		transform.localScale = new Vector2(size.x / textureSize, size.y / textureSize);
		GetComponent<SpriteRenderer>().color = new Color(0f, 0f, 0f, alpha);
		renderer.enabled = true;
	}
}
