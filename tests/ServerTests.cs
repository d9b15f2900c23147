/*
 * Drives the game client against an in-process server through scene loading and engine ticks,
 * covering login, saved-profile fallback, forced update, friend rankings and their cache, score
 * upload, push-token upload and receipt verification. Each test sets server state such as
 * maintenance, versions, scores or friends before logging in, then waits with Until for
 * asynchronous answers before asserting. OpenReadyView and Cells turn the ready view's rank grid
 * into "rank name score" strings, so ranking tests compare whole rows.
 */
using System.Linq;
using AndroidSide;
using GameServerStandIn;
using UnityEngine;
using Xunit;

public class ServerTests : GameTest
{
	[Fact]
	public void NewPlayerThenReturningPlayerKeepsTheLocalProfile()
	{
		BLLobbyInit lobby = LoginToLobby();
		Assert.Equal(1000u, BLDataShare.Instance.rcvLogin.game.uid);
		Assert.Equal("Stand-in Phone", lobby.nameLabel.Text);
		// The changed ball is saved locally; after the restart the lobby shows ball2 for ballID 3,
		// so the profile survives.
		BLDataShare.Instance.rcvLogin.game.ballID = 3;
		BLUserGame.serialize(BLDataShare.Instance.rcvLogin.game);

		Restart();
		lobby = LoginToLobby();
		// The returning login is matched to the same user instead of adding a second one.
		Assert.Single(server.Users);
		Assert.Equal(1000u, BLDataShare.Instance.rcvLogin.game.uid);
		Assert.Equal("ball2", lobby.basketball.spriteName);
		Assert.NotEmpty(BLDataShare.Instance.rcvLogin.sessionID);
	}

	[Fact]
	public void FailedLoginFallsBackToTheSavedProfile()
	{
		var saved = new BLUserGame { uid = 7, nick = "Saved Nick" };
		// The profile is written before any login has run, so the data folder is created first.
		System.IO.Directory.CreateDirectory(Application.persistentDataPath);
		BLUserGame.serialize(saved);
		// Maintenance makes the login fail, so the lobby name can only come from the saved
		// profile.
		server.UnderMaintenance = true;
		BLLobbyInit lobby = LoginToLobby();
		Assert.Equal("Saved Nick", lobby.nameLabel.Text);
		Assert.Equal(BLStatus.ERROR, BLDataShare.Instance.rcvLogin.status);
	}

	[Fact]
	public void RequestsWaitingForAFailedLoginAreAnsweredWhereADelegateIsSet()
	{
		server.UnderMaintenance = true;
		LoginToLobby();
		Assert.True(BLDataShare.Instance.isNeedLogin());
		// Every request below is sent while login is still needed; only lives, ranking and bind
		// get delegates, and the wait needs all three answers.
		GameObject go = Find("Init");
		BLRcvLives lives = null;
		BLRcvLevelRanking ranking = null;
		BLRcvFacebookBind bind = null;
		BLTransformGift gift = go.AddComponent<BLTransformGift>();
		gift.lifeRequestsDelegate = (n, r) => lives = r;
		gift.askLife(new BLSendAskLife());
		gift.lifeRequests(new BLSend());
		BLTransformRanking rank = go.AddComponent<BLTransformRanking>();
		rank.getLevelRankingDelegate = (n, r) => ranking = r;
		rank.uploadScore(new BLSendLevelScore(0, 0));
		rank.getLevelRanking(new BLSendLevelRanking(0, 0));
		BLTransformUpload upload = go.AddComponent<BLTransformUpload>();
		upload.bindFacebookDelegate = (n, r) => bind = r;
		upload.uploadToken(new BLSendToken());
		upload.bindFacebook(new BLSendFacebookBind());
		go.AddComponent<BLTransformShop>().verify(new BLSendIapVerify());
		Until(() => lives != null && ranking != null && bind != null);
		Assert.Equal(BLStatus.ERROR, lives.status);
	}

	[Fact]
	public void ForcedUpdateShowsTheUpdatePopView()
	{
		server.LatestVersion = "2.0.0";
		server.ForceUpdate = true;
		Scenes.Login();
		Until(() => PopText() != null);
		Assert.Equal("Update: The new version is released, please update!", PopText());
		// Takes the last yesButton, the one on the update pop view.
		Click(EngineHost.Objects.Last(g => g.name == "yesButton"));
		EngineHost.Run(3);
		Assert.Contains("play.google.com", EngineHost.OpenedURLs.Single());
		Assert.NotEqual("Lobby", Application.loadedLevelName);
	}

	GameObject OpenReadyView()
	{
		var ready = (GameObject)Object.Instantiate(Scenes.ReadyView());
		ready.transform.parent = Find("Panel").transform;
		// The ranking arrives asynchronously, so rows are awaited before the view is read.
		Until(() => ready.transform.Find("rankPanel/grid").childCount > 0);
		return ready;
	}

