/*
 * Pooled sprite particles for item pickups. Request takes an instance from a static free list,
 * adding one new instance when that list is empty, and Initialize sets the motion, lifetime and
 * sprite for the given type. Update then moves, spins and shrinks the particle on each unpaused
 * frame until it calls Release on itself. Shield particles steer toward the UI clock and vanish
 * once they pass its height, charge particles burst sideways under a downward pull, and skill
 * particles stay still. InitializePool must run before the first Request, since InitializePoolOne
 * instantiates the prefab that InitializePool loads.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ItemEffect : MonoBehaviour
{
	private const int poolCount = 40;
	private static List<ItemEffect> poolFree = new List<ItemEffect>();
	private static List<ItemEffect> poolBusy = new List<ItemEffect>();
	
	public const int TypeShield = 0;
	public const int TypeCharge = 1;
	public const int TypeSkill = 2;
	private static GameObject prefab;
	
	/// <summary>
	/// Indexed by type, so type must be 0, 1 or 2.
	/// </summary>
	private string[] textureName = {
		"di_lvup_ef01", 
		"di_atkup_ef", 
		"di_skl_ef", 
	};
	
	// Variables
	private int type;
	private Vector2 position;
	private Vector2 speed;
	private Vector2 acceleration;
	private float speedValue;
	private float accelerationValue;
	private float direction;
	private Vector2 scale;
	private float scaleRatio;
	private int accelerateTimer;
	private int existTime;
	private int timer;
	
	// For Human:Object
	void Awake()
	{
	}
	
	// Initialization
	void Start()
	{
	}
	
	// Advance game processing
	void Update()
	{
		if (CommonController.SystemPause || SceneGameController.GamePause){
			return;
		}
		
		switch (type){
			case TypeShield:
				// direction is in half-turns from straight up (see Initialize), so sin gives the x
				// share and cos the y share. speedValue grows by 0.002 each frame, so the particle
				// speeds up along a fixed heading.
				speed = new Vector2(Mathf.Sin(direction * Mathf.PI) * speedValue, Mathf.Cos(direction * Mathf.PI) * speedValue);
				acceleration = new Vector2(Mathf.Sin(direction * Mathf.PI) * accelerationValue, Mathf.Cos(direction * Mathf.PI) * accelerationValue);
				speedValue += accelerationValue;
				break;
			case TypeCharge:
				break;
			case TypeSkill:
				break;
		}
		
		position += speed;
		if (accelerateTimer > 0){
			speed += acceleration;
			accelerateTimer--;
		}
		// Shield particles also end as soon as they rise past the clock's height, even if their
		// lifetime has not run out.
		if (type == TypeShield && position.y > GameUI.ClockPosition.y){
			Release(this);
			return;
		}
		
		// Death
		float ratio = (float)timer / (float)existTime;
		// Scale follows a quarter cosine of elapsed life, starting at full size. For example,
		// existTime 30 and timer 15 give ratio 0.5 and about 0.71 of full scale. When timer equals
		// existTime the ratio reaches 1 and the particle is released before drawing.
		scaleRatio = Mathf.Cos(ratio * Mathf.PI / 2.0f);
		if (ratio >= 1.0f){
			Release(this);
			return;
		}
		
		timer++;
		
		// Processing at the end of the display
		Display();
	}
	
	// Display
	private void Display()
	{
		// Adapt to scroll
		SceneGameController.AdaptScroll(this.gameObject, position, 0.4f);
		
		transform.position = position;
		transform.localScale = scale * scaleRatio;
		// Adds 4 degrees of spin on every drawn frame.
		transform.Rotate(0.0f, 0.0f, 4.0f);
	}
	
	public static void InitializePool()
	{
		poolFree.Clear();
		poolBusy.Clear();
		
		prefab = (GameObject)Resources.Load("Prefab/ItemEffectPrefab");
		for (int i = 0; i < poolCount; i++){
			InitializePoolOne();
		}
	}
	
	public static void InitializePoolOne()
	{
		GameObject temp = (GameObject)Instantiate(prefab);
		ItemEffect unit = temp.GetComponent<ItemEffect>();
		unit.gameObject.SetActive(false);
		poolFree.Add(unit);
		// Pooled objects survive scene loads, so the static lists keep pointing at live objects
		// across scenes.
		DontDestroyOnLoad(temp);
	}
	
	public static ItemEffect Request()
	{
		if (poolFree.Count == 0){
			InitializePoolOne();
		}
		
		ItemEffect unit = poolFree[0];
		poolFree.Remove(unit);
		unit.gameObject.SetActive(true);
		poolBusy.Add(unit);
		
		return unit;
	}
	
	public static void Release(ItemEffect itemEffect)
	{
		poolBusy.Remove(itemEffect);
		itemEffect.gameObject.SetActive(false);
		poolFree.Add(itemEffect);
	}
	
	public static void ReleaseAll()
	{
		int max = poolBusy.Count;
		for (int i = 0; i < max; i++){
			// Release removes the entry from poolBusy, so index 0 is always the next busy item.
			// The count is captured first because the list shrinks on each pass.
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
	
	public void Initialize(int type, Vector2 position, Vector2 offset)
	{
		this.type = type;
		this.position = position + offset;
		// Uniform random size from 0.3 to 1.0.
		float buf = UnityEngine.Random.Range(0.3f, 1.0f);
		scale = new Vector2(buf, buf);
		timer = 0;
		SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
		spriteRenderer.sprite = Resources.Load<Sprite>("Texture/" + textureName[type]);
		
		switch (type){
			case TypeShield:
				speedValue = 0.04f;
				accelerationValue = 0.002f;
				Vector2 clockPos = GameUI.ClockPosition;
				// Atan2 with (dx, dy) measures the angle from +y toward +x, and dividing by PI
				// stores it in half-turns. For example, a clock straight above gives 0 and one
				// straight to the right gives 0.5.
				direction = (Mathf.Atan2(clockPos.x - this.position.x, clockPos.y - this.position.y)) / Mathf.PI;
				accelerateTimer = 90;
				existTime = 90;
				break;
			case TypeCharge:
				buf = UnityEngine.Random.Range(0.15f, 0.3f);
				// Horizontal direction follows the side of the spawn offset. The y speed starts
				// between 0.03 and 0.24 and loses 0.008 per frame for 30 frames, 0.24 in total.
				if (offset.x < 0.0f){
					buf *= -1.0f;
				}
				speed = new Vector2(buf, UnityEngine.Random.Range(0.03f, 0.24f));
				acceleration = new Vector2(0.0f, -0.008f);
				accelerateTimer = 30;
				existTime = 30;
				break;
			case TypeSkill:
				speed = acceleration = new Vector2(0.0f, 0.0f);
				accelerateTimer = 0;
				existTime = 20;
				break;
		}
		
		
		Display();
	}
}
