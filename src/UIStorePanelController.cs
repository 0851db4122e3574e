/*
 * Fills a store popup for crystals, mana or lives and carries out purchases. InitPanel reads the
 * pack lists from ShopItemKeeper into currentCrystalList, currentLiveList and currentManaList. The
 * buy methods later index these lists with the same slot number, so InitPanel has to run before
 * any purchase. Crystal packs go through PurchaseManager, while mana and life packs are paid for
 * with PlayerInfoIO.coins. Each purchase path plays a sound and reports to
 * AnalitycsWebRequestSender.
 */
using UnityEngine;


using UnityEngine.UI;

using System;
using MagicAcademy.Assets.Content.Scripts.System;


public class UIStorePanelController : MonoBehaviour
{
	public Text panelTitle;

	public Text[] crystalAmountText;

	public Text[] crystalCostText;

	public Text[] liveAmountText;

	public Text[] liveCostText;

	public Text[] manaAmountText;

	public Text[] manaCostText;

	public GameObject[] crystalStoreObject;

	public GameObject[] manaStoreObject;

	public GameObject[] liveStoreObject;

	/// <summary>
	/// Per-slot objects that InitPanel hides and that SetVisibleManaStoreMascs or
	/// SetVisibleLiveStoreMascs switch back on.
	/// </summary>
	public GameObject[] crystalStoreMascs;

	public GameObject[] manaStoreMascs;

	public GameObject[] liveStoreMascs;

	public Text[] bestFitText;

	public Text[] mostPopularText;

	public Text[] buttonText;

	/// <summary>
	/// Set by InitPanel from ShopItemKeeper, and keeps its previous contents when
	/// ShopItemKeeper.Instance is null.
	/// </summary>
	private ShopItem[] currentCrystalList;

	private ShopItem[] currentLiveList;

	private ShopItem[] currentManaList;

	public Text CrystalCountText;

	public Text LifesCountText;

	public Text ManaCountText;



    /// <summary>
    /// Инициализация панели
    /// </summary>
    /// <param name="type"></param>
	public void InitPanel(StoreType type)
	{
        // Устанавливаем тексты магазина из Language.xml
		for (int i = 0; i < this.bestFitText.Length; i++)
		{
			bestFitText[i].text = LanguageManager.clientLanguage.StoreBestFit;
		}
		for (int j = 0; j < this.mostPopularText.Length; j++)
		{
			this.mostPopularText[j].text = LanguageManager.clientLanguage.StoreMostPopular;
		}
		for (int k = 0; k < this.buttonText.Length; k++)
		{
			this.buttonText[k].text = LanguageManager.clientLanguage.StoreButton;
		}


        // Инициализируем списки цен в разных валютах
		if(ShopItemKeeper.Instance != null)
		{
			currentCrystalList = ShopItemKeeper.Instance.getCoinsList();
			currentLiveList = ShopItemKeeper.Instance.getLivesList();
			currentManaList = ShopItemKeeper.Instance.getManaList();
		}
		// Keeps only store products whose id contains "crystals", removing them in place from the
		// shared IAP list. The i-- re-checks the element that shifts into the removed position.
		for(int i=0;i<IAP.ProductSkusInfo.Count;i++){
			if (!IAP.ProductSkusInfo[i].productId.Contains("crystals")){
				IAP.ProductSkusInfo.RemoveAt(i);
				i--;
			}
		}
        
		// Sorting by micro-unit price puts the cheapest product first, so cost text slot i gets
		// the i-th cheapest store price.
		IAP.ProductSkusInfo.Sort(delegate(GoogleSkuInfo x, GoogleSkuInfo y)
		{
		    return x.priceAmountMicros.CompareTo(y.priceAmountMicros);
		});


        // Устанавливаем для илем "Плитка кристали" цену в доступной валюте (USD, EUR etc...)
		if(IAP.ProductSkusInfo.Count>0){
			for (int i = 0; i < this.crystalAmountText.Length; i++){
				crystalAmountText[i].text = currentCrystalList[i].value.ToString();

				if (i < IAP.ProductSkusInfo.Count){
					crystalCostText[i].text = string.Format("{0}",IAP.ProductSkusInfo[i].price);
				}
			}
		}
		else{
			for (int i = 0; i < this.crystalAmountText.Length; i++){
				this.crystalAmountText[i].text = currentCrystalList[i].value.ToString();
				this.crystalCostText[i].text = string.Format("$ {0}", currentCrystalList[i].price);
			}
		}
        // Жизни
		for (int i = 0; i < this.liveAmountText.Length; i++)
		{
			this.liveAmountText[i].text = currentLiveList[i].value.ToString();
			this.liveCostText[i].text = currentLiveList[i].price.ToString();
		}
        // Мана
		for (int i = 0; i < this.manaAmountText.Length; i++)
		{
			this.manaAmountText[i].text = currentManaList[i].value.ToString();
			this.manaCostText[i].text = currentManaList[i].price.ToString();
		}


		// All masks are hidden first because the two mask helpers only ever switch masks on.
		for (int i = 0; i < this.crystalStoreMascs.Length; i++)
		{
			this.crystalStoreMascs[i].SetActive(false);
		}
		for (int j = 0; j < this.manaStoreMascs.Length; j++)
		{
			this.manaStoreMascs[j].SetActive(false);
		}
		for (int k = 0; k < this.liveStoreMascs.Length; k++)
		{
			this.liveStoreMascs[k].SetActive(false);
		}
		// The crystal view switches on no masks, while the mana and life views apply their own
		// rules.
		switch (type)
		{
		case StoreType.Crystal:
			this.panelTitle.text = LanguageManager.clientLanguage.CrystalStore;
            SetVisibleStorObjects(true, false, false); // Crystal
			break;
		case StoreType.Mana:
			this.panelTitle.text = LanguageManager.clientLanguage.ManaStore;
			SetVisibleStorObjects(false, true, false);
			SetVisibleManaStoreMascs();
			break;
		case StoreType.Live:
			this.panelTitle.text = LanguageManager.clientLanguage.LifeStore;
			SetVisibleStorObjects(false, false, true);
			SetVisibleLiveStoreMascs();
			break;
		}
        // Устанавливаем инфо о валютах
        CrystalCountText.text = PlayerInfoIO.coins.ToString();
        LifesCountText.text = PlayerInfoIO.lives.ToString();
        ManaCountText.text = PlayerInfoIO.mana.ToString();
	}
	
