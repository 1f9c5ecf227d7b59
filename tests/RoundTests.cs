// One round of play: tutorial, buffs, countdown, shooting, goals, misses and each mode's end,
// moving hoops, pause, results and the rewarded video.
using System;
using admob;
using ChartboostSDK;
using GooglePlayGames;
using GooglePlayGames.Native;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

public class RoundTests : GameFixture
{
    // Seeds with which the chance rolls at a pause (interstitial, then Chartboost's pick) and at a
    // round's end (the video offer) pass.
    const int PassingInterstitialSeed = 1;
    const int PassingVideoSeed = 1;

    /// <summary>
    /// The round's countdown, goal and game-over sounds are checked as one-shots on this source.
    /// </summary>
    AudioSource SoundEffects => Get<AudioSource>("SoundController");

    // The canvas plays the doing music on its first source and the hurry-up music on its second.
    AudioSource[] Music => game.Find("MainUI").GetComponents<AudioSource>();

    /// <summary>
    /// Clicks start and polls up to 60 frames for Main, since Start shows a Loading object before
    /// the switch; callers load Start first.
    /// </summary>
    void OpenMain()
    {
        Click("startBtn");
        for (int i = 0; i < 60 && Engine.sceneName != "Main"; i++)
        {
            game.Frames(1);
        }
        Assert.Equal("Main", Engine.sceneName);
    }

    /// <summary>
    /// Swipes up 300 in 0.1 s, fast enough to shoot, and applies the outcome at once, so the state
    /// right after the throw can be checked.
    /// </summary>
    void QuickThrow(Action fate)
    {
        game.Swipe(0, 300, 0.1f);
        fate();
    }

    [Fact]
    public void FirstRoundShowsTheTutorialUntilATapStartsPlay()
    {
        game.Load("Start");
        // No Tutorial key is set, so this first round shows the tutorial.
        PlayerPrefs.SetInt("LastMode", (int)GameMode.EndlessMode);
        OpenMain();
        game.Wait(1f);
        Assert.NotNull(game.Find("teachingPanel"));
        Assert.Null(game.Find("playingPanel"));
        SpriteRenderer frames = Get<SpriteRenderer>("tutorialAnimation");
        // The animation has not started at 1 s; by 1.5 s a frame shows, and by 1.6 s it has moved
        // on.
        Assert.Null(frames.sprite);
        game.Wait(0.5f);
        Sprite shown = frames.sprite;
        Assert.NotNull(shown);
        game.Wait(0.1f);
        Assert.NotSame(shown, frames.sprite);
        // No ball is served while the tutorial is up.
        Assert.Null(game.LiveBall);

        // The tap stores Tutorial as 1, removes the tutorial and starts the countdown; a ball
        // appears within 1.6 s.
        Click("tutorialBtn");
        Assert.Equal(1, Pref("Tutorial"));
        Assert.Null(game.Find("teachingPanel"));
        Assert.Null(game.Find("tutorialAnimation"));
        Assert.NotNull(game.Find("playingPanel"));
        Assert.Equal("countDown", SoundEffects.lastOneShot.name);
        game.Wait(1.6f);
        Assert.NotNull(game.LiveBall);
    }

    [Fact]
    public void ChosenBuffsAreSpentShownAndCrazyStartsAStorm()
    {
        game.Load("Start");
        // With the tutorial already seen, the round opens on buff selection instead of play.
        PlayerPrefs.SetInt("Tutorial", 1);
        PlayerPrefs.SetInt("LastMode", (int)GameMode.SurviveMode);
        PlayerPrefs.SetInt("BuffCrazyNum", 1);
        PlayerPrefs.SetInt("BuffImproveNum", 2);
        OpenMain();
        game.Frames(2);
        Assert.Null(game.Find("playingPanel"));
        Assert.Equal("1", TextOf("crazyBuffNum"));
        Assert.Equal("2", TextOf("improveBuffNum"));

        // Selecting both buffs and continuing spends one of each and shows their effect objects.
        Click("crazyBtn");
        Click("improveBtn");
        Assert.NotNull(game.Find("crazySelected"));
        Assert.NotNull(game.Find("improveSelected"));
        Click("continueBtn");
        Assert.Null(game.Find("buffSelect"));
        Assert.Equal(0, Pref("BuffCrazyNum"));
        Assert.Equal(1, Pref("BuffImproveNum"));
        Assert.NotNull(game.Find("buffEffect2"));
        Assert.NotNull(game.Find("buffEffectScreen21"));
        Assert.NotNull(game.Find("buffEffectScreen22"));

        // A chosen buff lengthens the countdown to 2.5 s; the bar then fills by 8 x 10 x 1.25 a second later.
        EnergyProgress energy = Get<EnergyProgress>("energyBar");
        // At 2.5 s the countdown is over, but the ball and the storm are not there yet; by 3.8 s
        // the bar reads 100 and the storm is on.
        game.Wait(2.5f);
        Assert.Null(game.LiveBall);
        Assert.NotNull(game.Find("energyBuffEffect"));
        Assert.False(energy.stormStatus);
        game.Wait(1.3f);
        Assert.True(energy.stormStatus);
        Assert.Equal(100f, energy.realScore);
        Assert.NotNull(game.Find("effectImage"));
        Assert.NotNull(game.LiveBall);
    }

