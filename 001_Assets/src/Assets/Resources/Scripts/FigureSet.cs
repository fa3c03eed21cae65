/*
 * Draws a number as a row of digit sprites with a separator after every three digits, and eases
 * the shown value toward its target. The type selects a row in fontTable, holding the digit count,
 * the per-slot steps and the largest change per frame, and a sprite sheet in textureTable.
 * Initialize builds one Figure per slot, laid out from the ones digit by the step vectors. Update
 * then moves valueDisp toward value and redraws each slot. Set changes the target gradually, while
 * SetDirect jumps to it.
 */
using UnityEngine;
using System.Collections.Generic;

public class FigureSet : DisplayUnit
{
	public const int TypeScoreBonus = 0;
	public const int TypeScore = 1;
	public const int TypeCoin = 2;
	public const int TypeCrystal = 3;
	public const int TypeLevel = 4;
	public const int TypeExp = 5;
	public const int TypeRankingTime = 6;
	public const int TypeRankingScore = 7;
	public const int TypeRankingRank = 8;
	public const int TypeSetUpPrice = 9;
	public const int TypeHeadLine = 10;
	public const int TypeNormalGacha = 11;
	public const int TypePremiumGacha = 12;
	public const int TypeGlobalMenu = 13;
	public const int TypeGlobalMenuEnergy = 14;
	private const int digitMax = 20;
	public GameObject FigurePrefab;
	private int type;
	private int digit;
	private int count;
	private Vector2 step;
	private Vector2 stepBeforeComma;
	private Vector2 stepAfterComma;
	private float value;
	private float valueDisp;
	private float valueDispStep;
	private int sortingOrder;
	private bool centering;
	private List<Figure> figureList = new List<Figure>();
	/// <summary>
	/// Slot objects indexed from the ones digit; slots 3, 7, 11 and so on are separators.
	/// </summary>
	private Figure[] figure = new Figure[digitMax];

	/// <summary>
	/// Columns: 0 is the digit count, or -1 to size the row to the value; 1-2 is the step between
	/// digits; 3-4 is the step into a separator slot; 5-6 is the step out of one; 7 is the largest
	/// change in the displayed value per frame.
	/// </summary>
	private static float[,] fontTable = new float[,]{
		{-1f, -0.21f, 0f, -0.13f, 0f, -0.12f, 0f, 999999.0f},
		{9f, -0.21f, 0f, -0.13f, 0f, -0.12f, 0f, 999999.0f},
		{6f, -0.24f, -0.03f, -0.15f, -0.02f, -0.13f, -0.01f, 37.0f},
		{6f, -0.24f, 0.03f, -0.15f, 0.02f, -0.13f, 0.01f, 1.0f},
		{2f, -0.25f, 0f, -0.15f, 0f, -0.14f, 0f, 1.0f},
		{2f, -0.14f, 0f, -0.09f, 0f, -0.08f, 0f, 1.0f},
		{2f, -0.21f, 0f, -0.13f, 0f, -0.12f, 0f, 99.0f},
		{9f, -0.21f, 0f, -0.13f, 0f, -0.12f, 0f, 1000000000.0f},
		{3f, -0.21f, 0f, -0.13f, 0f, -0.12f, 0f, 999f},
		{4f, -0.14f, 0f, -0.09f, 0f, -0.08f, 0f, 9999.0f},
		{-1f, -0.35f, 0f, -0.18f, 0f, -0.17f, 0f, 9999.0f},
		{-1f, -0.21f, 0f, -0.13f, 0f, -0.12f, 0f, 9999.0f},
		{-1f, -0.21f, 0f, -0.13f, 0f, -0.12f, 0f, 9999.0f},
		{-1f, -0.21f, 0f, -0.13f, 0f, -0.12f, 0f, 9999.0f},
		{-1f, -0.14f, 0f, -0.09f, 0f, -0.08f, 0f, 9999.0f}
	};

	private static string[] textureTable = new string[]{
		"Texture/gamefigure",
		"Texture/guifigure",
		"Texture/number_ability",
		"Texture/number_crystal",
		"Texture/number_lv",
		"Texture/number_exp",
		"Texture/guifigure",
		"Texture/guifigure",
		"Texture/guifigure",
		"Texture/number_exp",
		"TextureParts/number_titlestage",
		"TextureParts/number_ngacha",
		"TextureParts/number_pgacha",
		"TextureParts/number_gm01",
		"TextureParts/number_gm02"
	};

	private void Awake()
	{
	}

	private void Start () 
	{
	}
	
	private void Update ()
	{
		if(CommonController.SystemPause) {
			return;
		}
		
		UpdateFigure();
		DisplayUnitDisplay();
	}

	public void Initialize(int type, long value)
	{
		Initialize(type, value, new Vector2(0f, 0f), 8888, 0);
	}

