/*
 * Drives the lobby screen. While enabled it registers itself in BLDataShare, and Start applies
 * stored audio settings, the language suffix and profile info. Start also sets up a
 * BLInterfaceGift service whose callbacks fill the shared send and receive lives data. Each frame
 * Update sets the ball sprite, re-polls life requests when bound and due, pulses the mail icon
 * while lives are pending, grants lives for elapsed time and refreshes the count and countdown.
 * initGiftService creates the fields that sendLifeRequest, sendLife and confirmLife use, so it
 * must run before them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BLLobbyInit : MonoBehaviour 
{
	private DDIAPItem verifyIapItem;
	
	public UISprite basketball;
	
	public UISysFontLabel nameLabel;
	public GameObject avatarSp;
	public GameObject avatarTex;
	public UISysFontLabel whistleLabel;
	public UISysFontLabel timeLabel;
	/// <summary>
	/// Seconds until the next life, recomputed each frame in Update.
	/// </summary>
	private int totalSeconds;
	
	public GameObject singleButton;
	
	public GameObject fbButton;
	public GameObject lifeSRButton;
	public UISysFontLabel loginLabel;
	public UISysFontLabel lifeSRLabel;
	
	public GameObject mailGO;
	private Vector3 mailScale;
	private float mailMaxX;
	private float mailMinX;
	private float mailSpeedX;
	private float mailSpeedY;
	/// <summary>
	/// Direction of the mail pulse: true grows the icon, false shrinks it.
	/// </summary>
	private bool mailBigger = true;
	
	private BLInterfaceGift giftService;
	private BLSend lifeData;
	private BLSendLife sendLifeData;
	private BLSendConfirmLife confirmLifeData;
	
	
	private void setMultiLanguage()
	{
		singleButton.GetComponent<UIImageButton>().normalSprite += BLDataShare.Instance.suffix;
		singleButton.GetComponent<UIImageButton>().hoverSprite += BLDataShare.Instance.suffix;
		singleButton.GetComponent<UIImageButton>().pressedSprite += BLDataShare.Instance.suffix;
		singleButton.GetComponentInChildren<UISprite>().spriteName += BLDataShare.Instance.suffix;
	}
	
	private void Awake() 
	{
		// Marks the player as out of a game before any Start runs.
		BLDataShare.Instance.IsPlayingGame = false;
	}
	
	private void OnEnable()
	{
		// The shared reference exists only while this component is enabled and is null otherwise.
		BLDataShare.Instance.lobbyInit = this;
	}
	
	private void OnDisable()
	{
		BLDataShare.Instance.lobbyInit = null;
	}

	// Use this for initialization
	void Start () 
	{
		Resources.UnloadUnusedAssets();
		
		mailScale = mailGO.transform.localScale;
		// The pulse runs between 92% and 108% of the original width at 30% of the original size
		// per second; a width of 100 gives bounds 92 and 108 and a speed of 30.
		mailMaxX = mailScale.x * 1.08f;
		mailMinX = mailScale.x * 0.92f;
		mailSpeedX = mailScale.x * 0.3f;
		mailSpeedY = mailScale.y * 0.3f;
		
		int musicOn = PlayerPrefs.GetInt("PREFS_MUSIC_STATUS", 1);
		// A missing key counts as on; volume is either 0 or 1.
		GetComponent<AudioSource>().volume = (musicOn == 0 ? 0 : 1);
		int soundOn = PlayerPrefs.GetInt("PREFS_SOUND_STATUS", 1);
		NGUITools.soundVolume = (soundOn == 0 ? 0 : 1);
		
		setMultiLanguage();
		updateUserInfo();
		
		if(BLDataShare.Instance.shouldPopLevelView){
			// The one-shot flag is cleared before the view opens, so the next lobby start does not
			// open it again.
			BLDataShare.Instance.shouldPopLevelView = false;
			BLUtility.showLevelView();
		}
		
		setBottomButton();
		
		BLUtility.initRecordData();
		initGiftService();
		sendLifeRequest();
		
		BLDataShare.Instance.showNotification();
	}
	
	private void sendLifeRequest()
	{
		int nowSeconds = (int)BLUtility.ConvertToUnixTimestamp(System.DateTime.Now);
		giftService.lifeRequests(lifeData);
		giftService.lifeReceives(lifeData);
		// Stores the request time right away, so Update waits LIFE_REQ_RCV_INTERVAL before polling
		// again, whatever the replies.
		PlayerPrefs.SetInt("PREFS_LIFE_REQ_RCV_TIME", nowSeconds);
	}
	
	// Update is called once per frame
	void Update () 
	{
		selectBall();
		
		nameLabel.MakePixelPerfect();
		nameLabel.Update();
		
		bool isBind = PlayerPrefs.GetInt("PREFS_FACEBOOK_BLIND", 0) != 0;
		if(isBind)
		{
			int reqrcvTime = PlayerPrefs.GetInt("PREFS_LIFE_REQ_RCV_TIME");
			int nowSeconds = (int)BLUtility.ConvertToUnixTimestamp(System.DateTime.Now);
			int span = nowSeconds - reqrcvTime;
			
			// Re-polls only after the interval and only while neither send nor receive lives are
			// pending.
			if(span >= BLConstants.LIFE_REQ_RCV_INTERVAL && !BLDataShare.Instance.sendExist && !BLDataShare.Instance.rcvExist) {
				
				sendLifeRequest();
			}
		}
		
		if(isBind)
		{
			mailAnimation();
		}
		
		int whistleNum = PlayerPrefs.GetInt("PREFS_WHISTLE_NUMBER");
		whistleLabel.Text = whistleNum.ToString();
		whistleLabel.MakePixelPerfect();
		whistleLabel.Update();
		if(whistleNum < BLConstants.WHISTLE_MAX_NUMBER)
		{
			// With no recorded change time, the lives are set to the maximum and the rest of this
			// frame is skipped.
			if(!PlayerPrefs.HasKey("PREFS_WHISTLE_CHANGE_TIME"))
			{
				BLUtility.addLife(BLConstants.WHISTLE_MAX_NUMBER, false);
				return;
			}
			
			int nowSeconds = (int)BLUtility.ConvertToUnixTimestamp(System.DateTime.Now);
			
			int changeTime = PlayerPrefs.GetInt("PREFS_WHISTLE_CHANGE_TIME");
			
			int lifeSpan = BLUtility.getLifeSpan();
			
			// Whole regeneration periods elapsed; lifeSpan 600 and 1250 seconds gives 2 lives.
			// addLife is called every frame, often with 0.
			int intervalTimes = (nowSeconds - changeTime) / lifeSpan;
			
			BLUtility.addLife(intervalTimes, false);
			
			// Same example: 600 - 1250 % 600 = 550 seconds, shown as "09:10".
			totalSeconds = (lifeSpan - (nowSeconds - changeTime) % lifeSpan);
			
			int totalMinutes = totalSeconds % 3600 / 60;
			int leftSeconds = totalSeconds % 3600 % 60;
			timeLabel.Text = string.Format("{0:D2}:{1:D2}", totalMinutes, leftSeconds);
			
		}else{
			timeLabel.Text = Localization.instance.Get("Full");
		}
		timeLabel.MakePixelPerfect();
		timeLabel.Update();
		
	}
	
	/// <summary>
	/// Bound accounts see the lives button with the pending count; others see the connect button.
	/// </summary>
	public void setBottomButton()
	{
		bool isBind = PlayerPrefs.GetInt("PREFS_FACEBOOK_BLIND", 0) != 0;
		if(isBind)
		{
			fbButton.SetActive(false);
			lifeSRButton.SetActive(true);
			
			setLifeSRLabel();
		}
		else
		{
			fbButton.SetActive(true);
			lifeSRButton.SetActive(false);
			
			loginLabel.Text = Localization.instance.Get("Connect");
			loginLabel.MakePixelPerfect();
			loginLabel.Update();
		}
	}
	
	/// <summary>
	/// For bound accounts, the name and avatar come from prefs. The avatar is looked up in BLCache
	/// by URL and sprite size; if it is missing, it is downloaded, shown and cached. On a download
	/// error the placeholder sprite stays. Unbound accounts show the placeholder and, if present,
	/// the login nick.
	/// </summary>
	IEnumerator _updateUserInfo() {
		bool isBind = PlayerPrefs.GetInt("PREFS_FACEBOOK_BLIND", 0) != 0;
		if(isBind) 
		{
			setBottomButton();

			nameLabel.Text = PlayerPrefs.GetString("PREFS_FACEBOOK_NICK");
			// The placeholder sprite's scale sets the size used for the cache lookup.
			int width = (int)avatarSp.transform.localScale.x;
			int height = (int)avatarSp.transform.localScale.y;
			string url = PlayerPrefs.GetString("PREFS_FACEBOOK_AVATAR");
			BLDataShare.Instance.avatarTex = BLCache.textureForKey(url, width, height);
			if(null == BLDataShare.Instance.avatarTex) 
			{
				WWW wwwAvatar = new WWW(url);
				yield return wwwAvatar;
				if(null == wwwAvatar.error && null != wwwAvatar.texture) {
					avatarTex.SetActive(true);
					avatarTex.GetComponent<UITexture>().material.mainTexture = wwwAvatar.texture;
					avatarSp.SetActive(false);
					BLDataShare.Instance.avatarTex = wwwAvatar.texture;
					BLCache.cacheTexture(wwwAvatar.texture, url);
				}
			} else 
			{
				avatarTex.SetActive(true);
				avatarTex.GetComponent<UITexture>().material.mainTexture = BLDataShare.Instance.avatarTex;
				avatarSp.SetActive(false);
			}
		} else 
		{
			avatarTex.SetActive(false);
			avatarSp.SetActive(true);
			
			if(null != BLDataShare.Instance.rcvLogin){
				nameLabel.Text = BLDataShare.Instance.rcvLogin.game.nick;
			}
		}
		
	}
	
	public void updateUserInfo() {
		StartCoroutine(_updateUserInfo());
	}

	private void initGiftService()
	{
		giftService = new BLInterfaceGift(gameObject);
		giftService.lifeRequestsDelegate = this.lifeRequestsCallback;
		giftService.lifeReceivesDelegate = this.lifeReceivesCallback;
		giftService.sendLifeDelegate = this.sendLifeCallback;
		giftService.confirmLifeDelegate = this.confirmLifeCallback;
		

		lifeData = new BLSend();
		lifeData.fillData();
		
		sendLifeData = new BLSendLife();
		sendLifeData.fillData();
		
		confirmLifeData = new BLSendConfirmLife();
		confirmLifeData.fillData();
	}
	
	public void sendLife()
	{
		sendLifeData.friendsJson = BLDataShare.Instance.sendJsonStr;
		giftService.sendLife(sendLifeData);
	}
	public void confirmLife()
	{
		confirmLifeData.friendsJson = BLDataShare.Instance.rcvJsonStr;
		giftService.confirmLife(confirmLifeData);
	}
	
	public void lifeRequestsCallback(BLInterface net, BLRcvLives result)
	{
		// Only successful, non-empty results are stored; failures and empty lists leave the
		// previous shared state as it was.
		if(result.status == BLStatus.statusSuccess && null != result.friends && result.friends.Length > 0) 
		{
			BLDataShare.Instance.sendLives = result;
			BLDataShare.Instance.sendExist = true;
			BLDataShare.Instance.sendNumber = result.friends.Length;
			setLifeSRLabel();
		}
	}
	
	public void lifeReceivesCallback(BLInterface net, BLRcvLives result)
	{
		if(result.status == BLStatus.statusSuccess && null != result.friends && result.friends.Length > 0) 
		{
			BLDataShare.Instance.rcvLives = result;
			
			BLDataShare.Instance.rcvExist = true;
			BLDataShare.Instance.rcvNumber = result.friends.Length;
			setLifeSRLabel();
		}
	}
	
	public void sendLifeCallback(BLInterface net, BLRcv result)
	{
		if(result.status == BLStatus.statusSuccess) {
			BLUtility.showPopView(Localization.instance.Get("Congratulations"), Localization.instance.Get("Lives have been sent"),null,Localization.instance.Get("OK"));
			// Pending sends are cleared only on success; on failure the count stays.
			BLDataShare.Instance.sendExist = false;
			BLDataShare.Instance.sendNumber = 0;
			setLifeSRLabel();
		} else {
			BLUtility.showPopView(Localization.instance.Get("Sorry"), Localization.instance.Get("Send lives failed"),null,Localization.instance.Get("OK"));
		}
	}
	
	public void confirmLifeCallback(BLInterface net, BLRcvLifeConfirms result)
	{
		if(result.status == BLStatus.statusSuccess) {
			// Grants the number of lives the server reports, cast to int, and shows it in the
			// message.
			BLUtility.addLife((int)result.lives,false);
			
			string lifeRcvTips = string.Format(Localization.instance.Get("You got {0:d} lives"), (int)result.lives);
			BLUtility.showPopView(Localization.instance.Get("Congratulations"), lifeRcvTips,null,Localization.instance.Get("OK"));
			BLDataShare.Instance.rcvExist = false;
			BLDataShare.Instance.rcvNumber = 0;
			setLifeSRLabel();
		} else {
			BLUtility.showPopView(Localization.instance.Get("Sorry"), Localization.instance.Get("Get life failed"),null,Localization.instance.Get("OK"));
		}
	}
	
	private void setLifeSRLabel() {
		if(null != lifeSRLabel) {
			// Shows pending sends plus receives; 2 and 3 show "5". The null check skips the update
			// when the label is not assigned.
			lifeSRLabel.Text = (BLDataShare.Instance.sendNumber + BLDataShare.Instance.rcvNumber).ToString();
			lifeSRLabel.MakePixelPerfect();
			lifeSRLabel.Update();
		}
	}
	
	private void mailAnimation() {
		if(BLDataShare.Instance.sendExist || BLDataShare.Instance.rcvExist) {
			lifeSRButton.SetActive(true);
			
			mailGO.GetComponent<UISprite>().spriteName = "yj2";
			
			float speedX = mailSpeedX * Time.deltaTime;
			float speedY = mailSpeedY * Time.deltaTime;
			
			// The direction flips only after the width passes a bound, so the scale can go past it
			// by one frame's step.
			if(mailGO.transform.localScale.x > mailMaxX) {
				mailBigger = false;
			} else if(mailGO.transform.localScale.x < mailMinX) {
				mailBigger = true;
			}
			
			if(mailBigger) {
				mailGO.transform.localScale += new Vector3(speedX, speedY, 0);
			} else {
				mailGO.transform.localScale -= new Vector3(speedX, speedY ,0);
			}
		} else {
			lifeSRButton.SetActive(false);
		}
	}
	
	public void selectBall()
	{
		// ballID starts at 1 and sprite names at 0, so ballID 1 gives "ball0"; rcvLogin must be
		// set.
		basketball.spriteName = "ball" + (BLDataShare.Instance.rcvLogin.game.ballID - 1).ToString();
	}
	
}
