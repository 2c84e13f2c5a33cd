/*
 * Connects to the App42 backend one second after the scene starts, reads the player's saved ID and
 * name from PlayerPrefs, asks the storage service for a device collection and then opens the daily
 * leaderboard. Each rank button sends a GetTopRankings request over a different time window and
 * passes the reply to a callback object. setGlobalRankList takes a name-to-score dictionary and
 * fills up to 50 name and score rows, then highlights the player's own row or shows a separate
 * panel with their rank. Scores are saved and matched under a key made of the player name, an
 * asterisk and the player ID. Start also counts launches in PlayerPrefs so that a video ad is
 * offered on every fifth start.
 */
using System;
using System.Linq;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.user;
using com.shephertz.app42.paas.sdk.csharp.storage;
using UnityEngine.UI;
using com.shephertz.app42.paas.sdk.csharp.game;
using UnityEngine.Advertisements;

public class BackendManager : MonoBehaviour
{

    /// <summary>
    /// The three service fields stay null until startBackEnd runs, so every request method below
    /// needs startBackEnd to have run first.
    /// </summary>
    ServiceAPI serviceApi;
    UserService userService;
    StorageService storageService;
    public string GameName = "FunDraw";


    ScoreBoardService scoreBoardService;


    public int max = 5;
    public GameObject LoadingAnim;
    public Button GlobalRank;
    public Button MonthlyRank;
    public Button DailyRank;
    public string PlayerID;
    public string PlayerName;
    public string ScoreID;
    /// <summary>
    /// clearRankList and setGlobalRankList index these rows from 0 to 49, so each of the three
    /// lists must hold at least 50 entries in leaderboard order.
    /// </summary>
    public List<GameObject> GlobalNameList = new List<GameObject>();
    public List<GameObject> GlobalScoreList = new List<GameObject>();
    public List<GameObject> GlobalRankList = new List<GameObject>();
    public double oldScore = 0;
    public double newScore = 0;

    public GameObject myRankObject;
    public GameObject myRank;
    public GameObject myRankText;
    public GameObject myRankScore;
    public GameObject sliderPos;

    /// <summary>
    /// Database and collection where the device document is stored and later read back.
    /// </summary>
    protected string dbName = "ITEMPURCHASE";
    protected string collectionName = "purchaseCollection";

    public Dictionary<string, double> RankListTop = new Dictionary<string, double>();
    protected int adsCounter = 0;


    public GameObject bgLoading;
    void Start()
    {
        // Shows the loading background only while the flag is 1; writing 2 makes this happen a
        // single time.
        if (PlayerPrefs.GetInt("firstPlay") == 1)
        {
            bgLoading.SetActive(true);
            PlayerPrefs.SetInt("firstPlay", 2);
            
        }
        
        //Unity Ads
        adsCounter = PlayerPrefs.GetInt("adsCounter");
        Debug.Log(adsCounter);
        if (adsCounter > 3)
        {
            PlayerPrefs.SetInt("adsCounter", 0);
            showUnityAds();
        }
        else
        {
            adsCounter++;
            PlayerPrefs.SetInt("adsCounter", adsCounter);
        }
        

        // Starts the coroutine by name, so the delayed backend connection does not block Start.
        StartCoroutine("startBackEndTime");
    }

    IEnumerator startBackEndTime()
    {
        yield return new WaitForSeconds(1);
        startBackEnd();

    }

    public void startBackEnd()
    {
        App42Log.SetDebug(true);
        serviceApi = new ServiceAPI("YOUR_APP42_API_KEY", "YOUR_APP42_SECRET_KEY");
        userService = serviceApi.BuildUserService();
        storageService = serviceApi.BuildStorageService();
        scoreBoardService = App42API.BuildScoreBoardService();

        PlayerID = PlayerPrefs.GetString("playerID");
        PlayerName = PlayerPrefs.GetString("_playerName");

        // The device lookup is sent first, then the daily board is requested, which makes the
        // daily list the default view.
        getPurchaseDeviceID();


        getDailyRankList();
    }

    public void showUnityAds()
    {
        // If no ad is ready, nothing is shown and the launch counter has already been reset, so
        // the next ad comes five launches later.
        if (Advertisement.IsReady())
        {
            Advertisement.Show("video");
        }
    }
    /// <summary>
    /// The parameter hides the newScore field, and the score is saved under the same name, asterisk
    /// and ID key that setGlobalRankList looks for.
    /// </summary>
    public void setNewScore(double newScore)
    {
        scoreBoardService.SaveUserScore(GameName,
          PlayerName + "*" + PlayerID, newScore,
          new setNewScore());

    }

