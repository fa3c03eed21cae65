/*
 * Overlays a sprite on an Invader, copying the invader's position, rotation and alpha on every
 * unpaused frame. It destroys itself once the invader is gone or no longer strictly alive.
 */
using UnityEngine;

public class EyeParts : MonoBehaviour
{
	private static Sprite[] sprites;
	private Invader invader;
	private Color color = new Color();

	private void Awake()
	{
		sprites = Resources.LoadAll<Sprite>("Texture/eyeparts");
	}

	private void Start () 
	{
	}
	
	private void Update ()
	{
		if(CommonController.SystemPause || SceneGameController.GamePause) {
			return;
		}
		
		if(invader != null && invader.CheckAliveStrict()) {
			transform.position = invader.transform.position;
			transform.eulerAngles = invader.transform.eulerAngles;
			// Only alpha follows the invader; red, green and blue stay as given to Initialize, or
			// as darkened by Death.
			color.a = invader.SpriteColor.a;
			ChangeColor(color);
		} else {
			Destroy(gameObject);
		}
	}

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

	public void ChangeSprite(int pat)
	{
		SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
		spriteRenderer.sprite = sprites[pat];
	}

	public void ChangeColor(Color color)
	{
		SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
		spriteRenderer.color = color;
	}

	public void Death()
	{
		// Cuts each colour channel to a quarter, forces full opacity and lowers the sorting order
		// by 2, so the part is drawn further back.
		color.r /= 4f;
		color.g /= 4f;
		color.b /= 4f;
		color.a = 1f;
		ChangeColor(color);
		renderer.sortingOrder = renderer.sortingOrder - 2;
	}
}
