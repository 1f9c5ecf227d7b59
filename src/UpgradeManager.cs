/*
 * Tracks level and upgrade score for each of four game modes, stored in PlayerPrefs under separate
 * keys. It is a lazily created singleton whose constructor seeds missing levels to 1 and scores to
 * 0. The next level needs level × 500 score. AddScore carries any surplus into the next level and,
 * at MAX_LEVEL, pins the score at the requirement, which isLevelFull then detects.
 * UpgradeRequireFlash converts the remaining score to flashes at two points per flash, rounding
 * up.
 */
using UnityEngine;

public class UpgradeManager
{
    /// <summary>
    /// At this level the score is capped at 50 × 500 = 25000.
    /// </summary>
    public const int MAX_LEVEL = 50;
    private const string TIME_MODE_LEVEL = "TimeModeLevel";
    private const string SURVIVE_MODE_LEVEL = "SurviveModeLevel";
    private const string COUNT_MODE_LEVEL = "CountModeLevel";
    private const string ENDLESS_MODE_LEVEL = "EndlessModeLevel";
    private const string TIME_UPGRADE_SCORE = "TimeModeUpgradeScore";
    private const string SURVIVE_UPGRADE_SCORE = "SurviveModeUpgradeScore";
    private const string COUNT_UPGRADE_SCORE = "CountModeUpgradeScore";
    private const string ENDLESS_UPGRADE_SCORE = "EndlessModeUpgradeScore";
    private static UpgradeManager _instance = null;

    private UpgradeManager()
    {
        // Each level key is paired by index with the score key of the same mode.
        string[] levels = { TIME_MODE_LEVEL, SURVIVE_MODE_LEVEL, COUNT_MODE_LEVEL, ENDLESS_MODE_LEVEL };
        string[] scores = { TIME_UPGRADE_SCORE, SURVIVE_UPGRADE_SCORE, COUNT_UPGRADE_SCORE, ENDLESS_UPGRADE_SCORE };
        for (int i = 0; i < levels.Length; i++)
        {
            if (!PlayerPrefs.HasKey(levels[i]))
            {
                // Levels start at 1, so the first requirement is 500, not 0.
                PlayerPrefs.SetInt(levels[i], 1);
            }
        }
        for (int i = 0; i < scores.Length; i++)
        {
            if (!PlayerPrefs.HasKey(scores[i]))
            {
                PlayerPrefs.SetInt(scores[i], 0);
            }
        }
    }

    public int timeModeLevel
    {
        get
        {
            return PlayerPrefs.GetInt(TIME_MODE_LEVEL);
        }
    }

    public int surviveModeLevel
    {
        get
        {
            return PlayerPrefs.GetInt(SURVIVE_MODE_LEVEL);
        }
    }

    public int countModeLevel
    {
        get
        {
            return PlayerPrefs.GetInt(COUNT_MODE_LEVEL);
        }
    }

    public int endlessModeLevel
    {
        get
        {
            return PlayerPrefs.GetInt(ENDLESS_MODE_LEVEL);
        }
    }

    public static UpgradeManager instance
    {
        get
        {
            // The first access builds the instance and seeds any missing keys.
            if (_instance == null)
            {
                _instance = new UpgradeManager();
            }
            return _instance;
        }
    }

    public int NextLevelRequireScore(GameMode mode)
    {
        int fib_num = CurrentLevel(mode);
        // For example, level 3 requires 1500.
        return fib_num * 500;
    }

    public int UpgradeRequireFlash(GameMode mode, int level)
    {
        // For example, level 3 needs 1500. With 1201 stored the remainder is 299, which gives 149
        // plus 1 for the odd point, so 150 flashes.
        int total = instance.NextLevelRequireScore(mode);
        int current = instance.CurrentScore(mode);
        int remain = (total - current);
        // The remainder is rounded up so that the flashes always cover every remaining point.
        int flashRequire = (int)(remain / 2);
        if (remain % 2 > 0)
        {
            flashRequire = flashRequire + 1;
        }
        return flashRequire;
    }

