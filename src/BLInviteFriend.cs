/*
 * Invites Facebook friends. A click sends a request right away when a session is open; otherwise
 * it logs in first and sends the request from FBLoginDidFinish. A failed login shows a popup,
 * using the in-game or menu variant according to IsPlayingGame. OnDisable removes the login
 * callback.
 */
using UnityEngine;

public class BLInviteFriend : MonoBehaviour  {
	void OnPress (bool isDown) {
		// Shows the pressed background while held and the normal one on release.
		transform.Find("cellBg").GetComponent<UISprite>().spriteName = isDown ? "yq_2" : "yq_1";
	}
	
	void OnClick ()
	{
		if (DDFacebook.isSessionOpen()) {
			DDFacebook.sendRequest(string.Empty, string.Empty, string.Empty, Localization.instance.Get("Invite Friends Tips"),
				string.Empty, new FBSendRequestDelegate(FBSendRequestDidFinish));
		}
		else {
			BLFacebook.Instance.login(new FBLoginDelegate(FBLoginDidFinish));
		}
	}
	
		
	/// <summary>
	/// Serves as the result callback of both sendRequest calls and takes no action on the outcome.
	/// </summary>
	void FBSendRequestDidFinish(string error, string friendsJsonArray) {
		
	}

    void FBLoginDidFinish(string error,
    string uid, string nick, string avatar,
    string gender, string accessToken, double expirationDate) {
        if (string.IsNullOrEmpty(error))
        {
            // Sends the same request as OnClick, once the login has succeeded.
            DDFacebook.sendRequest(string.Empty, string.Empty, string.Empty, Localization.instance.Get("Invite Friends Tips"),
                string.Empty, new FBSendRequestDelegate(FBSendRequestDidFinish));
        }
        else
        {
            if (BLDataShare.Instance.IsPlayingGame)
            {
                BLUtility.showPopViewInGame(Localization.instance.Get("Connect facebook failed"),
                                            Localization.instance.Get("Error occurs while facebook's authorization, please retry."),
                                            null,
                                            Localization.instance.Get("OK"),
                                            string.Empty);
            }
            else
            {
                BLUtility.showPopView(Localization.instance.Get("Connect facebook failed"),
                                            Localization.instance.Get("Error occurs while facebook's authorization, please retry."),
                                            null,
                                            Localization.instance.Get("OK"));
            }
        }
    }

    void OnDisable()
    {
        BLFacebook.Instance.unRegisterEvent(new FBLoginDelegate(FBLoginDidFinish));
    }

    
	
}
