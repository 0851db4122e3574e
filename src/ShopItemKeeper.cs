/*
 * The shop's catalogue: the crystal packs, lives, mana and special offers that the store windows
 * and the store panel list. Values and prices are kept here; each item's icon is a sprite with a
 * "label" child, set on this object. Crystal packs follow the product ids test.crystals_<value>
 * and cost dollars; lives and mana cost crystals; special offer i is the product special_offer_i.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShopItemKeeper : MonoBehaviour {

	public static ShopItemKeeper Instance;

	public SpriteRenderer[] coinsIcons;
	public SpriteRenderer[] livesIcons;
	public SpriteRenderer[] manaIcons;
	public SpriteRenderer[] specialOffersIcons;

	public ShopItem[] coinsList;
	public ShopItem[] livesList;
	public ShopItem[] manaList;
	public ExtendetShopItem[] specialOffersList;

	private static readonly int[] coinsValues = { 20, 50, 200, 500, 1000, 2000 };
	private static readonly float[] coinsPrices = { 0.99f, 1.99f, 4.99f, 9.99f, 19.99f, 34.99f };
	private static readonly int[] livesValues = { 1, 3, 5 };
	private static readonly float[] livesPrices = { 5, 12, 18 };
	private static readonly int[] manaValues = { 10, 20, 50 };
	private static readonly float[] manaPrices = { 5, 9, 20 };

	void Awake()
	{
		Instance = this;
		coinsList = CreateList(coinsIcons, ShopItem.ShopItemType.Money, coinsValues, coinsPrices);
		livesList = CreateList(livesIcons, ShopItem.ShopItemType.Lives, livesValues, livesPrices);
		manaList = CreateList(manaIcons, ShopItem.ShopItemType.Mana, manaValues, manaPrices);

		// The one offer: 100 crystals, full lives and 50 mana for a dollar.
		ExtendetShopItem offer = new ExtendetShopItem();
		offer.icon = specialOffersIcons[0];
		offer.currentType = ShopItem.ShopItemType.SpesialOffers;
		offer.value = 100;
		offer.price = 1;
		offer.itemList = new List<ShopItem> {
			new ShopItem(null, ShopItem.ShopItemType.Money, "", "", 100, 0),
			new ShopItem(null, ShopItem.ShopItemType.Lives, "", "", 5, 0),
			new ShopItem(null, ShopItem.ShopItemType.Mana, "", "", 50, 0),
		};
		specialOffersList = new ExtendetShopItem[] { offer };
	}

	private static ShopItem[] CreateList(SpriteRenderer[] icons, ShopItem.ShopItemType type, int[] values, float[] prices)
	{
		ShopItem[] list = new ShopItem[values.Length];
		for (int i = 0; i < list.Length; i++)
		{
			list[i] = new ShopItem(icons[i], type, "", "", values[i], prices[i]);
		}
		return list;
	}

	public ShopItem[] getCoinsList()
	{
		return coinsList;
	}

	public ShopItem[] getLivesList()
	{
		return livesList;
	}

	public ShopItem[] getManaList()
	{
		return manaList;
	}

	public ExtendetShopItem[] getSpecialOffersList()
	{
		return specialOffersList;
	}
}
