/*
 * Holds one ranking reward band, from StartRank to EndRank, with its crystal and medal amounts;
 * DebugPrint logs each field.
 */
using UnityEngine;

public class ConfigRankingReward
{
    //ランキング報酬辞書
    public int Id;
    public int StartRank;
    public int EndRank;
    public int Crystal;
    public int Medal;

    //コンストラクタ
    public ConfigRankingReward()
    {

    }

    //デバッグ
    public void DebugPrint()
    {
        Debug.Log("Id: " + Id);
        Debug.Log("StartRank: " + StartRank);
        Debug.Log("EndRank: " + EndRank);
        Debug.Log("Crystal: " + Crystal);
        Debug.Log("Medal: " + Medal);
    }
}
