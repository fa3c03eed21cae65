/*
 * A boost icon that takes one sprite from the icon_boost sheet by kind and sets its position,
 * scale, draw order and shader material. It then redraws through DisplayUnitDisplay on each frame
 * that is not system-paused, and Finish destroys it.
 */
using UnityEngine;

public class BoostIcon : DisplayUnit {
    //色[種類]
    public int Kind;

    // Use this for initialization
    void Awake() {

    }

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		//通常処理
		if (CommonController.SystemPause) {
			return;
		}

		//表示
		Display();
	}

	// 表示
	void Display() {
		DisplayUnitDisplay();
	}

	public void Initialize(int kind, Vector2 position, Vector2 scale, int sortingOrder, int materialType) {
		Position = position;
		Scale = scale;

		GetComponent<Renderer>().sortingOrder = sortingOrder;

        SpriteRenderer renderer = GetComponent<SpriteRenderer>();
        // The material is built from the shader name at materialType, so each icon gets its own
        // material.
        renderer.material = new Material(Shader.Find(CommonController.MaterialName[materialType]));

        // The sheet is reloaded on each Initialize, and kind must be a valid index into it.
        Sprite[] sprites = Resources.LoadAll<Sprite>("TextureParts/icon_boost");
        renderer.sprite = sprites[kind];

        Display();
	}

	// Renderer有効設定
	public override void SetRendererEnabled() {
		GetComponent<Renderer>().enabled = Enabled;
	}

	public override void Finish() {
		Destroy(gameObject);
	}
}
