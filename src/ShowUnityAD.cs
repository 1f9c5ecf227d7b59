/*
 * Offers a rewarded video from either Unity Ads or Chartboost and pays a FlashNum reward with a
 * flying-icon animation. Awake subscribes to Chartboost events and initializes Unity Ads, and
 * Start caches a Chartboost video. ShowADVideo picks a provider through CheckAD. A finished Unity
 * video or a closed Chartboost video calls rewardedVideoCallback, which only raises a flag that
 * the next Update turns into RewardFlash. adAlreadyShowed blocks further videos once a Chartboost
 * video was shown or a reward was granted.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class ShowUnityAD : MonoBehaviour {

    private string gameId;

    public Text popUp;

    public Transform flashSpawnLocation;
    public Image flashBox;
    public GameObject flashPrefabs;


    public bool adAlreadyShowed
    {
        get; private set;
    }
	public bool adAlreadyReward
	{
		get; private set;
	}
	private bool chartComplete;


    /// <summary>
    /// Reward amount, set to 30 in Start. RewardFlash zeroes it, so a later reward in the same
    /// scene adds nothing.
    /// </summary>
    private int rewarFlashNum;

    private bool enableTestMode = true; 
    // Use this for initialization
    void Start () {
            adAlreadyShowed = false;
		    adAlreadyReward = false;
		    chartComplete = false;
            rewarFlashNum = 30;

	    
		    ChartboostSDK.Chartboost.cacheRewardedVideo(ChartboostSDK.CBLocation.HomeScreen);

    }
    /// <summary>
    /// Holds the 30 spawned reward icons.
    /// </summary>
    private GameObject[] flyFlashes=new GameObject[30];
    public void ShowADVideo()
    {
        if (adAlreadyShowed)
        {
            Debug.LogFormat("video already show!");
            return;
        }
        CheckAD();
  
    }
	void Update(){

		if (adAlreadyReward)
		{
			RewardFlash();
			adAlreadyReward = false;
		}
	}
    void RewardFlash()
    {
        // Adds the pending reward to the saved FlashNum; for example, 120 stored plus 30 gives
        // 150.
        int rewardFlashNum= PlayerPrefs.GetInt("FlashNum")+ rewarFlashNum;
        PlayerPrefs.SetInt("FlashNum", rewardFlashNum);
        rewarFlashNum = 0;

        // Thirty icons are spawned at flashSpawnLocation and sent toward flashBox, each with
        // popType 1 and Lighting started. The collected sound plays 1.5 s later.
        for (int j = 0; j < 30;j++)
        {
            if (flashSpawnLocation != null)
            {
                flyFlashes[j] = Instantiate(flashPrefabs, flashSpawnLocation);

                flyFlashes[j].transform.localPosition = new Vector3(0, 0, 0);
                Vector3 targetPosition = flashBox.transform.position;
                flyFlashes[j].GetComponent<FlashProgress>().targetPosition = new Vector3(targetPosition.x, targetPosition.y, targetPosition.z);
                flyFlashes[j].GetComponent<FlashProgress>().popType = 1;
                flyFlashes[j].GetComponent<FlashProgress>().Lighting();
            }
        }
        Timer timer = Timer.createTimer("PlayFlashCollectedTimer");
        timer.startTiming(1.5f, MusicBackground.Instance.PlayFlashCollected);
    }
	public bool AdReady(){
		// True when either provider has a rewarded video ready.
		if ((Advertisement.isInitialized && Advertisement.IsReady("rewardedVideo"))
			|| (ChartboostSDK.Chartboost.hasRewardedVideo(ChartboostSDK.CBLocation.HomeScreen)))
		{
			return true;
		}
		return false;

	}
	void chartboostSetup()
	{
		ChartboostSDK.Chartboost.didFailToLoadRewardedVideo += didFailToLoadRewardedVideo;
		ChartboostSDK.Chartboost.didDismissRewardedVideo += didDismissRewardedVideo;
		ChartboostSDK.Chartboost.didCloseRewardedVideo += didCloseRewardedVideo;
		ChartboostSDK.Chartboost.didClickRewardedVideo += didClickRewardedVideo;
		ChartboostSDK.Chartboost.didCacheRewardedVideo += didCacheRewardedVideo;
		ChartboostSDK.Chartboost.didCompleteRewardedVideo += didCompleteRewardedVideo;
		ChartboostSDK.Chartboost.didDisplayRewardedVideo += didDisplayRewardedVideo;
	}

    /// <summary>
    /// Chartboost paths set adAlreadyShowed and remove the Animator before showing, so the inner
    /// branch runs only for a finished Unity video.
    /// </summary>
    void rewardedVideoCallback()
    {
        Debug.Log("The ad was successfully shown.");
        adAlreadyReward = true;
		if (!adAlreadyShowed)
		{
			adAlreadyShowed = true;
			if (flashSpawnLocation != null)
			{
				Destroy(flashSpawnLocation.gameObject.GetComponent<Animator>());
			}
		}


    }
	/// <summary>
	/// Test mode is turned off before Unity Ads initializes, and initialization happens only where
	/// Advertisement.isSupported is true.
	/// </summary>
	void Awake()
	{
		chartboostSetup();
		enableTestMode = false;
        gameId = "YOUR_UNITY_ADS_GAME_ID";
        if (Advertisement.isSupported)
        {
            Advertisement.Initialize(gameId, enableTestMode);
        }
	}
	private void ShowUnityVideo()
	{
		ShowOptions options = new ShowOptions();
		options.resultCallback = handleShowResult;
		Advertisement.Show("rewardedVideo", options);
	}
	private void CheckAD()
    {
		Debug.Log("CheckAD!");
		// With both providers ready, Range(0,100) > 50 holds for 51 to 99, so Unity is chosen 49
		// times in 100 and Chartboost 51. Otherwise whichever single provider is ready is used,
		// and with neither only a log line results.
		if (Advertisement.isInitialized && Advertisement.IsReady("rewardedVideo")
			&& (ChartboostSDK.Chartboost.hasRewardedVideo(ChartboostSDK.CBLocation.HomeScreen)))
		{
			Debug.Log("video all ready");
			if (UnityEngine.Random.Range(0, 100) > 50)
			{
				ShowUnityVideo();
			}
			else
			{
				adAlreadyShowed = true;
				Destroy(flashSpawnLocation.gameObject.GetComponent<Animator>());
				ChartboostSDK.Chartboost.showRewardedVideo(ChartboostSDK.CBLocation.HomeScreen);
			}
		}
		else if (ChartboostSDK.Chartboost.hasRewardedVideo(ChartboostSDK.CBLocation.HomeScreen))
		{
			Debug.Log("video chartboost  ready");
			adAlreadyShowed = true;
			Destroy(flashSpawnLocation.gameObject.GetComponent<Animator>());
			ChartboostSDK.Chartboost.showRewardedVideo(ChartboostSDK.CBLocation.HomeScreen);
		}
		else if (Advertisement.isInitialized && Advertisement.IsReady("rewardedVideo"))
		{
			Debug.Log("video unity ready");
			ShowUnityVideo();

		}
		else
		{
			Debug.Log("AD NOT READY!");
		}
	}
    /// <summary>
    /// Only a finished Unity video grants the reward; skipped or failed ones just log.
    /// </summary>
    void handleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
				rewardedVideoCallback();
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
				Debug.LogError("The ad failed to be shown.");
                break;
        }
    }
	void didInitialize(bool status)
	{
		Debug.Log(string.Format("chartboost:didInitialize: {0}", status));
	}

	/// <summary>
	/// Completion only records chartComplete; the reward comes from didCloseRewardedVideo.
	/// </summary>
	void didCompleteRewardedVideo(ChartboostSDK.CBLocation location, int reward)
	{
		Debug.Log(string.Format("chartboost:didCompleteRewardedVideo: reward {0} at location {1}", reward, location));
		chartComplete = true;

	}

	void didFailToLoadRewardedVideo(ChartboostSDK.CBLocation location, ChartboostSDK.CBImpressionError error)
	{
		Debug.Log(string.Format("chartboost:didFailToLoadRewardedVideo: {0} at location {1}", error, location));
	}

	void didDismissRewardedVideo(ChartboostSDK.CBLocation location)
	{
		Debug.Log("chartboost:didDismissRewardedVideo: " + location);
	}

	/// <summary>
	/// Closing a Chartboost rewarded video grants the reward.
	/// </summary>
	void didCloseRewardedVideo(ChartboostSDK.CBLocation location)
	{
		Debug.Log("chartboost:didCloseRewardedVideo: " + location);
		rewardedVideoCallback();
	}

	void didClickRewardedVideo(ChartboostSDK.CBLocation location)
	{
		Debug.Log("chartboost:didClickRewardedVideo: " + location);

	}

	void didCacheRewardedVideo(ChartboostSDK.CBLocation location)
	{
		Debug.Log("chartboost:didCacheRewardedVideo: " + location);
	}

	void didDisplayRewardedVideo(ChartboostSDK.CBLocation location)
	{
		Debug.Log("chartboost:didDisplayRewardedVideo: " + location);
	}
 
}
