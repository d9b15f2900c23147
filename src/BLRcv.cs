using System.Xml.Serialization;
using UnityEngine;

//header
[XmlInclude(typeof(BLRcv))]
public class BLRcv
{
	public string		message;
	
	/// <summary>
	/// Every reply type below inherits message and status from this header.
	/// </summary>
	public BLStatus		status;
}

//token
[XmlInclude(typeof(BLRcvLogin))]
public class BLRcvLogin: BLRcv
{	
	public bool						bUnderMaintain;
	/// <summary>
	/// 1800 seconds by default, the same as DEFAULT_SECONDS_PER_WHISTLE.
	/// </summary>
	public uint						secondsPerLife;	//default 30minites=>1800seconds
	public BLUserGame				game;
	public BLAppVersion				version;
	public BLChartboostConfig		chartboost;
	public BLAD						ad;
	public BLStageInfo				stage;
	public BLTapjoyConfig			tapjoy;
	public	BLUserInfo				user;
	public string					sessionID;
}

///iap thansaction
[XmlInclude(typeof(BLRcvIapVerify))]
public class BLRcvIapVerify: BLRcv
{
	public BLTypeIapVerify		result;
}

///bind to facebook
[XmlInclude(typeof(BLRcvFacebookBind))]
public class BLRcvFacebookBind: BLRcv
{
	public	BLUserGame[]		friends;	//user's firends
	public	BLUserGame			game;
}

///ask for life from friends
[XmlInclude(typeof(BLRcvLifeAsk))]
public class BLRcvLifeAsk: BLRcv
{
	public	BLUserGame[]		friends;	//user's firends who don't ask before
}

///receive lives from friends
[XmlInclude(typeof(BLRcvLives))]
public class BLRcvLives: BLRcv
{
	public	BLUserGame[]		friends;	//user's firends who don't ask before
}

///receive life that friends sent to user.
[XmlInclude(typeof(BLRcvLifeConfirms))]
public class BLRcvLifeConfirms: BLRcv
{
	public uint lives;
}

///receive level ranking
[XmlInclude(typeof(BLRcvLevelRanking))]
public class BLRcvLevelRanking: BLRcv
{
	public	bool		bMore;
	public	BLRankMe	me;
	/// <summary>
	/// These three fields reuse the BLRankBeyond100 shape: uid and score, with no rank.
	/// </summary>
	public	BLRankBeyond100
						beyond200;
	public	BLRankBeyond100
						beyond300;
	public	BLRankBeyond100
						beyond500;
	
	public	BLRankWithin100[]
						within100;
	
}
