/*
 * Keeps a spawned effect at a scroll-adjusted position and scale, plays an optional sound, and
 * destroys the object after five seconds of unpaused time.
 */
using UnityEngine;

public class Explosion2 : MonoBehaviour
{
	public const int TypeNormal = 0;
	public const int TypeZone = 1;
	private int type;
	private Vector2 position = new Vector2();
	private float scale;
	private string soundName;
	private float timer;

	private void Awake()
	{
	}

	private void Start () 
	{
	}
	
	private void Update ()
	{
		if(CommonController.SystemPause || SceneGameController.GamePause) {
			return;
		}
		
		// Time.deltaTime follows Time.timeScale, and paused frames return early, so pauses do not
		// count toward the five seconds.
		timer += Time.deltaTime;
		if(timer >= 5f) {
			Destroy (gameObject);
		}
	}

	public void Initialize(int type, Vector2 position, float scale, string soundName)
	{
		this.type = type;
		this.position = position;
		SceneGameController.AdaptScroll(gameObject, position);
		this.scale = scale;
		transform.localScale = new Vector2(scale, scale);
		if(soundName != null) {
			SoundController.Snc.PlayOneShot(soundName);
		}
		timer = 0f;
	}
}
