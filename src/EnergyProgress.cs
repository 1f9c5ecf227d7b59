/*
 * Drives an energy bar that the Image fillAmount draws, exposed as Value from 0 to 100. AddScore
 * and AddScoreNoReward tween the bar up with iTween. When a tween ends, OnFullSegment adds the
 * segment to realScore. A total of exactly 100 enters storm status: the light dims, effects and
 * music start, flashes may be rewarded, and after 0.5 s StartStormStatus drains the bar to 0.
 * OnFullProgress then resets the bar and restores the light.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class EnergyProgress : MonoBehaviour
{
    public Transform flashSpawnLocation;
    public GameObject effectImage;
    public GameObject upUpEffect;
    public Light mainLight;
    public Image flashBox;
    public GameObject flashPrefabs;
    public Canvas mainUI;
    public Text keepTime;
    AudioSource thisAudio;
    /// <summary>
    /// True from the moment the bar reaches 100 until OnFullProgress runs; _AddScore ignores every
    /// score in between.
    /// </summary>
    public bool stormStatus { get; private set; }
    /// <summary>
    /// Settled total, updated only when a tween completes, while Value can be partway through a
    /// tween.
    /// </summary>
    public float realScore { get; private set; }

    private bool rewardFlash;
    private float processTime;
    private int lv;
    /// <summary>
    /// Worked example: a score of 2 moves the bar 2 * 10 * 1.25 = 25 points with the improve buff,
    /// or 20 without it.
    /// </summary>
    private float SCORE_SCAL
    {
        get
        {
            if (mainUI.GetComponent<MainUI>().improveBuffChosen)
            {
                return 1.25f;
            }
            return 1.0f;
        }
    }

    private CallBackDelegate shootCallBack;
    
    private Image foregroundImage;
    private int segmentScore;
    void Start()
    {
        foregroundImage = gameObject.GetComponent<Image>();
        Value = 0f;
        stormStatus = false;
        realScore = 0.0f;
        segmentScore = 0;
        upUpEffect.SetActive(false);
        thisAudio=GetComponent<AudioSource>();

        // lv feeds the drain-time modifier (max_level - lv) * 0.15 s. For example, a level of 4
        // that is not full gives 3 * 0.15 = 0.45 s, and a full level gives 4 * 0.15 = 0.6 s.
        if (UpgradeManager.instance.isLevelFull(GameGlobal.instance().mode))
        {
            lv = 0;
        }
        else
        {
            lv = 1;
        }
        if (GameGlobal.instance().debug)
        {
            int max_level = UpgradeManager.instance.CurrentLevel(GameGlobal.instance().mode);
            float modify = (max_level - lv) * 5 * 0.03f;
            // The label shows 5 + modify because the drain lasts 4.5 + modify seconds after a 0.5
            // s delay, which adds up to the same time.
            keepTime.text = (5f + modify).ToString("f2") + "S";
        }
        else
        {
            keepTime.gameObject.SetActive(false);
        }
        
    }
    void RewardFlash()
    {
        // The stored count goes up by the full reward at once; the flying icons only animate and
        // add 1 each to the on-screen text when they land.
        int newFlashNumber = PlayerPrefs.GetInt(Constants.FLASH_NUM) + Constants.ENERGY_FULL_REWARD_FLASH;
        PlayerPrefs.SetInt(Constants.FLASH_NUM, newFlashNumber);
        for (var i = 0; i < Constants.ENERGY_FULL_REWARD_FLASH; i++)
        {
            GameObject flash = GameObject.Instantiate(flashPrefabs, flashSpawnLocation.transform);
            flash.transform.localPosition = new Vector3(0, 0, 0);
            Vector3 fromFV3 = flashBox.transform.position;
            flash.GetComponent<FlashProgress>().targetPosition = new Vector3(fromFV3.x, fromFV3.y, fromFV3.z);
            // popType 1 makes each icon pop upward by three of its widths before it flies to the
            // flash box.
            flash.GetComponent<FlashProgress>().popType = 1;
            flash.GetComponent<FlashProgress>().Lighting();
        }
    }

    private void _AddScore(int score)
    {
        if (stormStatus)
        {
            return;
        }
        // OnFullSegment reads segmentScore when the tween finishes, so it must hold this call's
        // score.
        segmentScore = score;
        Hashtable complete = new Hashtable();
        float fromFV = this.Value;
        float toFV = this.Value + score * 10 * SCORE_SCAL;
        complete.Add("from", fromFV);
        complete.Add("to", toFV);
        complete.Add("time", processTime);
        // iTween calls these handlers by name on the target object, so renaming TweenedSomeValue
        // or OnFullSegment stops the bar without any compile error.
        complete.Add("onupdate", "TweenedSomeValue");
        complete.Add("onComplete", "OnFullSegment");
        complete.Add("onCompleteTarget", this.gameObject);
        iTween.ValueTo(this.gameObject, complete);
    }

    public void AddScore(int score)
    {
        rewardFlash = true;
        // processTime is the length of the fill tween: 0.5 s here and 0.2 s for the no-reward
        // path.
        processTime = 0.5f;
        _AddScore(score);
    }

    public void AddScoreNoReward(int score,CallBackDelegate callBack)
    {
        rewardFlash = false;
        processTime = 0.2f;
        shootCallBack = callBack;
        Timer timer = Timer.createTimer("delayTimer");
        // DelayAddScore is scheduled with a 1 second argument; segmentScore, set below, is what it
        // passes to _AddScore.
        timer.startTiming(1f, DelayAddScore, null, true, false, true);
        segmentScore = score;
    }
    
    void DelayAddScore()
    {
        _AddScore(segmentScore);
        if (shootCallBack != null)
        {
            shootCallBack();
        }
    }
    public void OnFullSegment()
    {
        realScore += segmentScore * 10 * SCORE_SCAL;
        Value = realScore;
        // realScore must land exactly on 100, for example ten units of score without the buff (10
        // * 10) or eight with it (8 * 12.5).
        if (realScore == 100)
        {
            Timer timer = Timer.createTimer("stormTimer");

            // stormStatus is set at once while the drain waits 0.5 s, so scores that arrive during
            // the delay are also dropped.
            timer.startTiming(0.5f, StartStormStatus, null, true, false, true);
            if (rewardFlash)
                RewardFlash();
            this.stormStatus = true;
            effectImage.SetActive(true);
            upUpEffect.SetActive(true);
            this.mainLight.intensity = 0.2f;
            mainUI.GetComponent<MainUI>().PlayHurryUpMusic();
            GameGlobal.instance().PlayBackgroundMusic(thisAudio);
            Timer flashcollectedtimer = Timer.createTimer("PlayFlashCollectedTimer");
            // The flash-collected sound is scheduled 1.5 s after the storm begins.
            flashcollectedtimer.startTiming(1.5f, MusicBackground.Instance.PlayFlashCollected, null, true, false, true);

        }
    }
    void LightIntensityUpdate(float intensity)
    {
        mainLight.intensity = intensity;
    }
    public void StartStormStatus()
    {
        int max_level=UpgradeManager.instance.CurrentLevel(GameGlobal.instance().mode);
        float modify=(max_level-lv)*5*0.03f;
        Hashtable complete = new Hashtable();
        complete.Add("from", 99.9f);
        complete.Add("to", 0f);
        // Worked example: with modify 0.45 the bar drains from 99.9 to 0 over 4.95 s and then
        // calls OnFullProgress.
        complete.Add("time", 4.5f+modify);
        complete.Add("onupdate", "TweenedSomeValue");
        complete.Add("onComplete", "OnFullProgress");
        complete.Add("onCompleteTarget", this.gameObject);
        iTween.ValueTo(this.gameObject, complete);
    }
    public void TweenedSomeValue(int val)
    {
        // Each tween step goes through Value, which turns the 0–100 value into fillAmount.
        this.Value = val;
    }
    public void OnFullProgress()
    {
        Value = 0f;
        realScore = 0.0f;
        stormStatus = false;
        effectImage.SetActive(false);
        upUpEffect.SetActive(false);
        // Brings the light back from the storm's 0.2 to 1.5 over 0.5 s; LightIntensityUpdate on
        // this object receives each step.
        iTween.ValueTo(mainLight.gameObject, iTween.Hash("from", mainLight.intensity, "to", 1.5f, "time", 0.5f, "easetype", iTween.EaseType.easeInQuad, "onupdatetarget", this.gameObject, "onupdate", "LightIntensityUpdate"));
        mainUI.GetComponent<MainUI>().PlayDoingMusic();
        if(thisAudio.isPlaying)
            thisAudio.Stop();
    }
    public void CrazyEffectSwitch()
    {
        // The effect can be toggled by hand only in debug builds; otherwise the call does nothing.
        if (GameGlobal.instance().debug)
        {
            if (effectImage.activeInHierarchy == true)
            {
                effectImage.SetActive(false);
            }
            else
            {
                effectImage.SetActive(true);
            }
        }
    }
    /// <summary>
    /// Interface
    /// </summary>
    public float Value
    {
        get
        {
            if (foregroundImage != null)
            {
                return foregroundImage.fillAmount * 100;
            }
            return 0f;
        }
        set
        {
            if (foregroundImage != null)
            {
                // Value maps 0–100 onto fillAmount 0–1, for example 25 becomes 0.25. Without an
                // Image, reads return 0 and writes are ignored.
                foregroundImage.fillAmount = value / 100;
            }
        }
    }
}
