using UnityEngine;

public class BLConstants
{
	public const uint	INVALIDATED_UID =0;
	
	/// <summary>
	/// Indexed by ball ID, so slot 0 is empty and paid balls start at index 1; keep this order in
	/// step with BLUserGame.balls.
	/// </summary>
	public static string[] KEY_IAP_BALLS = {
		string.Empty,
		"basketball.colorball",
		"basketball.football",
		"basketball.ironball",
		"basketball.watermelonball",
		"basketball.minesball",
	};
	
	/// <summary>
	/// 1800 seconds is 30 minutes between whistles.
	/// </summary>
	public const int	DEFAULT_SECONDS_PER_WHISTLE	=1800;//default seconds per whistle
	/// <summary>
	/// 300 seconds is 5 minutes per whistle in stage one.
	/// </summary>
	public const int	SECONDS_PER_WHISTLE_STAGE_ONE=300;//seconds per whistle in stage one
	/// <summary>
	/// 600 seconds is 10 minutes before a cached object expires.
	/// </summary>
	public const int	CACHE_EXPIRED_SECONDS		=600;//cache object expired time

	public const string	GGUI_ROOT					="/UI Root (2D)/UI Camera/Anchor/Panel/";	//UI根目录

	/// <summary>
	/// 90 levels come from bigLevelAmount times littleLevelAmount (3 * 30); change these together.
	/// </summary>
	public const int	LevelAmount					=90;
	public const int	bigLevelAmount				=3; //big levels
	public const int	littleLevelAmount			=30;//little levels of each big levels
	public const int	WHISTLE_MAX_NUMBER			=5;	//max whistle number user can save
	public const int	WHISTLE_IAP_NUMBER			=7;	//number of whistle iap

	public const string KEY_IAP_LIFE				="basketball.alife";
	public const string KEY_IAP_LEVEL				="basketball.ulevel";
	public const string KEY_IAP_EXTRA_CHANCE		="basketball.echance";
	
	//prefs keys
	public const string PREFS_WHISTLE_NUMBER		="PREFS_WHISTLE_NUMBER";
	public const string PREFS_WHISTLE_CHANGE_TIME	="PREFS_WHISTLE_CHANGE_TIME";
	public const string PREFS_LIFE_REQ_RCV_TIME		="PREFS_LIFE_REQ_RCV_TIME";
	
	/// <summary>
	/// Seconds between life request checks, 300 seconds is 5 minutes; goes with
	/// PREFS_LIFE_REQ_RCV_TIME.
	/// </summary>
	public const int 	LIFE_REQ_RCV_INTERVAL		=300;
	
	public const string	PREFS_NO_AD						="PREFS_NO_AD";
	public const string	PREFS_SPECIAL_ENABLE			="PREFS_SPECIAL_ENABLE";
	public const string	PREFS_SECONDS_PER_WHISTLE		="PREFS_SECONDS_PER_WHISTLE";
	public const string	PREFS_FACEBOOK_BIND			="PREFS_FACEBOOK_BLIND";	//saved key, spelt as first stored
	public const string	PREFS_FACEBOOK_NICK				="PREFS_FACEBOOK_NICK";
	public const string	PREFS_FACEBOOK_AVATAR			="PREFS_FACEBOOK_AVATAR";
	public const string	PREFS_MUSIC_STATUS				="PREFS_MUSIC_STATUS";
	public const string PREFS_SOUND_STATUS				="PREFS_SOUND_STATUS";
	public const string PREFS_CB_APP_TIME				="PREFS_CB_APP_TIME";
	public const string PREFS_CB_APP_COUNT				="PREFS_CB_APP_COUND";	//saved key, spelt as first stored
	/// <summary>
	/// Holds the first non-empty ID BLSendLogin sends, so later logins reuse it.
	/// </summary>
	public const string PREFS_DEVICE_MAC				="PREFS_DEVICE_MAC";
}
