/*
 * Fades and shrinks short-lived afterimage sprites left behind by balls, using a static pool
 * handled like Ball's. InitializePool creates 64 inactive, scene-persistent instances, and Request
 * activates one, adding a new one if none are free. Initialize copies the sprite, scale, colour
 * and sorting order to show. Each unpaused Update then lowers alpha and scale until the object
 * returns itself via Release.
 */
using UnityEngine;
using System.Collections.Generic;

// ボールの残像
public class BallIllusion : MonoBehaviour
{
	private const int			poolCount = 64;	// プールサイズ
	private static GameObject	prefab;
	private static List<BallIllusion>	poolFree = new List<BallIllusion>();	// プールリスト（未使用中）
	private static List<BallIllusion>	poolBusy = new List<BallIllusion>();	// プールリスト（使用中）
	//
	private Vector2		position;
	private Vector2		scale;
	private Color		color;
	//
	private float		alphaDecrease = 0.08f;	// アルファ値の減少分
	/// <summary>
	/// Applied once per frame, so after 5 frames the scale is about 0.73 of the start.
	/// </summary>
	private float		scaleDecrease = 0.94f;	// 縮小率
	//============================================================================
	void Awake()
	{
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
		// フェイドアウト and 解放
		color.a -= alphaDecrease / SceneGameController.GetSlowRatio();
		// Released before Display, so a faded-out afterimage isn't redrawn.
		if (color.a <= 0) {
			Release(this);	return;
		}
		// The shrink isn't divided by the slow ratio, unlike the fade.
		scale *= scaleDecrease;
		//
		Display();
	}
	//============================================================================
	void Display()
	{
		transform.localScale = scale;
		GetComponent<SpriteRenderer>().color = color;
		// The position never changes after Initialize; it is passed to AdaptScroll each frame with
		// the same 0.4 argument Ball uses.
		SceneGameController.AdaptScroll(this.gameObject, position, 0.4f);
	}
//============================================================================
//============================================================================
	// プール初期化
	public static void InitializePool()
	{
		poolFree.Clear();
		poolBusy.Clear();
		prefab = (GameObject)Resources.Load("Prefab/BallIllusionPrefab");
		//
		for (int i=0; i<poolCount; i++) {
			InitializePoolOne();
		}
	}
	//-----------------------------------
	public static void InitializePoolOne()
	{
		GameObject	obj = (GameObject)Object.Instantiate(prefab);
		BallIllusion	ballIllusion = obj.GetComponent<BallIllusion>();
		ballIllusion.gameObject.SetActive(false);
		poolFree.Add(ballIllusion);
		Object.DontDestroyOnLoad(obj);
	}
	//-----------------------------------
	// リクエスト
	public static BallIllusion Request()
	{
		// プールチェック
		if (poolFree.Count == 0) {
			InitializePoolOne();
		}
		//
		BallIllusion	ballIllusion = poolFree[0];
		poolFree.Remove(ballIllusion);
		ballIllusion.gameObject.SetActive(true);
		poolBusy.Add(ballIllusion);
		return ballIllusion;
	}
	//-----------------------------------
	// 解放
	public static void Release(BallIllusion ballIllusion)
	{
		poolBusy.Remove(ballIllusion);
		ballIllusion.gameObject.SetActive(false);
		poolFree.Add(ballIllusion);
	}
	//-----------------------------------
	// 全て解放
	public static void ReleaseAll()
	{
		// The count is taken first because each Release removes index 0.
		int num = poolBusy.Count;
		for (int i=0; i<num; i++) {
			Release(poolBusy[0]);
		}
	}
	//============================================================================
	// 初期化
	public void Initialize(Vector2 position, Vector2 scale, Sprite sprite, Color color, int sortingOrder)
	{
		this.position = position;
		this.scale = scale;
		this.color = color;
		SpriteRenderer	spriteRenderer = GetComponent<SpriteRenderer>();
		spriteRenderer.sprite = sprite;
		spriteRenderer.sortingOrder = sortingOrder;
		//
		Display();
	}
}
