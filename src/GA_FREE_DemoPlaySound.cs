/*
 * Plays the win, caution and out sounds on this object's AudioSource when the matching RPC
 * arrives.
 */
using UnityEngine;

/// <summary>
/// Game sounds, played on every client by RPC.
/// </summary>
public class GA_FREE_DemoPlaySound : MonoBehaviour
{
    public PhotonView PhotonView;
    public AudioClip winSound, cautionSound, outSound;

    void Awake()
    {
        // Caches the PhotonView on this same object in Awake.
        PhotonView = GetComponent<PhotonView>();
    }

    [PunRPC]
    void PlayerWinSound()
    {
        GetComponent<AudioSource>().PlayOneShot(winSound);
    }

    [PunRPC]
    void CautionSound()
    {
        GetComponent<AudioSource>().PlayOneShot(cautionSound);
    }

    [PunRPC]
    void PlayerOutSound()
    {
        GetComponent<AudioSource>().PlayOneShot(outSound);
    }
}
