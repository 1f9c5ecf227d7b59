/*
 * Drives a swipe-to-shoot ball game with a three-state machine. A pooled ball is launched upward
 * from shotPoint (Charging), then floats and waits for a tap on it (Ready), then a swipe starting
 * from that touch sets power and direction (DirectionAndPower). CountDownGenBall starts a
 * countdown that ends in FTGenBallCallBack, which sets play status and spawns the first ball, and
 * each successful shot schedules the next GenBall through a Timer. Update dispatches on the state
 * every frame, while FixedUpdate freezes the ball in every state except Charging. After game over,
 * balls that are still active are forced off after five seconds.
 */
using UnityEngine;
using UnityEngine.UI;


public class Shooter : PauseBehaviour
{

	/// <summary>
	/// The state field defaults to Charging, the first member. So before any ball exists, Update
	/// only runs ChargeBall, which checks for a null ball, and FixedUpdate leaves the still-unset
	/// rigidbody alone.
	/// </summary>
	private enum ShotState
	{
		Charging,
		Ready,
		DirectionAndPower,
	}

	// Shooting power
	public float shotPower
	{
		get; private set;
	}

	// Shooting direction
	public Vector3 direction
	{
		get; private set;
	}

	// Shooting surface of the camera, it should be nearby the net.
	public Camera cameraForShooter;
	// All balls
	public static int BALL_COUNT = 10;
	// Shoot target Z
	public float targetZ = 12f;
	// Minimum power
	public float shotPowerMin = 3f;
	// Maximum power
	public float shotPowerMax = 12f;
	// Offset for y, affect curve of trajector
	public float offsetY = 100f;
	// Threshold of minimun time
	public float shotTimeMin = 0.2f;
	// Threshold of maximum time
	public float shotTimeMax = 0.55f;
	// Torque
	public float torque = 30f;
	// Z offset for first shot position
	public float offsetZShotPoint = 1f;
	// Force taken ball roll up
	public float powerToRoll = 50f;
	// Timeout to cancel shot 
	public float timeoutForShot = 5f;
	// Shot position of ball
	public Transform shotPoint;
	// Prefab of ball
	public GameObject ballPrefab;
	// The net going to shot
	public Cloth net;
	// The view object
	public Canvas mainUI;
	// Used for floating
	private float originalY;
	// Rotation applied to the floating ball each frame
	public float RandomRotationStrenght = 0.1f;
	// Force float strenght
	public float floatStrength = 0.04f;
	// Which ball is using
	private GameObject objBall;
	// Rigidbody of ball
	private Rigidbody ballRigidbody;
	// Shooting start time
	private float startTime;
	/// <summary>
	/// Pool of ball objects reused by GenBall. Only the first BALL_COUNT entries are scanned, so
	/// the array needs at least that many.
	/// </summary>
	public GameObject[] Balls;
	public GoalArea goalArea;
	public Text statText;
	public Text mouseText;
	public Text logText;
	// Fist touch position
	private Vector2 touchPos;

	// Fist touch position  one TouchPhase.Began
	private Vector3 m_firstTouchPos;

	// second touch position one TouchPhase.Ended
	private Vector3 m_secondTouchPos;

	// the swipe vector
	private Vector3 m_currentSwipe;
	/// <summary>
	/// Index into each ShotBall's ballMaterial array. It is read at Start from the SelectedBall
	/// preference that the shop writes, and is 0 when the key is missing.
	/// </summary>
	private int ballMaterialIndex;
	/// <summary>
	/// Makes CheckBallStuck schedule the forced clean-up at most once per game.
	/// </summary>
	private bool stuckChecked;


	private string statAll = string.Empty;
	private string statReady = string.Empty;
	private int statCount = 0;
	private int mouseCount = 0;
	private int mouseCount2 = 0;

