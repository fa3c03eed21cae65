/*
 * Keeps a sprite on an invader's position plus an offset, matching its rotation, on each unpaused
 * frame. Its alpha fades toward 1 while Changing is set and toward 0 otherwise. The part destroys
 * itself once the invader's Life is zero or less. Sprites come from the Texture/block sheet,
 * cached in a static array shared by all instances. StartAnimation plays
 * Block.AnimationTableDurable one entry per frame, then settles on sprite 8.
 */
using UnityEngine;

/* 関連付けられたインベーダーが存在するあいだだけ存在し、
 * そいつと同じグラフィック＆座標で極少量入力されたフィールド色に染まるパーツ。
 * もうひとり自分は生成しない（究極わざのオプションデバイスで使われているものと一緒）
 */
public class MimicryParts : MonoBehaviour
{
	private static Sprite[]	sprites;
	
	private Invader		invader;
	private Vector2	offset;
	private Color	color = new Color( 1.0f, 1.0f, 1.0f, 0.0f );
	public bool		Changing;	// フィールドの色に染まっていく状態
	
	// めだまビームアニメ用
	private bool	animating = false;
	private int			animationTimer = -1;
	private int[]		animationTable;
	
	void Awake()
	{
		// Every instance's Awake reloads the sheet into the shared static array.
		sprites = Resources.LoadAll<Sprite>( "Texture/block" );
	}
	
	void Start()
	{
	}
	
	void Update()
	{
		// Pause
		if ( CommonController.SystemPause || SceneGameController.GamePause )
			return;
		
		if ( invader.Life > 0.0f ) {
			Vector2	position = ( Vector2 )invader.transform.position;
			position += offset;
			transform.position = ( Vector3 )position;
			transform.eulerAngles = invader.transform.eulerAngles;
			
			// めだまビームアニメ
			if ( animating ) {
				// The table is ended by -1. Each frame shows the next entry; on the terminator the
				// part returns to sprite 8 and stops animating.
				if ( animationTable[ animationTimer ] == -1 ) {
					animating = false;
					ChangeSprite( 8 );
				} else {
					ChangeSprite( animationTable[ animationTimer ] );
					animationTimer ++;
				}
			}
			
			// フィールド色との差異（関連付けられているインベーダーの色は常に変わっているため。）
			if ( Changing ) {
				// Alpha moves by 0.05 per frame, so a full fade between 0 and 1 takes 20 frames.
				if ( color.a < 1.0f ) {
					color.a += 0.05f;
					if ( color.a > 1.0f )
						color.a = 1.0f;
				}
			} else {
				if ( color.a > 0.0f ) {
					color.a -= 0.05f;
					if ( color.a < 0.0f )
						color.a = 0.0f;
				}
			}
			
			// Reapplied every frame, including frames where alpha is already at its limit.
			ChangeColor( color );
		} else {
			// 消去
			Destroy( gameObject );
		}
	}
	
	// 初期化
	public void Initialize( Invader invader, Vector2 offset, int sortingOrder )
	{
		this.invader = invader;
		this.offset = offset;
		
		// 初期座標割り出しと配置
		Vector2	position = ( Vector2 )invader.transform.position;
		position += offset;
		transform.position = ( Vector3 )position;
		transform.eulerAngles = invader.transform.eulerAngles;
		ChangeSprite( 8 );
		// Starts as transparent white, so the part stays invisible until Changing raises its
		// alpha.
		ChangeColor( color );
		
		// プライオリティ設定
		renderer.sortingOrder = sortingOrder;
		
		// 影の生成
		Shadow.GenerateShadow( gameObject );
	}
	
	// めだまビームアニメ起動
	public void StartAnimation()
	{
		animating = true;
		animationTable = Block.AnimationTableDurable;
		animationTimer = 0;
	}
	
	// スプライト画像のチェンジ
	public void ChangeSprite( int pat )
	{
		SpriteRenderer	spriteRenderer = GetComponent<SpriteRenderer>();
		spriteRenderer.sprite = sprites[ pat ];
	}
	
	// スプライト色のチェンジ
	public void ChangeColor( Color color )
	{
		SpriteRenderer	spriteRenderer = GetComponent<SpriteRenderer>();
		spriteRenderer.color = color;
	}
}
