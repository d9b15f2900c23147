/*
 * Runs the game's lobby, shop, level-select and play scenes on EngineHost and checks what reaches
 * the DDJni bridge and the game server held in server. Each test logs in or starts a level, then
 * clicks or messages scene objects. It then advances a fixed number of frames with EngineHost.Run,
 * or polls with Until where the result arrives later. Last, it checks PlayerPrefs, the shared
 * login data, popup text, recorded bridge calls and server records. An unpaid purchase fails, and
 * a purchase succeeds only after DDJni.SucceedNextPurchase.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using AndroidSide;
using GameServerStandIn;
using UnityEngine;
using Xunit;

public class BridgeTests : PlayTest
{
	/// <summary>
	/// Clicks the lobby's lifeButton and runs two frames before looking up the view by its tag, so
	/// the result is null if no lives view opened.
	/// </summary>
	GameObject OpenLives()
	{
		Click(Find("lifeButton"));
		EngineHost.Run(2);
		return Tagged("lifeViewTag");
	}

	[Fact]
	public void BuyingLivesFailsUnpaidAndAddsSevenWhenPaid()
	{
		LoginToLobby();
		Click(OpenLives().transform.Find("addButton").gameObject);
		EngineHost.Run(2);
		Assert.Equal("Purchase failed!: Payment was not completed", PopText());
		Assert.Equal(5, PlayerPrefs.GetInt("PREFS_WHISTLE_NUMBER"));

		DDJni.SucceedNextPurchase();
		Click(Tagged("lifeViewTag").transform.Find("addButton").gameObject);
		EngineHost.Run(2);
		Assert.Equal("Congratulations: Your lives have been increased", PopText());
		Assert.Equal(12, PlayerPrefs.GetInt("PREFS_WHISTLE_NUMBER"));
		Assert.Equal(1, PlayerPrefs.GetInt("PREFS_NO_AD"));
		Assert.Null(Tagged("lifeViewTag"));
	}

	[Fact]
	public void BallShopSelectsOwnedBallsAndFailsUnpaid()
	{
		LoginToLobby();
		Click(Find("shopButton"));
		EngineHost.Run(2);
		GameObject shop = Tagged("buyBallViewTag");
		Assert.Equal("dhk_2", In<UISprite>(shop, "ballItem1/lock").spriteName);
		Assert.Equal("lock", In<UISprite>(shop, "ballItem2/lock").spriteName);

		Click(shop.transform.Find("ballItem2").gameObject);
		EngineHost.Run(2);
		Assert.Equal("Purchase failed!: Payment was not completed", PopText());
		Assert.Contains("iapPurchase(basketball.colorball,False)", DDJni.Calls);

		BLDataShare.Instance.rcvLogin.game.balls[2] = 3;
		Click(shop.transform.Find("ballItem3").gameObject);
		Assert.Equal("dhk_2", In<UISprite>(shop, "ballItem3/lock").spriteName);
		Assert.Equal("dhk_1", In<UISprite>(shop, "ballItem1/lock").spriteName);
		BLUserGame saved;
		BLUserGame.deserialize(out saved);
		Assert.Equal(3u, saved.ballID);

		Click(shop.transform.Find("restoreButton").gameObject);
		EngineHost.Run(2);
		Assert.Equal(3u, BLDataShare.Instance.rcvLogin.game.ballID);
		Assert.Equal(0, PlayerPrefs.GetInt("PREFS_SPECIAL_ENABLE"));
		Assert.Equal("ball2", Find("Init").GetComponent<BLLobbyInit>().basketball.spriteName);
	}

	[Fact]
	public void LockedSpecialLevelAsksForItsPurchase()
	{
		LoginToLobby();
		BLUtility.showLevelView();
		EngineHost.Run(2);
		Find("levelPanel").transform.Find("1").SendMessage("OnPress", false);
		EngineHost.Run(2);
		Assert.Contains("iapPurchase(basketball.ulevel,False)", DDJni.Calls);
		Assert.Equal("Purchase failed!: Payment was not completed", PopText());

		DDJni.SucceedNextPurchase();
		Find("levelPanel").transform.Find("1").SendMessage("OnPress", false);
		EngineHost.Run(3);
		Assert.Equal(1, PlayerPrefs.GetInt("PREFS_SPECIAL_ENABLE"));
		Assert.Equal("Congratulations: Thanks for your purchase!", PopText());
		Assert.Equal("gk_3", In<UISprite>(Find("levelPanel"), "1/lvSprite").spriteName);
	}

	[Fact]
	public void PaidExtraChanceAddsTheModesBallsAndMissAndPlayGoesOn()
	{
		Play(0, 8);
		for (int i = 0; i < 3; i++) { Swipe(150); RunWithGround(100); }
		RunWithGround(20);
		int balls = judgment.surplusBall;
		DDJni.SucceedNextPurchase();
		Click(EngineHost.Objects.Last(g => g.name == "yesButton"));
		EngineHost.Run(2);
		Assert.Contains("iapPurchase(basketball.echance,True)", DDJni.Calls);
		Assert.Equal("Congratulations: You got 5 more balls and 1 more miss", PopText());
		Assert.False(Handheld.activityIndicatorShown);
		Assert.Equal(balls + 5, judgment.surplusBall);
		Assert.Equal(1, judgment.surplusMiss);

		Click(EngineHost.Objects.Last(g => g.name == "yesButton"));
		EngineHost.Run(3);
		Assert.False(judgment.isGameOver);
		Assert.NotNull(player.preparedBall);
		Assert.Equal(960, Find("/UI Root (2D)").GetComponent<UIRoot>().manualHeight);
		Assert.Equal(1, Find("/Main Camera").GetComponent<Camera>().rect.height);
		Assert.Contains("removeAD()", DDJni.Calls);
	}

	[Fact]
	public void FacebookConnectBindsAndTheLobbyShowsTheLivesButton()
	{
		string avatar = Path.Combine(Application.persistentDataPath, "avatar.png");
		Directory.CreateDirectory(Application.persistentDataPath);
		File.WriteAllBytes(avatar, new byte[] { 1, 2, 3 });
		DDJni.FacebookAvatar = "file://" + avatar;
		DDJni.FacebookFriends.Add("f1");
		User friend = server.AddPlayer("d2", "Friend", "f1");
		BLLobbyInit lobby = LoginToLobby();

		// the token's expiry reaches the server in one form on a device that writes a decimal comma
		CultureInfo culture = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		// The culture is restored in finally, so a failed click or wait cannot leave de-DE in
		// place for later tests. Only the click and the wait for its popup run under de-DE.
		try {
			Click(lobby.fbButton);
			Until(() => PopText() != null);
		}
		finally { CultureInfo.CurrentCulture = culture; }
		Assert.Equal("Congratulations: Connect facebook success", PopText());
		Assert.Equal("fb-standin", server.UserByDevice("device-1").FacebookId);
		Assert.Equal("2000000000.00", server.UserByDevice("device-1").FacebookExpiration);
		Assert.Equal("Stand-in Player", lobby.nameLabel.Text);
		Assert.False(lobby.fbButton.activeSelf);
		Assert.True(lobby.lifeSRButton.activeSelf);
		Until(() => lobby.avatarTex.activeSelf);
		Assert.NotNull(BLCache.textureForKey(DDJni.FacebookAvatar, 80, 80));
	}

	[Fact]
	public void AskingFriendsSendsTheRequestAndTheServersAsk()
	{
		DDJni.FacebookFriends.Add("f1");
		User friend = server.AddPlayer("d2", "Friend", "f1");
		LoginToLobby();
		GameObject lives = OpenLives();
		Click(lives.transform.Find("connectButton").gameObject);
		Until(() => server.Asks.Count > 0);
		Assert.Contains((server.UserByDevice("device-1").Uid, friend.Uid), server.Asks);
		Until(() => Tagged("lifeViewTag") == null);
	}

	[Fact]
	public void WeixinShareOfAChinesePlayerAddsALife()
	{
		EngineHost.Language = SystemLanguage.Chinese;
		DDJni.WeixinInstalled = true;
		LoginToLobby();
		Assert.Equal("_z", BLDataShare.Instance.suffix);
		BLUtility.subLife(2);
		GameObject lives = OpenLives();
		Assert.Equal("share to Weixin", In<UISysFontLabel>(lives, "connectButton/label").Text);
		Click(lives.transform.Find("connectButton").gameObject);
		EngineHost.Run(2);
		Assert.Equal(4, PlayerPrefs.GetInt("PREFS_WHISTLE_NUMBER"));
		Assert.Equal("Congratulations: Your lives have been increased", PopText());
		Assert.Null(Tagged("lifeViewTag"));
	}

	[Fact]
	public void FriendsLivesAreSentAndAccepted()
	{
		User asker = server.AddPlayer("d2", "Asker", "f1"), giver = server.AddPlayer("d3", "Giver", "f2");
		LoginToLobby();
		long me = BLDataShare.Instance.rcvLogin.game.uid;
		server.Asks.Add((asker.Uid, me));
		server.Gifts.Add((giver.Uid, me));
		PlayerPrefs.SetInt("PREFS_FACEBOOK_BLIND", 1);
		PlayerPrefs.SetInt("PREFS_LIFE_REQ_RCV_TIME", 0);
		BLUtility.subLife(2);
		BLLobbyInit lobby = Find("Init").GetComponent<BLLobbyInit>();
		Until(() => lobby.lifeSRLabel.Text == "2");

		Click(lobby.lifeSRButton);
		EngineHost.Run(2);
		GameObject list = Tagged("lifeScrollViewTag");
		Assert.Equal("[" + asker.Uid + "]", BLDataShare.Instance.sendJsonStr);
		Assert.True(list.transform.Find("lifePanel/grid/" + asker.Uid + "/checkbox").GetComponent<UICheckbox>().isChecked);
		Click(list.transform.Find("sendButton").gameObject);
		Until(() => PopText() != null);
		Assert.Equal("Congratulations: Lives have been sent", PopText());
		Assert.Contains((me, asker.Uid), server.Gifts);
		Click(list.transform.Find("closeButton2").gameObject);
		EngineHost.Run(1);

		Click(lobby.lifeSRButton);
		EngineHost.Run(2);
		Click(Tagged("lifeScrollViewTag").transform.Find("sendButton").gameObject);
		Until(() => PlayerPrefs.GetInt("PREFS_WHISTLE_NUMBER") == 4);
		Assert.DoesNotContain((giver.Uid, me), server.Gifts);
		Assert.Equal("0", lobby.lifeSRLabel.Text);

		// a list with no friends opens empty, and select-all selects nobody
		GameObject empty = (GameObject)Object.Instantiate(lobby.lifeSRButton.GetComponent<BLShowLifeScroll>().prefabLifeScroll);
		BLDataShare.Instance.isSend = true;
		BLDataShare.Instance.sendLives = new BLRcvLives();
		empty.GetComponent<BLLifeScrollViewInit>().Init(BLDataShare.Instance.sendLives, true);
		Assert.Equal("[]", BLDataShare.Instance.sendJsonStr);
	}

	[Fact]
	public void InviteFriendsSendsTheRequest()
	{
		LoginToLobby();
		var ready = (GameObject)Object.Instantiate(Scenes.ReadyView());
		Until(() => ready.transform.Find("rankPanel/grid").childCount > 1);
		Transform invite = ready.transform.Find("rankPanel/grid").Cast<Transform>().Single(c => c.GetComponent<BLInviteFriend>() != null);
		Click(invite.gameObject);
		Until(() => DDJni.Calls.Any(c => c.StartsWith("fbSendRequest") && c.Contains("Invite Friends Tips")));
	}

	[Fact]
	public void PushMessageWaitsForTheLobbyAndBackKeyAsksToQuit()
	{
		Play(0, 0);
		Find("Share Game object").SendMessage("didReceiveRemoteNotifications", "Lives are back");
		Assert.DoesNotContain(DDJni.Calls, c => c.StartsWith("showMessageDlg"));
		Click(Find("/UI Root (2D)/UI Camera/Anchor/Panel/Anchor TopRight/PauseButton"));
		EngineHost.Run(1);
		Click(Find("pauseView(Clone)/Buttons/MainMenu"));
		Until(() => Find("Init") != null);
		EngineHost.Run(2);
		Assert.Contains("showMessageDlg(Notification,Lives are back)", DDJni.Calls);

		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.Run(1);
		Assert.Contains("showExitConfirmDlg()", DDJni.Calls);
		DDJni.AnswerExitDialog();
		EngineHost.Run(1);
		Assert.True(EngineHost.HasQuit);
	}
}
