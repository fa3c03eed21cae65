/*
 * Holds one round definition: the area, up to 50 map numbers with MapCount of them in use, time
 * and shield values, three star values, six boost slots and the rewards; DebugPrint logs them all.
 */
using UnityEngine;

public class ConfigRound
{
    //ラウンド辞書
    public int Round;
    public int Area;
    public int MapCount;
    public int[] Map = new int[50];
    public float Time;
    public float Shield;
    public long[] Star = new long[3];
    public int[] Boost = new int[6];
    public int Medal;
    public int PlayerExp;
    public int PaddleExp;
    public int Crystal;

    //コンストラクタ
    public ConfigRound()
    {

    }

    //デバッグ
    public void DebugPrint()
    {
        Debug.Log("Round: " + Round);
        Debug.Log("Area: " + Area);
        Debug.Log("MapCount: " + MapCount);
        
        // MapCount must stay within 0 to 50, the array length, or this loop throws
        // IndexOutOfRangeException.
        for (int a = 0; a < MapCount; a++)
        {
            Debug.Log("Map[" + a + "]: " + Map[a]);
        }
        
        Debug.Log("Time: " + Time);
        Debug.Log("Shield: " + Shield);

        for (int a = 0; a < 3; a++)
        {
            Debug.Log("Star[" + a + "]: " + Star[a]);
        }
        
        for (int a = 0; a < 6; a++)
        {
            Debug.Log("Boost[" + a + "]: " + Boost[a]);
        }
        
        Debug.Log("Medal: " + Medal);
        Debug.Log("PlayerExp: " + PlayerExp);
        Debug.Log("PaddleExp: " + PaddleExp);
        Debug.Log("Crystal: " + Crystal);
    }
}