	private int mouseAll = 0;
	private string logStr = string.Empty;
	private int currFrame=0;
	private ShotState state;
	private float touch_x = 0;
	/// <summary>
	/// Schedules the first ball after 1.5 s by default, or 2.5 s when a buff was chosen. Meanwhile
	/// the countdown sound plays three times, at 0, 0.33 and 0.66 s.
	/// </summary>
	public void CountDownGenBall()
	{
		float countDownTime = 1.5f;
		BuffSelect buffSelect = mainUI.GetComponent<MainUI>().buffSelect.GetComponent<BuffSelect>();

		if (buffSelect.CrazyChosen || buffSelect.ImproveChosen)
		{
			countDownTime = 2.5f;
		}


		Timer timer = Timer.createTimer("CountDownTimer");
		timer.startTiming(countDownTime, FirstTimeGenBall);
		SoundController.data.playCountDown();
		Timer timerSound2= Timer.createTimer("timerSound2");
		timerSound2.startTiming(0.33f, this.playCountdownSound);
		Timer timerSound1= Timer.createTimer("timerSound1");
		timerSound1.startTiming(0.66f, this.playCountdownSound);
	
	}
	public void playCountdownSound()
	{
		SoundController.data.playCountDown();
	}
	public void GameOver()
	{
		playStatus = PlayStatus.GAME_OVER;
	}
	/// <summary>
	/// Returns true only when none of the first BALL_COUNT pooled balls is active in the hierarchy.
	/// </summary>
	public bool AllBallsInactive()
	{
		for (int i = 0; i < BALL_COUNT; i++)
		{
			if (Balls[i].activeInHierarchy)
			{
				return false;
			}
		}
		return true;
	}


	void Start()
	{
		touchPos.x = -1;
		// These assignments replace whatever the Inspector set for the floating motion.
		RandomRotationStrenght = 1f;
		floatStrength = 0.075f;
		playStatus = PlayStatus.GAME_READY;
		statCount = 0;
		mouseCount = 0;
		mouseCount2 = 0;
		mouseAll = 0;
		logStr = string.Empty;
		currFrame = 0;
		GameGlobal.instance().surviveModeFailTimes = 0;
		// Count mode starts each game with 50 throws, which ShootBall decrements.
		GameGlobal.instance().throwNumScoreMode = 50;
		GameGlobal.instance().score = 0;
		ballMaterialIndex = PlayerPrefs.GetInt("SelectedBall");
		stuckChecked = false;

		MusicBackground.Instance.StopMucis();
	}
	void Update()
	{
		if (paused)
		{
			return;
		}
		currFrame++;
		// Only bookkeeping for statistics; the release that cancels or fires a shot is handled in
		// CheckTrigger and CheckShot.
		if (Input.GetMouseButtonUp(0))
		{

			mouseAll++;
			statAll = mouseAll + state.ToString() + ":" + statReady;
			touch_x = touchPos.x;
		
			strLog(state.ToString()+"_"+currFrame.ToString() + "_mup>");
		}
		CheckBallStuck();
		if (state == ShotState.Charging)
		{
			ChargeBall();
		}
		else if (state == ShotState.Ready)
		{
			FloatingBall();
			CheckTrigger();
		}
		else if (state == ShotState.DirectionAndPower)
		{
			CheckShot();
		}
	}
	void FixedUpdate()
	{

		if (paused)
		{
			return;
		}
		// Outside Charging the ball must stay put, so its velocities are cleared every physics
		// step. ShootBall's impulse still takes effect because CheckShot switches the state to
		// Charging in the same frame.
		if (state != ShotState.Charging)
		{
			ballRigidbody.velocity = Vector3.zero;
			ballRigidbody.angularVelocity = Vector3.zero;
		}
	}
	/// <summary>
	/// Acts only while gravity is off, which means the ball has not been shot yet. It spins the
	/// ball and sets its y to originalY + sin(Time.time)·floatStrength. With 0.075 the ball moves
	/// between originalY−0.075 and originalY+0.075 over about 6.28 s.
	/// </summary>
	void FloatingBall()
	{
		if (!ballRigidbody.useGravity)
		{
			// On game over the waiting ball is hidden, though the rest of the method still runs
			// this frame.
			if (playStatus == PlayStatus.GAME_OVER)
			{
				objBall.SetActive(false);
			}
			ballRigidbody.transform.Rotate(RandomRotationStrenght, RandomRotationStrenght, RandomRotationStrenght);
			// The ball bobs up and down around originalY by up to floatStrength.
			float offsetY = originalY + ((float)System.Math.Sin(Time.time) * floatStrength);
			Vector3 floatPosition = ballRigidbody.transform.position;
			ballRigidbody.transform.position = new Vector3(floatPosition.x, offsetY, floatPosition.z);
			return;

		}

	} // FloatingBall

