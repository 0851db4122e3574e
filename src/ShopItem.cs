/*
 * Plain data holders for store entries: ShopItem carries display text, an icon, a price, a numeric
 * value and a category, and ExtendetShopItem adds a list of ShopItem entries grouped under one
 * item.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopItem
{
	public string description = "";
	public string title = "";

	public SpriteRenderer icon;
	public float price;
	public int value;

	public enum ShopItemType{
		SpesialOffers = 0, Money = 1, Lives = 2, Mana = 3, Boost = 4,
	}

	public ShopItemType currentType;


	public ShopItem() {
	}

	public ShopItem(SpriteRenderer icon, ShopItemType currentType, string title, string description, int value, float price) {
		this.icon = icon;
		this.currentType = currentType;
		this.title = title;
		this.description = description;
		this.value = value;
		this.price = price;
	}
}


public class ExtendetShopItem : ShopItem {

    
	public List<ShopItem> itemList;

}
