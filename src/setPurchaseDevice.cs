using System;
using UnityEngine;
using com.shephertz.app42.paas.sdk.csharp;

/// <summary>
/// Records this device as a buyer of the full version, then gives it.
/// </summary>
public class setPurchaseDevice : App42CallBack
{
    public void OnSuccess(object response)
    {
        Debug.Log("Purchase device saved : " + SystemInfo.deviceUniqueIdentifier);
        giveFullVersion();
    }

    public void OnException(Exception e)
    {
        App42Log.Console("Exception : " + e);
    }

    /// <summary>
    /// More than 7 lives, which LifeManager treats as unlimited, and no credit bar.
    /// </summary>
    public static void giveFullVersion()
    {
        LifeManager lifeManager = GameObject.FindGameObjectWithTag("BackendManager").GetComponent<LifeManager>();
        lifeManager.LifeCount = 999;
        PlayerPrefs.SetInt("LifeCount", lifeManager.LifeCount);

        GameObject creditBar = GameObject.FindGameObjectWithTag("CreditBar");
        if (creditBar != null)
        {
            creditBar.SetActive(false);
        }
    }
}
