/*
 * Holds the player level table in static fields, so Exp and Score per level are shared
 * program-wide and read without an instance; DebugPrint logs levels 1 to 200.
 */
using UnityEngine;

public class ConfigPlayer
{
    //経験値・スコア辞書
    public static int LevelMax;
    public static int[] Exp = new int[201];
    public static float[] Score = new float[201];

    //コンストラクタ
    public ConfigPlayer()
    {

    }

    //デバッグ
    public static void DebugPrint()
    {
        Debug.Log("LevelMax: " + LevelMax);
        for (int a = 1; a <= 200; a++)
        {
            Debug.Log("Exp[" + a + "]: " + Exp[a] + "   Score[" + a + "]: " + Score[a]);
        }
    }
}
