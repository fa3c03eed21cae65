/*
 * Base behaviour for field gimmicks: it holds the collision box (Position, Hit, corner angles),
 * the virtual hooks CheckAlive and HitByBall for subclasses to override, and a small interpreter
 * that moves Position along a scripted path. InitializePath copies a float command list, resets
 * the interpreter and reads the first motion command. UpdatePath then moves Position once per
 * frame and counts pathFrame down; when it reaches zero, AnalyzeParameter reads the next command.
 * The pointers, recorded command starts and repeat counter are shared state across those calls, so
 * a path must always be started through InitializePath.
 */
using UnityEngine;

public class Gimmick : MonoBehaviour
{
	public	const int	KindBomb				=	0;
	public	const int	KindCore				=	1;
	public	const int	KindGoldSwitchBlock		=	2;
	public	const int	KindGoldSwitchInvader		=	3;
	public	const int KindSwitcher			=	900;
	public	const int	KindWaveGimmick			=	901;		//	波状攻撃ギミック
	public	const int	KindMine				=	903;		//	これは爆発後に対象が生成され得る
	public	const float	CornerRange			=	0.08f;		//	角判定サイズ

	public	GameObject	ExplosionPrefab;						//	エクスプロージョンプレハブ

	public	int			Kind;									//	種類（0:爆弾）
	public	Vector2		Position;								//	ブロックの位置（中央）
	public	Vector2		Hit;									//	ブロック当たり判定半分のサイズ（中心から辺まで）
	public	bool		Touching;								//	接触したことがあるか
	public	bool		Reflect;								//	跳ね返る当たり判定を持っているかどうか
	/// <summary>
	/// Filled by GetCornerRadian in radians, using the same Atan2(x, y) convention as the path
	/// code: the angle is measured from +y toward +x.
	/// </summary>
	public	float[]		CornerRadian;							//	コーナーから辺の中心までの角度
	public	int			Mode;									//	内部状態
	public	int			ModeOld;								//	内部状態前回値
	public	float		ModeTimer;								//	内部状態タイマー
	public	float		GeneralTimer;							//	全般タイマー

	/// <summary>
	/// The path script as flat floats: a command number followed by its operands.
	/// </summary>
	private	float[]		parameter				=	new float[400];		//	経路移動用パラメータ
	private	int			parameterPointer;												//	パラメータポインタ
	/// <summary>
	/// Start offsets of the commands read so far, recorded only while no repeat is running; command
	/// 9 jumps back through this table.
	/// </summary>
	private	int[]		parameterCommandPointer	=	new int[400];		//	繰り返し先頭のポインタ
	private	int			parameterCommandCount;											//	繰り返しコマンド コマンドごととに増加します
	private	int			parameterRepeatCount;											//	繰り返しコマンド実行回数
	private	float		pathFrame;														//	経路用フレーム
	private	float		pathDirectionStart;												//	オブジェクトの進行角度開始
	private	float		pathDirectionEnd;												//	オブジェクトの進行角度終了
	private	float		pathDirection;													//	オブジェクトの進行角度
	private	float		pathDirectionSpeed;												//	オブジェクトの進行角度変化
	private	float		pathSpeedStart;													//	オブジェクトの進行速度開始
	private	float		pathSpeedEnd;													//	オブジェクトの進行速度終了
	private	float		pathSpeed;														//	オブジェクトの進行速度
	private	float		pathAcceleration;												//	オブジェクトの進行速度加速度
	private	float		pathOblatenessX;												//	オブジェクトの進行偏平率X
	private	float		pathOblatenessY;												//	オブジェクトの進行偏平率Y
	private	Vector2		homePosition;													//	始点
	private	bool		pathEnd;														//	終了

