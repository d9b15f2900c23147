/*
 * Drives the in-game HUD from the shared BLJudgment and BLPlayerShoot state. Start finds every
 * widget by absolute scene path, destroys the counters and indicators that the level's game mode
 * and operate mode do not use, and nulls their fields so per-frame code can skip them. Each frame
 * Update copies score, counters, power, slide distance and wind into labels, sliders and sprites,
 * paired as a bitmap UILabel and a UISysFontLabel. It also runs the tutorial as a state machine
 * kept in judgment.guideState, moving FingerMove → PlayerTry → TryResult, then either back to
 * FingerMove or on to NotGuideMode. Several one-shot flags and values are written back into
 * judgment: needResetUI, hasScorePopup, sliderValue, energyLevelLast, guideState and isSkipGuide.
 */
using UnityEngine;
using System;

public class BLUIUpdate : MonoBehaviour
{
	
#region ui
	
	/// <summary>
	/// Played on the score slider's AudioSource whenever the reached star count changes, with the
	/// pitch raised for each higher star.
	/// </summary>
	public AudioClip starLevelSound;
	//新增:2014.8.1

	/// <summary>
	/// for score
	/// </summary>
	private BLJudgment judgment;
	/// <summary>
	/// Supplies slideDist, perfectSlideDist and hasShoot, and is asked to prepare a normal or guide
	/// ball as the tutorial moves on.
	/// </summary>
	private BLPlayerShoot playerShoot;
	
	/// <summary>
	/// for top correlated component
	/// </summary>
	private UISprite powerIcon;
	private UISlider powerBar;
	private UIFilledSprite powerForeground;
	private UILabel scoreLabel;
	//scoreLabel->scoreLabel_sys.Text
	private UISysFontLabel scoreLabel_sys;
	
	/// <summary>
	/// Nulled in Start, together with its _sys twin, when the game mode has no time limit; the same
	/// holds for the ball and miss labels below. Update tests the _sys field before writing either
	/// label.
	/// </summary>
	private UILabel timeNumLabel;
	//timeNumLabel->timeNumLabel_sys.Text
	private UISysFontLabel timeNumLabel_sys;
	
	private UILabel ballNumLabel;
	//BallNumLabel->ballNumLabel_sys.Text
	private UISysFontLabel ballNumLabel_sys;
	
	private UILabel missNumLabel;
	//missNumLabel->missNumLabel_sys.Text
	private UISysFontLabel missNumLabel_sys;
	
	//only 时间+计时
	private Vector3 limitTimeTimeIconPos;
	private Vector3 limitTimeBallIconPos;
	//only 个数+限时
	private Vector3 limitBallTimeIconPos;
	private Vector3 limitBallBallIconPos;
	private Vector3 limitBothTimeIconPos;
	private Vector3 limitBothBallIconPos;
	
	/// <summary>
	/// for bottom correlated component
	/// </summary>
	private GameObject forceIndicatorGO;
	private UISlider sliderBar;
	private UISprite indicator;
	private UIFilledSprite sliderForeground;
	
	/// <summary>
	/// for center correlated component
	/// </summary>
	private GameObject windIconGO;
	private UISprite windFan;
	private UISprite windIcon;
	private UILabel windNum;
	//windNum->windNum_sys.Text
	private UISysFontLabel windNum_sys;
	
	/// <summary>
	/// for right correlated component
	/// </summary>
	private UILabel levelNum;
	//levelNum->levelNum_sys.Text
	private UISysFontLabel levelNum_sys;
	
	private UILabel oneStarNum;
	//oneStarNum->oneStarNum_sys.Text
	private UISysFontLabel oneStarNum_sys;
	
	private UILabel twoStarNum;
	//twoStarNum->twoStarNum_sys.Text
	private UISysFontLabel twoStarNum_sys;
	
	private UILabel threeStarNum;
	//threeStarNum->threeStarNum_sys.Text
	private UISysFontLabel threeStarNum_sys;
	
	private UISlider scoreSlider;
	
	private Color whiteColor = new Color (1.0f, 1.0f, 1.0f); //White
	private Color oneStarColor = new Color (228.0f / 255.0f, 1.0f, 125.0f / 255.0f); //Green一星
	private Color twoStarColor = new Color (251.0f / 255.0f, 222.0f / 255.0f, 96.0f / 255.0f); //Yellow二星
	private Color threeStarColor = new Color (249.0f / 255.0f, 123 / 255.0f, 33 / 255.0f); //Orange三星
	
	/// <summary>
	/// Number of star thresholds the current score has reached, 0 to 3. starLevelLast holds the
	/// previous frame's value so the star sound plays only on a change; both start at 0, so no
	/// sound plays while the score is below one star.
	/// </summary>
	private int starLevel = 0;
	private int starLevelLast = 0;
	
	/// <summary>
	/// for +X correlated component
	/// </summary>
	private UILabel sportiveScore;
	//sportiveScore->sportiveScore_sys.Text
	private UISysFontLabel sportiveScore_sys;
	/// <summary>
	/// Alpha of the "+X" popup and the perfect-shot sprite. It is reset to 1 on each popup and
	/// drops by 1.5 per second, so a popup lasts about 1 / 1.5 ≈ 0.67 s.
	/// </summary>
	private float sportiveScoreAlpha = 1.0f;
	private UISprite nothingSprite;
	
