/*
 * Runs the game through Engine in steps of 1/60 s. The constructor resets the game's static
 * singletons, can point PlayerPrefs at a file, and registers the four scene builders. After each
 * engine frame, Move moves the pool balls itself: it lifts a waiting ball to the shot point's
 * height and carries a shot ball along its velocity. Swipe records the ball it shot in
 * lastShotBall, and Load clears it. Goal, Fail, Floor and Hit send triggers and collisions to the
 * game with that ball. Show reads the visible texts, images, sprites, playing sounds and a few
 * positions back as plain text.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Drives the game: loads scenes, runs frames, clicks buttons by name, swipes from the ball and
/// plays the physics' part the engine does not simulate: a spawned ball rolls up to the shot
/// point, and a shot ball can be sent into the hoop, through a fail area, onto the floor or onto
/// an obstacle.
/// </summary>
public class Driver
{
    /// <summary>
    /// Each frame advances the engine by this step, and Wait and Swipe turn seconds into frame
    /// counts at 60 per second.
    /// </summary>
    public const float FrameTime = 1f / 60f;

    /// <summary>
    /// The ball that the last Swipe sent off with gravity on. It is null before any shot and after
    /// Load, and then Goal, Fail and Hit do nothing.
    /// </summary>
    GameObject lastShotBall;

    public Driver(string prefsPath = null)
    {
        // Setting these statics to null drops any instance an earlier Driver left in them, so this
        // Driver does not reuse it.
        Engine.Reset();
        ClearStatic(typeof(GameGlobal), "globalInstance");
        ClearStatic(typeof(AdsManager), "adsInstance");
        ClearStatic(typeof(ResourcesManager), "resouceInstance");
        ClearStatic(typeof(UpgradeManager), "_instance");
        ClearStatic(typeof(MusicBackground), "instance");
        // With no path, PlayerPrefs keeps the FilePath it already has.
        if (prefsPath != null)
        {
            PlayerPrefs.FilePath = prefsPath;
        }
        // Each name maps to the builder that creates that scene's objects when the scene is
        // loaded.
        SceneManager.Register("Start", StartScene.Build);
        SceneManager.Register("Mode", ModeScene.Build);
        SceneManager.Register("Shop", ShopScene.Build);
        SceneManager.Register("Main", MainScene.Build);
    }

    /// <summary>
    /// Reflection reaches private statics as well as public ones. A renamed field throws
    /// MissingFieldException in the constructor instead of silently keeping its old instance.
    /// </summary>
    static void ClearStatic(Type type, string field)
    {
        FieldInfo info = type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
        if (info == null)
        {
            throw new MissingFieldException(type.Name, field);
        }
        info.SetValue(null, null);
    }

    public void Load(string scene)
    {
        // Dropping the previous scene's ball keeps later Goal or Hit calls from acting on it.
        lastShotBall = null;
        SceneManager.LoadScene(scene);
        // One frame runs, so the caller sees the scene after its first frame.
        Frames(1);
    }

    public void Frames(int n)
    {
        for (int i = 0; i < n; i++)
        {
            Engine.Frame(FrameTime);
            // Move runs after each engine frame, so every frame's ball positions include the
            // host's own motion.
            Move();
        }
    }

    public void Wait(float seconds)
    {
        // Rounds to the nearest frame count: 0.5 s gives 30 frames and 0.01 s gives 1 (0.6 rounds
        // up). Anything up to 1/120 s runs no frame, because 0.5 rounds to the even 0.
        Frames((int)Math.Round(seconds * 60));
    }

    /// <summary>
    /// A spawned ball starts below the shot point with an upward push; here it arrives. A shot
    /// ball flies on along its velocity, clear of the next ball, until it is sent somewhere.
    /// </summary>
    void Move()
    {
        Shooter shooter = UnityEngine.Object.FindObjectOfType<Shooter>();
        // With no shooter, shot point or ball array, as in the Mode scene, nothing moves.
        if (shooter == null || shooter.shotPoint == null || shooter.Balls == null)
        {
            return;
        }
        float shotY = shooter.shotPoint.position.y;
        foreach (GameObject ball in shooter.Balls)
        {
            if (ball == null || !ball.activeInHierarchy)
            {
                continue;
            }
            Rigidbody body = ball.GetComponent<Rigidbody>();
            Vector3 position = ball.transform.position;
            // Gravity on marks a ball as shot, and it advances by velocity times the frame time.
            // For example, a velocity of (0, 6, 12) over 1/60 s moves it by (0, 0.1, 0.2). This
            // code never changes the velocity, so the path is a straight line.
            if (body.useGravity)
            {
                ball.transform.position = position + body.velocity * Time.deltaTime;
            }
            else if (position.y < shotY)
            {
                // A ball without gravity that is below the shot point is set straight to its
                // height in one frame, keeping its x and z.
                ball.transform.position = new Vector3(position.x, shotY, position.z);
            }
        }
    }

    public GameObject Find(string name)
    {
        // Returns the first active object with exactly this name, in the order FindObjectsOfType
        // gives. Inactive objects with the same name are skipped.
        foreach (GameObject go in (GameObject[])UnityEngine.Object.FindObjectsOfType(typeof(GameObject)))
        {
            if (go != null && go.name == name && go.activeInHierarchy)
            {
                return go;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns false without running a frame when no active object has the name. Otherwise it
    /// clicks the object and runs one frame so the handler's effects show.
    /// </summary>
    public bool Click(string name)
    {
        GameObject go = Find(name);
        if (go == null)
        {
            return false;
        }
        Engine.Click(go);
        Frames(1);
        return true;
    }

    public GameObject LiveBall
    {
        get
        {
            Shooter shooter = UnityEngine.Object.FindObjectOfType<Shooter>();
            if (shooter == null || shooter.Balls == null)
            {
                return null;
            }
            foreach (GameObject ball in shooter.Balls)
            {
                // The first active ball without gravity is the one waiting to be shot. The result
                // is null when every active ball has been shot or none is active.
                if (ball != null && ball.activeInHierarchy && !ball.GetComponent<Rigidbody>().useGravity)
                {
                    return ball;
                }
            }
            return null;
        }
    }

    /// <summary>
    /// Presses on the live ball, moves the pointer by (dx, dy) screen units in even steps over
    /// the given time, and releases. A ball that leaves with gravity on was shot, and becomes the
    /// ball that Goal, Fail, Floor and Hit act on.
    /// </summary>
    public void Swipe(float dx, float dy, float seconds)
    {
        Shooter shooter = UnityEngine.Object.FindObjectOfType<Shooter>();
        GameObject ball = LiveBall;
        Vector3 start = Vector3.zero;
        if (ball != null)
        {
            // The press starts on the ball's screen point so the touch lands on it. With no live
            // ball, the press starts at the screen origin.
            Vector3 screen = shooter.cameraForShooter.WorldToScreenPoint(ball.transform.position);
            start = new Vector3(screen.x, screen.y, 0);
        }
        Engine.SetMouse(start, true);
        Frames(1);
        // There is always at least one move step. For example, 0.2 s gives 12 steps of dx/12 and
        // dy/12, and the last step ends exactly at start plus (dx, dy).
        int steps = Math.Max(1, (int)Math.Round(seconds * 60));
        Vector3 end = start;
        for (int i = 1; i <= steps; i++)
        {
            end = new Vector3(start.x + dx * i / steps, start.y + dy * i / steps, 0);
            Engine.SetMouse(end, true);
            Frames(1);
        }
        // The release happens where the last step ended.
        Engine.SetMouse(end, false);
        Frames(1);
        // A ball that still has no gravity after the swipe leaves lastShotBall as it was.
        if (ball != null && ball.GetComponent<Rigidbody>().useGravity)
        {
            lastShotBall = ball;
        }
    }

    public void Goal()
    {
        if (lastShotBall == null)
        {
            return;
        }
        MainUI mainUI = UnityEngine.Object.FindObjectOfType<MainUI>();
        if (mainUI != null && mainUI.goalArea != null)
        {
            // The goal trigger goes to the shot ball first, and the ball then touches the floor.
            Engine.Trigger(mainUI.goalArea.gameObject, lastShotBall);
        }
        Floor();
    }

    public void Fail(int side)
    {
        if (lastShotBall == null)
        {
            return;
        }
        // Only the first fail area found with a matching side is triggered.
        foreach (FailArea area in (FailArea[])UnityEngine.Object.FindObjectsOfType(typeof(FailArea)))
        {
            if (area.side == side)
            {
                Engine.Trigger(area.gameObject, lastShotBall);
                break;
            }
        }
        // Sides 0, 1 and 2 are followed by a floor contact. Side 3, the ceiling zone in the Main
        // scene, and any higher side get none.
        if (side < 3)
        {
            Floor();
        }
    }

    public void Floor()
    {
        Hit("Floor");
    }

    public void Hit(string obstacleName)
    {
        // The obstacle is looked up by object name, so Floor needs an active object named Floor.
        GameObject obstacle = Find(obstacleName);
        if (lastShotBall == null || obstacle == null)
        {
            return;
        }
        Engine.Collide(obstacle, lastShotBall);
    }

    public string Show()
    {
        StringBuilder screen = new StringBuilder();
        // Each entry is one line: the scene, then active texts, images with a sprite, active
        // sprite renderers and playing clips.
        screen.Append("scene: ").Append(Engine.sceneName).Append('\n');
        foreach (Text text in (Text[])UnityEngine.Object.FindObjectsOfType(typeof(Text)))
        {
            if (text.gameObject.activeInHierarchy && text.enabled)
            {
                screen.Append("text ").Append(text.gameObject.name).Append(": ").Append(text.text);
                // Alpha is added only when below 1, with two decimals in invariant culture. For
                // example, alpha 0.5 gives "(alpha 0.50)".
                if (text.color.a < 1)
                {
                    screen.Append(" (alpha ").Append(text.color.a.ToString("0.00", CultureInfo.InvariantCulture)).Append(')');
                }
                screen.Append('\n');
            }
        }
        foreach (Image image in (Image[])UnityEngine.Object.FindObjectsOfType(typeof(Image)))
        {
            if (image.gameObject.activeInHierarchy && image.enabled && image.sprite != null)
            {
                screen.Append("image ").Append(image.gameObject.name).Append(": ").Append(image.sprite.name).Append('\n');
            }
        }
        foreach (SpriteRenderer renderer in (SpriteRenderer[])UnityEngine.Object.FindObjectsOfType(typeof(SpriteRenderer)))
        {
            if (renderer.gameObject.activeInHierarchy && renderer.sprite != null)
            {
                screen.Append("sprite ").Append(renderer.gameObject.name).Append(": ").Append(renderer.sprite.name).Append('\n');
            }
        }
        foreach (AudioSource source in (AudioSource[])UnityEngine.Object.FindObjectsOfType(typeof(AudioSource)))
        {
            if (source.isPlaying && source.clip != null)
            {
                screen.Append("playing: ").Append(source.clip.name).Append('\n');
            }
        }
        GameObject hoop = Find("hoop");
        if (hoop != null)
        {
            screen.Append("hoop x: ").Append(hoop.transform.position.x.ToString("0.00", CultureInfo.InvariantCulture)).Append('\n');
        }
        if (LiveBall != null)
        {
            screen.Append("ball y: ").Append(LiveBall.transform.position.y.ToString("0.000", CultureInfo.InvariantCulture)).Append('\n');
        }
        // The last entry has no trailing newline.
        screen.Append("flash: ").Append(PlayerPrefs.GetInt("FlashNum"));
        return screen.ToString();
    }
}
