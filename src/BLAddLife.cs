/*
 * Buys lives through a consumable in-app purchase: OnClick starts the purchase and passes
 * purchaseDidFinished to DDIAP as its callback. On success the player gets
 * BLConstants.WHISTLE_IAP_NUMBER lives, a congratulation popup appears and the life view closes.
 * On failure an error popup appears instead. In both cases BLDataShare.Instance.IsPlayingGame
 * decides whether the in-game or the menu popup variant is used.
 */
using UnityEngine;

public class BLAddLife : MonoBehaviour {
	
	void purchaseDidFinished(string error, string receipt, string order){
		// Stops the activity indicator before any branch, so it also stops when the callback
		// returns early.
		Handheld.StopActivityIndicator ();
		// When all three arguments are null, the callback returns with no popup and no lives
		// added.
		if (error == null && receipt == null && order == null) {
			return;		
		}
		if (string.IsNullOrEmpty(error)) {
			BLUtility.addLife(BLConstants.WHISTLE_IAP_NUMBER, true);		
			if (BLDataShare.Instance.IsPlayingGame){
				BLUtility.showPopViewInGame(Localization.instance.Get("Congratulations"),
                   						Localization.instance.Get("Your lives have been increased"),
                    					null,
                    					Localization.instance.Get("OK"),
                    					string.Empty);
			}
			else{
				BLUtility.showPopView(Localization.instance.Get("Congratulations"),
                   						Localization.instance.Get("Your lives have been increased"),
                    					null,
                    					Localization.instance.Get("OK"));
			}
			// The life view closes only after a successful purchase; on failure it stays open.
			NGUITools.Destroy(GameObject.FindGameObjectWithTag("lifeViewTag"));
		} else {
			string errorMsg = string.IsNullOrEmpty(error) ? Localization.instance.Get("Connect server failed") : error;
			if (BLDataShare.Instance.IsPlayingGame){
				//show failed
				BLUtility.showPopViewInGame(Localization.instance.Get("Purchase failed!"),
                                    errorMsg,
                                    null,
                                    Localization.instance.Get("OK"),
                                    string.Empty);
			}
			else{
				BLUtility.showPopView(Localization.instance.Get("Purchase failed!"),
                                					errorMsg,
                                    				null,
                                    				Localization.instance.Get("OK"));
			}
		}
	}
	
	void OnClick () {
		DDIAP.startConsumptionPurchase("basketball.alife", new purchaseDidFinished(purchaseDidFinished));
		return;
	}
}
