/*
 * Holds one friend ranking reward entry for a single Rank, with its crystal and medal amounts;
 * DebugPrint logs each field.
 */
using UnityEngine;

public class ConfigRankingRewardFriend
{
    //フレンドランキング報酬辞書
    public int Id;
    public int Rank;
    public int Crystal;
    public int Medal;

    //コンストラクタ
    public ConfigRankingRewardFriend()
    {

    }

    //デバッグ
    public void DebugPrint()
    {
        Debug.Log("Id: " + Id);
        Debug.Log("Rank: " + Rank);
        Debug.Log("Crystal: " + Crystal);
        Debug.Log("Medal: " + Medal);
    }
}
