/*
 * Draws a ranking badge. Initialize applies position, scale, sorting order and material, and picks
 * a sprite for ranks 1 to 3. Update then redisplays each unpaused frame.
 */
using UnityEngine;

public class UserIconRank : DisplayUnit {
	void Awake(){

	}

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
		if(CommonController.SystemPause){return;}

		//Display.
		Display();
	}

	private void Display(){
		this.DisplayUnitDisplay();
	}

	public void Initialize(int rank, Vector2 position, Vector2 scale, int sortingOrder, int materialType){
		// View data.
		this.Position = position;
		this.Scale = scale;
		this.renderer.sortingOrder = sortingOrder;
		SpriteRenderer spriteRenderer = this.GetComponent<SpriteRenderer>();
		spriteRenderer.material = new Material(Shader.Find(CommonController.MaterialName[materialType]));
		//Change Icon.
		if((rank >= 1) && (rank <= 3)){spriteRenderer.sprite = Resources.Load<Sprite>(string.Format("TextureMap/Q_ranking_icon0" + rank));}

		this.Display();
	}

	public override void SetRendererEnabled(){
		this.renderer.enabled = Enabled;
	}
	
	public override void Finish(){
		Destroy(this.gameObject);
	}
}