    [Fact]
    public void CountdownBeepsThreeTimesThenABallFloatsAtTheShotPoint()
    {
        game.Load("Start");
        PlayerPrefs.SetInt("Tutorial", 1);
        OpenMain();
        // One beep comes after the first frame and three by 0.7 s, with no ball yet.
        game.Frames(1);
        Assert.Equal(1, SoundEffects.oneShotCount);
        game.Wait(0.7f);
        Assert.Equal(3, SoundEffects.oneShotCount);
        Assert.Equal("countDown", SoundEffects.lastOneShot.name);
        Assert.Null(game.LiveBall);

        // By 1.7 s the ball floats within 0.075 of the shot point, turning and bobbing from frame
        // to frame, with gravity off until it is thrown.
        game.Wait(1f);
        GameObject ball = game.LiveBall;
        Assert.NotNull(ball);
        float height = Get<Transform>("shotPoint").position.y;
        Assert.InRange(ball.transform.position.y, height - 0.075f, height + 0.075f);
        Vector3 place = ball.transform.position;
        Quaternion turn = ball.transform.rotation;
        game.Frames(1);
        Assert.NotEqual(turn, ball.transform.rotation);
        Assert.NotEqual(place.y, ball.transform.position.y);
        Assert.False(ball.GetComponent<Rigidbody>().useGravity);
    }

    [Fact]
    public void AQuickUpwardSwipeShootsWhileSlowOrDownwardSwipesCancel()
    {
        PlayRound(GameMode.CountMode);
        GameObject ball = game.LiveBall;
        // A 0.7 s swipe is too slow and a downward swipe is ignored, so the ball stays and the
        // count stays at 50.
        game.Swipe(0, 300, 0.7f);
        Assert.Same(ball, game.LiveBall);
        game.Swipe(0, -300, 0.1f);
        Assert.Same(ball, game.LiveBall);
        Assert.Equal("50", TextOf("count"));

        // A quick upward swipe turns gravity on and sends the ball up and forward; the live ball
        // is cleared until the next one is served within 0.2 s, and the count drops to 49.
        game.Swipe(0, 300, 0.1f);
        Rigidbody body = ball.GetComponent<Rigidbody>();
        Assert.True(body.useGravity);
        Assert.True(body.velocity.y > 0 && body.velocity.z > 0);
        Assert.Null(game.LiveBall);
        game.Wait(0.2f);
        Assert.Equal("49", TextOf("count"));
        Assert.NotNull(game.LiveBall);
        Assert.NotSame(ball, game.LiveBall);
    }

