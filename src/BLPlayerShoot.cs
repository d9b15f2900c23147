using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Handles one player's swipe-to-shoot cycle: places the player and camera, spawns the next ball,
/// turns the touch into a launch velocity and spin, and waits out a cooldown before the next ball.
/// </summary>
public class BLPlayerShoot : MonoBehaviour
{
	/// <summary>
	/// Reset value for touchMoveSpeed, far above any critical speed, so a fresh touch never
	/// triggers a forced shot before real samples arrive.
	/// </summary>
	private const float maxTouchMoveSpeed = 640.0f*16;

	/**
	 * 篮球预制体
	 */
	public Transform ball;
	/// <summary>
	/// Indexed by ballID minus 2, so ballIDs 2 to 6 need at least five entries here.
	/// </summary>
	public Transform[] balls;
	/**
	 * 2分球预制体
	 */
	public Transform doubleBall;
	/**
	 * 死亡球预制体
	 */
	public Transform deathBall;
	private BLJudgment judgment;
	private Vector3 backboardPosition;
	private Transform cameraTransform;
	/**
	 * 投掷起始位置
	 */
	private Vector3 shootPosition;
	/**
	 * 滑动开始位置
	 */
	private Vector2 beganTouchPos;
	/**
	 * 是否持球
	 */
	private bool isHoldBall;
	/**
	 * 完美滑动距离
	 */
	public float perfectSlideDist;
	/**
	 * 滑动距离
	 */
	public float slideDist;
	/// <summary>
	/// Raw vertical offset of the current touch; slideDist keeps only its running maximum.
	/// </summary>
	private float slideDistTouch;
	/**
	 * 玩家到篮圈的距离
	 */
	public float playerToBasketDist;
	
	
	/**
	 * 是否处于踢球之后的冷却期
	 */
	public bool isInCoolDownTime;
	/**
	 * 时间轮转点
	 */
	private float timeToChange;
	/**
	 * 多少个球之后换位置
	 */
	private int sameShootNum;
	/**
	 * 投了几个球了
	 */
	private int shootCount;
	/**
	 * 上一次球的方向
	 */
	private float lastAngle;
	
	/**
	 * 下一个球
	 */
	public Transform preparedBall;
	
	/**
	 * 是否允许滑动操作
	 */
	public bool hasTouch;
	public bool isSamplingTouch;
	public bool hasShoot;
	public List<BLTouchPosition> touchList;

	/**
	 * 触发强制投篮的滑动速度临界值
	 */
	public float criticalTMSpeed;
	/**
	 * 强制投篮
	 */
	private bool isForceShoot;
	
	#region 平滑系数测试
	public float criticalValue;
	public float actualValue;
	public Vector3 v0;
	public Vector3 v1;
	public float myAngle;
	public float exitActualValue;
	public float exitCriticalValue;
	#endregion
	
	#region Debug

	
	public int ballCount;
	/**
	 * 抛出的死亡球计数
	 */
	public int deathBallCount;
	/**
	 * 抛出的2分球计数
	 */
	public int doubleBallCount;
	
	private float nextShootTime;
	
	#endregion

	/**
	 * 投掷的引力系数，越大重力越小
	 */
	public float angleFactor = 4.0f;
	/**
	 * 投掷固定距离系数，越大球飞得越高
	 */
	public float fixedDistance = 4.75f;
	/**
	 * 投掷力度系数，越大篮球飞得越快
	 */
	public float factor = 1.0f;
	// 滑动速度
	public float touchMoveSpeed = maxTouchMoveSpeed;
	private bool isTouchValid = true;

	void Start()
	{
		// These objects are looked up by absolute scene path; renaming one of them breaks Start
		// with a null reference.
		judgment = GameObject.Find("/Judgment").GetComponent<BLJudgment>();
		backboardPosition = GameObject.Find("/LanBan").GetComponent<Transform>().position;
		cameraTransform = GameObject.Find("/Main Camera").GetComponent<Transform>();
		
		// Random.Range with ints excludes switchMax, so the player changes spot after switchMin to
		// switchMax-1 shots.
		sameShootNum = Random.Range(judgment.level.switchMin, judgment.level.switchMax);

		// Position must be set before preparing a ball, because the ball spawns at shootPosition.
		ChangePlayerPosition();
		if(judgment.guideState==BLGuideState.None){
			PrepareBall();
		}else{
			PrepareGuideBall();
		}

		this.touchList = new List<BLTouchPosition>();
		this.touchList.Clear();
	} // end Start()

