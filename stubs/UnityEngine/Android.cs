// Stand-in for the Android side: AndroidJavaClass reaches DDJni, a plain stand-in for the Java class
// com.cocos2d.fendetec.template.DDJni of a device with ad, billing and sign-in services. It records
// every call, answers device facts, and answers billing, Facebook and WeChat calls by a message to
// the "Share Game object" on the next frame. Billing answers unpaid unless a test's own call says
// otherwise; WeChat is not installed unless the host says so.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public class AndroidJavaClass : IDisposable
	{
		readonly string className;
		public AndroidJavaClass(string className) { this.className = className; }
		public void CallStatic(string method, params object[] args) { AndroidSide.DDJni.Call(className, method, args); }
		public T CallStatic<T>(string method, params object[] args) { return (T)AndroidSide.DDJni.Call(className, method, args); }
		public void Dispose() { }
	}
}

namespace AndroidSide
{
	using UnityEngine;

	public static class DDJni
	{
		public const string ClassName = "com.cocos2d.fendetec.template.DDJni";
		public static readonly List<string> Calls = new List<string>();
		public static string AppVersion, CountryCode, LanguageCode, DeviceMac;
		public static bool WeixinInstalled;
		public static List<string> FacebookFriends = new List<string>();
		public static string FacebookAvatar;
		static bool nextPurchaseSucceeds, sessionOpen;

		public static void Reset()
		{
			Calls.Clear();
			AppVersion = "1.0.0"; CountryCode = "US"; LanguageCode = "en"; DeviceMac = "";
			WeixinInstalled = false; FacebookFriends = new List<string>(); FacebookAvatar = "";
			nextPurchaseSucceeds = false; sessionOpen = false;
		}

		/// <summary>A test's own call: the next purchase is paid.</summary>
		public static void SucceedNextPurchase() { nextPurchaseSucceeds = true; }

		/// <summary>The player answers yes in the exit dialog.</summary>
		public static void AnswerExitDialog() { Answer("confirmExitApplicatonMsg", "yes"); }

		static void Answer(string method, object reply)
		{
			string message = reply as string ?? JsonSerializer.Serialize(reply);
			EngineHost.Post(() => GameObject.Find("Share Game object")?.SendMessage(method, message));
		}

		internal static object Call(string className, string method, object[] args)
		{
			if (className != ClassName) throw new InvalidOperationException("no Java class " + className);
			Calls.Add(method + "(" + string.Join(",", args.Select(a => Convert.ToString(a))) + ")");
			switch (method)
			{
				case "getAppID": return "com.example.android.basketball";
				case "getAppVersion": return AppVersion;
				case "getDeviceMac": return DeviceMac;
				case "getCountryCode": return CountryCode;
				case "getLanguageCode": return LanguageCode;
				case "iapPurchase":
					if (nextPurchaseSucceeds)
					{
						nextPurchaseSucceeds = false;
						Answer("purchaseDidFinish", new Dictionary<string, string> { { "receipt", "receipt-" + args[0] }, { "order", "order-" + Calls.Count } });
					}
					else Answer("purchaseDidFinish", new Dictionary<string, string> { { "error", "Payment was not completed" } });
					return null;
				case "iapRestore": Answer("restoreDidFinish", new Dictionary<string, object> { { "items", new string[0] } }); return null;
				case "fbIsSessionOpen": return sessionOpen;
				case "fbLogin":
					sessionOpen = true;
					Answer("fbLoginDidFinish", new Dictionary<string, object> { { "uid", "fb-standin" }, { "nick", "Stand-in Player" },
						{ "avatar", FacebookAvatar }, { "gender", "" }, { "accessToken", "standin-token" }, { "expirationDate", 2000000000.0 } });
					return null;
				case "fbGetFriends": Answer("fbGetFriendsDidFinish", new Dictionary<string, object> { { "friends", FacebookFriends } }); return null;
				case "fbSendRequest": Answer("fbSendRequestDidFinish", new Dictionary<string, object> { { "friends", FacebookFriends } }); return null;
				case "wxIsInstalled": return WeixinInstalled;
				case "wxIsTimeLineSupported": return WeixinInstalled;
				case "wxShareAppLink": Answer("wxShareAppLinkDidFinish", new Dictionary<string, object> { { "code", WeixinInstalled ? 0 : -5 } }); return null;
				default: return null;
			}
		}
	}
}
