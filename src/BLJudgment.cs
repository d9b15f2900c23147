/*
 * Runs one basketball level: it loads the level's limits and ball lists, counts down time, tracks
 * energy and combos, animates the basket and score ring, and decides when the game ends and
 * whether it was won. Start picks the level and calls ResetCurrentLevel, which also rebuilds the
 * UI and is reused for replays. Update drives everything else each frame, with GameOverJudge
 * settling the result only once no ball is left in flight. A loss offers an extra chance through
 * an in-app purchase; a successful purchase adds time, balls or misses and resumes play through
 * GetMoreSuccessCallback.
 */
using UnityEngine;
using System;

public class BLJudgment : MonoBehaviour
{
    public AudioClip whistle;
    public AudioClip[] cheers;

    //--------------------------
	
    public BLLevel level;
	
    //--------------------------

    public int distArraySize;
    public int deathArraySize;
    public int doubleArraySize;
    /// <summary>
    /// Fixed capacity of 16: ResetCurrentLevel writes one entry per comma-separated item, so a
    /// level list with more than 16 items throws IndexOutOfRangeException. The same holds for
    /// deathArray and doubleArray.
    /// </summary>
    public float[] distArray = new float[16];
    public int[] deathArray = new int[16];
    public int[] doubleArray = new int[16];

    //--------------------------

    public int energyLevel = 1;
	public int energyLevelLast = 1;
	public int energyOfCurrLevel;
	public int energyNeedToAdd;
    public int comboStateCount;
    public bool isComboStateLast;

    public bool isComboState
    {
        get
        {
            // A combo starts with the third counted shot in a row; Update plays a cheer on the
            // frame this first turns true.
            return comboStateCount >= 3;
        }
    }
	
	public int currentScore;
	public int highScore;
	
	public float sliderValue;
	
	float nextSecond;

	//--------------------------
	
	BLPlayerShoot playerShoot;
	
	public MoveDirection md;
	
    Transform basketTransform;
    InteractiveCloth basketNet;

    public GameObject prefabLoseView;
    public GameObject prefabWinView;
    public GameObject prefabReadyView;
	
    //--------------------------

    public float surplusTime = Mathf.Infinity;
    public int surplusBall = int.MaxValue;
    public int surplusMiss = int.MaxValue;

    public Vector3 windForce = Vector3.zero;

    /// <summary>
    /// Basket movement in world units per second along x, bounced between moveMin and moveMax by
    /// BasketUpdate.
    /// </summary>
    float speed = 0.02f;
    float moveMax = 0.08f;
    float moveMin = -0.08f;

	public bool hasColorBallNotScore;
	public bool isGameOver;
    public bool isGameOverSettled;
    public bool isGameOverLast;
	public bool isGamePaused;
    public bool isTimePaused;
	//--------------------------
	
	public int starNum;

    public bool hasScore;
    public bool hasScoreEffect;
    public bool hasScorePopup;
    public bool hasScore4;
    public int cheer_sound_id;

    public int currentShootScore;
    public BLShootResult shootResult;

    public BLShootState shootState;
    public BLGuideMode guideMode = BLGuideMode.Strength;
    public BLPurchaseOccasion purchaseOccasion = BLPurchaseOccasion.GameLose;

    Transform scoreEffect;
	public BLGuideState guideState;
    bool isInStartFunction;
    public bool isSkipGuide;
    Transform allBall;

    public bool needResetUI;
    public GameObject prefabUI;
    GameObject UI;

    public bool hasUICameraChange;
    public bool hasThreeDCameraChange;
    public bool hasUIRootChange;

    public bool hasNewRecord;
    //-----------------------
    public Transform comboSound;
    public Transform bgSound;

    public int deathBallNum;
    public int doubleBallNum;

    void Awake()
    {
        // Flags the shared data object as being in play with no ad space while this scene is
        // loaded.
        BLDataShare.Instance.hasAdSpace = false;
        BLDataShare.Instance.IsPlayingGame = true;
    }

