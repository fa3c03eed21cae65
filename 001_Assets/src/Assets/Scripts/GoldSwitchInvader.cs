/*
 * Path-following gimmick that the ball must break. Each frame it advances its Gimmick path while
 * alive and not in hit-stun. It jitters sideways during the stun frames and destroys itself once
 * dead. HitByBall applies damage only from a missing ball, a Type 0 ball or one that has touched
 * the paddle; other balls just bounce off. A killing hit updates the round counter, score and
 * combo.
 */
using UnityEngine;

public class GoldSwitchInvader : Gimmick
{
	/// <summary>
	/// Frames of invulnerability after a non-fatal hit; the path also pauses during them.
	/// </summary>
	private	const int	noHitDefine	=	30;

	private	const int	modeNormal		=	0;
	private	const int	modeDeath		=	1;

	private	static	Vector2		hitDefine	=	new	Vector2(0.36f, 0.36f);	//	何も考えずに36＊36直接指定で（ボールが引っかからないように）

	private	float		life;						//	残りライフポイント
	private	int			noHit;						//	無敵時間

	private	int			bound;						//	屈折先

	void Awake()
	{
	}

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		//	ゲームポーズ中
		if (CommonController.SystemPause || SceneGameController.GamePause)
		{
			return;
		}

		//	死んでいなければ更新
		if (CheckAlive() && noHit == 0 && !SceneGameController.RoundBlockGroupStop)
		{
			UpdatePath();
		}

		ModeOld	=	Mode;
		switch (Mode)
		{
			case modeNormal:
				break;
			case modeDeath:
				// GeneralTimer counts frames from Initialize, not from death, so an invader that
				// dies late is removed on the next frame.
				if (GeneralTimer >= 5)
				{
					Destroy(gameObject);
				}
				break;
		}

		//	スクロール反映
		Vector2		position											=	Position;
		if (noHit > 0)
		{
			noHit--;
		}
		if (noHit > 0)
		{
			// Alternates between +0.03 and -0.03 every two frames, from bit 1 of noHit. The
			// position is only offset for display and Position itself is unchanged.
			position.x														+=	(((noHit >> 1) & 1) * 2 - 1) * 0.03f;
		}
		SceneGameController.AdaptScroll(gameObject, position, 0.8f);

		//	モードが変わったらタイマーを初期化
		if (Mode != ModeOld)
		{
			ModeTimer	=	0;
		}
		else
		{
			ModeTimer++;
		}
		GeneralTimer++;
	}

	public	void	Initialize(Vector2 territory, float[] parameter)
	{
		Kind			=	Gimmick.KindGoldSwitchInvader;
		Position		=	territory;
		SceneGameController.AdaptScroll(gameObject, Position);

		// The path starts before the collision fields are set, and the first motion command is
		// read here.
		InitializePath(parameter);

		life			=	1.0f;
		GetCornerRadian();
		Hit				=	hitDefine;
		Reflect			=	true;
		noHit			=	0;

		Mode			=
		ModeOld			=	modeNormal;
		ModeTimer		=
		GeneralTimer	=	0;

		Shadow.GenerateShadow(gameObject);
	}

	public	override	bool	CheckAlive()
	{
		return	Mode != modeDeath;
	}

	public	override	void		HitByBall(Ball ball, float rad, float damage, out bool broken, out bool reflect)
	{
		broken			=	false;
		reflect			=	false;

		//	無敵時間中、CheckAlive他なら処理しない
		if (noHit > 0 || !CheckAlive())
		{
			return;
		}
		reflect			=	true;

		// A null ball still damages, so callers can pass null for hits that don't come from a
		// ball.
		bool	line	=	false;
		if (ball == null)
		{
			line		=	true;
		}
		else if (ball.Type == 0 || ball.HitWithPaddle)
		{
			line		=	true;
		}

		if (line)
		{
			// Life starts at 1.0, so one hit with damage 1 or more kills. A smaller hit starts the
			// 30-frame stun instead.
			life	-=	damage;

			if (life <= 0)
			{
				broken		=	true;
				GenerateExplosion(Position, 1.0f);
				Mode		=	modeDeath;
				SceneGameController.RoundGoldSwitchInvaderCountLeft--;
				// Awards 1000 points scaled by 1 plus the round's object score skill.
				SceneGameController.AddScoreWithMultiplyDisplay(1000, 1.0f + SceneGameController.RoundSkillScoreMultiplyObject, Position);
				if (ball != null)
				{
					if (ball.CheckCombo())
					{
						SceneGameController.AddCombo();
					}
				}
			}
			else
			{
				noHit		=	noHitDefine;
			}
		}
	}
}