    /// <summary>
    /// Показать все объекты связанный с жищнями
    /// </summary>
	private void SetVisibleLiveStoreMascs()
	{
		for (int i = 0; i < this.liveStoreMascs.Length; i++)
		{
			// Room is maxLives minus current lives. For example, with a maximum of 5 and 3 lives
			// the room is 2, so a 3-life pack is masked and a 1-life pack is not.
			if (GameRules.maxLives - PlayerInfoIO.lives < this.currentLiveList[i].value)
			{
				this.liveStoreMascs[i].SetActive(true);
			}
		}
	}

    /// <summary>
    /// Показать все объекты связанный с маной
    /// </summary>
    private void SetVisibleManaStoreMascs()
    {
        // Masks depend on how far mana is below 99, the cap MakePurchaseMana applies in GameScene.
        // At 60 mana the gap is 39, so mask 2 shows and mask 1 doesn't. At 85 the gap is 14 and
        // both show, and at exactly 99 every mask shows.
        if (PlayerInfoIO.mana < 99)
        {
            if ((99 - PlayerInfoIO.mana) < 51)
            {
                manaStoreMascs[2].SetActive(true);
                if ((99 - PlayerInfoIO.mana) < 21)
                {
                    manaStoreMascs[1].SetActive(true);
                }
            }
        }
        else if (PlayerInfoIO.mana == 99)
        {
            for (int i = 0; i < manaStoreMascs.Length; i++)
            {
                manaStoreMascs[i].SetActive(true);
            }
        }
    }

    /// <summary>
    /// Инициализация объектов
    /// </summary>
    /// <param name="ctystalObjectsVisible"></param>
    /// <param name="manaObjectsVisible"></param>
    /// <param name="liveObjectsVisible"></param>

	private void SetVisibleStorObjects(bool ctystalObjectsVisible, bool manaObjectsVisible, bool liveObjectsVisible)
	{
		for (int i = 0; i < this.crystalStoreObject.Length; i++)
		{
			this.crystalStoreObject[i].SetActive(ctystalObjectsVisible);
		}
		for (int j = 0; j < this.manaStoreObject.Length; j++)
		{
			this.manaStoreObject[j].SetActive(manaObjectsVisible);
		}
		for (int k = 0; k < this.liveStoreObject.Length; k++)
		{
			this.liveStoreObject[k].SetActive(liveObjectsVisible);
		}
	}