	public void ChangePlayerPosition()
	{
		// 根据距离数组的大小，随机生成距离数组中的下标
		int size = judgment.distArraySize;
		// Random.value can return exactly 1, which would give index == size; it is clamped back to
		// the last entry.
		int index = Mathf.FloorToInt(Random.value * size);
		if(index == size)
		{
			index--;
		}
		// 选择距离
		float dist = judgment.distArray[index];
		
		// 游戏的目标，让玩家的位置参数与滑动系数相匹配
		float rotAngle = 0.0f;
		if(judgment.level.operateMode == BLOperateMode.Strength)
		{
			// 设置球篮方向，范围是Pi，保证与前一次平面角度相差比较大，大于30度
			while(true)
			{
				// Keeps drawing until the new angle is more than 30 degrees (Pi/6) from the
				// previous one, so consecutive spots look different. The draw range is 0 to Pi, so
				// some angle always qualifies.
				rotAngle = Random.value * Mathf.PI;
				//转换约0.5235988弧度=30度
				if(Mathf.Abs(rotAngle - lastAngle) > 0.52359877559095227980028959676952f)//Pi/6=0.5235988
				{
					lastAngle = rotAngle;
					break;
				}
			} // end while
		} // end if
		else if(judgment.level.operateMode == BLOperateMode.Direction)
		{
			// 球篮的连线，方向向右
			rotAngle = 90.0f/180.0f*Mathf.PI;
		} // end else if
		
		// 根据距离，计算出偏移值
		Vector3 center = new Vector3(Mathf.Cos(rotAngle), 0.0f, Mathf.Sin(rotAngle)) * dist;
		// 默认投掷的线的起始位置
		Vector3 position = center + new Vector3(backboardPosition.x, 0.0f, backboardPosition.z);
		// 角色的朝向投掷的方向
		Vector3 toCenter = -center;
		// 默认计算出来的投篮朝向，是正确的
		float rot = Mathf.Atan2(toCenter.x, toCenter.z) * Mathf.Rad2Deg;
		
		// 投篮的距离
		playerToBasketDist = dist;
		
		// 计算完美滑动距离
		perfectSlideDist = BLUtility.getPerfectSlideDist(playerToBasketDist);
		
		// 为玩家设置朝向与位置
		base.transform.position = position;
		// Yaw from atan2(x, z) points the player's forward axis from the spot toward the
		// backboard.
		base.transform.eulerAngles = new Vector3(0.0f, rot, 0.0f);
		// 附加信息
		shootPosition = base.transform.position + Vector3.up * 1.8f;
		
		// 计算相机朝向与位置
		Vector3 planeDirection = center.normalized;
		// The camera sits 1 m behind the player, away from the hoop along the same line, at a
		// fixed height of 2.1 m.
		float offsetDist = 1.0f;
		float camHeight = 2.1f;
		Vector3 camPos = base.transform.position + planeDirection * offsetDist;
		cameraTransform.position = new Vector3(camPos.x, camHeight, camPos.z);
		cameraTransform.eulerAngles = base.transform.eulerAngles;
		
		// 初始化滑动距离
		this.slideDist = 0.0f;
		this.slideDistTouch = 0.0f;
	} // end ChangePlayerPosition()
	
