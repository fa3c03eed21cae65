/*
 * Tracks a shield value clamped by Add to 0..valueMax, plus a display value that moves toward it
 * by valueMax/200 per unpaused frame. The previous display value is kept, so CheckValueDispLess
 * can detect a threshold crossed during the last Update. Initialize must be called before Update,
 * because the maximum and the step come from it.
 */
using UnityEngine;

public class MeterShield : MonoBehaviour
{
	public GameObject	WhitePrefab;
	
	// Members
	private float	value, valueBase, valueMax, valueDisp, valueDispStep, valueDispOld;
	private int		timer;
	
	void Awake()
	{
	}
	
	void Start()
	{
	}
	
	void Update()
	{
		// Pause
		if ( CommonController.SystemPause || SceneGameController.GamePause )
			return;
		
		// Saved before stepping, so valueDispOld and valueDisp bracket this frame's movement for
		// CheckValueDispLess.
		valueDispOld = valueDisp;
		if ( valueDisp < value ) {
			valueDisp += valueDispStep;
			if ( valueDisp > value )
				valueDisp = value;
		} else if ( valueDisp > value ) {
			valueDisp -= valueDispStep;
			if ( valueDisp < value )
				valueDisp = value;
		}
		
		timer ++;
	}
	
	// 初期化
	public void Initialize( float valueMax )
	{
		this.valueMax = valueMax;
		// Starting just under valueMax keeps CheckFull and CheckExpectingFull false until
		// something sets the exact maximum, such as SetDirectMax or Add clamping.
		value = valueDisp = valueMax - 0.0000001f;		// 最大値ではなく敢えて若干満たない値
		// With valueMax 100 the step is 0.5, so the display goes from 0 to full in 200 frames.
		valueDispStep = valueMax / 200.0f;				// 200フレームで全回復できるステップ
	}
	
	// 値の取得
	public float Get()
	{
		return value;
	}
	
	// 値の設定
	public void Set( float value )
	{
		this.value = value;
	}
	
	// 値の設定（即反映）
	public void SetDirect( float value )
	{
		valueDisp = this.value = value;
	}
	
	// 最大値の設定（即反映）
	public void SetDirectMax()
	{
		valueDisp = value = valueMax;
	}
	
	// 値の低下が検出されたらtrue
	public bool CheckValueDispLess( float limit)
	{
		// True only on the frame the display drops from at least limit to below it; for example
		// with limit 30, old 30.2 and new 29.7.
		return ( valueDispOld >= limit && valueDisp < limit );
	}
	
	// 値の加算
	public void Add( float add )
	{
		value += add;
		if ( value < 0.0f )
			value = 0.0f;
		if ( value > valueMax )
			value = valueMax;
	}
	
	// 最大値の割合での加算
	public void AddRatio( float ratio )
	{
		Add( valueMax * ratio );
	}
	
	// 値の加算（即反映）
	public void AddDirect( float add )
	{
		Add( add );
		valueDisp = value;
	}
	
	// 最大値を取得
	public float GetMax()
	{
		return valueMax;
	}
	
	// 現在値の割合を取得
	public float GetRatio()
	{
		return value / valueMax;
	}
	
	// 現在表示値の割合を取得
	public float GetDispRatio()
	{
		return valueDisp / valueMax;
	}
	
	// ゼロのときにモードを進めるチェック
	public bool CheckZero()
	{
		// Zero counts only when both the target and the display are zero and RoundInfiniteLife is
		// 0.
		return valueDisp == 0.0f && value == 0.0f && SceneGameController.RoundInfiniteLife == 0;		// もうひとりの自分による無限体力は併用
	}
	
	// いっぱいのときにモードを進めるチェック
	public bool CheckFull()
	{
		return valueDisp == valueMax;
	}
	
	// いっぱいになることが確定のときにモードを進めるチェック
	public bool CheckExpectingFull()
	{
		return value == valueMax;
	}
	
	// 値が上昇中かチェック
	public bool CheckIncreasing()
	{
		return valueDisp < value;
	}
}
