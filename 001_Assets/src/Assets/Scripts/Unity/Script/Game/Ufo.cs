/*
 * A UFO enemy crosses the field sideways from a start point to an end point and fires once as it
 * passes x=0. It is removed when it reaches its end point, or 30 counted frames after it dies.
 * Initialize reads one row of parameterDefine for the given type and sets size, life, attack type,
 * score, sprite and tint. Update then runs a three-mode state machine (normal, shoot, death) on
 * each unpaused frame. Every frame a UFO is not dying, it adds one to UfoSound.Count, which keeps
 * the looping UFO sound running. HitByBall takes off life and either starts a short invulnerable
 * jitter or switches to death, adding score and possibly combo.
 */
using UnityEngine;

public class Ufo : Enemy {
	public const int TypeCount=4;

	private const int parameterDefineActive=0;
	private const int parameterDefineColor=1;
	private const int parameterDefinePatternBase=2;
	private const int parameterDefineSize=3;
	private const int parameterDefineLife=4;
	private const int parameterDefineAbility=5;
	private const int parameterDefineAttack=6;
	private const int parameterDefineScore=7;
	/// <summary>
	/// Each row is one UFO type, and its columns follow the parameterDefine* index constants above.
	/// The row count matches TypeCount (4), and type must stay below it or Initialize throws on the
	/// array index.
	/// </summary>
	private static int[,] parameterDefine={
		{1,0,     7,1,1,    0,         168,1200},
		{1,1,     7,1,2,    0,         169,1350},
		{1,0,     8,1,1,    0,         170,1200},
		{1,2,     8,1,2,    0,         171,1650}
	};
	private const int abilityNone=0;
	/// <summary>
	/// Rows are picked by the color column, and Initialize halves each channel, so color 1 gives
	/// the tint (0.5, 0, 0).
	/// </summary>
	private static float[,] colorDefine={{0,1,0},{1,0,0},{1,0,1}};

	public static Vector2 HitDefine=new Vector2(0.233f,0.117f);
	public static Vector2 ScaleDefine=new Vector2(0.073f*40.0f,0.073f*40.0f);
	public const int noHitDefine=30;

	/// <summary>
	/// Shared by all instances and reloaded in every Awake; index 9 is the sprite shown on death.
	/// </summary>
	private static Sprite[] sprites;

	private const float speedDefine=0.01575f;
	private const int modeNormal=0,modeShoot=1,modeDeath=2;

	private int type;
	private int barrier;
	private int color;
	private int patternBase;
	public float Life;
	private int ability;
	private int score;
	public int noHit;

	private float speed;
	bool occupyAttack;

	private int mode;
	private int timer;

	private void Awake(){
		sprites=Resources.LoadAll<Sprite>("Texture/invader");
	}

	// Use this for initialization
	void Start(){
	}
	
	// Update is called once per frame
	void Update(){
		if(CommonController.SystemPause || SceneGameController.GamePause){
			return;
		}

		TransformPositionOld=transform.position;

		if(mode!=modeDeath){
			UfoSound.Count++;
		}

		switch(mode){
		case modeNormal:
			Vector2 position=Position;

			// sign ends up true only on the frame where x moves across zero in either direction,
			// so the attack starts once per crossing.
			bool sign=position.x<=0;
			// Dividing by the slow ratio slows travel; a ratio of 2 halves the per-frame step.
			position.x+=speed/SceneGameController.GetSlowRatio();
			sign^=position.x<=0;

			if(sign){
				occupyAttack=false;

				int interval=StartAttack();

				InvaderSetController.SetFrontLineShooterIntervalAll(interval);

				mode=modeShoot;
				timer=0;
			}

			if(noHit>0){
				noHit--;
			}
			if(noHit>0){
				// (noHit>>1)&1 changes every two frames, so the offset swaps between -0.03 and
				// +0.03. For example, noHit 29 gives 14&1=0, so -0.03, and noHit 27 gives 13&1=1,
				// so +0.03.
				position.x+=(((noHit>>1) & 1)*2-1)*0.03f;
			}

			Position=position;

			// The end test depends on the travel direction; with speed 0, neither branch ever
			// destroys the object.
			if((speed>0 && position.x>PositionEnd.x) || (speed<0 && position.x<PositionEnd.x)){
				Destroy(gameObject);
			}
			break;
		case modeShoot:
			// On a single-set attack with a negative AttackTimer, Flash receives that timer as a
			// positive value.
			if(AttackTimer<0 && AttackSetCount==1){
				Flash(-AttackTimer);
			}
			UpdateAttack();

			// Movement resumes past x=0, so the crossing test cannot fire again unless the UFO
			// crosses back.
			if(AttackingCompleted){
				mode=modeNormal;
				timer=0;
			}
			break;
		case modeDeath:
			// Death waits noHitDefine (30) frames of timer, which does not advance during
			// game-mode skip, before it stops the shooters and destroys the object.
			if(timer==noHitDefine){
				InvaderSetController.AbortLastShooterAll();
				InvaderSetController.CutOffFrontLineShooterIntervalAll();
				Destroy(gameObject);
			}
			break;
		}

		SceneGameController.AdaptScroll(gameObject,Position,0.4f);

		if(!SceneGameController.CheckGameModeSkip()){
			timer++;
		}
	}

