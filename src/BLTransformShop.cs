/*
 * Verifies an Android in-app purchase receipt with the game server and passes the parsed
 * BLRcvIapVerify to verifyDelegate. When a login is needed, the request is parked and then sent or
 * failed by loginDidFinishCallback.
 */
using System;
using UnityEngine;
using System.Collections;

public class BLTransformShop : BLTransform
{
	private BLSendIapVerify verifyData;
	
	public verifyDidFinish verifyDelegate = null;
	
	void OnDestroy()
	{
		BLDataShare.Instance.unRegisterLoginEvent(this.loginDidFinishCallback);
	}
	
	/// <summary>
	/// After a failed login the delegate gets an empty BLRcvIapVerify. Either way the parked data
	/// is cleared.
	/// </summary>
	private void loginDidFinishCallback(BLInterface net, BLRcvLogin result)
	{
		if (result.status == BLStatus.statusSuccess) {
			if (verifyData != null) {
				verifyData.fillData();
				StartCoroutine(_verify(verifyData));
			}
		} else {
			if (verifyData != null && verifyDelegate != null) {
				verifyDelegate(null, new BLRcvIapVerify());
			}
		}
		
		verifyData = null;
	}
	
	public void verify(BLSendIapVerify data)
	{
		if (BLDataShare.Instance.isNeedLogin()) {
			verifyData = data;
			BLDataShare.Instance.registerLoginEvent(this.loginDidFinishCallback);
		} else {
			verifyData = null;
			StartCoroutine(_verify(data));
		}
	}
	
	private IEnumerator _verify(BLSendIapVerify data)
	{
		string url = "https://api.game-server.example/goods/androidverify/v1.0";
		
		// The receipt is URL-escaped; the order id is inserted as it is.
		string receipt = WWW.EscapeURL(data.receipt);
		string fields = String.Format("receiptdata={0:s}&goodtype={1:d}&orderid={2:s}",
			receipt, data.type, data.orderID);
		fields += "&" + BLURL.commonPostFields(data);
		byte[] postData = System.Text.Encoding.UTF8.GetBytes(fields);
		WWW request = new WWW(url, postData);
		yield return request;
		
		if (verifyDelegate != null) {
			BLRcvIapVerify result = null;
			BLJsonParser.parseIapVerify(request.text, out result);
			verifyDelegate(null, result);
		}
	}
}
