// The menus: the Start screen, the Mode screen and the Shop.
using System;
using System.Globalization;
using admob;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameFixture
{
    // Clicks a button that loads another screen and waits for that screen.
    void Open(string button, string scene)
    {
        Click(button);
        // The 0.1 s wait lets the scene load finish before the scene name is compared.
        game.Wait(0.1f);
        Assert.Equal(scene, Engine.sceneName);
    }

    /// <summary>
    /// Reloads Start before opening the Shop, so PlayerPrefs set earlier in a test are in place
    /// when the Shop builds its grid and counters.
    /// </summary>
    void OpenShop()
    {
        game.Load("Start");
        Open("shopBtn", "Shop");
    }

    /// <summary>
    /// Returns the sprite name of the named object's Image; the asserts use these names to tell
    /// language, sound state and ownership apart.
    /// </summary>
    string SpriteOf(string name)
    {
        return Get<Image>(name).sprite.name;
    }

    /// <summary>
    /// Returns the x of the mode title strip; the asserts place it at 600 − 400 × mode, so mode 3
    /// gives −600 and mode 1 gives 200.
    /// </summary>
    float StripX()
    {
        return game.Find("modeTitle").transform.localPosition.x;
    }

    /// <summary>
    /// Builds a local time the given hours back and writes it as DateTime.ToBinary text, the form
    /// the tests store under GiftTime and the buff time keys; 5 gives a stamp five hours old.
    /// </summary>
    static string HoursAgo(double hours)
    {
        return (DateTime.Now - TimeSpan.FromHours(hours)).ToBinary().ToString();
    }

    [Fact]
    public void StartScreenOpensInTheDeviceLanguageAtTheLastMode()
    {
        // LastMode 3 puts the strip at its far left (−600), so the next arrow is disabled and only
        // the previous arrow works.
        PlayerPrefs.SetInt("LastMode", 3);
        game.Load("Start");
        // Under the default culture the English sprites are used; the zh-CN load below swaps each
        // of them.
        Assert.Equal("huadong_en", SpriteOf("modeTitle"));
        Assert.Same(ResourcesManager.instance().startTitle[1], Get<Image>("gameTitle").sprite);
        Assert.Equal("start", SpriteOf("startBtn"));
        Assert.Equal("dakaishengying", SpriteOf("soundBtn"));
        // Loading Start alone creates each of these keys, which the Mode and Shop screens read
        // later.
        foreach (string key in new[] { "TimeScore", "MultiScore", "BounceScore", "EndlessScore", "FlashNum", "SelectedBall",
            "BuffCrazyNum", "BuffImproveNum", "BuffCrazyTime", "BuffImproveTime" })
        {
            Assert.True(PlayerPrefs.HasKey(key), key);
        }
        Assert.Equal(-600f, StripX());
        Assert.False(Get<Button>("nextBtn").interactable);
        Assert.True(Get<Button>("preBtn").interactable);

        // Setting the culture and then reloading shows that the language is picked when the scene
        // loads.
        CultureInfo.CurrentCulture = new CultureInfo("zh-CN");
        game.Load("Start");
        Assert.Equal("huadong_ch", SpriteOf("modeTitle"));
        Assert.Equal("youxitubiao", SpriteOf("gameTitle"));
        Assert.Equal("kaishianniu", SpriteOf("startBtn"));
    }

    [Fact]
    public void ModeArrowsSlideTheStripAndStartOpensMainInThatMode()
    {
        game.Load("Start");
        // With no LastMode stored, the strip starts at 600, the first mode.
        Assert.Equal(600f, StripX());
        // Two next clicks slide the strip 400 each, and after 0.7 s both slides are done: 600 −
        // 800 = −200, with LastMode saved as 2.
        Click("nextBtn");
        Click("nextBtn");
        game.Wait(0.7f);
        Assert.Equal(-200f, StripX(), 3);
        Assert.Equal(2, Pref("LastMode"));
        Click("preBtn");
        // Five frames into the slide back, the strip sits between the two stops, so it moves
        // rather than jumps.
        game.Frames(5);
        Assert.InRange(StripX(), -199f, 199f);
        game.Wait(0.7f);
        Assert.Equal(200f, StripX(), 3);
        Assert.Equal(1, Pref("LastMode"));

        // Start shows the Loading object first and switches to Main a moment later; mode 1 is
        // SurviveMode.
        Click("startBtn");
        Assert.NotNull(game.Find("Loading"));
        game.Wait(0.1f);
        Assert.Equal("Main", Engine.sceneName);
        Assert.Equal(GameMode.SurviveMode, GameGlobal.instance().mode);

        // The mode and shop buttons each open their own screen from a fresh Start load.
        game.Load("Start");
        Open("modeBtn", "Mode");
        game.Load("Start");
        Open("shopBtn", "Shop");
    }

    [Fact]
    public void SoundToggleFlipsTheStateTheIconAndTheMusic()
    {
        game.Load("Start");
        AudioSource music = Get<AudioSource>("MusicBackground");
        Assert.True(music.isPlaying);
        // Each click flips SoundState between 1 and 0, swaps the icon, and stops or restarts the
        // background music in the same call.
        Click("soundBtn");
        Assert.Equal(0, Pref("SoundState"));
        Assert.Equal("guanbishengying", SpriteOf("soundBtn"));
        Assert.False(music.isPlaying);
        Click("soundBtn");
        Assert.Equal(1, Pref("SoundState"));
        Assert.Equal("dakaishengying", SpriteOf("soundBtn"));
        Assert.True(music.isPlaying);

        // In a round the button sits on the pause panel, where the round's own music is paused.
        PlayRound(GameMode.SurviveMode);
        Assert.Null(game.Find("soundBtn"));
        AudioSource doing = game.Find("MainUI").GetComponent<AudioSource>();
        Click("pauseBtn");
        Click("soundBtn");
        // Turning sound off while paused keeps the round's music silent after resume, and the menu
        // music stays stopped as well.
        Click("resumeBtn");
        Assert.False(doing.isPlaying);
        Assert.False(Get<AudioSource>("MusicBackground").isPlaying);
        Click("pauseBtn");
        Click("soundBtn");
        Click("resumeBtn");
        // Turning sound back on lets resume restart the round's music.
        Assert.True(doing.isPlaying);
    }

    [Fact]
    public void HourlyGiftGivesFifteenFlashThenCountsDown()
    {
        game.Load("Start");
        // With no GiftTime stored, the gift is due at once: the timer reads zero and the box is
        // shown.
        Assert.Equal("00:00:00", TextOf("giftTime"));
        Assert.NotNull(game.Find("giftBox"));
        Click("giftBoxButton");
        // The 15 flash are saved at once and 15 FlashProgress objects fly; within 2.5 s all have
        // landed and the collect sound has played.
        Assert.Equal(15, Pref("FlashNum"));
        Assert.Equal(15, UnityEngine.Object.FindObjectsOfType(typeof(FlashProgress)).Length);
        game.Wait(2.5f);
        Assert.Empty(UnityEngine.Object.FindObjectsOfType(typeof(FlashProgress)));
        Assert.Equal("flashCollected", Get<AudioSource>("MusicBackground").lastOneShot.name);
        // The next gift is an hour away, so the timer reads 00:59 and some seconds.
        Assert.StartsWith("00:59:", TextOf("giftTime"));

        string given = PlayerPrefs.GetString("GiftTime");
        // A second click inside the hour pays nothing and leaves the stored time as it was, so the
        // hour still counts from the first claim.
        Click("giftBoxButton");
        Assert.Equal(15, Pref("FlashNum"));
        Assert.Equal(given, PlayerPrefs.GetString("GiftTime"));
    }

    [Fact]
    public void RemoveAdsFailsUnpaidSucceedsPaidAndThenShares()
    {
        game.Load("Start");
        // A banner is shown first, so the test can see whether a purchase removes it.
        AdsManager.instance().showADBanner(BannerAlign.BOTTOM_Y_0);
        Click("adsBtn");
        Assert.Null(game.Find("startBtn"));
        // With IAB.instance.paid false, the purchase fails and the banner stays.
        Click("iapBuyBtn");
        Assert.Equal("Fail!", TextOf("popUp"));
        Assert.True(Admob.Instance().banners.ContainsKey("defaultBanner"));

        // Setting paid to true makes the next purchase succeed: the banners are cleared and
        // AdRemoved is stored as 1.
        IAB.instance.paid = true;
        Click("iapBuyBtn");
        Assert.Equal("Success!", TextOf("popUp"));
        Assert.Empty(Admob.Instance().banners);
        Assert.Equal(1, Pref("AdRemoved"));

        IAB.instance.paid = false;
        // Restore follows the same paid flag, so it fails once paid is false again.
        Click("iapRestoreBtn");
        Assert.Equal("Fail!", TextOf("popUp"));

        // Back on Start, the ads button shows the share sprite and calls the Android share instead
        // of reopening the purchase panel.
        Click("iapHomeBtn");
        Assert.Null(game.Find("iapButtons"));
        Assert.NotNull(game.Find("startBtn"));
        Assert.Equal("fenxiangyouxi", SpriteOf("adsBtn"));
        Click("adsBtn");
        Assert.Contains("Android share: My Share", log.ToString());
        Assert.Null(game.Find("iapButtons"));
    }

    [Fact]
    public void OneMusicPlayerAcrossScreensAndButtonsClick()
    {
        game.Load("Start");
        AudioSource music = Get<AudioSource>("MusicBackground");
        // The intro clip plays first and is replaced by the looping fansSound clip after about
        // three seconds.
        Assert.Equal("startMusic", music.clip.name);
        game.Wait(3.1f);
        Assert.Equal("fansSound", music.clip.name);
        Assert.True(music.loop && music.isPlaying);

        Open("modeBtn", "Mode");
        // A button click plays buttonClicked as a one-shot on the shared music source, so the
        // count rises by exactly one.
        int before = music.oneShotCount;
        Click("rateBtn");
        Assert.Equal(before + 1, music.oneShotCount);
        Assert.Equal("buttonClicked", music.lastOneShot.name);

        Open("backBtn", "Start");
        // After a round trip between screens there is still one MusicBackground, and it is the
        // same AudioSource, so the player survives scene loads without being duplicated.
        Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(MusicBackground)));
        Assert.Same(music, Get<AudioSource>("MusicBackground"));
    }

    [Fact]
    public void ModeScreenShowsRecordsAndLevelsAndAModeButtonOpensMain()
    {
        string[] keys = { "TimeScore", "MultiScore", "BounceScore", "EndlessScore",
            "TimeModeLevel", "SurviveModeLevel", "CountModeLevel", "EndlessModeLevel" };
        // Gives each of the eight keys its own value (11, 22, … 88), so a text that shows the
        // wrong key's value fails.
        for (int i = 0; i < keys.Length; i++)
        {
            PlayerPrefs.SetInt(keys[i], 11 * (i + 1));
        }
        game.Load("Start");
        Open("modeBtn", "Mode");
        string[] texts = { "timeModeScore", "survivalModeScore", "countModeScore", "endlessModeScore",
            "timeModeLevel", "survivalModeLevel", "countModeLevel", "endlessModeLevel" };
        // texts[i] must show the value of keys[i]; for example, survivalModeScore shows
        // MultiScore, 22.
        for (int i = 0; i < texts.Length; i++)
        {
            Assert.Equal((11 * (i + 1)).ToString(), TextOf(texts[i]));
        }

        // The countMode button opens Main straight away, saves LastMode as 2 and sets CountMode.
        Open("countMode", "Main");
        Assert.Equal(2, Pref("LastMode"));
        Assert.Equal(GameMode.CountMode, GameGlobal.instance().mode);
    }

    [Fact]
    public void RateAndShareReachTheDeviceThenBackToStart()
    {
        game.Load("Start");
        Open("modeBtn", "Mode");
        Click("rateBtn");
        // The rate link goes through OpenURL and shows up in the log; only the store prefix is
        // checked here.
        Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=", log.ToString());
        Click("shareBtn");
        // The share call is checked only up to its separators; ShareTextFollowsTheDeviceLanguage
        // checks the text itself.
        Assert.Contains("Android share: My Share |  | ", log.ToString());
        Open("backBtn", "Start");
    }

    [Fact]
    public void BuildTimeToggleShowsTheBuildDateAndTheAdLog()
    {
        game.Load("Start");
        Open("modeBtn", "Mode");
        // The button toggles both the build date text and GameGlobal's inter_log_display flag; the
        // text is BuildDate in the culture's short general ("g") format.
        Click("buildTimeBtn");
        Assert.NotEmpty(TextOf("buildTime"));
        Assert.Equal(BuildDate.ToString("g"), TextOf("buildTime"));
        Assert.True(GameGlobal.instance().inter_log_display);
        Click("buildTimeBtn");
        Assert.Equal("", TextOf("buildTime"));
        Assert.False(GameGlobal.instance().inter_log_display);
    }

    [Fact]
    public void BallGridUnlocksAndSelectsBallsAndRefusesWhenShort()
    {
        // 250 flash covers one 200-flash ball but not a second.
        PlayerPrefs.SetInt("FlashNum", 250);
        OpenShop();
        // Only ball0 is owned at first, so the count reads 1/50 and ball0 carries the selection
        // marker.
        Assert.Equal("1/50", TextOf("unlockBall"));
        Assert.NotNull(game.Find("ball0(Clone)"));

        // Buying ball3 spends 200 (250 → 50), updates the count and the flash text, swaps its
        // sprite to the owned one and selects it.
        Click("ball3");
        // One frame passes so the old marker, destroyed during the click, is gone before the find.
        game.Frames(1);
        Assert.Equal(50, Pref("FlashNum"));
        Assert.Equal("50", TextOf("flashNumText"));
        Assert.Equal("2/50", TextOf("unlockBall"));
        Assert.Equal("ball4", SpriteOf("ball3"));
        Assert.Equal(3, Pref("SelectedBall"));
        Assert.Null(game.Find("ball0(Clone)"));
        Assert.Equal("hongkuang", SpriteOf("ball3(Clone)"));

        // With 50 left, ball5 is refused with a pop-up, and nothing is spent or unlocked.
        Click("ball5");
        Assert.Equal("Not enough!", TextOf("popUp"));
        Assert.Equal(50, Pref("FlashNum"));
        Assert.Equal(0, Pref("ball5"));

        // Clicking a ball already owned only selects it, moving the marker back without spending.
        Click("ball0");
        game.Frames(1);
        Assert.Equal(0, Pref("SelectedBall"));
        Assert.Null(game.Find("ball3(Clone)"));
        Assert.NotNull(game.Find("ball0(Clone)"));

        // The two tabs exclude each other: opening one removes the other.
        Click("energyTabBtn");
        Assert.Null(game.Find("ballTab"));
        Assert.NotNull(game.Find("energyTab"));
        Click("ballTabBtn");
        Assert.NotNull(game.Find("ballTab"));
        Assert.Null(game.Find("energyTab"));
        Open("backBtn", "Start");
    }

    [Fact]
    public void BuffsAreBoughtAndASpentBuffRefillsAfterFourHours()
    {
        game.Load("Start");
        // Crazy has none left, and its time is five hours old, past the four-hour refill.
        PlayerPrefs.SetInt("FlashNum", 450);
        PlayerPrefs.SetInt("BuffCrazyNum", 0);
        PlayerPrefs.SetString("BuffCrazyTime", HoursAgo(5));
        Open("shopBtn", "Shop");
        // Two frames let the energy tab run its refill check.
        Click("energyTabBtn");
        game.Frames(2);
        // The stale crazy buff refills to 1 and its timer is hidden; improve, left at zero with a
        // recent time by the Start load, shows just under four hours.
        Assert.Equal(1, Pref("BuffCrazyNum"));
        Assert.Equal("1", TextOf("crazyBuffNum"));
        Assert.Null(game.Find("crazyBuffTime"));
        Assert.StartsWith("03:59:", TextOf("improveBuffTime"));

        // Each buff costs 200 (450 → 250 → 50), and buying improve hides its countdown because its
        // count is no longer zero.
        Click("buyCrazyBtn");
        game.Frames(1);
        Assert.Equal(2, Pref("BuffCrazyNum"));
        Assert.Equal("2", TextOf("crazyBuffNum"));
        Assert.Equal("250", TextOf("flashNumText"));
        Click("buyImproveBtn");
        game.Frames(1);
        Assert.Equal(1, Pref("BuffImproveNum"));
        Assert.Equal("1", TextOf("improveBuffNum"));
        Assert.Null(game.Find("improveBuffTime"));
        Assert.Equal(50, Pref("FlashNum"));
    }

    [Fact]
    public void UpgradeNowSpendsHalfTheMissingScoreAndRedrawsTheNextLevel()
    {
        // Time is at level 2 with 301 of 1000; the cost is half the missing score, rounded up:
        // (1000 − 301) / 2 = 349.5 → 350.
        PlayerPrefs.SetInt("FlashNum", 1000);
        PlayerPrefs.SetInt("TimeModeLevel", 2);
        PlayerPrefs.SetInt("TimeModeUpgradeScore", 301);
        // Endless at level 50 with 25000 is full, so its panel shows the full-level mark instead
        // of a next level.
        PlayerPrefs.SetInt("EndlessModeLevel", 50);
        PlayerPrefs.SetInt("EndlessModeUpgradeScore", 25000);
        OpenShop();
        Click("energyTabBtn");
        Assert.Equal("Lv.2", TextOf("timeCurrentLevel"));
        Assert.Equal("Lv.3", TextOf("timeNextLevel"));
        // Strength is 3% per level above the first: Lv.2 gives +3% and Lv.3 gives +6%.
        Assert.Equal("+3%", TextOf("timeCurrentStrengthEN"));
        Assert.Equal("+6%", TextOf("timeNextStrengthEN"));
        Assert.Equal("350", TextOf("timeUpgradeFlash"));
        Assert.NotNull(game.Find("endlessFullLevel"));
        Assert.Null(game.Find("endlessLvRight"));

        Image bar = Get<Image>("timeProgress");
        // The upgrade spends 350 (1000 → 650) and saves level 3 with a score of 1 at once.
        Click("upgradeTimeBtn");
        Assert.Equal(650, Pref("FlashNum"));
        Assert.Equal("650", TextOf("flashNumText"));
        Assert.Equal(3, Pref("TimeModeLevel"));
        Assert.Equal(1, Pref("TimeModeUpgradeScore"));
        // The bar animates from 0.301 toward full, and the level labels wait until it finishes
        // about a second later.
        game.Wait(0.25f);
        Assert.InRange(bar.fillAmount, 0.31f, 0.99f);
        Assert.Equal("Lv.2", TextOf("timeCurrentLevel"));
        game.Wait(1f);
        Assert.Equal("Lv.3", TextOf("timeProgressLevel"));
        Assert.Equal("Lv.3", TextOf("timeCurrentLevel"));
        Assert.Equal("Lv.4", TextOf("timeNextLevel"));
        Assert.Equal("+6%", TextOf("timeCurrentStrengthEN"));
        Assert.Equal("+9%", TextOf("timeNextStrengthEN"));
        // Level 3 needs 1500, so the new cost is (1500 − 1) / 2 = 749.5 → 750.
        Assert.Equal("750", TextOf("timeUpgradeFlash"));

        // Upgrading a full mode spends nothing.
        Click("upgradeEndlessBtn");
        Assert.Equal(650, Pref("FlashNum"));
    }

    [Fact]
    public void UpgradeManagerCarriesOneLevelAtATimeCapsAtFiftyAndRoundsTheCostUp()
    {
        game.Load("Start");
        UpgradeManager upgrades = UpgradeManager.instance;
        // Level n needs 500 × n. Adding 2000 at level 1 passes 500 and stops at level 2 with 1500,
        // even though that is above level 2's 1000, so one call lifts at most one level.
        upgrades.AddScore(GameMode.TimeMode, 2000);
        Assert.Equal(2, upgrades.CurrentLevel(GameMode.TimeMode));
        Assert.Equal(1500, upgrades.CurrentScore(GameMode.TimeMode));
        // The next add carries the rest over: 1500 + 100 − 1000 = 600 at level 3.
        upgrades.AddScore(GameMode.TimeMode, 100);
        Assert.Equal(3, upgrades.CurrentLevel(GameMode.TimeMode));
        Assert.Equal(600, upgrades.CurrentScore(GameMode.TimeMode));
        // Level 3 needs 1500, so (1500 − 600) / 2 = 450; at 601 the result is 449.5, which rounds
        // up to 450 again.
        Assert.Equal(450, upgrades.UpgradeRequireFlash(GameMode.TimeMode, 3));
        upgrades.AddScore(GameMode.TimeMode, 1);
        Assert.Equal(450, upgrades.UpgradeRequireFlash(GameMode.TimeMode, 3));

        // At level 50 with 24000, adding 3000 stops at the 25000 cap, later adds are dropped, and
        // a full level costs 0.
        PlayerPrefs.SetInt("CountModeLevel", 50);
        PlayerPrefs.SetInt("CountModeUpgradeScore", 24000);
        Assert.False(upgrades.isLevelFull(GameMode.CountMode));
        upgrades.AddScore(GameMode.CountMode, 3000);
        Assert.Equal(50, upgrades.CurrentLevel(GameMode.CountMode));
        Assert.Equal(25000, upgrades.CurrentScore(GameMode.CountMode));
        Assert.True(upgrades.isLevelFull(GameMode.CountMode));
        upgrades.AddScore(GameMode.CountMode, 500);
        Assert.Equal(25000, upgrades.CurrentScore(GameMode.CountMode));
        Assert.Equal(0, upgrades.UpgradeRequireFlash(GameMode.CountMode, 50));
    }

    [Fact]
    public void BuffRefillsOnlyAtZeroAfterFourHoursAndAShortPurchaseChangesNothing()
    {
        game.Load("Start");
        PlayerPrefs.SetInt("FlashNum", 199);
        // Three hours 59 minutes is just short of the four-hour refill, so crazy stays at 0 with
        // about a minute left.
        PlayerPrefs.SetString("BuffCrazyTime", HoursAgo(3 + 59.0 / 60));
        // Improve is past the four hours but still has 2, and a refill happens only at zero, so it
        // stays at 2.
        PlayerPrefs.SetInt("BuffImproveNum", 2);
        PlayerPrefs.SetString("BuffImproveTime", HoursAgo(5));
        Open("shopBtn", "Shop");
        Click("energyTabBtn");
        game.Frames(2);
        Assert.Equal(0, Pref("BuffCrazyNum"));
        Assert.Matches("^00:0[01]:", TextOf("crazyBuffTime"));
        Assert.Equal(2, Pref("BuffImproveNum"));

        // 199 is one short of a 200 buy: a pop-up appears, and the flash, the count and the text
        // do not change.
        Click("buyCrazyBtn");
        Assert.Equal("Not enough!", TextOf("popUp"));
        Assert.Equal(199, Pref("FlashNum"));
        Assert.Equal(0, Pref("BuffCrazyNum"));
        Assert.Equal("199", TextOf("flashNumText"));
    }

    [Fact]
    public void ShopIconShakesOnlyWhenSomethingIsAffordable()
    {
        // The shake is decided when Start loads, so each check reloads it; an Animator on the shop
        // button means it shakes.
        Func<bool> shakes = () =>
        {
            game.Load("Start");
            return game.Find("shopBtn").GetComponent<Animator>() != null;
        };
        // 200 flash buys a ball, and the shake remains after the Shop has been visited.
        PlayerPrefs.SetInt("FlashNum", 200);
        Assert.True(shakes());
        Open("shopBtn", "Shop");
        Assert.True(shakes());

        // With every ball owned, the upgrades are left; at level 1 with no score an upgrade costs
        // 500 / 2 = 250, so 250 shakes and 249 does not.
        for (int i = 0; i < 50; i++)
        {
            PlayerPrefs.SetInt("ball" + i, 1);
        }
        PlayerPrefs.SetInt("FlashNum", 250);
        Assert.True(shakes());
        PlayerPrefs.SetInt("FlashNum", 249);
        Assert.False(shakes());
    }

    [Fact]
    public void GiftIsReadyOnlyAfterAFullHour()
    {
        // A claim 45 minutes ago leaves about 15 minutes, so the timer starts with 00:1 and no box
        // is shown.
        PlayerPrefs.SetString("GiftTime", HoursAgo(45.0 / 60));
        game.Load("Start");
        Assert.StartsWith("00:1", TextOf("giftTime"));
        Assert.Null(game.Find("giftBox"));

        // At 59 minutes the timer reads at most a minute and the box shows, yet the click pays
        // nothing because the full hour has not passed.
        PlayerPrefs.SetString("GiftTime", HoursAgo(59.0 / 60));
        game.Load("Start");
        Assert.Matches("^00:0[01]:", TextOf("giftTime"));
        Assert.NotNull(game.Find("giftBox"));
        Click("giftBoxButton");
        Assert.Equal(0, Pref("FlashNum"));

        // At 61 minutes the timer reads zero and the click pays 15.
        PlayerPrefs.SetString("GiftTime", HoursAgo(61.0 / 60));
        game.Load("Start");
        Assert.Equal("00:00:00", TextOf("giftTime"));
        Click("giftBoxButton");
        Assert.Equal(15, Pref("FlashNum"));
    }
}
