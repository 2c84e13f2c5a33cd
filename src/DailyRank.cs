/*
 * Totals the scores in an App42 game response per user name and hands the totals to the object
 * tagged BackendManager; on an exception it logs the error and hides that manager's loading
 * animation.
 */
using UnityEngine;
using System.Collections;
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.storage;
using System.Collections.Generic;
using com.shephertz.app42.paas.sdk.csharp.game;
using System;

public class DailyRank : MonoBehaviour, App42CallBack
{

    /// <summary>
    /// Never cleared, so a second successful response adds its scores onto the totals already held.
    /// </summary>
    protected Dictionary<string, double> RankList = new Dictionary<string, double>();

    public void OnSuccess(object response)
    {
        Game game = (Game)response;
        IList<Game.Score> scoreList = game.GetScoreList();

        Debug.Log(scoreList.Count);
        foreach (Game.Score score in scoreList)
        {
            // A user with several score entries gets their sum, e.g. 10 and 5 give 15.
            if (RankList.ContainsKey(score.userName)){
                RankList[score.userName] += score.value;
            }
            else{
                RankList.Add(score.userName, score.value);
            }
        }
        GameObject.FindGameObjectWithTag("BackendManager").GetComponent<BackendManager>().setGlobalRankList(RankList);
    }

    public void OnException(Exception e)
    {
        App42Log.Console("Exception : " + e);
        GameObject.FindGameObjectWithTag("BackendManager").GetComponent<BackendManager>().LoadingAnim.SetActive(false);
    }

}
