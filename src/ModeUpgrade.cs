/*
 * The upgrade panel for one mode. Start shows either the CN or the EN text set and then calls
 * setUpgrade. setUpgrade fills in the current and next level, the strength bonus of 0.03 per level
 * shown as a percent, and the flash cost of the next level. UpgradeByCostFlash spends saved flash,
 * adds twice that amount as upgrade score, animates the progress bar and calls setUpgrade again
 * once the bar finishes.
 */
using UnityEngine;
using UnityEngine.UI;

public class ModeUpgrade : MonoBehaviour
{
	public Text currentLevel;
	public Text currentStrengthCN;
	public Image currentDescriptCN;
	public Text currentStrengthEN;
	public Image currentDescriptEN;
	public Text nextLevel;
	public Text nextStrengthCN;
	public Image nextDescriptCN;
	public Text nextStrengthEN;
	public Image nextDescriptEN;
	public Text upgradeFlash;
	public GameMode mode;
	public GameObject lvRight;
	public GameObject fullLevel;
	public GameObject nextFull;
	public UpgradeProgress progress;
	public ShopUIController shopUI;
	/// <summary>
	/// Set by setUpgrade and read by UpgradeByCostFlash to price the next level, so setUpgrade must
	/// run first, as Start ensures.
	/// </summary>
	int currLevel;

	string LevelString ()
	{
		return "Lv.";
	}

	int UpgradeRequireScore ()
	{
		int nextLevelReqScore = UpgradeManager.instance.NextLevelRequireScore (mode);
		int currLevelScore = UpgradeManager.instance.CurrentScore (mode);
		// Gives the score still missing, e.g. a requirement of 120 with 80 held gives 40.
		return nextLevelReqScore - currLevelScore;
	}

	//for debugging
	string DebugScore (GameMode mode)
	{
		if (GameGlobal.instance ().debug) {
			// Gives the level's extra above 5, e.g. level 3: (3-1)*5*0.03=0.3, shown as "v5.30"
			// after the requirement.
			float temp = (UpgradeManager.instance.CurrentLevel (mode) - 1) * 5 * 0.03f;
			string bonus = "v" + (5 + temp).ToString ("f2");
			return "v" + UpgradeManager.instance.NextLevelRequireScore (mode) + bonus;
		} else {
			return string.Empty;
		}
	}