	public void PrepareBall()
	{
		// 球的类型
		BLBallType ballType = BLBallType.CommonBall;
		// 实时概率
		float prob = 0.0f;
		// Special balls are only scheduled within the first ratedBall throws; after that every
		// ball is common.
		if(this.ballCount < judgment.level.ratedBall)
		{
			// 确定概率是否有效
			prob = (float)(judgment.deathBallNum - this.deathBallCount + (judgment.doubleBallNum - this.doubleBallCount))/(judgment.level.ratedBall - this.ballCount);
			if(prob > 1.0f)
			{
				prob = 1.0f;
			}
			
			// 决定特殊类型球的概率，是否满足要求
			if(Random.value < prob)
			{
				// 决定抛死亡球还是抛2分球
				float deathBallProb = 0.0f;
				// Splits the special draw in proportion to the remaining death and double quotas.
				// For example, 1 death and 3 double give 0.25.
				deathBallProb = (float)(judgment.deathBallNum - this.deathBallCount)/(judgment.deathBallNum - this.deathBallCount + (judgment.doubleBallNum - this.doubleBallCount));
				// 死亡球是概率判断
				if(Random.value < deathBallProb)
				{
					// 处理死亡球
					ballType = BLBallType.DeathBall;
					this.deathBallCount++;
				} // end if
				else
				{
					// 处理2分球
					ballType = BLBallType.DoubleBall;
					this.doubleBallCount++;
				} // end else
			} // end if
		} // end if
		else
		{
			
		} // end else
		
		// 投篮的总次数
		this.ballCount++;
		
		// 实例化预置球
		if(ballType == BLBallType.CommonBall)
		{
			// ballID 1, or any value outside 2..6, falls back to the default ball prefab.
			int choice = (int)BLDataShare.Instance.rcvLogin.game.ballID;
			Transform selectBall;
			if(choice == 1)
			{
				selectBall = this.ball;
			} // end if
			else if(choice >= 2 && choice <= 6)
			{
				selectBall = this.balls[choice - 2];
			} // end else if
			else
			{
				selectBall = this.ball;
			} // end else
			
			// 默认球
			preparedBall = Instantiate(selectBall, this.shootPosition, selectBall.localRotation) as Transform;
		} // end if
		else if(ballType == BLBallType.DeathBall)
		{
			// 死亡球
			preparedBall = Instantiate(deathBall, this.shootPosition, Quaternion.identity) as Transform;
		} // end else if
		else if(ballType == BLBallType.DoubleBall)
		{
			// 2分球
			preparedBall = Instantiate(doubleBall, this.shootPosition, doubleBall.localRotation) as Transform;
		} // end else
		// 增加球计数
		BLBallHandle.totalBallNum++;
		
		BLBallHandle ballHandle = preparedBall.GetComponent<BLBallHandle>();
		ballHandle.ballType = ballType;
		ballHandle.transform.parent = GameObject.Find("/AllBall").transform;
		
		
		Vector3 toBackboard = shootPosition - backboardPosition;
		Vector2 rotSelf = new Vector2(toBackboard.x, toBackboard.z);
		// Turns the ball around the vertical axis to face along the line from the shot point to
		// the backboard.
		float rotY = -(Mathf.Atan2(rotSelf.y, rotSelf.x) * Mathf.Rad2Deg - 90.0f);
		preparedBall.Rotate(Vector3.up, rotY, Space.World);
		
		// Stays kinematic while held so it does not fall; the throw turns physics on.
		preparedBall.rigidbody.isKinematic = true;
		// 初始化滑动距离，应付连续大滑动、大离开的情况
		this.slideDist = 0.0f;
		this.slideDistTouch = 0.0f;

		// 风力初始化
		if(judgment.level.operateMode == BLOperateMode.Direction)
		{
			// Uniform wind from -windForceMax to +windForceMax, rounded to one decimal. For
			// example, 1.37 becomes 1.4.
			float forceX = Random.value * (2.0f * BLUtility.windForceMax) - BLUtility.windForceMax;
			// 为了方便修改，保留小数点后一位
			forceX = Mathf.RoundToInt(forceX * 10.0f) / 10.0f;
			judgment.windForce = new Vector3(forceX, 0.0f, 0.0f);
		} // end if
		else
		{
			judgment.windForce = Vector3.zero;
		} // end else
	} // end PrepareBall()
	
