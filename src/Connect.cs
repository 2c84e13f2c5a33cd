using UnityEngine;
using ExitGames.Client.Photon;
using Hashtable = ExitGames.Client.Photon.Hashtable;

/// <summary>
/// The Play button: publishes the properties the game reads before it starts, then joins an open
/// room or creates one for at most six players.
/// </summary>
public class Connect : Photon.MonoBehaviour
{
    public void Join()
    {
        string playerName = PlayerPrefs.GetString("playerName");
        string avatar = PlayerPrefs.GetString("AvatarName");
        PhotonNetwork.player.name = playerName;

        // The score is kept under the player's name, as CreatePlayer does after a rename.
        Hashtable props = new Hashtable() {
            { playerName, "0" },
            { playerName + "Avatar", avatar },
            { "isDrawer", "false" },
            { "drawerName", playerName },
            { "avatarPath", avatar }
        };
        PhotonNetwork.player.SetCustomProperties(props);
        PhotonNetwork.player.SetTeam(PunTeams.Team.none);

        if (PhotonNetwork.connected)
        {
            PhotonNetwork.JoinRandomRoom();
        }
        else
        {
            PhotonNetwork.ConnectUsingSettings("1.0");
        }
    }

    void OnJoinedLobby()
    {
        PhotonNetwork.JoinRandomRoom();
    }

    void OnPhotonRandomJoinFailed()
    {
        PhotonNetwork.CreateRoom(null, new RoomOptions() { MaxPlayers = 6 }, null);
    }

    void OnCreatedRoom()
    {
        // The red player draws first (CreatePlayer), so the room's creator starts.
        PhotonNetwork.player.SetTeam(PunTeams.Team.red);
    }
}
