/*
 * Marks the enemy a ball is homing on and follows that enemy every unpaused frame. Initialize
 * stores the ball and its current HomingTargetEnemy, and sets the colours, scale and period used
 * by the inherited Display. Mode 0 lasts while the ball still has a target and the enemy exists,
 * is alive and CheckGameModeInvader is false. Otherwise mode 1 fades the marker out and destroys
 * it.
 */
using UnityEngine;


public class HomingTarget : Target
	{
	Ball ball;
	Enemy enemy;


	void Awake()
	{
		}

	// Use this for initialization
	void Start () {
		}
	
	// Update is called once per frame
	void Update ()
	{
		if( CommonController.SystemPause || SceneGameController.GamePause )
			return;
		if( enemy != null )
			transform.position = enemy.transform.position;
		Display();

		// 旧行動パターン保存
		ModeOld = Mode;

		// 今の行動
		switch( Mode )
			{
			// 予約していない場合はフェードアウトを経由して削除
			case 0:
			if( ball.HomingTargetEnemy == null || enemy == null
			|| SceneGameController.CheckGameModeInvader() )
				Mode = 1;
			if( enemy != null && ! enemy.CheckAlive() )
				Mode = 1;
			break;

			// フェードアウト、終了
			case 1:
			if( FadeOut( 0.08f ) )
				Destroy( gameObject );
			break;
			}
		
		// 経過時間リセット
		if( Mode != ModeOld )
			ModeTimer = 0;
		else
			ModeTimer ++;
			
		GeneralTimer ++;
		}
	
	
	public void Initialize( Ball ball )
		{
		this.ball = ball;
		enemy = ball.HomingTargetEnemy;
		ColorDefine0 = new Color( 0f, 0f, 1f, 1f );
		ColorDefine1 = new Color( 0.5f, 0.5f, 1f, 1f );
		ScaleDefine = new Vector2( 0.5f, 0.5f );
		Period = 16f;
		Mode = ModeOld = 0;
		ModeTimer = 0;
		GeneralTimer = 0;
		if( enemy != null )
			transform.position = enemy.transform.position;
		Display();
		}
	}
