using UnityEngine;

public class BallTouchGround : BallTouchObstacle {

	private float audioTimer;
	private Timer timeModeTimer;
	private bool timeModeStart;

	// Use this for initialization
	void Start () {
		timeModeStart = false;
	}

	void TimeModeOver() {
		mainUI.GetComponent<MainUI>().shooter.GameOver();
	}

	// Update is called once per frame
	void Update () {
		if(paused) {
			return;
		}
		// In TimeMode a 90 s timer starts on the first playing frame. Until then the shown time
		// stays pinned at 90.
		if(mainUI.GetComponent<MainUI>().shooter.playStatus == PlayStatus.GAME_PLAYING && (!timeModeStart)
				&& GameGlobal.instance().mode == GameMode.TimeMode) {
			timeModeStart = true;
			timeModeTimer = Timer.createTimer("TimeMode");
			timeModeTimer.startTiming(90, TimeModeOver, null);
		}
		if(!timeModeStart && GameGlobal.instance().mode == GameMode.TimeMode)
		{
			GameGlobal.instance ().timeModeTime = 90;
			return;
		}

		if(GameGlobal.instance().mode == GameMode.TimeMode)
		{
			audioTimer += Time.deltaTime;
			// Ticks play only in the last 15 s, at intervals of 2*left/90 + 0.1. At 15 s left that
			// is about 0.43 s, and at 1 s left about 0.12 s.
			if(timeModeTimer.GetLeftTime() > 0 && timeModeTimer.GetLeftTime() <= 15 && audioTimer > (2 * timeModeTimer.GetLeftTime() / 90) + 0.1f) {
				if(GameGlobal.instance().soundOpen > 0)
				{
					GetComponent<AudioSource>().Play ();
				}
				audioTimer = 0;
			}

			GameGlobal.instance ().timeModeTime = (int)timeModeTimer.GetLeftTime ();
		}
	}
}
