/*
 * Gets a life from friends by one of two routes chosen in OnClick. With a Chinese system language
 * and Weixin installed with timeline support, it shares an app link to the timeline;
 * WXShareAppLinkDidFinish then adds one life unless the player already has the maximum. Otherwise
 * it first makes sure the game server login is done, and sendFacebookRequest sends a Facebook
 * request, logging in to Facebook first if no session is open. A request that reached friends is
 * passed to the server as an ask-life call, and success closes the life view.
 */
using UnityEngine;

public class BLConnectFB : MonoBehaviour
{	
	/// <summary>
	/// Runs after the server login requested in OnClick; only a successful login moves on to the
	/// Facebook request.
	/// </summary>
	void loginDidFinishCallback(BLInterface net,BLRcvLogin result)
	{
		if(result.status == BLStatus.statusSuccess)
		{
			sendFacebookRequest();		
		}
		else
		{
			if (BLDataShare.Instance.IsPlayingGame){
				BLUtility.showPopViewInGame(Localization.instance.Get("Network error"), 
			                    Localization.instance.Get("Please try it again later"), null, 
			                    Localization.instance.Get("OK"), string.Empty);
			}
			else{
				BLUtility.showPopView(Localization.instance.Get("Network error"), 
			                    Localization.instance.Get("Please try it again later"), null);
			}
		}
	}
	
	private void FBLoginDidFinish(string error, 
		string uid, string nick, string avatar, 
		string gender, string accessToken, double expirationDate) {
		if(string.IsNullOrEmpty(error)) {
			// After a Facebook login, the button label is changed and refreshed before the request
			// is sent.
			gameObject.GetComponentInChildren<UISysFontLabel>().Text = Localization.instance.Get("Ask friends");
			gameObject.GetComponentInChildren<UISysFontLabel>().Update();
			DDFacebook.sendRequest (string.Empty, string.Empty, string.Empty, Localization.instance.Get("I'm out of lives, could you please send me one?"),
				string.Empty, new FBSendRequestDelegate(FBSendRequestDidFinish));
		}
		else {
			if (BLDataShare.Instance.IsPlayingGame){
				BLUtility.showPopViewInGame(Localization.instance.Get("Connect facebook failed"),
                            				Localization.instance.Get("Error occurs while facebook's authorization, please retry."), 
                            				null,
                            				Localization.instance.Get("OK"),
                            				string.Empty);
			}
			else{
				BLUtility.showPopView(Localization.instance.Get("Connect facebook failed"),
                            				Localization.instance.Get("Error occurs while facebook's authorization, please retry."), 
                            				null, 
                            				Localization.instance.Get("OK"));
			}
		}
	}

	void FBSendRequestDidFinish(string error, string friendsJsonArray) {

		// An empty JSON array "[]" means no friend was picked, so no ask-life call is made.
		if(string.IsNullOrEmpty(error) && !string.IsNullOrEmpty(friendsJsonArray)){
			if (friendsJsonArray != "[]"){
				BLSendAskLife sendAskLife = new BLSendAskLife();
				sendAskLife.fillData();
				sendAskLife.friendsJson = friendsJsonArray;
				BLInterfaceGift net = new BLInterfaceGift(gameObject);
				// The callback is attached before askLife is called, so it is already in place
				// when the reply comes back.
				net.askLifeDelegate = new askLifeDidFinish(this.askLifeDidFinish);
				net.askLife(sendAskLife);
			}
		}else {
			//sent error, do nothing.
		}
	}
	
	void askLifeDidFinish(BLInterface net,BLRcv result)
	{
		if(result.status == BLStatus.statusSuccess)
		{
			NGUITools.Destroy(GameObject.FindGameObjectWithTag("lifeViewTag"));
		}
		else
		{
		}
	}
	