    //--------------------------

    void Start()
    {
        // Lets ResetCurrentLevel skip the player repositioning and ball preparation on the first
        // load; those calls run only on later resets.
        isInStartFunction = true;
		int bigLevel = BLUtility.getCurrentStage();
        int littleLevel = BLUtility.getCurrentLevel(bigLevel);
        // In the macOS editor the level is forced to little level 1, and Update also stops the
        // clock there.
        if(Application.platform == RuntimePlatform.OSXEditor)
        {
            littleLevel = 1;
        }
        // Levels are stored flat, so the index is bigLevel times littleLevelAmount plus
        // littleLevel.
        level = BLUtility.levels[bigLevel * BLConstants.littleLevelAmount + littleLevel];
        level.bigLevel = bigLevel;
        level.littleLevel = littleLevel;

        surplusTime = level.givenTime;
        surplusBall = level.ballNum;
        surplusMiss = level.missNum;

		playerShoot = GameObject.Find("/Player").GetComponent<BLPlayerShoot>();
		
        basketTransform = GameObject.Find("/LanBan/Mobile").transform;
        basketNet = GameObject.Find("/LanBan/Mobile/LanWang").GetComponent<InteractiveCloth>();
		
        scoreEffect = GameObject.Find("/LanBan/Mobile/LanQuan/GuangXiao-1").transform;
        allBall = GameObject.Find("/AllBall").transform;
		
          ResetCurrentLevel();
          isInStartFunction = false;
       
       comboSound = GameObject.Find("/ComboSound").transform;
       bgSound = GameObject.Find("/BGSound").transform;
    }

    public void ResetCurrentLevel()               
    {
        String[] array = null;

        array = level.distList.Split(',');
        distArraySize = 0;
        foreach(String item in array)
        {
            // Floats are parsed with the invariant culture, so a list such as "3.5,4,5.2" reads
            // the same under any system locale.
            distArray[distArraySize++] = Convert.ToSingle(item, System.Globalization.CultureInfo.InvariantCulture);
        }

        array = level.deathList.Split(',');
        deathArraySize = 0;
        foreach (String item in array)
        {
            deathArray[deathArraySize++] = Convert.ToInt16(item);
        }

        array = level.doubleList.Split(',');
        doubleArraySize = 0;
        foreach (String item in array)
        {
            doubleArray[doubleArraySize++] = Convert.ToInt16(item);
        }

        // Random.value may return exactly 1.0, which would give an index equal to the size; the
        // check below pulls it back to the last entry.
        int index = Mathf.FloorToInt(UnityEngine.Random.value * deathArraySize);
        if (index == deathArraySize)
        {
            index -= 1;
        } 
        deathBallNum = deathArray[index];
        index = Mathf.FloorToInt(UnityEngine.Random.value * doubleArraySize);
        if (index == doubleArraySize)
        {
            index -= 1;
        } 
        doubleBallNum = doubleArray[index];

        // Only big levels 0 to 2 set a wind maximum; any other big level keeps whatever value was
        // set before.
        if (level.bigLevel == 0)
        {
            BLUtility.windForceMax = 2;
        }
        else if (level.bigLevel == 1)
        {
            BLUtility.windForceMax = 4;
        }
        else if (level.bigLevel == 2)
        {
            BLUtility.windForceMax = 5;
        }

        surplusTime = level.givenTime;
        surplusBall = level.ballNum;
        surplusMiss = level.missNum;
        purchaseOccasion = BLPurchaseOccasion.GameLose;

        if(false == isInStartFunction)
        {
            playerShoot.CancelInvoke();
            playerShoot.ChangePlayerPosition();
        }

        playerShoot.hasShoot = false;
        playerShoot.hasTouch = false;
        playerShoot.ballCount = 0;
        playerShoot.deathBallCount = 0;
        playerShoot.doubleBallCount = 0;

        energyLevel = 1;
        energyLevelLast = 1;
        energyOfCurrLevel = 0;
        energyNeedToAdd = 0;
        comboStateCount = 0;

        currentScore = 0;
        highScore = BLUtility.getHighScoreOfLevel(level.bigLevel, level.littleLevel);

        hasColorBallNotScore  = false;
		isGameOver = false;
        isGameOverSettled = false;
        isTimePaused = false;
        hasNewRecord = false;

		starNum = 0;
        BLUtility.setCurrentLevel(level.bigLevel, level.littleLevel);
        BLUtility.setFirstPlayLevel(level.bigLevel, level.littleLevel, false);

        // Tutorial guides start only on levels 0-0 (shot strength) and 0-2 (shot direction); other
        // levels leave guideState as it was.
        if(level.bigLevel == 0)
        {
            if(level.littleLevel == 0)
            {
                guideState = BLGuideState.FingerMove;
                guideMode = BLGuideMode.Strength;
                isSkipGuide = false;
            }
            else if(level.littleLevel == 2)
            {
                guideState = BLGuideState.FingerMove;
                guideMode = BLGuideMode.Direction;
                isSkipGuide = false;
            }
        }

		/////////////////////////////////////
        ClearBall();
        if(false == isInStartFunction)
        {
        	// Outside guide mode a normal ball is prepared; in guide mode the guide ball is
        	// prepared instead.
        	if(guideState == BLGuideState.NotGuideMode)
        	{
        	    playerShoot.PrepareBall();
        	}
        	else
        	{
        	    playerShoot.PrepareGuideBall();
        	}

            needResetUI = true;
        }

        // The old UI root is destroyed here and rebuilt a moment later by CreateUI. Destroy only
        // takes effect at the end of the frame, so the short delay keeps the old and new roots
        // from existing together.
        if(UI != null)
        {
            Destroy(UI);
            UI = null;
        }

        Invoke("CreateUI", 0.001f);

        // The round starts paused, so the clock in Update does not run until isGamePaused is
        // cleared.
        isGamePaused = true;
	}