	/// <summary>
	/// Countdown callback that starts the music if sound is on. The first ball waits until MainUI's
	/// energy buff check calls FTGenBallCallBack.
	/// </summary>
	private void FirstTimeGenBall()
	{
		if (GameGlobal.instance().soundOpen > 0)
		{
			MusicBackground.Instance.PlayMusic();
		}
		mainUI.GetComponent<MainUI>().PlayDoingMusic();


		mainUI.GetComponent<MainUI>().EnegyBuffEffectCheck(FTGenBallCallBack);

	}
	private void FTGenBallCallBack()
	{
		playStatus = PlayStatus.GAME_PLAYING;
		GenBall();
	}

	/// <summary>
	/// Takes the first inactive pooled ball, but only when no ball is currently held. If all
	/// BALL_COUNT balls are active, nothing is spawned.
	/// </summary>
	private void GenBall()
	{
		if (!mainUI.GetComponent<MainUI>().bannerActive)
		{
			AdsManager.instance().showADBanner(BannerAlign.BOTTOM_Y_15);
			mainUI.GetComponent<MainUI>().bannerActive = true;
		}

		if (objBall == null)
		{
			for (int i = 0; i < BALL_COUNT; i++)
			{
				if (!Balls[i].activeInHierarchy)
				{
					objBall = Balls[i];
					objBall.SetActive(true);
					ballRigidbody = objBall.GetComponent<Rigidbody>();
					// The start point is shotPoint's local position shifted by offsetZShotPoint up
					// in z and down in y, then mapped through shotPoint's transform. With the
					// default of 1, each shift is one unit.
					Vector3 shotPos = shotPoint.transform.localPosition;
					shotPos.z += offsetZShotPoint;
					shotPos.y -= offsetZShotPoint;
					objBall.transform.position = shotPoint.transform.TransformPoint(shotPos);
					objBall.transform.eulerAngles = shotPoint.transform.eulerAngles;
					ballRigidbody.velocity = Vector3.zero;
					ballRigidbody.angularVelocity = Vector3.zero;
					// With gravity off, the upward impulse of powerToRoll makes the ball rise
					// until ChargeBall sees it level with shotPoint.
					ballRigidbody.useGravity = false;
					// Clears per-shot flags left over from the ball's previous use in the pool.
					objBall.GetComponent <ShotBall> ().goal = false;
					objBall.GetComponent<ShotBall> ().failGoalComplete = false;
					ballRigidbody.AddForce(shotPoint.transform.TransformDirection(new Vector3(0,powerToRoll,0)), ForceMode.Impulse);
					objBall.GetComponent<Renderer>().material = objBall.GetComponent<ShotBall>().ballMaterial[ballMaterialIndex];
					break;
				}
			}
		}
	}

