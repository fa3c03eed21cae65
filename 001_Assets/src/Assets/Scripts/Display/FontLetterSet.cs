/*
 * Renders a string as one sprite GameObject per glyph under this object, supporting line feed
 * spacing, horizontal centering or right alignment, vertical centering and inline colour codes
 * made of '\a' plus a digit. InitializeFont must run before any text is built, because it fills
 * the static glyph index, width table and sprite array that every instance shares. Initialize
 * stores the layout and material, then calls Change, which calls Generate to destroy and rebuild
 * the letter objects. Each unpaused frame, Update re-tints every letter. The static helpers
 * measure, cut and wrap strings with the same width table, skipping colour codes.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class FontLetterSet : DisplayUnit
{
	private const float yOffsetAdjust = -3f;
	private const float heightBase = 0.25f;
	private string Message;
	private Vector2 Offset;
	private float Feed;
	private bool CenteringHorizontal;
	private bool CenteringVertical;
	private bool Right;
	/// <summary>
	/// Parallel to letterColorList: entry i there is the code colour of letterList[i], and Display
	/// relies on the two staying in step.
	/// </summary>
	private List<GameObject> letterList = new List<GameObject> ();
	private int SortingOrder;
	/// <summary>
	/// One material per material type, created lazily by Initialize and kept per instance.
	/// </summary>
	private Material[] material = new Material[CommonController.MaterialName.Length];
	private int MaterialType;
	private Texture2D texture;

	// 文字毎の色(色指定コード)
	private List<Color> letterColorList = new List<Color>();
	// 全文字を表示済み
	private bool complete;

	// フォントデータ:1行1文字(文字, タブ, 幅ピクセル)、行番号が画像の番号
	private const string fontData = "Font/fontletter";
	private const string fontTexture = "Texture/fontletter";
	private const float widthUnknown = 0.24f;
	private static Dictionary<char, int> fontIndex = new Dictionary<char, int>();
	private static Dictionary<char, float> fontWidth = new Dictionary<char, float>();
	private static Sprite[] sprites;

	// 色指定コード:'\a'の次の数字
	private const char colorCode = '\a';
	/// <summary>
	/// Indexed by the digit after '\a'; Generate starts every string at entry 7.
	/// </summary>
	private static Color[] colorTable = new Color[]{
		new Color(0f, 0f, 0f, 1f),
		new Color(1f, 0.25f, 0.25f, 1f),
		new Color(0.25f, 1f, 0.25f, 1f),
		new Color(1f, 1f, 0f, 1f),
		new Color(0.4f, 0.6f, 1f, 1f),
		new Color(0.7f, 0.7f, 0.7f, 1f),
		new Color(0f, 1f, 1f, 1f),
		new Color(1f, 1f, 1f, 1f),
		new Color(1f, 0.75f, 0f, 1f),
		new Color(1f, 0.5f, 0.8f, 1f)
	};

	public FontLetterSet ()
	{
	}

	void Awake()
	{
	}

	void Start()
	{
	}

	void Update()
	{
		if (CommonController.SystemPause) return;

		Display();
	}

	private void Display()
	{
		DisplayUnitDisplay();

		for (int i = 0; i < letterList.Count; i++)
		{
			// The stored code colour is multiplied by UnitColor, so changing UnitColor tints or
			// fades the text without losing the per-letter colours.
			letterList[i].GetComponent<SpriteRenderer>().color = letterColorList[i] * UnitColor;
		}
	}

	// フォントデータ読み込み
	public static void InitializeFont()
	{
		fontIndex.Clear();
		fontWidth.Clear();
		TextAsset textAsset = Resources.Load<TextAsset>(fontData);
		// A line's index is its sprite index, so a skipped short line still uses up a number; for
		// example, a width field of 24 becomes 0.24.
		string[] lines = textAsset.text.Split('\n');
		for (int i = 0; i < lines.Length; i++)
		{
			string line = lines[i].TrimEnd('\r');
			if (line.Length < 3) continue;
			fontIndex[line[0]] = i;
			fontWidth[line[0]] = int.Parse(line.Substring(2)) / 100f;
		}
		sprites = Resources.LoadAll<Sprite>(fontTexture);
	}

	public void Initialize(string str, Vector2 position, Vector2 scale, Color color, Vector2 offset, float feed, bool centeringHorizontal, bool centeringVertical, int sortingOrder, int materialType = 0)
	{
		Initialize(str, position, scale, color, offset, feed, centeringHorizontal, centeringVertical, false, sortingOrder, materialType);
	}

	public void Initialize(string str, Vector2 position, Vector2 scale, Color color, Vector2 offset, float feed, bool centeringHorizontal, bool centeringVertical, bool right, int sortingOrder, int materialType)
	{
		Position = position;
		PositionOffset = new Vector2(0f, 0f);
		Scale = scale;
		UnitColor = color;
		Enabled = true;

		Offset = offset;
		Feed = feed;
		CenteringHorizontal = centeringHorizontal;
		CenteringVertical = centeringVertical;
		Right = right;
		SortingOrder = sortingOrder;
		MaterialType = materialType;
		if (material[MaterialType] == null)
		{
			material[MaterialType] = new Material(Shader.Find(CommonController.MaterialName[MaterialType]));
		}

		// Clearing Message makes Change rebuild even when the same string is passed again.
		Message = null;
		Change(str);
		Display();
	}

	// 文字列の変更
	public void Change(string str)
	{
		// Skips the rebuild only when the string is unchanged and fully shown, so a partial reveal
		// made by Generate is redrawn in full.
		if (str == Message && complete) return;

		char target;
		int need;
		bool notConstant;
		Generate(str, 0, int.MaxValue, out target, out need, out notConstant);
	}

	// 先頭からcount番目までの文字を表示する
	// target:index番目の文字, need:全文字数, notConstant:index番目が行や色の変わり目
	public void Generate(string str, int index, int count, out char target, out int need, out bool notConstant)
	{
		foreach (GameObject letter in letterList)
		{
			Destroy(letter);
		}
		letterList.Clear();
		letterColorList.Clear();

		target = ' ';
		need = 0;
		notConstant = false;

		string[] lines = str.Split('\n');
		// Feed is divided by Scale.y so that line spacing is in parent units; a value of zero or
		// less falls back to heightBase.
		float feed = (Feed > 0f) ? Feed / Scale.y : heightBase;
		Vector2 letterPosition = new Vector2(Offset.x / Scale.x, Offset.y / Scale.y + yOffsetAdjust / 100f);
		if (CenteringVertical)
		{
			// Moves the first line up by half the block height; for example, 3 lines with feed
			// 0.25 start 0.25 higher.
			letterPosition.y += feed * (lines.Length - 1) / 2f;
		}

		Color color = colorTable[7];
		bool change = false;
		foreach (string line in lines)
		{
			float x = letterPosition.x;
			if (CenteringHorizontal)
			{
				x -= GetLineWidth(line) / 2f;
			}
			else if (Right)
			{
				x -= GetLineWidth(line);
			}

			for (int i = 0; i < line.Length; i++)
			{
				char letter = line[i];
				// A code uses two characters and an out-of-range digit leaves the colour unchanged
				// but still marks a change; a lone '\a' at the end of a line is treated as a
				// letter.
				if (letter == colorCode && i + 1 < line.Length)
				{
					int code = line[i + 1] - '0';
					if (code >= 0 && code < colorTable.Length) color = colorTable[code];
					change = true;
					i++;
					continue;
				}

				float width = GetLetterWidth(letter);
				// need counts every drawn position, including spaces and unknown characters, but
				// not colour codes or line breaks.
				if (need == index)
				{
					target = letter;
					notConstant = change;
				}
				// Characters up to position count inclusive get objects; spaces and characters
				// missing from the font only move x forward.
				if (need <= count && letter != ' ' && fontIndex.ContainsKey(letter))
				{
					GameObject letterObject = new GameObject("Letter");
					letterObject.transform.parent = transform;
					// x is the glyph's left edge, so the sprite is centred half its width to the
					// right.
					letterObject.transform.localPosition = new Vector2(x + width / 2f, letterPosition.y);
					letterObject.transform.localScale = new Vector3(1f, 1f, 1f);
					SpriteRenderer spriteRenderer = letterObject.AddComponent<SpriteRenderer>();
					spriteRenderer.sprite = sprites[fontIndex[letter]];
					spriteRenderer.material = material[MaterialType];
					spriteRenderer.sortingOrder = SortingOrder;
					spriteRenderer.color = color * UnitColor;
					spriteRenderer.enabled = Enabled;
					letterList.Add(letterObject);
					letterColorList.Add(color);
				}
				need++;
				change = false;
				x += width;
			}

			// Marks the first character of the next line as a change point.
			change = true;
			letterPosition.y -= feed;
		}

		Message = str;
		// With 5 characters, need ends at 5, so count 4 or more counts as complete.
		complete = count >= need - 1;
	}

	// 表示中の文字列の幅
	public float GetWidth()
	{
		return GetWidth(Message) * Scale.x;
	}

	// 文字列の幅(等倍)
	public static float GetWidth(string str)
	{
		float width = 0f;
		foreach (string line in str.Split('\n'))
		{
			width = Mathf.Max(width, GetLineWidth(line));
		}
		return width;
	}

	// 幅に収まるところで切る
	public static string CutByWidth(string str, float scale, float width)
	{
		// Returns the prefix before the first character that overflows; for example, with
		// 0.24-wide letters and a width of 0.5, the third letter reaches 0.72 and two characters
		// are kept.
		float total = 0f;
		for (int i = 0; i < str.Length; i++)
		{
			if (str[i] == colorCode)
			{
				i++;
				continue;
			}
			total += GetLetterWidth(str[i]) * scale;
			if (total > width)
			{
				return str.Substring(0, i);
			}
		}
		return str;
	}

	// 幅で改行を入れる(lineMax行を超える分は切る)
	public static string FormatByWidth(string str, float scale, float width, float lineMax)
	{
		string answer = string.Empty;
		float total = 0f;
		int line = 1;
		for (int i = 0; i < str.Length; i++)
		{
			char letter = str[i];
			if (letter == '\n')
			{
				// Text beyond lineMax lines is dropped.
				if (line >= lineMax) break;
				line++;
				total = 0f;
				answer += letter;
				continue;
			}
			if (letter == colorCode && i + 1 < str.Length)
			{
				answer += str.Substring(i, 2);
				i++;
				continue;
			}

			float letterWidth = GetLetterWidth(letter) * scale;
			// Breaks before the overflowing letter rather than at word boundaries; the letter then
			// starts the new line even if it alone is wider than width.
			if (total + letterWidth > width)
			{
				if (line >= lineMax) break;
				line++;
				total = 0f;
				answer += '\n';
			}
			answer += letter;
			total += letterWidth;
		}
		return answer;
	}

	private static float GetLineWidth(string line)
	{
		float width = 0f;
		for (int i = 0; i < line.Length; i++)
		{
			if (line[i] == colorCode)
			{
				i++;
				continue;
			}
			width += GetLetterWidth(line[i]);
		}
		return width;
	}

	private static float GetLetterWidth(char letter)
	{
		float width;
		// Characters not in the font table are measured as widthUnknown.
		if (fontWidth.TryGetValue(letter, out width)) return width;
		return widthUnknown;
	}

	public override void SetRendererEnabled()
	{
		foreach (GameObject letter in letterList)
		{
			// Keeps every letter's renderer in step with Enabled.
			letter.renderer.enabled = Enabled;
		}
	}

	public override void AddSortingOrder(int sortingOrderOffset)
	{
		SortingOrder += sortingOrderOffset;
		base.AddSortingOrder(sortingOrderOffset);
	}

	public override void AdjustSortingOrder(int sortingOrderBase)
	{
		// Keeps the value below 1000 and rebases it; for example, 2015 with base 3000 becomes
		// 3015.
		SortingOrder = (SortingOrder % 1000) + sortingOrderBase;
		base.AdjustSortingOrder(sortingOrderBase);
	}

	public override void Finish()
	{
		// Destroying the parent object also removes all of its letter children.
		Destroy(gameObject);
	}
}