	public void Initialize(int type, long value, Vector2 position, int sortingOrder, int materialType)
	{
		Position = position;
		PositionOffset = new Vector2(0f, 0f);
		Scale = new Vector2(1f, 1f);
		UnitColor = new Color(1f, 1f, 1f, 1f);
		Enabled = true;
		
		this.type = type;
		this.value = this.valueDisp = value;
		// A fixed digit count gets separator slots added, so 9 digits give 9 + 8 / 3 = 11 slots.
		// With -1, the slot count is the length of the value formatted with group separators:
		// "12,345" gives 6, and the row is centred.
		digit = (int)fontTable[type, 0];
		if(digit == -1) {
			count = value.ToString("#,0").Length;
			centering = true;
		} else {
			count = digit + (digit - 1) / 3;
			centering = false;
		}
		step = new Vector2(fontTable[type, 1], fontTable[type, 2]);
		stepBeforeComma = new Vector2(fontTable[type, 3], fontTable[type, 4]);
		stepAfterComma = new Vector2(fontTable[type, 5], fontTable[type, 6]);
		valueDispStep = fontTable[type, 7];
		this.sortingOrder = sortingOrder;

		// Layout starts half a step from the origin, and a centred row is shifted by half of its
		// total width.
		Vector2 figurePosition = new Vector2(step.x / 2f, 0f);
		if(centering) {
			figurePosition.x += GetWidth() / 2f;
		}
		for(int i = 0; i < count; i ++) {
			GameObject gameObject = (GameObject)Instantiate(FigurePrefab);
			gameObject.transform.parent = transform;
			gameObject.transform.position = figurePosition;
			// A negative sortingOrder keeps the prefab's own order.
			if(sortingOrder >= 0) {
				gameObject.renderer.sortingOrder = sortingOrder;
			}
			SpriteRenderer spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
			// Each slot gets its own new material, built from the shader named by
			// CommonController.MaterialName[materialType].
			spriteRenderer.material = new Material(Shader.Find(CommonController.MaterialName[materialType]));
			figure[i] = gameObject.GetComponent<Figure>();
			figureList.Add(figure[i]);
			figure[i].Initialize(textureTable[type]);
			if(i % 4 == 2) {
				figurePosition += stepBeforeComma;
			} else if(i % 4 == 3) {
				figurePosition += stepAfterComma;
			} else {
				figurePosition += step;
			}
		}
		UpdateFigure();
		DisplayUnitDisplay();
	}

	/// <summary>
	/// Destroys each slot object and then the set itself; the slots were instantiated here and were
	/// not taken from the Figure pool.
	/// </summary>
	public override void Finish()
	{
		foreach(Figure figure in figureList) {
			Destroy(figure.gameObject);
		}
		Destroy(gameObject);
	}

	public override void SetRendererEnabled()
	{
		for(int i = 0; i < count; i ++) {
			figure[i].renderer.enabled = Enabled;
		}
	}

	public void UpdateFigure()
	{
		// The displayed value moves by at most valueDispStep per unpaused frame. With a step of 37
		// and a gap of 100, it shows 37, then 74, then 100.
		float difference = value - valueDisp;
		if(difference > valueDispStep) {
			difference = valueDispStep;
		} else if(difference < -valueDispStep) {
			difference = -valueDispStep;
		}
		valueDisp += difference;

		float number = valueDisp;
		for(int i = 0; i < count; i ++) {
			// Digits are peeled off from the ones place. For 1234, slots 0 to 2 get 4, 3 and 2,
			// slot 3 gets the separator and slot 4 gets 1. Slot 5 then sees a number of 0.1234 and
			// is hidden. Slot 0 always shows, so zero is drawn as a single "0".
			if(i > 0 && number < 1f) {
				figure[i].renderer.enabled = false;
			} else {
				figure[i].renderer.enabled = Enabled;
				SpriteRenderer spriteRenderer = figure[i].GetComponent<SpriteRenderer>();
				spriteRenderer.color = UnitColor;
				int part;
				if(i % 4 == 3) {
					// Separator slots use sprite index 10, the value of TypeHeadLine, and leave
					// number unchanged.
					part = FigureSet.TypeHeadLine;
				} else {
					part = (int)(number % 10f);
					number /= 10f;
				}
				figure[i].ChangeSprite(part);
			}
		}
	}

	/// <summary>
	/// Adds up the step width of every slot, counting a separator slot as its two comma steps
	/// combined. The result is used to centre rows that are sized to the value.
	/// </summary>
	public float GetWidth()
	{
		float width = 0f;
		for(int i = 0; i < count; i ++) {
			if(i % 4 == 3) {
				width += Mathf.Abs(stepBeforeComma.x + stepAfterComma.x);
			} else {
				width += Mathf.Abs(step.x);
			}
		}
		return width;
	}

	public void Set(float value)
	{
		// Only the target changes here; UpdateFigure closes the gap over later frames.
		this.value = value;
	}

	public void SetDirect(float value)
	{
		this.value = this.valueDisp = value;
	}
}
