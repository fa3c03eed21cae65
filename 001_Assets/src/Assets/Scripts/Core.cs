/*
 * Runs a breakable core that moves along a path while alive, loses life when struck by a
 * qualifying ball, shakes briefly after a non-fatal hit, and removes itself once dead. Awake must
 * run before Initialize, because Initialize picks its sprite from the shared array loaded there.
 * Each Update is skipped during system or game pause, then advances the path, handles the death
 * mode, applies the shake offset to the scroll-adjusted position, and counts timers in frames.
 * HitByBall changes the life, the noHit countdown and the mode that Update reads.
 */
using System;
using UnityEngine;

public class Core : Gimmick
{
    /// <summary>
    /// Number of frames the core ignores hits and shakes after a hit that leaves it alive.
    /// </summary>
    private const int noHitDefine = 30;
    /// <summary>
    /// Hit box for a size-1 core; Initialize multiplies it by size, so size 2 gives 0.36 by 0.36.
    /// </summary>
    private static Vector2 hitDefine = new Vector2(0.18f, 0.18f);
    /// <summary>
    /// Shared by every core and reloaded on each Awake; sprite index is size minus one.
    /// </summary>
    private static UnityEngine.Sprite[] sprites;

    private const int modeNormal = 0;
    private const int modeDeath = 1;
    private int size;
    private float life;
    private int noHit;
    private int bound;

    //起動時呼び出し初期化用
    private void Awake()
    {
        sprites = Resources.LoadAll<Sprite>("Texture/core");
    }

    //初期化
    private void Start()
    {
        
    }

    //更新処理
    private void Update()
    {
        if (CommonController.SystemPause)
        {
            return;
        }
        if (SceneGameController.GamePause)
        {
            return;
        }

        //AI
        if (CheckAlive())
        {
            // Path movement pauses while the hit shake is running and while round block groups are
            // stopped.
            if (noHit == 0)
            {
                if (!SceneGameController.RoundBlockGroupStop)
                {
                    UpdatePath();
                }
            }
        }

        //モード変更基準1
        ModeOld = Mode;

        //モード処理
        switch (Mode)
        {
            //通常
            case modeNormal:
                break;

            //死亡
            case modeDeath:
                // GeneralTimer counts frames since Initialize and is not reset on death, so the
                // object is removed as soon as at least 5 frames have passed.
                if (GeneralTimer >= 5.0f)
                {
                    Destroy(gameObject);
                }
                break;
        }
        //座標
        Vector2 setPosition = this.Position;

        //揺れ
        if(noHit > 0)
        {
            noHit--;
        }
        if(noHit > 0)
        {
            // Alternates a 0.03 sideways offset every two frames: noHit 29 gives bit 0 and -0.03,
            // noHit 27 gives bit 1 and +0.03.
            setPosition.x += ((float)((noHit >> 1) & 1) * 2.0f - 1.0f) * 0.03f;
        }

        //スクロール対応
        SceneGameController.AdaptScroll(gameObject, setPosition, 0.8f);

        //モード変更基準2
        if(Mode != ModeOld)
        {
            ModeTimer = 0.0f;
        }
        else
        {
            ModeTimer += 1.0f;
        }
        GeneralTimer += 1.0f;
    }

    //初期化
    public void Initialize(Vector2 territory, int size, float life, float[] parameter)
    {
        //パラメータ初期化
        Kind = 1;
        base.Position = territory;
        SceneGameController.AdaptScroll(gameObject, Position);
        this.size = size;
        this.life = life;
        InitializePath(parameter);
        //初期化
        ChangeSprite(sprites[size - 1]);
        GetCornerRadian();
        Hit = hitDefine * size;
        Reflect = true;
        noHit = 0;
        Mode = ModeOld = modeNormal;
        ModeTimer = 0;
        GeneralTimer = 0;
        Shadow.GenerateShadow(gameObject);
    }

    //生存中か検査
    public override bool CheckAlive()
    {
        if (Mode == modeDeath)
        {
            return false;
        }
        return true;
    }

    //当たり判定時処理
    public override void HitByBall(Ball ball, float rad, float damage, out bool broken, out bool reflect)
    {
        broken = false;
        reflect = false;

        //非ヒット中か，もう破壊されていたらなにもしない
        if (noHit > 0 || !CheckAlive())
        {
            return;
        }

        reflect = true;

        //ライフ制算
        bool whiteCheck = false;
        // Damage counts for a null ball, a ball of Type 0, or any ball that has touched the
        // paddle; other hits still reflect but cost no life.
        if (ball == null)
        {
            whiteCheck = true;
        }
        else
        {
            if (ball.Type == 0)
            {
                whiteCheck = true;
            }
            else
            {
                if (ball.HitWithPaddle)
                {
                    whiteCheck = true;
                }
            }
        }
        if (whiteCheck)
        {
            life -= damage;
            if (life <= 0.0f)
            {
                broken = true;

                // Explosion scale grows with size, 0.75 per size step.
                GenerateExplosion(this.Position, (0.75f * size));
                Mode = modeDeath;
                SceneGameController.RoundCoreVanishCount++;
                SceneGameController.RoundClearCoreCount--;
                SceneGameController.AddScoreWithMultiplyDisplay(1000, 1.0f + SceneGameController.RoundSkillScoreMultiplyObject, Position);

                if (ball != null && ball.CheckCombo())
                {
                    SceneGameController.AddCombo();
                }
            }
            else
            {
                // Starts the invulnerable shake window, which also blocks further hits until it
                // ends.
                noHit = noHitDefine;
            }
        }
    }
}
