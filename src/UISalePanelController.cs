/*
 * Shows the first available special offer with a localized title, description and price, and a
 * countdown text read each frame from ApplicationContainer's DTimer. InitPanel has to run first,
 * because it stores the offers manager and the offer list. ByeLogick buys that first offer under a
 * product id built from its offerId. When the purchase callback runs, it fires the offer's reward
 * event, records the purchase with the manager and hides the panel.
 */
using UnityEngine;
using MagicAcademy.Assets.Content.Scripts.System;
using UnityEngine.UI;
using Facebook.Unity;

public class UISalePanelController : MonoBehaviour
{

    public Text timeText;
    public Text descriptionText;
    public Text priceText;
    public Text titleText;

    private SpecialOffersManager _specialOffersManager;
    private SpecialOfferController[] _availableOffers;

    public void InitPanel()
    {
        titleText.text = LanguageManager.clientLanguage.SaleTitle;

        _specialOffersManager = ApplicationContainer.Instance.UiManager.specialOffersManager;
        _availableOffers = _specialOffersManager.getAvailableOffersList();

        if (_availableOffers != null)
        {
            if (_availableOffers.Length > 0)
            {
            // The description is looked up by offerId and then by the offer's getIndex().
            // ByeLogick uses the same index into offerEvents, so the two lists have to line up.
            descriptionText.text = LanguageManager.clientLanguage.SpecialOffersDescriptionsList[_availableOffers[0].offerId][_availableOffers[0].getIndex()];

				Debug.Log(string.Format("[{0}][InitPanel]descriptionText.text = {1}", GetType(), descriptionText.text));
			priceText.text = _availableOffers[0].price + "$";		
            }
            else
            {
                Debug.Log(string.Format("[{0}][InitPanel]_availableOffers.Length = 0", GetType()));
            }
        }
        else
        {
            Debug.Log(string.Format("[{0}][InitPanel]_availableOffers = null", GetType()));
        }
    }

    public void ByeLogick()
    {
        // With no offer available, the press does nothing and no event is logged.
        if (_availableOffers == null || _availableOffers.Length <= 0)
            return;

        // The product id is built from the first offer, for example offerId 3 gives
        // "special_offer_3". The callback runs the reward, then records the purchase, then hides
        // the panel.
        PurchaseManager.Instance.PurchaseConsumable("special_offer_" + _availableOffers[0].offerId, 1, 0, () =>
        {
            _availableOffers[0].offerEvents[_availableOffers[0].getIndex()]();
			
            _specialOffersManager.BuyOffer(_availableOffers[0].offerId);

            gameObject.SetActive(false);
        });
		// Logged when the button is pressed, outside the purchase callback.
		FB.LogAppEvent("BuyButtonPressed");	
    }

    private void Update()
    {
        timeText.text = ApplicationContainer.Instance.DTimer.GetTimerString();
    }
}