	/// <summary>
	/// Switches to Ready once the rising ball is within 0.1 units of shotPoint's height. The
	/// originalY captured here becomes the centre of the float motion.
	/// </summary>
	void ChargeBall()
	{

		if (objBall != null)
		{ 
			if (playStatus == PlayStatus.GAME_OVER)
			{
				objBall.SetActive(false);
			}

			var diff = Mathf.Abs(shotPoint.transform.position.y - objBall.transform.position.y);
		
			if (diff <= 0.1f)
			{
 
				state = ShotState.Ready;
				statReady = "#1";
				strLog(statReady + ">");
				originalY = ballRigidbody.transform.position.y;

				return;
			}
		}

	}
	/// <summary>
	/// Works in two phases keyed on touchPos.x, where −1 means no touch is held. A press that
	/// raycasts onto an idle ShotBall marks it active and records the press position. On later
	/// frames, releasing without moving cancels, while any movement starts the timed swipe.
	/// </summary>
	private void CheckTrigger()
	{

		// If the touch position archived mimimum threshold, it can shot
		if (touchPos.x < 0)
		{
			if (Input.GetMouseButtonDown(0))
			{
				Ray ray = cameraForShooter.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit;
				if (Physics.Raycast(ray, out hit, 100))
				{
					var target = hit.collider.transform.GetComponent<ShotBall>();
					if (target != null &&  !target.isActive)
					{
						target.ChangeActive();
						touchPos = Input.mousePosition;
						shotPower = 0;
						m_firstTouchPos = Input.mousePosition;
						strLog("mdw>");

					}
				}
			}
		}
		else
		{

			if (Input.GetMouseButtonUp(0))
			{
				mouseCount2++;

				state = ShotState.Ready;
				statReady = "#2";
				strLog(statReady + ">");

				touchPos.x = -1;
				objBall.GetComponent<ShotBall>().ResetActive();
				return;
			}
			// Any pixel of movement counts as the start of a swipe. startTime opens the interval
			// that ShootBall turns into power, and the swipe origin is moved to the current
			// pointer.
			if (touchPos.x != Input.mousePosition.x || touchPos.y != Input.mousePosition.y)
			{
				touchPos.x = -1;
				startTime = Time.time;
				state = ShotState.DirectionAndPower;
				m_firstTouchPos = Input.mousePosition;
				// Avoid false shot
				statCount++;
			}

		}
	}
	/// <summary>
	/// On release, a successful ShootBall hands the ball to physics (Charging) and drops the
	/// reference so GenBall can pick the next one. A rejected shot returns the same ball to Ready.
	/// A swipe held longer than timeoutForShot also falls back to Ready.
	/// </summary>
	void CheckShot()
	{

		float elapseTime = Time.time - startTime;
		if (Input.GetMouseButtonUp(0))
		{
			mouseCount++;
			if (objBall != null)
			{ if (ShootBall(elapseTime))
				{
					state = ShotState.Charging;
					objBall = null;
				}
				else
				{
					state = ShotState.Ready;
					statReady = "#3";
					strLog(statReady + ">");

					touchPos.x = -1;
					objBall.GetComponent<ShotBall>().ResetActive();
				}
			}
		}


		if (elapseTime > timeoutForShot)
		{
			state = ShotState.Ready;
			statReady = "#4";
			strLog(statReady + ">");
			objBall.GetComponent<ShotBall>().ResetActive();
		}
	}

