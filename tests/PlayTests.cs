/*
 * Plays stage-0 levels in the scene PlayTest lays out, and checks the judgment, the player, UI
 * labels, saved progress, lives and the server's recorded scores. Levels are picked by index: 0
 * starts in the guide, 2 has a direction guide with wind 2, 8 limits balls and misses, and 10 has
 * wind. Shots come either from Swipe followed by RunWithGround, or from Drop when a test needs the
 * exact placement that decides the score type.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests : PlayTest
{
	/// <summary>
	/// This is the path under which the UI prefab's Panel appears in a running level.
	/// </summary>
	const string Panel = "/UI Root (2D)/UI Camera/Anchor/Panel/";

	/// <summary>
	/// Two frames after the click let the guide state settle.
	/// </summary>
	void SkipGuide()
	{
		Click(Find(Panel + "Anchor BottomRight/SkipButton"));
		EngineHost.Run(2);
	}

	[Fact]
	public void StrengthLevelScoresMissesRunsOutOfTimeAndWins()
	{
		Play(0, 0);
		SkipGuide();
		Assert.Equal(BLGuideState.NotGuideMode, judgment.guideState);
		Assert.Equal("LEVEL 1-1", Find(Panel + "Anchor Bottom/BottomBar/LevelNum_Sys").GetComponent<UISysFontLabel>().Text);

		// A perfect-length swipe scores at least 10, fills the score slider, raises the energy and
		// starts the clock.
		Swipe(player.perfectSlideDist);
		RunWithGround(90);
		Assert.True(judgment.currentScore >= 10);
		Assert.True(Find(Panel + "Anchor Bottom/BottomBar/SlideScore").GetComponent<UISlider>().sliderValue > 0);
		Assert.True(judgment.energyOfCurrLevel > 0 || judgment.energyLevel > 1);
		Assert.True(judgment.surplusTime < 30);

		int score = judgment.currentScore;
		// A 150-length swipe misses, leaving NoneScore and the score unchanged.
		Swipe(150);
		RunWithGround(100);
		Assert.Equal(BLShootResult.NoneScore, judgment.shootResult);
		Assert.Equal(score, judgment.currentScore);

		// The test keeps shooting perfect swipes, 20 frames apart, until the level reports game
		// over.
		while (!judgment.isGameOver) { Swipe(player.perfectSlideDist); RunWithGround(20); }
		RunWithGround(150);
		GameObject win = EngineHost.Objects.Single(g => g.name == "winView(Clone)");
		// The star rule: 300 or more gives 3 stars, 200 or more gives 2, and less gives 1. For
		// example, 250 gives 2.
		int stars = judgment.currentScore >= 300 ? 3 : judgment.currentScore >= 200 ? 2 : 1;
		Assert.Equal(stars, judgment.starNum);
		// The layout creates FG under all three stars, so this count matches only once the win
		// view removes FG from the stars not earned.
		Assert.Equal(stars, Enumerable.Range(1, 3).Count(i => win.transform.Find("Star" + i + "/FG") != null));
		Assert.True(In<UISprite>(win, "NewRecord").enabled);
		Assert.Equal(judgment.currentScore, BLUtility.getHighScoreOfLevel(0, 0));
		Assert.Equal(stars, BLUtility.getStarNumOfLevel(0, 0));
		// Index 1 is the special level (shown as 1-S1), so winning 0 unlocks index 2.
		Assert.True(BLUtility.isLevelUnlocked(0, 2));
		Assert.Equal(1, PlayerPrefs.GetInt("PREFS_CB_APP_COUND"));
		// The test waits for the server to receive the score under this key, then compares it with
		// the final score.
		Until(() => server.Scores.ContainsKey((1000, "1001")));
		Assert.Equal(judgment.currentScore, server.Scores[(1000, "1001")]);

		// with the special levels bought, Next opens the special level after the won one
		PlayerPrefs.SetInt("PREFS_SPECIAL_ENABLE", 1);
		Click(win.transform.Find("Frame/Buttons/BLWBNext").gameObject);
		EngineHost.Run(2);
		Assert.Equal(1, judgment.level.littleLevel);
	}

	[Fact]
	public void DirectionLevelScoresWithThePerfectAngleInTheWind()
	{
		Play(0, 10);
		float wind = judgment.windForce.x;
		Assert.NotEqual(0, wind);
		// The label shows the wind's size with one decimal and M. For example, a wind of -2 reads
		// "2.0M".
		Assert.Equal(string.Format("{0:0.0}M", Mathf.Abs(wind)), Find(Panel + "Anchor Top/WindBar/WindNum_Sys").GetComponent<UISysFontLabel>().Text);

		Swipe(300, BLUtility.getPerfectSlideAngle(judgment.windForce.x));
		RunWithGround(100);
		Assert.NotEqual(BLShootResult.NoneScore, judgment.shootResult);
		Assert.True(judgment.currentScore > 0);

		int score = judgment.currentScore;
		// The perfect angle is mirrored and turned 30° further, so the shot misses.
		Swipe(300, -BLUtility.getPerfectSlideAngle(judgment.windForce.x) - 30);
		RunWithGround(100);
		Assert.Equal(BLShootResult.NoneScore, judgment.shootResult);
		Assert.Equal(score, judgment.currentScore);
	}

	[Fact]
	public void GuideShowsTheHandTriesAgainAfterAMissAndEndsAfterAScore()
	{
		Play(0, 0);
		Assert.Equal(BLGuideState.FingerMove, judgment.guideState);
		Assert.True(Find(Panel + "Hand").GetComponent<UISprite>().enabled);
		// During the guide the clock stays at 30 even after 50 frames.
		EngineHost.Run(50);
		Assert.Equal(30, judgment.surplusTime);

		// A miss moves the guide from PlayerTry to TryResult with "Unsuccessful", and a tap
		// returns it to FingerMove.
		Swipe(150);
		Assert.Equal(BLGuideState.PlayerTry, judgment.guideState);
		RunWithGround(100);
		Assert.Equal(BLGuideState.TryResult, judgment.guideState);
		Assert.Equal("Unsuccessful", Find(Panel + "GuideResultText/GuideTitle_Sys").GetComponent<UISysFontLabel>().Text);
		Tap();
		Assert.Equal(BLGuideState.FingerMove, judgment.guideState);

		Swipe(player.perfectSlideDist);
		RunWithGround(100);
		Assert.Equal("Congratulations", Find(Panel + "GuideResultText/GuideTitle_Sys").GetComponent<UISysFontLabel>().Text);
		// A scored guide shot adds nothing to the score; the tap after it ends the guide, and only
		// then does the clock run.
		Assert.Equal(0, judgment.currentScore);
		Tap();
		Assert.Equal(BLGuideState.NotGuideMode, judgment.guideState);
		EngineHost.Run(50);
		Assert.True(judgment.surplusTime < 30);
	}

	[Fact]
	public void SkipEndsTheDirectionGuide()
	{
		Play(0, 2);
		Assert.Equal(BLGuideMode.Direction, judgment.guideMode);
		Assert.Equal(2, judgment.windForce.x);
		SkipGuide();
		Assert.Equal(BLGuideState.NotGuideMode, judgment.guideState);
		Assert.False(Find(Panel + "Hand").GetComponent<UISprite>().enabled);
		// After skipping, a ball is prepared for shooting.
		Assert.NotNull(player.preparedBall);
	}

	[Fact]
	public void MissesEndTheLevelAndEndGameShowsTheOffersOfTheMode()
	{
		Play(0, 8);
		Assert.Equal(BLGameMode.LimitedBallAndMiss, judgment.level.gameMode);
		// Each of three misses lowers surplusMiss, to 2, then 1, then 0, and 20 more frames bring
		// up the extra-chance offer.
		for (int i = 3; i > 0; i--)
		{
			Swipe(150);
			RunWithGround(100);
			Assert.Equal(i - 1, judgment.surplusMiss);
		}
		RunWithGround(20);
		Assert.Equal("Extra chance: Get 5 more balls and 1 more miss to continue?", PopText());

		// Declining the offer shows the lose view. In this mode Get1 and Get3 are shown and Get2
		// is hidden, with Get3 placed at y = 20.
		Click(EngineHost.Objects.Last(g => g.name == "noButton"));
		EngineHost.Run(2);
		GameObject lose = EngineHost.Objects.Single(g => g.name == "loseView(Clone)");
		Assert.True(lose.transform.Find("Button/Get1").gameObject.activeSelf);
		Assert.False(lose.transform.Find("Button/Get2").gameObject.activeSelf);
		Assert.True(lose.transform.Find("Button/Get3").gameObject.activeSelf);
		Assert.Equal(20, lose.transform.Find("Button/Get3").localPosition.y);

		// End Game returns to the level view, and the level has cost one life, so 5 becomes 4.
		Click(lose.transform.Find("Frame/Buttons/BLLBEndGame").gameObject);
		Until(() => Tagged("levelViewTag") != null);
		Assert.Equal(4, PlayerPrefs.GetInt("PREFS_WHISTLE_NUMBER"));
	}

	[Fact]
	public void PauseResumesReplaysAndGoesToTheLobbyForALife()
	{
		Play(0, 1);
		Assert.Equal("LEVEL 1-S1", Find(Panel + "Anchor Bottom/BottomBar/LevelNum_Sys").GetComponent<UISysFontLabel>().Text);
		GameObject pauseButton = Find(Panel + "Anchor TopRight/PauseButton");
		Click(pauseButton);
		EngineHost.Run(1);
		Assert.True(judgment.isGamePaused);
		Assert.Equal("PAUSED", Find("pauseView(Clone)/PausedWord").GetComponent<UISysFontLabel>().Text);
		Click(Find("pauseView(Clone)/Buttons/Resume"));
		EngineHost.Run(1);
		Assert.False(judgment.isGamePaused);
		Assert.Equal(1, Time.timeScale);

		Swipe(player.perfectSlideDist);
		RunWithGround(60);
		Click(pauseButton);
		EngineHost.Run(1);
		// distances with a fraction read the same on a device that writes a decimal comma
		judgment.level.distList = "4.5,5";
		CultureInfo culture = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try { Click(Find("pauseView(Clone)/Buttons/Replay")); }
		finally { CultureInfo.CurrentCulture = culture; }
		Assert.Equal(4.5f, judgment.distArray[0]);
		EngineHost.Run(2);
		// A replay resets the score and the time to givenTime and costs a life, so 5 becomes 4.
		Assert.Equal(0, judgment.currentScore);
		Assert.Equal(judgment.level.givenTime, judgment.surplusTime);
		Assert.Equal(4, PlayerPrefs.GetInt("PREFS_WHISTLE_NUMBER"));

		// The replayed level is started with the tap button before pausing again. Leaving for the
		// main menu costs another life (3) and puts timeScale back to 1.
		Click(Find(Panel + "TapToStart/Button"));
		Click(Find(Panel + "Anchor TopRight/PauseButton"));
		EngineHost.Run(1);
		Click(Find("pauseView(Clone)/Buttons/MainMenu"));
		Until(() => Application.loadedLevelName == "Lobby" && Find("Init") != null);
		Assert.Equal(3, PlayerPrefs.GetInt("PREFS_WHISTLE_NUMBER"));
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void ScoringRules()
	{
		Play(0, 0);
		SkipGuide();
		// three perfect shots in a row make a combo, and the combo shot scores triple
		Drop(BLBallType.CommonBall, 0);
		Assert.Equal(BLShootResult.PerfectScore, judgment.shootResult);
		Assert.Equal(20, judgment.currentShootScore);
		Drop(BLBallType.CommonBall, 0);
		Drop(BLBallType.CommonBall, 0);
		Assert.True(judgment.isComboState);
		Assert.Equal(30, judgment.currentShootScore);
		Assert.Equal(70, judgment.currentScore);
		// the energy goes up a level, and back down when no score comes
		EngineHost.Run(2);
		// Energy level 2 shows the p2 icon.
		Assert.Equal(2, judgment.energyLevel);
		Assert.Equal("p2", Find(Panel + "Anchor Top/TopBar/PowerIcon").GetComponent<UISprite>().spriteName);
		// a double ball doubles a common score, which ends the combo
		int baseScore = BLUtility.baseScoreOfELevel[judgment.energyLevel - 1];
		// Offset 0.15 gives a common score, which the double ball doubles.
		Drop(BLBallType.DoubleBall, 0.15f);
		Assert.Equal(BLShootResult.CommonScore, judgment.shootResult);
		Assert.Equal(2 * baseScore, judgment.currentShootScore);
		Assert.False(judgment.isComboState);
		// A thousand frames without a score bring the energy back to level 1.
		EngineHost.Run(1000);
		Assert.Equal(1, judgment.energyLevel);
		// a death ball that misses ends the level
		Assert.False(judgment.isGameOver);
		// The death ball at offset 1.0 misses. Drop sends no ground collision, so the test sends
		// one itself to end the level.
		BLBallHandle death = Drop(BLBallType.DeathBall, 1.0f);
		death.SendMessage("OnCollisionEnter", new Collision(Find("/Ground")));
		EngineHost.Run(3);
		Assert.True(judgment.hasColorBallNotScore);
		Assert.True(judgment.isGameOver);
	}

	[Fact]
	public void TestPhysicBallFiresABallUpOnN()
	{
		LoginToLobby();
		GameObject ball = new GameObject("Ball");
		ball.AddComponent<Rigidbody>();
		GameObject test = new GameObject("Test");
		test.SetActive(false);
		// The field is set while Test is inactive so that the ball is in place when TestPhysicBall
		// starts.
		test.AddComponent<TestPhysicBall>().ball = ball.transform;
		test.SetActive(true);
		EngineHost.Run(2);
		EngineHost.PressButton("N");
		EngineHost.Run(2);
		Transform fired = EngineHost.Objects.Single(g => g.name == "Ball(Clone)").transform;
		float start = fired.position.y;
		// Pressing N fires a clone upward at between 9 and 9.81.
		Assert.InRange(fired.rigidbody.velocity.y, 9f, 9.81f);
		EngineHost.Run(50);
		// The 4.91 bound matches v²/(2·9.81) = 4.905, the highest a ball launched at 9.81 climbs
		// under Unity's default gravity.
		Assert.InRange(fired.position.y - start, 4.5f, 4.91f);
	}
}