    /// <summary>
    /// Купить криста по индексу (index)
    /// </summary>
    /// <param name="index"></param>
	public void ByCrystal(int index)
	{
        string id = string.Empty;

        // Maps slots 0 to 5 to a store product id, while currentCrystalList supplies the price and
        // amount for the same slot.
        switch (index)
        {
            case 0:
                id = "test.crystals_20";
                break;
            case 1:
                id = "test.crystals_50";
                break;
            case 2:
                id = "test.crystals_200";
                break;
            case 3:
                id = "test.crystals_500";
                break;
            case 4:
                id = "test.crystals_1000";
                break;
            case 5:
                id = "test.crystals_2000";
                break;
        }

        // Coins, the buy sound and the analytics report are handled inside the callback handed to
        // PurchaseManager. The location panel refresh below runs as soon as PurchaseConsumable
        // returns.
        PurchaseManager.Instance.PurchaseConsumable(id, currentCrystalList[index].price, currentCrystalList[index].value, () =>
        {
            if (SoundManager.Instance != null){
                SoundManager.Instance.PlayBuySoundEvent();
            }
            PlayerInfoIO.coins += currentCrystalList[index].value;
            UIManager.Instance.GetComponent<AnalitycsWebRequestSender>().SendBuyCrystals(currentCrystalList[index].value);
        });


        ApplicationContainer.Instance.UIController.locationPanel.GetComponent<UILocationPanelController>().InitPanel();
	}


    /// <summary>
    /// Купить ману по индексу (index)
    /// </summary>
    /// <param name="index"></param>
	public void ByMana(int index)
	{
		// Purchases are ignored once mana has reached 99. Afterwards the masks are re-evaluated
		// against the new mana value.
		if (PlayerInfoIO.mana < 99)
		{
            MakePurchaseMana((int)currentManaList[index].price, currentManaList[index].value, true);

			if (ApplicationContainer.Instance.UIController.ReloadLevel)
			{
				ApplicationContainer.Instance.UIController.locationPanel.GetComponent<UILocationPanelController>().InitPanel();
			}
			SetVisibleManaStoreMascs();
		}
	}
	
	private void MakePurchaseMana(int price, int value, bool mana)
	{
		if (PlayerInfoIO.coins >= price)
		{
			// Inside GameScene the GameManager value is the one raised and clamped. At 90 mana a
			// 20-mana pack gives 110, which is stored as 99, and PlayerInfoIO.mana copies it.
			if (Application.loadedLevelName == "GameScene")
			{
				if (GameManager.Instance != null)
				{
					PlayerInfoIO.coins -= price;
					GameManager.Instance.mana += value;
					if (GameManager.Instance.mana > 99)
					{
						GameManager.Instance.mana = 99;
					}
					PlayerInfoIO.mana = GameManager.Instance.mana;
				}
			}
			else
			{
				// Outside GameScene the saved mana is raised without a cap, and any present
				// GameManager is then synced to it.
				PlayerInfoIO.coins -= price;
				PlayerInfoIO.mana += value;
			}
			if (Application.loadedLevelName != "GameScene" && GameManager.Instance)
			{
				GameManager.Instance.mana = PlayerInfoIO.mana;
			}
			if (SoundManager.Instance != null)
			{
				SoundManager.Instance.PlayBuySoundEvent();
			}
			UIManager.Instance.GetComponent<AnalitycsWebRequestSender>().SendBuyMana(value);
		}
		else
		{
			// Without enough coins, the crystal store popup opens instead.
			ApplicationContainer.Instance.UIController.ShowPopUp(UIPopupTypes.CrystalStore);
		}
	}

    /// <summary>
    /// Купить жозилую по индексу (index)
    /// </summary>
    /// <param name="index"></param>
	public void ByLive(int index)
	{
		// The inverse of the room test in SetVisibleLiveStoreMascs, so only packs that are not
		// masked can be bought.
		if (GameRules.maxLives - PlayerInfoIO.lives >= this.currentLiveList[index].value)
		{
            MakePurchaseLive((int)currentLiveList[index].price, currentLiveList[index].value);

            ApplicationContainer.Instance.UIController.locationPanel.GetComponent<UILocationPanelController>().InitPanel();
            this.SetVisibleLiveStoreMascs();
		}
	}
	
	private void MakePurchaseLive(int price, int value)
	{
		if (PlayerInfoIO.coins >= price)
		{
			PlayerInfoIO.coins -= price;
			PlayerInfoIO.lives += value;
			if (SoundManager.Instance != null)
			{
				SoundManager.Instance.PlayBuySoundEvent();
			}
			UIManager.Instance.GetComponent<AnalitycsWebRequestSender>().SendBuyLives(value);
			
			// When ReloadLevel is set, buying lives closes all popups, clears the flag, sets
			// ShowLevelUI and loads GameScene again.
			if (ApplicationContainer.Instance.UIController.ReloadLevel)
			{
				ApplicationContainer.Instance.UIController.HideAllPopUp();
				ApplicationContainer.Instance.UIController.ReloadLevel = false;
				ApplicationContainer.Instance.UIController.ShowLevelUI = true;
				ApplicationContainer.Instance.SceneManager.LoadScene("GameScene");
			}
			
		}
		else
		{
			ApplicationContainer.Instance.UIController.ShowPopUp(UIPopupTypes.CrystalStore);
		}
	}
}
