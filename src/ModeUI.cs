/*
 * The mode-select screen. It shows each mode's saved best score and upgrade level and keeps the
 * bottom banner showing. Each Start method stores the chosen mode in GameGlobal and under
 * LastMode, then loads the Main scene, where MainUI reads that mode.
 */
using UnityEngine;
using UnityEngine.UI;
using Seltatia;

public class ModeUI : CommonUI
{
	public Text timeModeTitle;
	public Text moveModeTitle;
	public Text countModeTitle;
	public Text endlessModeTitle;
	public GameObject gameMode;
	public Button timeMode;
	public Button survivalMode;
	public Button countMode;
	public Button endlessMode;
	public Text buildTime;
	public Text timeLvNum;
	public Text survivalLvNum;
	public Text countLvNum;
	public Text endlessLvNum;

	void Awake ()
	{
		int isEnglish = GameGlobal.instance ().isEnglish;
		gameMode.GetComponent<Image>().sprite = ResourcesManager.instance ().modeTitle [isEnglish];
		// The row is the language and the column is the mode, in the order time, survival, count,
		// endless.
		timeMode.GetComponent<Image>().sprite = ResourcesManager.instance ().modeTitleSprite [isEnglish, 0];
		survivalMode.GetComponent<Image>().sprite = ResourcesManager.instance ().modeTitleSprite [isEnglish, 1];
		countMode.GetComponent<Image>().sprite = ResourcesManager.instance ().modeTitleSprite [isEnglish, 2];
		endlessMode.GetComponent<Image>().sprite = ResourcesManager.instance ().modeTitleSprite [isEnglish, 3];
	}

	void Start ()
	{		
		base.Start ();
		// These keys match the ones MainUI.ModeString writes. A mode never played shows 0.
		timeModeTitle.text = PlayerPrefs.GetInt ("TimeScore").ToString ();
		moveModeTitle.text = PlayerPrefs.GetInt ("MultiScore").ToString ();
		countModeTitle.text = PlayerPrefs.GetInt ("BounceScore").ToString ();
		endlessModeTitle.text = PlayerPrefs.GetInt ("EndlessScore").ToString ();
		timeLvNum.text = UpgradeManager.instance.timeModeLevel.ToString ();
		survivalLvNum.text = UpgradeManager.instance.surviveModeLevel.ToString ();
		countLvNum.text = UpgradeManager.instance.countModeLevel.ToString ();
		endlessLvNum.text = UpgradeManager.instance.endlessModeLevel.ToString ();

		// A banner already active from an earlier scene is shown again at once; otherwise Update
		// keeps asking AdsManager until it becomes active.
		if (AdsManager.instance ().bannerActive) {
			AdsManager.instance ().showADBanner (BannerAlign.BOTTOM_Y_0);
		}
		MusicBackground.Instance.CheckBackgroundMusic ();
	}

	void Update ()
	{
		if (!AdsManager.instance ().bannerActive) {
			AdsManager.instance ().bannerActiveCheck (BannerAlign.BOTTOM_Y_0);
		}
	}

	public void GameMenu ()
	{
		LoadNextScene ("Start");
	}

	public void StartEndlessMode ()
	{
		// The mode is set before it is saved, so LastMode stores the enum value as an int.
		GameGlobal.instance ().mode = GameMode.EndlessMode;
		PlayerPrefs.SetInt ("LastMode", (int)GameGlobal.instance ().mode);
		LoadNextScene ("Main");
	}

	public void StartMoveMode ()
	{
		GameGlobal.instance ().mode = GameMode.SurviveMode;
		PlayerPrefs.SetInt ("LastMode", (int)GameGlobal.instance ().mode);
		LoadNextScene ("Main");
	}

	public void StartTimeMode ()
	{
		GameGlobal.instance ().mode = GameMode.TimeMode;
		PlayerPrefs.SetInt ("LastMode", (int)GameGlobal.instance ().mode);
		LoadNextScene ("Main");
	}

	public void StartScoreMode ()
	{
		GameGlobal.instance ().mode = GameMode.CountMode;
		PlayerPrefs.SetInt ("LastMode", (int)GameGlobal.instance ().mode);
		LoadNextScene ("Main");
	}


	public void Rate ()
	{
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.zenbetix.speedbasketball");
	}

	public void Share ()
	{
		GameGlobal.instance ().socialShare ();
	}

	public void SHowBuildTime ()
	{
		// Works as a toggle on the label. Non-empty text means the info is showing, so it is
		// cleared and ad logging is turned off. Otherwise the info is shown and inter_log_display
		// is turned on, which makes MainUI write ad log text into its adinfo labels.
		if (buildTime.text.Length > 0) {
			buildTime.text = string.Empty;
			GameGlobal.instance ().inter_log_display = false;
		} else {
			BuildDate.instance.OnShow ();
			GameGlobal.instance ().inter_log_display = true;
			AdsManager.instance ().ad_removed = false;
		}
	}
}
