/*
 * Holds one invite reward tier: an id, a Count value and four integer reward amounts, with
 * DebugPrint logging each field on its own line.
 */
using UnityEngine;

public class ConfigInvite
{
    //招待報酬辞書
    public int Id;
    public int Count;
    public int Crystal;
    public int Medal;
    public int EnergyPoint;
    public int Paddle;

    //コンストラクタ
    public ConfigInvite()
    {

    }

    //デバッグ
    public void DebugPrint()
    {
        Debug.Log("Id: " + Id);
        Debug.Log("Count: " + Count);
        Debug.Log("Crystal: " + Crystal);
        Debug.Log("Medal: " + Medal);
        Debug.Log("EnergyPoint: " + EnergyPoint);
        Debug.Log("Paddle: " + Paddle);
    }
}
