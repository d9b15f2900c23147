using System.Globalization;
using UnityEngine;
using LitJson;

public delegate void FBLoginDelegate(string error, string uid, string nick, string avatar, string gender, string accessToken, double expirationDate);
public delegate void FBSendRequestDelegate(string error, string friendsJsonArray);

/// <summary>
/// Facebook bridge. The static calls go to the Android side; its answers arrive by name at the
/// instance methods, which hand each callback back once. Friend lists come back as JSON arrays of
/// Facebook ids.
/// </summary>
public class DDFacebook : MonoBehaviour
{
	private const string JniCL = "com.cocos2d.fendetec.template.DDJni";

	private static FBLoginDelegate loginDelegate;
	private static FBSendRequestDelegate friendsDelegate;
	private static FBSendRequestDelegate requestDelegate;

	public static bool isSessionOpen() {
		using (AndroidJavaClass obj = new AndroidJavaClass (JniCL)) {
			return obj.CallStatic<bool>("fbIsSessionOpen");
		}
	}

	public static void login(FBLoginDelegate callback) {
		loginDelegate = callback;
		using (AndroidJavaClass obj = new AndroidJavaClass (JniCL)) {
			obj.CallStatic ("fbLogin");
		}
	}

	public static void getFriends(FBSendRequestDelegate callback) {
		friendsDelegate = callback;
		using (AndroidJavaClass obj = new AndroidJavaClass (JniCL)) {
			obj.CallStatic ("fbGetFriends");
		}
	}

	public static void sendRequest(string to, string title, string data, string message, string filters, FBSendRequestDelegate callback) {
		requestDelegate = callback;
		using (AndroidJavaClass obj = new AndroidJavaClass (JniCL)) {
			obj.CallStatic ("fbSendRequest", to, title, data, message, filters);
		}
	}

	static string field(JsonData data, string key) {
		return (data.Keys.Contains(key) && null != data[key]) ? (string)data[key] : null;
	}

	void fbLoginDidFinish(string message) {
		JsonData data = JsonMapper.ToObject(message);
		FBLoginDelegate callback = loginDelegate;
		loginDelegate = null;
		if (null != callback) {
			double expiration = data.Keys.Contains("expirationDate") ? double.Parse(data["expirationDate"].ToString(), CultureInfo.InvariantCulture) : 0;
			callback(field(data, "error"), field(data, "uid"), field(data, "nick"), field(data, "avatar"),
				field(data, "gender"), field(data, "accessToken"), expiration);
		}
	}

	void fbGetFriendsDidFinish(string message) {
		FBSendRequestDelegate callback = friendsDelegate;
		friendsDelegate = null;
		answerFriends(callback, message);
	}

	void fbSendRequestDidFinish(string message) {
		FBSendRequestDelegate callback = requestDelegate;
		requestDelegate = null;
		answerFriends(callback, message);
	}

	static void answerFriends(FBSendRequestDelegate callback, string message) {
		JsonData data = JsonMapper.ToObject(message);
		if (null != callback) {
			callback(field(data, "error"), data.Keys.Contains("friends") ? data["friends"].ToJson() : null);
		}
	}
}
