/*
 * Tracks one basketball from release to result and turns that result into score, energy, combo and
 * miss changes on the shared BLJudgment. Start looks up the hoop, BLJudgment and BLPlayerShoot by
 * scene path. OnCollisionEnter and OnCollisionExit set the board, rim and ground flags and record
 * the velocity on the way into and out of the rim. FixedUpdate reads those flags while shootState
 * is CarryOn, settles a result, and on the next step applies it once before moving to OverResult.
 * Update removes balls that are still waiting to be thrown once the mode's time, ball or miss
 * limit runs out, and plays a throw sound when a ball is released.
 */
using System;
using UnityEngine;

/// <summary>
/// Ball handle. 篮球事件处理脚本
/// </summary>
public class BLBallHandle : MonoBehaviour
{	
	public BLBallType ballType = BLBallType.CommonBall;
	/// <summary>
	/// Shared by every ball. DestroyBall decrements it; it is not incremented in this class.
	/// </summary>
	public static int totalBallNum = 0;
	
	public AudioClip[] shootSounds;
	public AudioClip collideBoard;
	public AudioClip collideHoop;
	public AudioClip collideGround;
	public AudioClip scoreCommon;
	public AudioClip scorePerfect;	
	// 球碰到地面的次数
	private int collideCount;
	// 最大碰撞地面的次数
	private int maxCollideCount = 3;
	
	private BLShootResult shootResult;
	private BLShootState shootState;

	/// <summary>
	/// The hoop transform. 球筐transform
	/// </summary>
	private Transform hoopTransform;
	
	/// <summary>
	/// 是否碰撞过球筐
	/// </summary>
	private bool hasCollideWithHoop = false;
	/// <summary>
	/// 持续碰撞球筐
	/// </summary>
	private bool hasCollideWithHoopSustain = false;
	/// <summary>
	/// The has collide with ground.是否碰撞地面
	/// </summary>
	private bool hasCollideWithGround = false;
	/// <summary>
	/// The has collide with board. 是否与篮板碰撞
	/// </summary>
	private bool hasCollideWithBoard = false;
	/// <summary>
	/// Set in OnCollisionExit when the ball's direction turned by 5 degrees or more during a rim
	/// contact; once set, a pass through the scoring window counts as a common score without the
	/// position test.
	/// </summary>
	private bool hasCollideWithHoopSure = false;
	
	/// <summary>
	/// Refreshed each physics step while the ball is off the rim, so when the rim is hit it still
	/// holds the velocity of the last step before contact.
	/// </summary>
	Vector3 v0 = Vector3.zero;
	Vector3 v1 = Vector3.zero;
	
	/// <summary>
	/// 真正碰撞 进筐的速度
	/// </summary>
	Vector3 hoopEnterVelocity = Vector3.zero;
	Vector3 hoopExitVelocity = Vector3.zero;
	
	private BLJudgment judgment;
	
	private BLPlayerShoot playerShoot;

	/// <summary>
	/// isKinematic from the previous frame; a change from true to false marks the moment of
	/// release.
	/// </summary>
	private bool isKinematicLast = true;
	
