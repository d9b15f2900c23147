using UnityEngine;

public class BLBuyBallInit : MonoBehaviour {

	// Use this for initialization
	void Start () {
		uint id = BLDataShare.Instance.rcvLogin.game.ballID;
		transform.Find("ballItem" + id.ToString()).GetComponent<BLBuyBall>().init();
		
		UISysFontLabel testLabel = transform.Find("restoreButton").Find("restoreLabel").GetComponent<UISysFontLabel>();
		testLabel.Text = "Restore";
		testLabel.MakePixelPerfect();
		testLabel.Update();
		
		GameObject gameObject = transform.Find("closeButton2").gameObject;
		gameObject.GetComponent<UIImageButton>().normalSprite = gameObject.GetComponent<UIImageButton>().normalSprite + BLDataShare.Instance.suffix;
		gameObject.GetComponent<UIImageButton>().hoverSprite = gameObject.GetComponent<UIImageButton>().hoverSprite + BLDataShare.Instance.suffix;
		gameObject.GetComponent<UIImageButton>().pressedSprite = gameObject.GetComponent<UIImageButton>().pressedSprite + BLDataShare.Instance.suffix;
		gameObject.GetComponentInChildren<UISprite>().spriteName = gameObject.GetComponentInChildren<UISprite>().spriteName + BLDataShare.Instance.suffix;
		gameObject.GetComponentInChildren<UISprite>().MakePixelPerfect();
	}

}
