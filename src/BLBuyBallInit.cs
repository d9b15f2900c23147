/*
 * Sets up the ball shop when it starts. It runs init on the item of the currently selected ball,
 * which draws the lock and selection sprites. It then sets the restore label text and appends
 * BLDataShare.Instance.suffix to every sprite name of the close button.
 */
using UnityEngine;

public class BLBuyBallInit : MonoBehaviour {

	// Use this for initialization
	void Start () {
		uint id = BLDataShare.Instance.rcvLogin.game.ballID;
		// init runs OnClick, so the selected ball must already be owned; otherwise this call would
		// start a purchase.
		transform.Find("ballItem" + id.ToString()).GetComponent<BLBuyBall>().init();
		
		UISysFontLabel restoreLabel = transform.Find("restoreButton").Find("restoreLabel").GetComponent<UISysFontLabel>();
		restoreLabel.Text = "Restore";
		restoreLabel.MakePixelPerfect();
		restoreLabel.Update();
		
		GameObject closeButton = transform.Find("closeButton2").gameObject;
		closeButton.GetComponent<UIImageButton>().normalSprite = closeButton.GetComponent<UIImageButton>().normalSprite + BLDataShare.Instance.suffix;
		closeButton.GetComponent<UIImageButton>().hoverSprite = closeButton.GetComponent<UIImageButton>().hoverSprite + BLDataShare.Instance.suffix;
		closeButton.GetComponent<UIImageButton>().pressedSprite = closeButton.GetComponent<UIImageButton>().pressedSprite + BLDataShare.Instance.suffix;
		closeButton.GetComponentInChildren<UISprite>().spriteName = closeButton.GetComponentInChildren<UISprite>().spriteName + BLDataShare.Instance.suffix;
		closeButton.GetComponentInChildren<UISprite>().MakePixelPerfect();
	}

}
