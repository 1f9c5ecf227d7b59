/*
 * Chooses, shows and removes banner and interstitial ads across several ad networks, and keeps in
 * PlayerPrefs under AD_REMOVED whether the player has paid to remove ads. A single lazily created
 * instance reads that flag in its constructor, and the public show and remove methods return early
 * once it is set. bannerActiveCheck shows the banner once at least five seconds have passed since
 * startBannerTime. showADInter splits interstitials between Chartboost and AdMob, recording the
 * ready and chosen networks as short digit strings that interLog returns. Weighted-random helpers
 * can pick a network from fixed percentage tables.
 */
using UnityEngine;
using System;
using admob;
using ChartboostSDK;

public class AdsManager {

	/// <summary>
	/// Banner weights per AdType index, summing to 90; the last entry is 0, so that index is never
	/// drawn by genBannerCN, and the table must have at least ADS_COUNT entries.
	/// </summary>
	private int[] banner_dist_cn = {35, 30, 25, 0};
	/// <summary>
	/// Interstitial weights per AdType index, applied by genInterCN to the ready types only; index
	/// 0 has weight 0 and is never drawn.
	/// </summary>
	private int[] inter_dist_cn = {0, 30, 20, 20};
	private DateTime bannerStartTime;
	private AdType currBanner;
	private AdType currInter;
	/// <summary>
	/// Bit set of BAIDU_ENABLE (1), GDT_ENABLE (2) and ADMOB_ENABLE (4); the constructor sets all
	/// three, giving 7, and removeADBanner tests each bit.
	/// </summary>
	private int banner_enable;
	public const int WAIT_BANNER_TIME = 5;
	private const int BAIDU_ENABLE = 1;
	private const int GDT_ENABLE = 2;
	private const int ADMOB_ENABLE = 4;
	public bool ad_removed;
	public const string AD_REMOVED = "AdRemoved";
	public int videoAdsCnt = 0; //play times of Video ad
	public int R_video = 0;
	public int interAdsCnt = 0; //play times of Inter ad
	public int R_inter = 0;
	public const int VIDEO_AD_STEP = 34;
	public const int INTER_AD_STEP = 25;
	public const int INTER_AD_BOUNDARY_SCORE = 20;
	string inter_ready_log;
	string inter_gen_log;

	public bool bannerActive { get; private set; }


	private static AdsManager adsInstance;
	private AdsManager () {
		bannerActive = false;
		// A missing key is written as 0 so later reads find it; any stored value above 0 counts as
		// removed.
		if(!PlayerPrefs.HasKey(AD_REMOVED))
		{
			PlayerPrefs.SetInt(AD_REMOVED, 0);
			ad_removed = false;
			Debug.Log("ad_removed false");
		}
		else {
			Debug.LogFormat("ad_removed = {0}",PlayerPrefs.GetInt(AD_REMOVED));
			ad_removed = PlayerPrefs.GetInt(AD_REMOVED) > 0 ? true:false;
		}
		banner_enable =  BAIDU_ENABLE|GDT_ENABLE|ADMOB_ENABLE;
		// With ads removed, the network init hooks are skipped entirely.
		if(ad_removed) {
			return;
		}
		if((banner_enable & GDT_ENABLE) > 0)
		{
			Init_AD_GDT();
		}
		if((banner_enable & BAIDU_ENABLE) > 0)
		{
			Init_AD_Baidu();
		}
	}

	#region AD platform specific functions
	void Init_AD_Baidu()
	{
	}
	void Init_AD_GDT()
	{
	}

	void Show_Banner_GDT(int y_offset, float alpha)
	{
	}

	void Show_Inter_GDT()
	{
	}

	void Remove_Banner_GDT()
	{
	}

	void Show_Banner_Baidu(int y_offset, float alpha)
	{
	}

	void Show_Inter_Baidu()
	{
	}

	void Remove_Banner_Baidu()
	{
	}
	#endregion
	int isChineseLanguge()
	{
		return 1;
	}
	bool _baiduInterReady()
	{
		return true;
	}

	bool _gdtInterReady()
	{
		return true;
	}

	/// <summary>
	/// The constructor, and so the AdRemoved read, runs only on the first call.
	/// </summary>
	public static AdsManager instance()
	{
		if(adsInstance == null)
		{
			adsInstance = new AdsManager();
		}
		return adsInstance;
	}

