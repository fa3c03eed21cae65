/*
 * Holds one upgrade definition: a Type code from the three type constants (TypeCount gives how
 * many), texts, LevelMax, and price and parameter tables indexed by level 1 to 200; DebugPrint
 * logs those levels, one line each.
 */
using System;
using UnityEngine;

public class ConfigUpgrade
{
    //区分
    public const int TypeCount = 3;
    public const int TypeCharge = 0;
    public const int TypeDecrease = 1;
    public const int TypeItem = 2;

    //アップグレード辞書
    public int Type;
    public string Name;
    public string Instruction;
    public int LevelMax;
    public int[] Price = new int[201];
    public float[] ParameterA = new float[201];
    public float[] ParameterB = new float[201];

    //コンストラクタ
    public ConfigUpgrade()
    {

    }

    //デバッグ
    public void DebugPrint()
    {
        Debug.Log("Type: " + Type);
        Debug.Log("Name: " + Name);
        Debug.Log("Instruction: " + Instruction);
        Debug.Log("LevelMax: " + LevelMax);
        for (int a = 1; a <= 200; a++)
        {
            Debug.Log("Price[" + a + "]: " + Price[a] + "   " + "ParameterA[" + a + "]: " + ParameterA[a] + "   " + "ParameterB[" + a + "]: " + ParameterB[a]);
        }
    }
}