	/// <summary>
	/// Guide-mode ball: always a common ball with no quota counting and a fixed wind of 2.0 in
	/// Direction mode, so the tutorial is repeatable.
	/// </summary>
	public void PrepareGuideBall()
	{
		// 球的类型
		BLBallType ballType = BLBallType.CommonBall;
		// 实例化预置球
			int choice = (int)BLDataShare.Instance.rcvLogin.game.ballID;
			Transform selectBall;
			if(choice == 1)
			{
				selectBall = this.ball;
			} // end if
			else if(choice >= 2 && choice <= 6)
			{
				selectBall = this.balls[choice - 2];
			} // end else if
			else
			{
				selectBall = this.ball;
			} // end else
			
			// 默认球
			preparedBall = Instantiate(selectBall, this.shootPosition, selectBall.localRotation) as Transform;

		// 增加球计数
		BLBallHandle.totalBallNum++;
		
		BLBallHandle ballHandle = preparedBall.GetComponent<BLBallHandle>();
		ballHandle.ballType = ballType;
		ballHandle.transform.parent = GameObject.Find("/AllBall").transform;
		
		
		Vector3 toBackboard = shootPosition - backboardPosition;
		Vector2 rotSelf = new Vector2(toBackboard.x, toBackboard.z);
		float rotY = -(Mathf.Atan2(rotSelf.y, rotSelf.x) * Mathf.Rad2Deg - 90.0f);
		preparedBall.Rotate(Vector3.up, rotY, Space.World);
		
		preparedBall.rigidbody.isKinematic = true;
		// 初始化滑动距离，应付连续大滑动、大离开的情况
		this.slideDist = 0.0f;
		this.slideDistTouch = 0.0f;

		// 风力初始化
		if(judgment.level.operateMode == BLOperateMode.Direction)
		{
			judgment.windForce = new Vector3(2.0f, 0.0f, 0.0f);
		} // end if
		else
		{
			judgment.windForce = Vector3.zero;
		} // end else
	} // end PrepareGuideBall()
	