	void Start() 
	{
		hoopTransform = GameObject.Find("/LanBan/Mobile/LanQuan").transform;
		judgment = GameObject.Find("/Judgment").GetComponent<BLJudgment>();
		playerShoot = GameObject.Find("/Player").GetComponent<BLPlayerShoot>();
	}
	
	
	void Update()
	{
		// Each rule below only removes a ball that is still kinematic, that is, one not yet
		// thrown.
		bool destroyNow = false;
		
		if (judgment.level.gameMode == BLGameMode.LimitedTime || 
			judgment.level.gameMode == BLGameMode.LimitedTimeAndBall)
		{
			if (judgment.surplusTime <= 0 && this.rigidbody.isKinematic)
			{
				destroyNow = true;
			}
		}
		
		if (judgment.level.gameMode == BLGameMode.LimitedBall ||
			judgment.level.gameMode == BLGameMode.LimitedTimeAndBall)
		{
			if (judgment.surplusBall <= 0 && this.rigidbody.isKinematic)
			{
				destroyNow = true;
			} 			
		}
		
		if (judgment.hasColorBallNotScore && this.rigidbody.isKinematic)
		{
			destroyNow = true;
		}
		
		if (judgment.level.gameMode == BLGameMode.LimitedTimeAndMiss)
		{
			if (judgment.surplusMiss <= 0 || judgment.surplusTime <= 0)
			{
				if (this.rigidbody.isKinematic)
				{
					destroyNow = true;
				}
			}
		}
		
		if (judgment.level.gameMode == BLGameMode.LimitedBallAndMiss)
		{
			if (judgment.surplusMiss <= 0 || judgment.surplusBall <= 0)
			{
				if (this.rigidbody.isKinematic)
				{
					destroyNow = true;
				} 							
			}
		}
		
		// A removed waiting ball is also taken out of the player's count, and out of the count for
		// its special type.
		if (destroyNow)
		{
			playerShoot.ballCount -= 1;		
			if (ballType == BLBallType.DeathBall) {
				playerShoot.deathBallCount -= 1;
			}
			if (ballType == BLBallType.DoubleBall) {
				playerShoot.doubleBallCount -= 1;
			}
			DestroyBall(this.gameObject);
		}
		
		// 播放投篮声音
		if (isKinematicLast && !this.rigidbody.isKinematic && this.shootSounds != null)
		{
			// Next(3) returns 0, 1 or 2, so shootSounds must hold at least three clips.
			System.Random rand = new System.Random();
			int soundIndex = rand.Next(3);
			this.audio.clip = this.shootSounds[soundIndex];
			this.audio.Play();			
		}
		
		// Stored after the check, so the throw sound plays once per release and not on every
		// frame.
		isKinematicLast = this.rigidbody.isKinematic;
	}
	
	/// <summary>
	/// 球销毁时一定要这样做
	/// </summary>
	/// <param name="go">
	/// A <see cref="GameObject"/>
	/// </param>
	public static void DestroyBall(GameObject go)
	{		
		// Destroying the object and decrementing the counter together keeps totalBallNum in step.
		// A plain Destroy call would leave the counter too high.
		UnityEngine.Object.Destroy(go);
		totalBallNum--;
	}
	
