/*
 * Left or right half of a barrier attached to an Invader. Initialize mirrors the sprite by side
 * and places it beside the invader. Update destroys it when the invader dies or goes inactive.
 * Once BarrierType is 0, the half slides outward and fades until it destroys itself.
 */
using UnityEngine;

//インベーダーを守るバリア（左右の半分ずつ）、スイッチで開いて消える
public class Barrier : MonoBehaviour
{
	private const float openSpeed = 0.02f;		//開く速度
	private const float alphaSpeed = 0.05f;		//消える速度

	private static Sprite[] sprites;

	private Invader invader;
	/// <summary>
	/// Also the sign of the x scale, so the left half is drawn mirrored.
	/// </summary>
	private int side;		//1:右 -1:左
	private int size;
	private float open;
	private bool breaking;
	private Color color = new Color(1f, 1f, 1f, 1f);

	void Awake()
	{
		sprites = Resources.LoadAll<Sprite>("Texture/barrier");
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

		if (!breaking)
		{
			if (!invader.CheckAlive() || !invader.gameObject.activeSelf)
			{
				Destroy(gameObject);
				return;
			}
			//バリアが解除された
			if (invader.BarrierType == 0)
			{
				breaking = true;
				SoundController.Snc.PlayOneShot("BarrierBreak");
			}
		}
		else
		{
			//左右に開きながら消える
			open += openSpeed / SceneGameController.GetSlowRatio();
			// At slow ratio 1, alpha drops from 1 to 0 in 20 frames, while the half moves out 0.02
			// per frame.
			color.a -= alphaSpeed / SceneGameController.GetSlowRatio();
			if (color.a <= 0f)
			{
				Destroy(gameObject);
				return;
			}
			ChangeColor(color);
		}
		Display();
	}

	//初期化
	public void Initialize(Invader invader, int type, int side, int size)
	{
		this.invader = invader;
		this.side = side;
		this.size = size;
		open = 0f;
		breaking = false;
		color = new Color(1f, 1f, 1f, 1f);
		ChangeSprite(type);
		ChangeColor(color);
		transform.localScale = new Vector2(side * size, size);
		// One above the invader, so the barrier covers it.
		renderer.sortingOrder = invader.renderer.sortingOrder + 1;
		Display();
	}

	//インベーダーの左右に配置
	private void Display()
	{
		Vector2 position = invader.transform.position;
		// Starts at the invader's half width for this size, then moves by open. For example, size
		// 2 puts the half one HitDefine.x out from the centre.
		position.x += side * (Invader.HitDefine.x * size / 2f + open);
		transform.position = position;
	}

	private void ChangeSprite(int pat)
	{
		SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
		spriteRenderer.sprite = sprites[pat];
	}

	private void ChangeColor(Color color)
	{
		SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
		spriteRenderer.color = color;
	}
}