	private Transform hand;
	private UISprite handSprite;
	/// <summary>
	/// Loop start for the tutorial hand. It is captured after the Direction-mode shift in Start, so
	/// each animation cycle restarts from the shifted spot.
	/// </summary>
	private Vector3 startLocalPos;
	
	private Transform guideText;
	private UILabel guideTitleLabel;
	//guideTitleLabel->guideTitleLabel_sys.Text
	private UISysFontLabel guideTitleLabel_sys;
	private UILabel guideTextLabel;
	//guideTextLabel->guideTextLabel_sys.Text
	private UISysFontLabel guideTextLabel_sys;
	
	private Transform guideResultText;
	private UILabel guideResultTitleLabel;
	//guideResultTitleLabel -> guideResultTitle_sys.Text
	private UISysFontLabel guideResultTitle_sys;
	private UILabel guideResultTextLabel;
	//guideResultTextLabel->guideResultText_sys.Text
	private UISysFontLabel guideResultText_sys;
	/// <summary>
	/// Outcome of the last tutorial shot, set in PlayerTry and read in TryResult to choose between
	/// continuing and retrying.
	/// </summary>
	private bool trySuccess = false;
	
	//大图标
	private UISprite head;
	private UITexture headFB;
#endregion ui
	
#region front button
	private Transform pauseButton;
	
	private Transform skipButton;
	//newadd:2014.12.31
	//以便做如同text2d的效果
	private UIImageButton skipButtonImage;
		
