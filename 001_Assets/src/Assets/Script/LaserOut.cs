/*
 * Animates a short-lived laser muzzle that tracks an enemy: every 2 timer units it advances one
 * frame of the laserout sprite sheet, fires a ball on frame 26 and destroys itself after frame 30.
 * Initialize sets the starting frame, so a later start fires sooner: from 6 the shot comes after
 * 20 steps, about 40 units, and from 12 after 14 steps.
 */
using UnityEngine;

public class LaserOut : MonoBehaviour
{
	private const int patternMax = 30;
	private const float animationSpeed = 2f;

	private static Sprite[] sprites;
	
	public GameObject BallPrefab;
	
	private Enemy target;

	private int pattern;
	private float timer, timerOld;

	private Vector2 position = new Vector2();
	private Vector2 offset = new Vector2(0f, -.332f);
	public float BallTypeLaserASpeedDefine = .06f;

	// Use this for initialization
	void Awake()
	{
		// The static sheet is reloaded by every instance and shared by all of them.
		sprites = Resources.LoadAll<Sprite>("Texture/laserout");
	}
	
	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
		if (CommonController.SystemPause || SceneGameController.GamePause) return;
		
		// Subtracting the step from both timers keeps them small and re-arms the check two units
		// later.
		if (CommonController.CheckThreshold(timer, timerOld, (int)animationSpeed)) {
			timer -= animationSpeed;
			timerOld -= animationSpeed;
			pattern++;

			if (pattern == 26) {
				Ball ba = Ball.Request();
				ba.Initialize(5, .6f, position, 1f, BallTypeLaserASpeedDefine, BallTypeLaserASpeedDefine, BallTypeLaserASpeedDefine, 0f, 1, ConfigBullet.AngleTypeNormal, false, new Vector2(), 0f, ConfigBullet.ReflectTypeImmediate, 0f, false, 0f, 0, 0f, new Color(1f, 1f, 1f, 1f), null);
			}
			
			if (pattern > patternMax) {
				Destroy(gameObject);
			} else {
				ChangeSprite(pattern);
			}
		}

		SetPosition();

		timerOld = timer;
		timer += 1f / SceneGameController.GetSlowRatio();
	}

	public void Initialize(Enemy target, int pattern)
	{
		this.target = target;
		this.pattern = pattern;

		ChangeSprite(pattern);

		timer = 0f;
		timerOld = -1f;

		SetPosition();
	}
	
	public void SetPosition()
	{
		// Offset (0, -0.332) rotated by the target's z angle, recomputed each frame so the muzzle
		// follows the enemy.
		Enemy.GetRelativePosition(target.Position, offset, target.transform.eulerAngles.z, out position);
		SceneGameController.AdaptScroll(gameObject, position);
	}

	public void ChangeSprite(int pat)
	{
		SpriteRenderer	spriteRenderer;
		
		spriteRenderer = GetComponent<SpriteRenderer>();
		spriteRenderer.sprite = sprites[pat];
	}
}