	/// <summary>
	/// Returns false without moving the ball when the swipe took longer than shotTimeMax or ended
	/// lower than it began; otherwise it fires and returns true.
	/// </summary>
	bool ShootBall(float elapseTime)
	{

		// When elapse time is lower than threshold, use maximum power
		if (elapseTime < shotTimeMin)
		{
			// A swipe faster than shotTimeMin gets full power.
			shotPower = shotPowerMax;
			Debug.LogFormat("elapseTime < shotTimeMin shot powder={0}",shotPower);
	
		}
		else if (elapseTime > shotTimeMax)
		{
			Debug.Log("shotTimeMax < elapseTime,shot false");

			return false;
			
		}
		else
		{
			// Between threshold min and max, assign based on elapse time
			float min = shotTimeMin * 10000;
			float max = shotTimeMax * 10000;
			float value = elapseTime * 10000;
			// The 10000 scaling cancels out, so t is (elapsed−min)/(max−min). With the defaults,
			// elapsed 0.375 gives t = (3750−2000)/(5500−2000) = 0.5 and power 12 − 9·0.5 = 7.5, so
			// slower swipes get less power.
			float t = (value - min) / (max - min);
			shotPower = shotPowerMax - (shotPowerMax - shotPowerMin) * t;
		}
		// The swipe ends at the pointer position on release.
		m_secondTouchPos = Input.mousePosition;
		// Input.mousePosition has z 0, so the end point is taken 5 units deeper than the start
		// when both are converted to world space.
		m_secondTouchPos.z = m_firstTouchPos.z+5f;
		//mouse/finger moved direction 
		m_currentSwipe = new Vector3(m_secondTouchPos.x - m_firstTouchPos.x,m_secondTouchPos.y - m_firstTouchPos.y,m_secondTouchPos.z - m_firstTouchPos.z);
		// A swipe that ends lower on screen than it started is rejected.
		if (m_secondTouchPos.y - m_firstTouchPos.y <0)
		{
			
			Debug.LogFormat("y2={0},y1={1},false!",m_secondTouchPos.y,m_firstTouchPos.y);
			return false;
		}
		//initial position of the mouse/finger 
		Vector3 posA = cameraForShooter.ScreenToWorldPoint(m_firstTouchPos);
		//position of the mouse/finger after moving
		Vector3 posB = cameraForShooter.ScreenToWorldPoint(m_secondTouchPos);
		//adding some power to the Y axis of the finger/mouse position, so it throws higher up on the screen
		posB.y += shotPower;
		//converting the shooting path
		Vector3 postFormula = new Vector3(posB.x - posA.x, posB.y - posA.y, posB.z - posA.z);
		//multiplying the final value since the screen is too small for full throw
		postFormula.x *= 4;



		//normalizing the vector
		postFormula.Normalize ();
		m_currentSwipe.Normalize();

		// Calcuate direction from shot point to target.
		Vector3 target = Input.mousePosition;
		// The public direction aims from the shot point, shifted by offsetZShotPoint in z, toward
		// the world point under the pointer at depth targetZ.
		target.z = targetZ;
		target = cameraForShooter.ScreenToWorldPoint(target);
		// Lower power raises the aim point more. With offsetY 100, power 12 adds about 8.3 and
		// power 3 adds about 33.3.
		target.y += offsetY / shotPower;
		Vector3 sp = shotPoint.position;
		sp.z += offsetZShotPoint;
		direction = (target - sp).normalized;



		// Adding force
		ballRigidbody.AddForceAtPosition(postFormula * shotPower, ballRigidbody.transform.position, ForceMode.Impulse);

		// Torque
		ballRigidbody.useGravity = true;
		// The impulse just applied follows postFormula, the normalized world-space swipe with its
		// x part quadrupled, scaled by shotPower. Gravity is now on, so FloatingBall no longer
		// acts on this ball, and torque about shotPoint's negative right axis spins it.
		ballRigidbody.AddTorque(-shotPoint.transform.right * torque);
		// A ball thrown during storm status scores 2 instead of 1.
		if (mainUI.GetComponent<MainUI>().goalArea.energyBar.GetComponent<EnergyProgress>().stormStatus)
		{
			objBall.GetComponent<ShotBall>().goalScore = 2;
		}
		else
		{
			objBall.GetComponent<ShotBall>().goalScore = 1;
		}
		if (GameGlobal.instance().mode == GameMode.CountMode)
		{
			GameGlobal.instance().throwNumScoreMode--;
			// In count mode the last throw ends the game and returns before the next ball is
			// scheduled.
			if (GameGlobal.instance().throwNumScoreMode <= 0)
			{
				GameOver();
				return true;
			}
		}
		// The next ball is spawned after 0.02 s during storm status and after 0.12 s otherwise.
		if (playStatus == PlayStatus.GAME_PLAYING)
		{
			Timer timer = Timer.createTimer("Timer");

			if (goalArea.GetComponent<GoalArea>().energyBar.GetComponent<EnergyProgress>().stormStatus)
			{
				timer.startTiming(0.02f, GenBall);
			}
			else
			{
				timer.startTiming(0.12f, GenBall);
			}
		}
		return true;

	}
	void strLog(string log)
	{
	}
	/// <summary>
	/// Once the game is over, any ball still active starts a single five-second timer that
	/// deactivates the whole pool.
	/// </summary>
	void CheckBallStuck()
	{
		if (playStatus == PlayStatus.GAME_OVER && !AllBallsInactive() && !stuckChecked)
		{
			stuckChecked = true;
			Timer timer = Timer.createTimer("ForceAllBallsInactive");
			timer.startTiming(5f, ForceAllBallsInactive);
		}
	}

	private void ForceAllBallsInactive()
	{
		for (int i = 0; i < BALL_COUNT; i++)
		{
			if (Balls[i].activeInHierarchy)
			{
				Balls[i].SetActive(false);
			}
		}
	}
	/// <summary>
	/// Set by Start, FTGenBallCallBack and GameOver. The next GenBall is scheduled after a shot
	/// only while this reads GAME_PLAYING.
	/// </summary>
	public PlayStatus playStatus
	{
		get; private set;
	}
}
