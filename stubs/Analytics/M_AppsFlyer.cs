// Stands in for the AppsFlyer attribution wrapper M_AppsFlyer: no attribution service here, it logs.
using UnityEngine;
using UnityEngine.Purchasing;

public class M_AppsFlyer
{
    public static M_AppsFlyer Instance { get; } = new M_AppsFlyer();

    public void ValidateReceipt(string publicKey, PurchaseEventArgs args, string price, string currency)
    {
        Debug.Log("AppsFlyer stand-in: validate receipt " + args.purchasedProduct.definition.id + " " + price + " " + currency);
    }
}
