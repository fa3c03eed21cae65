/*
 * Pooled expanding sprite effect with the same pool mechanics as InvaderBreak, but with its own
 * static lists, prefab and sprite sheet. Request reuses or creates an inactive object, and
 * Initialize sets its type, position and size. Each unpaused Update grows the scale over eight
 * frames, then lowers alpha by 1/8 per frame and calls Release at zero. InitializePool must run
 * before Request so the prefab is loaded. The sprite index is fixed at type + 1 from Initialize
 * and never changes afterwards.
 */
using UnityEngine;
using System.Collections.Generic;

public class InvaderBreakDot : MonoBehaviour
{
	private const int			poolCount = 30;	// プールサイズ
	private static GameObject	prefab;
	/// <summary>
	/// Every instance's Awake reloads this shared array from the same resource path.
	/// </summary>
	private static Sprite[]		sprites;
	private static List<InvaderBreakDot>	poolFree = new List<InvaderBreakDot>();	// プールリスト（未使用中）
	private static List<InvaderBreakDot>	poolBusy = new List<InvaderBreakDot>();	// プールリスト（使用中）
	//
	private int			type;
	private Vector2		position;
	private float		size;
	private Vector2		scale;
	private Color		color;
	private int			spriteNumber;
	/// <summary>
	/// Frame counter; it stops advancing while either pause flag is set.
	/// </summary>
	private float		timer;
	//
	private float		scaleStart   = 0.5f;	// 拡縮アニメーション：開始
	/// <summary>
	/// Scale eases from 0.5 × size up to 1.0 × size during timer 0–8.
	/// </summary>
	private float		scaleEnd     = 1.0f;	// 拡縮アニメーション：終了
	private float		period       = 8.0f;	// 拡縮アニメーション：期間
	private float		alphaDecrease  = 1.0f / 8;	// アルファ値の減少分
	//============================================================================
	void Awake()
	{
		// リソースロード
		sprites = Resources.LoadAll<Sprite>("Texture/invader_normal_ef01c");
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
		// From timer 9 onward the scale stays at its last value, 1.0 × size, while alpha falls
		// until release at timer 16.
		if (time <= 1) {
			// 拡縮
			float	f　= (scaleEnd - scaleStart) * Mathf.Sin(timer / period * Mathf.PI / 2) + scaleStart;
			scale = new Vector2(f, f) * size;
		} else {
			// フェイドアウト and 解放
			color.a -= alphaDecrease;
			if (color.a <= 0) {
				color.a = 0;
				// Returning here skips Display, so nothing is written to the deactivated object.
				Release(this);	return;
			}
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
		// The index was set in Initialize, so type + 1 must be a valid index into the array Awake
		// loaded.
		spriteRenderer.sprite = sprites[spriteNumber];
	}
//============================================================================
//============================================================================
	// プール初期化
	public static void InitializePool()
	{
		poolFree.Clear();
		poolBusy.Clear();
		prefab = (GameObject)Resources.Load("Prefab/InvaderBreakDotPrefab");
		//
		for (int i=0; i<poolCount; i++) {
			InitializePoolOne();
		}
	}
	//-----------------------------------
	public static void InitializePoolOne()
	{
		GameObject	obj = (GameObject)Object.Instantiate(prefab);
		InvaderBreakDot	invaderBreakDot = obj.GetComponent<InvaderBreakDot>();
		invaderBreakDot.gameObject.SetActive(false);
		poolFree.Add(invaderBreakDot);
		// Pooled objects survive scene loads, so the static lists stay valid across scenes.
		Object.DontDestroyOnLoad(obj);
	}
	//-----------------------------------
	// リクエスト
	public static InvaderBreakDot Request()
	{
		// プールチェック
		if (poolFree.Count == 0) {
			// Grows the pool by one when every object is busy; this relies on InitializePool
			// having loaded the prefab.
			InitializePoolOne();
		}
		//
		InvaderBreakDot	invaderBreakDot = poolFree[0];
		poolFree.Remove(invaderBreakDot);
		invaderBreakDot.gameObject.SetActive(true);
		poolBusy.Add(invaderBreakDot);
		return invaderBreakDot;
	}
	//-----------------------------------
	// 解放
	public static void Release(InvaderBreakDot invaderBreakDot)
	{
		// Moves the object back to the free list and deactivates it, which stops its Update.
		poolBusy.Remove(invaderBreakDot);
		invaderBreakDot.gameObject.SetActive(false);
		poolFree.Add(invaderBreakDot);
	}
	//-----------------------------------
	// 全て解放
	public static void ReleaseAll()
	{
		// Captured first because each Release shrinks poolBusy; the loop always releases index 0.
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
		// Unlike InvaderBreak, the final sprite is shown from the start rather than switched at
		// timer 3.
		this.spriteNumber = type + 1;
		this.timer = 0;
		//
		Display();
	}
}
