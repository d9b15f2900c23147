/*
 * Logs in to Facebook on click and reports the outcome in a menu popup: congratulations on
 * success, a retry message on failure. OnDisable removes the login callback; the fresh delegate
 * matches the registered one because delegates compare by target and method.
 */
using UnityEngine;

public class BLFacebookLogin : MonoBehaviour {
	void FBLoginDidFinish(string error, 
		string uid, string nick, string avatar, 
		string gender, string accessToken, double expirationDate) {
		if(string.IsNullOrEmpty(error)) {
			BLUtility.showPopView(Localization.instance.Get("Congratulations"),
                            Localization.instance.Get("Connect facebook success"),
                            null,
                            Localization.instance.Get("OK"));
		}
		else {
			BLUtility.showPopView(Localization.instance.Get("Connect facebook failed"),
                            Localization.instance.Get("Error occurs while facebook's authorization, please retry."), 
                            null,
                            Localization.instance.Get("OK"));
			
		}
	}
	
	void OnClick ()
	{
		BLFacebook.Instance.login(new FBLoginDelegate(FBLoginDidFinish));
	}
	
	void OnDisable() {
		BLFacebook.Instance.unRegisterEvent(new FBLoginDelegate(FBLoginDidFinish));
	}

}