	void Update()
	{
		// 踢出滑动操作的临界速度
		float x0 = 1.0f;
		// Line through (1, 100) and (4, 250): slope 50, offset 50. Energy level 2 gives a critical
		// speed of 150.
		float y0 = 100.0f;
		float x1 = 4.0f;
		float y1 = 250.0f;
		
		float tanValue = (y1 - y0)/(x1 - x0);
		float offsetValue = y0 - tanValue * x0;
		
		this.criticalTMSpeed = tanValue * judgment.energyLevel + offsetValue;
		
		// 处理连续大滑动，大离开的情况
		if(Input.touchCount > 0)
		{
			switch(Input.GetTouch(0).phase)
			{
			// Runs before the pause and game-over checks, so releasing a finger or a cancelled
			// touch always clears the touch flags, even while input is blocked.
			case TouchPhase.Ended:
			case TouchPhase.Canceled:
				this.hasTouch = false;
				this.isSamplingTouch = false;
				break;
			} // end switch
		} // end if

		// 游戏暂停时禁止滑动操作
		if(judgment.isGamePaused == true)
		{
			return;
		} // end if
		
		if(judgment.isGameOver == true)
		{
			return;
		} // end if

		if(judgment.level.gameMode == BLGameMode.LimitedTime || judgment.level.gameMode == BLGameMode.LimitedTimeAndBall)
		{
			// 时间不足，关闭滑动操作
			if(judgment.surplusTime <= 0.0f)
			{
				return;
			} // end if
		} // end if
		
		if(judgment.level.gameMode == BLGameMode.LimitedBall || judgment.level.gameMode == BLGameMode.LimitedTimeAndBall)
		{
			// 球数量不足，关闭滑动操作
			if(judgment.surplusBall <= 0)
			{
				return;
			} // end if
		} // end if
		
		// 时间与Miss有限模式
		if(judgment.level.gameMode == BLGameMode.LimitedTimeAndMiss)
		{
			if(judgment.surplusTime <= 0.0f || judgment.surplusMiss <= 0)
			{
				return;
			} // end if
		} // end if
		
		// 球篮与Miss有限模式
		if(judgment.level.gameMode == BLGameMode.LimitedBallAndMiss)
		{
			if(judgment.surplusBall <= 0 || judgment.surplusMiss <= 0)
			{
				return;
			} // end if
		} // end if
		
		// 有彩色球特效处理时禁止滑动操作
		if(judgment.hasColorBallNotScore == true)
		{
			return;
		} // end if
		
		// 等待一段时间才准备下次投篮
		if(isInCoolDownTime == true)
		{
			// When the cooldown ends, the spot changes first and then the ball spawns, so the new
			// ball appears at the new shootPosition.
			if(Time.time >= timeToChange)
			{
				isInCoolDownTime = false;
				if(this.shootCount >= this.sameShootNum)
				{
					this.shootCount = 0;
					this.sameShootNum = Random.Range(judgment.level.switchMin, judgment.level.switchMax);
					ChangePlayerPosition();
				} // end if
				// 给玩家准备球
				PrepareBall();
			} // end if

			// 延时开始抛球的时候，玩家不能操作
			return;
		} // end if

		// 极端情况下，防止空指针错误
		if(preparedBall == null)
		{
			return;
		} // end if
		
		if(Input.touchCount > 0)
		{
			if(Input.GetTouch(0).phase == TouchPhase.Began)
			{
				// 屏幕上按下
				beganTouchPos = BLUtility.LogicTouchPosition(Input.GetTouch(0).position);
				// 可以滑动
				isHoldBall = true;
				
				hasTouch = true;
				isSamplingTouch = true;
				touchList.Clear();
				touchMoveSpeed = maxTouchMoveSpeed;
			} // end if
		} // end if
		
		// 计算滑动速度
		if(isSamplingTouch == true)
		{
			// 采集当前触控点信息
			BLTouchPosition currTouchPos = new BLTouchPosition();
			currTouchPos.time = Time.time;
			// In the frame when the touch ends, isSamplingTouch is still true, so GetTouch(0) is
			// read here; with no touches this index would throw.
			currTouchPos.position = BLUtility.LogicTouchPosition(Input.GetTouch(0).position);
			touchList.Add(currTouchPos);

			// 保证容器最大可以容纳6个对象
			int maxSize = 6;
			// 超过最大容量时，弹出第一个对象
			if(touchList.Count > maxSize)
			{
				// Keeps a sliding window of the last 6 samples. Speed is measured across the
				// window, not per frame, which smooths jitter.
				touchList.RemoveAt(0);
			} // end if

			if(touchList.Count > 1)
			{
				// 记录集合中的数据要大于一个以上
				// 当前触控点位置
				BLTouchPosition currPos = touchList[touchList.Count - 1];
				// 最早触控点位置
				BLTouchPosition earlyPos = touchList[0];
				
				// 计算单位时间内的滑动距离
				touchMoveSpeed = (currPos.position.y - earlyPos.position.y)/(currPos.time - earlyPos.time);
			} // end if
			else
			{
				// 默认滑动速度
				touchMoveSpeed = maxTouchMoveSpeed;
			} // end else
		} // end if

		if(Input.touchCount > 0)
		{
			// 计算滑动距离与角度
			if(Input.GetTouch(0).phase == TouchPhase.Moved)
			{
				if(isTouchValid == true)
				{
					// 是有效触控
					if(isHoldBall == true)
					{
						// Only upward progress counts: slideDist is monotonic within a swipe and
						// capped at 620.
						slideDistTouch = BLUtility.LogicTouchPosition(Input.GetTouch(0).position).y - beganTouchPos.y;
						// 只有增大滑动距离的时候，滑动距离改变
						if(slideDistTouch > slideDist)
						{
							slideDist = slideDistTouch;
							
							// 不能大于620
							if(slideDist > 620.0f)
							{
								slideDist = 620.0f;
							} // end if
						} // end if
						
						// 滑动距离足够时，根据滑动速度强制投篮
						if(slideDist > 100.0f)
						{
							// 滑动速度低于临界值
							if(touchMoveSpeed < criticalTMSpeed)
							{
								// 踢球
								isForceShoot = true;
								// A slow drag after more than 100 units of slide fires the shot
								// now. Clearing isTouchValid keeps the later Ended phase from
								// shooting twice.
								isTouchValid = false;
								isSamplingTouch = false;
							} // end if
						} // end if
					} // end if
				} // end if
			} // end if
		} // end if
		
		// 踢球
		if(Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended  && isTouchValid == true || isForceShoot)
		{
			// GetTouch(0) is also reached when a forced shot is pending and no touch is present.
			Vector2 touchEnd = BLUtility.LogicTouchPosition(Input.GetTouch(0).position);
			
			if(isHoldBall)
			{
				// 滑动距离
				float slideDistance = touchEnd.y - beganTouchPos.y;
				
				// 滑动距离足够时才投篮
				if(slideDist > 100.0f)
				{
					// 限制符合物理模型的扣力值，扣力值最大长度为620
					if(slideDistance > 620.0f)
					{
						touchEnd.y = beganTouchPos.y + 620.0f;
					}
					
					// 启动篮球动力模拟
					Transform ball = this.preparedBall;
					// Cleared before launch so no other path can throw the same ball again.
					this.preparedBall = null;
					
					ball.rigidbody.isKinematic = false;
					Rigidbody ballRigid = ball.GetComponent<Rigidbody>();
					Vector3 v0 = Vector3.zero;
					float roundAngle = 0.0f;
					// 只有向上的速度才有效
					if(this.judgment.level.operateMode == BLOperateMode.Strength)
					{
						v0 = BLUtility.getShootVelocity(this.shootPosition, this.backboardPosition);
					} // end if
					else if(this.judgment.level.operateMode == BLOperateMode.Direction)
					{
						v0 = BLUtility.getShootVelocityWithWind(this.shootPosition, this.backboardPosition, this.judgment.windForce.x, out roundAngle);
					} // end else
					
					// 计算速度方向之间的夹角
					Vector2 vBall = touchEnd - beganTouchPos;
					vBall.Normalize();

					// Swipe angle from straight up in degrees; a right swipe is positive.
					float turnAngle = -(Mathf.Atan2(vBall.y, vBall.x) * Mathf.Rad2Deg - 90.0f);
					BLUtility.slideAngle = "slide angle: " + turnAngle;
					
					if(this.judgment.level.operateMode == BLOperateMode.Strength)
					{
						// 拿出投篮者产生的触控旋转
						turnAngle /= 3.0f;
					} // end if
					else if(this.judgment.level.operateMode == BLOperateMode.Direction)
					{
						float slideAngle = BLUtility.getPerfectSlideAngle(judgment.windForce.x);
						// 处理顺风、逆风的滑动角度
						if(turnAngle*slideAngle > 0.0f)
						{
							// 顺风或逆风，滑动角度值非常有效
							float ratio = turnAngle / slideAngle;
							float percent = 0.25f;
							float sPercent = 1.0f - percent;
							ratio = percent * ratio + sPercent;
							turnAngle = roundAngle * ratio;
						} // end if
						else
						{
							// 混合风向与滑动产生的响应
							turnAngle /= 4.0f;
						} // end else
					} // end else if

					// 修正球篮角度值，允许玩家修改，并且修改角度是非线性的
					v0 = Quaternion.AngleAxis(turnAngle, Vector3.up) * v0;
					
					// 单独处理普通模式下滑动的响应
					if(this.judgment.level.operateMode == BLOperateMode.Strength)
					{
						// 计算玩家在实际距离下，与完美滑动之间的变化关系
						float perSlideDist = BLUtility.getPerfectSlideDist(playerToBasketDist);
						 
						// A slide within 80 units of perfect changes speed by only 4 percent of
						// the deviation; outside that band it changes by 10 percent. For example,
						// a slide at 1.5 times perfect and outside the band gives 0.1*1.5+0.9 =
						// 1.05.
						float coefficient = slideDist / perSlideDist;
	
						float percent = 1.0f;
						float sPercent = 0.0f;
						if(perSlideDist - 80.0f < slideDist && slideDist < perSlideDist + 80.0f)
						{
							percent = 0.04f;
							sPercent = 1.0f - percent;
						} // end if
						else
						{
							// 强球
							percent = 0.1f;
							sPercent = 1.0f - percent;
						} // end else
						
						// 融合滑动距离之后
						coefficient = percent * coefficient + sPercent;
						
						v0 *= coefficient;
					} // end if
					
					ballRigid.velocity = v0;
	
					// Spin axis is horizontal, roughly perpendicular to the flight path with ±30
					// degree jitter. Omega is 200 to 280.
					v0 = Quaternion.AngleAxis(-90.0f + (Random.value*60.0f - 30.0f), Vector3.up) * v0;
					// 不必考虑y轴
					v0.y = 0.0f;
					v0.Normalize();
					
					float omega = 240.0f + Random.value*80.0f - 40.0f;
					ballRigid.AddTorque(omega*v0, ForceMode.Acceleration);
					
					// In guide mode the ball is not counted and no next ball is prepared here.
					if(judgment.guideState==BLGuideState.None){
						judgment.surplusBall--;	
					}

					
					
					// 玩家的扣篮暂停
					isHoldBall = false;
					
					// 记录玩家是否已经发射过篮球
					hasShoot = true;
					
					// 有特定条件时，加载下一个球
					bool prepareTheNext = false;
					if(judgment.guideState==BLGuideState.None){
						if(judgment.level.gameMode == BLGameMode.LimitedBall || judgment.level.gameMode == BLGameMode.LimitedTimeAndBall)
						{
							// 球数量大于0时
							if(judgment.surplusBall > 0)
							{
								prepareTheNext = true;
							} // end if
						} // end if

						if(judgment.level.gameMode == BLGameMode.LimitedTime || judgment.level.gameMode == BLGameMode.LimitedTimeAndBall)
						{
							// 时间大于0时
							if(judgment.surplusTime > 0.0f)
							{
								prepareTheNext = true;
							} // end if
						} // end if
						// 时间与Miss有限模式
						if(judgment.level.gameMode == BLGameMode.LimitedTimeAndMiss)
						{
							if(judgment.surplusTime > 0.0f && judgment.surplusMiss > 0)
							{
								prepareTheNext = true;
							} // end if
						} // end if
						// 球数量与Miss有限模式
						if(judgment.level.gameMode == BLGameMode.LimitedBallAndMiss)
						{
							if(judgment.surplusBall > 0 && judgment.surplusMiss > 0)
							{
								prepareTheNext = true;
							} // end if
						} // end if
					}
					if(prepareTheNext == true)
					{
						// The next ball comes after 1.2 s in Direction mode or 0.4 s in Strength
						// mode.
						this.isInCoolDownTime = true;
						float shootingTime = 0.0f;
						if(judgment.level.operateMode == BLOperateMode.Direction)
						{
							shootingTime = 1.2f;
						} // end if
						else if(judgment.level.operateMode == BLOperateMode.Strength)
						{
							shootingTime = 0.4f;
						} // end else if
						this.timeToChange = Time.time + shootingTime;
						
						this.shootCount++;
					} // end if
				} // end if
			} // end if
			// 操作结束，终止踢球操作
			isForceShoot = false;
			isTouchValid = true;
		}
	} // end Update()
	
