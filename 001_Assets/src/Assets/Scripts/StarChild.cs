/*
 * Keeps a shared pool of small sprite objects that drift away from a Star and fade out.
 * InitializePool must run first: it loads the prefab and pre-creates 40 inactive instances that
 * persist across scene loads. Request hands out a free instance, adding one if none are free, and
 * Initialize binds it to a star. Update then moves it from the star's current position each frame
 * and releases it once it is transparent or the star is gone.
 */
using UnityEngine;
using System.Collections.Generic;

public class StarChild:MonoBehaviour {
	private const int poolCount=40;
	private static GameObject prefab;
	private static List<StarChild> poolFree=new List<StarChild>();
	private static List<StarChild> poolBusy=new List<StarChild>();
	
	private Star star;
	private Vector2 offset;
	private float speed;
	private float acceleration;
	private float direction;
	private Color color;
	private int timer;
	
	void Awake(){
		
	}
	
	void Start(){
		
	}
	
	void Update(){
		if(CommonController.SystemPause || SceneGameController.GamePause)return;
		
		// direction is in half-turns: near 1.0, sin(π)≈0 and cos(π)=-1, so at speed 0.2 the offset
		// grows by about (0, -0.2) per frame.
		Vector2 move=new Vector2(Mathf.Sin(direction*Mathf.PI)*speed,Mathf.Cos(direction*Mathf.PI)*speed);
		offset+=move;
		speed+=acceleration;
		
		// Unity's overloaded null check also treats a destroyed Star as null.
		if(star!=null){
			Vector2 position=star.transform.position;
			position+=offset;
			transform.position=position;
		}
		else{
			Release(this);
			return;
		}
		// Starting from an alpha of 0.75, the sprite reaches zero after 15 frames.
		color.a-=0.05f;
		if(color.a<=0f){
			color.a=0f;
			Release(this);
		}
		
		SpriteRenderer renderer=GetComponent<SpriteRenderer>();
		renderer.color=color;
		
		transform.Rotate(0f,0f,4f);
		
		timer++;
	}
	
	// プールの初期化
	public static void InitializePool(){
		poolFree.Clear();
		poolBusy.Clear();
		
		prefab=(GameObject)Resources.Load("Prefab/StarChildPrefab");
		for(int i=0;i<poolCount;i++){
			InitializePoolOne();
		}
	}
	
	public static void InitializePoolOne(){
		GameObject gameObject=(GameObject)Instantiate(prefab);
		StarChild obj=gameObject.GetComponent<StarChild>();
		obj.gameObject.SetActive(false);
		poolFree.Add(obj);
		DontDestroyOnLoad(gameObject);
	}
	
	// プールから取得
	// @return 取得したオブジェクト
	public static StarChild Request(){
		if(poolFree.Count==0){
			InitializePoolOne();
		}
		
		StarChild obj=poolFree[0];	// プールからオブジェクトを取得
		poolFree.Remove(obj);	// プール（空き）から取得したオブジェクトを除外
		obj.gameObject.SetActive(true);
		poolBusy.Add(obj);		// プール（使用中）にオブジェクトを挿入
		return obj;
	}
	
	// プールへ解放
	public static void Release(StarChild starChild){
		poolBusy.Remove(starChild);
		starChild.gameObject.SetActive(false);
		poolFree.Add(starChild);
	}
	
	// プールへ解放
	public static void ReleaseAll(){
		// Count is read once because each Release removes element 0 from poolBusy.
		int count=poolBusy.Count;
		for(int i=0;i<count;i++){
			Release(poolBusy[0]);
		}
	}
	
	public static int GetPoolFreeCount(){
		return poolFree.Count;
	}
	
	public static int GetPoolBusyCount(){
		return poolBusy.Count;
	}
	
	public void Initialize(Star star,float scale){
		this.star=star;
		transform.position=star.transform.position;
		
		this.offset=new Vector2(0,0);
		speed=Random.Range(0.15f,0.25f);
		acceleration=Random.Range(0f,0f);
		direction=Random.Range(0.98f,1.02f);
		color=new Color(0.2f,1f,1f,0.75f);
		SpriteRenderer renderer=GetComponent<SpriteRenderer>();
		renderer.color=color;
		// The sprite is drawn at half the given scale.
		transform.localScale=new Vector2(scale/2,scale/2);
	}
}
