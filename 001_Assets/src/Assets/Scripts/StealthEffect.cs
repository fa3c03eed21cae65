/*
 * Overlay that follows one Invader and cycles 16 sprite frames. It is fully visible only while the
 * invader's StealthDamage is set, and it destroys itself once the invader is gone.
 */
using UnityEngine;

public class StealthEffect:MonoBehaviour {
	
	private static Sprite[] sprites;
	Invader invader;
	int timer;
	Color color=new Color(1f,1f,1f,0f);
	
	void Awake(){
		sprites=Resources.LoadAll<Sprite>("Texture/stealtheffect");
	}

	void Start(){

	}
	
	void Update(){
		if(CommonController.SystemPause || SceneGameController.GamePause)return;
		
		if(invader!=null){
			transform.position=invader.transform.position;
			// The frame advances every 3 updates, giving a 48-update cycle, and the sprite sheet
			// must hold at least 16 sprites. Initialize starts timer at a random 0 to 47, so
			// separate overlays run out of phase.
			int pat=timer/3%16;
			ChangeSprite(pat);
			if(invader.StealthDamage){
				color.a=1f;
			}
			else{
				color.a=0f;
			}
			SpriteRenderer stealthRenderer=GetComponent<SpriteRenderer>();
			stealthRenderer.color=color;
		}
		else{
			Destroy(gameObject);
		}
		
		timer++;
	}
	
	public void Initialize(Invader invader,int sortingOrder){
		this.invader=invader;
		transform.position=invader.transform.position;
		transform.eulerAngles=invader.transform.eulerAngles;
		SpriteRenderer spriteRenderer=GetComponent<SpriteRenderer>();
		spriteRenderer.color=color;
		renderer.sortingOrder=sortingOrder;
		timer=Random.Range(0,48);
	}
	
	public void ChangeSprite(int pat){
		SpriteRenderer spriteRenderer=GetComponent<SpriteRenderer>();
		spriteRenderer.sprite=sprites[pat];
	}
}
