/*
 * Base behaviour for a shooting enemy that holds its hit size, position fields and sprite colour,
 * and runs two bullet sequencers side by side: the normal attack (AttackType) and the direct
 * attack (DirectAttackType). A Start method loads an entry from
 * CommonController.ConfigAttackDefine and resets counters and timers. The matching Update method
 * is then called once per frame; it fires every bullet whose scheduled time has arrived, steps the
 * firing angle, and on the last bullet either finishes or chains to the entry's NextAttack. The
 * static helpers cover interpolation, offset rotation, rush motion, angle-unit conversion and
 * turning toward the paddle, and the virtual explosion and hit methods give defaults that derived
 * classes can override.
 */
using UnityEngine;

public class Enemy : MonoBehaviour
{
    public GameObject BallPrefab;
    public GameObject ExplosionPrefab;
    public GameObject LaserTargetPrefab;
    public GameObject BarrierPrefab;

    /// <summary>
    /// Chooses the bullet spawn point: KindBoss uses AttackPosition or DirectAttackPosition as
    /// given, and every other value computes a point around Position scaled by Hit.
    /// </summary>
    public int Kind;
    public const int KindInvader = 0;
    public const int KindUfo = 1;
    public const int KindCannon = 2;
    public const int KindKaniBossA = 3;
    public const int KindKaniBossB = 4;
    public const int KindBoss = 100;
    /// <summary>
    /// Used as the corner offset from the centre in GetCornerRadian and as the x/y radii of the
    /// bullet spawn ellipse.
    /// </summary>
    public Vector2 Hit;
    public Vector2 Position = new Vector2();
    public Vector2 PositionOffset = new Vector2();
    /// <summary>
    /// Declared as Vector3 but set from a Vector2, so z starts at 0; the same holds for
    /// PositionEnd.
    /// </summary>
    public Vector3 PositionStart = new Vector2();
    public Vector3 PositionEnd = new Vector2();
    public Vector2 TransformPositionOld = new Vector2();
    public Vector3 Position3 = new Vector3();
    public Vector3 PositionOffset3 = new Vector3();
    public Vector3 PositionStart3 = new Vector3();
    public Vector3 PositionEnd3 = new Vector3();
    public bool Hide;
    public float Angle;
    public float[] CornerRadian;
    public Vector3 EulerAngles;
    public Color SpriteColor = new Color();
    public const float CornerRange = 0.06f;

    public int BarrierType;
    public int Size;

    public bool AttackRequest;
    /// <summary>
    /// While true, StartAttack, StartAttackNext and StartDirectAttack leave all attack state as it
    /// is.
    /// </summary>
    public bool AttackMask;
    public int AttackSetCount;
    public int AttackTypeDefault;
    public int AttackType;
    public bool Attacking;
    public bool AttackingCompleted;
    private int attackCount;
    /// <summary>
    /// Starts at -PreInterval and gains 1 per UpdateAttack call unless skip mode is on; a bullet
    /// fires once it reaches attackNextTimer, which starts at 0 and grows by BulletInterval. With
    /// PreInterval 30, BulletInterval 5 and BulletCount 3, bullets fire on the 31st, 36th and 41st
    /// calls.
    /// </summary>
    public int AttackTimer;
    private int attackNextTimer;
    private int attackAngleResetCount;
    private float attackAngle;
    private float attackAngleSpeed;
    private LaserTarget laserTarget;
    public int AttackPoint;
    public Vector2 AttackPosition;

    public int DirectAttackTypeDefault;
    public int DirectAttackType;
    public bool DirectAttacking;
    public bool DirectAttackingCompleted;
    private int directAttackCount;
    private int directAttackTimer;
    private int directAttackNextTimer;
    private int directAttackAngleResetCount;
    private float directAttackAngle;
    private float directAttackAngleSpeed;
    public int DirectAttackPoint;
    public Vector2 DirectAttackPosition;


