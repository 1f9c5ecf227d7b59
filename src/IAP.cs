/*
 * Purchase buttons forward restore and ad-removal requests to the IAB singleton. remove_ads_cb
 * receives the purchase result as a string, hides the loading indicator, then reports success or
 * failure through BuyCallback.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using UnityEngine.Purchasing;


public class IAP : CommonUI
{
    public void Restore_IAP()
    {
        IAB.instance.RestorePurchases();
    }


    public void Remove_Ads()
    {
        IAB.instance.BuyNonConsumable();
    }

    public void remove_ads_cb(string result)
    {
        Debug.Log("IAP remove_ads_cb " + result);
        // Only the exact string 1 counts as success.
        if (result.Equals("1"))
        {
            LoadingInactive();
            BuyCallback.instance.remove_ads_success();
        }
        else
        {
            LoadingInactive();
            BuyCallback.instance.remove_ads_fail();
        }
    }
}
