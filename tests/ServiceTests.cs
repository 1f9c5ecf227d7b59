// Services and screen effects: ads, Play Games boards, the device's share sheet and toasts, and the
// fades, tints and effects drawn over the screens.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using admob;
using ChartboostSDK;
using GooglePlayGames;
using GooglePlayGames.Native;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ServiceTests : GameFixture
{
    /// <summary>
    /// The Play Store link prefix that ends the share text in both languages.
    /// </summary>
    const string StoreAddress = "https://play.google.com/store/apps/details?id=";

    /// <summary>
    /// Returns the default banner's position string, or null when no banner is shown.
    /// </summary>
    static string Banner()
    {
        string where;
        return Admob.Instance().banners.TryGetValue("defaultBanner", out where) ? where : null;
    }

    // The menu's banner waits more than five seconds from the Start screen; here the wait is
    // moved into the past instead of played through.
    static void BannerWaitPassed(int seconds)
    {
        // Reflection sets the private field on the AdsManager singleton to now minus the given
        // seconds.
        typeof(AdsManager).GetField("bannerStartTime", BindingFlags.Instance | BindingFlags.NonPublic)
            .SetValue(AdsManager.instance(), DateTime.Now.AddSeconds(-seconds));
    }

    [Fact]
    public void MenuBannerShowsAfterTheWaitAndTheRoundShowsItsOwnWhenPlayStarts()
    {
        game.Load("Start");
        // Half a second in there is no banner; a 4 s wait is still too short, and a 6 s wait shows
        // the banner at the bottom.
        game.Wait(0.5f);
        Assert.Null(Banner());
        BannerWaitPassed(4);
        game.Frames(1);
        Assert.Null(Banner());
        BannerWaitPassed(6);
        game.Frames(1);
        Assert.Equal("Banner BOTTOM_CENTER 0", Banner());

        PlayRound(GameMode.EndlessMode);
        // Starting play shows the round's own banner with an offset of −15.
        Assert.Equal("Banner BOTTOM_CENTER -15", Banner());
    }

    [Fact]
    public void NoBannerIsShownWhenAdsAreRemoved()
    {
        // AD_REMOVED set to 1 blocks both the menu banner after its wait and any banner at the
        // round's results.
        PlayerPrefs.SetInt(AdsManager.AD_REMOVED, 1);
        game.Load("Start");
        BannerWaitPassed(6);
        game.Frames(1);
        Assert.Null(Banner());
        PlayRound(GameMode.EndlessMode);
        Shoot(game.Floor);
        Assert.True(game.Find("completePanel") != null);
        Assert.Empty(Admob.Instance().banners);
    }

    [Fact]
    public void AdChancesGrowEachPauseAndRoundAndResetWhenTheInterstitialShows()
    {
        game.Load("Mode");
        // buildTimeBtn turns the ad log display on, so adinfo2 shows the ad info during the round.
        Click("buildTimeBtn");
        PlayRound(GameMode.EndlessMode);
        AdsManager ads = AdsManager.instance();

        Click("pauseBtn");
        // Each pause adds 25 to R_inter and rolls; by the third pause the roll has passed, R_inter
        // is back to 0, and the interstitial follows within 1.1 s.
        Assert.Equal(25, ads.R_inter);
        Assert.Equal("N", TextOf("adinfo2"));
        Click("resumeBtn");
        Click("pauseBtn");
        Assert.Equal(50, ads.R_inter);
        Click("resumeBtn");
        Click("pauseBtn");
        Assert.Equal(0, ads.R_inter);
        Assert.Equal(0, Chartboost.interstitialsShown);
        game.Wait(1.1f);
        Assert.Equal(1, Chartboost.interstitialsShown);
        Assert.Equal("11:2", TextOf("adinfo2"));
        Click("resumeBtn");

        // The round's end runs the video check, which passes and resets R_video, and adds 25 to
        // R_inter again.
        Shoot(game.Floor);
        Assert.True(game.Find("completePanel") != null);
        Assert.Contains("video check cnt 1,R 34", log.ToString());
        Assert.True(game.Find("videoObject") != null);
        Assert.Equal(0, ads.R_video);
        Assert.Equal(25, ads.R_inter);
    }

    [Fact]
    public void AdChanceRollsPassUpToTheRateAndResetOnlyWhenTheyPass()
    {
        AdsManager ads = AdsManager.instance();
        // A rate of 100 passes here and resets both the count and the rate.
        ads.interAdsCnt = 4;
        ads.R_inter = 100;
        Assert.True(ads.IsInterADEnable());
        Assert.Equal(0, ads.interAdsCnt);
        Assert.Equal(0, ads.R_inter);
        ads.videoAdsCnt = 3;
        ads.R_video = 100;
        Assert.True(ads.IsVideoADEnable());
        Assert.Equal(0, ads.videoAdsCnt);
        Assert.Equal(0, ads.R_video);

        // Both rolls fail here, and a failed roll leaves its count as it was.
        UnityEngine.Random.InitState(7);
        ads.interAdsCnt = 2;
        Assert.False(ads.IsInterADEnable());
        Assert.Equal(2, ads.interAdsCnt);
        ads.videoAdsCnt = 2;
        Assert.False(ads.IsVideoADEnable());
        Assert.Equal(2, ads.videoAdsCnt);
    }

    [Fact]
    public void InterstitialPickedForAdMobIsLoadedFirstAndShownTheNextTime()
    {
        AdsManager ads = AdsManager.instance();
        // Seed 2 picks AdMob: the first call only loads the interstitial, and the same pick the
        // next time shows it without Chartboost.
        UnityEngine.Random.InitState(2);
        ads.showADInter();
        Assert.Equal("11:1", ads.interLog());
        Assert.True(Admob.Instance().interstitialLoaded);
        Assert.Equal(0, Admob.Instance().interstitialsShown);

        UnityEngine.Random.InitState(2);
        ads.showADInter();
        Assert.Equal(1, Admob.Instance().interstitialsShown);
        Assert.Equal(0, Chartboost.interstitialsShown);
    }

    [Fact]
    public void StartSignsInAndReportsStoredBestScoresWithTheAchievementsTheyReach()
    {
        // Start signs in to Play Games and posts the stored best scores; only the two modes given
        // scores reach a board, each with the achievements its score reaches.
        PlayerPrefs.SetInt("TimeScore", 35);
        PlayerPrefs.SetInt("EndlessScore", 3);
        game.Load("Start");
        NativeClient client = Assert.IsType<NativeClient>(PlayGamesPlatform.Instance.client);
        Assert.True(client.authenticated);
        Assert.Equal(new Dictionary<string, long> { { "LEADERBOARD_ID_0", 35 }, { "LEADERBOARD_ID_3", 3 } }, client.bestScores);
        Assert.Equal(new[] { "ACHIEVEMENT_ID_0_0", "ACHIEVEMENT_ID_0_1", "ACHIEVEMENT_ID_0_2", "ACHIEVEMENT_ID_3_0", "ACHIEVEMENT_ID_3_1" },
            client.unlockedAchievements.OrderBy(id => id));
    }

    [Fact]
    public void BoardsAndAchievementsAreShown()
    {
        PlayerPrefs.SetInt("TimeScore", 12);
        game.Load("Start");
        // On Start the leaderboard button opens the boards; on Mode it shows a toast first, and so
        // does the achievements button.
        Click("leaderboardBtn");
        Assert.Contains("Play Games leaderboards:\n  LEADERBOARD_ID_0: 12", log.ToString().Replace("\r", ""));

        game.Load("Mode");
        Click("leaderboardBtn");
        Assert.Contains("Android toast: show leaderboard!", log.ToString());
        Click("achievementsBtn");
        Assert.Contains("Android toast: show achievement!", log.ToString());
        Assert.Contains("Play Games achievements unlocked:\n  ACHIEVEMENT_ID_0_0", log.ToString().Replace("\r", ""));
    }

    [Fact]
    public void ShareTextFollowsTheDeviceLanguage()
    {
        // Start is loaded before Mode, as in play, and the share text ends with the store link.
        game.Load("Start");
        game.Load("Mode");
        Click("shareBtn");
        Assert.Contains("Experience the refreshing feeling of fingertip sliding! Please come and play with me! " + StoreAddress, log.ToString());

        // Switching to zh-CN and reloading gives the Chinese text.
        CultureInfo.CurrentCulture = new CultureInfo("zh-CN");
        game.Load("Start");
        game.Load("Mode");
        Click("shareBtn");
        Assert.Contains("—体验指尖的极致爽快感！快来和我比试一下！" + StoreAddress, log.ToString());
    }

    [Fact]
    public void InterstitialButtonCallsTheAndroidActivity()
    {
        game.Load("Start");
        // The interstitial button on Start calls the Android activity method directly.
        Click("interBtn");
        Assert.Contains("Android activity: showAndroidInter()", log.ToString());
    }

    [Fact]
    public void PopUpTextFadesOutOverASecondAndTheNextShowsAgain()
    {
        game.Load("Start");
        // A failed purchase gives a pop-up to watch: it starts at full alpha, is partly faded at
        // 0.5 s, and its panel is gone by 1.1 s.
        Click("adsBtn");
        Click("iapBuyBtn");
        Text popUp = Get<Text>("popUp");
        Assert.Equal("Fail!", popUp.text);
        Assert.True(popUp.color.a > 0.9f);
        game.Wait(0.5f);
        Assert.InRange(popUp.color.a, 0.1f, 0.9f);
        game.Wait(0.6f);
        Assert.Null(game.Find("popUpPanel"));

        // A second pop-up shows and fades again.
        Click("iapBuyBtn");
        Assert.True(popUp.color.a > 0.9f);
        game.Wait(0.5f);
        Assert.InRange(popUp.color.a, 0.1f, 0.9f);
    }

    [Fact]
    public void GoalPopUpRisesFadesAndGoes()
    {
        PlayRound(GameMode.EndlessMode);
        // A goal pop-up rises between 1 and 49 units and fades during the first second, is
        // inactive by 2.1 s and is destroyed two frames later.
        game.Swipe(0, 300, 0.1f);
        game.Goal();
        Transform location = game.Find("goalScoreLocation").transform;
        Transform popUp = location.GetChild(0);
        Image image = popUp.GetChild(0).GetComponent<Image>();
        float startY = popUp.position.y;
        game.Wait(1f);
        Assert.InRange(popUp.position.y, startY + 1, startY + 49);
        Assert.InRange(image.color.a, 0.1f, 0.99f);
        game.Wait(1.1f);
        Assert.False(popUp.gameObject.activeSelf);
        game.Frames(2);
        Assert.Equal(0, location.childCount);
    }

    [Fact]
    public void ModeButtonTintsItsWholeGroup()
    {
        game.Load("Mode");
        MultiImageButton button = Get<MultiImageButton>("timeMode");
        Graphic[] group = game.Find("timeModeGroup").GetComponentsInChildren<Graphic>();
        // Pressing the button tints all three graphics of its group with the pressed colour, and
        // releasing returns them to the normal colour.
        Assert.Equal(3, group.Length);
        button.OnPointerDown(null);
        Assert.All(group, graphic => Assert.Equal(button.colors.pressedColor, graphic.canvasRenderer.GetColor()));
        button.OnPointerUp(null);
        Assert.All(group, graphic => Assert.Equal(button.colors.normalColor, graphic.canvasRenderer.GetColor()));
    }

    [Fact]
    public void CrazyBuffShowsItsBurnEffectAndTheStormItsScreenEffect()
    {
        game.Load("Start");
        PlayerPrefs.SetInt("Tutorial", 1);
        PlayerPrefs.SetInt("BuffCrazyNum", 1);
        Click("startBtn");
        game.Wait(1f);
        // Choosing crazy enables the burn effect on its own camera; the storm's image and camera
        // appear within 4 s, when the bar fills, and are gone 5 s later.
        Click("crazyBtn");
        Click("continueBtn");
        Assert.True(Get<RawImage>("buffEffectScreen1").enabled);
        GameObject burnCamera = game.Find("buffEffectScreen1Camera");
        Assert.Equal("burnEffect(Clone)", burnCamera.transform.GetChild(0).gameObject.name);

        RawImage storm = Get<EnergyProgress>("energyBar").effectImage.GetComponent<RawImage>();
        Assert.False(storm.gameObject.activeInHierarchy);
        Assert.Null(game.Find("stormCamera"));
        game.Wait(4f);
        Assert.True(storm.enabled && storm.gameObject.activeInHierarchy);
        Assert.True(game.Find("stormCamera") != null);
        game.Wait(5f);
        Assert.False(storm.enabled);
        Assert.Null(game.Find("stormCamera"));
    }

    [Fact]
    public void GiftButtonGetsTheGiftBoxAnimation()
    {
        game.Load("Start");
        // Clicking the gift button assigns an animator controller whose name starts with giftbox.
        Click("giftAnimBtn");
        Animator animator = Get<Animator>("giftAnimBtn");
        Assert.NotNull(animator.runtimeAnimatorController);
        Assert.StartsWith("giftbox", animator.runtimeAnimatorController.name);
    }

    [Fact]
    public void TutorialStepsThroughItsFrames()
    {
        // No Tutorial key is set, so the round shows the tutorial.
        game.Load("Start");
        Click("startBtn");
        game.Wait(1f);
        SpriteRenderer renderer = Get<SpriteRenderer>("tutorialAnimation");
        Sprite[] frames = ResourcesManager.instance().tutorialSprites;
        List<Sprite> shown = new List<Sprite>();
        // Over 240 frames (4 s at 60 frames a second), each new sprite is recorded in order,
        // skipping repeats and empty frames.
        for (int i = 0; i < 240; i++)
        {
            game.Frames(1);
            if (renderer.sprite != null && (shown.Count == 0 || shown[shown.Count - 1] != renderer.sprite))
            {
                shown.Add(renderer.sprite);
            }
        }
        // The first frames.Length + 1 records must be the whole sequence followed by its first
        // sprite, which shows that the animation loops.
        Assert.Equal(frames.Append(frames[0]), shown.Take(frames.Length + 1));
    }
}
