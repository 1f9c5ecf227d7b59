/// <summary>
/// Where a banner ad is placed on the screen.
/// </summary>
public enum BannerAlign
{
    TOP,
    BOTTOM_Y_15,
    BOTTOM_Y_0
}
