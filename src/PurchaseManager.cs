/*
 * Handles consumable in-app purchases. Once MapDataSychronizeController reports a connection,
 * Start initializes the IAP layer, and InitProductList fetches product data for the fixed SKU
 * list, retrying every second until a non-empty list arrives. PurchaseConsumable sends a
 * successful purchase's receipt JSON and signature to a verification address. When the server
 * answers "true", it runs the caller's callback and logs a Facebook purchase event. When the
 * request errors, it queues the address and crystal count through PlayerInfoIO. The cached product
 * list also answers price lookups.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class PurchaseManager : MonoBehaviour {

	public static PurchaseManager Instance;

    //Google Play - Разработчик
    private string key = "YOUR_GOOGLE_PLAY_LICENSE_KEY";

	private string[] skus = new string[] {
        "test.crystals_20",
        "test.crystals_50",
        "test.crystals_200",
        "test.crystals_500",
        "test.crystals_1000",
        "test.crystals_2000",

        "special_offer_0",
    };

	private List<IAPProduct> shopItemsList = new List<IAPProduct>();
	

	IEnumerator Start () {
		// Assigned before the connection wait, so the instance is reachable even before the store
		// is initialized.
		Instance = this;
		while(!MapDataSychronizeController.isConnected)
		{
			yield return null;
		}
		IAP.init(key);

		StartCoroutine(InitProductList());
	}
	
	IEnumerator InitProductList(){
		yield return new WaitForSeconds(1);
		IAP.requestProductData(skus, skus, productList => {

			if (productList != null && productList.Count > 0) {
				shopItemsList = new List<IAPProduct>();
				shopItemsList = productList;
			} else {
				// A null or empty result starts another attempt, which again waits one second,
				// repeating until products arrive.
				StartCoroutine(InitProductList());
			}
		});
	}

	IEnumerator WaitForRequest(WWW www)
	{
		yield return www;
		// check for errors
		if (www.error == null)
		{
			Debug.Log("WWW Ok!: " + www.text);

		} else {
			Debug.Log("WWW Error: "+ www.error);
		}
	}

    #region Purchase 
    public void PurchaseConsumable(string productId, float price, int crystalCount, Action callback) {
        IAP.purchaseConsumableProductWithGP(productId, (didSucceed, error, GlgPrsh) => {
				Debug.Log("purchasing product " + productId + " result: " + didSucceed);

				if (!didSucceed)
				{
					Debug.Log("purchase error: " + error);
				}else{

					if (GlgPrsh != null)
					{
						string originalJson = GlgPrsh.originalJson;
						string signature = GlgPrsh.signature;
						string deviceID = SystemInfo.deviceUniqueIdentifier;
						
						// escaping
						originalJson = WWW.EscapeURL(originalJson);
						signature =  WWW.EscapeURL(signature);

						Debug.Log("sign: " + signature);
						Debug.Log("origJson: " + originalJson);
						Debug.Log("deviceID: " + deviceID);

						// The JSON and signature are escaped above because they go into the query
						// string; the device ID is appended as it is.
						string url = "https://magic.example/verify.php?json="+ originalJson +"&signature="+ signature +"&deviceId=" + deviceID;
						WWW www = new WWW(url);
						StartCoroutine(WaitForRequest(www));
						while(!www.isDone){} /*WAIT*/

						if (www.error == null){

							// Only the exact body "true" grants the purchase. Any other successful
							// response is just logged: no callback runs and nothing is queued.
							if (www.text == "true"){
                                callback.Invoke();
                                SendAnalitycs(productId, price);
							}else{
								Debug.Log("www.text is " + www.text);
							}
						}else{
							Debug.Log("www.error: " + www.error);
							// On a network error the full verification address and the crystal
							// amount are stored as a waiting transaction.
							PlayerInfoIO.AddWaitingTransaction(url, crystalCount);
						}
					}else{
						Debug.Log("GlgPrsh is null");
					}
				}

			});
    }
    #endregion


    #region Analitycs
    /// <summary>
    /// Finds the product by ID in the cached list to get its title and currency code. When there is
    /// no match, nothing is logged to Facebook.
    /// </summary>
    private void SendAnalitycs(string productId, float price)
    {
        IAPProduct product = null;
        for (int i = 0; i < shopItemsList.Count; i++)
        {
            Debug.Log(shopItemsList[i].ToString());
        }

        for (int i = 0; i < shopItemsList.Count; i++)
        {
                if (shopItemsList[i].productId == productId)
                {
                    product = shopItemsList[i];
                    break;
                }
        }
          
        if (product != null)
        {
          
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters.Add("ItemID", product.productId);
            parameters.Add("ItemName", product.title);

            Facebook.Unity.FB.LogPurchase(price, product.currencyCode, parameters);
        }
    }

    #endregion

    /// <summary>
    /// Returns a two-element array of price and currency code as strings, or two empty strings when
    /// the product is not in the cached list.
    /// </summary>
    public string[] getProductPrice(string productId)
    {
        if (shopItemsList != null)
        {
            for (int i = 0; i < shopItemsList.Count; i++)
            {
                if (shopItemsList[i].productId == productId)
                {
                    return new string[] { "" + shopItemsList[i].price, "" + shopItemsList[i].currencyCode };
                }
            }
        }
        return new string[] { "", "" };
    }
}