    /// <summary>
    /// Atan2(x, y) measures clockwise from +y, so the four entries are the angles to the corners
    /// top-left, top-right, bottom-right and bottom-left, in radians within (-π, π].
    /// </summary>
    public void GetCornerRadian()
    {
        CornerRadian = new float[4];
        CornerRadian[0] = Mathf.Atan2(-Hit.x, Hit.y);
        CornerRadian[1] = Mathf.Atan2(Hit.x, Hit.y);
        CornerRadian[2] = Mathf.Atan2(Hit.x, -Hit.y);
        CornerRadian[3] = Mathf.Atan2(-Hit.x, -Hit.y);
    }

    public void ChangeSprite(Sprite sprite)
    {
        SpriteRenderer rend = this.GetComponent<SpriteRenderer>();
        rend.sprite = sprite;
    }

    public void ChangeColor(Color color)
    {
        SpriteRenderer rend = this.GetComponent<SpriteRenderer>();
        rend.color = color;
    }

    /// <summary>
    /// Bit 2 of time flips every 4 frames, so frames 0–3 show SpriteColor and frames 4–7 show white
    /// at the same alpha, an 8-frame blink.
    /// </summary>
    public void Flash(int time)
    {
        if ((time & 4) == 0)
        {
            ChangeColor(SpriteColor);
        }
        else
        {
            ChangeColor(new Color(1, 1, 1, SpriteColor.a));
        }
    }

    /// <summary>
    /// Restarts the sequence from AttackTypeDefault and returns PreInterval + AttackInterval of the
    /// first stage, or 1 when masked or when that stage has no bullets.
    /// </summary>
    public int StartAttack()
    {
        if (AttackMask) return 1;

        AttackType = AttackTypeDefault;
        AttackSetCount = 0;
        return StartAttackNext();
    }

    public int StartAttackNext()
    {
        if (AttackMask) return 1;

        // BulletType -1 marks an empty stage, which ends the sequence at once and raises
        // AttackingCompleted.
        ConfigAttack configAttack = CommonController.ConfigAttackDefine[AttackType];
        if (configAttack.BulletType == -1)
        {
            Attacking = false;
            AttackingCompleted = true;
            return 1;
        }  
        // Counts the stages started since StartAttack, chained stages included.
        AttackSetCount++;
        Attacking = true;
        attackCount = 0;
        AttackTimer = -configAttack.PreInterval;
        attackNextTimer = 0;
        attackAngleResetCount = 0;
        attackAngle = configAttack.BulletAngle;
        attackAngleSpeed = configAttack.BulletAngleSpeed;

        ConfigBullet configBullet = CommonController.ConfigBulletDefine[configAttack.BulletType];
        // Bullets with Function 5 also spawn a laser target under the enemy, at its current x and
        // a fixed y of -4.
        if (configBullet.Function == 5)
        {
            GenerateLaserTarget(new Vector2(transform.position.x, -4.0f));
        }


        // When this is reached through chaining in UpdateAttack, the return value is dropped.
        return configAttack.PreInterval + configAttack.AttackInterval;
    }