	void FixedUpdate()
	{
		// Wind pushes the ball only while it has no score, so a ball that has scored falls without
		// wind.
		if (shootResult == BLShootResult.NoneScore)
		{
			this.rigidbody.AddForce(judgment.windForce, ForceMode.Acceleration);
		}
		
		if (shootState == BLShootState.CarryOn)
		{
			Vector2 hoopPosition2D = new Vector2(hoopTransform.position.x, hoopTransform.position.z);
			Vector2 ballPosition2D = new Vector2(this.transform.position.x, this.transform.position.z);
			
			// Scoring window: below the rim's center, no more than 0.225 below it, within 0.225 of
			// it horizontally, and not touching the rim. A ball 0.1 below the rim and 0.15 off
			// center counts as a pass.
			if (this.transform.position.y < hoopTransform.position.y)
			{
				if (this.transform.position.y > hoopTransform.position.y - 0.225f &&
					Vector2.Distance(hoopPosition2D, ballPosition2D) < 0.225f && 
					!hasCollideWithHoopSustain)
				{
					// 投篮成功
					if (hasCollideWithBoard)
					{
						// After touching the board a pass is always a common score and never a
						// perfect one.
						shootState = BLShootState.FinalResult;
						shootResult = BLShootResult.CommonScore;
					}
					else // 没有碰撞过篮板
					{					
						/// 进行动量判定
						bool hasJudgeScore = false;
						
						if (hasCollideWithHoop)
						{
							hoopEnterVelocity.Normalize();
							hoopExitVelocity.Normalize();
							
							// cos 15 degrees is about 0.966, so a dot product at or below it means
							// the ball turned by 15 degrees or more. For example, entering
							// straight down (0,-1,0) and leaving along (0.5,-0.866,0) gives 0.866,
							// which counts as a score.
							if( Vector3.Dot(hoopEnterVelocity, hoopExitVelocity) <= Mathf.Cos(15 * Mathf.Deg2Rad) )
							{
								hasJudgeScore = true;
							}
							
							// The threshold, the dot product and both directions are copied to
							// playerShoot.
							playerShoot.criticalValue = Mathf.Cos(15 * Mathf.Deg2Rad);
							playerShoot.actualValue = Vector3.Dot(hoopEnterVelocity, hoopExitVelocity);
							playerShoot.v0 = hoopEnterVelocity;
							playerShoot.v1 = hoopExitVelocity;
						}
						
						// The exit check uses 5 degrees, so it accepts smaller turns than the 15
						// degree test above.
						if (hasCollideWithHoopSure)
						{
							hasJudgeScore = true;
						}
						
						
						/// 动量判定成功，直接得分
						if( hasJudgeScore )
						{
							shootState = BLShootState.FinalResult;
							shootResult = BLShootResult.CommonScore;
						}
						else
						{
							/// 不满足动量判定，完全按坐标位置判定
							hoopPosition2D = new Vector2(hoopTransform.position.x, hoopTransform.position.z);
							ballPosition2D = 	new Vector2(this.transform.position.x, this.transform.position.z);
						
							float perfectRadius = 0;
							// The perfect radius is 0.11 when the player stands exactly 6.0 from
							// the basket (within 1e-6), and 0.08 at any other distance.
							if (Mathf.Abs(playerShoot.playerToBasketDist - 6.0f) < 1e-6)
							{
								perfectRadius = 0.11f;
							}
							else
							{
								perfectRadius = 0.08f;
							}
							
							if (Vector2.Distance(hoopPosition2D, ballPosition2D) < perfectRadius)
							{
								// 完美进球
								shootState = BLShootState.FinalResult;
								shootResult = BLShootResult.PerfectScore;
							}
							else
							{
								// 普通进球
								shootState = BLShootState.FinalResult;
								shootResult = BLShootResult.CommonScore;
							}
						}
					}
				}
				// 投篮失败
				else if (hasCollideWithGround)
				{
					shootState = BLShootState.FinalResult;
					shootResult = BLShootResult.NoneScore;
					// Each miss takes one from surplusMiss, which stops at 0.
					judgment.surplusMiss = judgment.surplusMiss - 1;
					if (judgment.surplusMiss < 0) {
						judgment.surplusMiss = 0;
					}
				}
			}
			else if (hasCollideWithGround)
			{
				// 投篮失败
				shootState = BLShootState.FinalResult;
				shootResult = BLShootResult.NoneScore;
				judgment.surplusMiss = judgment.surplusMiss - 1;
				if (judgment.surplusMiss < 0) {
					judgment.surplusMiss = 0;
				}
			}
		}
		// Judgment the score.
		else if (shootState == BLShootState.FinalResult)
		{
			// 得分音效
			if (shootResult == BLShootResult.CommonScore)
			{
				this.audio.clip = this.scoreCommon;
				this.audio.Play();
			}
			else if (shootResult == BLShootResult.PerfectScore)
			{
				this.audio.clip = this.scorePerfect;
				this.audio.Play();
			}
			
			// The combo count only changes after the guide is over. A perfect score adds 1; a
			// common score or a miss resets it to 0.
			if (this.judgment.guideState == BLGuideState.GuideOver) {
				// 判断是否进入 'Combo State'(连续进三球)
				if (shootResult == BLShootResult.PerfectScore) {
					// 完美进球
					judgment.comboStateCount = judgment.comboStateCount + 1;
				} else {
					// 非完美进球
					judgment.comboStateCount = 0;
				}
			}
			
			// 是否连续进三球
			if (judgment.isComboState)
			{
				judgment.comboSound.audio.Play();
			}
			
			// 分数计算(一个篮球的分数)
			int score = 0;
			if (shootResult != BLShootResult.NoneScore)
			{
				// energyLevel starts at 1, so it is lowered by one to index the table. With a base
				// of 10, a perfect score gives 20, or 30 in combo state.
				int ballScore = BLUtility.baseScoreOfELevel[judgment.energyLevel - 1];
				if (shootResult == BLShootResult.PerfectScore) {
					if (judgment.isComboState) {
						// 连续进三球
						ballScore *= 3;
					} else {
						// 完美进球
						ballScore *= 2;
					}
				}
				score += ballScore;
				judgment.hasScore = true;
				judgment.hasScoreEffect = true;
				if (this.judgment.guideState == BLGuideState.GuideOver) {
					judgment.hasScorePopup = true;
				}
				judgment.hasScore4 = true;
			}

			judgment.shootResult = shootResult;
			if (this.judgment.guideState == BLGuideState.GuideOver) {
				// 增加能量(能量的增加只改变energyNeedToAdd，能量增加过程由buffer处理)
				if (shootResult == BLShootResult.CommonScore) {
					// Energy gain is 5 for a common score and 10 for a perfect one.
					judgment.energyNeedToAdd += 5;
				} else if (shootResult == BLShootResult.PerfectScore) {
					judgment.energyNeedToAdd += 10;
				}
			}

			// 遇到炸弹球没有进筐则需要gameover
			if (ballType == BLBallType.DeathBall 
				&& shootResult == BLShootResult.NoneScore)
			{
				// This flag makes Update remove every ball that has not been thrown yet.
				judgment.hasColorBallNotScore = true;
			}
	
			// 双倍分数球分数翻倍
			if (ballType == BLBallType.DoubleBall 
				&& shootResult != BLShootResult.NoneScore)
			{
				// Doubling comes after the perfect or combo multiplier, so a base of 10 with a
				// perfect combo (30) becomes 60.
				score *= 2;
			}
			
			// During the guide the score is worked out but never added to the totals.
			if (this.judgment.guideState == BLGuideState.GuideOver) {
				// 一次投篮的分数
				judgment.currentScore += score;
				judgment.currentShootScore = score;
			}

			shootState = BLShootState.OverResult;
		}
		
		// The state is copied to judgment on every physics step.
		judgment.shootState = shootState;
				
		// v0 is held fixed while the ball touches the rim, so it keeps the velocity from before
		// the contact.
		if (!hasCollideWithHoopSustain)
		{
			v0 = this.rigidbody.velocity;
		}
	}
	
