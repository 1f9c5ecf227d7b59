// Each test plays the game from a fresh start: new PlayerPrefs file, fresh singletons and stand-ins,
// a fixed random seed, English culture, and the log captured.
using System;
using System.Globalization;
using System.IO;
using admob;
using ChartboostSDK;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameFixture : IDisposable
{
    protected readonly Driver game;
    protected readonly StringWriter log = new StringWriter();
    readonly TextWriter console = Console.Out;
    readonly CultureInfo culture = CultureInfo.CurrentCulture;
    readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");

    protected GameFixture()
    {
        Console.SetOut(log);
        CultureInfo.CurrentCulture = new CultureInfo("en-US");
        UnityEngine.Random.InitState(7);
        Admob.Reset();
        Chartboost.Reset();
        Advertisement.Reset();
        PlayGamesPlatform.Reset();
        IAB.instance.paid = false;
        game = new Driver(prefs);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        CultureInfo.CurrentCulture = culture;
        File.Delete(prefs);
    }

    // Opens the start screen, then a round of that mode with the tutorial done, up to the first live ball.
    protected void PlayRound(GameMode mode)
    {
        game.Load("Start");
        PlayerPrefs.SetInt("Tutorial", 1);
        PlayerPrefs.SetInt("LastMode", (int)mode);
        Click("startBtn");
        game.Wait(1f);
        Assert.Equal("Main", Engine.sceneName);
        game.Wait(2f);
        Assert.NotNull(game.LiveBall);
    }

    // A quick upward swipe from the live ball, then the ball's fate, then time for the next ball.
    protected void Shoot(Action fate)
    {
        game.Swipe(0, 300, 0.1f);
        fate();
        game.Wait(0.5f);
    }

    protected void Click(string name)
    {
        Assert.True(game.Click(name), "no active " + name);
    }

    protected T Get<T>(string name)
    {
        GameObject go = game.Find(name);
        Assert.True(go != null, "no active " + name);
        return go.GetComponent<T>();
    }

    protected string TextOf(string name)
    {
        return Get<Text>(name).text;
    }

    protected static int Pref(string key)
    {
        return PlayerPrefs.GetInt(key);
    }
}