    public void UpdateAttack()
    {
        // Cleared on every call, so AttackingCompleted stays true only for the one frame in which
        // the sequence ended.
        AttackingCompleted = false;
        if (!Attacking) return;

        ConfigAttack configAttack = CommonController.ConfigAttackDefine[AttackType];
        if (configAttack.BulletType == -1)
        {
            Attacking = false;
            AttackingCompleted = true;
            return;
        }
        ConfigBullet configBullet = CommonController.ConfigBulletDefine[configAttack.BulletType];
        // Can fire several bullets in one call: with BulletInterval 0, attackNextTimer stays 0, so
        // all BulletCount bullets fire in the call in which the timer first reaches 0.
        while ((attackCount < configAttack.BulletCount) && (AttackTimer >= attackNextTimer))
        {
            // The bullet is only spawned when the round is still running and the mode is invader
            // mode, but the count and angle below still advance, so the sequence keeps its timing
            // either way.
            if (!SceneGameController.CheckRoundEnd() && SceneGameController.CheckGameModeInvader())
            {
                Ball ball = Ball.Request();

                bool curve = (configBullet.Function == 4);
                Vector2 aim = PaddleSet.Pds.Position;
                // Aim-side bullets always curve, and their aim point is moved off the paddle:
                // right by twice Paddle.HitDefine.x when the paddle is left of x = 0, otherwise
                // left by three times it.
                if (configBullet.AngleType == ConfigBullet.AngleTypeAimSide)
                {
                    curve = true;
                    if (aim.x < 0)
                        aim.x = aim.x + (Paddle.HitDefine.x * 2);
                    else
                        aim.x = aim.x - (Paddle.HitDefine.x * 3);
                }

                float bx = 0.0f;
                float by = 0.0f;
                switch (Kind)
                {
                    case KindBoss:
                        bx = AttackPosition.x;
                        by = AttackPosition.y;
                        break;
                    default:
                        // Angles are in half-turns: multiplying by π gives radians, 0 points to +y
                        // and 0.5 to +x. At angle 1 the spawn point is (Position.x, Position.y -
                        // 1.25 * Hit.y), just below the enemy.
                        bx = Position.x + Mathf.Sin(attackAngle * 3.1415927f) * Hit.x * 1.25f;
                        by = Position.y + Mathf.Cos(attackAngle * 3.1415927f) * Hit.y * 1.25f;
                        break;
                }

                // The bullet takes the enemy's RGB with full opacity, whatever SpriteColor's alpha
                // is.
                Color color = new Color(SpriteColor.r, SpriteColor.g, SpriteColor.b, 1.0f);

                // The direction passed adds the enemy's own Angle to the stage angle, while the
                // spawn point above uses the stage angle alone.
                ball.Initialize(3, configBullet.Function, configBullet.Power,
                    new Vector2(bx, by), Size, 
                    configBullet.Speed, configBullet.SpeedMin, configBullet.SpeedMax, configBullet.Acceleration,
                    configBullet.ChangeSpeedFlag, configBullet.ChangeSpeed, configBullet.ChangeSpeedMin, configBullet.ChangeSpeedMax, configBullet.ChangeAcceleration,
                    attackAngle + Angle, configBullet.AngleType, curve, aim, configBullet.AngleSpeedMax,
                    configBullet.ReflectType, configBullet.ReflectAngle, configBullet.WallHitAdjust, 0.0f,
                    (configBullet.Pattern * 4), configBullet.Rotation, color, null);


                // 効果音
                switch (configBullet.Pattern)
                {
                // The sound depends on the bullet pattern, and pattern 30 plays none.
                case 20: SoundController.Snc.PlayOneShot("AttackAim"); break;
                case 23: SoundController.Snc.PlayOneShot("se111"); break;
				case 30: break;
                default: SoundController.Snc.PlayOneShot("InvaderAttack"); break;
                }
            }

            attackCount++;
            // On the last bullet the method returns at once, skipping the angle step and the timer
            // increment for this call; when chaining, StartAttackNext has already reset
            // AttackTimer to -PreInterval for the next stage.
            if (attackCount == configAttack.BulletCount)
            {
                if (configAttack.NextAttack == -1)
                {
                    Attacking = false;
                    AttackingCompleted = true;
                }
                else
                {
                    AttackType = configAttack.NextAttack;
                    StartAttackNext();
                }
                return;
            }

            attackAngleResetCount++;
            // After BulletAngleResetCount shots the sweep resets; a count of 0 or less never
            // matches, because the counter is 1 or more here. Example with BulletAngle 0, speed
            // 0.1 and count 3: Normal fires 0, 0.1, 0.2, 0, 0.1…, while Mirror fires 0, 0.1, 0.2,
            // 0, -0.1, -0.2, 0…
            if (attackAngleResetCount == configAttack.BulletAngleResetCount)
            {
                if (configAttack.BulletAngleResetType == ConfigAttack.BulletAngleResetTypeNormal)
                {
                    attackAngle = configAttack.BulletAngle;
                    attackAngleResetCount = 0;
                }
                else if (configAttack.BulletAngleResetType == ConfigAttack.BulletAngleResetTypeReverse)
                {
                    // Reverse keeps the current angle, flips the speed and steps at once, so the
                    // sweep turns back from where it stopped; the counter restarts at 1 to count
                    // this step.
                    attackAngleSpeed *= -1.0f;
                    attackAngleResetCount = 1;
                    UpdateAttackAngle(configAttack);
                }
                else if (configAttack.BulletAngleResetType == ConfigAttack.BulletAngleResetTypeMirror)
                {
                    attackAngle = configAttack.BulletAngle;
                    attackAngleSpeed *= -1.0f;
                    attackAngleResetCount = 0;
                }
            }
            else
            {
                UpdateAttackAngle(configAttack);
            }
            attackNextTimer += configAttack.BulletInterval;
        }
        // In skip mode the timer is frozen, so no further bullets come due until skip mode ends.
        if (!SceneGameController.CheckGameModeSkip())
        {
            AttackTimer++;
        }
    }

