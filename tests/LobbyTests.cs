/*
 * Lobby tests that each log in first, then drive views by sending OnClick, OnPress and OnDrag.
 * They check labels, sprites, PlayerPrefs and static game state. Lives are steered by writing
 * PREFS_WHISTLE_CHANGE_TIME relative to Now and running frames so the lobby recounts.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class LobbyTests : GameTest
{
	/// <summary>
	/// Gives the current time in the units of ConvertToUnixTimestamp, cast to int so it can be
	/// written with PlayerPrefs.SetInt.
	/// </summary>
	static int Now() { return (int)BLUtility.ConvertToUnixTimestamp(DateTime.Now); }

	[Fact]
	public void SettingsTurnMusicOffOnTheLobbyAudio()
	{
		LoginToLobby();
		Click(Find("settingButton"));
		EngineHost.Run(2);
		GameObject setting = Tagged("settingViewTag");
		Assert.Equal("About 1.0.0", In<UISysFontLabel>(setting, "versionLabel").Text);

		// One click on musicOffBg saves 0 as the music status, mutes the AudioSource on Init and
		// swaps the sprite.
		Click(setting.transform.Find("musicOffBg").gameObject);
		Assert.Equal(0, PlayerPrefs.GetInt("PREFS_MUSIC_STATUS"));
		Assert.Equal(0, Find("Init").GetComponent<AudioSource>().volume);
		Assert.Equal("san_2", In<UISprite>(setting, "musicOffBg").spriteName);
	}

	[Fact]
	public void LivesRefillOneASpanAndShowTheCountdown()
	{
		// a first start has its full set whatever life span the server gives
		server.SecondsPerLife = 600;
		BLLobbyInit lobby = LoginToLobby();
		Assert.Equal("5", lobby.whistleLabel.Text);
		Assert.Equal("Full", lobby.timeLabel.Text);

		// Two of five lives are taken, leaving 3.
		BLUtility.subLife(2);
		// stage one gives a life back every 300 seconds
		PlayerPrefs.SetInt("PREFS_WHISTLE_CHANGE_TIME", Now() - 300 - 10);
		EngineHost.Run(2);
		Assert.Equal(4, PlayerPrefs.GetInt("PREFS_WHISTLE_NUMBER"));
		Assert.Contains(lobby.timeLabel.Text, new[] { "04:50", "04:49" });

		// time never fills past five, a purchase does
		PlayerPrefs.SetInt("PREFS_WHISTLE_CHANGE_TIME", Now() - 3 * 300);
		EngineHost.Run(2);
		Assert.Equal("5", lobby.whistleLabel.Text);
		Assert.Equal("Full", lobby.timeLabel.Text);
		// This call is expected to go past the cap: 5 + 7 = 12.
		BLUtility.addLife(7, true);
		EngineHost.Run(1);
		Assert.Equal("12", lobby.whistleLabel.Text);
	}

	[Fact]
	public void StagesWrapAndALockedStageOpensNothing()
	{
		LoginToLobby();
		Click(Find("singleButton"));
		EngineHost.Run(2);
		GameObject stage = Tagged("stageViewTag");
		Assert.Equal("stage1", In<UIImageButton>(stage, "stageButton").normalSprite);

		// From index 0, left wraps to 2. That stage is locked, so pressing it opens no level view
		// and the current stage stays 0.
		Click(stage.transform.Find("leftButton").gameObject);
		Assert.Equal(2, BLDataShare.Instance.tempStageIndex);
		Assert.Equal("stage_lock1", In<UIImageButton>(stage, "stageButton").normalSprite);
		Assert.Equal("3", In<UISprite>(stage, "stageNo").spriteName);
		Click(stage.transform.Find("stageButton").gameObject);
		EngineHost.Run(1);
		Assert.Null(Tagged("levelViewTag"));
		Assert.Equal(0, BLUtility.getCurrentStage());

		// Right from 2 wraps back to 0, and that stage opens the level view in place of the stage
		// view.
		Click(stage.transform.Find("rightButton").gameObject);
		Assert.Equal(0, BLDataShare.Instance.tempStageIndex);
		Click(stage.transform.Find("stageButton").gameObject);
		EngineHost.Run(2);
		Assert.NotNull(Tagged("levelViewTag"));
		Assert.Null(Tagged("stageViewTag"));
	}

	[Fact]
	public void LevelGridShowsRecordsPagesByDragAndOpensOnlyOpenLevels()
	{
		LoginToLobby();
		// Level 0 gets two stars, shown through lvStar1's sprite with lvStar2 hidden. Cells up to
		// index 2 are open, while cell 4 shows the locked sprite and no number.
		BLUtility.setStarNumOfLevel(0, 0, 2);
		BLUtility.unlockLevel(0, 2);
		BLUtility.showLevelView();
		EngineHost.Run(2);
		GameObject grid = Find("levelPanel");
		Assert.Equal("gk_1", In<UISprite>(grid, "0/lvSprite").spriteName);
		Assert.Equal("star_2", In<UISprite>(grid, "0/lvStar1").spriteName);
		Assert.False(grid.transform.Find("0/lvStar2").gameObject.activeSelf);
		Assert.Equal("2", In<UILabel>(grid, "2/lvNumber").text);
		Assert.Equal("gk_2", In<UISprite>(grid, "4/lvSprite").spriteName);
		Assert.False(grid.transform.Find("4/lvNumber").gameObject.activeSelf);
		Assert.Contains(In<UISprite>(grid, "1/lvSprite").spriteName, new[] { "gk_4", "gk_5" });

		// A left drag of 100 followed by release moves to page 1. The grid then slides for 40
		// frames to settle at an x of about -540.
		grid.SendMessage("OnDrag", new Vector2(-100, 0));
		grid.SendMessage("OnPress", false);
		Assert.Equal(1, BLLvShareData.curPage);
		EngineHost.Run(40);
		Assert.InRange(grid.transform.localPosition.x, -541f, -539f);

		// Pressing locked cell 4 leaves the level view open. Pressing open cell 2 swaps it for the
		// ready view and makes 2 the current level.
		grid.transform.Find("4").SendMessage("OnPress", false);
		EngineHost.Run(1);
		Assert.NotNull(Tagged("levelViewTag"));
		grid.transform.Find("2").SendMessage("OnPress", false);
		EngineHost.Run(2);
		Assert.Null(Tagged("levelViewTag"));
		Assert.NotNull(Tagged("readyViewTag"));
		Assert.Equal(2, BLUtility.getCurrentLevel(0));
	}

	[Fact]
	public void ReadyViewWithNoLivesOpensTheLivesView()
	{
		LoginToLobby();
		PlayerPrefs.SetInt("PREFS_WHISTLE_NUMBER", 0);
		EngineHost.Run(1);
		// The ready view is created by hand under Panel, and the wait lasts until its rank grid
		// has entries.
		GameObject ready = (GameObject)UnityEngine.Object.Instantiate(Scenes.ReadyView());
		ready.transform.parent = Find("Panel").transform;
		Until(() => ready.transform.Find("rankPanel/grid").childCount > 0);
		Assert.Equal("1-1", In<UILabel>(ready, "levelNo").text);
		Assert.True(ready.transform.Find("rankPanel").gameObject.activeSelf);

		// The first play click only hides the rank panel. The second, with no lives, opens the
		// lives view.
		Click(ready.transform.Find("playButton").gameObject);
		Assert.False(ready.transform.Find("rankPanel").gameObject.activeSelf);
		Click(ready.transform.Find("playButton").gameObject);
		EngineHost.Run(2);
		Assert.Null(Tagged("readyViewTag"));
		GameObject life = Tagged("lifeViewTag");
		Assert.Equal("nname", In<UISprite>(life, "title").spriteName);
		Assert.Equal("Ask friends", In<UISysFontLabel>(life, "connectButton/label").Text);
		Assert.True(life.transform.Find("timeLabel").gameObject.activeSelf);
	}

	[Fact]
	public void PopViewButtonsReachTheCallbackAndClose()
	{
		LoginToLobby();
		bool? answer = null;
		// The callback gets false from the no button and true from the yes button. Passing a
		// fourth argument, "OK", hides the no button, and either click closes the view.
		BLUtility.showPopView("Update", "New version", choice => answer = choice);
		EngineHost.Run(1);
		Assert.Equal("Update: New version", PopText());
		Click(EngineHost.Objects.Last(g => g.name == "noButton"));
		EngineHost.Run(1);
		Assert.False(answer);
		Assert.Null(PopText());

		BLUtility.showPopView("Sorry", "Send lives failed", choice => answer = choice, "OK");
		EngineHost.Run(1);
		Assert.False(EngineHost.Objects.Last(g => g.name == "noButton").activeSelf);
		Click(EngineHost.Objects.Last(g => g.name == "yesButton"));
		EngineHost.Run(1);
		Assert.True(answer);
		Assert.Null(PopText());
	}
}
