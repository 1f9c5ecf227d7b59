using UnityEngine;

/// <summary>
/// A countdown on an object of its own. It counts scaled time, so it stops while the game is frozen
/// (Time.timeScale 0), unless ignoreTimeScale is set.
/// </summary>
public class Timer : MonoBehaviour
{
    private float duration;
    private float elapsed;
    private bool running;
    private bool ignoreTimeScale;
    private bool repeat;
    private bool destroyWhenDone;
    private CallBackDelegate onComplete;
    private CallBackDelegate onUpdate;

    public static Timer createTimer(string name)
    {
        GameObject timerObject = new GameObject(name);
        return timerObject.AddComponent<Timer>();
    }

    /// <summary>
    /// onComplete runs once each time the seconds are up; onUpdate, when given, runs every frame
    /// while counting. With repeat the count starts again; otherwise the timer stops and, with
    /// destroyWhenDone, its object is destroyed.
    /// </summary>
    public void startTiming(float seconds, CallBackDelegate onComplete, CallBackDelegate onUpdate = null,
        bool ignoreTimeScale = false, bool repeat = false, bool destroyWhenDone = true)
    {
        duration = seconds;
        elapsed = 0;
        running = true;
        this.onComplete = onComplete;
        this.onUpdate = onUpdate;
        this.ignoreTimeScale = ignoreTimeScale;
        this.repeat = repeat;
        this.destroyWhenDone = destroyWhenDone;
    }

    /// <summary>
    /// Seconds left until onComplete, never below 0.
    /// </summary>
    public float GetLeftTime()
    {
        return Mathf.Max(0, duration - elapsed);
    }

    void Update()
    {
        if (!running)
        {
            return;
        }
        elapsed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        if (onUpdate != null)
        {
            onUpdate();
        }
        if (elapsed < duration)
        {
            return;
        }

        if (repeat)
        {
            elapsed = 0;
        }
        else
        {
            running = false;
            elapsed = duration;
        }
        if (onComplete != null)
        {
            onComplete();
        }
        if (!running && destroyWhenDone)
        {
            Destroy(gameObject);
        }
    }
}
