using UnityEngine;

//base
public class BLSend
{
	public	uint			uid;
	public	string			version;
	public	string			sessionID;
	public	string			languageCode;
	public	BLTypeDevice	deviceType;
	
	/// <summary>
	/// Needs rcvLogin and its game to be set already, so it must run after login. A null session ID
	/// becomes empty so that it can still be formatted into the URL.
	/// </summary>
	public virtual void fillData() {
		version			=DDAplication.getAppVersion();
		languageCode	=DDAplication.getLanguageCode();
		uid				=BLDataShare.Instance.rcvLogin.game.uid;
		sessionID		=BLDataShare.Instance.rcvLogin.sessionID == null ? string.Empty : BLDataShare.Instance.rcvLogin.sessionID;
		// Always reports Android, whatever device is running.
		deviceType		=BLTypeDevice.deviceAndroid;
	}
}

public class BLSendToken: BLSend
{
	//token
	public	string	token;
	public	string	deviceID;

	//////////////////////////////////////////
	//发送token数据，该数据用于IOS推送的
	//////////////////////////////////////////
	public override void fillData() {
		base.fillData();
		// Sets only deviceID; token is set by the caller.
		this.deviceID=DDAplication.getDeviceID();
	}
}

//login
public class BLSendLogin: BLSend
{
	//login
	public string  nickName;
	public string  deviceID;
	public string  macAddress;
	public string  countryCode;

	//////////////////////////////////////////
	//发送登录信息
	//country:	使用ISO3166的国家代码
	//deviceID:	设备唯一ID(此部分针对IOS6.0以上系统，由于mac地址被锁定的原因)
	//macAddress:Wifi的mac地址
	//////////////////////////////////////////
	public override void fillData() {
		base.fillData();
		// A non-empty saved ID wins over asking the device for its MAC address again.
		var localMac		  =PlayerPrefs.GetString(BLConstants.PREFS_DEVICE_MAC);
		Debug.Log(">>>localMac="+localMac);
		this.deviceID		  =DDAplication.getDeviceID();
		this.nickName		  =DDAplication.getDeviceName();
		this.macAddress		  =string.IsNullOrEmpty(localMac)?DDAplication.getDeviceMac():localMac;
		this.countryCode	  =DDAplication.getCountryCode();
		
		// The device ID is preferred, so both fields carry the same value. If only the MAC is
		// known it fills deviceID. If both are empty, both stay empty.
		if( !string.IsNullOrEmpty(this.deviceID) ) {
			this.macAddress=this.deviceID;
		} else if( !string.IsNullOrEmpty(this.macAddress) ) {
			this.deviceID=this.macAddress;
		}
		
		// Saves only once, on the first login that has a usable ID; later calls see the saved
		// value and skip this.
		if(string.IsNullOrEmpty(localMac)&&!string.IsNullOrEmpty(this.macAddress)) {
			Debug.Log(">>>>save macAddress="+this.macAddress);
			PlayerPrefs.SetString(BLConstants.PREFS_DEVICE_MAC, this.macAddress);
			PlayerPrefs.Save();
		}
	}
}

//IAP verify
public class BLSendIapVerify: BLSend
{
	//Iap verify
	public string			receipt;
	public BLTypeIapGoods	type;
	public string orderID;
}

//facebook
public class BLSendFacebookBind: BLSend
{
	//facebook bind
	public double	expireDate;
	public string	facebookID;
	public string	facebookNick;
	public string	accessToken;
	/// <summary>
	/// Capped at 100 users, including the player's own account.
	/// </summary>
	public string	friendsJson;		//facebook friends list(include `me` account, and keep only 100users)遵从FB的500请求限制
}

/// ask for lifes from friends
public class BLSendAskLife: BLSend
{
	/// <summary>
	/// Comma-separated Facebook IDs, for example "fid1,fid2".
	/// </summary>
	public string	friendsJson;		//facebook friends list(keep only 100users): fid1,fid2....fid-n
}
public class BLSendLife: BLSend
{
	/// <summary>
	/// A list of uids, not Facebook IDs like the others.
	/// </summary>
	public string 	friendsJson;		//uid-list
}
public class BLSendConfirmLife: BLSend
{
	public string 	friendsJson;		//fid1,fid2,....fidn
}

//send level score to server
public class BLSendLevelScore: BLSend
{
	//upload level score
	public uint levelID;
	public ulong score;
	/// <summary>
	/// Initializes a new instance of the <see cref="BLSendLevelScore"/> class.
	/// </summary>
	/// <param name='stages'>
	/// Stages.
	/// </param>
	/// <param name='levels'>
	/// Levels.
	/// </param>
	public BLSendLevelScore(uint stages,uint levels) {
		// Both indexes start at 0 and are stored from 1, stage in the thousands. Stage 0 level 4
		// gives 1005; stage 2 level 29 gives 3030.
		this.levelID=(stages + 1) * 1000 + (levels + 1);
	}
}

/// ranking`s list 20 players per page
public class BLSendLevelRanking: BLSend
{
	public uint levelID;
	public uint pageIndex;

	/// <summary>
	/// Initializes a new instance of the <see cref="BLSendLevelRanking"/> class.
	/// </summary>
	/// <param name='stages'>
	/// Stages.
	/// </param>
	/// <param name='levels'>
	/// Levels.
	/// </param>
	public BLSendLevelRanking(uint stages,uint levels) {
		// Pages hold 20 players each, starting at page 0.
		this.pageIndex=0;
		// Must match the encoding in BLSendLevelScore so that scores and rankings point to the
		// same level.
		this.levelID=(stages + 1) * 1000 + (levels + 1);
	}
}