    void CreateUI()
    {
        UI = Instantiate(prefabUI) as GameObject;
        UI.name = "UI Root (2D)";

        // Nearly freezes time-scaled gameplay without using zero, so time-driven code still
        // advances very slowly.
        Time.timeScale = 0.000001f;
    }

    public void ClearBall()
	{
        // Zeroing the in-flight count lets GameOverJudge settle, since it waits while totalBallNum
        // is above zero.
        BLBallHandle.totalBallNum = 0;
        playerShoot.preparedBall = null;
        playerShoot.isInCoolDownTime = false;

        // Every child of /AllBall is a spawned ball, and each one is destroyed.
        foreach(Transform ball in allBall)
        {
            Destroy(ball.gameObject);
        }
	}
	
    void Update()
    {
        // Energy stops changing once the game is over, so the bar freezes at its final state.
        BLUtility.lifeUpdate();

		if(isGameOver == false)
		{
			UpdateEnergy();
		}
		
        if(guideState == BLGuideState.NotGuideMode)
        {
            // The countdown runs only outside guide mode, while the game is neither paused nor
            // over and time is not paused, and never in the macOS editor.
            if(isTimePaused == false && isGameOver == false && false == isGamePaused && Application.platform != RuntimePlatform.OSXEditor)
            {
                surplusTime -= Time.deltaTime;
            }

            // Clamps the clock at zero and sets isTimePaused, so time does not go on counting
            // below zero; GameOverJudge then ends time-limited modes.
            if(surplusTime < 0)
            {
                isTimePaused = true;
                surplusTime = 0;
            }
        }

		if(level.hasMove)
		{
            BasketUpdate();	
        }			
		
        if(!isGameOverSettled)
        {
            GameOverJudge();
        }

        ScoreEffectUpdate();

        // Fires once on the rising edge of the combo state and picks one of the first four cheer
        // clips, so cheers needs at least four entries; cheer_sound_id stores the chosen clip as 1
        // to 4.
        if (isComboStateLast == false && isComboState)
        {
            hasScore4 = false;
            System.Random rnd = new System.Random();
            int cheerIndex = rnd.Next(4);
            audio.clip = cheers[cheerIndex];
            audio.Play();
            cheer_sound_id = cheerIndex + 1;
        }

        isComboStateLast = isComboState;
    }
	