	/// <summary>
	/// Makes the skip handling in GuideUpdate run at most once, even though judgment.isSkipGuide
	/// stays true afterwards.
	/// </summary>
	private bool hasHandleSkip = false;
#endregion 
	
#region function
	void Start ()
	{		
		//任务级
		//已经可以正确地读取Score3
		judgment = GameObject.Find ("/Judgment").GetComponent<BLJudgment> ();
		playerShoot = GameObject.Find ("/Player").GetComponent<BLPlayerShoot> ();
		
		//Power
		powerIcon = GameObject.Find ("/UI Root (2D)/UI Camera/Anchor/Panel/Anchor Top/TopBar/PowerIcon").GetComponent<UISprite> ();
		powerBar = GameObject.Find ("/UI Root (2D)/UI Camera/Anchor/Panel/Anchor Top/TopBar/PowerBar").GetComponent<UISlider> ();
		powerForeground = powerBar.foreground.GetComponent<UIFilledSprite> ();
		
		scoreLabel =  GameObject.Find ("/UI Root (2D)/UI Camera/Anchor/Panel/Anchor Top/TopBar/Score").GetComponent<UILabel> ();
		scoreLabel_sys= GameObject.Find ("/UI Root (2D)/UI Camera/Anchor/Panel/Anchor Top/TopBar/Score_Sys").GetComponent<UISysFontLabel> ();
		// Only in the OS X editor does the bitmap score label stay visible. Elsewhere only the
		// sys-font label shows, although Update keeps writing both.
		if (Application.platform!=RuntimePlatform.OSXEditor)
		{
			scoreLabel.enabled=false ;
		}
		GameObject timeIcon = GameObject.Find ("/UI Root (2D)/UI Camera/Anchor/Panel/Anchor Top/TopBar/Time");
		GameObject ballIcon = GameObject.Find ("/UI Root (2D)/UI Camera/Anchor/Panel/Anchor Top/TopBar/Ball");
		GameObject missIcon = GameObject.Find ("/UI Root (2D)/UI Camera/Anchor/Panel/Anchor Top/TopBar/Miss");
		
		timeNumLabel = GameObject.Find ("/UI Root (2D)/UI Camera/Anchor/Panel/Anchor Top/TopBar/Time/TimeNum").GetComponent<UILabel> ();
		ballNumLabel = GameObject.Find ("/UI Root (2D)/UI Camera/Anchor/Panel/Anchor Top/TopBar/Ball/BallNum").GetComponent<UILabel> ();
		missNumLabel = GameObject.Find ("/UI Root (2D)/UI Camera/Anchor/Panel/Anchor Top/TopBar/Miss/MissNum").GetComponent<UILabel> ();
		
		timeNumLabel_sys=GameObject.Find ("/UI Root (2D)/UI Camera/Anchor/Panel/Anchor Top/TopBar/Time/TimeNum_Sys").GetComponent<UISysFontLabel> ();
		ballNumLabel_sys=GameObject.Find ("/UI Root (2D)/UI Camera/Anchor/Panel/Anchor Top/TopBar/Ball/BallNum_Sys").GetComponent<UISysFontLabel> ();
		missNumLabel_sys=GameObject.Find ("/UI Root (2D)/UI Camera/Anchor/Panel/Anchor Top/TopBar/Miss/MissNum_Sys").GetComponent<UISysFontLabel> ();
		
		// The "{0:0.0}" format gives one decimal place, so a given time of 30 is shown as "30.0";
		// string.Empty + turns the counts into strings.
		timeNumLabel .text = string.Empty + string.Format ("{0:0.0}", judgment.level.givenTime);
		ballNumLabel .text = string.Empty + judgment.level.ballNum;
		missNumLabel .text = string.Empty + judgment.level.missNum;
		
		timeNumLabel_sys .Text   = string.Empty + string.Format ("{0:0.0}", judgment.level.givenTime);
		ballNumLabel_sys .Text   = string.Empty + judgment.level.ballNum;
		missNumLabel_sys .Text   = string.Empty + judgment.level.missNum;
		
		// The bitmap counter labels are hidden but still referenced, so Update writes their text
		// along with the visible sys-font labels.
		timeNumLabel.enabled     =false ;
		ballNumLabel.enabled     =false ;
		missNumLabel.enabled     =false ;
		
		// Each game mode keeps only its own counters. LimitedTime and LimitedTimeAndMiss move the
		// time icon into the ball icon's slot, 20 units further left. LimitedTimeAndBall keeps
		// time and ball. Modes not listed here keep all three counters.
		if (judgment.level.gameMode == BLGameMode.LimitedTime) {
			
			// The ball icon's position is read before it is destroyed so the time icon can take
			// its place.
			Vector3 pos = ballIcon.transform.localPosition;
			
			GameObject.Destroy (ballIcon);
			pos.x -= 20f;
			timeIcon.transform.localPosition = pos;
			
			ballNumLabel = null;
			ballNumLabel_sys=null ;
			GameObject.Destroy (missIcon);
			missNumLabel = null; 
			missNumLabel_sys=null ;
			
		} else if (judgment.level.gameMode == BLGameMode.LimitedBall) {
			
			GameObject.Destroy (timeIcon);
			timeNumLabel = null; 
			timeNumLabel_sys=null ;
			GameObject.Destroy (missIcon);
			missNumLabel = null; 
			missNumLabel_sys=null ;
			
		} else if (judgment.level.gameMode == BLGameMode.LimitedTimeAndBall) {
			
			GameObject.Destroy (missIcon);
			missNumLabel = null;
			missNumLabel_sys=null ;
			
		} else if (judgment.level.gameMode == BLGameMode.LimitedTimeAndMiss) {
			
			Vector3 pos = ballIcon.transform.localPosition;
			
			GameObject.Destroy (ballIcon);
			pos.x -= 20f;
			timeIcon.transform.localPosition = pos;
			
			ballNumLabel = null; 
			ballNumLabel_sys=null ;
		} else if (judgment.level.gameMode == BLGameMode.LimitedBallAndMiss) {
			
			GameObject.Destroy (timeIcon);
			timeNumLabel = null; 
			timeNumLabel_sys=null ;
		}
		
		//Force
		forceIndicatorGO = GameObject.Find ("/UI Root (2D)/UI Camera/Anchor/Panel/Anchor BottomLeft/ForceIndicator");
		sliderBar = GameObject.Find ("/UI Root (2D)/UI Camera/Anchor/Panel/Anchor BottomLeft/ForceIndicator/SlideDist").GetComponent<UISlider> ();
		indicator = GameObject.Find ("/UI Root (2D)/UI Camera/Anchor/Panel/Anchor BottomLeft/ForceIndicator/Indicator").GetComponent<UISprite> ();
		sliderForeground = sliderBar.foreground.GetComponent<UIFilledSprite> ();
			
		// The force indicator is kept only in Strength operate mode. SliderUpdate returns early
		// once this field is null.
		if (judgment.level.operateMode != BLOperateMode.Strength) {
			GameObject.Destroy (forceIndicatorGO);
			forceIndicatorGO = null;
		}
		
		//Wind
		windIconGO = GameObject.Find ("/UI Root (2D)/UI Camera/Anchor/Panel/Anchor Top/WindBar");
		windFan = GameObject.Find ("/UI Root (2D)/UI Camera/Anchor/Panel/Anchor Top/WindBar/WindFan").GetComponent<UISprite> ();
		windIcon = GameObject.Find ("/UI Root (2D)/UI Camera/Anchor/Panel/Anchor Top/WindBar/WindIcon").GetComponent<UISprite> ();
		windNum = GameObject.Find ("/UI Root (2D)/UI Camera/Anchor/Panel/Anchor Top/WindBar/WindNum").GetComponent<UILabel> ();
		windNum_sys = GameObject.Find ("/UI Root (2D)/UI Camera/Anchor/Panel/Anchor Top/WindBar/WindNum_Sys").GetComponent<UISysFontLabel> ();
		windNum.enabled = false;
		// The wind bar is kept only in Direction operate mode, and WindIndicatorUpdate is skipped
		// otherwise.
		if (judgment.level.operateMode != BLOperateMode.Direction) {
			GameObject.Destroy (windIconGO);
			windIconGO = null;
		}
		
		//Level	
		levelNum = GameObject.Find ("/UI Root (2D)/UI Camera/Anchor/Panel/Anchor Bottom/BottomBar/LevelNum").GetComponent<UILabel> ();
		levelNum_sys = GameObject.Find ("/UI Root (2D)/UI Camera/Anchor/Panel/Anchor Bottom/BottomBar/LevelNum_Sys").GetComponent<UISysFontLabel> ();
		String levelName = String.Empty;
		// Even littleLevel values are numbered stages and odd ones are "S" stages, using integer
		// division. With bigLevel 0: littleLevel 0 → "LEVEL 1-1", 1 → "LEVEL 1-S1", 2 → "LEVEL
		// 1-2", 3 → "LEVEL 1-S2".
		if(judgment.level.littleLevel%2==0)
		{
			levelName="LEVEL "+(judgment.level.bigLevel+1)+"-"+((judgment.level.littleLevel+2)/2);
		}
		else
		{
			levelName="LEVEL "+(judgment.level.bigLevel+1)+"-S"+((judgment.level.littleLevel+1)/2);
		}
		levelNum.text=levelName;
		levelNum_sys.Text=levelName;
		
		levelNum.enabled = false ;
		
		//Score
		oneStarNum = GameObject.Find ("/UI Root (2D)/UI Camera/Anchor/Panel/Anchor Bottom/BottomBar/OneStarNum").GetComponent<UILabel> ();
		twoStarNum = GameObject.Find ("/UI Root (2D)/UI Camera/Anchor/Panel/Anchor Bottom/BottomBar/TwoStarNum").GetComponent<UILabel> ();
		threeStarNum = GameObject.Find ("/UI Root (2D)/UI Camera/Anchor/Panel/Anchor Bottom/BottomBar/ThreeStarNum").GetComponent<UILabel> ();
		
		oneStarNum_sys=GameObject.Find ("/UI Root (2D)/UI Camera/Anchor/Panel/Anchor Bottom/BottomBar/OneStarNum_Sys").GetComponent<UISysFontLabel> ();
		twoStarNum_sys=GameObject.Find ("/UI Root (2D)/UI Camera/Anchor/Panel/Anchor Bottom/BottomBar/TwoStarNum_Sys").GetComponent<UISysFontLabel> ();
		threeStarNum_sys=GameObject.Find ("/UI Root (2D)/UI Camera/Anchor/Panel/Anchor Bottom/BottomBar/ThreeStarNum_Sys").GetComponent<UISysFontLabel> ();
		
		
		// The three star thresholds shown here are the same values ScoreSliderUpdate uses to split
		// the score bar.
		oneStarNum.text = string.Empty + judgment.level.oneStarScore;
		twoStarNum.text = string.Empty + judgment.level.twoStarScore;
		threeStarNum.text =  string.Empty + judgment.level.threeStarScore;
		
		oneStarNum_sys.Text = string.Empty + judgment.level.oneStarScore;
		twoStarNum_sys.Text = string.Empty + judgment.level.twoStarScore;
		threeStarNum_sys.Text =  string.Empty + judgment.level.threeStarScore;
		
		oneStarNum.enabled   =false ;
		twoStarNum.enabled   =false ;
		threeStarNum.enabled =false ;
		
		scoreSlider = GameObject.Find ("/UI Root (2D)/UI Camera/Anchor/Panel/Anchor Bottom/BottomBar/SlideScore").GetComponent<UISlider> ();
		
		sportiveScore = GameObject.Find ("/UI Root (2D)/UI Camera/Anchor/Panel/PerScore").GetComponent<UILabel> ();
		sportiveScore.enabled=false ;
		sportiveScore_sys=GameObject.Find ("/UI Root (2D)/UI Camera/Anchor/Panel/PerScore_Sys").GetComponent<UISysFontLabel> ();
		sportiveScore_sys.enabled=false ;
		
		nothingSprite = GameObject.Find ("/UI Root (2D)/UI Camera/Anchor/Panel/Nothing").GetComponent<UISprite>();
		// Appends the shared suffix to the sprite name. The skip button's normal, pressed and
		// background sprites get the same suffix below.
		nothingSprite.spriteName+=BLDataShare.Instance.suffix;
		nothingSprite.enabled=false ;
		
		hand = GameObject.Find ("/UI Root (2D)/UI Camera/Anchor/Panel/Hand").transform;
		handSprite = hand.GetComponent<UISprite> ();
		
		// In guide mode the hand stays visible. A Direction guide moves it to x = -180, keeping y
		// and z; a Strength guide leaves it where the scene placed it. Outside guide mode the hand
		// is hidden.
		if (judgment.guideState != BLGuideState.NotGuideMode) {
			if (judgment.guideMode == BLGuideMode.Strength) {
			} else if (judgment.guideMode == BLGuideMode.Direction) {
				Vector3 handPos = hand.localPosition;
				hand.localPosition = new Vector3 (-180f, handPos.y, handPos.z);
			}
		} else {
			handSprite.enabled = false;
		}
		startLocalPos = hand.localPosition;

		guideText = GameObject.Find ("/UI Root (2D)/UI Camera/Anchor/Panel/GuideText").transform;
		guideTitleLabel = GameObject.Find ("/UI Root (2D)/UI Camera/Anchor/Panel/GuideText/GuideTitle").GetComponent<UILabel> ();
		guideTextLabel = GameObject.Find ("/UI Root (2D)/UI Camera/Anchor/Panel/GuideText/GuideText").GetComponent<UILabel> ();
		
		guideTitleLabel_sys = GameObject.Find ("/UI Root (2D)/UI Camera/Anchor/Panel/GuideText/GuideTitle_Sys").GetComponent<UISysFontLabel> ();
		guideTextLabel_sys  = GameObject.Find ("/UI Root (2D)/UI Camera/Anchor/Panel/GuideText/GuideText_Sys").GetComponent<UISysFontLabel> ();
		
		// Only the sys-font title is localized here. The body text stays empty until SetGuideText
		// fills it.
		guideTitleLabel_sys.Text = Localization.instance.Get ("Training");
		guideTextLabel_sys.Text  = string.Empty;
		
		guideTitleLabel.enabled  =false ;
		guideTextLabel.enabled   =false ;
		
		guideResultText = GameObject.Find ("/UI Root (2D)/UI Camera/Anchor/Panel/GuideResultText").transform;
		guideResultTitleLabel = GameObject.Find ("/UI Root (2D)/UI Camera/Anchor/Panel/GuideResultText/GuideTitle").GetComponent<UILabel> ();
		guideResultTextLabel = GameObject.Find ("/UI Root (2D)/UI Camera/Anchor/Panel/GuideResultText/GuideText").GetComponent<UILabel> ();
		
		guideResultTitle_sys = GameObject.Find ("/UI Root (2D)/UI Camera/Anchor/Panel/GuideResultText/GuideTitle_Sys").GetComponent<UISysFontLabel> ();
		guideResultText_sys  = GameObject.Find ("/UI Root (2D)/UI Camera/Anchor/Panel/GuideResultText/GuideText_Sys").GetComponent<UISysFontLabel> ();
			
		
		guideResultTitleLabel.enabled=false ;
		guideResultTextLabel.enabled =false ;
		
		// Guide panels are hidden by adding 1000 to x and shown by subtracting 1000. Every show
		// must be paired with a hide, or the panel drifts 1000 units from its place.
		Vector3 guidePos = guideText.localPosition;
		//hide it when start
		guidePos.x += 1000f;
		guideText.localPosition = guidePos;
		
		Vector3 resultPos = guideResultText.localPosition;
		resultPos.x += 1000f;
		guideResultText.localPosition = resultPos;

		pauseButton = GameObject.Find ("/UI Root (2D)/UI Camera/Anchor/Panel/Anchor TopRight/PauseButton").transform;
		skipButton = GameObject.Find ("/UI Root (2D)/UI Camera/Anchor/Panel/Anchor BottomRight/SkipButton").transform;
		skipButtonImage= skipButton.GetComponent<UIImageButton>();
		skipButtonImage.normalSprite
		                +=BLDataShare.Instance.suffix;
		skipButtonImage.pressedSprite
						+=BLDataShare.Instance.suffix;
		//newmodify:2014.12.30
		//此为UIImageButton的实例，有normalSprite，有pressedSprite....
		skipButton.Find("Background").GetComponent<UISprite>().spriteName+=BLDataShare.Instance.suffix;
		// This call needs pauseButton and skipButton already assigned, because SetGuideText moves
		// them.
		SetGuideText ();
		
		//newadd.2014.12.24
		head = GameObject.Find ("/UI Root (2D)/UI Camera/Anchor/Panel/Anchor Top/TopBar/Head").GetComponent<UISprite> ();
		headFB = GameObject.Find ("/UI Root (2D)/UI Camera/Anchor/Panel/Anchor Top/TopBar/HeadFB").GetComponent<UITexture> ();
		// A shared avatar texture, when present, replaces the default head sprite; otherwise the
		// texture widget is hidden.
		if (BLDataShare.Instance.avatarTex != null) {
			headFB.mainTexture = BLDataShare.Instance.avatarTex;
			head.enabled = false;
		} else {
			headFB.enabled = false;
		}
	}
	
