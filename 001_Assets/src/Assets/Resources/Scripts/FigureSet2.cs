/*
 * Draws a number as a row of digit sprites that counts toward a target value. Instances come from
 * a static pool kept across scene loads, or are created outside it; Finish returns or destroys
 * each one according to the pooled flag. Initialize sets font, format and material. Each unpaused
 * Update then moves the shown value toward the target, formats it, re-lays the Figure children
 * only when the text changes, and lets DisplayUnitDisplay place and colour the unit.
 */
using UnityEngine;
using System.Collections.Generic;

public class FigureSet2 : DisplayUnit
{
	private const int poolCount = 30;
	private static GameObject prefab;
	private static List<FigureSet2> poolFree = new List<FigureSet2>();
	private static List<FigureSet2> poolBusy = new List<FigureSet2>();

	// フォントの画像に並んでいる文字
	private const string fontLetter = "0123456789,/:%+";

	// フォント毎の画像と文字幅
	private static string[] textureTable = new string[]{
		"Texture/guifigure",
		"TextureParts/number_gm02",
		"TextureParts/number_titlestage",
		"Texture/guifigure",
		"Texture/guifigure",
		"Texture/number_ability",
		"Texture/guifigure",
		"Texture/number_crystal",
		"Texture/gamefigure",
		"Texture/gamefigure",
		"Texture/guifigure",
		"TextureParts/number_ngacha",
		"TextureParts/number_pgacha",
		"TextureParts/number_gm01",
		"Texture/combofig",
		"Texture/combofig",
		"Texture/gamefigure",
		"Texture/number_exp",
		"Texture/number_crystal",
		"Texture/number_ability",
		"Texture/number_lv",
		"Texture/number_lv",
		"Texture/guifigure",
		"Texture/guifigure",
		"Texture/guifigure",
		"Texture/guifigure",
		"Texture/guifigure",
		"Texture/guifigure",
		"Texture/guifigure",
		"Texture/number_crystal",
		"Texture/guifigure",
		"TextureParts/number_gm02",
		"Texture/guifigure"
	};

	/// <summary>
	/// Horizontal advance per character for each font index, paired with textureTable at the same
	/// index. Both tables hold 33 entries, so font must be 0 to 32.
	/// </summary>
	private static float[] widthTable = new float[]{
		0.14f, 0.14f, 0.35f, 0.21f, 0.21f, 0.15f, 0.24f, 0.15f, 0.21f, 0.14f,
		0.14f, 0.21f, 0.21f, 0.21f, 0.25f, 0.18f, 0.14f, 0.09f, 0.12f, 0.12f,
		0.12f, 0.14f, 0.14f, 0.14f, 0.14f, 0.14f, 0.18f, 0.14f, 0.14f, 0.14f,
		0.12f, 0.10f, 0.14f
	};

	public GameObject FigurePrefab;
	public bool EnabledFigure;
	private long value;
	private long valueDisp;
	private long valueMax;
	private long valueDispStep;
	private long valueBase;
	private int font;
	private string format;
	private bool centering;
	private bool right;
	private int sortingOrder;
	private Material material;
	private bool pooled;
	private string text;
	private int used;
	/// <summary>
	/// Only grows. Figures past used stay as children and are hidden by SetRendererEnabled.
	/// </summary>
	private List<Figure> figureList = new List<Figure>();

	private void Awake()
	{
	}

	private void Start()
	{
	}

	private void Update()
	{
		if(CommonController.SystemPause) {
			return;
		}

		UpdateFigure();
		DisplayUnitDisplay();
	}

	public static void InitializePool()
	{
		poolFree.Clear();
		poolBusy.Clear();
		// Clearing the lists drops references to earlier instances without destroying them. Call
		// this before the first Request so prefab is loaded.
		prefab = (GameObject)Resources.Load("Prefab/FigureSet2Prefab");
		for(int i = 0; i < poolCount; i ++) {
			InitializePoolOne();
		}
	}

	public static void InitializePoolOne()
	{
		GameObject gameObject = (GameObject)Instantiate(prefab);
		FigureSet2 figureSet2 = gameObject.GetComponent<FigureSet2>();
		figureSet2.gameObject.SetActive(false);
		poolFree.Add(figureSet2);
		DontDestroyOnLoad(gameObject);
	}

	public static FigureSet2 Request()
	{
		// An empty free list grows the pool by one, so Request never runs out.
		if(poolFree.Count == 0) {
			InitializePoolOne();
		}
		FigureSet2 figureSet2 = poolFree[0];
		poolFree.Remove(figureSet2);
		figureSet2.gameObject.SetActive(true);
		poolBusy.Add(figureSet2);
		return figureSet2;
	}

	public static void Release(FigureSet2 figureSet2)
	{
		poolBusy.Remove(figureSet2);
		figureSet2.gameObject.SetActive(false);
		poolFree.Add(figureSet2);
	}

	public static void ReleaseAll()
	{
		int total = poolBusy.Count;
		for(int i = 0; i < total; i ++) {
			// Always takes index 0 because Release removes that entry from poolBusy. The count is
			// read first since the list shrinks on each pass.
			Release(poolBusy[0]);
		}
	}

	public void Initialize(long value, long valueMax, long valueDispStep, long valueBase, int font, string format, bool centering, Vector2 position, int sortingOrder, int materialType, bool pooled)
	{
		Initialize(value, valueMax, valueDispStep, valueBase, font, format, centering, false, position, sortingOrder, materialType, pooled);
	}

