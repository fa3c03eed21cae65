/*
 * Holds one purchasable coin product record: platform and product id strings, a display name and
 * sell kind, a price and three integer amounts; DebugPrint logs each field.
 */
using UnityEngine;

public class ConfigCoinList
{
    //コインリスト辞書
    public int Id;
    /// <summary>
    /// Platform and ProductId are stored exactly as given, with no checks in this class.
    /// </summary>
    public string Platform;
    public string ProductId;
    public string ItemName;
    public string SellKind;
    public int ItemPrice;
    public int ChargeAmount;
    public int PayAmount;
    public int NoPayAmount;
 
    //コンストラクタ
    public ConfigCoinList()
    {

    }

    //デバッグ
    public void DebugPrint()
    {
        Debug.Log("Id: " + Id);
        Debug.Log("Platform: " + Platform);
        Debug.Log("ProductId: " + ProductId);
        Debug.Log("ItemName: " + ItemName);
        Debug.Log("SellKind: " + SellKind);
        Debug.Log("ItemPrice: " + ItemPrice);
        Debug.Log("ChargeAmount: " + ChargeAmount);
        Debug.Log("PayAmount: " + PayAmount);
        Debug.Log("NoPayAmount: " + NoPayAmount);
    }
}
