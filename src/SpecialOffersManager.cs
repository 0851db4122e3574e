/*
 * Keeps the sale offers: which of them can still be bought, and marks an offer bought.
 */
using UnityEngine;

public class SpecialOffersManager : MonoBehaviour {

	public SpecialOfferController[] getAvailableOffersList()
	{
		return new SpecialOfferController[0];
	}

	public void BuyOffer(int offerId)
	{
	}
}