    public int CurrentScore(GameMode mode)
    {
        int currentScore = 0;
        switch (mode)
        {
            case GameMode.TimeMode:
                currentScore = PlayerPrefs.GetInt(TIME_UPGRADE_SCORE);
                break;
            case GameMode.SurviveMode:
                currentScore = PlayerPrefs.GetInt(SURVIVE_UPGRADE_SCORE);
                break;
            case GameMode.CountMode:
                currentScore = PlayerPrefs.GetInt(COUNT_UPGRADE_SCORE);
                break;
            case GameMode.EndlessMode:
                currentScore = PlayerPrefs.GetInt(ENDLESS_UPGRADE_SCORE);
                break;
            // Modes outside the four listed report a score of 0.
            default:
                break;
        }
        return currentScore;
    }

    public int CurrentLevel(GameMode mode)
    {
        switch (mode)
        {
            case GameMode.TimeMode:
                return PlayerPrefs.GetInt(TIME_MODE_LEVEL);
            case GameMode.SurviveMode:
                return PlayerPrefs.GetInt(SURVIVE_MODE_LEVEL);
            case GameMode.CountMode:
                return PlayerPrefs.GetInt(COUNT_MODE_LEVEL);
            case GameMode.EndlessMode:
                return PlayerPrefs.GetInt(ENDLESS_MODE_LEVEL);
            default:
                // Modes outside the four listed fall back to the time mode level.
                return PlayerPrefs.GetInt(TIME_MODE_LEVEL);
        }
    }

    public bool isLevelFull(GameMode mode)
    {
        // The full state is level 50 with the score equal to 25000, which is exactly what the cap
        // in AddScore stores.
        if (CurrentLevel(mode) == MAX_LEVEL && CurrentScore(mode) == NextLevelRequireScore(mode))
        {
            return true;
        }
        return false;
    }

    private void SaveScore(GameMode mode, int new_score)
    {
        switch (mode)
        {
            case GameMode.TimeMode:
                PlayerPrefs.SetInt(TIME_UPGRADE_SCORE, new_score);
                break;
            case GameMode.SurviveMode:
                PlayerPrefs.SetInt(SURVIVE_UPGRADE_SCORE, new_score);
                break;
            case GameMode.CountMode:
                PlayerPrefs.SetInt(COUNT_UPGRADE_SCORE, new_score);
                break;
            case GameMode.EndlessMode:
                PlayerPrefs.SetInt(ENDLESS_UPGRADE_SCORE, new_score);
                break;
            // Writes for modes outside the four listed are ignored, as they are in SaveLevel.
            default:
                break;
        }
    }

    private void SaveLevel(GameMode mode, int new_level)
    {
        switch (mode)
        {
            case GameMode.TimeMode:
                PlayerPrefs.SetInt(TIME_MODE_LEVEL, new_level);
                break;
            case GameMode.SurviveMode:
                PlayerPrefs.SetInt(SURVIVE_MODE_LEVEL, new_level);
                break;
            case GameMode.CountMode:
                PlayerPrefs.SetInt(COUNT_MODE_LEVEL, new_level);
                break;
            case GameMode.EndlessMode:
                PlayerPrefs.SetInt(ENDLESS_MODE_LEVEL, new_level);
                break;
            default:
                break;
        }
    }

    public void AddScore(GameMode mode, int score)
    {
        int require_score = NextLevelRequireScore(mode);
        int current_score = CurrentScore(mode);
        // Once the cap is reached, further score is discarded.
        if (CurrentLevel(mode) == MAX_LEVEL && current_score == NextLevelRequireScore(mode))
        {
            return;
        }
        current_score = current_score + score;
        if (current_score >= require_score)
        {
            // For example, level 2 needs 1000. With 900 stored, adding 350 gives 1250, so the
            // level becomes 3 and 250 is kept. At most one level is gained per call, so a surplus
            // above the next requirement is stored as it is until the next call.
            int remain = current_score - require_score;
            if (CurrentLevel(mode) < MAX_LEVEL)
            {
                int new_level = CurrentLevel(mode) + 1;
                SaveLevel(mode, new_level);
                SaveScore(mode, remain);
            }
            else
            {
                // At MAX_LEVEL the score is pinned to the requirement and the overflow is dropped,
                // which marks the mode as full.
                SaveScore(mode, NextLevelRequireScore(mode));
            }
        }
        else
        {
            SaveScore(mode, current_score);
        }
    }
}
