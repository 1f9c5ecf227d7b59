/// <summary>
/// The round's state as the Shooter sees it: waiting to start, in play, or over.
/// </summary>
public enum PlayStatus
{
    GAME_READY,
    GAME_PLAYING,
    GAME_OVER
}
