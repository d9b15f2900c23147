/*
 * Runs a Facebook connect chain as a lazily created singleton: native login, then a friends-list
 * fetch, then a bind upload to the game server, each step started from the previous step's
 * callback. All callers share one pending chain through loginEvent. An error at any step goes to
 * every subscriber, and a successful bind reports a null error. The activity indicator is started
 * before each step and stopped in its callback.
 */
using UnityEngine;
using LitJson;

public class BLFacebook {

	private static BLFacebook instance = null;

	private string uid;
	private string nick;
	private string avatar;
	private string gender;
	private string accessToken;
	private double expirationDate;

	/// <summary>
	/// Holds the waiting callers; non-null means a chain is in progress.
	/// </summary>
	private event FBLoginDelegate loginEvent;
	private BLInterfaceUpload netUpload = null;

	private BLFacebook() {
	}

	public static BLFacebook Instance {
		get {
			if( instance == null ) {
				instance = new BLFacebook();
			}
			return instance;
		}
	}
	private void startActivity() {
		Handheld.SetActivityIndicatorStyle( AndroidActivityIndicatorStyle.DontShow );
		Handheld.StartActivityIndicator();
	}
	
	private void stopActivity() {
		Handheld.StopActivityIndicator();
	}
	
	public void login(FBLoginDelegate callback) {
		do {
			// Checked before subscribing, so only a caller that finds no pending chain starts the
			// native login; later callers join the running one.
			bool exist = ( null != this.loginEvent );

			// Removing first means a callback passed to login twice is invoked only once.
			this.loginEvent -= callback;
			this.loginEvent += callback;		

			if( !exist ) {
				this.startActivity();
				DDFacebook.login(this.FBLoginDidFinish);
			}
		} while(false);

	}
	
	public void unRegisterEvent(FBLoginDelegate callback) {
		if(this.loginEvent != null) {
			this.loginEvent -= callback;
			// Only the indicator stops; the chain keeps running and, with no subscribers, its
			// result reaches nobody.
			if(this.loginEvent == null) this.stopActivity();
		}
	}
	
	private void FBLoginDidFinish(string error, string uid, string nick, string avatar, string gender, string accessToken, double expirationDate) {
		this.stopActivity();

		if(string.IsNullOrEmpty (error)) {
			this.uid = uid;
			this.nick = nick;
			this.avatar = avatar;
			this.gender = gender;
			this.accessToken = accessToken;
			this.expirationDate = expirationDate;

			PlayerPrefs.SetString("PREFS_FACEBOOK_NICK", nick);			//临时保存昵称,到下次loading时直接读出显示
			PlayerPrefs.SetString("PREFS_FACEBOOK_AVATAR", avatar);

			// On success, subscribers are not told yet; they hear only after the bind finishes.
			this.startActivity();
			DDFacebook.getFriends(this.FBGetFriendsDidFinish);
		}
		else {
			if(this.loginEvent != null) {
				this.loginEvent(error, uid, nick, avatar, gender, accessToken, expirationDate);
				this.loginEvent = null;
			}
		}
	}

	private void FBGetFriendsDidFinish(string error, string friendsJsonArray) {
		this.stopActivity();

		if(string.IsNullOrEmpty(error)) {
			BLSendFacebookBind data = new BLSendFacebookBind();

			data.fillData();
			data.facebookID = this.uid;
			data.facebookNick = this.nick;
			data.accessToken = this.accessToken;
			data.expireDate = this.expirationDate;
			data.friendsJson = friendsJsonArray;

			// The field keeps a reference to the upload object until bindFacebookDidFinish sets it
			// to null.
			this.netUpload = new BLInterfaceUpload( BLDataShare.Instance.gameObject );
			this.netUpload.bindFacebookDelegate = this.bindFacebookDidFinish;

			this.startActivity();
			this.netUpload.bindFacebook( data );
		} else {
			if( null != this.loginEvent ) {
				this.loginEvent(error, uid, nick, avatar, gender, accessToken, expirationDate);
				this.loginEvent = null;
			}		
		}
	}


	void bindFacebookDidFinish(BLInterface net, BLRcvFacebookBind result) {
		
		this.stopActivity();

		this.netUpload = null;

		BLTransformUpload upload = BLDataShare.Instance.gameObject.GetComponent<BLTransformUpload>();
		if( null != upload ) {
			Object.Destroy( upload );
		}

		if( BLStatus.statusSuccess == result.status ) {

			// 标识上传成功, 下次loading时发现该标识就不会在upload fb 了，而是直接load
			PlayerPrefs.SetInt( "PREFS_FACEBOOK_BLIND", 1 );
			PlayerPrefs.Save();

			if( null != result.game ) {
				BLDataShare.Instance.updateGame(result.game);
			}

			if( null != this.loginEvent ) {
				this.loginEvent(null, this.uid, this.nick, this.avatar, this.gender, this.accessToken, this.expirationDate);
			}

			{ // 刷新当前lobby界面
				GameObject obj = GameObject.Find("Init");
				if (null != obj)
				{
					BLLobbyInit lobbyInit = obj.GetComponent<BLLobbyInit>();
					if (null != lobbyInit)
					{
						lobbyInit.updateUserInfo();
						lobbyInit.setBottomButton();
					}
				}
			}
		} else {

			if( null != this.loginEvent ) {
				// Uses a fixed message when the server returns none.
				string error = string.IsNullOrEmpty( result.message ) ? "Connect facebook failed" : result.message;
				this.loginEvent(error, this.uid, this.nick, this.avatar, this.gender, this.accessToken, this.expirationDate);
			}		
		}

		// Cleared after both outcomes, so the next login call starts a new chain.
		this.loginEvent = null;
	}

}
