using UnityEngine;

/// <summary>
/// The bin: clears this player's lines on every client.
/// </summary>
public class SendBin : MonoBehaviour
{
    public void Envoi()
    {
        GameObject.Find("Moi").GetComponent<DrawLinePlayer>().bin(PhotonNetwork.player.ID);
    }
}
