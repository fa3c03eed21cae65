/*
 * Controls a marker sprite. Display tints it and shrinks it from 1.5 times ScaleDefine down to
 * ScaleDefine as GeneralTimer grows, and FadeOut lowers the alpha of both colours. Nothing in this
 * class advances the timers.
 */
using UnityEngine;

public class Target : MonoBehaviour
{
	public const int ModeAppear = 0;
	public const int ModeFadeOut = 1;

	public Vector2 Position;
	public Color ColorDefine0;
	public Color ColorDefine1;
	public Vector2 ScaleDefine;
	public float Period;

	public int Mode;
	public int ModeOld;
	public float ModeTimer;
	public float GeneralTimer;

	public void Display()
	{
		float rate = Mathf.Sin(Mathf.PI * ModeTimer / Period) * 0.5f + 0.5f;
		
		ChangeColor(ColorDefine0, ColorDefine1, 1f);

		// サイズアニメーション
		rate = 1.5f - GeneralTimer * 0.04f;

		if (rate < 1f)
		{
			rate = 1f;
		}

		transform.localScale = ScaleDefine * rate;
	}


	public bool FadeOut(float value)
	{
		ColorDefine0.a -= value;
		ColorDefine1.a -= value;

		return ColorDefine0.a <= 0f;
	}

	public void ChangeColor(Color color0, Color color1, float ratio)
	{
		SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
		Color color = new Color(CalcRatio(color0.r, color1.r, ratio), CalcRatio(color0.g, color1.g, ratio), CalcRatio(color0.b, color1.b, ratio), CalcRatio(color0.a, color1.a, ratio));
		spriteRenderer.color = color;
	}

	public float CalcRatio(float value0, float value1, float ratio)
	{
		// Linear blend: ratio 0 gives value0 and ratio 1 gives value1; e.g. ratio 0.25 between 0
		// and 4 gives 1.
		return value0 * (1f - ratio) + value1 * ratio;
	}
}
