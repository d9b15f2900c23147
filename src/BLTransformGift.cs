/*
 * Sends five friend-life requests to the game server as form-encoded POSTs and hands each parsed
 * reply to that request's own delegate. Each public method sends at once, or, when BLDataShare
 * reports that a login is needed, parks its data in a field and registers loginDidFinishCallback,
 * which sends or fails the parked requests after login. Only one parked request of each kind is
 * kept, so a second call before login replaces the first. Each coroutine appends
 * BLURL.commonPostFields, waits for the request and passes null as the delegate's first argument.
 */
using System;
using UnityEngine;
using System.Collections;

public class BLTransformGift : BLTransform
{
	private BLSendAskLife askLifeData;
	private BLSendLife sendLifeData;
	private BLSendConfirmLife confirmLifeData;
	private BLSend lifeRequestsData;
	private BLSend lifeReceivesData;
	
	public askLifeDidFinish askLifeDelegate = null;
	public sendLifeDidFinish sendLifeDelegate = null;
	public confirmLifeDidFinish confirmLifeDelegate = null;
	public lifeRequestsDidFinish lifeRequestsDelegate = null;
	public lifeReceivesDidFinish lifeReceivesDelegate = null;
	
	void OnDestroy()
	{
		// Unregistering stops login events from reaching this component after it is destroyed.
		BLDataShare.Instance.unRegisterLoginEvent(this.loginDidFinishCallback);
	}
	
	/// <summary>
	/// Runs every parked request after a successful login, or answers each whose delegate is set
	/// with an empty result on failure; either way the parked fields are cleared afterwards.
	/// </summary>
	private void loginDidFinishCallback(BLInterface net, BLRcvLogin result)
	{
		if (result.status == BLStatus.statusSuccess) {
			if (askLifeData != null) {
				// Each parked request gets fillData just before it is sent.
				askLifeData.fillData();
				StartCoroutine(_askLife(askLifeData));
			}
			if (sendLifeData != null) {
				sendLifeData.fillData();
				StartCoroutine(_sendLife(sendLifeData));
			}
			if (confirmLifeData != null) {
				confirmLifeData.fillData();
				StartCoroutine(_confirmLife(confirmLifeData));
			}
			if (lifeRequestsData != null) {
				lifeRequestsData.fillData();
				StartCoroutine(_lifeRequests(lifeRequestsData));
			}
			if (lifeReceivesData != null) {
				lifeReceivesData.fillData();
				StartCoroutine(_lifeReceives(lifeReceivesData));
			}
		} else {
			if (askLifeData != null && askLifeDelegate != null) {
				askLifeDelegate(null, new BLRcv());
			}
			if (sendLifeData != null && sendLifeDelegate != null) {
				sendLifeDelegate(null, new BLRcv());
			}
			if (confirmLifeData != null && confirmLifeDelegate != null) {
				confirmLifeDelegate(null, new BLRcvLifeConfirms());
			}
			if (lifeRequestsData != null && lifeRequestsDelegate != null) {
				lifeRequestsDelegate(null, new BLRcvLives());
			}
			if (lifeReceivesData != null && lifeReceivesDelegate != null) {
				lifeReceivesDelegate(null, new BLRcvLives());
			}
		}
		
		// Clearing every field after either branch stops a later login from sending the same data
		// again.
		askLifeData = null;
		sendLifeData = null;
		confirmLifeData = null;
		lifeRequestsData = null;
		lifeReceivesData = null;
	}
	
	public void askLife(BLSendAskLife data)
	{
		if (BLDataShare.Instance.isNeedLogin()) {
			// Any askLife data parked earlier is replaced.
			askLifeData = data;
			BLDataShare.Instance.registerLoginEvent(this.loginDidFinishCallback);
		} else {
			// Sending directly also drops any askLife data still parked, so a later login callback
			// does not send it.
			askLifeData = null;
			StartCoroutine(_askLife(data));
		}
	}
	
	public void sendLife(BLSendLife data)
	{
		if (BLDataShare.Instance.isNeedLogin()) {
			sendLifeData = data;
			BLDataShare.Instance.registerLoginEvent(this.loginDidFinishCallback);
		} else {
			sendLifeData = null;
			StartCoroutine(_sendLife(data));
		}
	}
	
