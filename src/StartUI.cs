/*
 * Runs the start screen. Awake picks localized sprites from the device language through an Android
 * Locale call, starts banner timing and leaderboard checks, and seeds buff keys in PlayerPrefs.
 * Start seeds score keys, places the mode strip from the stored "LastMode", and starts a
 * once-per-second GiftBoxUpdate tick. That tick counts down an hourly gift from the binary
 * DateTime stored under "GiftTime". nextMode and preMode step LastMode between 0 and 3 and tween
 * the strip, and ReceiveGift grants 15 flashes once an hour has passed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class StartUI : CommonUI
{
    public GameObject modeTitle;
    public GameObject gameTitle;
    public GameObject gameTitle2;
    public Button startBtn;
    public Button nextBtn;
    public Button preBtn;
    public Button soundBtn;
    public Button shopBtn;
    public GameObject bottomButtons;
    public GameObject modeObject;
    public Button iapHomeBtn;
    public Button iapBuyBtn;
    public Button iapRestoreBtn;
    public GameObject iapButtons;
    public Text popUp;
    public Text giftTime;
    public GameObject giftBox;
    public Transform flashSpawnLocation;
    public Image flashBox;
    public GameObject flashPrefabs;
    public Button giftBoxButton;

    /// <summary>
    /// Time the last gift was claimed, parsed from "GiftTime". It only has a meaning when
    /// giftTimeExist is true.
    /// </summary>
    private DateTime lastGiftTime;
    /// <summary>
    /// Stays false on a fresh install until the first claim. While false, GiftBoxUpdate skips the
    /// countdown, and ReceiveGift compares against the default DateTime, so that first claim passes
    /// the one-hour test.
    /// </summary>
    private bool giftTimeExist;
    /// <summary>
    /// Width of the mode strip's RectTransform. containerWidth is a quarter of it, which gives one
    /// slot per mode for modes 0 to 3.
    /// </summary>
    private float contentWidth;
    private float containerWidth;
    /// <summary>
    /// Destination x of the current slide tween. It is set by nextMode or preMode just before
    /// EstablishSlide reads it.
    /// </summary>
    private float target;
    /// <summary>
    /// Records whether the gift box was visible when the IAP panel opened, so HiddenIAPButtons can
    /// restore that state instead of forcing the box on.
    /// </summary>
    private bool giftBoxStatusBackup;

    public void ShowIAPButtons()
    {
        // When ads are already removed the button shares the game instead of opening the purchase
        // panel.
        if (AdsManager.instance().ad_removed)
        {
            GameGlobal.instance().socialShare();
        }
        else
        {
            modeTitle.SetActive(false);
            gameTitle.SetActive(false);
            bottomButtons.SetActive(false);
            modeObject.SetActive(false);
            startBtn.gameObject.SetActive(false);
            // This must be read before the next line deactivates the box. activeInHierarchy is
            // also false when a parent is inactive.
            giftBoxStatusBackup = giftBox.activeInHierarchy;
            giftBox.SetActive(false);
            iapButtons.SetActive(true);
        }
    }

    public void HiddenIAPButtons()
    {
        // Reverses ShowIAPButtons element by element.
        modeTitle.SetActive(true);
        gameTitle.SetActive(true);
        bottomButtons.SetActive(true);
        modeObject.SetActive(true);
        startBtn.gameObject.SetActive(true);
        giftBox.SetActive(giftBoxStatusBackup);
        iapButtons.SetActive(false);
    }

    //Add gift box's animator
    private void GiftBoxAddAnimator()
    {
        // GiftBoxUpdate treats the presence of this Animator as the "gift ready" flag, and
        // ReceiveGift destroys it on claim.
        Animator giftAnimator = giftBox.gameObject.AddComponent<Animator>();
        // Loads the controller from the Resources path "Animations/Gift" and assigns an
        // instantiated copy.
        giftAnimator.runtimeAnimatorController = (RuntimeAnimatorController)Instantiate(Resources.Load("Animations/Gift", typeof(RuntimeAnimatorController)));
    }

    void Awake()
    {
        ResourcesManager resource = ResourcesManager.instance();
        //detect language
        String language;
        AndroidJavaClass jc = new AndroidJavaClass("java/util/Locale");
        AndroidJavaObject mlocale = jc.CallStatic<AndroidJavaObject>("getDefault");
        AndroidJavaObject usLocale = jc.GetStatic<AndroidJavaObject>("US");
        // getDisplayLanguage with the US locale returns the language name in English. A Chinese
        // device therefore reports "Chinese" whatever its own UI language is.
        language = mlocale.Call<String>("getDisplayLanguage", usLocale);
        // isEnglish is 0 for Chinese and 1 otherwise. The value also indexes the per-language
        // sprite arrays below, so each array needs at least two entries.
        if (language.Equals("Chinese"))
        {
            GameGlobal.instance().isEnglish = 0;
        }
        else
        {
            GameGlobal.instance().isEnglish = 1;
        }
        int index = GameGlobal.instance().isEnglish;
        modeTitle.GetComponent<Image>().sprite = resource.startSliceMode[index];
        gameTitle.GetComponent<Image>().sprite = resource.startTitle[index];
        gameTitle2.GetComponent<Image>().sprite = resource.startTitle[index];
        startBtn.GetComponent<Image>().sprite = resource.startButton[index];
        // soundOpen indexes the sound button sprites in the same way.
        soundBtn.GetComponent<Image>().sprite = resource.startSoundButton[GameGlobal.instance().soundOpen];
        AdsManager.instance().startBannerTime();
        LeaderboardFacade.AuthenticateToGameCenter();
        LeaderboardFacade.CheckLeadboard();
        LeaderboardFacade.CheckAchievement();
        BuffCheck();
    }

    void CheckPlayerPrefs()
    {
        // Writes a zero default only when a key is missing, so stored scores, the flash count and
        // the selected ball are never overwritten.
        if (!PlayerPrefs.HasKey("BounceScore"))
        {
            PlayerPrefs.SetInt("BounceScore", 0);
        }
        if (!PlayerPrefs.HasKey("EndlessScore"))
        {
            PlayerPrefs.SetInt("EndlessScore", 0);
        }
        if (!PlayerPrefs.HasKey("TimeScore"))
        {
            PlayerPrefs.SetInt("TimeScore", 0);
        }
        if (!PlayerPrefs.HasKey("MultiScore"))
        {
            PlayerPrefs.SetInt("MultiScore", 0);
        }
        if (!PlayerPrefs.HasKey("FlashNum"))
        {
            PlayerPrefs.SetInt("FlashNum", 0);
        }
        if (!PlayerPrefs.HasKey("SelectedBall"))
        {
            PlayerPrefs.SetInt("SelectedBall", 0);
        }
    }

    void Start()
    {
        base.Start();
        // Each IAP button plays the click sound when pressed.
        iapHomeBtn.onClick.AddListener(() =>
        {
            MusicBackground.Instance.PlayButtonClicked();
        });
        iapBuyBtn.onClick.AddListener(() =>
        {
            MusicBackground.Instance.PlayButtonClicked();
        });
        iapRestoreBtn.onClick.AddListener(() =>
        {
            MusicBackground.Instance.PlayButtonClicked();
        });
        //Create player's info if not exist
        CheckPlayerPrefs();
        //Get player's last mode
        if (!PlayerPrefs.HasKey("LastMode"))
        {
            PlayerPrefs.SetInt("LastMode", 0);
        }
        //Stop shop icon shake if not needed
        if (!GameGlobal.instance().IsShopIconShake())
        {
            // Removing the Animator stops the shop icon's shake for the rest of this scene.
            Destroy(shopBtn.GetComponent<Animator>());
        }
        //calculate panel's position base on player's last game mode
        int last_mode_num = PlayerPrefs.GetInt("LastMode");
        contentWidth = modeTitle.GetComponent<RectTransform>().rect.width;
        containerWidth = contentWidth / 4f;
        // This centres slot n. For example, if contentWidth is 800 then containerWidth is 200.
        // Mode 0 gives 400 - 100 - 0 = 300 and mode 3 gives 300 - 600 = -300, so each step moves
        // the strip one slot left. nextMode and preMode use the same formula for target.
        float dest_x = contentWidth / 2f - containerWidth / 2f - last_mode_num * containerWidth;
        modeTitle.transform.localPosition = new Vector3(dest_x, 0, 0);
        //Disable activity of gift box
        giftBox.SetActive(false);
        // Mode 3 is the last slot and mode 0 the first, so the arrow that would step out of range
        // is disabled.
        if (last_mode_num == 3)
        {
            nextBtn.interactable = false;
        }
        if (last_mode_num == 0)
        {
            preBtn.interactable = false;
        }
        // A missing GiftTime key means no gift was ever claimed. The box shows as ready straight
        // away and the countdown stays off.
        if (!PlayerPrefs.HasKey("GiftTime"))
        {
            //this is the first time to open this game, need to gift flash
            giftTime.text = "00:00:00";
            giftTimeExist = false;
            GiftBoxAddAnimator();
            giftBox.SetActive(true);
        }
        else
        {
            //we can get lastest gift get time
            long last_time = Convert.ToInt64(PlayerPrefs.GetString("GiftTime"));
            // GiftTime holds DateTime.ToBinary as a decimal string, written by ReceiveGift.
            // Convert.ToInt64 throws if the stored string is not a number.
            lastGiftTime = DateTime.FromBinary(last_time);
            giftTimeExist = true;
        }
        // Called once directly so the label is correct at once, rather than only after the 1 s
        // InvokeRepeating delay.
        GiftBoxUpdate();
        // InvokeRepeating looks up the method by name, so renaming GiftBoxUpdate silently stops
        // the countdown.
        InvokeRepeating("GiftBoxUpdate", 1f, 1f);
        if (AdsManager.instance().bannerActive)
        {
            AdsManager.instance().showADBanner(BannerAlign.BOTTOM_Y_0);
        }
    }


    void GiftBoxUpdate()
    {
        if (giftTimeExist)
        {
            DateTime current_time = DateTime.Now;
            TimeSpan total_post = current_time.Subtract(lastGiftTime);
            // Days > 0 or Hours >= 1 together mean at least one hour has passed since the last
            // claim.
            if (total_post.Days > 0 || total_post.Hours >= 1)
            {
                giftTime.text = "00:00:00";
                // Only adds the Animator and shows the box when none exists. ReceiveGift destroys
                // the Animator, so this runs once per gift cycle.
                if (!(bool)giftBox.GetComponent<Animator>())
                {
                    GiftBoxAddAnimator();
                    giftBox.SetActive(true);
                }
            }
            else
            {
                TimeSpan total = new TimeSpan(1, 0, 0);
                TimeSpan remain = total.Subtract(total_post);
                // For example, a claim 52 minutes ago gives 1h - 52m, shown as 00:08:00. Hours is
                // always 0 on this branch.
                giftTime.text = remain.Hours.ToString("00") + ":" + remain.Minutes.ToString("00") + ":" + remain.Seconds.ToString("00");
                // During the last ten minutes the box becomes visible, but without the animation
                // that marks it ready.
                if (remain.Minutes < 10)
                {
                    giftBox.SetActive(true);
                }
            }
        }
    }

    void Update()
    {
        // Every frame, this fills in the gift button's sprite whenever it is empty.
        if (giftBoxButton.gameObject.GetComponent<Image>().sprite == null)
        {
            giftBoxButton.gameObject.GetComponent<Image>().sprite = ResourcesManager.instance().shopGiftPackage;
        }
        //check banner activity, if not then turn it on
        if (!AdsManager.instance().bannerActive)
        {
            AdsManager.instance().bannerActiveCheck(BannerAlign.BOTTOM_Y_0);
        }
    }


    void RewardFlash()
    {
        //update flash amount
        int gift_amount = PlayerPrefs.GetInt("FlashNum") + 15;
        PlayerPrefs.SetInt("FlashNum", gift_amount);
        //gift animation
        for (int i = 0; i < 15; i++)
        {
            // Spawns 15 FlashProgress objects at the spawn point. Each targets the flash counter's
            // world position as it is at spawn time and uses popType -1.
            GameObject new_flash = Instantiate(flashPrefabs, flashSpawnLocation.transform) as GameObject;
            new_flash.transform.localPosition = new Vector3(0f, 0f, 0f);
            Vector3 flash_position = flashBox.transform.position;
            new_flash.GetComponent<FlashProgress>().targetPosition = new Vector3(flash_position.x, flash_position.y, flash_position.z);
            new_flash.GetComponent<FlashProgress>().popType = -1;
            new_flash.GetComponent<FlashProgress>().Lighting();
        }
        // Plays the collected sound 1.5 s later, while the spawned flashes travel.
        Timer flash_collected = Timer.createTimer("PlayFlashCollectedTimer");
        flash_collected.startTiming(1.5f, MusicBackground.Instance.PlayFlashCollected);
    }
    public void ReceiveGift()
    {
        DateTime current_time = DateTime.Now;
        TimeSpan total_post = current_time.Subtract(lastGiftTime);
        // This is the same one-hour test as GiftBoxUpdate, so taps made before the hour is up do
        // nothing.
        if (total_post.Days > 0 || total_post.Hours >= 1)
        {
            RewardFlash();
            //update gift get time
            DateTime new_last_time = DateTime.Now;
            // Stored in the same ToBinary string format that Start parses back.
            PlayerPrefs.SetString("GiftTime", new_last_time.ToBinary().ToString());
            giftTimeExist = true;
            lastGiftTime = new_last_time;
            //Disable animator
            Destroy(giftBox.GetComponent<Animator>());
            // Zeroes only the z angle, so the button sits upright once the animator that rotated
            // it is removed.
            Vector3 rotate = giftBoxButton.gameObject.transform.rotation.eulerAngles;
            rotate.z = 0f;
            giftBoxButton.gameObject.transform.rotation = Quaternion.Euler(rotate);
        }
    }

    //Make next/previous mode slide
    private void EstablishSlide()
    {
        // Stops any running value tween on modeTitle first, so quick repeated taps don't leave two
        // tweens fighting over the position.
        iTween.Stop(modeTitle, "value");
        // Tweens from the current x to target over 0.6 s, and iTween calls ApplySlide by name on
        // every update.
        iTween.ValueTo(modeTitle, iTween.Hash(
            "time", 0.6,
            "from", modeTitle.transform.localPosition.x,
            "to", target,
            "easetype", iTween.EaseType.easeInOutExpo,
            "onupdatetarget", this.gameObject,
            "onupdate", "ApplySlide"
        ));
    }
    private void ApplySlide(float position)
    {
        // Only x moves; y and z are pinned to 0.
        modeTitle.transform.localPosition = new Vector3(position, 0, 0);
    }

    public void nextMode()
    {
        // The current mode is read from PlayerPrefs, not a field. It is saved before the slide
        // starts, so startPlay sees the new mode even mid-animation. For example, from mode 2 it
        // moves to 3, disables next and enables previous.
        int last_mode_num = PlayerPrefs.GetInt("LastMode");
        if (last_mode_num < 3)
        {
            last_mode_num++;
            GameGlobal.instance().mode = (GameMode)last_mode_num;
            PlayerPrefs.SetInt("LastMode", last_mode_num);
            target = contentWidth / 2f - containerWidth / 2f - last_mode_num * containerWidth;
            EstablishSlide();
            if (last_mode_num == 3)
            {
                nextBtn.interactable = false;
            }
            preBtn.interactable = true;
        }
    }

    public void preMode()
    {
        // Mirror of nextMode: it steps down to 0 at the lowest, disabling previous at 0 and always
        // re-enabling next.
        int last_mode_num = PlayerPrefs.GetInt("LastMode");
        if (last_mode_num > 0)
        {
            last_mode_num--;
            GameGlobal.instance().mode = (GameMode)last_mode_num;
            PlayerPrefs.SetInt("LastMode", last_mode_num);
            target = contentWidth / 2f - containerWidth / 2f - last_mode_num * containerWidth;
            EstablishSlide();
            if (last_mode_num == 0)
            {
                preBtn.interactable = false;
            }
            nextBtn.interactable = true;
        }
    }


    private void loadSceneHidden()
    {
        // Hides the main elements before a scene change. Unlike ShowIAPButtons it leaves modeTitle
        // visible.
        modeObject.SetActive(false);
        gameTitle.SetActive(false);
        startBtn.gameObject.SetActive(false);
        bottomButtons.SetActive(false);
        giftBox.SetActive(false);
    }

    public void startPlay()
    {
        int last_mode_num = PlayerPrefs.GetInt("LastMode");
        // Sets the global mode from the stored LastMode, so it is correct even when the arrows
        // were never pressed this session.
        GameGlobal.instance().mode = (GameMode)last_mode_num;
        loadSceneHidden();
        LoadNextScene("Main");
    }

    public void startMode()
    {
        loadSceneHidden();
        LoadNextScene("Mode");
    }

    public void startShop()
    {
        loadSceneHidden();
        LoadNextScene("Shop");
    }

    public void soundChange()
    {
        // Toggles from the stored SoundState rather than from soundOpen. A missing key reads as 0,
        // so the first tap turns sound on. The result is written to both places.
        int new_state = PlayerPrefs.GetInt("SoundState") > 0 ? 0 : 1;

        soundBtn.GetComponent<Image>().sprite = ResourcesManager.instance().startSoundButton[new_state];
        GameGlobal.instance().soundOpen = new_state;
        PlayerPrefs.SetInt("SoundState", new_state);
        if (new_state > 0)
        {
            MusicBackground.Instance.PlayMusic();
        }
        else
        {
            MusicBackground.Instance.StopMucis();
        }
    }

    public void showAndroidInter()
    {

        AndroidJavaClass cs = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject cs1 = cs.GetStatic<AndroidJavaObject>("currentActivity");
        Debug.Log("show inter");
        // Calls a Java method named showAndroidInter on the current Unity activity.
        cs1.Call("showAndroidInter");
    }

    private void BuffCheck()
    {
        DateTime current_time = DateTime.Now;
        // Seeds the buff timestamps with the current time, in the same ToBinary string form as
        // GiftTime, and the buff counts with 0. Each is written only when its key is missing.
        if (!PlayerPrefs.HasKey("BuffCrazyTime"))
        {
            PlayerPrefs.SetString("BuffCrazyTime", current_time.ToBinary().ToString());
        }
        if (!PlayerPrefs.HasKey("BuffImproveTime"))
        {
            PlayerPrefs.SetString("BuffImproveTime", current_time.ToBinary().ToString());
        }
        if (!PlayerPrefs.HasKey("BuffCrazyNum"))
        {
            PlayerPrefs.SetInt("BuffCrazyNum", 0);
        }
        if (!PlayerPrefs.HasKey("BuffImproveNum"))
        {
            PlayerPrefs.SetInt("BuffImproveNum", 0);
        }
    }
}
