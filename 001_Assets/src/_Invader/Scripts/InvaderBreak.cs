/*
 * Pooled short-lived sprite effect. Request takes an inactive instance from a shared free list,
 * creating one if the list is empty. The caller sets it up with Initialize. Each unpaused Update
 * then advances a frame timer, keeps the scale fixed, swaps the sprite at frame 3, fades alpha
 * out, and hands the object back through Release. InitializePool must run first, since it loads
 * the prefab that InitializePoolOne instantiates.
 */
using UnityEngine;
using System.Collections.Generic;

public class InvaderBreak : MonoBehaviour
{
	private const int			poolCount = 30;	// プールサイズ
	private static GameObject	prefab;
	private static Sprite[]		sprites;
	/// <summary>
	/// Request moves an object from poolFree to poolBusy and Release moves it back; these static
	/// lists are shared by every instance.
	/// </summary>
	private static List<InvaderBreak>	poolFree = new List<InvaderBreak>();	// プールリスト（未使用中）
	private static List<InvaderBreak>	poolBusy = new List<InvaderBreak>();	// プールリスト（使用中）
	//
	private int			type;
	private Vector2		position;
	private float		size;
	private Vector2		scale;
	private Color		color;
	private int			spriteNumber;
	/// <summary>
	/// Counts unpaused Update calls since Initialize, not seconds.
	/// </summary>
	private float		timer;
	//
	private float		scaleStart   = 0.5f;	// 拡縮アニメーション：開始
	/// <summary>
	/// Equal to scaleStart, so the eased scale stays at 0.5 × size through the whole first phase.
	/// </summary>
	private float		scaleEnd     = 0.5f;	// 拡縮アニメーション：終了
	private float		period       = 8.0f;	// 拡縮アニメーション：期間
	/// <summary>
	/// One eighth is exact in binary floating point, so alpha 1 reaches exactly 0 after eight
	/// steps.
	/// </summary>
	private float		alphaDecrease  = 1.0f / 8;	// アルファ値の減少分
	//============================================================================
	void Awake()
	{
		// リソースロード
		sprites = Resources.LoadAll<Sprite>("Texture/invader_normal_ef02c");
	}
	//============================================================================
	void Start()
	{
	}
	//============================================================================
	void Update()
	{
		// ポーズチェック
		if (CommonController.SystemPause || SceneGameController.GamePause) {return;}
		//
		// アニメーション
		float	time = timer / period;
		// Timer 0–8 (time up to 1) is the scaling phase; from timer 9 the else branch fades, so
		// the object is released on the Update where timer is 16.
		if (time <= 1) {
			// 拡縮
			float	f　= (scaleEnd - scaleStart) * Mathf.Sin(timer / period * Mathf.PI / 2) + scaleStart;
			// Quarter sine wave easing: f runs from scaleStart at timer 0 to scaleEnd at timer 8.
			scale = new Vector2(f, f) * size;
		} else {
			// フェイドアウト and 解放
			color.a -= alphaDecrease;
			if (color.a <= 0) {
				color.a = 0;
				// Returns before timer++ and Display, so a released, deactivated object is not
				// updated further.
				Release(this);	return;
			}
		}
		//
		if (timer == 3) {
			// Sprite index 0 shows from Initialize through timer 2; from the Update at timer 3,
			// index type + 1 is used, which must lie within the loaded array.
			spriteNumber = type + 1;
		}
		//
		timer++;
		// インベーダー表示
		Display();
	}
	//============================================================================
	void Display()
	{
		SceneGameController.AdaptScroll(this.gameObject, position);
		//
		transform.localScale = scale;
		GetComponent<SpriteRenderer>().color = color;
		SpriteRenderer	spriteRenderer = GetComponent<SpriteRenderer>();
		spriteRenderer.sprite = sprites[spriteNumber];
	}
//============================================================================
//============================================================================
	// プール初期化
	public static void InitializePool()
	{
		// Only empties the lists; objects created earlier are not destroyed here.
		poolFree.Clear();
		poolBusy.Clear();
		// Must be loaded before any InitializePoolOne call, including the one in Request.
		prefab = (GameObject)Resources.Load("Prefab/InvaderBreakPrefab");
		//
		for (int i=0; i<poolCount; i++) {
			InitializePoolOne();
		}
	}
	//-----------------------------------
	public static void InitializePoolOne()
	{
		GameObject	obj = (GameObject)Object.Instantiate(prefab);
		InvaderBreak	invaderBreak = obj.GetComponent<InvaderBreak>();
		invaderBreak.gameObject.SetActive(false);
		poolFree.Add(invaderBreak);
		// Keeps pooled objects alive across scene loads so the lists keep pointing at live
		// objects.
		Object.DontDestroyOnLoad(obj);
	}
	//-----------------------------------
	// リクエスト
	public static InvaderBreak Request()
	{
		// プールチェック
		if (poolFree.Count == 0) {
			// The pool grows by one instead of failing when every object is busy.
			InitializePoolOne();
		}
		//
		InvaderBreak	invaderBreak = poolFree[0];
		poolFree.Remove(invaderBreak);
		// Activation lets Update run again; the caller still needs Initialize to reset timer,
		// position and size.
		invaderBreak.gameObject.SetActive(true);
		poolBusy.Add(invaderBreak);
		return invaderBreak;
	}
	//-----------------------------------
	// 解放
	public static void Release(InvaderBreak invaderBreak)
	{
		poolBusy.Remove(invaderBreak);
		// Deactivating stops Update until the object is requested again.
		invaderBreak.gameObject.SetActive(false);
		poolFree.Add(invaderBreak);
	}
	//-----------------------------------
	// 全て解放
	public static void ReleaseAll()
	{
		// The count is captured first because each Release removes poolBusy[0] and shrinks the
		// list; with 3 busy objects, three calls each release the current head.
		int num = poolBusy.Count;
		for (int i=0; i<num; i++) {
			Release(poolBusy[0]);
		}
	}
	//-----------------------------------
	public static int GetPoolFreeCount()
	{
		return poolFree.Count;
	}
	//-----------------------------------
	public static int GetPoolBusyCount()
	{
		return poolBusy.Count;
	}
	//============================================================================
	// 初期化
	public void Initialize(int type, Vector2 position, float size)
	{
		this.type = type;
		this.position = position;
		this.size = size;
		this.scale = new Vector2(scaleStart, scaleStart) * size;
		this.color = new Color(1, 1, 1, 1);
		this.spriteNumber = 0;
		// Display runs at once so the start state is visible before the first Update.
		this.timer = 0;
		//
		Display();
	}
}