	public void setUpgrade ()
	{
		// P0 shows a fraction as a whole percent, e.g. level 5 gives current (5-1)*0.03=0.12 as
		// "+12%" and next 0.15 as "+15%"; the exact spacing follows the current culture.
		string formatStr = "P0";
		// The current bonus is normally one level behind the next one. At full level diff becomes
		// 0, so the current bonus shows the full level itself.
		int diff = 1;
		if (UpgradeManager.instance.isLevelFull (mode)) {
			diff = 0;
			lvRight.SetActive (false);
			fullLevel.SetActive (true);
		}

		string current, next;
		switch (mode) {
		case GameMode.TimeMode:
			currLevel = UpgradeManager.instance.timeModeLevel;
			currentLevel.text = LevelString () + currLevel.ToString () + DebugScore (GameMode.TimeMode);
			nextLevel.text = LevelString () + (UpgradeManager.instance.timeModeLevel + 1).ToString ();
			current = "+" + ((UpgradeManager.instance.timeModeLevel - diff) * 0.03).ToString (formatStr);
			next = "+" + (UpgradeManager.instance.timeModeLevel * 0.03).ToString (formatStr);
			if (GameGlobal.instance ().isEnglish > 0) {
				currentStrengthEN.text = current;
				nextStrengthEN.text = next;
			} else {
				currentStrengthCN.text = current;
				nextStrengthCN.text = next;
			}
			break;
		case GameMode.SurviveMode:
			currLevel = UpgradeManager.instance.surviveModeLevel;
			currentLevel.text = LevelString () + currLevel.ToString () + DebugScore (GameMode.SurviveMode);
			nextLevel.text = LevelString () + (UpgradeManager.instance.surviveModeLevel + 1).ToString ();
			current = "+" + ((UpgradeManager.instance.surviveModeLevel - diff) * 0.03).ToString (formatStr);
			next = "+" + (UpgradeManager.instance.surviveModeLevel * 0.03).ToString (formatStr);
			if (GameGlobal.instance ().isEnglish > 0) {
				currentStrengthEN.text = current;
				nextStrengthEN.text = next;
			} else {
				currentStrengthCN.text = current;
				nextStrengthCN.text = next;
			}
			break;
		case GameMode.CountMode:
			currLevel = UpgradeManager.instance.countModeLevel;
			currentLevel.text = LevelString () + currLevel.ToString () + DebugScore (GameMode.CountMode);
			nextLevel.text = LevelString () + (UpgradeManager.instance.countModeLevel + 1).ToString ();
			current = "+" + ((UpgradeManager.instance.countModeLevel - diff) * 0.03).ToString (formatStr);
			next = "+" + (UpgradeManager.instance.countModeLevel * 0.03).ToString (formatStr);
			if (GameGlobal.instance ().isEnglish > 0) {
				currentStrengthEN.text = current;
				nextStrengthEN.text = next;
			} else {
				currentStrengthCN.text = current;
				nextStrengthCN.text = next;
			}
			break;
		case GameMode.EndlessMode:
			currLevel = UpgradeManager.instance.endlessModeLevel;
			currentLevel.text = LevelString () + currLevel.ToString () + DebugScore (GameMode.EndlessMode);
			nextLevel.text = LevelString () + (UpgradeManager.instance.endlessModeLevel + 1).ToString ();
			current = "+" + ((UpgradeManager.instance.endlessModeLevel - diff) * 0.03).ToString (formatStr);
			next = "+" + (UpgradeManager.instance.endlessModeLevel * 0.03).ToString (formatStr);
			if (GameGlobal.instance ().isEnglish > 0) {
				currentStrengthEN.text = current;
				nextStrengthEN.text = next;
			} else {
				currentStrengthCN.text = current;
				nextStrengthCN.text = next;
			}
			break;
		}

		// At level 50 without the full flag, the next label shows Lv.50 instead of Lv.51, and the
		// next-full marker is shown.
		if (!UpgradeManager.instance.isLevelFull (mode) && currLevel == 50) {
			nextLevel.text = LevelString () + 50.ToString ();
			nextFull.SetActive (true);
		}

		upgradeFlash.text = UpgradeManager.instance.UpgradeRequireFlash (mode, currLevel).ToString ();

	}

	void Start ()
	{
		GameObject[] objCN = new GameObject[]{ 
			currentStrengthCN.gameObject, 
			nextStrengthCN.gameObject,
			currentDescriptCN.gameObject,
			nextDescriptCN.gameObject
		};
					
		GameObject[] objEN = new GameObject[]{ 
			currentStrengthEN.gameObject, 
			nextStrengthEN.gameObject,
			currentDescriptEN.gameObject,
			nextDescriptEN.gameObject
		};

		// The two arrays are paired by index, so each CN object and its EN counterpart are
		// switched together, one on and one off.
		for (int i = 0; i < objCN.Length; i++) {
			if (GameGlobal.instance ().isEnglish > 0) {
				objCN [i].SetActive (false);
				objEN [i].SetActive (true);
			} else {
				objCN [i].SetActive (true);
				objEN [i].SetActive (false);
			}
		}
		setUpgrade ();
	}

	public void UpgradeByCostFlash ()
	{
		int flashNum = PlayerPrefs.GetInt ("FlashNum");
		int upgradeReqFlash = UpgradeManager.instance.UpgradeRequireFlash (mode, currLevel);

		// A full level exits here, before any flash is spent.
		if (UpgradeManager.instance.isLevelFull (mode)) {
			return;
		}

		if (flashNum >= upgradeReqFlash) {
			flashNum -= upgradeReqFlash;
			PlayerPrefs.SetInt ("FlashNum", flashNum);
			GameGlobal.instance ().UpdateFlashNum (flashNum);
			// Spending doubles into score, e.g. 30 flash held and a cost of 10 leaves 20 saved and
			// adds 20 upgrade score.
			int gainScore = upgradeReqFlash * 2;
			UpgradeManager.instance.AddScore (mode, gainScore);
			progress.UpgradeImmediately = true;
			progress.AddScore (gainScore, new CallBackDelegate (setUpgrade));
		} else {
			shopUI.FlashNotEnoughPop ();
		}
	}
}
