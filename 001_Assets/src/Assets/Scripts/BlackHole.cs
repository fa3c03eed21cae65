/*
 * Gravity source that pulls but never reflects and slowly spins. Initialize sets kind, position,
 * hit box, pull range and power. Each unpaused Update rotates the sprite in normal mode, tracks
 * how long the mode has lasted, and follows the scroll.
 */
using UnityEngine;

public class BlackHole : Gravity
{
	const int	modeNormal			=	0;
	const float	scaleDefine			=	0.5f;		//	表示の大きさ
	const float	distance			=	6f;			//	有効距離（当たり判定の倍数）
	const float	powerDefine			=	0.002f;		//	吸着力
	const float	rotationSpeed		=	-3f;		//	回転速度

	static	Vector2	hitDefine		=	new	Vector2(0.1f, 0.1f);

	void Awake()
	{
	}

	void Start()
	{
	}

	void Update()
	{
		if (CommonController.SystemPause || SceneGameController.GamePause)
		{
			return;
		}

		ModeOld	=	Mode;
		switch (Mode)
		{
			case modeNormal:
				//	渦を回す
				transform.Rotate(0f, 0f, rotationSpeed / SceneGameController.GetSlowRatio());
				break;
		}

		// ModeOld is taken before the switch, so any mode change made inside it resets the timer.
		if (Mode != ModeOld)
		{
			ModeTimer	=	0f;
		}
		else
		{
			ModeTimer++;
		}

		//	スクロールによる調整
		SceneGameController.AdaptScroll(gameObject, Position, 2f);
		GeneralTimer++;
	}

	//	初期化（吸い込むだけで跳ね返さない）
	public void Initialize(Vector2 territory)
	{
		Kind			=	KindBlackHole;
		Position		=	territory;
		SceneGameController.AdaptScroll(gameObject, Position);
		Size			=	1f;
		Hit				=	hitDefine * Size;
		// Squared pull range from six times the hit box. With size 1, each axis is 0.1 × 6 = 0.6,
		// so the value is 0.36 + 0.36 = 0.72.
		DistanceSquare	=	Hit.x * distance * Hit.x * distance
						+	Hit.y * distance * Hit.y * distance;
		GetCornerRadian();
		Reflect			=	false;
		Power			=	powerDefine * Size;
		transform.localScale	=	new Vector2(scaleDefine * Size, scaleDefine * Size);

		Mode			=	ModeOld	=	modeNormal;
		ModeTimer		=	0f;
		GeneralTimer	=	0f;
	}
}
