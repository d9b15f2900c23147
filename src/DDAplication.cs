/*
 * Static access to device and app information and native dialogs: device ID and model are read
 * from Unity's SystemInfo, isIpad always returns false, and the remaining static methods forward
 * their arguments to DDApplicationAndroid.
 */
using UnityEngine;

public class DDAplication : MonoBehaviour
{
	public DDAplication()
	{
		
	}

	/// <summary>
	/// Hard-coded result: no device check happens here.
	/// </summary>
	public static bool isIpad() {
		return false;
	} 

	public static string getDeviceID() {
		return SystemInfo.deviceUniqueIdentifier;
	}
	
	public static string getDeviceName() {
		return SystemInfo.deviceModel;
	} 
	
	public static string getAppID() {
		return DDApplicationAndroid.getAppID ();
	}

	public static string getAppVersion() {
		return DDApplicationAndroid.getAppVersion ();
	}

	public static string getDeviceMac() {
		return DDApplicationAndroid.getDeviceMac ();
	}
	
	public static string getCountryCode() {
		return DDApplicationAndroid.getCountryCode ();
	}
	
	public static string getLanguageCode() {
		return DDApplicationAndroid.getLanguageCode ();
	}
	
	public static void setApplicationBadge(uint count) {
		DDApplicationAndroid.setApplicationBadge (count);
	}

	/// <summary>
	/// badge defaults to 1 and is passed on unchanged.
	/// </summary>
	public static void setLocalNotification(string content,int seconds,int notificationID,int badge = 1) {
		DDApplicationAndroid.setLocalNotification (content,seconds,notificationID,badge);
	}

	public static void cancelLocalNotification(int notificationID) {
		DDApplicationAndroid.cancelLocalNotification (notificationID);
	}

	public static void showMessageBox(string title,string message) {
		DDApplicationAndroid.showMessageBox (title,message);
	}

	public static void showExitConfirmDlg() {
		DDApplicationAndroid.showExitConfirmDlg ();
	}

	/// <summary>
	/// The message text is ignored; any call quits the application.
	/// </summary>
	void confirmExitApplicatonMsg(string message) {
		Application.Quit ();
	}

	/// <summary>
	/// Hands the received notification text to BLDataShare.Instance.showNotification.
	/// </summary>
	void didReceiveRemoteNotifications(string message) {
		BLDataShare.Instance.showNotification (message);
	} // end didReceiveRemoteNotifications()
	
	/// <summary>
	/// Passes the token string to BLDataShare.Instance.uploadToken.
	/// </summary>
	void didReceiveRemoteNotificationsWithToken(string token) {
		BLDataShare.Instance.uploadToken(token);
	} // end didReceiveRemoteNotificationsWithToken()
}// end class DDAplication
