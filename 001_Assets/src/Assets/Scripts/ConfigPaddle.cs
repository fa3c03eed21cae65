/*
 * Holds one paddle definition: an id, image, texts and rank, plus fixed-size tables for level
 * caps, experience per level, two skills and 200 friend slots; DebugPrint logs a fixed span of
 * each table.
 */
using UnityEngine;

public class ConfigPaddle
{
    //パドル辞書
    public int Id;
    public string Name;
    public int Image;
    public string Instruction;
    public string Instruction2;
    public int Rank;
    public int LevelCapCount;
    public int[] LevelMax = new int[201];
    /// <summary>
    /// Exp has 201 slots, so levels 1 to 200 index it directly, as DebugPrint reads it; LevelMax is
    /// also 201 long, but only slots 0 to 19 are logged.
    /// </summary>
    public int[] Exp = new int[201];
    public int[] Skill = new int[2];
    public int[] Friend = new int[200];

    //コンストラクタ
    public ConfigPaddle()
    {

    }

    //デバッグ
    public void DebugPrint()
    {
        Debug.Log("Id: " + Id);
        Debug.Log("Name: " + Name);
        Debug.Log("Image: " + Image);
        Debug.Log("Instruction: " + Instruction);
        Debug.Log("Instruction2: " + Instruction2);
        Debug.Log("Rank: " + Rank);
        Debug.Log("LevelCapCount: " + LevelCapCount);
        
        for (int a = 0; a < 20; a++)
        {
            Debug.Log("LevelMax[" + a + "]: " + LevelMax[a]);
        }
        for (int a = 1; a <= 200; a++)
        {
            Debug.Log("Exp[" + a + "]: " + Exp[a]);
        }
        for (int a = 0; a < 2; a++)
        {
            Debug.Log("Skill[" + a + "]: " + Skill[a]);
        }
        for (int a = 0; a < 200; a++)
        {
            Debug.Log("Friend[" + a + "]: " + Friend[a]);
        }
    }
}