    public void setScore()
    {
    }

    public void setPurchaseDeviceID()
    {

        // JsonUtility serializes the public DeviceID field, so the stored document holds this
        // device's unique identifier as a new entry in the collection.
        DeviceModel deviceModel = new DeviceModel();
        deviceModel.DeviceID = SystemInfo.deviceUniqueIdentifier;
        string deviceModelString = JsonUtility.ToJson((deviceModel));
        storageService.InsertJSONDocument(dbName, collectionName, deviceModelString, (App42CallBack)new setPurchaseDevice());

    }

    public void getPurchaseDeviceID()
    {
        // Fetches every document in the collection; the getPurchaseDevice callback handles the
        // reply.
        storageService.FindAllDocuments(dbName, collectionName, (App42CallBack)new getPurchaseDevice());

    }

    public void getOldScore()
    {
        /*look for score based on userID*/
        scoreBoardService.GetScoresByUser(GameName, PlayerName + "*" + PlayerID, new GetOldScore());

        // The request is asynchronous, so this log prints oldScore as it was before the reply to
        // this call arrives.
        Debug.Log(oldScore);
    }

    public void getRankList()
    {

        LoadingAnim.SetActive(true);
        clearRankList();
        // The global board covers everything from a fixed start date up to now; the active button
        // turns green and the other two are reset to blue.
        scoreBoardService.GetTopRankings(GameName, new DateTime(2016, 07, 01), DateTime.Now, new RankManager());
        GlobalRank.GetComponent<Image>().color = new Color32(151, 222, 27, 255);
        DailyRank.GetComponent<Image>().color = new Color32(106, 154, 251, 255);
        MonthlyRank.GetComponent<Image>().color = new Color32(106, 154, 251, 255);



    }

    public void getMonthlyRankList()
    {
        LoadingAnim.SetActive(true);
        clearRankList();


        // The month window begins on the first of the current month, but on the first day it goes
        // back one month so the window is never empty. For example, on 15 March it starts on 1
        // March, and on 1 January of year Y it starts on 1 December of Y-1.
        DateTime firstTime;
        int thisYear = DateTime.Today.Year;
        int thisMonth = DateTime.Today.Month;
        if (DateTime.Today.Day == 1)
        {
            if (thisMonth == 1)
            {
                thisMonth = 12;
                thisYear = thisYear - 1;
                firstTime = new DateTime(thisYear, thisMonth, 1);
            }
            else
            {
                thisMonth = thisMonth - 1;
                firstTime = new DateTime(thisYear, thisMonth, 1);
            }
               
        }
        else
        {
             firstTime = new DateTime(thisYear,thisMonth,1 );
        }
        
        
        scoreBoardService.GetTopRankings(GameName, firstTime, DateTime.Now, new MonthlyRank());

        GlobalRank.GetComponent<Image>().color = new Color32(106, 154, 251, 255);
        DailyRank.GetComponent<Image>().color = new Color32(106, 154, 251, 255);
        MonthlyRank.GetComponent<Image>().color = new Color32(151, 222, 27, 255);
    }

    public void getDailyRankList()
    {
        LoadingAnim.SetActive(true);
        clearRankList();
        // The window starts at midnight yesterday. On the first of a month, thisDay becomes one
        // past the previous month's length so that thisDay - 1 lands on that month's last day. For
        // example, on 1 March of a non-leap year DaysInMonth gives 28, thisDay becomes 29 and the
        // start is 28 February; on 1 January the year is reduced first, so the start is 31
        // December.
        int thisYear = DateTime.Today.Year;
        int thisMonth = DateTime.Today.Month;
        int thisDay = DateTime.Today.Day;

        Debug.Log(thisDay + "    " + (thisDay - 1));
        if (thisDay == 1)
        {
            if (thisMonth == 1)
            {
                thisMonth = 12;
                thisYear = thisYear - 1;
                thisDay = DateTime.DaysInMonth(thisYear, thisMonth) + 1;
                     
            }
            else
            {
                thisMonth = thisMonth - 1;
                thisDay = DateTime.DaysInMonth(thisYear, thisMonth) + 1;
                
            }

        }


         DateTime firstTime = new DateTime(thisYear, thisMonth, thisDay - 1);
        scoreBoardService.GetTopRankings(GameName, firstTime, DateTime.Now, new DailyRank());

        GlobalRank.GetComponent<Image>().color = new Color32(106, 154, 251, 255);
        MonthlyRank.GetComponent<Image>().color = new Color32(106, 154, 251, 255);
        DailyRank.GetComponent<Image>().color = new Color32(151, 222, 27, 255);
    }

