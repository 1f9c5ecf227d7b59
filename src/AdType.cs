/// <summary>
/// The ad networks, in the order of AdsManager's weight tables. ADS_COUNT is the number of networks.
/// </summary>
public enum AdType
{
    AD_BAIDU,
    AD_GDT,
    AD_ADMOB,
    AD_CHARTBOOST,
    ADS_COUNT
}
