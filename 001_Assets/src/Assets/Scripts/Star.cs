/*
 * Pooled rising star effect. Request hands out an inactive instance, creating one when none are
 * free, and Initialize sets its start state. Update moves it each unpaused frame until it fades
 * out or passes y 3.9, and then Release returns it to poolFree. InitializePool must run first,
 * because it loads the prefab that InitializePoolOne instantiates.
 */
using UnityEngine;
using System.Collections.Generic;

public class Star:MonoBehaviour {
	private const int poolCount=16;
	private static GameObject prefab;
	private static List<Star> poolFree=new List<Star>();
	private static List<Star> poolBusy=new List<Star>();
	
	private float speed;
	private float acceleration;
	private float direction;
	private Color color;
	private float scale;
	private int timer;
	
	void Awake(){
		
	}
	
	void Start(){
		
	}
	
	void Update(){
		if(CommonController.SystemPause || SceneGameController.GamePause)return;
		
		Vector2 position=transform.position;
		// Direction is in half turns, so 0 gives sin 0 = 0 and cos 0 = 1: the star goes straight
		// up by speed each frame, and speed grows by acceleration.
		Vector2 move=new Vector2(Mathf.Sin(direction*Mathf.PI)*speed,Mathf.Cos(direction*Mathf.PI)*speed);
		position+=move;
		speed+=acceleration;
		transform.position=position;
		
		// Alpha starts at 0.75 and drops 0.05 per frame, so a star lasts 15 frames outside mode 1;
		// in mode 1 it ends only by crossing y 3.9.
		if(SceneGameController.RoundGameMode!=1)color.a-=0.05f;	// 発見チャレンジ中は全然消えないように
		if(color.a<=0f){
			color.a=0f;
			// Release deactivates the star, but the rest of this Update still runs. A second
			// Release in the same frame returns early, because the star is no longer in poolBusy.
			Release(this);
		}
		SpriteRenderer renderer=GetComponent<SpriteRenderer>();
		renderer.color=color;
		
		transform.Rotate(0f,0f,4f);
		
		if(timer%6==0){
			StarChild child=StarChild.Request();
			if(child!=null){
				child.Initialize(this,scale);
			}
		}
		
		if(position.y>3.9f){
			Release(this);
		}
		
		timer++;
	}
	
	public static void InitializePool(){
		poolFree.Clear();
		poolBusy.Clear();
		
		prefab=(GameObject)Resources.Load("Prefab/StarPrefab");
		for(int i=0;i<poolCount;i++){
			InitializePoolOne();
		}
	}
	
	public static void InitializePoolOne(){
		GameObject gameObject=(GameObject)Instantiate(prefab);
		Star obj=gameObject.GetComponent<Star>();
		obj.gameObject.SetActive(false);
		poolFree.Add(obj);
		DontDestroyOnLoad(gameObject);
	}
	
	// 呼び出し先では厳密に可用性チェックしていない部分もあるので気をつける
	public static Star Request(){
		// An empty free list grows the pool by one, so Request never returns null.
		if(poolFree.Count==0){
			InitializePoolOne();
		}
		
		Star obj=poolFree[0];	// プールからオブジェクトを取得
		poolFree.Remove(obj);	// プール（空き）から取得したオブジェクトを除外
		obj.gameObject.SetActive(true);
		poolBusy.Add(obj);		// プール（使用中）にオブジェクトを挿入
		return obj;
	}
	
	// プールへ解放
	public static void Release(Star star){
		if(!poolBusy.Remove(star))return;
		star.gameObject.SetActive(false);
		poolFree.Add(star);
	}
	
	// プールへ解放
	public static void ReleaseAll(){
		// Count is read first because each Release removes index 0 from poolBusy.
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
	
	public void Initialize(Vector2 position){
		transform.position=position;
		
		// Example: base speed 0.075 doubled is 0.15, and a scale of 0.5 brings it to 0.075;
		// acceleration becomes 0.002 * 2 * 0.5 = 0.002.
		speed=Random.Range(0.065f,0.085f)*2;
		acceleration=Random.Range(0.002f,0.002f)*2;
		direction=0;
		color=new Color(0.2f,1f,1f,0.75f);
		scale=Random.Range(0.375f,0.75f);
		SpriteRenderer renderer=GetComponent<SpriteRenderer>();
		renderer.color=color;
		transform.localScale=new Vector2(scale,scale);
		
		speed*=scale;
		acceleration*=scale;
	}
}
