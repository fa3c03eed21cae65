/*
 * Keeps a shared pool of FigurePrefab instances that survive scene loads. Request hands them out,
 * and Release or ReleaseAll take them back. Each figure can also load a sprite sheet and switch
 * its frame and colour. InitializePool must run before Request, because it loads the prefab.
 */
using UnityEngine;
using System.Collections.Generic;

public class Figure : MonoBehaviour
{
	private const int poolCount = 80;
	private static GameObject prefab;
	private static List<Figure> poolFree = new List<Figure>();
	private static List<Figure> poolBusy = new List<Figure>();
	private Sprite[] sprites;

	private void Awake()
	{
	}

	private void Start () 
	{
	}
	
	private void Update ()
	{
		if(CommonController.SystemPause || SceneGameController.GamePause) {
			return;
		}
	}

	public static void InitializePool()
	{
		poolFree.Clear();
		poolBusy.Clear();
		prefab = (GameObject)Resources.Load ("Prefab/FigurePrefab");
		// Creates 80 objects up front; InitializePoolOne adds more on demand.
		for(int i = 0; i < poolCount; i ++) {
			InitializePoolOne();
		}
	}

	public static void InitializePoolOne()
	{
		GameObject gameObject = (GameObject)Instantiate(prefab);
		Figure figure = gameObject.GetComponent<Figure>();
		figure.gameObject.SetActive(false);
		poolFree.Add(figure);
		DontDestroyOnLoad(gameObject);
	}

	public static Figure Request()
	{
		// An empty free list grows by one object, so Request never runs out of objects.
		if(poolFree.Count == 0) {
			InitializePoolOne();
		}
		Figure figure = poolFree[0];
		poolFree.Remove(figure);
		figure.gameObject.SetActive(true);
		poolBusy.Add(figure);
		return figure;
	}

	public static void Release(Figure figure)
	{
		poolBusy.Remove(figure);
		figure.gameObject.SetActive(false);
		poolFree.Add(figure);
	}

	public static void ReleaseAll()
	{
		int total = poolBusy.Count;
		// Release removes the entry from poolBusy, so index 0 is always the next busy figure. The
		// count is taken beforehand because the list shrinks during the loop.
		for(int i = 0; i < total; i ++) {
			Release(poolBusy[0]);
		}
	}

	public static int GetPoolFreeCount()
	{
		return poolFree.Count;
	}

	public static int GetPoolBusyCount()
	{
		return poolBusy.Count;
	}
	
	public void Initialize(string texture)
	{
		// Must be called before ChangeSprite, whose pat indexes the sheet loaded here.
		sprites = Resources.LoadAll<Sprite>(texture);
	}
	
	public void ChangeSprite(int pat)
	{
		SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
		spriteRenderer.sprite = sprites[pat];
	}
	
	public void ChangeColor(Color color)
	{
		SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
		spriteRenderer.color = color;
	}
}
