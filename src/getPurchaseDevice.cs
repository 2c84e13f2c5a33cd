using System;
using UnityEngine;
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.storage;

/// <summary>
/// Gives the full version when a stored purchase record holds this device's ID.
/// </summary>
public class getPurchaseDevice : App42CallBack
{
    public void OnSuccess(object response)
    {
        foreach (Storage.JSONDocument document in ((Storage)response).GetJsonDocList())
        {
            if (JsonUtility.FromJson<DeviceModel>(document.GetJsonDoc()).DeviceID == SystemInfo.deviceUniqueIdentifier)
            {
                setPurchaseDevice.giveFullVersion();
                return;
            }
        }
        Debug.Log("No purchase for this device");
    }

    public void OnException(Exception e)
    {
        App42Log.Console("Exception : " + e);
    }
}
