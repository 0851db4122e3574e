/*
 * Keeps the sale offers, its SpecialOfferController children: which of them can still be bought,
 * and marks an offer bought. A bought offer is kept in PlayerPrefs ("specialOfferBought_<id>").
 */
using System.Collections.Generic;
using UnityEngine;

public class SpecialOffersManager : MonoBehaviour {

	public SpecialOfferController[] getAvailableOffersList()
	{
		List<SpecialOfferController> offers = new List<SpecialOfferController>();
		foreach (SpecialOfferController offer in GetComponentsInChildren<SpecialOfferController>(true))
		{
			if (PlayerPrefs.GetInt("specialOfferBought_" + offer.offerId, 0) == 0)
			{
				offers.Add(offer);
			}
		}
		return offers.ToArray();
	}

	public void BuyOffer(int offerId)
	{
		PlayerPrefs.SetInt("specialOfferBought_" + offerId, 1);
	}
}
