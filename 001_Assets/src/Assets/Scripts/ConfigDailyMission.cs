/*
 * Holds one daily mission record: a Date value, a Type code, ParameterCount float parameters and a
 * medal amount; DebugPrint logs them, with the parameters in index order.
 */
using System;
using UnityEngine;

public class ConfigDailyMission
{
    //パラメータ数
    public const int ParameterCount = 2;

    //デイリーミッション辞書
    public int Date;
    public int Type;
    public float[] Parameter = new float[ParameterCount];
    public int Medal;

    //コンストラクタ
    public ConfigDailyMission()
    {

    }

    //デバッグ
    public void DebugPrint()
    {
        Debug.Log("Date: " + Date);
        Debug.Log("Type: " + Type);
        for (int a = 0; a < ParameterCount; a++)
        {
            Debug.Log("Parameter[" + a + "]: " + Parameter[a]);
        }
        Debug.Log("Medal: " + Medal);
    }
}