    /// <summary>
    /// Other BulletAngleType values leave the angle unchanged.
    /// </summary>
    private void UpdateAttackAngle(ConfigAttack configAttack)
    {
        if (configAttack.BulletAngleType == ConfigAttack.BulletAngleTypeNormal)
        {
            attackAngle += attackAngleSpeed;
        }
        else if (configAttack.BulletAngleType == ConfigAttack.BulletAngleTypeSymmetry)
        {
            // Symmetry flips the sign of the angle on each shot and widens the magnitude by the
            // speed on even counts. From 0.2 with speed 0.1 the shots run 0.2, -0.2, 0.3, -0.3,
            // 0.4…
            float add = Mathf.Abs(attackAngle);
            float direction = -attackAngle / add;
            if (attackAngleResetCount % 2 == 0)
                add += attackAngleSpeed;
            attackAngle = add * direction;
        }
    }

    /// <summary>
    /// Same setup as StartAttackNext, but for the direct sequencer: it keeps the current
    /// DirectAttackType, returns nothing and does not touch AttackSetCount.
    /// </summary>
    public void StartDirectAttack()
    {
        if (AttackMask) return;

        ConfigAttack configAttack = CommonController.ConfigAttackDefine[DirectAttackType];
        if (configAttack.BulletType == -1)
        {
            DirectAttacking = false;
            DirectAttackingCompleted = true;
            return;
        }  
        DirectAttacking = true;
        directAttackCount = 0;
        directAttackTimer = -configAttack.PreInterval;
        directAttackNextTimer = 0;
        directAttackAngleResetCount = 0;
        directAttackAngle = configAttack.BulletAngle;
        directAttackAngleSpeed = configAttack.BulletAngleSpeed;

        ConfigBullet configBullet = CommonController.ConfigBulletDefine[configAttack.BulletType];
        if (configBullet.Function == 5)
        {
            GenerateLaserTarget(new Vector2(transform.position.x, -4.0f));
        }
    }

