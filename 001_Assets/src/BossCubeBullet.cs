/*
 * Draws the cube shell of one boss-fired ball. Each unpaused frame it copies the ball's position
 * at z 5 and places itself through SceneGameController.AdaptScroll. It destroys itself once the
 * ball's GameObject is inactive. Initialize must run first, because Update reads the ball. The
 * cube starts with a barrier texture, and BossCubeBulletSet can switch it back to the prefab
 * texture and set it tumbling.
 */
using UnityEngine;

public class BossCubeBullet : MonoBehaviour {

	private Ball target;
	private Vector3 position = default( Vector3 );
	private bool rotate;
	private float timer;

	private Texture texBefore = null;
	private Texture texAfter = null;

	void Awake () {
	}

	void Start () {
	}

	void Update () {
		if ( CommonController.SystemPause || SceneGameController.GamePause ) {
			return;
		}

		if ( ! target.gameObject.activeSelf ) {
			Destroy( this.gameObject );
			return;
		}

		position = new Vector3( target.Position.x, target.Position.y, 5f );
		SceneGameController.AdaptScroll( this.gameObject, position, 0.4f );

		if ( rotate ) {
			this.transform.Rotate( 10f, 7f, 3f );
		}
		timer += 1f;
	}

	public void Initialize ( Ball target, int bossType ) {
		this.target = target;
		rotate = false;
		timer = 0;
		position = new Vector3( target.Position.x, target.Position.y, 5f );
		SceneGameController.AdaptScroll( this.gameObject, position );
		this.transform.localScale = new Vector3( 0.166f, 0.166f, 0.166f );
		// The prefab's texture is saved before the swap below so that ChangeColorReflected can
		// restore it. bossType 2, 4 and 6 pick green, orange and red. Any other value, including
		// the 0 set by the short BossCubeBulletSet.Initialize, gets pink.
		texAfter = GetComponent<Renderer>().material.mainTexture;
		if ( bossType == 2 ) {
			texBefore = Resources.Load<Texture>( "Boss/effect/baria_kaijyo_green" );
		} else if ( bossType == 4 ) {
			texBefore = Resources.Load<Texture>( "Boss/effect/baria_kaijyo_orange" );
		} else if ( bossType == 6 ) {
			texBefore = Resources.Load<Texture>( "Boss/effect/baria_kaijyo_red" );
		} else {
			texBefore = Resources.Load<Texture>( "Boss/effect/baria_kaijyo_pink" );
		}
		GetComponent<Renderer>().material.mainTexture = texBefore;
	}

	public void StartRotate () {
		this.transform.Rotate( Random.Range( 0f, 100f ), Random.Range( 0f, 100f ), Random.Range( 0f, 100f ) );
		rotate = true;
	}

	public void ChangeColorReflected () {
		GetComponent<Renderer>().material.mainTexture = texAfter;
	}

}
