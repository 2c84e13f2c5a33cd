/*
 * App42 callback for a score save: logs the user name and value of each returned score, and sends
 * any failure to App42's console log.
 */
using System;
using UnityEngine;
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.game;

public class setNewScore : App42CallBack
{
    public void OnSuccess(object response)
    {
        foreach (Game.Score score in ((Game)response).GetScoreList())
        {
            Debug.Log("Score saved : " + score.userName + " " + score.value);
        }
    }

    public void OnException(Exception e)
    {
        App42Log.Console("Exception : " + e);
    }
}
