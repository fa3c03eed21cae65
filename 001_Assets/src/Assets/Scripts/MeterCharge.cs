/*
 * Holds a gauge value clamped by Add to 0..valueMax, plus a display value that chases it by a
 * fixed 0.02 per unpaused frame. Callers use the check methods to advance their own modes. Flash
 * starts a countdown that ProcessFlash turns into the alpha of spriteColor. Initialize should run
 * first: it sets both values and the maximum, and instantiates two WhitePrefab objects.
 */
using UnityEngine;

public class MeterCharge : MonoBehaviour
{
	public GameObject	WhitePrefab;
	
	// Const
	private const float	valueDispStep = 0.02f;
	private const float	heightMax = 6.84f;		// 最大の高さ（めだまお化けのときは割合で）
	private const int	sortingOrder = 6900;
	private const int	flashTimerDefine = 30;
	
	// Members
	private Vector2	homeLeft = new Vector2( -3.1f, -4.395f );
	private Vector2	homeRight = new Vector2( 3.1f, -4.395f );
	private float	value, valueMax, valueDisp;
	private Color	spriteColor = new Color( 0.5f, 0.5f, 0.0f, 1.0f );
	private White	meterLeft, meterRight;
	private int		flashTimer = 0;
	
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
		
		// The display steps toward value without overshoot: from 0.0 toward 0.05 it reads 0.02,
		// 0.04, then 0.05.
		if ( valueDisp < value ) {
			valueDisp += valueDispStep;
			if ( valueDisp > value )
				valueDisp = value;
		} else if ( valueDisp > value ) {
			valueDisp -= valueDispStep;
			if ( valueDisp < value )
				valueDisp = value;
		}
		
		ProcessFlash();
		
		Display();
	}
	
	// 表示
	private void Display()
	{
		
	}
	
	// 初期化
	public void Initialize( float value, float valueMax )
	{
		this.value = valueDisp = value;
		this.valueMax = valueMax;
		
		// めだまお化け用メーター
		GameObject	gameObject;
		
		gameObject = ( GameObject )Instantiate( WhitePrefab );
		meterLeft = gameObject.GetComponent<White>();
		
		gameObject = ( GameObject )Instantiate( WhitePrefab );
		meterRight = gameObject.GetComponent<White>();
		
		Display();
	}
	
	// 値の取得
	public float Get()
	{
		return value;
	}
	
	// 値の設定
	public void Set( float value )
	{
		// Unlike Add, Set does not clamp, and it leaves valueDisp to catch up over later frames.
		this.value = value;
	}
	
	// 値の加算
	public void Add( float add )
	{
		value += add;
		if ( value < 0.0f ) value = 0.0f;
		if ( value > valueMax ) value = valueMax;
	}
	
	// 値の加算（即反映）
	public void AddDirect( float add )
	{
		Add( add );
		valueDisp = value;
	}
	
	// ゼロのときにモードを進めるチェック
	public bool CheckZero()
	{
		// These are exact float comparisons. They turn true once the step loop lands the display
		// on its target, because the loop assigns value directly when it would overshoot.
		return valueDisp == 0.0f;
	}
	
	// いっぱいのときにモードを進めるチェック
	public bool CheckFull()
	{
		return valueDisp == valueMax;
	}
	
	// いっぱいになることが確定のときにモードを進めるチェック
	public bool CheckExpectingFull()
	{
		// Tests the target rather than the display, so it is true as soon as Add reaches the
		// maximum, before the display catches up.
		return value == valueMax;
	}
	
	// 値が上昇中かチェック
	public bool CheckIncreasing()
	{
		return valueDisp < value;
	}
	
	// 点滅表示	
	public void Flash()
	{
		flashTimer = flashTimerDefine;
	}
	
	// 点滅表示の定期的な処理
	private void ProcessFlash()
	{
		// After Flash sets 30, the counter runs 29, 28, 27, 26, 25, 24, giving alpha 0.5, 1.0,
		// 0.5, 0.5, 0.5, 1.0: full alpha one frame in four. Once the counter reaches 0, alpha
		// stays at 1.0.
		if ( flashTimer > 0 )
			flashTimer -= 1;
		float	alpha;
		if ( flashTimer % 4 == 0 )
			alpha = 1.0f;
		else
			alpha = 0.5f;
		spriteColor.a = alpha;
	}
}
