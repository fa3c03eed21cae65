/*
 * Runs the player's drag-to-aim launcher. Once SetEnable is called and auto play is off, Update
 * steps through the idle, select, normal and disappear modes and reads the mouse in world space. A
 * press near the bottom anchors the bow, dragging pulls the chord, and releasing a valid pull
 * marks a shot and fades the launcher out. Draw turns the pull into direction and arrowScale, then
 * draws the chord, the arrow and a bouncing trajectory preview. Display pushes the state to the
 * sprites. Callers poll CheckDetected, then read the shot from GetBallPosition, GetPaddlePosition
 * and GetBallDirection.
 */
using UnityEngine;

public class Bow : MonoBehaviour {

	public GameObject ArrowPrefab;
	public GameObject LinePrefab;

	private bool enable;
	private bool detected;
	private Vector2 position;
	private Vector2 positionChordShootOffset = new Vector2( 0f, 0.6f );
	private Vector2 positionChordShootStart;

	private Vector2 positionChordShoot;
	private Vector2 positionChordShootAdjust;
	private Vector2 positionTouchStart;
	private Vector2 scale;
	/// <summary>
	/// The aim angle in half-turns from straight up: 0 points up, positive values lean right, and
	/// ±0.5 would be horizontal.
	/// </summary>
	private float direction;
	private float arrowScale;

	private Vector2 positionChordSideOffset = new Vector2( 1.28f, 0f );
	private Line[] lineChord = new Line[ 2 ];
	private Line[] lineExtend = new Line[ 9 ];
	private float alpha;
	private float alphaMultiply;

	private Arrow arrow;

	private Vector2 selectHit = new Vector2( 0.6f, 0.6f );

	private GameObject bowPaddle;

	private const int modeIdle = 0;
	private const int modeSelect = 1;
	private const int modeNormal = 2;
	private const int modeDisappear = 3;
	private int mode;
	private int modeOld;
	private int modeTimer;

	private const float alphaSpeed = 0.05f;
	private const float alphaAppear = 0f;
	private const float alphaNormal = 1f;
	private const float alphaDisappear = 0f;

	/// <summary>
	/// A shot must aim within 0.45 half-turns, which is 81 degrees, of straight up.
	/// </summary>
	private const float directionMinimum = -0.45f;
	private const float directionMax = 0.45f;

	private const float arrowScaleMax = 2f;

	private const int lineExtendCount = 9;

	void Awake () {
		GameObject gameObject;
		//Linesの生成。
		for ( int i = 0; i < 2; i++ ) {
			gameObject = ( GameObject )Instantiate( LinePrefab );
			lineChord[ i ] = gameObject.GetComponent<Line>();
		}
		for ( int i = 0; i < lineExtendCount; i++ ) {
			gameObject = ( GameObject )Instantiate( LinePrefab );
			lineExtend[ i ] = gameObject.GetComponent<Line>();
		}

		//矢の生成
		gameObject = ( GameObject )Instantiate( ArrowPrefab );
		arrow = gameObject.GetComponent<Arrow>();

		//装備パターンの取得。
		int numPaddle = Preferences.InfoPlayer.Get_PaddleEquipped();
		ConfigPaddle paddleData = CommonController.PaddleDefine[ numPaddle ];

		//弓の画像読み込み。
		GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>( "Texture/Bow" + paddleData.Rank );

		//パドル画像。
		bowPaddle = ( GameObject )Instantiate( Resources.Load( "Prefab/BowPaddlePrefab" ));
		bowPaddle.transform.parent = transform;

		bowPaddle.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>( string.Format( "Character/paddle{0:000}", paddleData.Image ));
		// One below the bow's own sorting order, so the paddle draws behind the bow.
		bowPaddle.renderer.sortingOrder = renderer.sortingOrder - 1;
	}

	void Start () {
	}

