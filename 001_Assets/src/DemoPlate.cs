/*
 * Shows a round start or end plate that zooms in from 2.2 times its size, holds, fades out, and
 * destroys itself after the given number of frames. With waitScroll set, it stays hidden while the
 * scroll start demo runs.
 */
using UnityEngine;

// ラウンド開始・終了の表示板(表示時間が過ぎると消える)
public class DemoPlate : MonoBehaviour {

	private Vector2 position;
	private int time;
	private int timer;
	private bool waitScroll;
	private bool voice;

	private const float scaleStart = 2.2f;
	private const int scaleTime = 10;
	private const int fadeOutTime = 30;

	void Update () {
		if ( CommonController.SystemPause || SceneGameController.GamePause ) {
			return;
		}

		// 開始時はスクロールデモが終わるのを待つ
		if ( waitScroll && SceneGameController.RoundScrollStartDemo ) {
			renderer.enabled = false;
			return;
		}
		renderer.enabled = true;

		// timer stays 0 while waiting for the scroll, so the voice plays on the first frame
		// actually shown.
		if ( timer == 0 && voice ) {
			SoundController.Snc.PlayVoice( 3 );
		}

		//拡大度合いの算出。
		float scale = 1f;
		if ( timer <= scaleTime ) {
			// Sine ease-out from 2.2 to 1 over 10 frames; for example, timer 5 gives 2.2 −
			// 1.2·sin(π/4) ≈ 1.35.
			scale = scaleStart + ( 1f - scaleStart ) * Mathf.Sin( ( Mathf.PI / 2f ) * ( ( float )timer / scaleTime ) );
		}

		//色を算出。
		float alpha = 1f;
		if ( timer >= time - fadeOutTime ) {
			// Fades linearly over the last 30 frames; with time 120, timer 105 gives alpha 0.5.
			alpha = Mathf.Clamp01( ( float )( time - timer ) / fadeOutTime );
		}

		transform.position = position;
		transform.localScale = new Vector2( scale, scale );
		GetComponent<SpriteRenderer>().color = new Color( 1f, 1f, 1f, alpha );

		timer++;
		if ( timer >= time ) {
			Finish();
		}
	}

	public void Initialize ( Vector2 position, int time, bool waitScroll, string spriteName, bool voice ) {
		this.position = position;
		this.time = time;
		this.waitScroll = waitScroll;
		this.voice = voice;
		timer = 0;
		GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>( "TextureMap/" + spriteName );
		transform.position = position;
		// Hidden until the first unpaused Update, which also handles the scroll wait.
		renderer.enabled = false;
	}

	public void Finish () {
		Destroy( gameObject );
	}

}
