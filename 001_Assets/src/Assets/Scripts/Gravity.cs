/*
 * Base behaviour for gravity sources such as gravity balls and black holes. GravityEffect pulls a
 * ball's position toward Position with a force of Power divided by the squared distance. The
 * squared distance is floored at 0.1, and nothing happens beyond DistanceSquare. It then turns the
 * ball's direction (in half-turns, wrapped into (-1, 1]) toward the pulled velocity by at most
 * 0.005 per call. Example: direction 0.9 and new heading -0.95 differ by -1.85, which wraps to
 * 0.15 and is clamped to 0.005, giving 0.905. The spd argument is a copy, so only pos and
 * direction reach the caller.
 */
using UnityEngine;

public class Gravity : MonoBehaviour
{
	public	const int	KindGravityBall				=	0;			//	重力球
	public	const int	KindBlackHole				=	1;			//	ブラックホール

	public	const float	CornerRange					=	0.08f;		//	角判定サイズ

	public	int			Kind;									//	種類（0:重力球）
	public	Vector2		Position;								//	中心位置
	public	float		Size;									//	大きさ
	public	Vector2		Hit;									//	当たり判定半分のサイズ（中心から辺まで）
	/// <summary>
	/// Compared with squared distances, so it is a squared range.
	/// </summary>
	public	float		DistanceSquare;							//	有効距離
	public	bool		Reflect;								//	跳ね返る当たり判定を持っているかどうか
	public	float		Power;									//	吸着力
	public	float[]		CornerRadian;							//	コーナーから辺の中心までの角度
	public	int			Mode;									//	内部状態
	public	int			ModeOld;								//	内部状態前回値
	public	float		ModeTimer;								//	内部状態タイマー
	public	float		GeneralTimer;							//	全般タイマー

	public void GetCornerRadian()
	{
		CornerRadian	=	new float[4];

		//	左下から
		CornerRadian[0]	=	Mathf.Atan2(-Hit.x, Hit.y);
		CornerRadian[1]	=	Mathf.Atan2(Hit.x, Hit.y);
		CornerRadian[2]	=	Mathf.Atan2(Hit.x, -Hit.y);
		CornerRadian[3]	=	Mathf.Atan2(-Hit.x, -Hit.y);
	}

	//	スプライト変更
	public void ChangeSprite(Sprite sprite)
	{
		SpriteRenderer	spriteRenderer				=	GetComponent<SpriteRenderer>();
		spriteRenderer.sprite						=	sprite;
	}

	//	色変更
	public void ChangeColor(Color color)
	{
		SpriteRenderer	spriteRenderer				=	GetComponent<SpriteRenderer>();
		spriteRenderer.color						=	color;
	}

	//	重力影響を受けている場合の処理
	public	virtual	void GravityEffect(Ball ball, ref Vector2 pos, Vector2 spd, ref float direction)
	{
		float	distanceX			=	Position.x - pos.x;
		float	distanceY			=	Position.y - pos.y;
		float	distanceSquare		=	distanceX * distanceX + distanceY * distanceY;
		// The floor keeps the force finite when the ball sits on the centre.
		if (distanceSquare <= 0.1f)
		{
			distanceSquare	=	0.1f;
		}

		//	有効距離内にあるかチェック
		if (DistanceSquare	>= distanceSquare)
		{
			//	独自の計算式で計算（遠距離やハードの場合はもう少しチューニングが必要）
			float	power		=	Power / distanceSquare;
			// The angle and sin/cos round trip give a unit vector toward the centre, scaled by
			// power.
			float	rad			=	Mathf.Atan2(distanceX, distanceY) / Mathf.PI;
			Vector2	placePower	=	new	Vector2(Mathf.Sin(rad * Mathf.PI) * power,
											Mathf.Cos(rad * Mathf.PI) * power);

			pos				+=	placePower;
			spd				+=	placePower;

			rad				=	Mathf.Atan2(spd.x, spd.y) / Mathf.PI;
			rad				-=	direction;

			if (rad > 1.0f)
			{
				rad		-=	2.0f;
			}
			else if (rad <= -1.0f)
			{
				rad		+=	2.0f;
			}

			float	radPower	=	Mathf.Abs(rad);
			if (rad != 0)
			{
				float	radOppose	=	radPower / rad;

				//	差分が0.005以上なら0.005のみ加算
				float	revice		=	0.005f;
				if (radPower > revice)
				{
					radPower		=	revice;
				}

				direction			+=	radPower * radOppose;

				//	方向補正
				if (direction > 1.0f)
				{
					direction	-=	2.0f;
				}
				else if (direction <= -1.0f)
				{
					direction	+=	2.0f;
				}
			}
		}
	}

	//	ボールがヒットしたときの処理（有効だったらtrue）
	public	virtual	bool	HitByBall(Ball ball, float rad, int damage)
	{
		// Default: every hit counts as valid.
		return	true;
	}
}