	void ScoreEffectUpdate()
	{
        // A score request restarts the ring at zero scale and makes it visible.
        if(hasScoreEffect)
        {
            hasScoreEffect = false;
            scoreEffect.renderer.enabled = true;
            scoreEffect.localScale = Vector3.zero;
        }

		if(scoreEffect.renderer.enabled)
        {
            // The ring grows by 8 units per second and hides after passing scale 2, so one pulse
            // lasts about 0.25 s. The tint fades from 1.4 at scale 0 to 0.4 at scale 2, for
            // example 0.9 at scale 1.
            float delta = 8 * Time.deltaTime;
            scoreEffect.localScale = scoreEffect.localScale + new Vector3(delta, delta, delta);

            float maxScale = 2.0f;
            float color = 1.4f - scoreEffect.localScale.x / maxScale;
            scoreEffect.renderer.material.SetColor("_TintColor", new Color(color, color, color, 1.0f));
			if(scoreEffect.localScale.x > maxScale)
			{
                scoreEffect.renderer.enabled = false;
			}
		}
	}

	void UpdateRecordWhenLose()
	{
		if(currentScore > highScore)
        {
            highScore = currentScore;
            BLUtility.setHighScoreOfLevel(level.bigLevel, level.littleLevel, currentScore);

            BLUtility.setBreakRecordLevel(level.bigLevel, level.littleLevel, true);
		}
		else
        {
            BLUtility.setBreakRecordLevel(level.bigLevel, level.littleLevel, false);
        }
	}

    void UpdateRecordData()
    {
		// Clearing an even little level unlocks the level two places on. Clearing little level 28
		// unlocks the next big level instead, but only from big levels 0 and 1. Odd little levels
		// unlock nothing.
		if(level.littleLevel%2==0){
			if(level.littleLevel==28){
				if(level.bigLevel<2){
					BLUtility.unlockScene(level.bigLevel+1);
				}
            }else{
				BLUtility.unlockLevel(level.bigLevel,level.littleLevel+2);
			}
		}
		
        // A new record is saved locally and uploaded to the ranking service; uploadScoreDidFinish
        // handles the reply.
        if(currentScore > highScore)
        {
            hasNewRecord = true;
			highScore = currentScore;
            BLUtility.setHighScoreOfLevel(level.bigLevel, level.littleLevel, currentScore);
			BLSendLevelScore scoreData = new BLSendLevelScore((uint)level.bigLevel, (uint)level.littleLevel);
			scoreData.fillData();
			scoreData.score=(uint)currentScore;
			BLInterfaceRanking net = new BLInterfaceRanking(this.gameObject);
            net.uploadScoreDelegate = this.uploadScoreDidFinish;
			net.uploadScore(scoreData);
			BLUtility.setBreakRecordLevel(level.bigLevel, level.littleLevel, true);
		}
		else
        {
            BLUtility.setBreakRecordLevel(level.bigLevel, level.littleLevel, false);
        }

		// Stars are saved only when they beat the level's stored count, so a replay never lowers
		// it.
		if(starNum > BLUtility.getStarNumOfLevel(level.bigLevel, level.littleLevel))
		{
			BLUtility.setStarNumOfLevel(level.bigLevel, level.littleLevel, starNum);
		}
	}
	
