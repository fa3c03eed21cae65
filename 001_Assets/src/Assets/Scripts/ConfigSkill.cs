/*
 * Holds one skill definition: a Function code from the constants below, an Instruction template,
 * and per-level tables ParameterA and ParameterB. MakeInstruction fills the template for one
 * level. MakeInstruction2 cuts one marked span out of the template and shows it at the previous
 * level and at the given level, joined by an arrow.
 */
using System;
using UnityEngine;

public class ConfigSkill
{
    //スキルの機能
    public const int FunctionNone = 0;
    public const int FunctionScoreMultiplyTako = 1;
    public const int FunctionScoreMultiplyKani = 2;
    public const int FunctionScoreMultiplyIka = 3;
    public const int FunctionScoreMultiplyInvader = 4;
    public const int FunctionScoreMultiplyUfo = 5;
    public const int FunctionScoreMultiplyObject = 6;
    public const int FunctionScoreMultiplyNormalBlock = 7;
    public const int FunctionScoreMultiplySpecialBlock = 8;
    public const int FunctionScoreMultiplyCombo = 9;
    public const int FunctionExpand = 10;
    public const int FunctionDamageDown = 11;
    public const int FunctionBarrier = 12;
    public const int FunctionRecover = 13;
    public const int FunctionBulletPowerUp = 14;
    public const int FunctionBallPowerUp = 15;
    public const int FunctionMagnet = 16;
    public const int FunctionBreakThrough = 17;
    public const int FunctionVulcan = 18;
    public const int FunctionCatch = 19;
    public const int FunctionSlow = 20;
    public const int FunctionScoreMultiplyTime = 21;
    public const int FunctionMedalMultiplyTime = 22;
    public const int FunctionDisruption = 23;

    //スキル辞書
    public int Id;
    public string Name;
    public string Instruction;
    public int Function;
    public bool Item;
    /// <summary>
    /// Both tables have 201 slots, so levels 1 to 200 index them directly; DebugPrint reads exactly
    /// that range.
    /// </summary>
    public float[] ParameterA = new float[201];
    public float[] ParameterB = new float[201];

    //コンストラクタ
    public ConfigSkill()
    {

    }

    //詳細文生成(指定レベル)
    public string MakeInstruction(int level)
    {
        // Every "%A" becomes ParameterA[level] and every "%B" becomes ParameterB[level]; for
        // example, "x%A for %B" with values 1.5 and 10 gives "x1.5 for 10".
        string answer = Instruction.Replace("%A", "" + ParameterA[level]);
        answer = answer.Replace("%B", "" + ParameterB[level]);
        return answer;
    }

    //詳細文2生成(指定レベル，文を作るか)
    public string MakeInstruction2(int level, bool difference)
    {
        string answer = string.Empty;
        // When difference is false, the method returns an empty string and reads no parameters.
        if (difference)
        {
            string front;
            string steek = string.Empty;
            string back = string.Empty;
            string ex = string.Empty;
            string backB = string.Empty;
            // Finds the start of a fixed marker string ending in "%A"; if the marker or the
            // terminator is absent, steek and ex stay empty and the result is just " → ".
            int parameterIndex = Instruction.IndexOf("\u00073%A");
            if (parameterIndex >= 0)
            {
                front = Instruction.Substring(parameterIndex);
                // front now begins at the marker, so cutting at the terminator keeps the marker
                // but drops the terminator and everything after it.
                int terminalIndex = front.IndexOf("\u00077");
                if (terminalIndex >= 0)
                {
                    front = front.Substring(0, terminalIndex);
                    // Reads level - 1, so level must be at least 1 when difference is true, or the
                    // array read throws.
                    steek = front.Replace("%A", "" + ParameterA[level - 1]);
                    steek = steek.Replace("秒間", "秒");

                    ex = front.Replace("%A", "" + ParameterA[level]);
                    ex = ex.Replace("秒間", "秒");
                }
            }
            answer = steek + back + " → " + ex + backB;
        }
        return answer;
    }

    //デバッグ
    public void DebugPrint()
    {
        Debug.Log("Id: " + Id);
        Debug.Log("Name: " + Name);
        Debug.Log("Instruction: " + Instruction);
        Debug.Log("Function: " + Function);
        Debug.Log("Item: " + Item);
        for (int a = 1; a <= 200; a++)
        {
            Debug.Log("ParameterA[" + a + "]: " + ParameterA[a] + "   " + "ParameterB[" + a + "]: " + ParameterB[a]);
        }
    }
}
