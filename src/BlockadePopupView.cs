/*
 * Shows a popup for the blockade at the player's current location, filling in its info text and
 * soft-currency price and locking the pay button when the player can't afford it. Paying spends
 * the price; only if that succeeds does it set the map destination to a neighbouring location
 * other than the last visited one, then destroy the popup.
 */
using System;
using System.Linq;
using UnityEngine;

public class BlockadePopupView : MonoBehaviour
{
    [SerializeField] private tk2dTextMesh m_detailsText;
    [SerializeField] private tk2dTextMesh m_priceText;
    [SerializeField] private GameObject m_popupObject;

    [SerializeField] private ButtonLockSwitch m_payButtonLockSwitch;    
    
    public void close()
    {
        Destroy(m_popupObject);
    }

    public void payTax()
    {
        var userData = UserDBHelper.getPlayerData();
        var blockade = MapDBHelper.findBlockade(userData.LocationId);
        var price = blockade.SoftCurrencyPrice;


        // Set before the spend attempt so it is already in place when the soft currency is spent.
        GameAnalyticsController.spentReasonType = GameAnalyticsController.SpentReasonType.TAX;

        if (UserDBHelper.trySpendPlayerSoftCorrency(price))
        {
            var lastLocation = UserDBHelper.getLastVisitedLocation();
            var roads = MapDBHelper.findRoads(userData.LocationId);

            // Each road touching the current location gives its other end, e.g. road 3–7 seen from
            // location 3 yields 7.
            var locations = Array.ConvertAll(roads.ToArray(), x => x.FirstLocationId == userData.LocationId ? x.SecondLocationId : x.FirstLocationId);
            // Takes the first neighbour that isn't the last visited location; if none qualifies,
            // Find returns the element type's default.
            var destination = Array.Find(locations, x => x != lastLocation);

            MapDBHelper.setDestination(destination);
            close();
        }        
    }

// Use this for initialization
void Start ()
	{
	    var userData = UserDBHelper.getPlayerData();
	    var blockade = MapDBHelper.findBlockade(userData.LocationId);

	    if (m_detailsText != null)
	    {
	        m_detailsText.text = blockade.InfoText;
	    }

	    if (m_priceText != null)
	    {
	        m_priceText.text = blockade.SoftCurrencyPrice.ToString();
	    }

	    if (m_payButtonLockSwitch != null)
	    {
	        // Locked only when the balance is strictly below the price, so a balance of 50 against
	        // a price of 50 leaves the button unlocked.
	        m_payButtonLockSwitch.locked = userData.SoftCurrency < blockade.SoftCurrencyPrice;
	    }
	}

}
