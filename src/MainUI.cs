/*
 * Runs one round of play on screen. Start sets up the HUD panel for the current mode and then
 * opens one of three things: the buff choice, the tutorial, or play itself through
 * TutorialComplete. While the round runs, Update refreshes the HUD counter, starts a banner 6.5
 * seconds after play begins and watches the shooter. Once the shooter reports game over and every
 * ball is inactive, GameComplete runs once: it saves a new best under the key from ModeString,
 * replays level progress from values backed up in Start, and shows the complete panel. Every
 * method that loads another scene first calls StartPlayTime to put Time.timeScale back to 1.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class MainUI : CommonUI
{
	public GoalArea goalArea;
	public Text textScore;
	public GameObject pausePanel;
	public GameObject completePanel;
	public GameObject playingPanel;
	public GameObject timerPanel;
	public GameObject countPanel;
	public GameObject survivePanel;
	public Text time;
	public Text count;
	public Text survive;
	public Text nowScoreText;
	public Text bestScoreText;
	public Text flashNumText;
	public Image goalScore;
	public GameObject[] wonderfulPrefabs;
	public Transform wonderfulLocation;
	public int wonderScore;
	public Image scoreTitle;
	public Image completeTitle;
	public Image completeScore;
	public Image completeBestScore;
	public Button completePlayAgain;
	public GameObject mainHurryUp;
	public Button soundBtn;
	public Button shopBtn;
	public Image completeNewRecord;
	public GameObject teachingPanel;
	public GameObject tutorialAnimation;
	public Image mainHowToPlay;
	public Shooter shooter;
	public GameObject videoFlash;
	public GameObject videoObject;
	public UnityEngine.UI.Text adinfo;
	public UnityEngine.UI.Text adinfo2;
	public UpgradeProgress progress;
	public GameObject buffSelect;
	public GameObject buffEffect1;
	public GameObject buffEffect2;
	public GameObject buffEffectScreen1;
	public GameObject buffEffectScreen21;
	public GameObject buffEffectScreen22;
	public GameObject energyBuffEffect;
	public GameObject energyBar;
	public Image buffImage;
	public Image modeIcon;

	/// <summary>
	/// Only one of these two tracks plays at a time, because each Play method pauses the other one
	/// first.
	/// </summary>
	AudioSource doingAudio;
	AudioSource hurryUpAudio;
	public bool crazyBuffChosen { get; private set; }
	public bool improveBuffChosen { get; private set; }
	public int historyBestScore { get; private set; }
	/// <summary>
	/// These three backups are read in Start, before this round adds any score, so CheckUpgrade can
	/// replay the bar from where the round began.
	/// </summary>
	public int nextLevelRequireScoreBackup { get; private set; }
	public int currentModeLevelBackup { get; private set; }
	public int currentModeScoreBackup { get; private set; }

	/// <summary>
	/// Set by GamePause and read by GameResume: 0 means the doing track was playing, 1 means the
	/// hurry-up track.
	/// </summary>
	int gamePauseMusicIndex;
	/// <summary>
	/// Makes GameComplete run only once, even though the game-over condition stays true on every
	/// later frame.
	/// </summary>
	bool gameOver;
	public bool bannerActive;
	/// <summary>
	/// Stays at default(DateTime) until TutorialComplete stamps it, which is how BannerActiveCheck
	/// tells that play has not yet started.
	/// </summary>
	DateTime bannerStartTime;

	ShowUnityAD unityAd;

	void Awake ()
	{
		// isEnglish is used directly as an index, so it must be a valid index into every localized
		// sprite array below.
		int isEnglish = GameGlobal.instance().isEnglish;
		scoreTitle.sprite = ResourcesManager.instance ().mainScoreTitle [isEnglish];
		completeTitle.sprite = ResourcesManager.instance ().mainCompleteTitle [isEnglish];
		completeScore.sprite = ResourcesManager.instance ().mainCompleteScore [isEnglish];
		completeBestScore.sprite = ResourcesManager.instance ().mainCompleteBestScore [isEnglish];
		completePlayAgain.GetComponent<Image>().sprite = ResourcesManager.instance ().mainCompletePlayAgain [isEnglish];
		mainHurryUp.GetComponent<Image>().sprite = ResourcesManager.instance ().mainHurryUp [isEnglish];
		mainHowToPlay.sprite = ResourcesManager.instance ().mainHowToPlay [isEnglish];
	}

	void VideoFlashAddAnimator ()
	{
		Animator anim = videoFlash.gameObject.AddComponent<Animator> ();
		anim.runtimeAnimatorController = (RuntimeAnimatorController)Instantiate(Resources.Load ("Animations/FlashImg", typeof(RuntimeAnimatorController)));
	}

	void Start ()
	{
		base.Start ();

		gameOver = false;
		crazyBuffChosen = false;
		improveBuffChosen = false;

		timerPanel.SetActive (false);
		countPanel.SetActive (false);
		survivePanel.SetActive (false);

		// This needs at least two AudioSource components on this object, and their component order
		// decides which one is the doing track and which is the hurry-up track.
		AudioSource[] AllAudios = GetComponents<AudioSource> ();
		doingAudio = AllAudios [0];
		hurryUpAudio = AllAudios [1];
		soundBtn.GetComponent<Image>().sprite = ResourcesManager.instance ().startSoundButton [GameGlobal.instance ().soundOpen];

		GameMode mode = GameGlobal.instance ().mode;
		if (mode == GameMode.TimeMode) {
			timerPanel.SetActive (true);
		} else if (mode == GameMode.CountMode) {
			countPanel.SetActive (true);
		} else if (mode == GameMode.SurviveMode) {
			survivePanel.SetActive (true);
		}

		// The mode enum is cast to an index, so the icon array must follow the enum's order.
		modeIcon.sprite = ResourcesManager.instance ().mainCompleteModeIcon [(int)mode];

		wonderScore = 0;

		string key = ModeString (mode);
		// PlayerPrefs.GetInt returns 0 for a missing key, so a mode that has never been played
		// starts with a best score of 0.
		historyBestScore = PlayerPrefs.GetInt (key);
		flashNumText.text = PlayerPrefs.GetInt ("FlashNum").ToString ();

		GameGlobal.instance ().AttachFlashNumText (flashNumText);
		nextLevelRequireScoreBackup = UpgradeManager.instance.NextLevelRequireScore (mode);
		currentModeLevelBackup = UpgradeManager.instance.CurrentLevel (mode);
		currentModeScoreBackup = UpgradeManager.instance.CurrentScore (mode);

		BuffColdDown.BuffCheck ();
		// TutorialComplete sets Tutorial to 1, so a positive value means the tutorial has been
		// seen. If buffs are in stock the buff choice opens first; otherwise play starts at once.
		if (PlayerPrefs.GetInt ("Tutorial") > 0) {
			if (PlayerPrefs.GetInt ("BuffCrazyNum") > 0 || PlayerPrefs.GetInt ("BuffImproveNum") > 0) {
				buffSelect.SetActive (true);
				playingPanel.SetActive (false);
			} else {
				buffSelect.SetActive (false);
				TutorialComplete ();
			}

		} else {
			buffSelect.SetActive (false);
			playingPanel.SetActive (false);
			teachingPanel.SetActive (true);
			tutorialAnimation.SetActive (true);
		}

		// The banner is removed when the round starts. BannerActiveCheck shows it again once play
		// has lasted 6.5 seconds.
		AdsManager.instance ().removeADBanner ();
		bannerActive = false;

		unityAd = this.gameObject.GetComponent<ShowUnityAD> ();
		// The flash animation is removed while no video ad is ready. Update adds it back as soon
		// as one becomes ready.
		if (!unityAd.AdReady ()) {
			Destroy (videoFlash.GetComponent<Animator> ());
		}
	}

	void Update ()
	{
		if (!bannerActive) {
			BannerActiveCheck (BannerAlign.BOTTOM_Y_15);
		}

		if (gameOver == false) {
			// Both conditions must hold, so the round ends only after the last ball in flight has
			// finished. The return skips this frame's HUD refresh.
			if (shooter.playStatus == PlayStatus.GAME_OVER && shooter.AllBallsInactive () == true) {
				gameOver = true;
				GameComplete ();
				return;
			}
		}

		GameMode mode = GameGlobal.instance ().mode;
		if (mode == GameMode.TimeMode) {
			time.text = GameGlobal.instance ().timeModeTime.ToString ();
		} else if (mode == GameMode.CountMode) {
			count.text = GameGlobal.instance ().throwNumScoreMode.ToString ();
		} else if (mode == GameMode.SurviveMode) {
			// The HUD shows the lives left, e.g. after 1 failure it shows 2.
			int surviveLeftTimes = 3 - GameGlobal.instance ().surviveModeFailTimes;
			survive.text = surviveLeftTimes.ToString ();
		}

		// Once the video ad has been shown, the flash animation is not added back.
		if (unityAd.adAlreadyShowed == false) {
			if (unityAd.AdReady () && videoFlash.GetComponent<Animator> () == null) {
				VideoFlashAddAnimator ();
			}
		}

	}

	void CheckUpgrade ()
	{
		int checkScore;
		// The score added to the bar is capped at the backed-up level requirement, e.g. a
		// requirement of 100 and a score of 130 adds 100.
		if (GameGlobal.instance ().score > nextLevelRequireScoreBackup) {
			checkScore = nextLevelRequireScoreBackup;
		} else {
			checkScore = GameGlobal.instance ().score;
		}

		// The bar is first reset to the pre-round level and score. With UpgradeImmediately false
		// and no callback, AddScore only animates here; ModeUpgrade instead passes true and a
		// refresh callback.
		progress.nextLevelRequireScore = nextLevelRequireScoreBackup;
		progress.currentScore = currentModeScoreBackup;
		progress.Value = currentModeScoreBackup;
		progress.level.text = "Lv." + currentModeLevelBackup;
		progress.mode = GameGlobal.instance ().mode;
		progress.UpgradeImmediately = false;
		progress.AddScore (checkScore, null);
	}

	void BannerActiveCheck (BannerAlign by)
	{
		if (!bannerActive && PlayerPrefs.GetInt ("Tutorial") > 0) {
			// bannerStartTime is set only by TutorialComplete, when play begins. While the buff
			// choice is up it is still unset, and no banner shows.
			if (bannerStartTime != default (DateTime) && DateTime.Now.Subtract (bannerStartTime).TotalSeconds > 6.5f) {
				// The flag is set before the banner is shown, so Update stops polling after the
				// first show.
				bannerActive = true;
				AdsManager.instance ().showADBanner (by);
			}
		}
	}

	public void PlayDoingMusic ()
	{
		// Does nothing while sound is off.
		if (GameGlobal.instance ().soundOpen > 0) {
			if (hurryUpAudio.isPlaying) {
				hurryUpAudio.Pause ();
			}
			doingAudio.loop = true;
			doingAudio.Play ();
		}
	}

	public void PlayHurryUpMusic ()
	{
		if (GameGlobal.instance ().soundOpen > 0) {
			if (doingAudio.isPlaying) {
				doingAudio.Pause ();
			}
			hurryUpAudio.loop = true;
			hurryUpAudio.Play ();
		}
	}

	void ShowDelayInter ()
	{
		// When interstitials are enabled, the ad is shown through AdShowCB after a 1-second timer.
		// Otherwise, if ModeUI has turned log display on, "N" is written to the log text.
		if (AdsManager.instance ().IsInterADEnable ()) {
			Timer timerDelay = Timer.createTimer ("ADTimer");
			timerDelay.startTiming (1f, AdShowCB, null, true, false, true);
		} else if (GameGlobal.instance ().inter_log_display) {
			// GamePause sets Time.timeScale to 0 before it calls this method and GameComplete does
			// not, so the text goes to adinfo2 while paused and to adinfo at game over.
			if (Time.timeScale == 0.0f) {
				adinfo2.text = "N";
			} else {
				adinfo.text = "N";
			}
		}	
	}

	void AdShowCB ()
	{
		AdsManager.instance ().showADInter ();
		if (GameGlobal.instance ().inter_log_display) {
			if (Time.timeScale == 0.0f) {
				adinfo2.text = AdsManager.instance ().interLog ();
			} else {
				adinfo.text = AdsManager.instance ().interLog ();
			}
		}
	}

	void StartPlayTime ()
	{
		// Time.timeScale is global and carries over into the next scene, so every scene change
		// goes through here first.
		Resume ();
		Time.timeScale = 1.0f;
	}

	void VideoAdCheck ()
	{
		// The ratio climbs by 34 per check and is capped: 34, 68, then 102 is cut to 100. Once it
		// reaches 100 the counter stops growing.
		if (AdsManager.instance ().R_video < 100) {
			AdsManager.instance ().videoAdsCnt++;
			AdsManager.instance ().R_video = AdsManager.instance ().videoAdsCnt * 34;
			if (AdsManager.instance ().R_video > 100) {
				AdsManager.instance ().R_video = 100;
			}
		}
		Debug.LogFormat ("video check cnt {0},R {1}", AdsManager.instance ().videoAdsCnt, AdsManager.instance ().R_video);
	}

	void InterAdCheck ()
	{		
		if (AdsManager.instance ().R_inter < 100) {
			int h = GameGlobal.instance ().score;
			AdsManager.instance ().interAdsCnt++;
			// The ratio is 25 per check, plus the points above 20. For example, on the 2nd check
			// with score 30 it is 2*25+10=60; with score 20 or less it is 50. It is capped at 100.
			if (h <= 20) {
				AdsManager.instance ().R_inter = AdsManager.instance ().interAdsCnt * 25;
			} else {
				AdsManager.instance ().R_inter = AdsManager.instance ().interAdsCnt * 25 + (h - 20);
			}
			if (AdsManager.instance ().R_inter > 100) {
				AdsManager.instance ().R_inter = 100;
			}
		}
	}

	public void GamePause ()
	{
		pausePanel.SetActive (true);

		InterAdCheck ();

		// The else-if means that if neither track is playing, the index keeps its last value (0 at
		// first), and GameResume restarts that track.
		if (doingAudio.isPlaying) {
			gamePauseMusicIndex = 0;
			doingAudio.Pause ();
		} else if (hurryUpAudio.isPlaying) {
			gamePauseMusicIndex = 1;
			hurryUpAudio.Pause ();
		}
		Pause ();
		// The pause message is broadcast first, then time is frozen. ShowDelayInter runs after
		// this, so it sees a time scale of 0.
		Time.timeScale = 0;

		ShowDelayInter ();
	}

	public void GameResume ()
	{		
		pausePanel.SetActive (false);
		if (gamePauseMusicIndex == 0) {
			PlayDoingMusic ();
		} else {
			PlayHurryUpMusic ();
		}
		StartPlayTime ();
	}

	public void GameRestart ()
	{
		pausePanel.SetActive (false);
		StartPlayTime ();
		LoadNextScene ("Main");
	}

	public void GameMenu ()
	{
		pausePanel.SetActive (false);
		StartPlayTime ();
		LoadNextScene ("Start");
	}

	public string ModeString (GameMode mode)
	{
		// Any mode not listed falls back to "TimeScore". ModeUI reads these same keys to show the
		// best scores.
		string key = "TimeScore";
		switch (mode) {
		case GameMode.TimeMode:
			key = "TimeScore";
			break;
		case GameMode.SurviveMode:
			key = "MultiScore";
			break;
		case GameMode.CountMode:
			key = "BounceScore";
			break;
		case GameMode.EndlessMode:
			key = "EndlessScore";
			break;
		}
		return key;
	}

	void CheckHighScore ()
	{
		// Only a strictly higher score is saved and sent to the leaderboard; a tie keeps the old
		// best and hides the new-record badge.
		if (GameGlobal.instance ().score > historyBestScore) {
			string key = ModeString (GameGlobal.instance ().mode);

			int newHighScore = GameGlobal.instance ().score;
			PlayerPrefs.SetInt (key, newHighScore);
			bestScoreText.text = newHighScore.ToString ();
			completeNewRecord.gameObject.SetActive (true);
			completeNewRecord.sprite = ResourcesManager.instance ().mainNewRecord [GameGlobal.instance ().isEnglish];
			LeaderboardFacade.NewScoreCommit (GameGlobal.instance ().mode, newHighScore);
			LeaderboardFacade.AchievementCommit (GameGlobal.instance ().mode, newHighScore);
		} else {
			completeNewRecord.gameObject.SetActive (false);
			bestScoreText.text = historyBestScore.ToString ();
		}
		nowScoreText.text = GameGlobal.instance ().score.ToString ();
	}

	//***shop btn animator***
	void ShopButtonAddAnimator ()
	{
		Animator anim = shopBtn.gameObject.AddComponent<Animator> ();
		anim.runtimeAnimatorController = (RuntimeAnimatorController)Instantiate(Resources.Load ("Animations/storeButton", typeof(RuntimeAnimatorController)));
	}

	void StopPlayMusic ()
	{
		doingAudio.Stop ();
		hurryUpAudio.Stop ();
	}

	void GameComplete ()
	{
		timerPanel.SetActive (false);
		countPanel.SetActive (false);
		survivePanel.SetActive (false);
		VideoAdCheck ();
		InterAdCheck ();
		// FindGameObjectWithTag finds only active objects and returns null when none is found,
		// hence the check.
		GameObject playingGroup = GameObject.FindGameObjectWithTag ("PlayingGroup");
		if (playingGroup != null) {
			playingGroup.SetActive (false);
		}
		
		completePanel.SetActive (true);
		// The best score is settled before the progress bar replays the round's score from the
		// Start backups.
		CheckHighScore ();
		CheckUpgrade ();
		StopPlayMusic ();
		SoundController.data.playGameOver ();
		AdsManager.instance ().showADBanner (BannerAlign.BOTTOM_Y_0);

		// The pause message is broadcast to scene objects, but Time.timeScale is left as it was,
		// unlike in GamePause.
		Pause ();

		if (GameGlobal.instance ().IsShopIconShake ()) {
			ShopButtonAddAnimator ();
		}

		// The video offer appears only when an ad is both ready and enabled.
		if (unityAd.AdReady()) {
			Debug.Log ("video ad ready!");
			if (AdsManager.instance ().IsVideoADEnable ()) {
				Debug.Log ("video ad enable");
				videoObject.SetActive (true);
			}
		} else {
			Debug.Log ("video ad disable");
		}
		ShowDelayInter ();
	}

	public void GameCompleteMenu ()
	{
		completePanel.SetActive (false);
		StartPlayTime ();
		LoadNextScene ("Start");
	}

	public void GameCompleteReStart ()
	{
		completePanel.SetActive (false);
		StartPlayTime ();
		LoadNextScene ("Main");
	}

	public void GameCompleteMode ()
	{
		completePanel.SetActive (false);
		StartPlayTime ();
		LoadNextScene ("Mode");
	}

	public void GameCompleteShop ()
	{
		completePanel.SetActive (false);
		StartPlayTime ();
		LoadNextScene ("Shop");
	}

	void Pause ()
	{
		// FindObjectsOfType returns only active objects. DontRequireReceiver lets objects without
		// an OnPauseGame handler ignore the message. The cost grows with the number of objects in
		// the scene.
		UnityEngine.Object[] sprites = FindObjectsOfType (typeof(GameObject));
		foreach (GameObject go in sprites) {
			go.SendMessage ("OnPauseGame", SendMessageOptions.DontRequireReceiver);
		}
	}

	void Resume ()
	{
		UnityEngine.Object[] sprites = FindObjectsOfType (typeof(GameObject));
		foreach (GameObject go in sprites) {
			go.SendMessage ("OnResumeGame", SendMessageOptions.DontRequireReceiver);
		}
	}

	public void soundChange ()
	{
		// Flips the stored state, e.g. a stored 1 becomes 0 (off). The same value indexes the
		// button sprite and is copied to GameGlobal.
		int state = 1;
		if (PlayerPrefs.GetInt ("SoundState") > 0)
			state = 0;
		
		soundBtn.GetComponent<Image>().sprite = ResourcesManager.instance ().startSoundButton [state];
		GameGlobal.instance ().soundOpen = state;
		PlayerPrefs.SetInt ("SoundState", state);
		if (state > 0) {
			MusicBackground.Instance.PlayMusic ();

		} else {
			MusicBackground.Instance.StopMucis ();
		}
	}

	public void TutorialComplete ()
	{
		// Play starts only here, reached from Start when no buffs are stocked or from
		// BuffSelected. It starts the ball countdown, marks the tutorial done and starts the
		// banner clock.
		Destroy (teachingPanel);
		Destroy (tutorialAnimation);
		playingPanel.SetActive (true);
		shooter.CountDownGenBall ();
		PlayerPrefs.SetInt ("Tutorial", 1);
		bannerStartTime = DateTime.Now;
	}

	public void BuffSelected ()
	{
		TutorialComplete ();

		BuffSelect buff = buffSelect.GetComponent<BuffSelect> ();
		// Each chosen buff is charged once. Choosing both shows the combined effect and its two
		// screen effects; choosing one shows the single effect with that buff's icon.
		if (buff.CrazyChosen && buff.ImproveChosen) {
			buffEffect2.SetActive (true);
			buffEffect1.SetActive (false);
			BuffColdDown.BuffCrazyCostOne ();
			BuffColdDown.BuffImproveCostOne ();
			buffEffectScreen21.SetActive (true);
			buffEffectScreen22.SetActive (true);
		} else if (buff.CrazyChosen) {
			buffEffect1.SetActive (true);
			buffEffect2.SetActive (false);
			BuffColdDown.BuffCrazyCostOne ();
			buffEffectScreen1.SetActive (true);
			buffImage.sprite = ResourcesManager.instance ().crazyBuff;
		} else if (buff.ImproveChosen) {
			buffEffect1.SetActive (true);
			buffEffect2.SetActive (false);
			BuffColdDown.BuffImproveCostOne ();
			buffEffectScreen1.SetActive (true);
			buffImage.sprite = ResourcesManager.instance ().improveBuff;
		} else {
			buffEffect1.SetActive (false);
			buffEffect2.SetActive (false);
		}
		crazyBuffChosen = buff.CrazyChosen;
		improveBuffChosen = buff.ImproveChosen;
		buffSelect.SetActive (false);
	}

	public void EnegyBuffEffectCheck (CallBackDelegate shootCallBack)
	{
		// With the crazy buff the energy bar gains 10 points, or 8 when the improve buff is also
		// chosen, and the bar calls shootCallBack later; without it, the shot goes ahead at once.
		if (crazyBuffChosen) {
			int gainPoint = 10;
			if (improveBuffChosen) {
				gainPoint = 8;
			}
			energyBuffEffect.SetActive (true);
			energyBar.GetComponent<EnergyProgress> ().AddScoreNoReward (gainPoint, shootCallBack);
		} else {
			shootCallBack ();
		}
	}
}
