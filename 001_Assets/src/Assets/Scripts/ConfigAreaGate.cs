/*
 * Holds one area gate record: the area number and four integer amounts, all as public fields, with
 * DebugPrint logging each one in declaration order.
 */
using UnityEngine;

public class ConfigAreaGate
{
    //エリアゲート解放用辞書
    public int Area;
    public int MaxRound;
    public int Star;
    public int Crystal;
    public int Key;

    //コンストラクタ
    public ConfigAreaGate()
    {

    }

    //デバッグ
    public void DebugPrint()
    {
        Debug.Log("Area: " + Area);
        Debug.Log("MaxRound: " + MaxRound);
        Debug.Log("Star: " + Star);
        Debug.Log("Crystal: " + Crystal);
        Debug.Log("Key: " + Key);
    }
}
