/*
 * Holds the data shapes read from server replies and saved to disk, along with the game's enums.
 * The Chartboost config writes and reads an XML copy in the app's persistent data folder so its
 * switches can be used offline. Its deserialize returns false along with a default-valued config
 * when no saved file exists.
 */
using System.Xml.Serialization;
using System.IO;
using UnityEngine;

//application version
[XmlInclude(typeof(BLAppVersion))]
public class BLAppVersion
{
	public bool			bNeedUpdate = false;	//需要升级
	public bool			bForceUpdate = false;	//被迫升级
	public BLTypeDevice type;					//平台设备类型
	public string 		version;				//最新版本号(形如0.0.6 建议使用 3 位数的版本格式)
	public string		downloadURL;			//下载链接
}

//configurations
[XmlInclude(typeof(BLChartboostConfig))]
public class BLChartboostConfig
{
	//config.
	public uint		switches		=1;	//default is ON
	public float	frozenSwitches	=1f;//default is ON
	
	//序列化Chartboost开关配置信息，以用于离线模式调用
	static public void serialize(BLChartboostConfig cfg) {
		// A null config writes nothing, so any earlier saved file stays as it was.
		if( null!=cfg ) {
			string			filePath=Application.persistentDataPath + "/BLChartboostConfig.xml";
			XmlSerializer	xs		=new XmlSerializer(typeof(BLChartboostConfig));
			// The writer replaces any existing file at this path.
			StreamWriter fw			=new StreamWriter(filePath);
			xs.Serialize(fw, cfg);
			fw.Close();
		}
	}
	
	//反序列化Chartboost开关配置信息，以用于离线模式调用
	static public bool deserialize(out BLChartboostConfig cfg) {
		string	filePath=Application.persistentDataPath + "/BLChartboostConfig.xml";
		if( File.Exists(filePath) ) {
			XmlSerializer xs	=new XmlSerializer(typeof(BLChartboostConfig));
			using(StreamReader fs	=new StreamReader(filePath)) {
				// A file that exists but cannot be parsed throws here rather than falling back to
				// defaults.
				cfg=(BLChartboostConfig)xs.Deserialize(fs);
			}
			return true;
		}
		
		// The defaults have both switches set to 1, and the false return lets callers tell
		// defaults from saved values.
		cfg=new BLChartboostConfig();
		return false;
	}
}

///level rankings
[XmlInclude(typeof(BLRankMe))]
public class BLRankMe
{
	public	uint	rank;
	public	ulong	score;
}

[XmlInclude(typeof(BLRankWithin100))]
public class BLRankWithin100
{
	public	uint		uid;
	public	uint		rank;
	public	ulong		score;
	public	BLUserGame	game;
}

[XmlInclude(typeof(BLRankBeyond100))]
public class BLRankBeyond100
{
	public	uint	uid;
	public	ulong	score;
}


[XmlInclude(typeof(BLUserInfo))]
public class BLUserInfo
{
 
	
}

[XmlInclude(typeof(BLAD))]
public class BLAD
{
	
}

[XmlInclude(typeof(BLStageInfo))]
public class BLStageInfo
{
	
}

[XmlInclude(typeof(BLTapjoyConfig))]
public class BLTapjoyConfig
{
	
}

//touch sample
public class BLTouchPosition
{
	public	float	time;
	public	Vector2	position;
}

public class BLType
{
	
}

/// <summary>
/// deviceIOS is 0 and deviceAndroid is 1; commonPostFields formats this with {1:d}, so Android
/// sends devicetype=1.
/// </summary>
public enum BLTypeDevice { deviceIOS, deviceAndroid }

public enum BLTypeIapVerify { iapVerifyFailed, iapVerifySuccess }

/// <summary>
/// The IAP verify fields format this with {1:d}, so goodtype is sent as a number, for example
/// goodsBall as 3.
/// </summary>
public enum BLTypeIapGoods { goodsLife, goodsSpecialLevel, goodsExtraChance, goodsBall }

/// <summary>
/// statusSuccess is the same value as OK (1), so comparing with either gives the same result.
/// </summary>
public enum BLStatus { ERROR, OK, statusSuccess = OK }

public enum BLGameMode { LimitedTime, LimitedBall, LimitedTimeAndBall, LimitedTimeAndMiss, LimitedBallAndMiss }

public enum BLOperateMode { Strength, Direction }

public enum BLGuideMode { Strength, Direction }

/// <summary>
/// None, NotGuideMode and GuideOver are one value: not in the guide.
/// </summary>
public enum BLGuideState { None, NotGuideMode = None, GuideOver = None, FingerMove, PlayerTry, TryResult }

public enum BLShootState { CarryOn, FinalResult, OverResult }

public enum BLShootResult { NoneScore, CommonScore, PerfectScore }

public enum BLBallType { CommonBall, DeathBall, DoubleBall }

public enum BLPurchaseOccasion { GameLose, ShowLoseView }
