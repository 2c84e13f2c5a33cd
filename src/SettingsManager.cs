using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Settings panel: the player's name label and the avatars to choose from.
/// </summary>
public class SettingsManager : MonoBehaviour
{
    public GameObject txtPlayerName;
    public List<GameObject> avatars = new List<GameObject>();

    void Start()
    {
        // The avatar is stored as the tag of its image; the game finds the sprite by that tag.
        if (PlayerPrefs.GetString("AvatarName") == string.Empty)
        {
            PlayerPrefs.SetString("AvatarName", avatars[0].tag);
        }
    }
}