    /// <summary>
    /// Runs like UpdateAttack, with three differences: it spawns bullets in any game mode while the
    /// round runs, it passes no function or speed-change settings to the ball, and it always plays
    /// the same sound.
    /// </summary>
    public void UpdateDirectAttack()
    {
        DirectAttackingCompleted = false;
        if (!DirectAttacking) return; 
      
        ConfigAttack configAttack = CommonController.ConfigAttackDefine[DirectAttackType];
        if (configAttack.BulletType == -1)
        {
            DirectAttacking = false;
            DirectAttackingCompleted = true;
            return;
        }
        ConfigBullet configBullet = CommonController.ConfigBulletDefine[configAttack.BulletType];
        while ((directAttackCount < configAttack.BulletCount) && (directAttackTimer >= directAttackNextTimer))
        {
            if (!SceneGameController.CheckRoundEnd())
            {
                Ball ball = Ball.Request();

                bool curve = (configBullet.Function == 4);
                Vector2 aim = PaddleSet.Pds.Position;
                if (configBullet.AngleType == ConfigBullet.AngleTypeAimSide)
                {
                    curve = true;
                    if (aim.x < 0)
                        aim.x = aim.x + (Paddle.HitDefine.x * 2);
                    else
                        aim.x = aim.x - (Paddle.HitDefine.x * 3);
                }

                float bx = 0.0f;
                float by = 0.0f;
                switch (Kind)
                {
                    case KindBoss:
                        bx = DirectAttackPosition.x;
                        by = DirectAttackPosition.y;
                        break;
                    default:
                        bx = Position.x + Mathf.Sin(directAttackAngle * 3.1415927f) * Hit.x * 1.25f;
                        by = Position.y + Mathf.Cos(directAttackAngle * 3.1415927f) * Hit.y * 1.25f;
                        break;
                }

                Color color = new Color(SpriteColor.r, SpriteColor.g, SpriteColor.b, 1.0f);

                ball.Initialize(3, configBullet.Power,
                    new Vector2(bx, by), Size, 
                    configBullet.Speed, configBullet.SpeedMin, configBullet.SpeedMax, configBullet.Acceleration,
                    directAttackAngle + Angle, configBullet.AngleType, curve, aim, configBullet.AngleSpeedMax,
                    configBullet.ReflectType, configBullet.ReflectAngle, configBullet.WallHitAdjust, 0.0f,
                    (configBullet.Pattern * 4), configBullet.Rotation, color, null);


                // 効果音
                SoundController.Snc.PlayOneShot("InvaderAttack");
            }

            directAttackCount++;
            if (directAttackCount == configAttack.BulletCount)
            {
                if (configAttack.NextAttack == -1)
                {
                    // Ending the chain puts DirectAttackType back to its default, so the next
                    // StartDirectAttack begins from the start; the normal sequencer instead resets
                    // its type in StartAttack.
                    DirectAttackType = DirectAttackTypeDefault;
                    DirectAttacking = false;
                    DirectAttackingCompleted = true;
                }
                else
                {
                    DirectAttackType = configAttack.NextAttack;
                    StartDirectAttack();
                }
                return;
            }

            directAttackAngleResetCount++;
            if (directAttackAngleResetCount == configAttack.BulletAngleResetCount)
            {
                if (configAttack.BulletAngleResetType == ConfigAttack.BulletAngleResetTypeNormal)
                {
                    directAttackAngle = configAttack.BulletAngle;
                    directAttackAngleResetCount = 0;
                }
                else if (configAttack.BulletAngleResetType == ConfigAttack.BulletAngleResetTypeReverse)
                {
                    directAttackAngleSpeed *= -1.0f;
                    directAttackAngleResetCount = 1;
                    UpdateDirectAttackAngle(configAttack);
                }
                else if (configAttack.BulletAngleResetType == ConfigAttack.BulletAngleResetTypeMirror)
                {
                    directAttackAngle = configAttack.BulletAngle;
                    directAttackAngleSpeed *= -1.0f;
                    directAttackAngleResetCount = 0;
                }
            }
            else
            {
                UpdateDirectAttackAngle(configAttack);
            }
            directAttackNextTimer += configAttack.BulletInterval;
        }
        if (!SceneGameController.CheckGameModeSkip())
        {
            directAttackTimer++;
        }
    }

    private void UpdateDirectAttackAngle(ConfigAttack configAttack)
    {
        if (configAttack.BulletAngleType == ConfigAttack.BulletAngleTypeNormal)
        {
            directAttackAngle += directAttackAngleSpeed;
        }
        else if (configAttack.BulletAngleType == ConfigAttack.BulletAngleTypeSymmetry)
        {
            float add = Mathf.Abs(directAttackAngle);
            float direction = -directAttackAngle / add;
            if (directAttackAngleResetCount % 2 == 0)
                add += directAttackAngleSpeed;
            directAttackAngle = add * direction;
        }
    }

    /// <summary>
    /// The laser target is given this enemy and the target position through its Initialize method.
    /// </summary>
    public void GenerateLaserTarget(Vector2 position)
    {
        GameObject gameObjectLaser = (GameObject)Instantiate(LaserTargetPrefab);
        LaserTarget script = gameObjectLaser.GetComponent<LaserTarget>();
        script.Initialize(this, position);
    }

    /// <summary>
    /// Linear interpolation with no clamp on ratio: 0 gives start, 1 gives end, and values outside
    /// 0..1 extrapolate.
    /// </summary>
    public static void CalculatePosition(ref Vector3 target, Vector3 start, Vector3 end, float ratio)
    {
        target.x = start.x + ((end.x - start.x) * ratio);
        target.y = start.y + ((end.y - start.y) * ratio);
        target.z = start.z + ((end.z - start.z) * ratio);
    }

