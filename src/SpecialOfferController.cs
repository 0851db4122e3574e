/*
 * One sale offer: its id, its price and, for each of its variants, the reward that a purchase
 * grants. The offer's price and contents are ShopItemKeeper's special offer of the same id.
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

	void Start()
	{
		ExtendetShopItem offer = ShopItemKeeper.Instance.getSpecialOffersList()[offerId];
		price = offer.price;
		offerEvents.Add(() => GiveItems(offer.itemList));
	}

	private static void GiveItems(List<ShopItem> items)
	{
		foreach (ShopItem item in items)
		{
			switch (item.currentType)
			{
			case ShopItem.ShopItemType.Money:
				PlayerInfoIO.coins += item.value;
				break;
			case ShopItem.ShopItemType.Lives:
				PlayerInfoIO.lives += item.value;
				break;
			case ShopItem.ShopItemType.Mana:
				PlayerInfoIO.mana += item.value;
				break;
			}
		}
	}

	/// <summary>
	/// The index of the variant on offer now.
	/// </summary>
	public int getIndex()
	{
		return 0;
	}
}
