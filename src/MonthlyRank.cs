/*
 * Turns an App42 score response into per-user totals and hands them to the BackendManager's global
 * rank list; on error it only logs and hides the loading animation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using com.shephertz.app42.paas.sdk.csharp.game;
using com.shephertz.app42.paas.sdk.csharp;

public class MonthlyRank : MonoBehaviour, App42CallBack
{
    protected Dictionary<string, double> RankList = new Dictionary<string,double>();

    public void OnSuccess(object response)
    {
        Game game = (Game)response;
        IList<Game.Score> scoreList = game.GetScoreList();
        Debug.Log(scoreList.Count);
        foreach(Game.Score score in scoreList)
        {
            // Scores for one userName are summed, so A 10, B 5, A 7 gives A 17 and B 5. The
            // dictionary is a field, so a later response on the same instance adds onto earlier
            // totals.
            if (RankList.ContainsKey(score.userName))
            {
                RankList[score.userName] = RankList[score.userName] + score.value;
            }
            else
            {
                RankList.Add(score.userName, score.value);
            }
            
        }
        GameObject.FindGameObjectWithTag("BackendManager").GetComponent<BackendManager>().setGlobalRankList(RankList);
    }

    public void OnException(System.Exception e)
    {
        App42Log.Console("Exception : " + e);
        GameObject.FindGameObjectWithTag("BackendManager").GetComponent<BackendManager>().LoadingAnim.SetActive(false);
    }
}