	void uploadScoreDidFinish(BLInterface net, BLRcv result){
		BLTransformRanking transformRanking = this.gameObject.GetComponent<BLTransformRanking>();
		if(null!=transformRanking){
			Destroy(transformRanking);
		}
	}

	void GameOverJudge()                                 
	{
        // Each game mode ends on its own limits: time, balls, or misses. A colored ball that fails
        // to score ends any mode.
        if(level.gameMode == BLGameMode.LimitedTime || level.gameMode == BLGameMode.LimitedTimeAndBall)                       
        {
            if(surplusTime <= 0)
            {
                isGameOver = true;
            }
        }

        if(level.gameMode == BLGameMode.LimitedBall || level.gameMode == BLGameMode.LimitedTimeAndBall )                       
        {
            if (surplusBall <= 0)
            {
                isGameOver = true;
            }
        }

        if(level.gameMode == BLGameMode.LimitedTimeAndMiss)                       
        {
            if(surplusTime <= 0 || surplusMiss <= 0)
            {
                isGameOver = true;
            }
        }

        if(level.gameMode == BLGameMode.LimitedBallAndMiss )                       
        {
            if(surplusBall <= 0 || surplusMiss <= 0)
            {
                isGameOver = true;
            }
        }

		if(hasColorBallNotScore)
		{
			isGameOver = true;
		}

        // The whistle plays once, on the frame the game first becomes over.
        if (isGameOverLast == false && isGameOver == true)
        {
            if (whistle)
            {
                audio.clip = whistle;
                audio.Play();
            }
        }

        isGameOverLast = isGameOver;

        // The result waits until every ball in flight has landed, so a shot taken just before the
        // limit can still add to the score.
        if(BLBallHandle.totalBallNum > 0)
        {
            return;
        }

		// In guide mode the game is never settled, and no win or lose view appears.
		if(guideState == BLGuideState.NotGuideMode)                    
		{
            isGameOverSettled = true;
        }
        else
        {
            return;
        }

        bool isWin = false;
        if(currentScore >= level.oneStarScore)
        {
            isWin = true;
        }
		
		if(hasColorBallNotScore)
		{
			isWin = false;
		}

		// Stars follow score thresholds, for example with 100, 200 and 300 as the one-, two- and
		// three-star scores, 250 gives 2 stars. A win needs at least one star and no failed
		// colored ball.
		if(isGameOverSettled)
		{
			if(currentScore >= level.threeStarScore)
			{
                starNum = 3;
			}
			else if(currentScore >= level.twoStarScore)
			{
                starNum = 2;
			}
			else if(currentScore >= level.oneStarScore)
			{
                starNum = 1;
			}
			else
			{
                starNum = 0;
			}

			// A win saves records and unlocks, then adds the win view under the Panel object. A
			// loss saves the record and offers an extra chance first.
			if(isWin)
			{
				BLUtility.aloneLoadChartBoost();
                UpdateRecordData();
			    GameObject child = Instantiate(prefabWinView) as GameObject;
                child.transform.parent = GameObject.Find("Panel").transform;
                child.transform.localScale = new Vector3(1, 1, 1);
                child.transform.localPosition = new Vector3(0, 0, -2);
			}
			else
			{
			    UpdateRecordWhenLose();
                PopExtraChanceView();
            }
		}
    }

    public void GetMoreCallback(bool choice)
    {
        bool hasSelectYes = false;
        // After a loss the player's choice decides whether to buy. From the lose view
        // (ShowLoseView) the purchase starts whatever choice is passed; otherwise it falls back to
        // the lose view.
        if (purchaseOccasion == BLPurchaseOccasion.GameLose)
        {
            hasSelectYes = choice;
        }
        else if (purchaseOccasion == BLPurchaseOccasion.ShowLoseView)
        {
            hasSelectYes = true;
        }

        if (hasSelectYes)
        {
            DDIAP.startConsumptionPurchase("basketball.echance", purchaseDidFinished);
        }
        else
        {
            PopLoseView();
        }
    }

