using UnityEngine;

/// <summary>
/// RankIconクラス.
/// </summary>
public class RankIcon : DisplayUnit
{
	/// <summary>
	/// 作成時に呼び出される.
	/// </summary>
	void Awake()
	{
		
	}
	
	/// <summary>
	/// 開始前に呼び出される.
	/// </summary>
	void Start()
	{
		
	}
	
	/// <summary>
	/// 毎フレーム実行される.
	/// </summary>
	void Update()
	{
		if (CommonController.SystemPause) return;
		
		Display();
	}
	
	/// <summary>
	/// 表示.
	/// </summary>
	private void Display()
	{
		DisplayUnitDisplay();
	}
	
	/// <summary>
	/// 初期化.
	/// </summary>
	public void Initialize(int rank, Vector2 position, Vector2 scale, int sortingOrder, int materialType)
	{
		Position = position;
		Scale = scale;
		
		renderer.sortingOrder = sortingOrder;
		
		SpriteRenderer sr = GetComponent<SpriteRenderer>();
		sr.material = new Material(Shader.Find(CommonController.MaterialName[materialType]));
		sr.sprite = Resources.Load<Sprite>(string.Format("TextureMap/ranking0" + rank + "_icon"));
		
		Display();
	}
	
	/// <summary>
	/// RendererのEnableを反映.
	/// </summary>
	public override void SetRendererEnabled()
	{
		renderer.enabled = Enabled;
	}
	
	/// <summary>
	/// 終了.
	/// </summary>
	public override void Finish()
	{
		Destroy(this.gameObject);
	}
}
