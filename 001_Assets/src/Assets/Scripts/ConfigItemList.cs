/*
 * Holds one shop item record: code, name and comment strings, three price slots, a use type with
 * two use values, and ToCoin2; DebugPrint logs every field in declaration order.
 */
using UnityEngine;

public class ConfigItemList
{
    //アイテムリスト辞書
    public int Id;
    public string ItemCode;
    public int ToCoin2;
    public string ItemName;
    /// <summary>
    /// Each instance carries all three price fields, and nothing here checks that any of them is
    /// set.
    /// </summary>
    public int ItemPrice1;
    public int ItemPrice2;
    public int ItemPrice3;
    public int ItemUseType;
    public int ItemUseValue1;
    public int ItemUseValue2;
    public string ItemComment;

    //コンストラクタ
    public ConfigItemList()
    {

    }

    //デバッグ
    public void DebugPrint()
    {
        Debug.Log("Id: " + Id);
        Debug.Log("ItemCode: " + ItemCode);
        Debug.Log("ToCoin2: " + ToCoin2);
        Debug.Log("ItemName: " + ItemName);
        Debug.Log("ItemPrice1: " + ItemPrice1);
        Debug.Log("ItemPrice2: " + ItemPrice2);
        Debug.Log("ItemPrice3: " + ItemPrice3);
        Debug.Log("ItemUseType: " + ItemUseType);
        Debug.Log("ItemUseValue1: " + ItemUseValue1);
        Debug.Log("ItemUseValue2: " + ItemUseValue2);
        Debug.Log("ItemComment: " + ItemComment);
    }
}
