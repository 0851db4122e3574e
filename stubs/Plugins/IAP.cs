// Stand-in for the in-app purchase plug-in (IAP, IAPProduct, GoogleSkuInfo): there is no store here, so no product comes and no purchase is ever paid.
using System;
using System.Collections.Generic;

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

    public static void init(string androidPublicKey) { }

    // No store answers, so the completion is not called.
    public static void requestProductData(string[] iosProductIdentifiers, string[] androidSkus, Action<List<IAPProduct>> completionHandler) { }

    public static void purchaseConsumableProductWithGP(string productId, Action<bool, string, GooglePurchase> completionHandler)
    {
        if (completionHandler != null) completionHandler(false, "billing is not available", null);
    }
}
