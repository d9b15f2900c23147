/*
 * Uploads a push token with its device id, and binds a Facebook account with its friends list,
 * each as a POST to the game server. Either request is parked in a field when BLDataShare reports
 * that a login is needed. loginDidFinishCallback then sends or fails the parked requests and
 * clears both fields. Replies go to uploadTokenDelegate or bindFacebookDelegate with null as the
 * first argument.
 */
using System;
using System.Collections;
using UnityEngine;

public class BLTransformUpload : BLTransform
{
	private BLSendToken tokenData;
	private BLSendFacebookBind facebookData;
	
	public uploadTokenDidFinish uploadTokenDelegate = null;
	public bindFacebookDidFinish bindFacebookDelegate = null;
	
	void OnDestroy()
	{
		BLDataShare.Instance.unRegisterLoginEvent(this.loginDidFinishCallback);
	}
	
	/// <summary>
	/// After a failed login each waiting delegate gets an empty BLRcv or BLRcvFacebookBind, and the
	/// fields are cleared either way.
	/// </summary>
	private void loginDidFinishCallback(BLInterface net, BLRcvLogin result)
	{
		if (result.status == BLStatus.statusSuccess) {
			if (tokenData != null) {
				tokenData.fillData();
				StartCoroutine(_uploadToken(tokenData));
			}
			if (facebookData != null) {
				facebookData.fillData();
				StartCoroutine(_bindFacebook(facebookData));
			}
		} else {
			if (tokenData != null && uploadTokenDelegate != null) {
				uploadTokenDelegate(null, new BLRcv());
			}
			if (facebookData != null && bindFacebookDelegate != null) {
				bindFacebookDelegate(null, new BLRcvFacebookBind());
			}
		}
		
		tokenData = null;
		facebookData = null;
	}
	
	public void uploadToken(BLSendToken data)
	{
		if (BLDataShare.Instance.isNeedLogin()) {
			// Only one parked token upload is kept; a second call before login replaces it.
			tokenData = data;
			BLDataShare.Instance.registerLoginEvent(this.loginDidFinishCallback);
		} else {
			tokenData = null;
			StartCoroutine(_uploadToken(data));
		}
	}
	
	public void bindFacebook(BLSendFacebookBind data)
	{
		if (BLDataShare.Instance.isNeedLogin()) {
			facebookData = data;
			BLDataShare.Instance.registerLoginEvent(this.loginDidFinishCallback);
		} else {
			facebookData = null;
			StartCoroutine(_bindFacebook(data));
		}
	}
	
	private IEnumerator _uploadToken(BLSendToken data)
	{
		string url = "https://api.game-server.example/user/iospush/create/v1.0";
		
		// The token is URL-escaped; the device id is inserted as it is.
		string token = WWW.EscapeURL(data.token);
		string fields = String.Format("token={0:s}&deviceid={1:s}", token, data.deviceID);
		fields += "&" + BLURL.commonPostFields(data);
		byte[] postData = System.Text.Encoding.UTF8.GetBytes(fields);
		WWW request = new WWW(url, postData);
		yield return request;
		
		if (uploadTokenDelegate != null) {
			BLRcv result = new BLRcv();
			BLJsonParser.parseResult(request.text, result);
			uploadTokenDelegate(null, result);
		}
	}
	
	private IEnumerator _bindFacebook(BLSendFacebookBind data)
	{
		string url = "https://api.game-server.example/friend/bind/facebook/v1.0";
		
		// The access token and the nickname are URL-escaped before they go into the form fields.
		string token = WWW.EscapeURL(data.accessToken);
		string nick = WWW.EscapeURL(data.facebookNick);
		// The expiry date uses the f format with two decimals and a decimal point whatever the
		// device's language; the friends JSON is not escaped.
		string fields = String.Format(System.Globalization.CultureInfo.InvariantCulture, "facebookuid={0:s}&accesstoken={1:s}&expirationdate={2:f}&fbuids={3:s}&nickname={4:s}",
			data.facebookID, token, data.expireDate, data.friendsJson, nick);
		fields += "&" + BLURL.commonPostFields(data);
		byte[] postData = System.Text.Encoding.UTF8.GetBytes(fields);
		WWW request = new WWW(url, postData);
		yield return request;
		
		if (bindFacebookDelegate != null) {
			BLRcvFacebookBind result = null;
			BLJsonParser.parseFacebookBind(request.text, out result);
			bindFacebookDelegate(null, result);
		}
	}
}
