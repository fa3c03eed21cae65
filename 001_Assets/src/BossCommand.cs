/*
 * Holds one step of a boss script: a type code, a countdown in frames and a float parameter array.
 * Each ...Parameter... constant is an index into Parameter for the command type it is named after.
 */
using UnityEngine;
using System;

public class BossCommand {

	public const int TypeAngle		 = 0;	//フレームをあわせる。
	public const int TypeAngleParameterFrame = 0;	//毎フレーム
	public const int TypeAngleParameterAngle = 1;	//あわせるフレーム数、0なら毎フレーム、自機を狙うなら負の値
	public const int TypeAngleAdd		 = 1;	//フレームをずらす。
	public const int TypeAngleAddParameterFrame = 0;	//フレームのずらす量
	public const int TypeAngleAddParameterAngle = 1;	//ずらすフレーム数、0なら毎フレーム、１なら100フレーム
	public const int TypeAttack			= 2;	//弾を発射場所、パターンを指定して、撃つ。
	public const int TypeAttackParameterPoint	= 0;	//場所
	public const int TypeAttackParameterPattern	= 1;	//パターン
	public const int TypeAttack2			= 3;	//弾を発射場所、弾速、パターンを指定して、撃つ。
	public const int TypeAttack2ParameterPoint	= 0;	//場所
	public const int TypeAttack2ParameterPattern	= 1;	//弾速1
	public const int TypeAttackDot		= 4;	//一定間隔
	public const int TypeAttackDotParameterPoint	= 0;	//場所
	public const int TypeAttackDotParameterPattern	= 1;	//弾速1
	public const int TypeAttackDotParameterDotWait	= 2;	//点間隔
	public const int TypeMotion		= 5;	//モーション	1.0
	public const int TypeMotionParameterMotion	= 0;	//モーション種別


	public int Type;	//識別子
	public float Wait;	//待ち時間
	public float[] Parameter;	//パラメータ一覧

	public BossCommand () {
	}

	public void Initialize ( int type, float wait, float[] parameter ) {
		this.Type = type;
		this.Wait = wait;
		this.Parameter = parameter;
	}

	//経過時間を見て、発動判定
	public bool Advance () {
		// Wait counts down by frames scaled by the slow ratio. With Wait 30 and a slow ratio of 2,
		// each call removes 0.5, so Advance first returns true on the 60th call. Wait keeps going
		// below zero after that, so Advance stays true until Initialize sets it again.
		Wait -= 1.0f / SceneGameController.GetSlowRatio();
		if ( Wait <= 0.0f ) {
			return true;
		} else {
			return false;
		}
	}

	//デバッグ用の表示
	public void DebugPrint () {
		Debug.Log( "Type: " + Type );
		Debug.Log( "Wait: " + Wait );
		for ( int i = 0; i < Parameter.Length; i++ ) {
			Debug.Log( "Parameter[" + i + "]: " + Parameter[i] );
		}
	}

}
