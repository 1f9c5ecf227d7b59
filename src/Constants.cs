/*
 * Holds the PlayerPrefs key strings and the tuning numbers that the other scripts read. Each key
 * string is the name under which a value is saved, so changing the text of a key leaves data
 * already saved under the old text unread.
 */
using UnityEngine;

public class Constants {
    public const string LAST_MODE = "LastMode";
    public const string ENDLESS_SCORE = "EndlessScore";
    public const string TIME_SCORE = "TimeScore";
    /// <summary>
    /// The stored key texts for COUNT_SCORE and MOVE_SCORE differ from the constant names, so the
    /// names can be changed but the strings must stay as they are.
    /// </summary>
    public const string COUNT_SCORE = "BounceScore";
    public const string MOVE_SCORE = "MultiScore";
    public const string SOUND_STATE = "SoundState";
    public const string FLASH_NUM = "FlashNum";
    public const string SELECTED_BALL = "SelectedBall";
    public const string GIFT_TIME = "GiftTime";
    public const string LANGUAGE = "Language";
    public const string TUTORIAL = "Tutorial";
    public const string RewardedZoneId = "rewardedVideo";
    public const string BUFF_CRAZY_TIME = "BuffCrazyTime";
    public const string BUFF_IMPROVE_TIME = "BuffImproveTime";
    public const string BUFF_CRAZY_NUM = "BuffCrazyNum";
    public const string BUFF_IMPROVE_NUM = "BuffImproveNum";

    public const int TIME_MODE_MOVE_TIME = 15;
    public const int MOVE_MODE_MOVE_NUM = 5;
    public const int SCORE_MODE_MOVE_NUM = 10;
    /// <summary>
    /// FrameMove compares this with the score, so endless-mode movement starts only once the score
    /// reaches 9999.
    /// </summary>
    public const int ENDLESS_MODE_MOVE_NUM = 9999;
    /// <summary>
    /// GameGlobal.MAX_GOAL_NUM takes this value, so it limits both the count-mode throws and the
    /// scan of owned-ball keys.
    /// </summary>
    public const int BALL_NUM = 50;

    public const float START_READY_TIME = 1.5f;
    public const float CRAZY_READY_TIME = 1.0f;

    public const int GIFTBOX_HOURS = 1;
    public const int BUFF_COLDDOWN_HOURS = 4;

    public const int ENERGY_FULL_REWARD_FLASH = 5;
    public const int LOGIN_GIFT_REWARD_FLASH = 15;
    public const int VIDEO_AD_REWARD_FLASH = 30;


}