    /// <summary>
    /// Cosine easing: the blend factor (1 - cos(πr)) / 2 is 0 at r = 0, about 0.146 at r = 0.25,
    /// 0.5 at r = 0.5 and 1 at r = 1, so motion starts and ends slowly.
    /// </summary>
    public static void CalculatePosition2(ref Vector3 target, Vector3 start, Vector3 end, float ratio)
    {
        target.x = start.x + ((end.x - start.x) * ((1.0f - Mathf.Cos(ratio * 3.1415927f)) / 2.0f));
        target.y = start.y + ((end.y - start.y) * ((1.0f - Mathf.Cos(ratio * 3.1415927f)) / 2.0f));
        target.z = start.z + ((end.z - start.z) * ((1.0f - Mathf.Cos(ratio * 3.1415927f)) / 2.0f));
    }

    /// <summary>
    /// Rotates offset by eulerAngle degrees around sourcePosition, but only the offset.y * cos term
    /// is scaled by 0.6. At 0° an offset of (1, 1) lands at source + (1, 0.6); at 90° it lands at
    /// about source + (-1, 1).
    /// </summary>
    public static void GetRelativePosition(Vector2 sourcePosition, Vector2 offset, float eulerAngle, out Vector2 targetPosition)
    {
        float radian = eulerAngle * 3.1415927f / 180.0f;
        float cos = Mathf.Cos(radian);
        float sin = Mathf.Sin(radian);

        targetPosition.x = sourcePosition.x + (offset.x * cos) - (offset.y * sin);
        targetPosition.y = sourcePosition.y + (offset.x * sin) + ((offset.y * cos) * 0.6f);
    }

    /// <summary>
    /// Moves one step in a direction given in half-turns; both the step and the acceleration are
    /// divided by the slow ratio. Speed only changes, and is only clamped to speedMin..speedMax,
    /// once constantTime has counted down to 0 or below.
    /// </summary>
    public static void AdvanceWithAcceleration(
        ref Vector3 position, ref float speed, float speedMin, float speedMax, float acceleration, float direction, ref int constantTime)
    {
        position.x += speed * Mathf.Sin(direction * 3.1415927f) / SceneGameController.GetSlowRatio();
        position.y += speed * Mathf.Cos(direction * 3.1415927f) / SceneGameController.GetSlowRatio();
        constantTime--;
        if (constantTime <= 0)
        {
            speed += acceleration / SceneGameController.GetSlowRatio();
            if (speed < speedMin) speed = speedMin;
            if (speed > speedMax) speed = speedMax;
        }
    }

    /// <summary>
    /// Simulates speeding up from 0 toward speedMax over the distance to target. It returns the
    /// final speed, the direction in half-turns and how many steps were taken at top speed. With a
    /// distance of 10, acceleration 1 and max 3, the speeds run 1, 2, 3, 3, 3, giving speed 3 and
    /// constantTime 3.
    /// </summary>
    public static void GetRushSpeed(
        Vector3 position, Vector2 target, float speedMax, float acceleration, out float speed, out float direction, out int constantTime)
    {
        float dx = target.x - position.x;
        float dy = target.y - position.y;
        direction = Mathf.Atan2(dx, dy) / 3.1415927f;
        float dist = Mathf.Sqrt((dx * dx) + (dy * dy));

        speed = 0.0f;
        constantTime = 0;
        while (dist > 0.0f)
        {
            speed += acceleration;
            if (speed >= speedMax)
            {
                speed = speedMax;
                acceleration = 0.0f;
            }
            dist -= speed;
            if (speed == speedMax) constantTime++;
        }
    }

    /// <summary>
    /// Turns an Atan2(x, y) radian (clockwise from +y) into degrees in (0, 360]: π/2 gives 270,
    /// -π/2 gives 90 and 0 gives 360.
    /// </summary>
    public static float RadianToEuler(float radian)
    {
        float euler = radian;
        if (euler < 0.0f) euler += (3.1415927f * 2.0f);
        euler = (((3.1415927f * 2.0f) - euler) / 3.1415927f) / 2.0f * 360.0f;
        return euler;
    }

    /// <summary>
    /// Positive degrees become half-turns measured the other way: 90 gives 1.5 and 0 stays 0;
    /// negative input is only divided by 180.
    /// </summary>
    public static float EulerToDirection(float euler)
    {
        float direction = euler;
        if (direction > 0.0f) direction = 360.0f - direction;
        direction = direction / 180.0f;

        return direction;
    }