	/// <summary>
	/// Acts only in the FingerMove state. It fills the body text for the guide mode, slides the
	/// guide panel in, shows the hand, and mirrors the pause and skip buttons across x (x → -x).
	/// Leaving the guide mirrors them again, which restores their positions.
	/// </summary>
	public void SetGuideText ()
	{
		if (judgment.guideState == BLGuideState.FingerMove) {
			//屏幕向上滑动
			if (judgment.guideMode == BLGuideMode.Strength) {
				guideTextLabel.text = Localization.instance.Get ("To shoot the ball, swipe your finger up");
				guideTextLabel_sys.Text= Localization.instance.Get("To shoot the ball, swipe your finger up");
			} else if (judgment.guideMode == BLGuideMode.Direction) {
				guideTextLabel.text = Localization.instance.Get ("Slide the screen to shoot according to the wind power");
				guideTextLabel_sys.Text= Localization.instance.Get("Slide the screen to shoot according to the wind power");
			}
			Vector3 guidePos = guideText.localPosition;
			//show it when start the guide
			guidePos.x -= 1000f;
			guideText.localPosition = guidePos;
			
			handSprite.enabled = true;
			
			// Mirrors the button to the opposite side by negating x, keeping y and z.
			Vector3 pausePos = pauseButton.localPosition;
			pauseButton.localPosition = new Vector3 (-pausePos.x, pausePos.y, pausePos.z);
			
			Vector3 skipPos = skipButton.localPosition;
			skipButton.localPosition = new Vector3 (-skipPos.x, skipPos.y, skipPos.z);
		}
	}
	