	// pooled: プールから取得した時はtrue(Finishでプールに戻す)
	public void Initialize(long value, long valueMax, long valueDispStep, long valueBase, int font, string format, bool centering, bool right, Vector2 position, int sortingOrder, int materialType, bool pooled)
	{
		Position = position;
		PositionOffset = new Vector2(0f, 0f);
		Scale = new Vector2(1f, 1f);
		UnitColor = new Color(1f, 1f, 1f, 1f);
		Enabled = true;
		EnabledFigure = true;

		// Target and shown value start equal, so a new unit shows its value at once without
		// counting.
		this.value = this.valueDisp = value;
		this.valueMax = valueMax;
		this.valueDispStep = valueDispStep;
		this.valueBase = valueBase;
		this.font = font;
		this.format = format;
		this.centering = centering;
		this.right = right;
		this.sortingOrder = sortingOrder;
		this.pooled = pooled;
		// A new material is made on each Initialize and given to every existing figure. Figures
		// created later in UpdateFigure take the same field.
		material = new Material(Shader.Find(CommonController.MaterialName[materialType]));

		foreach(Figure figure in figureList) {
			figure.Initialize(textureTable[font]);
			figure.renderer.sortingOrder = sortingOrder;
			figure.GetComponent<SpriteRenderer>().material = material;
		}
		// Resetting text forces the next UpdateFigure to re-lay every figure, since a formatted
		// string never equals null.
		text = null;
		UpdateFigure();
		DisplayUnitDisplay();
	}

	public override void Finish()
	{
		if(pooled) {
			Release(this);
		} else {
			Destroy(gameObject);
		}
	}

	public override void SetRendererEnabled()
	{
		for(int i = 0; i < figureList.Count; i ++) {
			figureList[i].renderer.enabled = Enabled && EnabledFigure && i < used;
		}
	}

	public override void AddSortingOrder(int sortingOrderOffset)
	{
		sortingOrder += sortingOrderOffset;
		base.AddSortingOrder(sortingOrderOffset);
	}

	public override void AdjustSortingOrder(int sortingOrderBase)
	{
		// Keeps the last three digits and swaps the base. For example, 2105 with base 3000 becomes
		// 3105. The stored value is adjusted too, so figures made later match their siblings.
		sortingOrder = (sortingOrder % 1000) + sortingOrderBase;
		base.AdjustSortingOrder(sortingOrderBase);
	}

	// 表示値を目標値へ近づけて数字を並べる
	private void UpdateFigure()
	{
		// The shown value moves at most valueDispStep per frame. With value 100, shown 40 and step
		// 25, the difference of 60 is clamped to 25, so the display reads 65, then 90, then 100.
		long difference = value - valueDisp;
		if(valueDispStep <= 0) {
			// 歩幅が無ければすぐに表示
		} else if(difference > valueDispStep) {
			difference = valueDispStep;
		} else if(difference < -valueDispStep) {
			difference = -valueDispStep;
		}
		valueDisp += difference;

		// Argument 0 is the shown value capped at valueMax, and argument 1 is valueBase.
		string textNew = string.Format(format, valueDisp > valueMax ? valueMax : valueDisp, valueBase);
		if(textNew == text) {
			return;
		}
		text = textNew;

		float step = widthTable[font];
		// Each character is centred in a slot of width step. With step 0.14 and text "123",
		// centering starts at 0.07 − 0.21 = −0.14, so the row spans −0.21 to 0.21. Right alignment
		// makes the row end at x = 0.
		Vector2 figurePosition = new Vector2(step / 2f, 0f);
		if(centering) {
			figurePosition.x -= text.Length * step / 2f;
		} else if(right) {
			figurePosition.x -= text.Length * step;
		}
		used = 0;
		foreach(char letter in text) {
			// The index in fontLetter is the sprite number. A character not in it, such as a minus
			// sign, uses no figure but still advances the position by one step.
			int part = fontLetter.IndexOf(letter);
			if(part >= 0) {
				if(used == figureList.Count) {
					GameObject gameObject = (GameObject)Instantiate(FigurePrefab);
					gameObject.transform.parent = transform;
					gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
					gameObject.renderer.sortingOrder = sortingOrder;
					gameObject.GetComponent<SpriteRenderer>().material = material;
					Figure figure = gameObject.GetComponent<Figure>();
					figure.Initialize(textureTable[font]);
					figureList.Add(figure);
				}
				figureList[used].transform.localPosition = figurePosition;
				figureList[used].ChangeSprite(part);
				used ++;
			}
			figurePosition.x += step;
		}
		SetRendererEnabled();
	}

	public float GetWidth()
	{
		// Counts every character of the last formatted text, including those drawn as gaps.
		return text.Length * widthTable[font] * Scale.x;
	}

	public void Set(long value)
	{
		// Changes only the target. Update then counts the display toward it.
		this.value = value;
	}

	public void Set(long value, long valueDispStep)
	{
		this.value = value;
		this.valueDispStep = valueDispStep;
	}

	public void SetDirect(long value)
	{
		// Jumps the display straight to the value. The text is rebuilt on the next Update.
		this.value = this.valueDisp = value;
	}

	public void SetWithBase(long value, long valueBase)
	{
		this.value = this.valueDisp = value;
		this.valueBase = valueBase;
	}

	public void SetColor(Color color)
	{
		UnitColor = color;
	}

	public void SetEnabledFigure(bool enabled)
	{
		EnabledFigure = enabled;
		SetRendererEnabled();
	}
}
