// Stand-in for the iTween tweening library: value and move tweens run on the engine's frames.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// One tween, a component on the tweened object. It advances by the scaled frame time, hands each
/// eased value on by name, ends exactly on its target, calls its oncomplete and removes itself.
/// </summary>
public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        linear,
        easeInQuad,
        easeInSine,
        easeOutBack,
        easeInOutQuart,
        easeInOutExpo
    }

    internal string kind;
    internal float duration;
    internal float elapsed;
    /// <summary>
    /// The default here is linear, whereas iTween's own default ease is easeOutExpo, so a tween
    /// given no easetype moves differently.
    /// </summary>
    internal EaseType ease = EaseType.linear;
    internal float from;
    internal float to;
    internal bool finished;

    private Hashtable args;
    private bool begun;
    private Vector3 startPosition;
    private Vector3 endPosition;

    /// <summary>
    /// Pairs of key and value, in order.
    /// </summary>
    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        // An odd trailing argument is dropped here, whereas iTween's Hash logs an error for an odd
        // count and returns null.
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    public static void ValueTo(GameObject target, Hashtable args)
    {
        iTween tween = Launch(target, "value", args);
        tween.from = tween.Number("from", 0f);
        tween.to = tween.Number("to", 0f);
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, "move", args);
    }

    /// <summary>
    /// Removes the object's tweens of that kind ("value" or "move") without completing them.
    /// </summary>
    public static void Stop(GameObject target, string type)
    {
        foreach (iTween tween in target.GetComponents<iTween>())
        {
            if (string.Equals(tween.kind, type, StringComparison.OrdinalIgnoreCase))
            {
                tween.finished = true;
                Destroy(tween);
            }
        }
    }

    /// <summary>
    /// Draws the path in the editor's scene view; there is nothing to draw here.
    /// </summary>
    public static void DrawPath(Transform[] path)
    {
    }

    private static iTween Launch(GameObject target, string kind, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.args = new Hashtable();
        foreach (DictionaryEntry entry in args)
        {
            tween.args[entry.Key.ToString().ToLowerInvariant()] = entry.Value;
        }
        // Only time and easetype are read here, and iTween's delay, looptype and speed keys are
        // ignored, so every tween starts at once and plays once.
        tween.duration = tween.Number("time", 1f);
        object easeArg = tween.args["easetype"];
        if (easeArg is EaseType)
        {
            tween.ease = (EaseType)easeArg;
        }
        else if (easeArg != null)
        {
            Enum.TryParse(easeArg.ToString(), true, out tween.ease);
        }
        return tween;
    }

    private void Update()
    {
        if (finished)
        {
            return;
        }
        if (!begun)
        {
            begun = true;
            if (kind == "move")
            {
                Begin();
            }
        }
        elapsed += Time.deltaTime;
        if (elapsed >= duration)
        {
            Finish();
            return;
        }
        Apply(Ease(ease, elapsed / duration));
    }

    private void Begin()
    {
        startPosition = transform.position;
        endPosition = startPosition;
        object position = args["position"];
        if (position is Vector3)
        {
            endPosition = (Vector3)position;
        }
        else if (position is Transform)
        {
            endPosition = ((Transform)position).position;
        }
        else
        {
            endPosition.x = Number("x", startPosition.x);
            endPosition.y = Number("y", startPosition.y);
            endPosition.z = Number("z", startPosition.z);
        }
    }

    private void Apply(float t)
    {
        if (kind == "move")
        {
            transform.position = startPosition + (endPosition - startPosition) * t;
        }
        else
        {
            SendTo("onupdate", from + (to - from) * t);
        }
    }

    private void Finish()
    {
        finished = true;
        if (kind == "move")
        {
            transform.position = endPosition;
        }
        else
        {
            SendTo("onupdate", to);
        }
        Destroy(this);
        SendTo("oncomplete", null);
    }

    /// <summary>
    /// Calls the method named under key on its target (key + "target", default this object).
    /// </summary>
    private void SendTo(string key, object value)
    {
        string method = args[key] as string;
        if (string.IsNullOrEmpty(method))
        {
            return;
        }
        object targetArg = args[key + "target"];
        GameObject target = gameObject;
        if (targetArg is GameObject)
        {
            target = (GameObject)targetArg;
        }
        else if (targetArg is Component)
        {
            target = ((Component)targetArg).gameObject;
        }
        if (target == null)
        {
            return;
        }
        if (value == null)
        {
            target.SendMessage(method, SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            target.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
        }
    }

    private float Number(string key, float fallback)
    {
        object value = args[key];
        return value == null ? fallback : Convert.ToSingle(value);
    }

    /// <summary>
    /// The share of the way from start to end at time share t (0..1).
    /// </summary>
    internal static float Ease(EaseType type, float t)
    {
        switch (type)
        {
            case EaseType.easeInQuad:
                return t * t;
            case EaseType.easeInSine:
                return 1f - (float)Math.Cos(t * Math.PI / 2);
            case EaseType.easeOutBack:
                {
                    const float s = 1.70158f;
                    float u = t - 1f;
                    return u * u * ((s + 1f) * u + s) + 1f;
                }
            case EaseType.easeInOutQuart:
                if (t < 0.5f)
                {
                    return 8f * t * t * t * t;
                }
                else
                {
                    float u = t - 1f;
                    return 1f - 8f * u * u * u * u;
                }
            case EaseType.easeInOutExpo:
                if (t <= 0f)
                {
                    return 0f;
                }
                if (t >= 1f)
                {
                    return 1f;
                }
                if (t < 0.5f)
                {
                    return 0.5f * (float)Math.Pow(2, 20 * t - 10);
                }
                return 1f - 0.5f * (float)Math.Pow(2, -20 * t + 10);
            default:
                return t;
        }
    }
}
