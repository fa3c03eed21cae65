/*
 * Plays the sprite effect around a PaddleSet and holds its MoveMask true until the effect ends.
 * Type 0 grows by 0.05 per frame and starts dimming once scale reaches 2. At frame 30 it saves the
 * paddle and requests a release; at 40 it resets the paddle, enables the Bow and clears items; at
 * 100, under auto play, it fakes a bow shot. Type 1 shrinks from 3.25 by 0.075 per frame,
 * brightening while scale is still 0.75 or more, and ends at scale 0 after about 44 frames. Either
 * type destroys itself if the round's game mode no longer matches.
 */
using UnityEngine;

public class ChangeEffect : MonoBehaviour {

	private PaddleSet target;
	private int type;

	private int timer;
	private float bright;
	private Vector2 scale = default( Vector2 );

	void Awake () {
	}

	void Start () {
	}

	void Update () {
		if ( CommonController.SystemPause || SceneGameController.GamePause ) {
			return;
		}

		if ( target == null ) {
			Destroy( gameObject );
			return;
		}

		transform.localScale = scale;
		GetComponent<SpriteRenderer>().color = new Color( bright, bright, bright, 1f );
		switch ( type ) {
			case 0:
				//成長中パドル消失。
				if ( SceneGameController.RoundGameMode != 1 ) {
					Destroy( gameObject );
				}
	
				scale.x += 0.05f;
				scale.y += 0.05f;
				if ( scale.x < 2f ) {
				} else {
					// Dimming from 1 at 0.015 per frame lasts about 67 frames, and then the effect
					// ends.
					bright -= 0.015f;
				}
				if ( bright <= 0f ) {
					target.MoveMask = false;
					Destroy( gameObject );
				}

				if ( timer == 30 ) {
					PaddleSet.Pds.Save();
					PaddleSet.Pds.CatchEnable = false;
					PaddleSet.Pds.ReleaseRequest = true;
				}
				
				if ( timer < 31 ) {
					SceneGameController.AdaptScroll( this.gameObject, target.Position );
				} 
	
				if ( timer == 40 ) {
					PaddleSet.Pds.Reset();
					SceneGameController.RoundBow.SetEnable();
					SceneGameController.VanishAllItems();
				}

				if ( timer == 100 ) {
					if ( SceneGameController.RoundAutoPlay != 0 ) {
						SceneGameController.RoundBow.CamouflageDetect();
					}	
				}

				break;
			case 1:
				//改装中パドル出現。
				if ( SceneGameController.RoundGameMode != 0 ) {
					Destroy( gameObject );
				}

				scale.x -= 0.075f;
				scale.y -= 0.075f;
				if ( scale.x < 0.75f ) {
				} else {
					bright += 0.04f;
				}
				if ( scale.x <= 0f ) {
					target.MoveMask = false;
					Destroy( gameObject );
				} 
				SceneGameController.AdaptScroll( this.gameObject, target.Position );
				break;
		}
		timer++;
	}

	public void Initialize ( PaddleSet target, int type ) {
		this.target = target;
		this.type = type;
		SceneGameController.AdaptScroll( this.gameObject, target.Position );
		timer = 0;
		target.MoveMask = true;
		switch ( type ) {
			case 0:
				scale.x = 0f;
				scale.y = 0f;
				bright = 1f;
				break;
			case 1:
				scale.x = 3.25f;
				scale.y = 3.25f;
				bright = 0f;
				break;
		}
		transform.localScale = scale;
		GetComponent<SpriteRenderer>().color = new Color( bright, bright, bright, 1f );
	}
}
