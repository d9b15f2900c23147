using System.Collections.Generic;
using UnityEngine;
using LitJson;

public delegate void purchaseDidFinished(string error, string receipt, string order);
public delegate void restoreDidFinished(string error, DDIAPItem[] items);

/// <summary>
/// Billing bridge. The static calls go to the Android side; its answers arrive by name at the
/// instance methods, which hand each callback back once.
/// </summary>
public class DDIAP : MonoBehaviour
{
	private const string JniCL = "com.cocos2d.fendetec.template.DDJni";

	private static purchaseDidFinished purchaseDelegate;
	private static restoreDidFinished restoreDelegate;

	public static void startPurchase(string iapKey, purchaseDidFinished callback) {
		purchase(iapKey, false, callback);
	}

	public static void startConsumptionPurchase(string iapKey, purchaseDidFinished callback) {
		purchase(iapKey, true, callback);
	}

	static void purchase(string iapKey, bool consumable, purchaseDidFinished callback) {
		purchaseDelegate = callback;
		Handheld.StartActivityIndicator();
		using (AndroidJavaClass obj = new AndroidJavaClass (JniCL)) {
			obj.CallStatic ("iapPurchase", iapKey, consumable);
		}
	}

	public static void restore(restoreDidFinished callback) {
		restoreDelegate = callback;
		using (AndroidJavaClass obj = new AndroidJavaClass (JniCL)) {
			obj.CallStatic ("iapRestore");
		}
	}

	static string field(JsonData data, string key) {
		return (data.Keys.Contains(key) && null != data[key]) ? (string)data[key] : null;
	}

	/// <summary>
	/// {"error":...} is a failure, {"receipt":...,"order":...} a success, {} a cancel. A success
	/// also turns the ads off. Each answer ends the activity indicator the purchase started.
	/// </summary>
	void purchaseDidFinish(string message) {
		JsonData data = JsonMapper.ToObject(message);
		string error = field(data, "error");
		string receipt = field(data, "receipt");
		string order = field(data, "order");
		if (string.IsNullOrEmpty(error) && null != receipt) {
			PlayerPrefs.SetInt(BLConstants.PREFS_NO_AD, 1);
			PlayerPrefs.Save();
		}
		Handheld.StopActivityIndicator();
		purchaseDidFinished callback = purchaseDelegate;
		purchaseDelegate = null;
		if (null != callback) {
			callback(error, receipt, order);
		}
	}

	void restoreDidFinish(string message) {
		JsonData data = JsonMapper.ToObject(message);
		List<DDIAPItem> items = new List<DDIAPItem>();
		if (data.Keys.Contains("items")) {
			for (int i = 0; i < data["items"].Count; i++) {
				DDIAPItem item = new DDIAPItem();
				item.IapKey = (string)data["items"][i];
				items.Add(item);
			}
		}
		restoreDidFinished callback = restoreDelegate;
		restoreDelegate = null;
		if (null != callback) {
			callback(field(data, "error"), items.ToArray());
		}
	}
}
