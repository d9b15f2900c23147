using UnityEngine;

// Android
public class DDApplicationAndroid
{
	private const string JniCL = "com.cocos2d.fendetec.template.DDJni";
	
	#if UNITY_ANDROID && !UNITY_EDITOR
	static string _getAppID()
	{
		using (AndroidJavaClass obj = new AndroidJavaClass (JniCL)) {
			return obj.CallStatic<string>("getAppID");
		}
	} // end _getAppID()

	static string _getAppVersion()
	{
		using (AndroidJavaClass obj = new AndroidJavaClass (JniCL)) {
			return obj.CallStatic<string>("getAppVersion");
		}
	} // end _getAppVersion()
	
	static string _getDeviceMac()
	{
		using (AndroidJavaClass obj = new AndroidJavaClass (JniCL)) {
			return obj.CallStatic<string>("getDeviceMac");
		}
	} // end _getDeviceMac
	
	static string _getCountryCode()
	{
		using (AndroidJavaClass obj = new AndroidJavaClass (JniCL)) {
			return obj.CallStatic<string>("getCountryCode");
		}
	} // end _getCountryCode()
	
	static string _getLanguageCode()
	{
		using (AndroidJavaClass obj = new AndroidJavaClass (JniCL)) {
			return obj.CallStatic<string>("getLanguageCode");
		}
	} // end _getLanguageCode()

	static void _setLocalNotification(string content,int seconds,int notificationID,int badge)
	{
		using (AndroidJavaClass obj = new AndroidJavaClass (JniCL)) {
			obj.CallStatic("setLocalNotification",notificationID,string.Empty,content,seconds);
		}
	} // end _setLocalNotification

	static void _cancelLocalNotification(int notificationID)
	{
		using (AndroidJavaClass obj = new AndroidJavaClass (JniCL)) {
			obj.CallStatic("cancelLocalNotification",notificationID);
		}
	} // end _cancelLocalNotification

	static void _showExitConfirmDlg()
	{
		using (AndroidJavaClass obj = new AndroidJavaClass (JniCL)) {
			obj.CallStatic("showExitConfirmDlg");
		}
	} // end _showExitConfirmDlg()

	static void _showMessageBox(string title,string message)
	{
		using (AndroidJavaClass obj = new AndroidJavaClass (JniCL)) {
			obj.CallStatic("showMessageDlg",title,message);
		}
	} // end _showMessageBox
	
	#endif
	
	public static string getAppID()
	{
		#if UNITY_ANDROID && !UNITY_EDITOR
		return _getAppID();
		#else
		return string.Empty;
		#endif
	}

	public static string getAppVersion()
	{
		#if UNITY_ANDROID && !UNITY_EDITOR
		return _getAppVersion();
		#else
		return string.Empty;
		#endif
	}
	
	public static string getDeviceMac()
	{
		#if UNITY_ANDROID && !UNITY_EDITOR
		return _getDeviceMac();
		#else
		return string.Empty;
		#endif
	}
	
	public static string getCountryCode()
	{
		#if UNITY_ANDROID && !UNITY_EDITOR
		return _getCountryCode();
		#else
		return string.Empty;
		#endif
	}
	
	public static string getLanguageCode()
	{
		#if UNITY_ANDROID && !UNITY_EDITOR
		return _getLanguageCode();
		#else
		return string.Empty;
		#endif
	}

	public static void setApplicationBadge(uint count)
	{
		
	}

	public static void setLocalNotification(string content,int seconds,int notificationID,int badge)
	{
		#if UNITY_ANDROID && !UNITY_EDITOR
		_setLocalNotification(content,seconds,notificationID,badge);
		#endif
	}

	public static void cancelLocalNotification(int notificationID)
	{
		#if UNITY_ANDROID && !UNITY_EDITOR
		_cancelLocalNotification(notificationID);
		#endif
	}

	public static void showExitConfirmDlg()
	{
		#if UNITY_ANDROID && !UNITY_EDITOR
		_showExitConfirmDlg();
		#endif
	}
	
	public static void showMessageBox(string title,string message)
	{
		#if UNITY_ANDROID && !UNITY_EDITOR
		_showMessageBox(title,message);
		#endif
	}
} // end class DDApplicationAndroid