    [Fact]
    public void GoalsScoreAndTenInARowRaiseAStormThatDrainsBack()
    {
        PlayRound(GameMode.EndlessMode);
        Transform popUps = game.Find("goalScoreLocation").transform;
        Image bar = Get<Image>("energyBar");
        EnergyProgress energy = Get<EnergyProgress>("energyBar");
        AudioSource[] music = Music;
        Assert.True(music[0].isPlaying);

        // The first goal scores 1 with a p1 pop-up; each goal adds 0.1 to the bar once its fill
        // has animated.
        QuickThrow(game.Goal);
        Assert.Equal("1", TextOf("textScore"));
        Assert.Equal("p1", popUps.GetChild(0).GetChild(0).GetComponent<Image>().sprite.name);
        Assert.Equal("goal", SoundEffects.lastOneShot.name);
        game.Wait(0.6f);
        Assert.Equal(0.1f, bar.fillAmount, 3);

        // Praise appears only on the third goal in a row.
        Shoot(game.Goal);
        Assert.Equal(0, game.Find("wonderfulLocation").transform.childCount);
        Shoot(game.Goal);
        Transform praise = game.Find("wonderfulLocation").transform;
        Assert.Equal(1, praise.childCount);
        Assert.Equal("good", praise.GetChild(0).GetComponent<Image>().sprite.name);

        // Goals four to ten keep the storm off until the tenth fills the bar; the storm then pays
        // 5 flash, shows upUpEffect and swaps to the hurry-up music.
        for (int i = 0; i < 7; i++)
        {
            Assert.False(energy.stormStatus);
            Shoot(game.Goal);
        }
        game.Wait(0.1f);
        Assert.True(energy.stormStatus);
        Assert.Equal(5, Pref("FlashNum"));
        Assert.NotNull(game.Find("upUpEffect"));
        Assert.True(music[1].isPlaying);
        Assert.False(music[0].isPlaying);

        // A goal during the storm scores 2 with a p2 pop-up: 10 + 2 = 12.
        QuickThrow(game.Goal);
        Assert.Equal("12", TextOf("textScore"));
        Assert.Equal("p2", popUps.GetChild(popUps.childCount - 1).GetChild(0).GetComponent<Image>().sprite.name);
        // Within 6 s the storm drains the bar to 0, and the doing music returns.
        game.Wait(6f);
        Assert.False(energy.stormStatus);
        Assert.Equal(0f, bar.fillAmount);
        Assert.Null(game.Find("upUpEffect"));
        Assert.True(music[0].isPlaying);
        Assert.False(music[1].isPlaying);
    }

    [Fact]
    public void EachModeEndsOnItsOwnRule()
    {
        // Endless: a ceiling hit only brings the next ball, which can be shot; the first miss ends the round.
        PlayRound(GameMode.EndlessMode);
        // In Endless, Fail(3) only brings the next ball, and that ball can still score.
        Shoot(() => game.Fail(3));
        GameObject ball = game.LiveBall;
        Shoot(game.Goal);
        Assert.True(ball.GetComponent<Rigidbody>().useGravity);
        Assert.Null(game.Find("completePanel"));
        ball = game.LiveBall;
        // A floor hit ends Endless; the missed ball stays active for less than 0.5 s, then it goes
        // and the results appear.
        QuickThrow(game.Floor);
        Assert.True(ball.activeSelf);
        game.Wait(0.5f);
        Assert.False(ball.activeSelf);
        Assert.NotNull(game.Find("completePanel"));

        PlayRound(GameMode.SurviveMode);
        // Survive starts with 3: two fails leave 1, and the floor miss ends the round.
        Shoot(() => game.Fail(0));
        Shoot(() => game.Fail(1));
        Assert.Equal("1", TextOf("survive"));
        Assert.Null(game.Find("completePanel"));
        Shoot(game.Floor);
        Assert.NotNull(game.Find("completePanel"));

        PlayRound(GameMode.CountMode);
        // Count gives 50 balls: after 49 misses one is left, and the 50th ends the round; the 0.2
        // s wait lets each next ball arrive.
        for (int i = 0; i < 49; i++)
        {
            QuickThrow(game.Floor);
            game.Wait(0.2f);
        }
        Assert.Equal("1", TextOf("count"));
        Assert.Null(game.Find("completePanel"));
        Shoot(game.Floor);
        Assert.NotNull(game.Find("completePanel"));

        // Time: ticks on the floor's source only in the last 15 s, and the end at 90 s.
        PlayRound(GameMode.TimeMode);
        AudioSource ticks = Get<AudioSource>("Floor");
        // The first 73 s stay before the last 15 s and tick nothing; the next 16 s reach the end,
        // ticking in more than ten frames.
        Assert.Equal(0, TickFrames(ticks, 73f));
        Assert.Null(game.Find("completePanel"));
        Assert.True(TickFrames(ticks, 16f) > 10);
        Assert.NotNull(game.Find("completePanel"));
    }

    /// <summary>
    /// Steps the given seconds at 60 frames a second and counts the frames in which the source is
    /// playing.
    /// </summary>
    int TickFrames(AudioSource ticks, float seconds)
    {
        int playing = 0;
        for (int i = 0; i < seconds * 60; i++)
        {
            game.Frames(1);
            if (ticks.isPlaying)
            {
                playing++;
            }
        }
        return playing;
    }

