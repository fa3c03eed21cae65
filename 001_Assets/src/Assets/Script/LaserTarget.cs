/*
 * Shows a marker at a fixed position while its enemy is attacking; once the enemy is gone or
 * Attacking turns false, it switches to fading out and destroys itself when FadeOut returns true.
 */
using UnityEngine;

public class LaserTarget : Target
{
	private Enemy target;
	
	
	// Use this for initialization
	void Awake()
	{
	}
	
	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
		if (CommonController.SystemPause || SceneGameController.GamePause) return;
		
		Display();

		ModeOld = Mode;
		
		switch (Mode) {
		case ModeAppear:
			// A null target also ends the marker, so it never outlives a destroyed enemy.
			if (target == null || !target.Attacking)
				Mode = ModeFadeOut;
			break;
		case ModeFadeOut:
			if (FadeOut(.08f)) {
				Destroy(gameObject);
			}
			break;
		}
		
		if (Mode != ModeOld) {
			ModeTimer = 0f;
		} else {
			ModeTimer++;
		}
		
		SceneGameController.AdaptScroll(gameObject, Position);
		
		GeneralTimer++;
	}

	public void Initialize(Enemy target, Vector2 position)
	{
		this.target = target;
		Position = position;
		SceneGameController.AdaptScroll(gameObject, Position);
		// Colours, scale and Period are set before the first Display call below.
		ColorDefine0 = new Color(1f, .5f, 0f, 1f);
		ColorDefine1 = new Color(1f, 0f, 0f, 1f);
		ScaleDefine = new Vector2(.5f, .5f);
		Period = 16;

		Mode = ModeOld = ModeAppear;
		ModeTimer = 0f;
		GeneralTimer = 0f;

		Display();
	}
}
