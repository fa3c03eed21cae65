/*
 * Shows one glyph from the Font sprite sheet at a given position, scale and colour, and destroys
 * itself once its parent object is gone.
 */
using UnityEngine;

public class Letter : MonoBehaviour
{
	private static Sprite[] sprites;

	private GameObject parent;

	// Use this for initialization
	void Awake()
	{
		sprites = Resources.LoadAll<Sprite>("Texture/Font");
	}
	
	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
		if (parent == null) {
			Destroy(gameObject);
		}
	}

	public void Initialize(GameObject parent, Vector2 position, Vector2 scale, Color color, int pat)
	{
		this.parent = parent;

		transform.position = position;
		transform.localScale = scale;

		SpriteRenderer	spriteRenderer;

		spriteRenderer = GetComponent<SpriteRenderer>();

		// Colour channels are halved with alpha kept, here and in SetColor; e.g. white shows as
		// (0.5, 0.5, 0.5).
		color.r /= 2f;
		color.g /= 2f;
		color.b /= 2f;
		
		spriteRenderer.color = color;
		spriteRenderer.sprite = sprites[pat];
	}

	public void SetColor(Color color)
	{
		SpriteRenderer	spriteRenderer;
		
		spriteRenderer = GetComponent<SpriteRenderer>();

		color.r /= 2f;
		color.g /= 2f;
		color.b /= 2f;

		spriteRenderer.color = color;
	}
}