	static string[] Cells(GameObject ready)
	{
		// Only grid children with a rankNo label count as rows; each becomes e.g. "1 Ann 300".
		return ready.transform.Find("rankPanel/grid").Cast<Transform>().Where(c => c.Find("rankNo") != null)
			.Select(c => In<UISysFontLabel>(c.gameObject, "rankNo").Text + " " + In<UISysFontLabel>(c.gameObject, "nameLabel").Text
				+ " " + In<UISysFontLabel>(c.gameObject, "coinLabel").Text).ToArray();
	}

	[Fact]
	public void FriendsRankingFillsTheReadyViewAndIsCachedTenMinutes()
	{
		User ann = server.AddPlayer("a", "Ann", "fa"), bob = server.AddPlayer("b", "Bob", "fb");
		server.Scores[(ann.Uid, "1001")] = 300;
		server.Scores[(bob.Uid, "1001")] = 100;
		LoginToLobby();
		server.UserByDevice("device-1").FacebookFriends.AddRange(new[] { "fa", "fb" });
		// At 150 the local player ranks between Ann 300 and Bob 100, and the own row is listed
		// first.
		BLUtility.setHighScoreOfLevel(0, 0, 150);

		Assert.Equal(new[] { "2 Stand-in Phone 150", "1 Ann 300", "3 Bob 100" }, Cells(OpenReadyView()));

		// Bob's new 500 must not show, because the earlier answer is still cached.
		server.Scores[(bob.Uid, "1001")] = 500;
		Assert.Equal(new[] { "2 Stand-in Phone 150", "1 Ann 300", "3 Bob 100" }, Cells(OpenReadyView()));

		// beyond the first hundred, the rank shows the bracket
		for (int i = 0; i < 200; i++) server.Scores[(server.AddPlayer("p" + i, "P", null).Uid, "1003")] = 1000 + i;
		// Level (0, 2) is scored under key 1003, as (1, 4) is under 2005 below; 200 players beat
		// the local 0, giving 200+.
		BLUtility.setCurrentLevel(0, 2);
		Assert.Equal("200+ Stand-in Phone 0", Cells(OpenReadyView())[0]);

		// two rankings asked at once are each cached under their own level
		server.Scores[(ann.Uid, "1005")] = 70;
		BLInterfaceRanking net = new BLInterfaceRanking(Find("Init"));
		int answers = 0;
		net.getLevelRankingDelegate = (n, r) => answers++;
		// Both requests go out before either answer returns.
		foreach (uint level in new uint[] { 4, 6 })
		{
			BLSendLevelRanking send = new BLSendLevelRanking(0, level);
			send.fillData();
			net.getLevelRanking(send);
		}
		Until(() => answers == 2);
		// Ann's change to 90 must not appear, so 70 proves level 4 was read from its own cache
		// entry.
		server.Scores[(ann.Uid, "1005")] = 90;
		BLUtility.setCurrentLevel(0, 4);
		Assert.Contains("1 Ann 70", Cells(OpenReadyView()));
	}

	[Fact]
	public void ScoreUploadReachesTheServer()
	{
		LoginToLobby();
		BLSendLevelScore send = new BLSendLevelScore(1, 4);
		send.fillData();
		send.score = 420;
		BLRcv answer = null;
		BLInterfaceRanking net = new BLInterfaceRanking(Find("Init"));
		net.uploadScoreDelegate = (n, r) => answer = r;
		net.uploadScore(send);
		Until(() => answer != null);
		Assert.Equal(BLStatus.statusSuccess, answer.status);
		// The score lands under the logged-in uid 1000 and key 2005.
		Assert.Equal(420, server.Scores[(1000, "2005")]);
	}

	[Fact]
	public void PushTokenArrivingBeforeLoginIsUploadedAfterIt()
	{
		Scenes.Login();
		EngineHost.Run(1);
		// The token is handed over before the lobby loads, so it must be held and uploaded after
		// login.
		Find("Share Game object").SendMessage("didReceiveRemoteNotificationsWithToken", "push-token");
		Until(() => Application.loadedLevelName == "Lobby");
		Until(() => server.UserByDevice("device-1").Token != null);
		Assert.Equal("push-token", server.UserByDevice("device-1").Token);
	}

	[Fact]
	public void ReceiptVerifyIsRefused()
	{
		LoginToLobby();
		BLSendIapVerify send = new BLSendIapVerify { receipt = "r", orderID = "o", type = BLTypeIapGoods.goodsLife };
		send.fillData();
		BLRcvIapVerify answer = null;
		BLInterfaceShop shop = new BLInterfaceShop(Find("Init"));
		shop.verifyDelegate = (n, r) => answer = r;
		shop.verify(send);
		Until(() => answer != null);
		// The server refuses the receipt, giving both an error status and a failed verify result.
		Assert.Equal(BLStatus.ERROR, answer.status);
		Assert.Equal(BLTypeIapVerify.iapVerifyFailed, answer.result);
	}
}
