/*
 * Holds one turret bullet definition as public fields: power and rotation, a speed group with
 * minimum, maximum, acceleration and acceleration time, a second speed group grouped under
 * ChangeSpeedFlag, an angle mode and a reflect mode. Static codes give the values for the
 * AnimationType, AngleType and ReflectType fields. DebugPrint logs every field.
 */
using UnityEngine;

public class ConfigBullet
{
    /// <summary>
    /// The AnimationType, AngleType and ReflectType codes match the like-named int fields below; as
    /// static fields rather than const, they can be reassigned and cannot serve as case labels.
    /// </summary>
    public static int AnimationTypeNormal = 0;
    public static int AnimationTypeRotate = 1;
    public static int AngleTypeNormal = 0;
    public static int AngleTypeAimCenter = 1;
    public static int AngleTypeAimSide = 2;
    public static int ReflectTypeNormal = 0;
    public static int ReflectTypeImmediate = 1;

    //敵砲台弾の辞書
    public int Pattern;
    public int Function;
    public int AnimationType;
    public float Rotation;
    public float Power;
    public float Speed;
    public float SpeedMin;
    public float SpeedMax;
    public float Acceleration;
    public int AccelerateTime;
    /// <summary>
    /// ChangeSpeed through ChangeAccelerateTime mirror Speed through AccelerateTime one for one.
    /// </summary>
    public bool ChangeSpeedFlag;
    public float ChangeSpeed;
    public float ChangeSpeedMin;
    public float ChangeSpeedMax;
    public float ChangeAcceleration;
    public int ChangeAccelerateTime;
    public int AngleType;
    public float AngleSpeedMax;
    public int ReflectType;
    public float ReflectAngle;
    public bool WallHitAdjust;

    //コンストラクタ
    public ConfigBullet()
    {

    }

    //デバッグ
    public void DebugPrint()
    {
        Debug.Log("Pattern: " + Pattern);
        Debug.Log("Function: " + Function);
        Debug.Log("AnimationType: " + AnimationType);
        Debug.Log("Rotation: " + Rotation);
        Debug.Log("Power: " + Power);
        Debug.Log("Speed: " + Speed);
        Debug.Log("SpeedMin: " + SpeedMin);
        Debug.Log("SpeedMax: " + SpeedMax);
        Debug.Log("Acceleration: " + Acceleration);
        Debug.Log("AccelerateTime: " + AccelerateTime);
        Debug.Log("ChangeSpeedFlag: " + ChangeSpeedFlag);
        Debug.Log("ChangeSpeed: " + ChangeSpeed);
        Debug.Log("ChangeSpeedMin: " + ChangeSpeedMin);
        Debug.Log("ChangeSpeedMax: " + ChangeSpeedMax);
        Debug.Log("ChangeAcceleration: " + ChangeAcceleration);
        Debug.Log("ChangeAccelerateTime: " + ChangeAccelerateTime);
        Debug.Log("AngleType: " + AngleType);
        Debug.Log("AngleSpeedMax: " + AngleSpeedMax);
        Debug.Log("ReflectType: " + ReflectType);
        Debug.Log("ReflectAngle: " + ReflectAngle);
        Debug.Log("WallHitAdjust: " + WallHitAdjust);
    }
}
