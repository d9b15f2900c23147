using UnityEngine;

//
public class BLURL
{
	//root
	public const string 	URL_ROOT				="https://game-api.example";
	
	//common
	public const string		URL_COMMON				="lang={0:s}&devicetype={1:d}&userid={2:d}&sessionid={3:s}&version={4:s}";
	
	//urls
	public const string		URL_LOGIN				="/user/login/v1.0";
	
	//lifes
	public const string		URL_ASKFOR_LIFE			="/friend/asklife/v1.0"; 			//ASK FOR LIFE
	public const string		URL_LIFE_REQUEST		="/friend/asklife/received/v1.0";	//RECEIVED LIFE REQUEST
	public const string		URL_SEND_LIFE			="/friend/givelife/v1.0";			//send life to friends
	public const string		URL_RECEIVE_LIFE		="/friend/givelife/list/v1.0";		//receive lives
	public const string		URL_ACCEPT_LIFE			="/friend/givelife/accept/v1.0";
	
	public const string		URL_FACEBOOK_BIND		="/friend/bind/facebook/v1.0";
	public const string		URL_UPLOAD_SCORE		="/ranking/upload/levelscore/v1.0";
	public const string		URL_FRIENDS_SCORE		="/ranking/level/friend/v1.0";
	public const string		URL_IAP_VERIFY			="/goods/androidverify/v1.0"; 		//android
	public const string		URL_UPLOAD_TOKEN		="/user/iospush/create/v1.0";
	
	//urls parameters format
	//common filed: URL_FIELDS_COMMON, about method body
	//common( like a method call )
	//example:  userid, version, sessionID
	//example:  lang, user id,    language, version code, sessionID
	public const string	URL_FIELDS_COMMON				="lang={0:s}&devicetype={1:d}&userid={2:d}&sessionid={3:s}&version={4:s}";
	/// <summary>
	/// deviceid uses {1:d} while the value is a string. A format spec given to a string argument
	/// has no effect, so it prints as it is.
	/// </summary>
	public const string	URL_FIELDS_LOGIN				="country={0:s}&deviceid={1:d}&mac={2:s}&nickname={3:s}";
	public const string	URL_FIELDS_UPLOAD_TOKEN			="token={0:s}&deviceid={1:s}";

	/// <summary>
	/// {2:f} formats expireDate with two decimals by default.
	/// </summary>
	public const string	URL_FIELDS_FACEBOOK_BIND		="facebookuid={0:s}&accesstoken={1:s}&expirationdate={2:f}&fbuids={3:s}&nickname={4:s}";
	public const string	URL_FIELDS_ASKFOR_LIFE			="fbuids={0:s}"; //友播账号列表
	public const string	URL_FIELDS_SEND_LIFE			="fuids={0:s}";	//友播账号列表
	public const string	URL_FIELDS_ACCEPT_LIFE			="fuids={0:s}"; //发送方友播账号列表(主要用于识别头像信息)
	
	/// <summary>
	/// lv takes the encoded levelID, such as 1005, not a plain index.
	/// </summary>
	public const string	URL_FIELDS_UPLOAD_SCORE			="lv={0:d}&score={1:d}";
	public const string	URL_FIELDS_FRIENDS_SCORE		="lv={0:d}&page={1:d}";
	
	public const string	URL_FIELDS_IAP_VERIFY			="receiptdata={0:s}&goodtype={1:d}&orderid={2:s}";
	
	//path
	public const string ResDir = "/StreamingAssets";

	//////////////////////////////////////////
	//包含统一的参数段，如language、行户ID、SessionID、版本号、平台设备类型
	//////////////////////////////////////////
	public static string commonPostFields(BLSend data) {
		// Only the version is URL-escaped. The language code and session ID go into the query as
		// they are.
		var version	=WWW.EscapeURL(data.version);
		// The argument order must follow the {0}-{4} places: lang, devicetype, userid, sessionid,
		// version. The deviceType enum with {1:d} prints its number.
		return string.Format(URL_FIELDS_COMMON,data.languageCode,data.deviceType,data.uid,data.sessionID,version);
	}
}
