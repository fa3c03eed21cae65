/*
 * Holds one boost record: an id, display texts, a Function code taken from the constants below,
 * and a fixed-size float parameter array that sits beside that code; DebugPrint logs them all.
 */
using UnityEngine;

public class ConfigBoost
{
    //ブーストの機能
    public const int FunctionNone = 0;
    public const int FunctionLifeMultiply = 1;
    public const int FunctionRecover = 2;
    public const int FunctionBallPowerUp = 3;
    public const int FunctionExpand = 4;
    public const int FunctionScoreMultiply = 5;
    public const int FunctionExpMultiply = 6;
    /// <summary>
    /// The 900 series is numbered apart from the sequential 0 to 6 codes; Function holds one value
    /// from either group.
    /// </summary>
    public const int FunctionVulcan = 900;
    public const int FunctionSlow = 901;
    public const int FunctionStartArkanoid = 902;

    //パラメータ数
    public const int ParameterCount = 2;

    //ブースト辞書
    public int Id;
    public string Name;
    public string Instruction;
    public int Function;
    public float[] Parameter = new float[ParameterCount];

    //コンストラクタ
    public ConfigBoost()
    {

    }

    //デバッグ
    public void DebugPrint()
    {
        Debug.Log("Id: " + Id);
        Debug.Log("Name: " + Name);
        Debug.Log("Instruction: " + Instruction);
        Debug.Log("Function: " + Function);

        for (int a = 0; a < ParameterCount; a++)
        {
            Debug.Log("Parameter[" + a + "]: " + Parameter[a]);
        }
    }
}
