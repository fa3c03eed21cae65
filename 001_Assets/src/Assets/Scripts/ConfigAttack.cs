/*
 * Holds one step of an attack pattern as public fields, with shared static codes for the two angle
 * mode fields and DebugPrint to log every value.
 */
using UnityEngine;

public class ConfigAttack
{
    /// <summary>
    /// These codes are static fields rather than const, so they can be reassigned at runtime and
    /// cannot be used as switch case labels.
    /// </summary>
    public static int BulletAngleResetTypeNormal = 0;
    public static int BulletAngleResetTypeReverse = 1;
    public static int BulletAngleResetTypeMirror = 2;
    public static int BulletAngleTypeNormal = 0;
    public static int BulletAngleTypeSymmetry = 1;

    //攻撃パターンの構成要素の辞書
    public int BulletType = -1;
    public int BulletCount;
    public int BulletInterval;
    public int BulletAngleResetType;
    public int BulletAngleResetCount;
    public int BulletAngleType;
    public float BulletAngle;
    public float BulletAngleSpeed;
    public int PreInterval;
    public int AttackInterval;
    public int NextAttack;

    //コンストラクタ
    public ConfigAttack()
    {

    }

    //デバッグ
    public void DebugPrint()
    {
        Debug.Log("BulletType: " + BulletType);
        Debug.Log("BulletCount: " + BulletCount);
        Debug.Log("BulletInterval: " + BulletInterval);
        Debug.Log("BulletAngleResetType: " + BulletAngleResetType);
        Debug.Log("BulletAngleResetCount: " + BulletAngleResetCount);
        Debug.Log("BulletAngleType: " + BulletAngleType);
        Debug.Log("BulletAngle: " + BulletAngle);
        Debug.Log("BulletAngleSpeed: " + BulletAngleSpeed);
        Debug.Log("PreInterval: " + PreInterval);
        Debug.Log("AttackInterval: " + AttackInterval);
        Debug.Log("NextAttack: " + NextAttack);
    }
}
