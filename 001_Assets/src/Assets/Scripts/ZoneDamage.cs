/*
 * Plays a short hit effect on the zone line, using a static pool of reusable objects.
 * InitializePool must run first: it loads the prefab and creates eight inactive instances that
 * persist across scene loads. Request hands out a free instance, adding one if none are left, and
 * Initialize places it and plays the sound. Update then steps through the animation table and
 * returns the object with Release when it reaches the end marker.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>ゾーンへのダメージ表示</summary>
public class ZoneDamage : MonoBehaviour {

	private const int poolCount = 8;

	/// <summary>
	/// アニメパターン（-1で終了）
	/// </summary>
	private static int[] animationTable = {
		0, 0, 1, 1, 2, 2, 3, 3, 4, 4, 5, 5, -1
	};

	private static GameObject prefab;
	private static Sprite[] sprites;
	/// <summary>
	/// Objects move between poolFree and poolBusy; Release does not check which list they are in.
	/// </summary>
	private static List<ZoneDamage> poolFree = new List<ZoneDamage>();
	private static List<ZoneDamage> poolBusy = new List<ZoneDamage>();

	private Vector2 position;
	private int timer;

	void Awake() {
		sprites = Resources.LoadAll<Sprite>("Texture/zonedamage");
	}

	void Start() {
	}

	void Update() {
		if (CommonController.SystemPause || SceneGameController.GamePause) {
			return;
		}

		int pat = animationTable[timer];
		if (pat == -1) {
			Release(this);
			return;
		}
		ChangeSprite(pat);
		timer++;
		SceneGameController.AdaptScroll(gameObject, position, 0.4f);
	}

	public static void InitializePool() {
		poolFree.Clear();
		poolBusy.Clear();
		prefab = (GameObject)Resources.Load("Prefab/ZoneDamagePrefab");
		for (int i = 0; i < poolCount; i++) {
			InitializePoolOne();
		}
	}

	public static void InitializePoolOne() {
		GameObject o = (GameObject)Instantiate(prefab);
		ZoneDamage z = o.GetComponent<ZoneDamage>();
		z.gameObject.SetActive(false);
		poolFree.Add(z);
		DontDestroyOnLoad(o);
	}

	public static ZoneDamage Request() {
		if (poolFree.Count == 0) {
			InitializePoolOne();
		}
		// Takes the first free entry; if the list was empty, one new instance has just been added.
		ZoneDamage z = poolFree[0];
		poolFree.Remove(z);
		z.gameObject.SetActive(true);
		poolBusy.Add(z);
		return z;
	}

	public static void Release(ZoneDamage zoneDamage) {
		poolBusy.Remove(zoneDamage);
		zoneDamage.gameObject.SetActive(false);
		poolFree.Add(zoneDamage);
	}

	public static void ReleaseAll() {
		// The count is taken first because each Release removes index 0 and shrinks poolBusy.
		int poolBusyCount = poolBusy.Count;
		for (int i = 0; i < poolBusyCount; i++) {
			Release(poolBusy[0]);
		}
	}

	/// <summary>ダメージを受けた位置に表示する</summary>
	public void Initialize(Vector2 position) {
		this.position = position;
		timer = 0;
		ChangeSprite(animationTable[0]);
		SceneGameController.AdaptScroll(gameObject, position);
		SoundController.Snc.PlayOneShot("ZoneDamage");
	}

	private void ChangeSprite(int pat) {
		SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
		spriteRenderer.sprite = sprites[pat];
	}
}
