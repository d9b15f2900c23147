/*
 * Asks the Android class named by JniCL whether WeChat is installed and can post to the timeline,
 * and starts app-link shares there. One pending share callback is kept in a static event, which
 * wxShareAppLinkDidFinish reads, clears and invokes with the code and the optional error from the
 * JSON reply.
 */
using UnityEngine;
using LitJson;

public enum DDWXErrCode { DDWXErrCodeSucc = 0, DDWXErrCodeCommon = -1, DDWXErrCodeUserCancel = -2, DDWXErrCodeSentFail = -3, DDWXErrCodeAuthDeny = -4, DDWXErrCodeUnsupport = -5 }

public enum DDWXScene { DDWXSceneSession, DDWXSceneTimeline }

public delegate void WXShareAppLinkDelegate(DDWXErrCode code, string error);

/// <summary>
/// WeChat bridge. The static calls go to the Android side; the share answer arrives by name and is
/// handed to the callback once.
/// </summary>
public class DDWeixin : MonoBehaviour
{
	private const string JniCL = "com.cocos2d.fendetec.template.DDJni";

	private static event WXShareAppLinkDelegate shareEvent;

	public static bool isInstalled() {
		using (AndroidJavaClass obj = new AndroidJavaClass (JniCL)) {
			return obj.CallStatic<bool>("wxIsInstalled");
		}
	}

	public static bool isTimeLineSupported() {
		using (AndroidJavaClass obj = new AndroidJavaClass (JniCL)) {
			return obj.CallStatic<bool>("wxIsTimeLineSupported");
		}
	}

	public static void shareAppLink(WXShareAppLinkDelegate callback, string title, string message, string url, DDWXScene scene, string thumbPath) {
		// Assigning instead of adding means a new share replaces any callback still waiting, so
		// only the latest caller hears the answer.
		shareEvent = callback;
		using (AndroidJavaClass obj = new AndroidJavaClass (JniCL)) {
			obj.CallStatic ("wxShareAppLink", title, message, url, (int)scene, thumbPath);
		}
	}

	public static void unRegisterEvent(WXShareAppLinkDelegate callback) {
		shareEvent -= callback;
	}

	void wxShareAppLinkDidFinish(string message) {
		JsonData data = JsonMapper.ToObject(message);
		WXShareAppLinkDelegate callback = shareEvent;
		// Cleared before the call, so a second reply finds no callback, and a share started inside
		// the callback keeps its own.
		shareEvent = null;
		if (null != callback) {
			// A reply without "error" passes null, e.g. {"code":0} gives DDWXErrCodeSucc and null.
			callback((DDWXErrCode)(int)data["code"], data.Keys.Contains("error") ? (string)data["error"] : null);
		}
	}
}
