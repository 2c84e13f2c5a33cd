/*
 * Receives the result of an App42 push request and only logs whether it was sent or failed.
 */
using UnityEngine;

using com.shephertz.app42.paas.sdk.csharp.game;
using com.shephertz.app42.paas.sdk.csharp;


public class PushManager : App42CallBack
{


    public void OnSuccess(object response)
    {
        Debug.Log("push atildi");
    }

    public void OnException(System.Exception ex)
    {
        Debug.Log("push atilamadi");
    }

}