	/// <summary>
	/// Each entry is the angle of one box corner offset, in this order: (-Hit.x, +Hit.y), (+Hit.x,
	/// +Hit.y), (+Hit.x, -Hit.y), (-Hit.x, -Hit.y). The values come from Hit as it stands when this
	/// is called.
	/// </summary>
	public void GetCornerRadian()
	{
		CornerRadian	=	new float[4];

		//	左下から
		CornerRadian[0]	=	Mathf.Atan2(-Hit.x, Hit.y);
		CornerRadian[1]	=	Mathf.Atan2(Hit.x, Hit.y);
		CornerRadian[2]	=	Mathf.Atan2(Hit.x, -Hit.y);
		CornerRadian[3]	=	Mathf.Atan2(-Hit.x, -Hit.y);
	}

	public	virtual	bool	CheckAlive()
	{
		return true;
	}

	/// <summary>
	/// Default reaction: the gimmick neither breaks nor bounces the ball. Subclasses with a real
	/// collision override this.
	/// </summary>
	public	virtual	void HitByBall(Ball ball, float rad, float damage, out bool broken, out bool reflect)
	{
		broken	=	false;
		reflect	=	false;
	}

	//	経路情報受け渡し
	public	void InitializePath(float[] parameter)
	{
		pathEnd		=	false;

		// Copies exactly 400 values, so the caller's array must hold at least that many.
		for (int count = 0; count < this.parameter.Length; count++)
		{
			this.parameter[count]	=	parameter[count];
		}

		//	経路初期化
		AnalyzeParameterInitialize();
		AnalyzeParameter();
	}

	//	経路毎フレーム更新
	public void UpdatePath()
	{
		//	終了している
		if (pathEnd)
		{
			return;
		}

		// pathDirection is in half-turns: 0 moves along +y and 0.5 along +x. pathSpeed is already
		// in world units per frame and is divided by the slow ratio. Movement is still applied
		// while the game mode is skipping.
		Position	+=	new Vector2(Mathf.Sin(pathDirection * Mathf.PI) * pathOblatenessX,
									Mathf.Cos(pathDirection * Mathf.PI) * pathOblatenessY) * pathSpeed / SceneGameController.GetSlowRatio();

		//	収束中はここから更新をさせないように
		if (!SceneGameController.CheckGameModeSkip())
		{
			pathSpeed		+=	pathAcceleration;
			pathDirection	+=	pathDirectionSpeed;

			//	確認的に使用カウンタを更新しておきます
			pathFrame--;
		}

		//	フレーム数が０になったら次へ
		if (pathFrame == 0)
		{
			AnalyzeParameter();
		}
	}

	//	経路移動 初期化
	private void AnalyzeParameterInitialize()
	{
		parameterPointer		=	0;
		parameterCommandCount	=	0;
		for (int count = 0; count < 400; count++)
		{
			parameterCommandPointer[count]	=	0;
		}
		parameterRepeatCount	=	0;
	}