    [Fact]
    public void HoopsMoveOnlyPastTheModeThresholdAndTheRimHas24Colliders()
    {
        PlayRound(GameMode.SurviveMode);
        Transform hoop = game.Find("hoop").transform;
        // The rim's collision is made of 24 sphere colliders on the hoop.
        Assert.Equal(24, hoop.GetComponents<SphereCollider>().Length);
        float x = hoop.position.x;
        // In Survive, four goals leave the hoop still and the fifth sets it moving.
        for (int i = 0; i < 4; i++)
        {
            Shoot(game.Goal);
        }
        Assert.Equal(x, hoop.position.x);
        Shoot(game.Goal);
        Assert.NotEqual(x, hoop.position.x);

        // For two minutes it sways within ±1.2 and turns back at least once.
        float last = hoop.position.x, step = 0;
        int turns = 0;
        for (int i = 0; i < 120; i++)
        {
            game.Wait(1f);
            float now = hoop.position.x;
            Assert.InRange(now, -1.21f, 1.21f);
            // A turn counts when this one-second step and the previous one have opposite signs;
            // the first step is multiplied by 0 and never counts.
            if ((now - last) * step < 0)
            {
                turns++;
            }
            step = now - last;
            last = now;
        }
        Assert.True(turns > 0);
    }