	public void saveAdRemove()
	{
		// Updates both the stored preference and the in-memory flag, so the early returns take
		// effect at once without rebuilding the instance.
		PlayerPrefs.SetInt(AD_REMOVED, 1);
		ad_removed = true;
	}

	public void startBannerTime()
	{
		bannerStartTime = DateTime.Now;
	}

	public void bannerActiveCheck(BannerAlign by)
	{
		if(ad_removed) {
			return;
		}
		if(!bannerActive)
		{
			// If startBannerTime was never called, bannerStartTime is DateTime.MinValue and the
			// elapsed time is huge, so the banner shows on the first check; bannerActive is only
			// ever set to true, so this path shows the banner once per instance.
			if(DateTime.Now.Subtract(bannerStartTime).TotalSeconds > WAIT_BANNER_TIME)
			{
				bannerActive = true;
				showADBanner(by);
			}
		}
	}

	#region same for all version AD 
	//Video Generate probability
	public bool IsVideoADEnable()
	{
		// Range(0, 100) gives 0..99 and the test is <=, so R_video = 0 still passes on a roll of 0
		// (1 in 100) and R_video = 30 passes 31 times in 100; a success resets both video
		// counters.
		int val = UnityEngine.Random.Range(0, 100);
		if(val <= R_video) {
			ResetVideoADCnt();
			return true;
		}
		else {
			return false;
		}
	}

	//Inter Generate Probability
	public bool IsInterADEnable()
	{
		// Same rule as the video check, using R_inter and resetting the inter counters.
		int val = UnityEngine.Random.Range(0, 100);
		if(val <= R_inter) {
			ResetInterADCnt();
			return true;
		}
		else {
			return false;
		}
	}

	void ResetVideoADCnt()
	{
		R_video = 0;
		videoAdsCnt = 0;
	}

	void ResetInterADCnt()
	{
		R_inter = 0;
		interAdsCnt = 0;
	}

	AdType genBannerCN()
	{
		// Every index below ADS_COUNT reads banner_dist_cn, so ADS_COUNT must not exceed its
		// length.
		int count = (int)AdType.ADS_COUNT;
		int[] dist = new int[count];
		int val_add = 0;
		int val_rand;

		for(int i = 0; i < count; i++)
		{
			// Running totals: weights 35, 30, 25, 0 give thresholds 35, 65, 90, 90.
			val_add += banner_dist_cn[i];
			dist[i] = val_add;
		}

		// The roll falls in [0, val_add). With the table above, slot 0 covers 0..34 (35 values),
		// each later slot starts at the previous threshold, and a zero weight is never picked.
		val_rand = UnityEngine.Random.Range(0, val_add);
		Debug.LogFormat("banner rand ad = {0} val_add = {1}", val_rand, val_add);

		for(int i = 0; i < count; i++)
		{
			if(val_rand < dist[i]) {
				Debug.LogFormat("banner gen ad type = {0}", (AdType)i);
				return (AdType)i;
			}
		}

		// Reached only when no threshold exceeds the roll, as when all weights are zero (val_add
		// 0, roll 0).
		return AdType.AD_BAIDU;
	}

