/*
 * Keeps a pool of shadow sprites that follow target objects, drawn offset from the target by (0.2,
 * -0.1). InitializePool fills a static free list with 300 inactive instances that survive scene
 * loads. Request moves one instance to the static busy list, growing the pool by one when none are
 * free, and the caller then calls one of the Initialize overloads with a target. After that, each
 * Update either copies the target's look or returns the shadow to the pool once the target is
 * gone. Both lists are shared by every instance.
 */
using UnityEngine;
using System.Collections.Generic;

// 影を表示するクラス
public class Shadow : MonoBehaviour {

	// 初期化パラメータ
	private const int	poolCount = 300;	// 管理個数
	/// <summary>
	/// Multiplies the target's alpha, so a target at alpha 0.8 gets a shadow at 0.4.
	/// </summary>
	private const float alpha = 0.5f;		// 元になるオブジェクトのAlpha値に対して緩和させる値(半分)
	private const float offsetX = 0.2f;		// 元になるオブジェクトのX座標をどれだけずらすか
	private const float offsetY = -0.1f;	// 元になるオブジェクトのY座標をどれだけずらすか

	// プレファブ
	private static GameObject prefab;

	// プレファブ(staticなのでInspectorから取得できないので代わりに入れておく)
	public static GameObject ShadowPrefab;

	// パラメータ
	private GameObject target;			// 元になるオブジェクトのGameObject
	private Color color;				// 画像自体の光度？(黒で固定)
	/// <summary>
	/// Picks which Update path runs: SetLight or Set, and which test sends the shadow back to the
	/// pool.
	/// </summary>
	private bool lightWeight;			// true:軽量版

	// ローカルリスト(フリー)
	private static List<Shadow> poolFree = new List<Shadow>();

	// ローカルリスト(ビジー)
	private static List<Shadow> poolBusy = new List<Shadow>();

	// Use this for initialization
	void Awake () {
	}

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
		// While paused the shadow neither follows its target nor returns to the pool, even if the
		// target was destroyed.
		if (CommonController.SystemPause || SceneGameController.GamePause) {
			return;
		}

		if (lightWeight) {
			// Light-weight shadows go back to the pool as soon as the target's renderer is hidden,
			// even if the target stays active. Full shadows wait until the target is inactive.
			if (target == null || !target.renderer.enabled) {
				Release(this);
			} else {
				SetLight();
			}
		} else {
			if (target == null || !target.activeSelf) {
				Release(this);
			} else {
				Set();
			}
		}
	}

	// プール初期化
	public static void InitializePool() {
		poolFree.Clear();
		poolBusy.Clear();

		// Must be loaded before InitializePoolOne runs, since that method instantiates it.
		prefab = (GameObject)Resources.Load("Prefab/ShadowPrefab");

		for (int i = 0; i < poolCount; i++) {
			InitializePoolOne();
		}
	}

	// フリーリストに1個追加する
	public static void InitializePoolOne() {
		GameObject gameObject = (GameObject)Instantiate(prefab);
		Shadow shadow = gameObject.GetComponent<Shadow>();
		shadow.gameObject.SetActive(false);
		poolFree.Add(shadow);
		// Keeps pooled objects alive across scene loads so the static lists never refer to
		// destroyed shadows.
		DontDestroyOnLoad(gameObject);
	}

	// プールから割り当てる
	public static Shadow Request() {
		// The pool only grows, one instance per empty request.
		if (poolFree.Count == 0) {
			InitializePoolOne();
		}

		Shadow shadow = poolFree[0];
		poolFree.Remove(shadow);
		shadow.gameObject.SetActive(true);
		poolBusy.Add(shadow);

		return shadow;
	}

	// プールへ戻す
	public static void Release(Shadow shadow) {
		poolBusy.Remove(shadow);
		shadow.gameObject.SetActive(false);
		poolFree.Add(shadow);
	}

	// 強制開放
	public static void ReleaseAll() {
		// The count is read once because Release shrinks poolBusy, so index 0 is always the next
		// busy shadow. With 3 busy, three calls drain the list.
		int count = poolBusy.Count;
		for (int i = 0; i < count; i++) {
			Release(poolBusy[0]);
		}
	}

	// フリーリストの数
	public static int GetPoolFreeCount() {
		return poolFree.Count;
	}

	// ビジーリストの数
	public static int GetPoolBusyCount() {
		return poolBusy.Count;
	}

	// 初期化
	public void Initialize(GameObject target) {
		this.target = target;
		// Black at full alpha; Set replaces the alpha every time it runs.
		color = new Color(0f, 0f, 0f, 1f);
		lightWeight = false;

		Set();
	}

	// 初期化(影画像を外部から渡す)
	public void Initialize(GameObject target, Sprite sprite) {
		this.target = target;
		color = new Color(0f, 0f, 0f, 1f);
		lightWeight = true;

		SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();

		// 画像の変更
		spriteRenderer.sprite = sprite;
		// The colour is set once here because SetLight never touches the sprite or the colour.
		spriteRenderer.color = color;

		SetLight();
	}
	
	// 設定
	private void Set() {
		// The full mode needs the target to carry a SpriteRenderer.
		SpriteRenderer spriteTarget = target.GetComponent<SpriteRenderer>();
		SpriteRenderer spriteShadow = GetComponent<SpriteRenderer>();
	
		// 画像の変更
		spriteShadow.sprite = spriteTarget.sprite;

		// Alpha値を元になるオブジェクトのAlphaに対して半分にする
		color.a = spriteTarget.color.a * alpha;
		spriteShadow.color = color;

		// 座標設定
		transform.position = new Vector2(target.transform.position.x + offsetX, target.transform.position.y + offsetY);

		// スケール
		transform.localScale = target.transform.localScale;

		// 角度
		transform.eulerAngles = target.transform.eulerAngles;
	}

	// 影を消した状態にして、座標だけをセットする(軽量版)
	private void SetLight() {
		// Follows position and scale only, not rotation.
		transform.position = new Vector2(target.transform.position.x + offsetX, target.transform.position.y + offsetY);
		transform.localScale = target.transform.localScale;
	}

	// 影を作る(リークが凄いので基本的には使用しない)
	public static Shadow GenerateShadow(GameObject target) {
		return null;
	}

	// 影を作る(希に使う場合もある)
	public static Shadow GenerateShadow(GameObject target, Sprite sprite) {
		return null;
	}

	// 障害物またはブロック上に配置するための影を作る(そこだけ影が出ない。出すと不自然)
	public static Shadow GenerateShadowOverBlock(GameObject target) {
		return null;
	}
}
