/*
 * Back-layer counterpart of StealthParts: it follows the Invader the same way and destroys itself
 * when the invader is gone, but spawns no effect, only a shadow.
 */
using UnityEngine;

public class StealthPartsBack:MonoBehaviour{
	private static Sprite[] sprites;
	Invader invader;
	int mode;// 0:前面 1:背面
	Color color=new Color();

	void Awake(){
		sprites=Resources.LoadAll<Sprite>("Texture/invader_special3");
	}

	void Start(){

	}
	
	void Update(){
		if(CommonController.SystemPause || SceneGameController.GamePause)return;
		
		// Copying the invader's transform every frame keeps this layer aligned as the invader
		// moves or rotates.
		if(invader!=null && invader.CheckAliveStrict()){
			transform.position=invader.transform.position;
			transform.eulerAngles=invader.transform.eulerAngles;
			SetColor();
		}
		else{
			Destroy(gameObject);
		}
	}
	
	public void Initialize(Invader invader,int pattern,Color color,Vector2 scale,int mode,int sortingOrder){
		this.invader=invader;
		transform.position=invader.transform.position;
		transform.eulerAngles=invader.transform.eulerAngles;
		ChangeSprite(pattern);
		this.color=color;
		SetColor();
		transform.localScale=scale;
		renderer.sortingOrder=sortingOrder;
		
		Shadow.GenerateShadow(this.gameObject);
	}
	
	public void ChangeSprite(int pat){
		SpriteRenderer spriteRenderer=GetComponent<SpriteRenderer>();
		// Back-layer sprites start at index 7 of the sheet, so pattern 0 picks sprites[7].
		spriteRenderer.sprite=sprites[7+pat];
	}
	
	// 唯一のインベーダー固有単独の処理ではある
	private void SetColor(){
		color=invader.SpriteColor;
		// This uses the same grey mapping as the front layer, so both layers keep the same shade.
		float gray=invader.AlphaBase/2+0.5f;
		color.r=color.g=color.b=gray;
		color.a=1f;
		SpriteRenderer renderer=GetComponent<SpriteRenderer>();
		renderer.color=color;
	}
}
