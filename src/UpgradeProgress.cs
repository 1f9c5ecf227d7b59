using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A mode's level bar, drawn as the fill of this object's Image: currentScore out of
/// nextLevelRequireScore, with the level written in the level text.
/// </summary>
public class UpgradeProgress : MonoBehaviour
{
    public int nextLevelRequireScore;
    public int currentScore;
    public Text level;
    public GameMode mode;
    /// <summary>
    /// True for the shop's upgrade-now, which animates its gain quickly; false for the results
    /// screen, which lets the bar fill slowly.
    /// </summary>
    public bool UpgradeImmediately;

    private Image foregroundImage;
    private float shownScore;
    private int remainScore;
    private CallBackDelegate doneCallBack;

    void Awake()
    {
        foregroundImage = GetComponent<Image>();
    }

    void OnEnable()
    {
        // The shop sets nothing before AddScore, so the bar shows the saved figures. The results
        // panel is activated and then filled in the same frame, so this must not wait for Start.
        nextLevelRequireScore = UpgradeManager.instance.NextLevelRequireScore(mode);
        currentScore = UpgradeManager.instance.CurrentScore(mode);
        Value = currentScore;
        level.text = "Lv." + UpgradeManager.instance.CurrentLevel(mode);
    }

    /// <summary>
    /// The bar's position as a score; the fill is this over nextLevelRequireScore.
    /// </summary>
    public float Value
    {
        get
        {
            return shownScore;
        }
        set
        {
            shownScore = value;
            if (foregroundImage != null && nextLevelRequireScore > 0)
            {
                foregroundImage.fillAmount = value / nextLevelRequireScore;
            }
        }
    }

    /// <summary>
    /// Animates the bar up by score, one level at a time, then calls done when it is not null.
    /// </summary>
    public void AddScore(int score, CallBackDelegate done)
    {
        remainScore = score;
        doneCallBack = done;
        NextSegment();
    }

    /// <summary>
    /// Moves the bar toward the requirement by as much of the remaining score as fits.
    /// </summary>
    void NextSegment()
    {
        int step = Mathf.Min(remainScore, Mathf.Max(0, nextLevelRequireScore - currentScore));
        remainScore -= step;
        Hashtable args = new Hashtable();
        args.Add("from", (float)currentScore);
        args.Add("to", (float)(currentScore + step));
        args.Add("time", UpgradeImmediately ? 0.5f : 1.5f);
        args.Add("onupdate", "OnProgressUpdate");
        args.Add("onupdatetarget", gameObject);
        args.Add("oncomplete", "OnSegmentComplete");
        args.Add("oncompletetarget", gameObject);
        currentScore += step;
        iTween.ValueTo(gameObject, args);
    }

    void OnProgressUpdate(float score)
    {
        Value = score;
    }

    /// <summary>
    /// A bar that reached the requirement steps up a level and restarts from 0, unless the mode is
    /// full, where it stays full and the rest is dropped.
    /// </summary>
    void OnSegmentComplete()
    {
        Value = currentScore;
        if (currentScore >= nextLevelRequireScore)
        {
            if (UpgradeManager.instance.isLevelFull(mode))
            {
                remainScore = 0;
            }
            else
            {
                int shownLevel;
                int.TryParse(level.text.Replace("Lv.", ""), out shownLevel);
                level.text = "Lv." + (shownLevel + 1);
                currentScore = 0;
                nextLevelRequireScore = UpgradeManager.instance.NextLevelRequireScore(mode);
                Value = 0;
            }
        }

        if (remainScore > 0)
        {
            NextSegment();
        }
        else if (doneCallBack != null)
        {
            doneCallBack();
        }
    }
}
