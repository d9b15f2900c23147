/*
 * Drives one ball item in the ball shop, identified by ball_id counted from 1. A ball counts as
 * purchased when balls[ball_id - 1] equals ball_id. Clicking a purchased ball selects it, redraws
 * the lock sprites of all six items and saves the game data. Clicking any other ball starts a
 * purchase; its callback records the ball and then calls init on the item, which runs the
 * selection path.
 */
using UnityEngine;

public class BLBuyBall : MonoBehaviour {
	
	public int ball_id = 0;
	

	
	void OnPress (bool isDown) {
		// Swaps the background sprite while the item is held down.
		transform.Find ("bg").GetComponent<UISprite>().spriteName = isDown ? "bdk_2" : "bdk_1";
	}
    	
	void OnClick ()
	{
		bool is_purchased = (ball_id == BLDataShare.Instance.rcvLogin.game.balls[ball_id - 1]);
		if(is_purchased) {
			for(int i = 1; i <= 6; i++) {
				// Each purchased ball gets the unlocked sprite; this item's sprite is overwritten
				// right after with the selected one.
				bool is_selected = (i == BLDataShare.Instance.rcvLogin.game.balls[i - 1]);
				GameObject lockItem = GameObject.Find("ballItem" + i.ToString()).transform.Find("lock").gameObject;
				lockItem.GetComponent<UISprite>().spriteName = (is_selected ? "dhk_1" : "lock");
                lockItem.GetComponent<UISprite>().MakePixelPerfect();

			}
			GameObject selectedLock = transform.Find("lock").gameObject;
			selectedLock.GetComponent<UISprite>().spriteName = "dhk_2";
          	selectedLock.GetComponent<UISprite>().MakePixelPerfect();
			BLDataShare.Instance.rcvLogin.game.ballID = (uint)ball_id;
			//save
			BLUserGame.serialize(BLDataShare.Instance.rcvLogin.game);	
		
		}
		else {
			//buy
			DDIAP.startPurchase(BLConstants.KEY_IAP_BALLS[ball_id - 1], new purchaseDidFinished(buyBallFinished));
		}
	}
	
	public void init() {	
		OnClick();		
	}

	void buyBallFinished (string error, string receipt, string order) {
		Handheld.StopActivityIndicator ();
		if (error == null && receipt == null && order == null) {
			return;		
		}
		if (string.IsNullOrEmpty(error)) {	
			// Marks the ball as owned in the same form OnClick checks, so the following init takes
			// the purchased path.
			BLDataShare.Instance.rcvLogin.game.balls[ball_id - 1] = (uint)ball_id;
			BLDataShare.Instance.rcvLogin.game.ballID = (uint)ball_id;
			//save
			BLUserGame.serialize(BLDataShare.Instance.rcvLogin.game);	
			GameObject view = GameObject.FindGameObjectWithTag("buyBallViewTag");
			// Looks up this ball's item in the shop view by name and runs init there, so the lock
			// sprites are redrawn for the new selection.
			view.transform.Find("ballItem" + ball_id.ToString()).GetComponent<BLBuyBall>().init();				
		} else {
			string errorMsg = string.IsNullOrEmpty(error) ? Localization.instance.Get("Connect server failed") : error;
			//show failed
			BLUtility.showPopView(Localization.instance.Get("Purchase failed!"),
                                    errorMsg,
                                    null,
                                    Localization.instance.Get("OK"));
		}
	}
}