	/// <summary>
	/// Returns false without changing any state when the type's active flag is 0.
	/// </summary>
	public bool Initialize(int type,Vector2 positionStart,Vector2 positionEnd,float direction){
		if(parameterDefine[type,parameterDefineActive]==0){
			return false;
		}
		Kind=Enemy.KindUfo;

		this.type=type;

		color=parameterDefine[this.type,parameterDefineColor];
		patternBase=parameterDefine[this.type,parameterDefinePatternBase];
		Size=parameterDefine[this.type,parameterDefineSize];
		Life=parameterDefine[this.type,parameterDefineLife];
		ability=parameterDefine[this.type,parameterDefineAbility];
		AttackTypeDefault=parameterDefine[this.type,parameterDefineAttack];
		AttackType=AttackTypeDefault;
		score=parameterDefine[this.type,parameterDefineScore];

		noHit=0;

		// The hit box scales with Size; for example, Size 1 gives (0.233, 0.117).
		Hit=HitDefine*Size;

		Hide=false;

		GetCornerRadian();

		Position=PositionStart=positionStart;
		PositionEnd=positionEnd;
		SceneGameController.AdaptScroll(gameObject,Position);

		// The sign of direction sets the heading; direction -1 moves 0.01575 to the left each
		// frame, before slow-down.
		speed=speedDefine*direction;

		transform.localScale=ScaleDefine*Size;
		ChangeSprite(sprites[patternBase]);
		// Each channel is halved, so the sprite shows at half brightness of colorDefine.
		SpriteColor=new Color(colorDefine[color,0]/2,colorDefine[color,1]/2,colorDefine[color,2]/2,1.0f);
		ChangeColor(SpriteColor);

		AttackMask=false;

		mode=modeNormal;
		timer=0;
		// Reset to false when the attack starts in Update.
		occupyAttack=true;

		Shadow.GenerateShadow(gameObject);

		return true;
	}

	public override bool CheckAlive(){
		return mode!=modeDeath;
	}

	/// <summary>
	/// The same death transition as a fatal ball hit, but without score or combo.
	/// </summary>
	public void SetDeath(){
		if(Attacking){
			Attacking=false;
			InvaderSetController.CutOffFrontLineShooterIntervalAll();
		}
		ChangeSprite(sprites[9]);
		mode=modeDeath;
		timer=0;

		SoundController.Snc.PlayOneShot(@"UfoHit");
	}

	/// <summary>
	/// reflect starts as !breakThrough. During the noHit window the ball passes without reflecting
	/// and does no damage.
	/// </summary>
	public override void HitByBall(Ball ball,float rad,float damage,bool breakThrough,bool durableThrough,bool durableBreakThrough,bool immortalThrough,bool immortalBreakThrough,out bool broken,out bool reflect){
		broken=false;
		reflect=!breakThrough;

		if(noHit>0){
			reflect=false;
			return;
		}

		bool bullet=true;

		Life-=damage;
		if(Life<=0.0f){
			broken=true;

			if(Attacking){
				Attacking=false;
				InvaderSetController.CutOffFrontLineShooterIntervalAll();
			}
			ChangeSprite(sprites[9]);
			mode=modeDeath;
			timer=0;

			long addScore=score;

			if(addScore>0){
				// The multiplier base is 1 plus the round skill bonus; a bonus of 0.5 turns a 1200
				// score into a display at 1.5 times.
				float multiplyBase=1.0f+SceneGameController.RoundSkillScoreMultiplyUfo;
				SceneGameController.AddScoreWithMultiplyDisplay(addScore,multiplyBase,Position);
			}

			if(ball!=null){
				if(broken){
					if(ball.CheckCombo()){
						SceneGameController.AddCombo();
					}
				}
			}

			SoundController.Snc.PlayOneShot(@"UfoHit");
		}
		else if(bullet){
			// A hit that does not kill starts 30 frames of invulnerability and jitter.
			noHit=noHitDefine;
		}
	}
}
