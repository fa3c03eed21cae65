/*
 * Displays a rank badge sprite taken from the character_rank sprite sheet. Initialize places it,
 * creates a material from the shader named in MaterialName[materialType] and picks the sprite at
 * index rank; Change swaps only the sprite. Update redraws it each frame unless the system is
 * paused.
 */
using UnityEngine;

public class PaddleRankIcon : DisplayUnit
{
	public bool EnabledUnit;

	// Use this for initialization
	void Awake()
	{
	}
	
	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
		// システムポーズ中は止める
		if (CommonController.SystemPause) {
			
			return;
		}
		Display();
	}
	
	private void Display()
	{
		DisplayUnitDisplay();
	}

	public void Initialize(int rank, Vector2 position, Vector2 scale, int sortingOrder, int materialType)
	{
		Position = position;
		Scale = scale;
		renderer.sortingOrder = sortingOrder;
		SpriteRenderer sr = GetComponent<SpriteRenderer>();
		sr.material = new Material(Shader.Find(CommonController.MaterialName[materialType]));
		
		Sprite[] sprites = Resources.LoadAll<Sprite>("TextureParts/character_rank");
		sr.sprite = sprites[rank];

		EnabledUnit = true;
		Display();
	}
	
	public void Change(int rank)
	{
		SpriteRenderer sr = GetComponent<SpriteRenderer>();
		Sprite[] sprites = Resources.LoadAll<Sprite>("TextureParts/character_rank");
		sr.sprite = sprites[rank];
	}
	
	public override void SetRendererEnabled()
	{
		// The renderer shows only when both the base Enabled flag and EnabledUnit are true;
		// Initialize sets EnabledUnit.
		renderer.enabled = Enabled && EnabledUnit;
	}

	public override void Finish()
	{
		Destroy(gameObject);
	}
}
