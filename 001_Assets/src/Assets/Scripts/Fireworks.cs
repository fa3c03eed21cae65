/*
 * Plays a firework animation from a pool meant to last one screen. The pooled objects are not kept
 * across scene loads, and FinishPool destroys free and busy ones alike. Request hands out an
 * object, Initialize picks the kind, places it and plays a sound, and Update steps through 8
 * frames of 4 ticks each before the object releases itself.
 */
using UnityEngine;
using System.Collections.Generic;

// 花火(画面毎にプールを作って処分する)
public class Fireworks : MonoBehaviour
{
	private const int poolCount = 16;
	private const int patternCount = 8;		// 1種類のコマ数
	private const int patternFrame = 4;		// 1コマのフレーム数
	private static GameObject prefab;
	private static List<Fireworks> poolFree = new List<Fireworks>();
	private static List<Fireworks> poolBusy = new List<Fireworks>();

	private Sprite[] sprites;
	private int kind;
	private int timer;

	void Awake()
	{
	}

	void Start()
	{
	}

	void Update()
	{
		if (CommonController.SystemPause) return;

		timer++;
		// Lifetime is 8 × 4 = 32 ticks.
		if (timer >= patternCount * patternFrame)
		{
			Release(this);
			return;
		}
		SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
		// Each kind owns 8 consecutive sprites. For example, kind 2 at timer 13 shows sprite 16 +
		// 3 = 19.
		spriteRenderer.sprite = sprites[kind * patternCount + timer / patternFrame];
	}

	public static void InitializePool()
	{
		poolFree.Clear();
		poolBusy.Clear();
		prefab = (GameObject)Resources.Load("Prefab/FireworksPrefab");
		for (int i = 0; i < poolCount; i++)
		{
			InitializePoolOne();
		}
	}

	public static void InitializePoolOne()
	{
		GameObject gameObject = (GameObject)Instantiate(prefab);
		Fireworks fireworks = gameObject.GetComponent<Fireworks>();
		fireworks.gameObject.SetActive(false);
		poolFree.Add(fireworks);
	}

	// プールの処分
	public static void FinishPool()
	{
		foreach (Fireworks fireworks in poolFree)
		{
			Destroy(fireworks.gameObject);
		}
		foreach (Fireworks fireworks in poolBusy)
		{
			Destroy(fireworks.gameObject);
		}
		// Cleared after both loops so no list changes while it is being iterated.
		poolFree.Clear();
		poolBusy.Clear();
	}

	public static Fireworks Request()
	{
		if (poolFree.Count == 0)
		{
			InitializePoolOne();
		}
		Fireworks fireworks = poolFree[0];
		poolFree.Remove(fireworks);
		fireworks.gameObject.SetActive(true);
		poolBusy.Add(fireworks);
		return fireworks;
	}

	private static void Release(Fireworks fireworks)
	{
		poolBusy.Remove(fireworks);
		fireworks.gameObject.SetActive(false);
		poolFree.Add(fireworks);
	}

	public void Initialize(int kind, Vector2 position, Vector2 scale, int sortingOrder)
	{
		this.kind = kind;
		timer = 0;
		transform.position = position;
		transform.localScale = scale;
		// The sprite sheet is reloaded on each spawn.
		sprites = Resources.LoadAll<Sprite>("Texture/fireworks");
		SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
		spriteRenderer.sprite = sprites[kind * patternCount];
		spriteRenderer.sortingOrder = sortingOrder;
		SoundController.Snc.PlayOneShot("Fireworks");
	}
}