	/**
	 * 处理不规则更新，包括演示模式放球操作
	 */
	void FixedUpdate()
	{
		// 时间不足，关闭滑动操作
		if(judgment.level.gameMode == BLGameMode.LimitedTime || judgment.level.gameMode == BLGameMode.LimitedTimeAndBall)
		{
			if(judgment.surplusTime <= 0.0f)
			{
				return;
			} // end if
		} // end if
		// 球数量不足，关闭滑动操作
		if(judgment.level.gameMode == BLGameMode.LimitedBall || judgment.level.gameMode == BLGameMode.LimitedTimeAndBall)
		{
			if(judgment.surplusBall <= 0)
			{
				return;
			} // end if
		} // end if

		// 有彩色球特效处理时禁止滑动操作
		if(judgment.hasColorBallNotScore == true)
		{
			return;
		} // end if
		
		// 1.5秒轮播一次投篮
		if(Time.time > nextShootTime && Application.platform == RuntimePlatform.OSXEditor)
		{
			nextShootTime = Time.time + 1.5f;

			// 抛篮球
			PrepareBall();
			
			Transform ball = null;
			if(preparedBall != null)
			{
				// 启动篮球动力模拟
				ball = this.preparedBall;
				ball.rigidbody.isKinematic = false;
				this.preparedBall = null;
			} // end if
			else
			{
				return;
			} // end else
			
			Rigidbody ballRigid = ball.GetComponent<Rigidbody>();
			Vector3 v0 = Vector3.zero;
			float roundAngle = 0.0f;
			// 只有向上的速度才有效
			if(this.judgment.level.operateMode == BLOperateMode.Strength)
			{
				// Strength velocity here also receives factor, unlike the player throw.
				v0 = BLUtility.getShootVelocity(this.shootPosition, this.backboardPosition, this.factor);
			} // end if
			else if(this.judgment.level.operateMode == BLOperateMode.Direction)
			{
				v0 = BLUtility.getShootVelocityWithWind(this.shootPosition, this.backboardPosition, this.judgment.windForce.x, out roundAngle);
			}
			
			ballRigid.velocity = v0;
		} // end if
	} // end FixedUpdate()
} // end class BLPlayerShoot
