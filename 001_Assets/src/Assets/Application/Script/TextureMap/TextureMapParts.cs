/*
 * Pools sprite objects for map parts, hands them out and takes them back, and each instance keeps
 * its own position, offset, scale, angle, visibility flags, sorting order and material so that
 * Display can rebuild its transform every frame. The static poolFree and poolBusy lists are shared
 * by all instances. InitializePool must run before any Request, because it loads the prefab that
 * InitializePoolOne instantiates. Callers take a part with Request, set it up with Initialize,
 * change it through the setters, and return it with Release or Finish; Duplicate takes another
 * part from the pool and copies this part's state into it.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;
using System.Collections.Generic;

//システムに存在する各パーツの情報と操作を行うクラス
public class TextureMapParts : MonoBehaviour {
	//プール管理※シーンに出力するパーツの数を管理
	private const int poolCount = 300;//プールするインスタンスの数(画面に表示できるパーツ上限は100仕様を変更しないように)
	/// <summary>
	/// Request moves a part from this list to poolBusy, and Release moves it back.
	/// </summary>
	private static List<TextureMapParts> poolFree = new List<TextureMapParts>();//空きプール
	private static List<TextureMapParts> poolBusy = new List<TextureMapParts>();//使用中プール
	private static GameObject prefab;//生成するプレハブ
	/// <summary>
	/// Next PartsNumber to hand out; InitializePool does not reset it, so a second InitializePool
	/// numbers the new instances 300 to 599.
	/// </summary>
	private static int poolNumber = 0;//プール数

	//管理に必要な情報
	public int PartsNumber = 0;//パーツ番号
	public Sprite PartsSprite;//パーツの画像
	public Vector2 Position;//パーツ位置※デフォルト値(TextureMapに記録されている値を使用)
	public Vector2 PositionOffset;//パーツ位置オフセット
	public Vector2 Scale;//パーツサイズ
	public Vector2 ScaleMultiply;//パーツサイズ拡大倍率
	public Vector3 EulerAngles;//パーツ角度
	public bool Enabled;//有効/無効
	public bool EnabledParts;//パーツ有効/無効
	public Vector2 Hit;//当たり判定データ
	public int SortingOrder;//Sprite描画順
	public int MaterialType;//マテリアルタイプ
	public TextureMapPartsGroup FosterParent;//パーツ入れ替え時に仮登録する一時親クラス
	
	void Awake() {
		
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		//ポーズ中は停止
		if (CommonController.SystemPause) { return; }

		// Re-applies the stored values every frame, so changes made by SetPositionOffset or
		// SetScale show on the next unpaused frame.
		Display();
	}

	//プール初期化
	public static void InitializePool() {
		//リストの初期化
		poolFree.Clear();
		// Clearing the lists does not destroy objects created earlier.
		poolBusy.Clear();
		//プレハブを取得
		prefab = (GameObject)Resources.Load("Prefab/TextureMapPartsPrefab");

		//poolを生成して非表示にする
		for (int i=0; i<poolCount; i++) {
			//1個生成
			InitializePoolOne();
		}
	}

	//プール初期化１つ
	public static void InitializePoolOne() {
		GameObject gameObject = (GameObject)Instantiate(prefab);
		TextureMapParts textureMapParts = gameObject.GetComponent<TextureMapParts>();
		// Post-increment gives each created instance its own number, counting up from zero.
		textureMapParts.PartsNumber = poolNumber++;
		textureMapParts.gameObject.SetActive(false);
		poolFree.Add(textureMapParts);//空きプールに登録
		// Keeps pooled objects alive across scene loads, so the static lists still point to live
		// objects.
		DontDestroyOnLoad(gameObject);//シーンの値を引き継ぐ
	}
	
	//プール登録
	public static TextureMapParts Request() {
		//プールが足りない場合は新しく生成して返す
		if (poolFree.Count == 0) { InitializePoolOne(); }

		//プールから返す
		TextureMapParts textureMapParts = poolFree[0];
		// Takes the front element and removes it by reference.
		poolFree.Remove(textureMapParts);
		textureMapParts.gameObject.SetActive(true);
		poolBusy.Add(textureMapParts);
		return textureMapParts;
	}
	
	//プール解放
	public static void Release(TextureMapParts textureMapParts) {
		//プールに返す
		poolBusy.Remove(textureMapParts);
		textureMapParts.gameObject.SetActive(false);
		poolFree.Add(textureMapParts);
	}

	//全プール解放
	public static void ReleaseAll() {
		int poolBusyCount = poolBusy.Count;
		// The count is read first because each Release shrinks poolBusy, so index 0 is always the
		// next busy part.
		for (int i=0; i<poolBusyCount; i++) { Release(poolBusy[0]); }
	}

	//プールカウント:Free
	public static int GetPoolFreeCount() {
		return poolFree.Count;
	}

	//プールカウント:Busy
	public static int GetPoolBusyCount() {
		return poolBusy.Count;
	}

	//プールのFreeで残っているパーツ番号を表示
	public static void PrintAllFreePartsNumber() {
		for (int i=0; i<poolFree.Count; i++) { Debug.Log("Free: " + poolFree[i].PartsNumber); }
	}

	//初期化
	public void Initialize(Sprite sprite, Vector2 position, Vector2 hit, int sortingOrder, int materialType) {
		SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
		spriteRenderer.sprite = PartsSprite = sprite;
		// Unparenting makes the position world space; while unparented, the localPosition that
		// Display writes equals the world position.
		transform.parent = null;
		transform.position = Position = position;
		PositionOffset = new Vector2(0f, 0f);
		transform.localScale = Scale = new Vector2(1, 1);
		ScaleMultiply = new Vector2(1, 1);
		EulerAngles = new Vector3(0f, 0f, 0f);
		Hit = hit;
		renderer.sortingOrder = SortingOrder = sortingOrder;
		MaterialType = materialType;
		spriteRenderer.color = new Color(1f, 1f, 1f, 1f);
		// MaterialType indexes CommonController.MaterialName, and each call builds a new Material.
		spriteRenderer.material = new Material(Shader.Find(CommonController.MaterialName[MaterialType]));
		gameObject.layer = LayerMask.NameToLayer("Default");
		// The part starts hidden (false && true) until SetRendererEnabled(true) is called.
		Enabled = false;
		EnabledParts = true;
		FosterParent = null;
		enabled = true;//強制的に有効状態
		renderer.enabled = Enabled && EnabledParts;
		Display();
	}

	//終了
	public void Finish() {
		SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
		spriteRenderer.sprite = null;

		//プール解放しているかチェック
		if (poolBusy.Contains(this)) {
			Release(this);
		}
	}
	
	//表示
	public void Display() {
		// Final position is Position plus PositionOffset, e.g. (2,3) + (0.5,-1) gives (2.5,2).
		transform.localPosition = new Vector2(Position.x + PositionOffset.x, Position.y + PositionOffset.y);
		// Scale and ScaleMultiply multiply per axis, e.g. (2,1) times (1.5,1.5) gives (3,1.5).
		transform.localScale = new Vector2(Scale.x * ScaleMultiply.x, Scale.y * ScaleMultiply.y);
		transform.eulerAngles = EulerAngles;
	}
	
	//パーツを直接OFFにする：マップが戻るとOFFだったパーツがONになる場合あり、ペーストやマウスジャンプの場合、変更しない
	public void SetRendererEnabled(bool enabled) {
		Enabled = enabled;
		// The renderer shows only while both Enabled and EnabledParts are true, so either setter
		// can hide the part on its own.
		renderer.enabled = Enabled && EnabledParts;
	}
	
	//パーツを直接OFFにする：マップが戻るとOFFだったパーツがONになる場合あり、ペーストやマウスジャンプの場合、変更しない
	public void SetRendererEnabledParts(bool enabled) {
		EnabledParts = enabled;
		renderer.enabled = Enabled && EnabledParts;
	}

	public void ChangeSprite(Sprite sprite) {
		SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
		spriteRenderer.sprite = PartsSprite = sprite;
	}

	public void ChangeSprite(string spriteName) {
		Sprite sprite = (Sprite)Resources.Load<Sprite>(spriteName);
		SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
		spriteRenderer.sprite = PartsSprite = sprite;
	}

	public void SetPositionOffset(Vector2 position) {
		PositionOffset = position;
	}

	public void SetScale(Vector2 scale) {
		Scale = scale;
	}

	public void SetColor(Color color) {
		SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
		spriteRenderer.color = color;
	}

	public void AddSortingOrder(int sortingOrderOffset) {
		SortingOrder += sortingOrderOffset;
		renderer.sortingOrder = SortingOrder;
	}

	public void AdjustSortingOrder(int sortingOrderBase) {
		// Keeps the remainder below 1000 and adds the new base, e.g. 2015 with base 3000 becomes
		// 15 + 3000 = 3015.
		renderer.sortingOrder = SortingOrder = (SortingOrder % 1000) + sortingOrderBase;
	}

	public void SetMaterial(int materialType) {
		SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
		MaterialType = materialType;
		spriteRenderer.material = new Material(Shader.Find(CommonController.MaterialName[MaterialType]));
	}
	
	//複製
	public TextureMapParts Duplicate() {
		// Request creates a new instance if no free part is left.
		TextureMapParts textureMapParts = Request();
		textureMapParts.transform.parent = transform.parent;
		textureMapParts.PartsSprite = PartsSprite;
		textureMapParts.Position = Position;
		textureMapParts.PositionOffset = PositionOffset;
		textureMapParts.Scale = Scale;
		textureMapParts.ScaleMultiply = ScaleMultiply;
		textureMapParts.EulerAngles = EulerAngles;
		textureMapParts.Enabled = Enabled;
		textureMapParts.EnabledParts = EnabledParts;
		textureMapParts.Hit = Hit;
		textureMapParts.SortingOrder = SortingOrder;
		textureMapParts.MaterialType = MaterialType;
		textureMapParts.FosterParent = FosterParent;
		textureMapParts.enabled = enabled;
		// Copies the visibility itself and not only the two flags, so the copy shows or hides at
		// once like the source.
		textureMapParts.renderer.enabled = renderer.enabled;
		textureMapParts.renderer.sortingOrder = renderer.sortingOrder;
		textureMapParts.transform.parent = transform.parent;
		textureMapParts.transform.position = transform.position;
		// localPosition is written after position and overrides it with the source's value
		// relative to the shared parent.
		textureMapParts.transform.localPosition = transform.localPosition;
		textureMapParts.transform.localScale = transform.localScale;
		textureMapParts.transform.eulerAngles = transform.eulerAngles;

		SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
		SpriteRenderer spriteRendererDuplicate = textureMapParts.GetComponent<SpriteRenderer>();
		// Sprite, color and material live on the SpriteRenderer and not in fields, so they are
		// copied from renderer to renderer.
		spriteRendererDuplicate.sprite = spriteRenderer.sprite;
		spriteRendererDuplicate.color = spriteRenderer.color;
		spriteRendererDuplicate.material = spriteRenderer.material;

		return textureMapParts;
	}
}
