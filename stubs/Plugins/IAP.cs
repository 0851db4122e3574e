// Stand-in for the in-app purchase plug-in (IAP, IAPProduct, GoogleSkuInfo): there is no store here, so no product comes and a purchase is answered unpaid.
// Only code in tests/ sets billingPaid; billing then records each purchase as paid by signing its originalJson with a key that the stubs alone share,
// so the receipt-check stand-in (stubs/Servers/ReceiptServer.cs) can tell a paid purchase from any other.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;

[assembly: InternalsVisibleTo("Servers")]

public class IAPProduct
{
    public string productId;
    public string title;
    public string price;
    public string currencyCode;
}

public class GoogleSkuInfo
{
    public string productId;
    public string price;
    public long priceAmountMicros;
}

public class GooglePurchase
{
    public string originalJson;
    public string signature;
}

public static class IAP
{
    public static List<GoogleSkuInfo> ProductSkusInfo = new List<GoogleSkuInfo>();

    // Set by tests alone: the store then takes the payment for each purchase.
    public static bool billingPaid;

    const string receiptKey = "stand-in billing receipt key";

    public static void init(string androidPublicKey) { }

    // No store answers, so the completion is not called.
    public static void requestProductData(string[] iosProductIdentifiers, string[] androidSkus, Action<List<IAPProduct>> completionHandler) { }

    public static void purchaseConsumableProductWithGP(string productId, Action<bool, string, GooglePurchase> completionHandler)
    {
        if (completionHandler == null) return;
        if (!billingPaid)
        {
            completionHandler(false, "billing is not available", null);
            return;
        }
        string json = "{\"orderId\":\"" + Guid.NewGuid().ToString("N") + "\",\"productId\":\"" + productId + "\",\"purchaseTime\":" + DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() + ",\"purchaseState\":0}";
        completionHandler(true, null, new GooglePurchase { originalJson = json, signature = Sign(json) });
    }

    internal static string Sign(string originalJson)
    {
        using (var hmac = new HMACSHA256(Encoding.UTF8.GetBytes(receiptKey)))
            return Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(originalJson)));
    }
}