	void sendFacebookRequest() {
		if (DDFacebook.isSessionOpen()) {
			DDFacebook.sendRequest (string.Empty, string.Empty, string.Empty, Localization.instance.Get("I'm out of lives, could you please send me one?"),
				string.Empty, new FBSendRequestDelegate(FBSendRequestDidFinish));
		}
		else {
			BLFacebook.Instance.login (new FBLoginDelegate(FBLoginDidFinish));
		}
	}
	
	private void WXShareAppLinkDidFinish (DDWXErrCode code, string error) {
		switch(code) {
		case DDWXErrCode.DDWXErrCodeUserCancel:
			break;
		case DDWXErrCode.DDWXErrCodeSucc: {			
			// At or above WHISTLE_MAX_NUMBER no life is added, and the popup says the request was
			// sent instead.
			bool enough = PlayerPrefs.GetInt("PREFS_WHISTLE_NUMBER") >= BLConstants.WHISTLE_MAX_NUMBER;
			string key = enough ? "Request has been sent" : "Your lives have been increased";
			if (!enough){
				BLUtility.addLife(1, false);
			}
			NGUITools.Destroy(GameObject.FindGameObjectWithTag("lifeViewTag"));
			if (BLDataShare.Instance.IsPlayingGame){
				//show dialog successs message.
				BLUtility.showPopViewInGame(Localization.instance.Get("Congratulations"),
                           Localization.instance.Get(key),
                           null,
                           Localization.instance.Get("OK"),
                           string.Empty);
			}else{
				BLUtility.showPopView(Localization.instance.Get("Congratulations"),
                            Localization.instance.Get(key),
                            null,
                            Localization.instance.Get("OK"));
			}
			break;
		}
		default:
			// Both the fallback text and a returned error string are passed through Localization
			// before display.
			string msg = string.IsNullOrEmpty(error) ? "Send request failed, please retry." : error;
			if (BLDataShare.Instance.IsPlayingGame){
				BLUtility.showPopViewInGame(Localization.instance.Get("Sorry"),
                           Localization.instance.Get(msg),
                           null,
                           Localization.instance.Get("OK"),
                           string.Empty);
			}else{
				BLUtility.showPopView(Localization.instance.Get("Sorry"),
                           Localization.instance.Get(msg),
                           null,
                           Localization.instance.Get("OK"));
			}
			break;
		}
	}
	
	void OnClick ()
	{	
		
		// Compares the enum's name as a string, so only SystemLanguage.Chinese matches.
		bool isCN = Application.systemLanguage.ToString() == "Chinese";
			
		if (isCN && DDWeixin.isInstalled() && DDWeixin.isTimeLineSupported()) {
			string title = Localization.instance.Get ("Crazy Basketball");
			string message = Localization.instance.Get ("Invite Friends Tips");
    		DDWeixin.shareAppLink(WXShareAppLinkDidFinish, 
                              title, 
                              message, 
                              "https://play.google.com/store/apps/details?id=com.example.android.basketball", 
                              DDWXScene.DDWXSceneTimeline,
                              null);					
			
			// Returning here keeps the Facebook route from also running.
			return;
		}
		
		// When a server login is still needed, the Facebook step waits for loginDidFinishCallback.
		if(BLDataShare.Instance.isNeedLogin()) {
			BLDataShare.Instance.registerLoginEvent (new BLInterfaceLogin.loginDidFinish(loginDidFinishCallback));
		}
		else {
			sendFacebookRequest();
		}
	}
	
	void OnDisable() {
		// Delegates compare equal by target and method, so these fresh instances match the ones
		// registered earlier.
		BLFacebook.Instance.unRegisterEvent(new FBLoginDelegate(FBLoginDidFinish));
		DDWeixin.unRegisterEvent(new WXShareAppLinkDelegate(WXShareAppLinkDidFinish));
		BLDataShare.Instance.unRegisterLoginEvent(new BLInterfaceLogin.loginDidFinish(loginDidFinishCallback));
	}

}
