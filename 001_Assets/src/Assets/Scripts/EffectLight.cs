/*
 * Short sparkle effect drawn from a static pool kept across scene loads. GenerateRandom is the
 * only way in: it takes a pooled object, places it at a random point within the given half-size
 * box, and Initialize sets the sprite, material and sorting order. Each unpaused Update advances
 * the timer, draws the frame, and releases the object after 30 frames.
 */
using UnityEngine;
using System.Collections.Generic;

// キラッと光って消えるエフェクト
public class EffectLight : MonoBehaviour
{
	private const int poolCount = 16;
	private const int existTime = 30;
	private static GameObject prefab;
	private static List<EffectLight> poolFree = new List<EffectLight>();
	private static List<EffectLight> poolBusy = new List<EffectLight>();

	private float scale;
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
		if (timer >= existTime)
		{
			Release(this);
			return;
		}
		Display();
	}

	private void Display()
	{
		// 大きくなってから小さくなる
		float rate = Mathf.Sin(Mathf.PI * timer / existTime);
		transform.localScale = new Vector2(scale * rate, scale * rate);
		// Turns 3 degrees per frame, about 87 degrees in all.
		transform.eulerAngles = new Vector3(0f, 0f, timer * 3f);
		SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
		spriteRenderer.color = new Color(1f, 1f, 1f, rate);
	}

	public static void InitializePool()
	{
		poolFree.Clear();
		poolBusy.Clear();
		prefab = (GameObject)Resources.Load("Prefab/EffectLightPrefab");
		for (int i = 0; i < poolCount; i++)
		{
			InitializePoolOne();
		}
	}

	public static void InitializePoolOne()
	{
		GameObject gameObject = (GameObject)Instantiate(prefab);
		EffectLight effectLight = gameObject.GetComponent<EffectLight>();
		effectLight.gameObject.SetActive(false);
		poolFree.Add(effectLight);
		DontDestroyOnLoad(gameObject);
	}

	private static EffectLight Request()
	{
		if (poolFree.Count == 0)
		{
			InitializePoolOne();
		}
		EffectLight effectLight = poolFree[0];
		poolFree.Remove(effectLight);
		effectLight.gameObject.SetActive(true);
		poolBusy.Add(effectLight);
		return effectLight;
	}

	private static void Release(EffectLight effectLight)
	{
		poolBusy.Remove(effectLight);
		effectLight.gameObject.SetActive(false);
		poolFree.Add(effectLight);
	}

	public static void ReleaseAll()
	{
		int total = poolBusy.Count;
		for (int i = 0; i < total; i++)
		{
			// Always takes index 0 because Release removes it from poolBusy, and the count is read
			// first.
			Release(poolBusy[0]);
		}
	}

	// 範囲内(中心position, 半分の大きさhit)のどこかで光らせる
	public static void GenerateRandom(Vector2 position, Vector2 hit, int sortingOrder, int materialType = 0)
	{
		EffectLight effectLight = Request();
		Vector2 offset = new Vector2(Random.Range(-hit.x, hit.x), Random.Range(-hit.y, hit.y));
		// Scale is random from 0.5 to 1 and is the peak size reached mid-life.
		effectLight.Initialize(position + offset, Random.Range(0.5f, 1f), sortingOrder, materialType);
	}

	private void Initialize(Vector2 position, float scale, int sortingOrder, int materialType)
	{
		this.scale = scale;
		timer = 0;
		transform.position = position;
		SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
		spriteRenderer.sprite = Resources.Load<Sprite>("Texture/effect_light");
		// A new material is made on every spawn.
		spriteRenderer.material = new Material(Shader.Find(CommonController.MaterialName[materialType]));
		spriteRenderer.sortingOrder = sortingOrder;
		Display();
	}
}