    [Fact]
    public void PauseFreezesPlayAndResumeRestartsTheSameMusic()
    {
        PlayRound(GameMode.SurviveMode);
        for (int i = 0; i < 5; i++)
        {
            Shoot(game.Goal);
        }
        AudioSource doing = Music[0];
        GameObject ball = game.LiveBall;
        Transform hoop = game.Find("hoop").transform;
        // Seeding before the pause makes the interstitial roll pass, so an ad appears between 0.5
        // s and 1.1 s after pausing.
        UnityEngine.Random.InitState(PassingInterstitialSeed);
        Click("pauseBtn");
        Assert.NotNull(game.Find("pausePanel"));
        Assert.Equal(0f, Time.timeScale);
        // Pause sets timeScale to 0 and pauses the doing music; the ball's spin and the hoop stay
        // frozen through the 0.5 s.
        Assert.False(doing.isPlaying);
        Quaternion turn = ball.transform.rotation;
        float x = hoop.position.x;
        game.Wait(0.5f);
        Assert.Equal(turn, ball.transform.rotation);
        Assert.Equal(x, hoop.position.x);
        Assert.Equal(0, Chartboost.interstitialsShown + Admob.Instance().interstitialsShown);
        game.Wait(0.6f);
        Assert.Equal(1, Chartboost.interstitialsShown + Admob.Instance().interstitialsShown);

        // Resume restores timeScale 1, the same music source and the motion.
        Click("resumeBtn");
        Assert.Null(game.Find("pausePanel"));
        Assert.Equal(1f, Time.timeScale);
        Assert.True(doing.isPlaying);
        Assert.NotEqual(turn, ball.transform.rotation);
        Assert.NotEqual(x, hoop.position.x);

        Click("pauseBtn");
        // Restart reloads Main with the score at 0, and menu returns to Start with timeScale back
        // at 1, so the pause does not carry over.
        Click("restartBtn");
        game.Wait(0.2f);
        Assert.Equal("Main", Engine.sceneName);
        Assert.Equal("0", TextOf("textScore"));
        Click("pauseBtn");
        Click("menuBtn");
        game.Wait(0.2f);
        Assert.Equal("Start", Engine.sceneName);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void ResultsShowTheRecordAndTheLevelBarFromBeforeTheRound()
    {
        // Endless level 1 has 499 of 500, so one goal reaches level 2; 200 flash makes the shop
        // button on the results panel shake.
        PlayerPrefs.SetInt("EndlessModeUpgradeScore", 499);
        PlayerPrefs.SetInt("FlashNum", 200);
        PlayRound(GameMode.EndlessMode);
        Shoot(game.Goal);
        Shoot(game.Goal);
        // Seeded so that the video offer roll passes at the round's end.
        UnityEngine.Random.InitState(PassingVideoSeed);
        Shoot(game.Floor);
        Assert.NotNull(game.Find("completePanel"));
        // Two goals are a new best: it is saved as EndlessScore, shown with the record mark and
        // sent to LEADERBOARD_ID_3.
        Assert.Equal("2", TextOf("nowScoreText"));
        Assert.Equal("2", TextOf("bestScoreText"));
        Assert.NotNull(game.Find("completeNewRecord"));
        Assert.Equal(2, Pref("EndlessScore"));
        Assert.Equal(2L, ((NativeClient)PlayGamesPlatform.Instance.client).bestScores["LEADERBOARD_ID_3"]);
        Assert.Equal("gameOver", SoundEffects.lastOneShot.name);
        Assert.Equal("Banner BOTTOM_CENTER 0", Admob.Instance().banners["defaultBanner"]);
        Assert.NotNull(Get<Animator>("completeShopBtn"));
        Assert.NotNull(game.Find("videoObject"));

        // Two goals lifted the saved level from 1 (499 of 500) to 2; the bar starts from level 1.
        Assert.Equal(2, Pref("EndlessModeLevel"));
        Assert.Equal("Lv.1", TextOf("level"));
        // 499 of 500 makes the bar almost full at Lv.1; after 1.6 s it shows Lv.2 with 499 + 2 −
        // 500 = 1 of 1000, a fill of 0.001.
        Assert.InRange(Get<Image>("progress").fillAmount, 0.99f, 1f);
        game.Wait(1.6f);
        Assert.Equal("Lv.2", TextOf("level"));
        Assert.InRange(Get<Image>("progress").fillAmount, 0f, 0.001f);

        // Each results button leads to its screen: play again to Main, mode to Mode, menu to Start
        // and shop to Shop.
        Click("completePlayAgain");
        game.Wait(2f);
        Assert.Equal("Main", Engine.sceneName);
        Shoot(game.Floor);
        Click("completeModeBtn");
        game.Wait(0.2f);
        Assert.Equal("Mode", Engine.sceneName);
        PlayRound(GameMode.EndlessMode);
        Shoot(game.Floor);
        Click("completeMenuBtn");
        game.Wait(0.2f);
        Assert.Equal("Start", Engine.sceneName);
        PlayRound(GameMode.EndlessMode);
        Shoot(game.Floor);
        Click("completeShopBtn");
        game.Wait(0.2f);
        Assert.Equal("Shop", Engine.sceneName);
    }

    [Fact]
    public void ARewardedVideoPaysThirtyFlashOnce()
    {
        PlayRound(GameMode.EndlessMode);
        UnityEngine.Random.InitState(PassingVideoSeed);
        Shoot(game.Floor);
        Assert.NotNull(game.Find("videoObject"));
        // The video pays 30 flash at once, sends 30 flying flash and counts one show across the
        // two video networks; the text catches up after 2 s.
        Click("videoBtn");
        game.Frames(1);
        Assert.Equal(30, Pref("FlashNum"));
        Assert.Equal(30, game.Find("videoFlash").transform.childCount);
        Assert.Equal(1, Advertisement.showCount + Chartboost.rewardedVideosShown);
        game.Wait(2f);
        Assert.Equal("30", TextOf("flashNumText"));

        // A second click pays nothing and shows no further video.
        Click("videoBtn");
        game.Frames(2);
        Assert.Equal(30, Pref("FlashNum"));
        Assert.Equal(1, Advertisement.showCount + Chartboost.rewardedVideosShown);
    }

    [Fact]
    public void OneBallCountsOneMissHoweverManyFailAreasItCrosses()
    {
        PlayRound(GameMode.SurviveMode);
        // The same ball crosses two fail areas yet costs one life: 3 → 2.
        QuickThrow(() => game.Fail(0));
        game.Fail(2);
        game.Wait(0.5f);
        Assert.Equal("2", TextOf("survive"));
    }

    [Fact]
    public void ShotPowerFallsWithSwipeTimeBetweenTheThresholds()
    {
        PlayRound(GameMode.CountMode);
        Shooter shooter = Get<Shooter>("Shooter");
        // A 0.1 s swipe is under 0.2 s and gets full power.
        Shoot(game.Floor);
        Assert.Equal(shooter.shotPowerMax, shooter.shotPower);
        // Between 0.2 s and 0.55 s the power falls evenly from 12 to 3: 0.3 s gives 9.43, 0.45 s 5.57.
        game.Swipe(0, 300, 0.3f);
        // The power falls along 12 − 9 × (t − 0.2) / 0.35, so 0.3 s gives 12 − 2.57.
        Assert.Equal(9.43f, shooter.shotPower, 2);
        // The shot ball is dropped on the floor, and 0.5 s passes so a new ball is ready for the
        // next swipe.
        game.Floor();
        game.Wait(0.5f);
        game.Swipe(0, 300, 0.45f);
        Assert.Equal(5.57f, shooter.shotPower, 2);
    }
}