    public void ErrorCallback(bool choice)
    {
        // A failed purchase goes back to the step it came from: the extra-chance offer after a
        // loss, or the lose view from the lose screen.
        if (purchaseOccasion == BLPurchaseOccasion.GameLose)
        {
            PopExtraChanceView();
        }
        else if (purchaseOccasion == BLPurchaseOccasion.ShowLoseView)
        {
            PopLoseView();
        }
    }

    void PopLoseView()
    {
        BLUtility.aloneLoadChartBoost();
        // Marks the lose view as shown, so later purchase callbacks follow the lose-view path.
        purchaseOccasion = BLPurchaseOccasion.ShowLoseView;
        GameObject child = Instantiate(prefabLoseView) as GameObject;
        child.transform.parent = GameObject.Find("Panel").transform;
        child.transform.localScale = new Vector3(1, 1, 1);
        child.transform.localPosition = new Vector3(0, 0, -2);
    }

    void PopExtraChanceView()
    {
        String purchaseInfo = String.Empty;

        // The offer text depends on the game mode, with purchaseHint indexed 0 to 4 in the order
        // of the cases below. Any other mode leaves the text empty.
        switch (level.gameMode)
        {
            case BLGameMode.LimitedTime:
                purchaseInfo = Localization.instance.Get(BLUtility.purchaseHint[0]);
                break;
            case BLGameMode.LimitedBall:
                purchaseInfo = Localization.instance.Get(BLUtility.purchaseHint[1]);
                break;
            case BLGameMode.LimitedTimeAndBall:
                purchaseInfo = Localization.instance.Get(BLUtility.purchaseHint[2]);
                break;
            case BLGameMode.LimitedTimeAndMiss:
                purchaseInfo = Localization.instance.Get(BLUtility.purchaseHint[3]);
                break;
            case BLGameMode.LimitedBallAndMiss:
                purchaseInfo = Localization.instance.Get(BLUtility.purchaseHint[4]);
                break;
        }

        BLUtility.showPopInGame2(Localization.instance.Get("Extra chance"), purchaseInfo, GetMoreCallback, Localization.instance.Get("Continue"), Localization.instance.Get("End Game"));
    }

    public void GetMoreSuccessCallback(bool choice)
    {
        // Clears the game-over flags so Update counts down and judges again, then gives the player
        // a fresh ball.
        purchaseOccasion = BLPurchaseOccasion.GameLose;

        isTimePaused = false;
        isGameOver = false;
        isGameOverSettled = false;

        playerShoot.isInCoolDownTime = false;
        playerShoot.PrepareBall();
    }

    void purchaseDidFinished(string error, string receipt, string order)
    {
        // A result with every value null counts as a failed purchase.
        if (error == null && receipt == null && order == null)
        {
            ErrorCallback(false);
            return;
        }

        if(String.IsNullOrEmpty(error))     //Success
        {
            hasUIRootChange = true;
            hasUICameraChange = true;
            hasThreeDCameraChange = true;

            DDAD.removeAD();
            // Clears the colored-ball failure; otherwise GameOverJudge would end the game again at
            // once.
            hasColorBallNotScore = false;

            String tips = null;
            // Each mode gets more of what it is limited by: 15 seconds, 5 balls, or 1 miss. For
            // example, LimitedBallAndMiss with 0 balls and 0 misses left continues with 5 balls
            // and 1 miss.
            switch (level.gameMode)
	        {
                case BLGameMode.LimitedTime:
                    tips = Localization.instance.Get(BLUtility.purchaseComplete[0]);
                    surplusTime +=15;
                    break;
                case BLGameMode.LimitedBall:
                    tips = Localization.instance.Get(BLUtility.purchaseComplete[1]);
                    surplusBall += 5;
                    break;
                case BLGameMode.LimitedTimeAndBall:
                    tips = Localization.instance.Get(BLUtility.purchaseComplete[2]);
                    surplusTime += 15;
                    surplusBall += 5;
                    break;
                case BLGameMode.LimitedTimeAndMiss:
                    tips = Localization.instance.Get(BLUtility.purchaseComplete[3]);
                    surplusTime += 15;
                    surplusMiss++;
                    break;
                case BLGameMode.LimitedBallAndMiss:
                    tips = Localization.instance.Get(BLUtility.purchaseComplete[4]);
                    surplusBall += 5;
                    surplusMiss++;
                    break;
	        }

            BLUtility.showPopViewInGame(Localization.instance.Get("Congratulations"), tips, GetMoreSuccessCallback, Localization.instance.Get("OK"), String.Empty);
        }
        else                                //Error
        {
            String info = String.IsNullOrEmpty(error) ? "Unknown error occured" : error;
            BLUtility.showPopViewInGame(Localization.instance.Get("Operation failed!"), info, ErrorCallback, Localization.instance.Get("OK"), String.Empty);
        }
    }

