/*
 * Draws a fleet invader's front part as a separate sprite. Each unpaused frame it copies its
 * invader's position, rotation and alpha, and it destroys itself once that invader is no longer
 * strictly alive or is inactive. Initialize must run before the first Update, because Update reads
 * the invader it sets.
 */
using UnityEngine;

//艦隊インベーダーの前面パーツ
public class FleetParts : MonoBehaviour
{
	/// <summary>
	/// Shared by every instance and reloaded by each Awake; the sprite shown is picked by
	/// SpriteStart() plus the pattern.
	/// </summary>
	private static Sprite[] sprites;

	private Invader invader;
	private Color color = new Color();

	void Awake()
	{
		sprites = Resources.LoadAll<Sprite>("Texture/invader_special3");
	}

	void Start()
	{
	}

	void Update()
	{
		if (CommonController.SystemPause || SceneGameController.GamePause)
		{
			return;
		}

		//インベーダーが生存している間は追従する（回避の動きも一緒）
		if (invader.CheckAliveStrict() && invader.gameObject.activeSelf)
		{
			transform.position = invader.transform.position;
			transform.eulerAngles = invader.transform.eulerAngles;
			// Only alpha follows the invader; the RGB values stay as passed to Initialize.
			color.a = invader.SpriteColor.a;
			ChangeColor(color);
		}
		else
		{
			Destroy(gameObject);
		}
	}

	//初期化
	public void Initialize(Invader invader, int pattern, Color color, Vector2 scale, int sortingOrder)
	{
		this.invader = invader;
		transform.position = invader.transform.position;
		transform.eulerAngles = invader.transform.eulerAngles;
		ChangeSprite(pattern);
		this.color = color;
		ChangeColor(color);
		transform.localScale = scale;
		renderer.sortingOrder = sortingOrder;
		Shadow.GenerateShadow(gameObject);
	}

	//画像の変更
	private void ChangeSprite(int pat)
	{
		SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
		// Example: with the base start of 21 and pattern 2, sprite 23 is used.
		spriteRenderer.sprite = sprites[SpriteStart() + pat];
	}

	//パーツの画像の先頭番号
	protected virtual int SpriteStart()
	{
		return 21;
	}

	//画像の色変更
	private void ChangeColor(Color color)
	{
		SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
		spriteRenderer.color = color;
	}
}