	//帮助用户更新UITEXT，要通过横竖模式
	private void ResetUI ()
	{
		// Rebuilds the same level name as Start; it runs only when judgment raises needResetUI.
		String levelName = String.Empty;
		if(judgment.level.littleLevel%2==0)
		{
			levelName="LEVEL "+(judgment.level.bigLevel+1)+"-"+((judgment.level.littleLevel+2)/2);
		}
		else
		{
			levelName="LEVEL "+(judgment.level.bigLevel+1)+"-S"+((judgment.level.littleLevel+1)/2);
		}
		levelNum.text=levelName;
		levelNum_sys.Text=levelName;
		
	}
	
	/// <summary>
	/// Runs once per frame: the pause button, wind, a pending reset, power, score and counters,
	/// then the force slider, score bar, popup and tutorial, in that order.
	/// </summary>
	void Update ()
	{
		// The pause button is hidden while judgment reports game over and shown again otherwise.
		if (judgment.isGameOver){
			pauseButton.gameObject.SetActive(false);
		}
		else{
			pauseButton.gameObject.SetActive(true);
		}

		WindIndicatorUpdate ();
		
		// A one-shot request from judgment. The flag is cleared here so ResetUI runs once per
		// request.
		if (judgment.needResetUI) {
			judgment.needResetUI = false;
			ResetUI ();
		}

		PowerUpdate ();
		
		scoreLabel.text = string.Empty + judgment.currentScore ;
		scoreLabel_sys.Text = string.Empty + judgment.currentScore ;
		scoreLabel_sys.MakePixelPerfect();
		scoreLabel_sys.Update();
		//newadd:2014.9.4
		if (timeNumLabel_sys)
		{
			timeNumLabel.text = string.Empty + string.Format ("{0:0.0}", judgment.surplusTime);
			timeNumLabel_sys.Text = string.Empty + string.Format ("{0:0.0}", judgment.surplusTime);
			timeNumLabel_sys.MakePixelPerfect();
			timeNumLabel_sys.Update();
		}
		if (ballNumLabel_sys) 
		{
			ballNumLabel.text = string.Empty + judgment.surplusBall;
			ballNumLabel_sys.Text = string.Empty + judgment.surplusBall;
			ballNumLabel_sys.MakePixelPerfect();
			ballNumLabel_sys.Update();
		}
		if (missNumLabel_sys) {
			missNumLabel.text = string.Empty + judgment.surplusMiss;
			missNumLabel_sys.Text = string.Empty + judgment.surplusMiss;
			// The miss counter turns red once no misses remain, that is at zero or below, and is
			// white otherwise.
			if (judgment.surplusMiss <= 0)
				missNumLabel_sys.color = new Color (1.0f, 0f, 0f, 1.0f);
			else
				missNumLabel_sys.color = new Color (1.0f, 1.0f, 1.0f, 1.0f);
			missNumLabel_sys.MakePixelPerfect();
			missNumLabel_sys.Update();
		}
		SliderUpdate ();
		ScoreSliderUpdate ();
		SportiveScoreUpdate ();
		GuideUpdate ();
	}

