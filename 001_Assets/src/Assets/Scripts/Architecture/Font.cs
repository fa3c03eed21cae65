using UnityEngine;

/// <summary>
/// Printの1文字.
/// </summary>
public class Font : MonoBehaviour
{
	/// <summary>
	/// 文字の画像.
	/// </summary>
	private Sprite[] sprites;

	/// <summary>
	/// 初期化.
	/// </summary>
	public void Initialize(string texture)
	{
		sprites = Resources.LoadAll<Sprite>(texture);
	}

	/// <summary>
	/// 文字の変更.
	/// </summary>
	public void ChangeSprite(int pat)
	{
		SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
		spriteRenderer.sprite = sprites[pat];
	}

	/// <summary>
	/// 文字と色の変更.
	/// </summary>
	public void ChangeSprite(int pat, float r, float g, float b, float a)
	{
		SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
		spriteRenderer.sprite = sprites[pat];
		spriteRenderer.color = new Color(r, g, b, a);
	}
}
