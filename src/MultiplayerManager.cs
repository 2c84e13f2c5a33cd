/*
 * Tracks the players of a Photon room and reacts when one leaves. Join broadcasts a buffered RPC,
 * so every client, including later joiners, appends the same MPPlayer entry. A disconnect removes
 * that player's entry and drawn lines on the clients. What happens to the local session depends on
 * whether the game object is active, whether the cancel button exists and how many players remain.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using com.shephertz.app42.paas.sdk.csharp.game;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class MultiplayerManager : Photon.MonoBehaviour
{
    const float ADVANCED_WIDTH = 90;

    public static MultiplayerManager instance;

    public string playerName = string.Empty;
    public bool ShowBoard;
    public GameObject WinMsg;
    public GameObject moi, BtnColorsAndSizes;
    public GameObject GameManager;
    public Text GameLoadingStatus;
    public Button btnCancel, btnPlay;
    int selectedGrid;
        string Language;
    public List<MPPlayer> playersList = new List<MPPlayer>();
    private Vector2 scrollPosition = Vector2.zero;
    public Text txtRemainingPlayer;

    void Awake()
    {
        // The object survives scene loads, so the player list and the static instance stay valid
        // after the next scene opens.
        DontDestroyOnLoad(gameObject);
    }
    void Start()
    {
        instance = this;
        Language = PlayerPrefs.GetString("Language");

    }

    void FixedUpdate()
    {
        instance = this;
    }



    void Update()
    {
        
   
       
    }

    public void Join()
    {
        // AllBufferedViaServer routes the call through the server and stores it, so clients that
        // join later replay it and build the same list in the same order.
        photonView.RPC("ClientAddPlayerToList", PhotonTargets.AllBufferedViaServer, playerName, PhotonNetwork.player);
    }

    void OnPhotonPlayerDisconnected(PhotonPlayer player)
    {
        if (GameObject.FindGameObjectWithTag("SoundEffect"))
        {
            GameObject.FindGameObjectWithTag("SoundEffect").GetComponent<GA_FREE_DemoPlaySound>().PhotonView.RPC("PlayerOutSound",PhotonTargets.All);
        }
      Debug.Log(player.ID);
        if (GameObjectExtensions.GetActive(GameManager))
        {
            if (GameManager.GetComponent<GameManager>().endGameBool == false)
            {
                GameManager.GetComponent<GameManager>().playerDisconnected(player);
            }
        }
        else if (btnCancel == false)
        {
            GameLoadingStatus.text = "Player Disconnected";
            StartCoroutine("GameStartPlayerDC");
        }
        else if (PhotonNetwork.room.playerCount == 1)
        {
            PhotonNetwork.Disconnect();
            btnPlay.GetComponent<Connect>().Join();
        }
        else if (PhotonNetwork.room.playerCount > 1 && PhotonNetwork.playerList.Length<3)
        {
            if (Language.Equals("English"))
            {
                txtRemainingPlayer.text = "Waiting For : " + (3 - PhotonNetwork.room.playerCount) + " player";
            }
            if (Language.Equals("Turkish"))
            {
                txtRemainingPlayer.text = "Beklenen Kullanıcı Sayısı : " + (3 - PhotonNetwork.room.playerCount);
            }
        }
        Debug.Log(player);
        // This cleanup runs whichever branch ran above: the player's lines are destroyed locally,
        // the owner of this view posts one buffered chat line, and an RPC removes the player entry
        // on all clients.
        ClientRemoveLine( player.ID);
        if (photonView.isMine)
        {
            photonView.RPC("MsgSend", PhotonTargets.AllBuffered, "<color=#0000ffff>" + player.name + "</color> has Disconnected");
        }
        photonView.RPC("ClientRemovePlayerFromList", PhotonTargets.All, player);
    }
    IEnumerator GameStartPlayerDC()
    {
        yield return new WaitForSeconds(2);
        PhotonNetwork.Disconnect();
        SceneManager.LoadScene("index");
    }

    [PunRPC]
    void ClientAddPlayerToList(string playerName, PhotonPlayer photonPlayer)
    {
        MPPlayer newPlayer = new MPPlayer();
        newPlayer.playerName = playerName;
        newPlayer.playerID = photonPlayer;
        playersList.Add(newPlayer);
    }

    [PunRPC]
    void ClientRemovePlayerFromList(PhotonPlayer photonPlayer)
    {
        MPPlayer foundPlayer = null;

        // Entries are compared with == against the PhotonPlayer; if several match, the last one
        // found is removed alone, and no match leaves the list unchanged.
        foreach (MPPlayer player in playersList)
        {
            if (player.playerID == photonPlayer)
            {
                foundPlayer = player;
            }
        }

        if (foundPlayer != null)
        {
            playersList.Remove(foundPlayer);
        }
    }

    public int sendNbrPlayer()
    {
        return playersList.Count;
    }

    [PunRPC]
    public void MsgSend(string msg)
    {
        // Messages accumulate: each call appends one line to the existing text and makes the panel
        // visible.
        WinMsg.SetActive(true);
        Text txt = WinMsg.GetComponent<Text>();
        txt.text = txt.text + msg + "\n";
    }
    [PunRPC]
    public void ClientRemoveLine(int id)
    {
        // Every object tagged Line must carry an idLine component; each one whose lineID equals
        // the given player ID is destroyed.
        GameObject[] lines = GameObject.FindGameObjectsWithTag("Line");
        for (int i = 0; i < lines.Length; i++)
        {
            if (lines[i].GetComponent<idLine>().lineID == id)
            {

                Destroy(lines[i].gameObject);
            }
        }

    }
}
/// <summary>
/// One entry per Join call, pairing a display name with its PhotonPlayer.
/// </summary>
[System.Serializable]
public class MPPlayer
{
    public string playerName;
    public PhotonPlayer playerID;
    public bool HaveDraw;
}