	/// <summary>
	/// Drives the tutorial from judgment.guideState. Each state waits for a condition, changes the
	/// visible widgets, and moves to the next state. A skip request overrides every state once.
	/// </summary>
	private void GuideUpdate ()
	{
		if (judgment.guideState == BLGuideState.NotGuideMode)
			return;
		
		// Skipping ends the guide, mirrors the buttons back and hides the hand. A panel counts as
		// shown while its x is below 500, and only shown panels get the +1000 hide: a panel at x 0
		// goes to 1000, while one already at 1000 is left alone. The balls are then cleared and a
		// normal ball is prepared.
		if (!hasHandleSkip && judgment.isSkipGuide) {
			hasHandleSkip = true;
			
			judgment.guideState = BLGuideState.NotGuideMode;
			
			Vector3 pausePos = pauseButton.localPosition;
			pauseButton.localPosition = new Vector3 (-pausePos.x, pausePos.y, pausePos.z);
			
			Vector3 skipPos = skipButton.localPosition;
			skipButton.localPosition = new Vector3 (-skipPos.x, skipPos.y, skipPos.z);
			
			handSprite.enabled = false;
			
			Vector3 guidePos = guideText.localPosition;
			if (guidePos.x < 500f) {
				guidePos.x += 1000f;
			}
			guideText.localPosition = guidePos;
			
			Vector3 resultPos = guideResultText.localPosition;
			if (resultPos.x < 500f) {
				resultPos.x += 1000f;
			}
			guideResultText.localPosition = resultPos;
			
			judgment.ClearBall ();
			playerShoot.PrepareBall ();
			
			return;
		}
		
		switch (judgment.guideState) {
		case BLGuideState.FingerMove:
			if (judgment.guideMode == BLGuideMode.Strength) {
				Vector3 handPos = hand.localPosition;
				// The hand rises 360 units per second. Above y = 0 its alpha falls 4 per second,
				// so it fades in about 0.25 s. Once alpha goes below zero, the hand jumps back to
				// startLocalPos and becomes opaque white, which loops the swipe.
				handPos.y += Time.deltaTime * 360f;
				if (handPos.y > 0f) {
					Color handColor = handSprite.color;
					handColor.a -= Time.deltaTime * 4;
					handSprite.color = handColor;
					if (handSprite.color.a < 0f) {
						handPos = startLocalPos;
						handSprite.color = Color.white;
					}
				} 
				hand.localPosition = handPos;
			} else if (judgment.guideMode == BLGuideMode.Direction) {
				Vector3 handPos = hand.localPosition;
				// In Direction mode the hand also drifts right at 180 units per second, so the
				// swipe runs diagonally.
				handPos.x += Time.deltaTime * 180f;
				handPos.y += Time.deltaTime * 360f;
				if (handPos.y > 0f) {
					Color handColor = handSprite.color;
					handColor.a -= Time.deltaTime * 4;
					handSprite.color = handColor;
					if (handSprite.color.a < 0f) {
						handPos = startLocalPos;
						handSprite.color = Color.white;
					}
				} 
				hand.localPosition = handPos;
			}
			
			// The first shot ends the prompt: the text and hand are hidden and the guide waits for
			// the shot's result.
			if (playerShoot.hasShoot) {
				Vector3 guidePos = guideText.localPosition;
				guidePos.x += 1000f;
				guideText.localPosition = guidePos;
				
				handSprite.enabled = false;
				
				judgment.guideState = BLGuideState.PlayerTry;
			}
			break;
		case BLGuideState.PlayerTry:
			// Waits until the shot has reached OverResult. Then it shows the result panel and
			// records whether the try scored. NoneScore means failure; any other result counts as
			// success.
			if (playerShoot.hasShoot && judgment.shootState == BLShootState.OverResult) {
				Vector3 resultPos = guideResultText.localPosition;
				resultPos.x -= 1000f;
				guideResultText.localPosition = resultPos;
				
				// The bitmap labels get fixed English text, while the sys-font labels get
				// localized strings.
				UILabel resultTitleLabel = guideResultText.Find ("GuideTitle").GetComponent<UILabel> ();
				UILabel resultTextLabel = guideResultText.Find ("GuideText").GetComponent<UILabel> ();
				
				if (judgment.shootResult == BLShootResult.NoneScore) {
					resultTitleLabel.text = "Unsuccesful!";
					resultTextLabel.text = "Tap screen to try again!";
					
					guideResultTitle_sys .Text=Localization.instance.Get("Unsuccessful");
					guideResultText_sys  .Text=Localization.instance.Get("Tap screen to try again");
					trySuccess = false;
				} else {
					resultTitleLabel.text = "Congratulations!";
					resultTextLabel.text = "Tap screen to continue!";
					guideResultTitle_sys .Text=Localization.instance.Get("Congratulations");
					guideResultText_sys  .Text=Localization.instance.Get("Tap screen to continue");
					
					trySuccess = true;
				}
				judgment.guideState = BLGuideState.TryResult;
			}
			break;
		case BLGuideState.TryResult:
			// Reacts only when the first touch ends. Success leaves the guide, restores the
			// buttons and prepares a normal ball. Setting isSkipGuide has no further effect here,
			// because the NotGuideMode check now returns early. Failure shows the prompt and hand
			// again, clears hasShoot, returns to FingerMove and prepares a guide ball.
			if (Input.touchCount > 0) {
				if (Input.GetTouch (0).phase == TouchPhase.Ended) {
					if (trySuccess) {
						judgment.guideState = BLGuideState.NotGuideMode;
						
						Vector3 pausePos = pauseButton.localPosition;
						pauseButton.localPosition = new Vector3 (-pausePos.x, pausePos.y, pausePos.z);
						
						Vector3 skipPos = skipButton.localPosition;
						skipButton.localPosition = new Vector3 (-skipPos.x, skipPos.y, skipPos.z);
					
						//newadd:2014.7.25
						playerShoot.PrepareBall();
					
						judgment.isSkipGuide = true;
					} else {
						Vector3 guidePos = guideText.localPosition;
						guidePos.x -= 1000f;
						guideText.localPosition = guidePos;
						
						handSprite.enabled = true;
						
						playerShoot.hasShoot = false;
						judgment.guideState = BLGuideState.FingerMove;
					
						//newadd:2014.7.25
						playerShoot.PrepareGuideBall();
					}
					// Both branches hide the result panel, balancing the -1000 shift applied in
					// PlayerTry.
					Vector3 resultPos = guideResultText.localPosition;
					resultPos.x += 1000f;
					guideResultText.localPosition = resultPos;
				}
			}
			break;
		}
	}
	
