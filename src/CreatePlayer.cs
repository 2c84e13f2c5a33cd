using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using ExitGames.Client.Photon;
using Hashtable = ExitGames.Client.Photon.Hashtable;

/// <summary>
/// Creates this client's networked player object once three players are in the room, and shows how
/// many players are still missing until then.
/// </summary>
public class CreatePlayer : Photon.MonoBehaviour
{
    //All the gameobject for players dots
    public Transform pos;
    public GameObject Title;
    public GameObject BtnPlay;
    public GameObject BtnQuit;
    public GameObject btnFacebook;
    public GameObject bgLoading;
    public GameObject afterLoad;
    public GameObject topBarName;


    //name of current player
    public string nameplayer;
    public MultiplayerManager multi;
    public GameObject btnCancel;

    public GameObject txtGameJoined;
    public PhotonView photonView;
    public Text txtRemainingPlayer;
    string Language;


    void Start()
    {

        photonView = GetComponent<PhotonView>();
        Debug.Log("PhotonView :   " + photonView);
        Language = PlayerPrefs.GetString("Language");
    }

    void OnJoinedRoom()
    {
        // Runs on the joining client; the check for an existing "Moi" object stops a second player
        // object from being created when this handler and OnPhotonPlayerConnected both fire.
        if (PhotonNetwork.playerList.Length > 2 && GameObject.Find("Moi") == null) //si le nombre de mes joueurs est différent de 0 et qu'il existe pas deja un joueur "Moi"
        {
            CreatePlayerObject(); // j'apelle la fontion CrearPlayerObject
            btnCancel.SetActive(false);
            txtGameJoined.SetActive(true);


        }
        // With 1 or 2 players the label shows 3 minus the room count, e.g. 1 player gives "Waiting
        // For : 2 player"; a Language other than English or Turkish leaves the label unchanged.
        if (PhotonNetwork.playerList.Length < 3)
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
    }

    /// <summary>
    /// Same rule as OnJoinedRoom, but for clients already in the room when another player arrives.
    /// </summary>
    void OnPhotonPlayerConnected()
    {
        if (PhotonNetwork.playerList.Length > 2 && GameObject.Find("Moi") == null)
        {
            CreatePlayerObject();
            btnCancel.SetActive(false);
            txtGameJoined.SetActive(true);
        }
        if (PhotonNetwork.playerList.Length < 3)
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
    }

    // Function to instantiate the dots in our game 
    void CreatePlayerObject()
    {
        //Create the player game object
        //take the name of player if he is connected to facebook
        nameplayer = GameObject.FindGameObjectWithTag("facebookManager").GetComponent<FBscript>().PlayerName;
        // Instantiated over the network so every client gets a copy owned by this player.
        GameObject GO = PhotonNetwork.Instantiate("Players", pos.position, Quaternion.identity, 0);
        GO.name = "Moi";

        BtnPlay.SetActive(false);
        BtnQuit.SetActive(false);
        afterLoad.SetActive(true);

        GO.GetComponent<Image>().enabled = true;

        // Resets the stored name to the base name before the duplicate check, so a suffix added in
        // an earlier match does not carry over.
        PlayerPrefs.SetString("playerName", PlayerPrefs.GetString("_playerName"));

        string currentPlayerName = PlayerPrefs.GetString("playerName");
        string currentPlayerAvatar = PlayerPrefs.GetString("AvatarName");

        bool playerfound = false;
        foreach (PhotonPlayer p in PhotonNetwork.playerList)
        {
            // When another player has the same name, a random 0 to 98 suffix is appended to this
            // player's name; the suffix may still collide, and a name matched by several players
            // gets several suffixes.
            if (p.name.Equals(currentPlayerName) && p.ID != PhotonNetwork.player.ID)
            {

                int num = UnityEngine.Random.Range(0, 99);

                PhotonNetwork.player.name += num;

                // Custom properties are keyed by the player name itself, so they must be written
                // after the suffix is added.
                Hashtable customProperties = new Hashtable() { { PhotonNetwork.player.name, "0" }, { PhotonNetwork.player.name + "Avatar", currentPlayerAvatar } };
                PhotonNetwork.player.SetCustomProperties(customProperties);
                PlayerPrefs.SetString("playerName", PhotonNetwork.player.name);
                currentPlayerName = PhotonNetwork.player.name;
                playerfound = true;
            }
        }
        // Without a clash the stored name stays the base name from "_playerName".
        if (!playerfound)
        {
            PlayerPrefs.SetString("playerName", PlayerPrefs.GetString("_playerName"));
            currentPlayerName = PlayerPrefs.GetString("_playerName");

        }
        GO.GetComponent<DrawLinePlayer>().pseudo = currentPlayerName;

        //The player network will be the drawer is his color is red
        if (PhotonNetwork.player.GetTeam() == PunTeams.Team.red)
        {
            GO.GetComponent<DrawLinePlayer>().isDrawer = true;
        }
        //If it's not, it won't be able to draw.
        else
        {
            GO.GetComponent<DrawLinePlayer>().isDrawer = false;
        }

    }

    //function still to be used but useful if we want to implement option to if you change your name ingame
    public void MyPlayerpseudo(string pseudo)
    {
        nameplayer = pseudo;
    }

}