	bool interReady(AdType ad)
	{
		switch(ad)
		{
		case AdType.AD_BAIDU:
			return _baiduInterReady();
		case AdType.AD_GDT:
			return true;
		case AdType.AD_ADMOB:
			return true;
		case AdType.AD_CHARTBOOST:
			// Asks Chartboost to cache an interstitial when none is held, but reports ready either
			// way; only the Baidu case consults a readiness check.
			if(!Chartboost.hasInterstitial(CBLocation.HomeScreen))
			{
				Chartboost.cacheInterstitial(CBLocation.HomeScreen);
			}
			return true;
		default:
			return true;
		}
	}
	AdType genInterCN()
	{
		int count = (int)AdType.ADS_COUNT;
		int[] dist = new int[count];
		int val_add = 0;
		int val_rand;
		int[] ads_ready = new int[count];
		int ready_count = 0;

		// inter_ready_log gets one character per AdType in index order, '1' for ready and '0' for
		// not, e.g. "1111" when all report ready.
		inter_ready_log = string.Empty;
		for(int i = 0; i < count; i++)
		{
			if(interReady((AdType)i))
			{
				ads_ready[ready_count++] = i;
				inter_ready_log += '1';
			}
			else {
				Debug.LogFormat("{0} NOT READY!", (AdType)i);
				inter_ready_log += '0';
			}
		}
		Debug.LogFormat("ready count = {0}", ready_count);

		// Weights are summed over the ready types only, so dist[i] pairs with ads_ready[i]; with
		// all four ready, weights 0, 30, 20, 20 give thresholds 0, 30, 50, 70, and a roll of 35
		// picks index 2.
		for(int i = 0; i < ready_count; i++)
		{
			val_add += inter_dist_cn[ads_ready[i]];
			dist[i] = val_add;
		}

		val_rand = UnityEngine.Random.Range(0, val_add);
		Debug.LogFormat("inter rand ad = {0} val_add = {1}", val_rand, val_add);


		for(int i = 0; i < ready_count; i++)
		{
			if(val_rand < dist[i] && ads_ready[i] < count) {
				Debug.LogFormat("inter gen ad type = {0}", (AdType)ads_ready[i]);
				return (AdType)ads_ready[i];
			}
		}

		// Fallback when no slot matches, for example when no type is ready or all ready weights
		// are zero.
		return AdType.AD_ADMOB;
	}

	public void showADBanner(BannerAlign by) {
		if(ad_removed) {
			return;
		}

		// y_offset is -15 for BOTTOM_Y_15 and 0 otherwise; the AdMob banner is placed relative to
		// BOTTOM_CENTER under the name defaultBanner, which removeADBanner uses to remove it.
		int y_offset = 0;
		if(by == BannerAlign.TOP)
		{
			y_offset = 0;
		}
		else if(by == BannerAlign.BOTTOM_Y_15)
		{
			y_offset = -15;
		}

		Admob.Instance().showBannerRelative(AdSize.Banner, AdPosition.BOTTOM_CENTER, y_offset, "defaultBanner");
	}


	public void showADInter()
	{
		if(ad_removed) {
			return;
		}
		// Both branches of the cache check append '1', so inter_ready_log is "11" from here on;
		// inter_gen_log then records 2 for Chartboost or 1 for AdMob, and interLog joins them as
		// e.g. "11:2".
		inter_ready_log = "1";
		if(Chartboost.hasInterstitial(CBLocation.HomeScreen))
		{
			inter_ready_log += "1";
		}
		else {
			Chartboost.cacheInterstitial(CBLocation.HomeScreen);
			inter_ready_log += "1";
		}

		// Rolls 0..49 go to Chartboost and 50..99 to AdMob, an even split.
		int rand = UnityEngine.Random.Range(0, 100);
		if(rand < 50){
			if(Chartboost.hasInterstitial(CBLocation.HomeScreen)) {
				Debug.Log("chartboost inter ready");
			}
			else {
				Debug.Log("chartboost inter NOT ready");
			}
			Chartboost.showInterstitial(CBLocation.HomeScreen);
			inter_gen_log = "2";
		}
		else {
			inter_gen_log = "1";
			if(Admob.Instance().isInterstitialReady()) {
				Debug.Log("admob inter ready to show!");
				// A new interstitial is requested right after showing so a later call can find one
				// ready; when none is ready, this call only loads.
				Admob.Instance().showInterstitial();
				Admob.Instance().loadInterstitial();
			}
			else {
				Debug.Log("admob inter ready to load!");
				Admob.Instance().loadInterstitial();
			}
		}
	}

	public void loadADInter()
	{
		Admob.Instance().loadInterstitial();
	}
	/// <summary>
	/// Only the AdMob bit leads to a network call; the other bits call the platform hooks above.
	/// </summary>
	public void removeADBanner() {
		if(ad_removed) {
			return;
		}
		if((banner_enable & BAIDU_ENABLE) > 0)
		{
			Remove_Banner_Baidu();
		}
		if((banner_enable & GDT_ENABLE) > 0)
		{
			Remove_Banner_GDT();
		}
		if((banner_enable & ADMOB_ENABLE) > 0)
		{
			Admob.Instance().removeBanner("defaultBanner");
		}
	}

	public string interLog()
	{
		// Joins the last readiness and choice strings with a colon, e.g. "11:1".
		return inter_ready_log + ":" + inter_gen_log;
	}
	#endregion
}