	void BasketUpdate()                        
	{
		Vector3 offset = Vector3.zero;
		
        // LEFT moves the basket toward positive x until it passes moveMax, then the direction
        // flips. Because the flip is checked after the offset is computed, the basket can
        // overshoot the bound by one frame's step.
        if(md == MoveDirection.LEFT)
        {
            offset.x = speed * Time.deltaTime;
			
            if(basketTransform.position.x > moveMax)
            {
                md = MoveDirection.RIGHT;
			}
		}
        else if(md == MoveDirection.RIGHT)
        {
            offset.x = -speed * Time.deltaTime;
            if (basketTransform.position.x < moveMin)
            {
                md = MoveDirection.LEFT;
			}
		}
		
        basketTransform.Translate(offset);

        // Pushes the cloth net upward each frame while the basket moves.
        basketNet.AddForceAtPosition(new Vector3(0, 1.0f, 0), Vector3.zero, 1.0f);
    }
	
	void UpdateEnergy()                                   
	{
        // Energy gained this frame is added in one step. At most one level-up happens per frame,
        // with the extra carried over. For example, with a threshold of 10 and a fill of 12, the
        // fill becomes 2 at the next level.
        energyOfCurrLevel += energyNeedToAdd;
        energyNeedToAdd = 0;

        if(energyLevel < 4)
        {
            if (energyOfCurrLevel > BLUtility.fullEnergyOfLevel[energyLevel - 1])
            {
                energyOfCurrLevel -= BLUtility.fullEnergyOfLevel[energyLevel - 1];
                energyLevel++;
            }
		}
        else if(energyOfCurrLevel > BLUtility.fullEnergyOfLevel[energyLevel - 1])
        {
            energyOfCurrLevel = BLUtility.fullEnergyOfLevel[energyLevel - 1];
        }

        // Once per second one energy point drains away. Above level 1, an empty fill drops a level
        // and refills to one below that level's threshold. At level 1 the fill stops at zero.
        if (Time.time >= nextSecond)
        {
            nextSecond = Time.time + 1;
            if (energyLevel == 1)
            {
                if (energyOfCurrLevel > 0)
                {
                    energyOfCurrLevel--;
                }
            }
            else if (energyLevel > 1)
            {
                if (energyOfCurrLevel > 0)
                {
                    energyOfCurrLevel--;
                }
                else
                {
                    energyLevel--;
                    energyOfCurrLevel = BLUtility.fullEnergyOfLevel[energyLevel - 1] - 1;
                }
            }
        }
    }
	
	void OnApplicationQuit()
	{
        // Quitting while a game is still running costs one life.
        if(isGameOver == false)
        {
            BLUtility.subLife(1);
        }
	}
	
    public enum MoveDirection
    {
		LEFT = 0,
        RIGHT,
    }
	//--------------------------
}
