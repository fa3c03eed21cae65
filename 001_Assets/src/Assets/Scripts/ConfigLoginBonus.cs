/*
 * Holds one login bonus record: an id, Start and End as long values, and two lists, Kind and
 * Count, that start empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class ConfigLoginBonus
{
    //ログインボーナス辞書
    public int Id;
    public long Start;
    public long End;
    public List<int> Kind = new List<int>();
    public List<int> Count = new List<int>();

    //コンストラクタ
    public ConfigLoginBonus()
    {

    }
    
    //デバッグ
    public void DebugPrint()
    {
        Debug.Log("Id: " + Id);
        Debug.Log("Start: " + Start);
        Debug.Log("End: " + End);

        // Each list is printed up to its own length, so lists of unequal length still log without
        // error.
        for (int a = 0; a < Kind.Count; a++)
        {
            Debug.Log("Kind[" + a + "]: " + Kind[a]);
        }
        for (int a = 0; a < Count.Count; a++)
        {
            Debug.Log("Count[" + a + "]: " + Count[a]);
        }
    }
}
