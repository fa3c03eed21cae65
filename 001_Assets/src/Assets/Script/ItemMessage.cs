/*
 * Pooled pop-up label for item pickups, using the same free and busy list scheme as ItemEffect.
 * Initialize picks a sprite by type and records a home position, an effect type, a hit box and an
 * effect power. Update then raises the label 0.75 units over 20 frames and fades it out. Meanwhile
 * it spawns ItemEffect particles around the home position at a rate set by the power. The label
 * releases itself once its alpha reaches zero.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ItemMessage : MonoBehaviour
{
	private const int poolCount = 8;
	private static List<ItemMessage> poolFree = new List<ItemMessage>();
	private static List<ItemMessage> poolBusy = new List<ItemMessage>();
	
	public const int TypeShield = 0;
	public const int TypeCharge = 1;
	public const int TypeSkill = 2;
	private static GameObject prefab;
	
	private Vector3[] positionOffset = {
		new Vector3(0.0f, 0.5f, 0.0f), 
		new Vector3(0.0f, 0.5f, 0.0f), 
		new Vector3(0.0f, 0.6f, 0.0f), 
	};
	private string[] textureName = {
		"di_lvup", 
		"di_atkup", 
		"di_skl", 
	};
	/// <summary>
	/// The number of frames the rise takes. After it, alpha falls by alphaDecrease each frame.
	/// </summary>
	private const float period = 20.0f;
	
	// Variables
	private int type;
	private Vector2 positionHome;
	private Vector2 position;
	private int effectType;
	private Vector2 hit;
	private int effectPower;
	private float alpha;
	private float alphaDecrease = 0.1f;
	private float timer;
	
	// Human:For Object
	void Awake()
	{
	}
	
	// Initialize
	void Start()
	{
	}
	
	// Advance game processing
	void Update()
	{
		if (CommonController.SystemPause || SceneGameController.GamePause){
			return;
		}
		
		// Clamping to 1 lets the exact comparison below detect the end of the rise. The lift is
		// eased with a quarter sine: timer 10 gives ratio 0.5 and a lift of about 0.53.
		float ratio = timer / period;
		if (ratio >= 1.0f){
			ratio = 1.0f;
		}
		position = positionHome + new Vector2(0.0f, Mathf.Sin(ratio * Mathf.PI / 2.0f) * 0.75f);
		
		if (ratio == 1.0f){
			// Starting from 1.0 and losing 0.1 per frame, the label fades out about ten frames
			// after the rise ends.
			alpha -= alphaDecrease;
			if (alpha <= 0.0f){
				Release(this);
				return;
			}
		}
		// Power 1 emits on every third frame, 2 on every second frame and 3 on every frame; any
		// other value emits nothing. Emission continues through the fade.
		switch (effectPower){
			case 1:
				if (((int)timer % 3) == 0){
					GenerateEffect();
				}
				break;
			case 2:
				if (((int)timer % 2) == 0){
					GenerateEffect();
				}
				break;
			case 3:
				GenerateEffect();
				break;
		}
		
		timer++;
		
		// Processing at the end of the display
		Display();
	}
	
	// Display
	private void Display()
	{
		// Adapt to scroll
		SceneGameController.AdaptScroll(this.gameObject, position);
		
		SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
		spriteRenderer.color = new Color(1.0f, 1.0f, 1.0f, alpha);
	}
	
	public static void InitializePool()
	{
		poolFree.Clear();
		poolBusy.Clear();
		
		prefab = (GameObject)Resources.Load("Prefab/ItemMessagePrefab");
		for (int i = 0; i < poolCount; i++){
			InitializePoolOne();
		}
	}
	
	public static void InitializePoolOne()
	{
		GameObject temp = (GameObject)Instantiate(prefab);
		ItemMessage unit = temp.GetComponent<ItemMessage>();
		unit.gameObject.SetActive(false);
		poolFree.Add(unit);
		DontDestroyOnLoad(temp);
	}
	
	public static ItemMessage Request()
	{
		if (poolFree.Count == 0){
			InitializePoolOne();
		}
		
		ItemMessage unit = poolFree[0];
		poolFree.Remove(unit);
		unit.gameObject.SetActive(true);
		poolBusy.Add(unit);
		
		return unit;
	}
	
	public static void Release(ItemMessage itemMessage)
	{
		poolBusy.Remove(itemMessage);
		itemMessage.gameObject.SetActive(false);
		poolFree.Add(itemMessage);
	}
	
	public static void ReleaseAll()
	{
		// Release shrinks poolBusy, so index 0 is always the next busy item.
		int max = poolBusy.Count;
		for (int i = 0; i < max; i++){
			Release(poolBusy[0]);
		}
	}
	
	public static int GetPoolFreeCount()
	{
		return poolFree.Count;
	}
	
	public static int GetPoolBusyCount()
	{
		return poolBusy.Count;
	}
	
	public void Initialize(int type, Vector2 position, int effectType, Vector2 hit, int effectPower)
	{
		this.type = type;
		// positionHome stays fixed, both as the base of the rise and as the emission point.
		this.position = positionHome = position;
		this.effectType = effectType;
		this.hit = hit;
		this.effectPower = effectPower;
		alpha = 1.0f;
		SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
		spriteRenderer.sprite = Resources.Load<Sprite>("Texture/" + textureName[type]);
		timer = 0.0f;
		
		Display();
	}

	private void GenerateEffect()
	{
		// An effectType of -1 turns emission off. Otherwise each particle starts at a random
		// offset within plus or minus 1.2 times hit on each axis, around the home position rather
		// than the risen one.
		if (effectType != -1){
			ItemEffect itemEffect = ItemEffect.Request();
			itemEffect.Initialize(effectType, positionHome, new Vector2(UnityEngine.Random.Range(-hit.x * 1.2f, hit.x * 1.2f), UnityEngine.Random.Range(-hit.y * 1.2f, hit.y * 1.2f)));
		}
	}
}
