/*
 * Plays a sixteen-frame sprite-sheet explosion at a scroll-adjusted position. For the zone type it
 * also applies damage to Zone each frame along a half-sine curve. Initialize must be called after
 * spawning, with a positive animationSpeed, which is the number of timer units per frame.
 */
using UnityEngine;

public class Explosion : MonoBehaviour
{
	public const int TypeNormal = 0;
	public const int TypeZone = 1;
	private const int patternMax = 15;
	private static Sprite[] sprites;
	private int type;
	private Vector2 position = new Vector2();
	private float scale;
	private int pattern;
	private int animationSpeed;
	private string soundName;
	private float timer;
	private float timerOld;
	private int trueTimer;

	private void Awake()
	{
		// The sprites are shared by all explosions, and each Awake reloads them from
		// "Texture/explosion".
		sprites = Resources.LoadAll<Sprite>("Texture/explosion");
	}

	private void Start () 
	{
	}
	
	private void Update ()
	{
		if(CommonController.SystemPause || SceneGameController.GamePause) {
			return;
		}
		
		// Each time the timer passes animationSpeed it is pulled back by that amount and the next
		// frame is shown; once past frame 15 the object is destroyed.
		if(CommonController.CheckThreshold(timer, timerOld, animationSpeed)) {
			timer -= animationSpeed;
			timerOld -= animationSpeed;
			pattern ++;
			if(pattern > patternMax) {
				Destroy (gameObject);
			} else {
				ChangeSprite(pattern);
			}
		}

		if(type == TypeZone) {
			// Damage rises from zero to 0.2 * scale and falls back. With animationSpeed 4, the
			// sine peaks at trueTimer 30 of 60. trueTimer counts unpaused frames and ignores the
			// slow ratio.
			Zone.GetDamage(Mathf.Sin(Mathf.PI * trueTimer / (patternMax * animationSpeed)) * 0.2f * scale);
		}

		timerOld = timer;
		// Dividing each frame's step by the slow ratio slows the animation during slow motion.
		timer += 1f / SceneGameController.GetSlowRatio();
		if(timer >= patternMax * animationSpeed) {
			Destroy (gameObject);
		}
		trueTimer ++;
	}

	public void Initialize(int type, Vector2 position, float scale, int animationSpeed, string soundName)
	{
		this.type = type;
		this.position = position;
		SceneGameController.AdaptScroll(gameObject, position);
		this.scale = scale;
		this.animationSpeed = animationSpeed;
		transform.localScale = new Vector2(scale, scale);
		transform.Rotate(0, 0, Random.Range(0, 360));
		ChangeSprite(pattern);
		if(soundName != null) {
			SoundController.Snc.PlayOneShot(soundName);
		}
		timer = timerOld = trueTimer = 0;
	}

	public void ChangeSprite(int pat)
	{
		SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
		spriteRenderer.sprite = sprites[pat];
	}
}