	//	経路移動
	private void AnalyzeParameter()
	{
		// Each pass reads one command. Only command 9 keeps the loop going, so a jump is followed
		// at once by the motion command it lands on.
		bool	loopAnalyze	=	true;
		while (loopAnalyze)
		{
			//	繰り返しフラグヌルなら繰り返しコマンドポインタに記録
			if (parameterRepeatCount == 0)
			{
				parameterCommandPointer[parameterCommandCount++]	=	parameterPointer;
			}

			//	経路情報
			int		command		=	(int)parameter[parameterPointer++];
			loopAnalyze	=	false;

			switch (command)
			{
				// Command 4 takes frames, start and end direction, and start and end speed in
				// block widths. Direction and speed change linearly over the frames. Example: 60
				// frames turning from 0 to 0.5 adds 0.5/60 each frame.
				case 4:
					pathFrame					=	parameter[parameterPointer++];
					pathDirection				=
					pathDirectionStart			=	parameter[parameterPointer++];
					pathDirectionEnd			=	parameter[parameterPointer++];
					pathDirectionSpeed			=	(pathDirectionEnd - pathDirectionStart) / pathFrame;
					pathSpeed					=
					pathSpeedStart				=	parameter[parameterPointer++] * BlockMapController.BlockSize.x;
					pathSpeedEnd				=	parameter[parameterPointer++] * BlockMapController.BlockSize.x;
					pathAcceleration			=	(pathSpeedEnd - pathSpeedStart) / pathFrame;
					pathOblatenessX				=
					pathOblatenessY				=	1.0f;
					break;
				// Command 5 takes frames, a direction and a speed, and moves in a straight line at
				// constant speed.
				case 5:
					pathFrame					=	parameter[parameterPointer++];
					pathDirection				=
					pathDirectionStart			=
					pathDirectionEnd			=	parameter[parameterPointer++];
					pathDirectionSpeed			=	0;
					pathSpeed					=
					pathSpeedStart				=
					pathSpeedEnd				=	parameter[parameterPointer++] * BlockMapController.BlockSize.x;
					pathAcceleration			=	0;
					pathOblatenessX				=
					pathOblatenessY				=	1.0f;
					break;
				// Command 6 is command 4 plus separate X and Y scale factors, which flatten the
				// curve into an ellipse.
				case 6:
					pathFrame					=	parameter[parameterPointer++];
					pathDirection				=
					pathDirectionStart			=	parameter[parameterPointer++];
					pathDirectionEnd			=	parameter[parameterPointer++];
					pathDirectionSpeed			=	(pathDirectionEnd - pathDirectionStart) / pathFrame;
					pathSpeed					=
					pathSpeedStart				=	parameter[parameterPointer++] * BlockMapController.BlockSize.x;
					pathSpeedEnd				=	parameter[parameterPointer++] * BlockMapController.BlockSize.x;
					pathAcceleration			=	(pathSpeedEnd - pathSpeedStart) / pathFrame;
					pathOblatenessX				=	parameter[parameterPointer++];
					pathOblatenessY				=	parameter[parameterPointer++];
					break;
				// Command 8 ends the path; UpdatePath returns early from then on. Any command
				// number not listed is skipped without operands and ends this read.
				case 8:
					Leave();
					break;
				// Command 9 takes a back-count n and a total run count. Example: with commands A,
				// B, then 9 with n=1 and count 3, the counter is 3 and the jump goes to index
				// 3-2=1, which is B. The third time the 9 is reached, the counter hits 3 and
				// resets, and reading continues past the 9, so B runs three times.
				case 9:
				{
					int	pointer		=	(int)parameter[parameterPointer++] + 1;
					int	repeatCount	=	(int)parameter[parameterPointer++];
					parameterRepeatCount++;
					if (parameterRepeatCount == repeatCount)
					{
						//	リピート終了
						parameterRepeatCount	=	0;
					}
					else
					{
						//	リピートポインタ巻き戻し
						int	commandPointer					=	parameterCommandCount - pointer;
						// A back-count larger than the number of recorded commands clamps to the
						// start of the script.
						if (commandPointer < 0)
						{
							commandPointer	=	0;
						}
						parameterPointer							=	parameterCommandPointer[commandPointer];
					}
					loopAnalyze	=	true;
					break;
				}
			}
		}
	}

	//	経路移動完了
	private void Leave()
	{
		pathEnd	=	true;
	}

	//	gameObject破棄
	private void Vanish()
	{
		//	パーツ削除
		Destroy(gameObject);
	}

	//	スプライト変更
	public void ChangeSprite(Sprite sprite)
	{
		// The GameObject must carry a SpriteRenderer; ChangeColor below has the same need.
		SpriteRenderer	spriteRenderer				=	GetComponent<SpriteRenderer>();
		spriteRenderer.sprite						=	sprite;
	}

	//	色変更
	public void ChangeColor(Color color)
	{
		SpriteRenderer	spriteRenderer				=	GetComponent<SpriteRenderer>();
		spriteRenderer.color						=	color;
	}

	//	エクスプロージョン生成（爆発）
	public void GenerateExplosion(Vector2 position, float scale)
	{
		// ExplosionPrefab must be assigned and must carry an Explosion component. The explosion
		// gets its own GameObject, separate from this gimmick.
		GameObject		gameObject					=	(GameObject)Instantiate(ExplosionPrefab);
		Explosion		explosion					=	gameObject.GetComponent<Explosion>();
		explosion.Initialize(0, position, scale, 2, "BossExplosionSmall");
	}
}
