using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System.Collections.Generic;
using Hashtable = ExitGames.Client.Photon.Hashtable;

/// <summary>
/// Every player's score is kept as a string in its custom property named after the player.
/// </summary>
public class ScoreManager : Photon.MonoBehaviour
{
    public Dictionary<string, int> ScoreListDict = new Dictionary<string, int>();

    /// <summary>
    /// A right guess: the finder in place order (from 0) gets 10 - order - hints.
    /// </summary>
    public void SetScore(int order, int hints)
    {
        string playerName = PlayerPrefs.GetString("playerName");
        int score = int.Parse(PhotonNetwork.player.customProperties[playerName].ToString()) + 10 - order - hints;

        PhotonNetwork.player.SetCustomProperties(new Hashtable() { { playerName, score.ToString() } });
    }

    [PunRPC]
    void setDrawerScore(string playerName, int score)
    {
        ScoreListDict[playerName] = score;
        if (PhotonNetwork.player.name == playerName)
        {
            PhotonNetwork.player.SetCustomProperties(new Hashtable() { { playerName, score.ToString() } });
        }
    }

    public void getScoreList()
    {
        string scores = string.Empty;
        foreach (KeyValuePair<string, int> pair in readScores())
        {
            scores += pair.Key + " : " + pair.Value + "\n";
        }
        GetComponent<GameManager>().EndTurnScore.GetComponentInChildren<Text>().text = scores;
    }

    public void getEndGameScoreList()
    {
        List<GameObject> rows = GetComponent<GameManager>().endGameRank;
        int rank = 0;
        foreach (KeyValuePair<string, int> pair in readScores())
        {
            if (rank < rows.Count)
            {
                rows[rank].GetComponent<Text>().text = (rank + 1) + ". " + pair.Key + " " + pair.Value;
            }
            rank++;
        }
    }

    /// <summary>
    /// Rebuilds ScoreListDict from the players' properties and returns it highest first.
    /// </summary>
    List<KeyValuePair<string, int>> readScores()
    {
        ScoreListDict.Clear();
        foreach (PhotonPlayer player in PhotonNetwork.playerList)
        {
            ScoreListDict[player.name] = int.Parse(player.customProperties[player.name].ToString());
        }
        return ScoreListDict.OrderByDescending(x => x.Value).ToList();
    }
}