	void SportiveScoreUpdate () {
		// hasScorePopup is a one-shot flag, cleared here, that starts the "+X" popup. On a perfect
		// shot, nothingSprite fades along with it.
		if (judgment.hasScorePopup) {
			judgment.hasScorePopup = false;
		
			sportiveScore_sys.enabled = true;
			// Shows the score of the latest shot with a plus sign, so a shot worth 25 shows "+25".
			sportiveScore_sys.Text = "+" + judgment.currentShootScore;
		
			sportiveScoreAlpha = 1.0f;
			if (judgment.shootResult == BLShootResult.PerfectScore) {
				nothingSprite.enabled=true;
			}
		}
		// The alpha is applied first, then tested, then lowered. The popup therefore hides on the
		// frame after the alpha goes negative. The perfect-shot sprite's alpha is set every frame,
		// even while that sprite is disabled.
		if (sportiveScore_sys.enabled) {
			Color scoreColor=sportiveScore_sys.color;
			Color nothingColor=nothingSprite.color;
			sportiveScore_sys.color=new Color(scoreColor.r,scoreColor.g,scoreColor.b,sportiveScoreAlpha) ;
			nothingSprite.color=new Color(nothingColor.r,nothingColor.g,nothingColor.b,sportiveScoreAlpha) ;
			
			if (sportiveScoreAlpha < 0f) {
				sportiveScore_sys.enabled = false;
				nothingSprite.enabled=false;
			}
				
			sportiveScoreAlpha -= 1.5f * Time.deltaTime;
		}
	}
	