	void Update () {
		if ( CommonController.SystemPause || SceneGameController.GamePause ) {
			return;
		}

		if ( ! enable || SceneGameController.RoundAutoPlay != 0 ) {
			return;
		}
		Vector2 mousePosition = Camera.main.ScreenToWorldPoint( Input.mousePosition );

		//描画のクリア
		for ( int i = 0; i < lineExtendCount; i++ ) {
			// Preview lines are erased every frame and redrawn only by Draw, and only while the
			// pull is valid.
			lineExtend[ i ].Erase();
		}

		// Saving the mode lets the end of Update reset modeTimer on a change, so each mode sees
		// modeTimer 0 on its first frame.
		modeOld = mode;
		switch ( mode ) {
			case modeIdle:
				if ( modeTimer == 0 ) {
					detected = false;
				}
				if ( enable ) {
					position = new Vector2( 0f, -3.26f );
					positionChordShootStart = position - positionChordShootOffset;
					positionChordShoot = positionChordShootStart;
					DisplayOn();
					alphaMultiply = 1f;
					mode = modeSelect;
				}
				break;
			case modeSelect:
				//チュートリアル用
				if ( modeTimer == 0 ) {
					UserInterfaceController.RequestScenarioOnce( "tutorial02" );
				}
				if ( Input.GetMouseButtonDown( 0 ) ) {
					// Only a press in the lower strip starts a pull. The bow's x is then clamped
					// to ±2.7 so the bow stays on screen.
					if ( mousePosition.y <= -2.88f ) {
						position = new Vector2( mousePosition.x, -3.26f );
						//画面外で台にならないように。
						if ( position.x < -2.7f ) {
							position.x = -2.7f;
						}
						if ( position.x > 2.7f ) {
							position.x = 2.7f;
						}
						positionChordShootStart = position - positionChordShootOffset;

						positionChordShoot = positionChordShootStart;
						positionTouchStart = mousePosition;
						mode = modeNormal;
					}
				}
				Draw( false );
				break;
			case modeNormal:
				// The chord follows the drag offset from the press point, not the pointer itself.
				positionChordShoot = positionChordShootStart + ( mousePosition - positionTouchStart );
				//発射できるかをチェック。
				bool selected =	arrowScale > 1.2f &&
						direction >= directionMinimum && direction <= directionMax &&
						positionChordShoot.y <= -2.88f - Paddle.HitDefine.y;
				// A release is a shot when the pull is over 1.2 times the rest length, the angle
				// is in range and the chord is low enough. Any other release snaps the chord back
				// and returns to select mode.
				if ( Input.GetMouseButtonUp( 0 ) ) {
					if ( ! selected ) {
						positionChordShootStart = position - positionChordShootOffset;
						positionChordShoot = positionChordShootStart;
						mode = modeSelect;
					} else {
						//記録して、終了。
						detected = true;
						alpha = 1f;
						mode = modeDisappear;
					}
				}
				Draw( selected );
				break;
			case modeDisappear:
				// At 0.05 per frame, the fade from 1 takes 20 frames before SetDisable hides
				// everything.
				alpha -= alphaSpeed;
				if ( alpha <= 0f ) {
					alpha = alphaDisappear;
					SetDisable();
				}
				lineChord[ 0 ].SetAlpha( alpha );
				lineChord[ 1 ].SetAlpha( alpha );
				arrow.SetAlpha( alpha );
				break;
		}

		//modeのリフレッシュ
		if ( mode != modeOld ) {
			modeTimer = 0;
		} else {
			modeTimer += 1;
		}

		Display();
	}

	//チェーン発射台の線を引く
	private void Draw ( bool selected ) {

		// Atan2 of the bow-minus-chord vector, with x passed first, measures from straight up;
		// dividing by π gives half-turns.
		direction = Mathf.Atan2( position.x - positionChordShoot.x, position.y - positionChordShoot.y ) / Mathf.PI;

		float dx = positionChordShoot.x - position.x;
		float dy = positionChordShoot.y - position.y;
		// This is the pull length over the 0.6 rest offset, capped at 2. A straight-down pull of
		// 0.9 gives scale 1.5 and direction 0.
		arrowScale = Mathf.Sqrt( dx * dx + dy * dy ) / positionChordShootOffset.y;
		if ( arrowScale >= arrowScaleMax ) {
			arrowScale = arrowScaleMax;
		}
		// The drawn chord point sits on the aim line at the capped length, so over-dragging never
		// stretches the bow past 1.2 units.
		positionChordShootAdjust = new Vector2(
				position.x - Mathf.Sin( direction * Mathf.PI ) * positionChordShootOffset.y * arrowScale,
				position.y - Mathf.Cos( direction * Mathf.PI ) * positionChordShootOffset.y * arrowScale
				);

		alpha = 1f;
		// An invalid pull blinks: bit 3 of modeTimer halves the alpha on frames 0–7, 16–23 and so
		// on.
		if ( ! selected && ( modeTimer & 0x8 ) == 0 ) {
			alpha = .5f;
		}

		lineChord[ 0 ].Set( positionChordShootAdjust, CalculatePosition( position, -positionChordSideOffset ), alpha ); 
		lineChord[ 1 ].Set( positionChordShootAdjust, CalculatePosition( position, positionChordSideOffset ), alpha );

		arrow.Set( positionChordShootAdjust, arrowScale * 2, direction, alpha );

		if ( selected ) {
			Vector2 home = positionChordShootAdjust;
			Vector2 shootPosition = new Vector2();
			float k = direction;
			bool extendMax = false;
			for ( int i = 0; i < lineExtendCount; i++ ) {
				shootPosition.y = 3.9f;	//最後に、残像が出なくするため上端をわずかに超えておく。
				// Each segment runs toward the top edge. If it would cross a side wall at x ±3
				// first, it stops on the wall and the next segment mirrors the angle. Example:
				// from (0, -4) with k 0.25 (45 degrees), the top is reached at x 7.9, so the
				// segment ends at (3, -1). The mirrored segment reaches y 3.9 at x -1.9 and ends
				// the preview.
				shootPosition.x = home.x + ( shootPosition.y - home.y ) * Mathf.Tan( k * Mathf.PI );
				if ( shootPosition.x >= -3f && shootPosition.x <= 3f ) {
					extendMax = true;
				} else {
					if ( k > 0f ) {
						shootPosition.x = 3f; 
					} else {
						shootPosition.x = -3f;
					}
					shootPosition.y = home.y + ( shootPosition.x - home.x ) / Mathf.Tan( k * Mathf.PI );
				}
				lineExtend[ i ].Set( home, shootPosition, alpha );
				home = shootPosition;
				k *= -1f;
				if ( extendMax ) {
					break;
				}
			}
		}
	}