    /// <summary>
    /// Shifts by one half-turn, wraps into 0..2 and converts to degrees: direction 0 gives 180 and
    /// 1.5 gives 270.
    /// </summary>
    public static float DirectionToEuler(float direction)
    {
        float euler = direction - 1.0f;
        if (euler < 0.0f) euler = euler + 2.0f;
        euler = (2.0f - euler) * 180.0f;

        return euler;
    }

    /// <summary>
    /// Turns eulerAngles.x toward the paddle by at most eulerMinimum degrees per call, the short
    /// way round, because the difference is first wrapped into -180..180. With no paddle set, the
    /// target is 90. For example, from 350 toward 10 the difference -340 wraps to +20, and a limit
    /// of 5 moves it to 355.
    /// </summary>
    public static void LookAtPaddle(Vector3 position, ref Vector3 eulerAngles, float eulerMinimum)
    {
        float eulerTarget;
        if (PaddleSet.Pds != null)
        {
            eulerTarget = RadianToEuler(Mathf.Atan2(PaddleSet.Pds.transform.position.x - position.x, PaddleSet.Pds.transform.position.y - position.y)) + 270.0f;
        }
        else
        {
            eulerTarget = 90.0f;
        }
        float eulerDifference = eulerTarget - eulerAngles.x;
        while (eulerDifference > 180.0f) eulerDifference -= 360.0f;
        while (eulerDifference < -180.0f) eulerDifference += 360.0f;

        float abs = Mathf.Abs(eulerDifference);
        if (abs != 0.0f)
        {
            float direction = eulerDifference / abs;            
            if (abs > eulerMinimum) abs = eulerMinimum;
            eulerDifference = abs * direction;
            eulerAngles.x += abs * direction;
        }
    }

    /// <summary>
    /// Places an Explosion2 exactly at position, with hit unused.
    /// </summary>
    public virtual void GenerateExplosion(Vector2 position, Vector2 hit)
    {
        GameObject gameObjectExplosion = (GameObject)Instantiate(ExplosionPrefab);
        Explosion2 script = gameObjectExplosion.GetComponent<Explosion2>();
        script.Initialize(0, position, 1.0f, "BossExplosionSmall");
    }

    /// <summary>
    /// Picks a random point on the ellipse with radii hit.x and hit.y around position, at a random
    /// scale from 0.4 to 0.8.
    /// </summary>
    public virtual void GenerateExplosionRandom(Vector2 position, Vector2 hit)
    {
        GameObject gameObjectExplosion = (GameObject)Instantiate(ExplosionPrefab);
        Explosion script = gameObjectExplosion.GetComponent<Explosion>();
        float angle = Random.Range(0.0f, 3.1415927f * 2.0f);
        script.Initialize(0, new Vector2(position.x + Mathf.Cos(angle) * hit.x, position.y + Mathf.Sin(angle) * hit.y), Random.Range(0.4f, 0.8f), 3, "BossExplosionSmall");
    }

    /// <summary>
    /// Uses the same random point on the ellipse as GenerateExplosionRandom, but with a fixed scale
    /// of 4 and no sound name.
    /// </summary>
    public virtual void GenerateExplosionRandomBig(Vector2 position, Vector2 hit)
    {
        GameObject gameObjectExplosion = (GameObject)Instantiate(ExplosionPrefab);
        Explosion script = gameObjectExplosion.GetComponent<Explosion>();
        float angle = Random.Range(0.0f, 3.1415927f * 2.0f);
        script.Initialize(0, new Vector2(position.x + Mathf.Cos(angle) * hit.x, position.y + Mathf.Sin(angle) * hit.y), 4.0f, 4, null);
    }

    /// <summary>
    /// The base enemy always reports itself as alive.
    /// </summary>
    public virtual bool CheckAlive()
    {
        return true;
    }

    /// <summary>
    /// The base version ignores the hit: nothing breaks and the ball does not bounce.
    /// </summary>
    public virtual void HitByBall(
        Ball ball, float rad, float damage, bool breakThrough, bool durableThrough, bool durableBreakThrough, bool immortalThrough, bool immortalBreakThrough,
        out bool broken, out bool reflect)
    {
        broken = false;
        reflect = false;
    }
}
