using UnityEngine;
using System.Collections.Generic;
using MagicalCraft;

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
	private List<GameObject> letterList = new List<GameObject> ();
	private int SortingOrder;
	private Material[] material = new Material[CommonController.MaterialName.Length];
	private int MaterialType;
	private Texture2D texture;

	public FontLetterSet ()
	{
	}
}
