/*
 * Holds one achievement record as public fields: an id, a type code and ParameterCount float
 * parameters, plus DebugPrint, which logs each value to the Unity console.
 */
using System;
using UnityEngine;

public class ConfigAchievement
{
    public const int ParameterCount = 2;

    public int Id;
    public int Type;
    public float[] Parameter = new float[ParameterCount];

    //コンストラクタ
    public ConfigAchievement()
    {

    }

    //デバッグ
    public void DebugPrint()
    {
        Debug.Log("Id: " + Id);
        Debug.Log("Type: " + Type);
        for (int a = 0; a < ParameterCount; a++)
        {
            Debug.Log("Parameter[" + a + "]: " + Parameter[a]);
        }
    }
}