	void OnCollisionEnter(Collision collision) 
	{
		// The third ground contact removes the ball through DestroyBall.
		if (collision.gameObject.name == "Ground")
		{
			// 投篮失败
			this.audio.clip = this.collideGround;
			this.audio.Play();
			hasCollideWithGround = true;
			collideCount++;
			
			if (collideCount >= maxCollideCount)
			{
				DestroyBall(this.gameObject);
			}			
		}
		// 碰撞篮筐的logic
		else if (collision.gameObject.name == "LanQuan")
		{
			hasCollideWithHoop = true;
			hasCollideWithHoopSustain = true;
			// The entry velocity comes from v0, the velocity of the last step before the contact.
			hoopEnterVelocity = v0;
			
			this.audio.clip = this.collideHoop;
			this.audio.Play();
		}
		// 碰撞篮板的logic
		else if (collision.gameObject.name == "LanBan")
		{
			hasCollideWithBoard = true;
			this.audio.clip = this.collideBoard;
			this.audio.Play();
		}
	}

	void OnCollisionExit(Collision collision)
	{
		if (collision.gameObject.name == "LanQuan")
		{
			hasCollideWithHoopSustain = false;
			v1 = this.rigidbody.velocity;
			hoopExitVelocity = v1;
			
			// The dot product of the entry and exit directions and the cosine of
			// playerShoot.myAngle are stored on playerShoot.
			playerShoot.exitActualValue = Vector3.Dot(hoopEnterVelocity.normalized, hoopExitVelocity.normalized);
			playerShoot.exitCriticalValue = Mathf.Cos( playerShoot.myAngle * Mathf.Deg2Rad );
			
			// cos 5 degrees is about 0.996, so a turn of 5 degrees or more marks the rim pass as a
			// sure score.
			if( Vector3.Dot(hoopEnterVelocity.normalized, hoopExitVelocity.normalized) <= Mathf.Cos(5 * Mathf.Deg2Rad) )
			{
				hasCollideWithHoopSure = true;
			}
		}
	}
}
