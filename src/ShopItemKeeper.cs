/*
 * The shop's catalogue: the crystal packs, lives, mana and special offers that the store windows
 * and the store panel list.
 */
using UnityEngine;

public class ShopItemKeeper : MonoBehaviour {

	public static ShopItemKeeper Instance;

	public ShopItem[] coinsList;
	public ShopItem[] livesList;
	public ShopItem[] manaList;
	public ExtendetShopItem[] specialOffersList;

	void Awake()
	{
		Instance = this;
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
