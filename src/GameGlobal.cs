/*
 * Lazily created singleton that holds the current mode, the per-mode counters and the settings.
 * The first instance() call reads the sound state from PlayerPrefs, writing 1 if none is stored,
 * and reads the Android default locale to set isEnglish. The same call also creates the ads and
 * upgrade singletons. The class keeps the attached flash-count Text and decides whether the shop
 * icon should shake.
 */
using UnityEngine;
using SimpleJSON;
using UnityEngine.UI;
using System;

public class GameGlobal
{
    public GameMode mode;
    /// <summary>
    /// A value above 0 means sound is on; PlayBackgroundMusic checks it before playing.
    /// </summary>
    public int soundOpen = 1;
    public int score;
    /// <summary>
    /// FrameMove and FailArea read these counters to decide when targets move and when survive mode
    /// ends.
    /// </summary>
    public int timeModeTime;
    public int surviveModeFailTimes;
    public int throwNumScoreMode;
    //static final
    public const int MAX_GOAL_NUM = Constants.BALL_NUM;
    public const float STORM_TIME = 5.0f;//how many seconds when burning
    public const float MAX_TIME_MODE = 90f;
    public const int MAX_SURVIVE_NUM = 3;
    public int isEnglish;
    public bool inter_log_display;
    public bool debug;

    private void Init_Store()
    {
    }

    public Text flashNumText { get; private set; }

    private static GameGlobal globalInstance;

    private GameGlobal()
    {
        initStatTracker();
        Init_Store();
        if (!PlayerPrefs.HasKey(Constants.SOUND_STATE))
        {
            PlayerPrefs.SetInt(Constants.SOUND_STATE, 1);
            soundOpen = 1;
        }
        else
        {
            soundOpen = PlayerPrefs.GetInt(Constants.SOUND_STATE);
        }
        // isEnglish is 0 only when the device language, named in US English, is "Chinese"; every
        // other language gives 1.
        isEnglish = isChineseLanguge() > 0 ? 0 : 1;
        AdsManager.instance();

        // Reading UpgradeManager.instance here creates that manager during GameGlobal's
        // construction.
        UpgradeManager manager = UpgradeManager.instance;

    }
    private int isChineseLanguge()
    {
        String country;
        AndroidJavaClass cls_Locale = new AndroidJavaClass("java/util/Locale");
        AndroidJavaObject objLocale = cls_Locale.CallStatic<AndroidJavaObject>("getDefault");
        AndroidJavaObject objUS = cls_Locale.GetStatic<AndroidJavaObject>("US");
        // getDisplayLanguage with Locale.US returns the language name in English, so any Chinese
        // locale yields "Chinese" whatever its region.
        country = objLocale.Call<String>("getDisplayLanguage", objUS);
        if (country.Equals("Chinese"))
        {
            return 1;
        }
        return 0;
    }

    private void initStatTracker()
    {
    }

    public void AttachFlashNumText(Text flashText)
    {
        flashNumText = flashText;
    }

    public void UpdateFlashNum(int flashNum)
    {
        // The Unity object test is false both when no Text was attached and when the attached one
        // has been destroyed.
        if (flashNumText)
        {
            flashNumText.text = flashNum.ToString();
        }
    }
    private string GetBallKey(int ballIndex)
    {
        return "ball" + ballIndex;
    }


    public bool IsShopIconShake()
    {
        int ownNum = 0;
        int flash = PlayerPrefs.GetInt(Constants.FLASH_NUM);
        // Owned balls are counted by keys "ball0" to "ball49" holding 1; the shop writes 0 for a
        // locked ball. MAX_GOAL_NUM equals BALL_NUM here.
        for (int i = 0; i < MAX_GOAL_NUM; i++)
        {
            if (PlayerPrefs.GetInt(GetBallKey(i)) > 0)
            {
                ownNum++;
            }
        }
        // The icon shakes if at least one ball is not owned and the player has 200 or more
        // flashes.
        if (ownNum < MAX_GOAL_NUM && flash >= 200)
        {
            return true;
        }

        // The loop casts 0 to 3 to GameMode and shakes if any of those modes still has a level
        // left and the current flashes cover its upgrade cost.
        for (int i = 0; i < 4; i++)
        {
            GameMode rectKey = (GameMode)i;
            int CURRENT_LEVEL = UpgradeManager.instance.CurrentLevel(rectKey);
            if (!UpgradeManager.instance.isLevelFull(rectKey) && flash >= UpgradeManager.instance.UpgradeRequireFlash(rectKey, CURRENT_LEVEL))
            {
                return true;
            }
        }
        return false;
    }

    public static GameGlobal instance()
    {
        if (globalInstance == null)
        {
            globalInstance = new GameGlobal();

            if (globalInstance.debug)
            {
                PlayerPrefs.SetInt(Constants.FLASH_NUM, 500000);
            }
        }

        return globalInstance;
    }
    public void PlayBackgroundMusic(AudioSource audio)
    {
        // With sound off the AudioSource is left untouched, neither looped nor played.
        if (soundOpen > 0)
        {
            audio.loop = true;
            audio.Play();
        }
    }
    public void socialShare()
    {
        string companyAppID;
        companyAppID = "https://play.google.com/store/apps/details?id=com.zenbetix.speedbasketball";
        if(isEnglish>0)
            SocialShare.SendShareMsg("“Speed Basketball”——Experience the refreshing feeling of fingertip sliding! Please come and play with me! ", companyAppID);
        else
            SocialShare.SendShareMsg("《极速篮球》—体验指尖的极致爽快感！快来和我比试一下！", companyAppID);
    }

}