	public void confirmLife(BLSendConfirmLife data)
	{
		if (BLDataShare.Instance.isNeedLogin()) {
			confirmLifeData = data;
			BLDataShare.Instance.registerLoginEvent(this.loginDidFinishCallback);
		} else {
			confirmLifeData = null;
			StartCoroutine(_confirmLife(data));
		}
	}
	
	public void lifeRequests(BLSend data)
	{
		if (BLDataShare.Instance.isNeedLogin()) {
			lifeRequestsData = data;
			BLDataShare.Instance.registerLoginEvent(this.loginDidFinishCallback);
		} else {
			lifeRequestsData = null;
			StartCoroutine(_lifeRequests(data));
		}
	}
	
	public void lifeReceives(BLSend data)
	{
		if (BLDataShare.Instance.isNeedLogin()) {
			lifeReceivesData = data;
			BLDataShare.Instance.registerLoginEvent(this.loginDidFinishCallback);
		} else {
			lifeReceivesData = null;
			StartCoroutine(_lifeReceives(data));
		}
	}
	
	private IEnumerator _askLife(BLSendAskLife data)
	{
		string url = "https://api.game-server.example/friend/asklife/v1.0";
		
		// askLife sends the friends as fbuids, while the give-life calls use fuids. friendsJson is
		// inserted as it is.
		string fields = String.Format("fbuids={0:s}", data.friendsJson);
		fields += "&" + BLURL.commonPostFields(data);
		byte[] postData = System.Text.Encoding.UTF8.GetBytes(fields);
		WWW request = new WWW(url, postData);
		yield return request;
		
		// The reply is parsed only when a delegate is set; parseResult fills the BLRcv created
		// here.
		if (askLifeDelegate != null) {
			BLRcv result = new BLRcv();
			BLJsonParser.parseResult(request.text, result);
			askLifeDelegate(null, result);
		}
	}
	
	private IEnumerator _sendLife(BLSendLife data)
	{
		string url = "https://api.game-server.example/friend/givelife/v1.0";
		
		string fields = String.Format("fuids={0:s}", data.friendsJson);
		fields += "&" + BLURL.commonPostFields(data);
		byte[] postData = System.Text.Encoding.UTF8.GetBytes(fields);
		WWW request = new WWW(url, postData);
		yield return request;
		
		if (sendLifeDelegate != null) {
			BLRcv result = new BLRcv();
			BLJsonParser.parseResult(request.text, result);
			sendLifeDelegate(null, result);
		}
	}
	
	private IEnumerator _confirmLife(BLSendConfirmLife data)
	{
		string url = "https://api.game-server.example/friend/givelife/accept/v1.0";
		
		string fields = String.Format("fuids={0:s}", data.friendsJson);
		fields += "&" + BLURL.commonPostFields(data);
		byte[] postData = System.Text.Encoding.UTF8.GetBytes(fields);
		WWW request = new WWW(url, postData);
		yield return request;
		
		if (confirmLifeDelegate != null) {
			// This parser creates the result object through its out parameter.
			BLRcvLifeConfirms result = null;
			BLJsonParser.parseLifeConfirms(request.text, out result);
			confirmLifeDelegate(null, result);
		}
	}
	
	private IEnumerator _lifeRequests(BLSend data)
	{
		string url = "https://api.game-server.example/friend/asklife/received/v1.0";
		
		// Listing received requests sends only the shared fields.
		string fields = BLURL.commonPostFields(data);
		byte[] postData = System.Text.Encoding.UTF8.GetBytes(fields);
		WWW request = new WWW(url, postData);
		yield return request;
		
		if (lifeRequestsDelegate != null) {
			BLRcvLives result = null;
			// Both list requests are parsed by parseLifeReceives into BLRcvLives.
			BLJsonParser.parseLifeReceives(request.text, out result);
			lifeRequestsDelegate(null, result);
		}
	}
	
	private IEnumerator _lifeReceives(BLSend data)
	{
		string url = "https://api.game-server.example/friend/givelife/list/v1.0";
		
		string fields = BLURL.commonPostFields(data);
		byte[] postData = System.Text.Encoding.UTF8.GetBytes(fields);
		WWW request = new WWW(url, postData);
		yield return request;
		
		if (lifeReceivesDelegate != null) {
			BLRcvLives result = null;
			BLJsonParser.parseLifeReceives(request.text, out result);
			lifeReceivesDelegate(null, result);
		}
	}
}
