/*
 * One sale offer: its id, its price and, for each of its variants, the reward that a purchase
 * grants.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SpecialOfferController : MonoBehaviour {

	/// <summary>
	/// Picks the offer's descriptions and its product id "special_offer_" + offerId.
	/// </summary>
	public int offerId;
	public float price;

	/// <summary>
	/// The reward of each variant, by the variant's index.
	/// </summary>
	public List<Action> offerEvents = new List<Action>();

	/// <summary>
	/// The index of the variant on offer now.
	/// </summary>
	public int getIndex()
	{
		return 0;
	}
}