	/// <summary>
	/// This maps the score onto a bar split into three equal thirds, one for each star threshold.
	/// The result is also written back to judgment.sliderValue. Once isGameOverSettled is set, the bar
	/// and that shared value stop updating.
	/// </summary>
	private void ScoreSliderUpdate () {
		if (judgment.isGameOverSettled) {
			return;
		}
		if (judgment.currentScore < judgment.level.oneStarScore) {
			// The float cast avoids integer division. With oneStarScore 100 and a score of 50, the
			// bar reads 50 / 100 × 1/3 ≈ 0.167.
			scoreSlider.sliderValue = (float)judgment.currentScore / judgment.level.oneStarScore * (1.0f / 3.0f);
			starLevel = 0;
		} else if (judgment.currentScore < judgment.level.twoStarScore) {
			// Assumes one < two < three so each band's denominator is positive. With thresholds
			// 100, 200 and 300 and a score of 150: 1/3 + 50 / 100 × 1/3 = 0.5.
			scoreSlider.sliderValue = 1f / 3f + ((float)judgment.currentScore - judgment.level.oneStarScore) / (judgment.level.twoStarScore - judgment.level.oneStarScore) * (1.0f / 3.0f);
			starLevel = 1;
		} else if (judgment.currentScore < judgment.level.threeStarScore) {
			scoreSlider.sliderValue = 2f / 3f + ((float)judgment.currentScore - judgment.level.twoStarScore) / (judgment.level.threeStarScore - judgment.level.twoStarScore) * (1.0f / 3.0f);
			starLevel = 2;
		} else {
			scoreSlider.sliderValue = 1f;
			starLevel = 3;
		}
		judgment.sliderValue = scoreSlider.sliderValue;
		
		//播放声音
		if (starLevelLast != starLevel) {
			if (starLevel == 1) {
				scoreSlider.audio.pitch = 1f;
			} else if (starLevel == 2) {
				scoreSlider.audio.pitch = 1.2f;
			} else if (starLevel == 3) {
				scoreSlider.audio.pitch = 1.4f;
			}
			scoreSlider.audio.clip = starLevelSound;
			scoreSlider.audio.Play();
		}
		starLevelLast = starLevel;
	}
	
	void PowerUpdate () {
		// The power icon sprite follows the energy level, so level 2 selects "p2".
		powerIcon.spriteName = "p" + judgment.energyLevel;
		// The table is zero-based, so energyLevel must be at least 1. With 30 energy out of a
		// level total of 60, the bar fills to 0.5.
		powerBar.sliderValue = (float)judgment.energyOfCurrLevel / BLUtility.fullEnergyOfLevel[judgment.energyLevel - 1];
		
		// The power sound plays only when the level rose since the last frame. energyLevelLast is
		// then written back into judgment, so the check compares successive frames.
		if (judgment.energyLevel > judgment.energyLevelLast && powerBar.audio != null) {
			powerBar.audio.Play();
		}
		judgment.energyLevelLast = judgment.energyLevel;
	}
	
	void SliderUpdate () {
		if (judgment.level.operateMode == BLOperateMode.Direction || forceIndicatorGO == null) {
			return;
		}
		
		// Slide distance is clamped to 0–620 and shown as a fraction, so 310 fills half the bar
		// and anything past 620 fills it completely.
		float slideDist = Mathf.Clamp (playerShoot.slideDist, 0f, 620f);
		sliderBar.sliderValue = slideDist / 620f;
		
		Vector3 localPos = indicator.transform.localPosition;
		float barPerSlide = sliderBar.fullSize.y / 620f;
		// Places the target marker on the bar. It starts at the bar's bottom edge (centre y minus
		// half the height) and adds perfectSlideDist scaled by height / 620. For a bar centred at
		// 0 with height 400 and a perfect distance of 310: -200 + 310 × 400 / 620 = 0.
		float y = sliderBar.transform.localPosition.y - sliderBar.fullSize.y / 2 + playerShoot.perfectSlideDist * barPerSlide;
		indicator.transform.localPosition = new Vector3(localPos.x, y, localPos.z);
	}

	
	void WindIndicatorUpdate () {
		if (judgment.level.operateMode != BLOperateMode.Direction || windIconGO == null) {
			return;
		}
		
		// Only the x component of the wind is shown. Its sign gives the direction and its
		// magnitude the strength.
		float value = judgment.windForce.x;
		
		float speed = 0;
		if (Mathf.Abs (value) < 0.1f) {
			speed = 0;
		} else {
			// Below 0.1 the fan stops. Above that, the spin speed rises from 180 to 1080 degrees
			// per second as |x| goes from 0.1 to 5.0, and Lerp clamps beyond 5.0. For |x| = 2.55,
			// t = 0.5 and the fan spins at 630 degrees per second.
			speed = Mathf.Lerp (180f, 1080f, (Mathf.Abs (value) - 0.1f) / 4.9f);
		}
		
		if (value < 0) {
			speed *= -1;
		}
		
		Vector3 localEuler = windFan.transform.localEulerAngles;
		windFan.transform.localEulerAngles = new Vector3 (0f, 0f, localEuler.z + Time.deltaTime * speed);
		
		Vector3 localScale = windIcon.transform.localScale;
		// Negative wind mirrors the icon horizontally, and positive wind restores it. Keeping the
		// scale's magnitude preserves any scale set in the scene.
		if (value < 0) {
			localScale.x = -1f * Mathf.Abs (localScale.x);
		} else {
			localScale.x = Mathf.Abs (localScale.x);
		}
		windIcon.transform.localScale = localScale;
		
		if (Mathf.Abs (value) < 0.1f) {
			windIcon.spriteName = "feng1";
		} else {
			float rate = Mathf.Lerp (4f, 12f, (Mathf.Abs (value) - 0.1f) / 4.9f);
			
			// Cycles through the sprite frames "feng1" to "feng4". Frames change between 4 and 12
			// times per second, scaled by wind strength over the same 0.1–5.0 range as the fan.
			// Time.time is never negative, so the modulo gives 0–3.
			windIcon.spriteName = "feng" + (Mathf.RoundToInt (Time.time * rate) % 4 + 1);
		}
		
		// Shows the wind strength without its sign, to one decimal, followed by "M", so x = -2.5
		// is shown as "2.5M".
		windNum.text = string.Format ("{0:0.0}M", Mathf.Abs (value));
		windNum_sys.Text = string.Format ("{0:0.0}M", Mathf.Abs (value));
	}
#endregion function
}