	/// <summary>
	/// Rotates offset clockwise by the aim angle and adds it to home, which places the chord ends
	/// at the bow tips.
	/// </summary>
	private Vector2 CalculatePosition ( Vector2 home, Vector2 offset ) {
		Vector2 result = new Vector2();
		float s = Mathf.Sin( direction * Mathf.PI );
		float c = Mathf.Cos( direction * Mathf.PI );
		result.x = home.x + offset.x * c + offset.y * s;
		result.y = home.y - offset.x * s + offset.y * c;
		return result;
	}

	private void Display () {
		renderer.enabled = enable;
		transform.position = position;
		transform.localScale = scale;
		transform.eulerAngles = new Vector3( 0f, 0f, Enemy.DirectionToEuler( direction + 1f ));
		// alphaMultiply scales every part together, while alpha carries the blink and the fade.
		Color c = new Color( 1f, 1f, 1f, alpha * alphaMultiply );
		GetComponent<SpriteRenderer>().color = c;
		bowPaddle.GetComponent<SpriteRenderer>().color = c;
		arrow.SetAlpha( alpha * alphaMultiply );
		lineChord[ 0 ].SetAlpha( alpha * alphaMultiply );
		lineChord[ 1 ].SetAlpha( alpha * alphaMultiply );
	}

	private void DisplayOn () {
		scale = new Vector2( 1f, 1f );
		direction = 0f;
		alpha = 1f;
		Display();
	}

	private void DisplayOff () {
		alpha = 0f;
		Display();

		lineChord[ 0 ].Erase();
		lineChord[ 1 ].Erase();
		arrow.Erase();
	}

	public bool CheckEnable () {
		return enable;
	}

	public void SetEnable () {
		enable = true;
		detected = false;
		DisplayOff();
		mode = modeOld = modeIdle;
		modeTimer = 0;
	}

	public void SetDisable () {
		enable = false;
		detected = false;
		DisplayOff();
	}

	/// <summary>
	/// Read-and-clear: each shot is reported to the first caller only.
	/// </summary>
	public bool CheckDetected () {
		bool memory = detected;
		detected = false; 
		return memory;
	}

	/// <summary>
	/// Marks a shot without input, at a random allowed angle from (0, -4) in screen space.
	/// ChangeEffect calls this under auto play.
	/// </summary>
	public void CamouflageDetect () {
		positionChordShootAdjust = new Vector2( 0f, -4f );
		direction = Random.Range( directionMinimum, directionMax );
		detected = true;
		alpha = 1f;
		mode = modeOld = modeDisappear;
		enable = false;

	}

	public Vector2 GetPaddlePosition () {
		Vector2 result = positionChordShootAdjust;
		// The launcher works in screen space; adding the round's scroll position converts to world
		// coordinates.
		result.y += SceneGameController.RoundScrollPosition;
		return result;
	}

	public Vector2 GetBallPosition () {
		Vector2 result = positionChordShootAdjust;
		result.x += Mathf.Sin( direction * Mathf.PI ) * 0.8f;
		result.y += Mathf.Cos( direction * Mathf.PI ) * 0.8f;
		result.y += SceneGameController.RoundScrollPosition;
		return result;
	}

	public float GetBallDirection () {
		return direction;
	}
}
