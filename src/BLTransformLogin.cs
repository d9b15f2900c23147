/*
 * Logs in by POSTing the country, device id, escaped MAC address and nickname together with the
 * shared fields, then passes the parsed BLRcvLogin to loginDelegate with null as its first
 * argument.
 */
using System;
using UnityEngine;
using System.Collections;

public class BLTransformLogin : BLTransform
{
	public BLInterfaceLogin.loginDidFinish loginDelegate = null;
	
	public void login(BLSendLogin data)
	{
		StartCoroutine(_login(data));
	}
	
	private IEnumerator _login(BLSendLogin data)
	{
		// The nickname is cut to 20 characters before it is escaped, so the limit counts
		// characters rather than escaped length; a 25-character name keeps its first 20.
		string limitedNick = (data.nickName.Length > 20) ? data.nickName.Substring(0, 20) : data.nickName;
		
		string nick = WWW.EscapeURL(limitedNick);
		string mac = WWW.EscapeURL(data.macAddress);
		string url = "https://api.game-server.example/user/login/v1.0";
		
		string fields = String.Format("country={0:s}&deviceid={1:d}&mac={2:s}&nickname={3:s}",
			data.countryCode, data.deviceID, mac, nick);
		fields += "&" + BLURL.commonPostFields(data);
		byte[] postData = System.Text.Encoding.UTF8.GetBytes(fields);
		WWW request = new WWW(url, postData);
		yield return request;
		
		if (loginDelegate != null) {
			BLRcvLogin result = null;
			BLJsonParser.parseLogin(request.text, out result);
			loginDelegate(null, result);
		}
	}
}
