/*
 * Builds a grid of Font prefab instances, one per character cell, and draws text into it by
 * choosing each cell's sprite. Initialize must run first: it creates the width × height cells,
 * which Clear and Out then reuse, and marks every cell as a space (32) in fontPat. Out maps each
 * character code c to sprite index c − 32, and Clear resets every cell to sprite 0.
 */
using UnityEngine;

public class Print : MonoBehaviour
{
	/// <summary>
	/// フォントの横サイズ.
	/// </summary>
	private float fontWidth = 0.16f;
	
	/// <summary>
	/// フォントの縦サイズ.
	/// </summary>
	private float fontHeight = 0.16f;
	
	/// <summary>
	/// テクスチャー名.
	/// </summary>
	private string texture;
	
	/// <summary>
	/// 表示基軸のｘ座標.
	/// </summary>
	private float x;
	
	/// <summary>
	/// 表示基軸のｙ座標.
	/// </summary>
	private float y;
	
	/// <summary>
	/// 表示する横幅の文字数.
	/// </summary>
	private float width;
	
	/// <summary>
	/// 表示する縦幅の文字数.
	/// </summary>
	private float height;
	
	/// <summary>
	/// 表示スケール.
	/// </summary>
	private float scale;

	/// <summary>
	/// 文字情報配列.
	/// </summary>
	private int[,] fontPat = new int[40, 60];
	
	/// <summary>
	/// フォント配列.
	/// </summary>
	private Font[,] fontIndex = new Font[40, 60];
	
	/// <summary>
	/// 横サイズ.
	/// </summary>
	private const int widthMax = 40;
	
	/// <summary>
	/// 縦サイズ.
	/// </summary>
	private const int heightMax = 60;
	
	/// <summary>
	/// フォントの配置に使用するプレハブ.
	/// </summary>
	public GameObject FontPrefab;

	/// <summary>
	/// 作成時に呼び出される.
	/// </summary>
	void Awake()
	{
	}
	
	/// <summary>
	/// 開始前に呼び出される.
	/// </summary>
	void Start()
	{
	}
	
	/// <summary>
	/// 毎フレーム実行される.
	/// </summary>
	void Update()
	{
	}
	
	public void Initialize(string texture, float fontWidth, float fontHeight, float x, float y, int width, int height, float scale)
	{
		// Default colour is opaque white (1, 1, 1, 1).
		Initialize(texture, fontWidth, fontHeight, x, y, width, height, scale, 1f, 1f, 1f, 1f);
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	public void Initialize(string texture, float fontWidth, float fontHeight, float x, float y, int width, int height, float scale, float r, float g, float b, float a)
	{
		this.texture = texture;
		this.fontWidth = fontWidth;
		this.fontHeight = fontHeight;
		this.x = x;
		this.y = y;
		this.width = width;
		this.height = height;
		this.scale = scale;
		
		// Cell positions are centres, so the first row sits half a cell below y; for example, y =
		// 0, fontHeight 0.16 and scale 1 give dy = -0.08.
		float dy = y - fontHeight / 2 * scale;
		
		for(int py = 0; py < height; py++)
		{
			// Resets to the left edge for each row, half a cell right of x.
			float dx = x + fontWidth / 2 * scale;
			
			for(int px = 0; px < width; px++)
			{
				// 32 is a space, matching sprite index 0 (32 − 32) set below.
				fontPat[px, py] = 32;
				
				GameObject temp = (GameObject)Instantiate(FontPrefab);
				temp.transform.position = new Vector2(dx, dy);
				temp.transform.localScale = new Vector2(scale, scale);
				fontIndex[px, py] = temp.GetComponent<Font>();
				fontIndex[px, py].Initialize(texture);				
				fontIndex[px, py].ChangeSprite(0, r, g, b, a);
				
				dx += fontWidth * scale;
			}
			
			dy -= fontHeight * scale;
		}
	}
	
	/// <summary>
	/// 表示のクリア.
	/// </summary>
	public void Clear()
	{
		for(int y = 0; y < this.height; y++)
		{
			for(int x = 0; x < this.width; x++)
			{
				fontPat[x, y] = 32;
				fontIndex[x, y].ChangeSprite(0);
			}
		}
	}
	
	/// <summary>
	/// 表示.
	/// </summary>
	public void Out(string str, int cx, int cy)
	{
		if (cy >= heightMax) return;
		
		for(int px = 0; px < str.Length; px++)
		{
			// fontPat keeps the raw character code, even when the sprite is substituted below.
			fontPat[cx, cy] = (int)str[px];
			
			int code = (int)str[px];
			// Codes outside 32–127 are drawn as 64, sprite index 32; for example, 'A' (65) gives
			// sprite 33.
			if (code < 32 || 128 <= code) code = 64;
			
			fontIndex[cx ,cy].ChangeSprite(code - 32);
			
			cx++;
			// Text that runs past the row end is dropped, not wrapped.
			if (cx >= this.width) break;
		}
	}

	/// <summary>
	/// 表示.
	/// </summary>
	public void Out(string str, int cx, int cy, float r, float g, float b, float a)
	{
		if (cy >= heightMax) return;
		
		for(int px = 0; px < str.Length; px++)
		{
			fontPat[cx, cy] = (int)str[px];
			
			int code = (int)str[px];
			// Same mapping as the other Out, with the colour applied to each cell.
			if (code < 32 || 128 <= code) code = 64;
			
			fontIndex[cx ,cy].ChangeSprite(code - 32, r, g, b, a);
			
			cx++;
			if (cx >= this.width) break;
		}
	}	
}
