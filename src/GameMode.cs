/// <summary>
/// The four game modes. The values 0 to 3 index the per-mode tables (leaderboards, achievements,
/// icons, titles) and are saved as LastMode, so the order must not change.
/// </summary>
public enum GameMode
{
    TimeMode,
    SurviveMode,
    CountMode,
    EndlessMode
}
