/*
 * Builds a picture out of sprite parts listed in a text resource and lets callers address each
 * part by name and occurrence number. Initialize or Initialize2 parses one comma-separated line
 * per part, caches one sprite per distinct name and stores each part under a key such as
 * name___000. Parts groups are assembled from contiguous key ranges of partsNameList, and every
 * accessor looks parts up by that same key, throwing if it is absent. CleanUp releases the parts
 * no group holds, while Finish ends every part and group and destroys this object.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class TextureMap : MonoBehaviour
{
	/// <summary>
	/// Occurrences seen so far for each name; the next part with that name takes this value as its
	/// number.
	/// </summary>
	private Dictionary<string, int> partsNameCount = new Dictionary<string, int>();
	private Dictionary<string, TextureMapParts> partsNameList = new Dictionary<string, TextureMapParts>();
	private Dictionary<string, Sprite> partsSpriteList = new Dictionary<string, Sprite>();

	private int partsGroupCount;
	/// <summary>
	/// Groups are keyed by an increasing counter, so several groups can share a start name.
	/// </summary>
	private Dictionary<int, TextureMapPartsGroup> partsGroupList = new Dictionary<int, TextureMapPartsGroup>();

	private string mapName;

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
		if (CommonController.SystemPause)
		{
			return;
		}
	}

	public void Initialize(string mapName, float width, float height, int sortingOrder)
	{
		this.mapName = mapName;

		TextAsset textAsset = Resources.Load("TextureMap/" + mapName) as TextAsset;

		// Half the map size divided by 100, with x negative, is added to every part so the map is
		// centred; e.g. an 800 by 600 map gives (-4, 3).
		Vector2 center = new Vector2(width / -200f, height / 200f);

		int maskCount = 0;
		int count = 0;
		// Lines are read in order and parsing stops at the first empty line, so a trailing newline
		// ends the list. Each line needs a name, x, y, width and height.
		foreach (string line in textAsset.text.Split('\n'))
		{
			if (line == System.String.Empty)
			{
				break;
			}

			TextureMapParts t = TextureMapParts.Request();

			string[] s = line.Split(',');
			string name = s[0];
			float x = float.Parse(s[1]);
			float y = float.Parse(s[2]);
			float width2 = float.Parse(s[3]);
			float height2 = float.Parse(s[4]);

			// The sprite is loaded once per distinct name and reused for every repeat of that
			// name.
			if (!partsNameCount.ContainsKey(name))
			{
				partsNameCount.Add(name, 0);

				Sprite preloadSprite = Resources.Load<Sprite>("TextureMap/" + name);
				partsSpriteList.Add(name, preloadSprite);
			}

			// Post-increment: the first part named door becomes door___000 and the second
			// door___001.
			int number = partsNameCount[name]++;
			partsNameList.Add(MakeKey(name, number), t);

			// A name starting with maskon2 also starts with maskon, so both checks fire and the
			// later one wins. That part itself gets 9 (a maskon part gets 2, a maskoff part 0),
			// and the parts after it get 10 (3 after maskon) until a maskoff part resets the
			// count.
			if (name.Left(7) == "maskoff")
			{
				maskCount = 0;
			}
			if (name.Left(6) == "maskon")
			{
				maskCount = 2;
			}
			if (name.Left(7) == "maskon2")
			{
				maskCount = 9;
			}

			// Coordinates are divided by 100 and y is negated, since the file's y grows downward.
			// The centre of the part is used: x 100, y 50, width 200 and height 100 on an 800 by
			// 600 map give (-2, 2) and a half-size hit of (1, 0.5).
			Vector2 position = new Vector2((x + width2 / 2f) / 100f, (y + height2 / 2f) / -100f) + center;
			Vector2 hit = new Vector2(width2 / 2f / 100f, height2 / 2f / 100f);
			t.Initialize(partsSpriteList[name], position, hit, sortingOrder, maskCount);

			if (name.Left(6) == "maskon")
			{
				maskCount = 3;
			}
			if (name.Left(7) == "maskon2")
			{
				maskCount = 10;
			}

			// Each part gets a higher sorting order than the one before; the step is 4 here and 5
			// in Initialize2.
			sortingOrder += 4;

			count++;
		}
	}

	/// <summary>
	/// Same parsing as Initialize, but reading from the TextureMap2 folder and spacing sorting
	/// orders by 5.
	/// </summary>
	public void Initialize2(string mapName, float width, float height, int sortingOrder)
	{
		this.mapName = mapName;

		TextAsset textAsset = Resources.Load("TextureMap2/" + mapName) as TextAsset;

		Vector2 center = new Vector2(width / -200f, height / 200f);

		int maskCount = 0;
		int count = 0;
		foreach (string line in textAsset.text.Split('\n'))
		{
			if (line == System.String.Empty)
			{
				break;
			}

			TextureMapParts t = TextureMapParts.Request();

			string[] s = line.Split(',');
			string name = s[0];
			float x = float.Parse(s[1]);
			float y = float.Parse(s[2]);
			float width2 = float.Parse(s[3]);
			float height2 = float.Parse(s[4]);

			if (!partsNameCount.ContainsKey(name))
			{
				partsNameCount.Add(name, 0);

				Sprite preloadSprite = Resources.Load<Sprite>("TextureMap2/" + name);
				partsSpriteList.Add(name, preloadSprite);
			}

			int number = partsNameCount[name]++;
			partsNameList.Add(MakeKey(name, number), t);

			if (name.Left(7) == "maskoff")
			{
				maskCount = 0;
			}
			if (name.Left(6) == "maskon")
			{
				maskCount = 2;
			}
			if (name.Left(7) == "maskon2")
			{
				maskCount = 9;
			}

			Vector2 position = new Vector2((x + width2 / 2f) / 100f, (y + height2 / 2f) / -100f) + center;
			Vector2 hit = new Vector2(width2 / 2f / 100f, height2 / 2f / 100f);
			t.Initialize(partsSpriteList[name], position, hit, sortingOrder, maskCount);

			if (name.Left(6) == "maskon")
			{
				maskCount = 3;
			}
			if (name.Left(7) == "maskon2")
			{
				maskCount = 10;
			}

			sortingOrder += 5;

			count++;
		}
	}

	/// <summary>
	/// Collects every part, drops those held by any group, and passes the rest to
	/// TextureMapParts.Release.
	/// </summary>
	public void CleanUp()
	{
		List<TextureMapParts> tmpList = new List<TextureMapParts>();

		foreach (KeyValuePair<string, TextureMapParts> item in partsNameList)
		{
			tmpList.Add(item.Value);
		}

		foreach(KeyValuePair<int, TextureMapPartsGroup> item in partsGroupList)
		{
			TextureMapPartsGroup curPartsGroup = item.Value;

			foreach (TextureMapParts tmp in curPartsGroup.PartsList)
			{
				tmpList.Remove(tmp);
			}
		}

		foreach (TextureMapParts t in tmpList)
		{
			SpriteRenderer spriteRenderer = t.GetComponent<SpriteRenderer>();

			TextureMapParts.Release(t);
		}
	}

	/// <summary>
	/// Parts and groups whose gameObject is null are skipped; afterwards this component's own
	/// object is destroyed.
	/// </summary>
	public void Finish()
	{
		foreach (KeyValuePair<string, TextureMapParts> item in partsNameList)
		{
			if (item.Value.gameObject != null)
			{
				item.Value.Finish();
			}
		}

		foreach (KeyValuePair<int, TextureMapPartsGroup> item in partsGroupList)
		{
			if (item.Value.gameObject != null)
			{
				item.Value.Finish();
			}
		}

		Destroy(gameObject);
	}

	private string MakeKey(string name, int number)
	{
		// D3 pads the occurrence to three digits, so 7 becomes 007, which gives the six-character
		// suffix RemovePartsGroupName relies on.
		return name + "___" + string.Format("{0:D3}", number);
	}

	public TextureMapPartsGroup MakePartsGroup(Vector2 position)
	{
		TextureMapPartsGroup result = TextureMapPartsGroup.Request();
		result.Initialize("EMPTY", position);
		partsGroupList.Add(partsGroupCount++, result);
		return result;
	}

	/// <summary>
	/// Adds every part from startKey through endKey inclusive, in the order partsNameList
	/// enumerates them. If startKey is missing the group stays empty, and if endKey is never met,
	/// adding runs to the last part. The group's Hit is 80 percent of the first part's Hit.
	/// </summary>
	public TextureMapPartsGroup MakePartsGroup(Vector2 position, string startName, int startNumber, string endName, int endNumber)
	{
		TextureMapPartsGroup result = TextureMapPartsGroup.Request();

		string startKey = MakeKey(startName, startNumber);
		string endKey = MakeKey(endName, endNumber);

		result.Initialize(startKey, position);

		bool add = false;
		foreach (KeyValuePair<string, TextureMapParts> item in partsNameList)
		{
			if (!add && item.Key == startKey)
			{
				result.Hit = item.Value.Hit * 0.8f;
				add = true;
			}

			if (add)
			{
				result.Add(item.Value);
			}

			if (add && item.Key == endKey)
			{
				add = false;
			}
		}

		partsGroupList.Add(partsGroupCount++, result);
		return result;
	}

	/// <summary>
	/// Same inclusive range walk as MakePartsGroup, but adding into an existing group without
	/// touching its Hit.
	/// </summary>
	public void AddPartsGroup(TextureMapPartsGroup textureMapPartsGroup, string startName, int startNumber, string endName, int endNumber)
	{
		string startKey = MakeKey(startName, startNumber);
		string endKey = MakeKey(endName, endNumber);

		bool add = false;
		foreach (KeyValuePair<string, TextureMapParts> item in partsNameList)
		{
			if (!add && item.Key == startKey)
			{
				add = true;
			}

			if (add)
			{
				textureMapPartsGroup.Add(item.Value);
			}

			if (add && item.Key == endKey)
			{
				add = false;
			}
		}
	}

	/// <summary>
	/// Mirror of AddPartsGroup: removes each part in the inclusive range from the group.
	/// </summary>
	public void RemovePartsGroup(TextureMapPartsGroup textureMapPartsGroup, string startName, int startNumber, string endName, int endNumber)
	{
		string startKey = MakeKey(startName, startNumber);
		string endKey = MakeKey(endName, endNumber);

		bool remove = false;
		foreach (KeyValuePair<string, TextureMapParts> item in partsNameList)
		{
			if (!remove && item.Key == startKey)
			{
				remove = true;
			}

			if (remove)
			{
				textureMapPartsGroup.Remove(item.Value);
			}

			if (remove && item.Key == endKey)
			{
				remove = false;
			}
		}
	}

	public void RemovePartsGroupName(TextureMapPartsGroup textureMapPartsGroup, string name)
	{
		foreach (KeyValuePair<string, TextureMapParts> item in partsNameList)
		{
			// Dropping six characters removes the suffix MakeKey appends. door___002 has length
			// 10, and its first 4 characters, door, are compared with name, so every occurrence of
			// the name is removed.
			if (item.Key.Left(item.Key.Length - 6) == name)
			{
				textureMapPartsGroup.Remove(item.Value);
			}
		}
	}

	/// <summary>
	/// The copy is registered in partsGroupList so that Finish reaches it.
	/// </summary>
	public TextureMapPartsGroup DuplicatePartsGroup(TextureMapPartsGroup model)
	{
		TextureMapPartsGroup result = model.Duplicate();
		partsGroupList.Add(partsGroupCount++, result);
		return result;
	}

	public TextureMapPartsGroup DuplicatePartsGroup(TextureMapPartsGroup model, Vector2 position, bool enabled, string startName, int startNumber, string endName, int endNumber)
	{
		TextureMapPartsGroup result = TextureMapPartsGroup.Request();
		result.Initialize("COPIED", new Vector2());
		return result;
	}

	public TextureMapParts GetTextureMapParts(string name)
	{
		return GetTextureMapParts(name, 0);
	}

	/// <summary>
	/// Throws KeyNotFoundException when no part has this name and number; the one-argument forms
	/// use occurrence 0.
	/// </summary>
	public TextureMapParts GetTextureMapParts(string name, int number)
	{
		return partsNameList[MakeKey(name, number)];
	}

	public Vector2 GetPosition(string name)
	{
		return GetPosition(name, 0);
	}

	public Vector2 GetPosition(string name, int number)
	{
		TextureMapParts parts = partsNameList[MakeKey(name, number)];
		return parts.transform.position;
	}

	/// <summary>
	/// Vector from the start part's world position to the end part's world position.
	/// </summary>
	public Vector2 GetDistance(string startName, int startNumber, string endName, int endNumber)
	{
		return GetPosition(endName, endNumber) - GetPosition(startName, startNumber);
	}

	public Vector2 GetHit(string name)
	{
		return GetHit(name, 0);
	}

	public Vector2 GetHit(string name, int number)
	{
		TextureMapParts parts = partsNameList[MakeKey(name, number)];
		return parts.Hit;
	}

	public int GetSortingOrder(string name)
	{
		return GetSortingOrder(name, 0);
	}

	public int GetSortingOrder(string name, int number)
	{
		TextureMapParts parts = partsNameList[MakeKey(name, number)];
		return parts.renderer.sortingOrder;
	}

	public void ChangePartsSprite(string name, int number, string spriteName)
	{
		TextureMapParts parts = partsNameList[MakeKey(name, number)];
		SpriteRenderer spriteRenderer = parts.GetComponent<SpriteRenderer>();
		Sprite sprite = Resources.Load<Sprite>(spriteName);
		spriteRenderer.sprite = sprite;
	}

	public void ChangePartsSprite(string name, int number, string spriteName, int spriteNumber)
	{
		TextureMapParts parts = partsNameList[MakeKey(name, number)];
		SpriteRenderer spriteRenderer = parts.GetComponent<SpriteRenderer>();

		// LoadAll returns every sprite at the path, and spriteNumber picks one of them by index.
		Sprite[] sprites = Resources.LoadAll<Sprite>(spriteName);

		spriteRenderer.sprite = sprites[spriteNumber];
	}

	public void ChangePartsSprite(string name, int number, Sprite sprite)
	{
		TextureMapParts parts = partsNameList[MakeKey(name, number)];
		SpriteRenderer spriteRenderer = parts.GetComponent<SpriteRenderer>();
		spriteRenderer.sprite = sprite;
	}

	public void SetScale(string name, int number, Vector2 scale)
	{
		TextureMapParts parts = partsNameList[MakeKey(name, number)];
		parts.Scale = scale;
	}

	public void SetPosition(string name, Vector2 position)
	{
		SetPosition(name, 0, position);
	}

	public void SetPosition(string name, int number, Vector2 position)
	{
		TextureMapParts parts = partsNameList[MakeKey(name, number)];
		parts.Position = position;
	}

	public void MovePosition(string name, Vector2 offset)
	{
		MovePosition(name, 0, offset);
	}

	public void MovePosition(string name, int number, Vector2 offset)
	{
		TextureMapParts parts = partsNameList[MakeKey(name, number)];
		parts.Position += offset;
	}
}
