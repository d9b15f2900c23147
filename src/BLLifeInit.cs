/*
 * Sets up the lives popup from the stored life count. Start chooses the background and title by
 * whether at least one life remains, applies the language suffix to sprites and fills localized
 * labels. When the system language is Chinese and DDWeixin reports install and timeline support,
 * it shows a WeChat share button instead of ask-friends. With no life left, Update shows the
 * countdown to the next life or "Full". With a life, Update returns at once and changeLayout
 * repositions the visible elements instead.
 */
using UnityEngine;

public class BLLifeInit : MonoBehaviour 
{
	private UISysFontLabel timeLabel;
	/// <summary>
	/// Fixed once in Start; if lives change while the popup is open, the layout and the countdown
	/// do not switch.
	/// </summary>
	private bool hasLife;
	
	// Use this for initialization
	void Start () 
	{
		int number = PlayerPrefs.GetInt("PREFS_WHISTLE_NUMBER");
		hasLife = (number >= 1);
		
		UISprite bgSprite = transform.Find("bgSprite").GetComponent<UISprite>();
		bgSprite.spriteName = hasLife ? "ldb" : "ndb_1";
		bgSprite.MakePixelPerfect();
		
		UISprite title = transform.Find("title").GetComponent<UISprite>();
		title.spriteName = hasLife ? "lname" : "nname";
		title.spriteName += BLDataShare.Instance.suffix;
		title.MakePixelPerfect();
		
		transform.Find("closeButton2").GetComponent<UIImageButton>().normalSprite += BLDataShare.Instance.suffix;
		transform.Find("closeButton2").GetComponent<UIImageButton>().hoverSprite += BLDataShare.Instance.suffix;
		transform.Find("closeButton2").GetComponent<UIImageButton>().pressedSprite += BLDataShare.Instance.suffix;
		transform.Find("closeButton2").GetComponentInChildren<UISprite>().spriteName += BLDataShare.Instance.suffix;
		transform.Find("closeButton2").GetComponentInChildren<UISprite>().MakePixelPerfect();
		
		UISysFontLabel contentLabel = transform.Find("contentLabel").GetComponent<UISysFontLabel>();
		// Compares the enum's name, so only the value named "Chinese" counts.
		bool isChinese = Application.systemLanguage.ToString() == "Chinese";
		bool isWXAvailable = isChinese && DDWeixin.isInstalled() && DDWeixin.isTimeLineSupported();
		if(isWXAvailable) {
			contentLabel.Text = Localization.instance.Get("Weixin Tips");
		}else {
			
			contentLabel.Text = Localization.instance.Get("You can ask your friends for extra lives or buy a full set instantly to continue playing.");
		}
		
		contentLabel.Update();
		
		if(isWXAvailable) {
			GameObject goConnectBtn = transform.Find("connectButton").gameObject;
			goConnectBtn.GetComponent<UIImageButton>().normalSprite = "wx1";
			goConnectBtn.GetComponent<UIImageButton>().hoverSprite = "wx1";
			goConnectBtn.GetComponent<UIImageButton>().pressedSprite = "wx2";
			goConnectBtn.GetComponentInChildren<UISprite>().spriteName = "wx1";
			goConnectBtn.GetComponentInChildren<UISprite>().MakePixelPerfect();
		}
		UISysFontLabel connectLabel = transform.Find("connectButton").GetComponentInChildren<UISysFontLabel>();
		// The same button either shares to Weixin or asks friends, and its label key follows
		// isWXAvailable.
		connectLabel.Text = Localization.instance.Get(isWXAvailable ? "share to Weixin" : "Ask friends");
		connectLabel.Update();
		
		UISysFontLabel addBtnLabel = transform.Find("addButton").GetComponentInChildren<UISysFontLabel>();
		// Shows "+" followed by the number of lives one purchase grants.
		addBtnLabel.Text = "+" + BLConstants.WHISTLE_IAP_NUMBER;
		addBtnLabel.Update();
		

		
		GameObject nextLabel = transform.Find("nextLabel").gameObject;
		// The next-life caption and the timer label are shown only when no life remains.
		nextLabel.SetActive(!hasLife);
		UISysFontLabel nextLifeLabel = nextLabel.GetComponent<UISysFontLabel>();
		nextLifeLabel.Text = Localization.instance.Get("Next Life");
		nextLifeLabel.Update();
		
		GameObject timeLabelGO = transform.Find("timeLabel").gameObject;
		timeLabelGO.SetActive(!hasLife);
		timeLabel = timeLabelGO.GetComponent<UISysFontLabel>();
		timeLabel.Text = string.Empty;
		timeLabel.MakePixelPerfect();
		timeLabel.Update();
		
		if(hasLife)
		{
			changeLayout();
		}
	}
	
	private void changeLayout()
	{
		// The top elements move down 30 and the content label down 60, while the buttons move up
		// 30.
		transform.Find("leftLight").localPosition -= new Vector3(0, 30, 0);
		transform.Find("rightLight").localPosition -= new Vector3(0, 30, 0);
		transform.Find("title").localPosition -= new Vector3(0, 30, 0);
		transform.Find("whistle").localPosition -= new Vector3(0, 30, 0);
		transform.Find("contentLabel").localPosition -= new Vector3(0, 60, 0);
		transform.Find("connectButton").localPosition += new Vector3(0, 30, 0);
		transform.Find("addButton").localPosition += new Vector3(0, 30, 0);
		transform.Find("closeButton1").localPosition += new Vector3(0, 30, 0);
		transform.Find("closeButton2").localPosition += new Vector3(0, 30, 0);
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(hasLife){
			return;
		}
		
		int whistleNum = PlayerPrefs.GetInt("PREFS_WHISTLE_NUMBER");
		// Below the maximum a countdown is shown; at or above it the label reads "Full".
		if(whistleNum < BLConstants.WHISTLE_MAX_NUMBER)
		{
			int nowSeconds = (int)BLUtility.ConvertToUnixTimestamp(System.DateTime.Now);
			
			int changeTime = PlayerPrefs.GetInt("PREFS_WHISTLE_CHANGE_TIME");
			int lifeSpan = BLUtility.getLifeSpan();
			// Seconds left in the current regeneration period. With lifeSpan 600 and 1250 seconds
			// since the change time, 1250 % 600 = 50 and 600 - 50 = 550. An exact multiple shows
			// the full lifeSpan, not zero.
			int totalSeconds = (lifeSpan - (nowSeconds - changeTime) % lifeSpan);
			
			// Whole hours are dropped, so 550 shows "09:10" but a remainder of an hour or more
			// wraps.
			int totalMinutes = totalSeconds % 3600 / 60;
			int leftSeconds = totalSeconds % 3600 % 60;
			timeLabel.Text = string.Format("{0:D2}:{1:D2}", totalMinutes, leftSeconds);
		}
		else
		{
			timeLabel.Text = Localization.instance.Get("Full");
		}
		timeLabel.MakePixelPerfect();
		timeLabel.Update();
	}
	
}
