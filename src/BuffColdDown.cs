/*
 * Shows and manages two buffs, Crazy and Improve, whose counts are kept in PlayerPrefs under
 * BuffCrazyNum and BuffImproveNum. When a count is zero, a free buff is granted four hours after
 * the timestamp stored under BuffCrazyTime or BuffImproveTime. Until then Update shows the
 * remaining time as hh:mm:ss; afterwards it shows the count. Buffs can be bought for 200 of the
 * FlashNum currency. The static methods run the same refill check and spend a buff without an
 * instance, and spending the last one stamps the time that starts the next cooldown.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class BuffColdDown : MonoBehaviour {

	public Text crazyBuffTime;
	public Text improveBuffTime;
	public Image crazyBuffLabel;
	public Image improveBuffLabel;
	public Text flashNumText;
	public Text crazyBuffNum;
	public Text improveBuffNum;

	public GameObject crazyCN;
	public GameObject crazyEN;
	public GameObject increaseCN;
	public GameObject increaseEN;

	public ShopUIController shopUI;

	DateTime lastCrazyBuffTime;
	DateTime lastImproveBuffTime;

	// Use this for initialization
	void Awake () {
		if(GameGlobal.instance().isEnglish > 0)
		{
			crazyCN.SetActive (false);
			crazyEN.SetActive (true);
			increaseCN.SetActive(false);
			increaseEN.SetActive(true);
		}
		else {
			crazyCN.SetActive (true);
			crazyEN.SetActive (false);
			increaseCN.SetActive(true);
			increaseEN.SetActive(false);
		}
		// isEnglish is used directly as the index into the sprite arrays, so its value must lie
		// within their bounds.
		int lan_index = GameGlobal.instance().isEnglish;
		crazyBuffLabel.sprite = ResourcesManager.instance().shopTimeLeft[lan_index];
		improveBuffLabel.sprite = ResourcesManager.instance().shopTimeLeft[lan_index];
	}

	void Start() {
		// Timestamps are stored as the decimal text of DateTime.ToBinary, as written by the
		// CostOne methods, and decoded with FromBinary.
		long ctimeRaw = Convert.ToInt64(PlayerPrefs.GetString("BuffCrazyTime"));
		long itimeRaw = Convert.ToInt64(PlayerPrefs.GetString("BuffImproveTime"));
		lastCrazyBuffTime = DateTime.FromBinary(ctimeRaw);
		lastImproveBuffTime = DateTime.FromBinary(itimeRaw);
	}

	// Update is called once per frame
	void Update () {
		DateTime dt_now = DateTime.Now;
		if(PlayerPrefs.GetInt ("BuffCrazyNum") == 0)
		{
			TimeSpan ts = dt_now.Subtract(lastCrazyBuffTime);
			// Days > 0 or Hours >= 4 together mean at least four hours have passed; e.g. 1 h 20 m
			// elapsed leaves 02:40:00 on the timer.
			if(ts.Days > 0 || ts.Hours >= 4)
			{
				// The grant is written to PlayerPrefs, so on the next frame the else branch shows
				// the count.
				PlayerPrefs.SetInt("BuffCrazyNum", 1);
			}
			else
			{
				TimeSpan dt = new TimeSpan (4, 0, 0);
				TimeSpan ts_left = dt.Subtract(ts);
				crazyBuffTime.text = ts_left.Hours.ToString("00") + ":" + ts_left.Minutes.ToString("00") + ":" + ts_left.Seconds.ToString("00");
			}
		}
		else {
			crazyBuffNum.gameObject.SetActive (true);
			crazyBuffNum.text = PlayerPrefs.GetInt ("BuffCrazyNum").ToString ();
			crazyBuffLabel.gameObject.SetActive (false);
			crazyBuffTime.gameObject.SetActive (false);
		}
		if(PlayerPrefs.GetInt ("BuffImproveNum") == 0)
		{
			TimeSpan ts = dt_now.Subtract(lastImproveBuffTime);
			if(ts.Days > 0 || ts.Hours >= 4)
			{
				PlayerPrefs.SetInt("BuffImproveNum", 1);
			}
			else
			{
				TimeSpan dt = new TimeSpan (4, 0, 0);
				TimeSpan ts_left = dt.Subtract(ts);
				improveBuffTime.text = ts_left.Hours.ToString("00") + ":" + ts_left.Minutes.ToString("00") + ":" + ts_left.Seconds.ToString("00");
			}
		}
		else {
			improveBuffNum.gameObject.SetActive (true);
			improveBuffNum.text = PlayerPrefs.GetInt ("BuffImproveNum").ToString ();
			improveBuffLabel.gameObject.SetActive (false);
			improveBuffTime.gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// Deducts only when the balance covers the cost, and then also refreshes the label; otherwise
	/// the balance is left as is and the shop shows its not-enough pop-up.
	/// </summary>
	bool CostFlash(int flash)
	{
		int flashNum = PlayerPrefs.GetInt ("FlashNum"); 
		if(flashNum >= flash)
		{
			flashNum -= flash;
			PlayerPrefs.SetInt("FlashNum", flashNum);
			flashNumText.text = flashNum.ToString();
			return true;
		}
		else {
			shopUI.FlashNotEnoughPop ();
			return false;
		}
	}

	public void BuyBuffCrazy()
	{
		if(CostFlash (200))
		{
			int itemNum = PlayerPrefs.GetInt ("BuffCrazyNum");
			PlayerPrefs.SetInt ("BuffCrazyNum", itemNum+1);
		}
	}


	public void BuyBuffImprove()
	{
		if(CostFlash (200))
		{
			int itemNum = PlayerPrefs.GetInt ("BuffImproveNum");
			PlayerPrefs.SetInt ("BuffImproveNum", itemNum+1);
		}
	}

	/// <summary>
	/// Same refill rule as Update, with no UI access, so it can run without an instance of this
	/// component.
	/// </summary>
	public static void BuffCheck()
	{
		DateTime dt_now = DateTime.Now;
		long ctimeRaw = Convert.ToInt64(PlayerPrefs.GetString("BuffCrazyTime"));
		long itimeRaw = Convert.ToInt64(PlayerPrefs.GetString("BuffImproveTime"));
		DateTime lastCrazyBuffTime = DateTime.FromBinary ( ctimeRaw );
		DateTime lastImproveBuffTime = DateTime.FromBinary ( itimeRaw );
		if(PlayerPrefs.GetInt ("BuffCrazyNum") == 0)
		{
			TimeSpan ts = dt_now.Subtract(lastCrazyBuffTime);
			if(ts.Days > 0 || ts.Hours >= 4)
			{
				PlayerPrefs.SetInt("BuffCrazyNum", 1);
			}
		}
		if(PlayerPrefs.GetInt ("BuffImproveNum") == 0)
		{
			TimeSpan ts = dt_now.Subtract(lastImproveBuffTime);
			if(ts.Days > 0 || ts.Hours >= 4)
			{
				PlayerPrefs.SetInt("BuffImproveNum", 1);
			}
		}
	}

	public static void BuffCrazyCostOne()
	{
		DateTime dt_now = DateTime.Now;
		int buffCrazyNum = PlayerPrefs.GetInt ("BuffCrazyNum");
		if(buffCrazyNum > 0)
		{
			buffCrazyNum--;
			PlayerPrefs.SetInt ("BuffCrazyNum", buffCrazyNum);
		}
		// Also true when the count was already zero, so each call at zero refreshes the cooldown
		// stamp; e.g. going from 1 to 0 stamps now, and a free buff returns four hours later.
		if(buffCrazyNum == 0)
		{
			PlayerPrefs.SetString("BuffCrazyTime", dt_now.ToBinary ().ToString ());
		}
	}

	public static void BuffImproveCostOne()
	{
		DateTime dt_now = DateTime.Now;
		int buffImproveNum = PlayerPrefs.GetInt ("BuffImproveNum");
		if(buffImproveNum > 0)
		{
			buffImproveNum--;
			PlayerPrefs.SetInt ("BuffImproveNum", buffImproveNum);
		}
		if(buffImproveNum == 0)
		{
			PlayerPrefs.SetString("BuffImproveTime", dt_now.ToBinary ().ToString ());
		}
	}
}