    void clearRankList()
    {
        // Blanks names and scores on all 50 rows before a new request, so stale entries do not
        // stay visible while the reply is loading.
        for (int i = 0; i < 50; i++)
        {
            GlobalNameList[i].GetComponent<Text>().text = string.Empty;
            GlobalScoreList[i].GetComponent<Text>().text = string.Empty;
        }
    }

    public void setGlobalRankList(Dictionary<string, double> _rankList)
    {
        bool showMyRank = true;
        // Scrolls the list back to the top before filling it.
        sliderPos.GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);


        // Sorts by score from highest to lowest. OrderByDescending is stable, so tied scores keep
        // the dictionary's enumeration order; the query is re-run each time it is enumerated
        // below.
        var sortedDictionary = _rankList.OrderByDescending(x => x.Value);
        LoadingAnim.SetActive(false);
        // Only the first six row backgrounds are reset here; rows further down get their colour
        // set as they are filled.
        for (int i = 0; i < 6; i++)
        {
            GlobalRankList[i].GetComponent<Image>().color = new Color32(232, 235, 243, 255);
        }
        Debug.Log(GlobalNameList.Count);
        int rankIndex = 0;
        foreach (KeyValuePair<string, double> pair in sortedDictionary)
        {
            


            // Entries past the 50th are skipped, so they are counted only by the rank search
            // below.
            if (rankIndex < 50)
            {
                
                // Keys longer than 17 characters show only the text before the first asterisk. For
                // example, "Alexander*1234567890" (20 characters) shows "Alexander", while a short
                // key such as "Alex*12" is shown whole, asterisk and ID included.
                if (pair.Key.Length > 17)
                {
                    List<string> nameParts = new List<string>();
                    nameParts.AddRange(pair.Key.Split("*"[0]));

                    GlobalNameList[rankIndex].GetComponent<Text>().text = pair.Key.Substring(0, nameParts[0].Length);
                    // The player's own row turns green and the separate my-rank panel is hidden.
                    if (pair.Key == PlayerName + "*" + PlayerID)
                    {
                        GlobalRankList[rankIndex].GetComponent<Image>().color = new Color32(130, 247, 138, 255);
                        showMyRank = false;
                    }
                    else
                    {
                        GlobalRankList[rankIndex].GetComponent<Image>().color = new Color32(232, 235, 243, 255);
                    }

                }
                else
                {
                    GlobalNameList[rankIndex].GetComponent<Text>().text = pair.Key;

                    if (pair.Key == PlayerName + "*" + PlayerID)
                    {
                        GlobalRankList[rankIndex].GetComponent<Image>().color = new Color32(130, 247, 138, 255);
                        showMyRank = false;
                    }
                    else
                    {
                        GlobalRankList[rankIndex].GetComponent<Image>().color = new Color32(232, 235, 243, 255);
                    }
                }


                GlobalScoreList[rankIndex].GetComponent<Text>().text = pair.Value.ToString();

                rankIndex++;
            }

           
        }
        Debug.Log(_rankList.Count() + "                      girdiiiiiiiiiiiiiiiiiiiiiiiiiiiiiiiiiiiiiiiiiiiiiii");
        if (showMyRank == false)
        {

            
            myRankObject.SetActive(false);

        }
        else
        {
            // The player is not among the shown rows, so the whole sorted list is walked to find a
            // 1-based rank; for example, a player in 63rd place gets "63". If the key is absent,
            // rank and score stay empty but the panel still opens with the player's name.
            string playerRank = string.Empty;
            string playerScore = string.Empty;
            int rank = 1;
            foreach (KeyValuePair<string, double> pair in sortedDictionary)
            {


                if (pair.Key == PlayerName + "*" + PlayerID)
                {

                    playerRank = rank.ToString();
                    playerScore = pair.Value.ToString();
                    Debug.Log(playerRank + "   " + playerScore);
                }
                rank++;
            }

            Debug.Log(playerRank + "   " + playerScore);
            myRankObject.SetActive(true);
            myRank.GetComponent<Text>().text = playerRank;
            myRankScore.GetComponent<Text>().text = playerScore;
            myRankText.GetComponent<Text>().text = PlayerName;
        }

    }
}

/// <summary>
/// Serializable so that JsonUtility can write the public DeviceID field into the stored document.
/// </summary>
[System.Serializable]
public class DeviceModel
{
    public string DeviceID;
}
