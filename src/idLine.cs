using UnityEngine;

/// <summary>
/// On each line: the drawing player's ID (to clear a player's lines) and the stroke's ID (for undo).
/// </summary>
public class idLine : MonoBehaviour
{
    public int lineID;
    public float nbrlineID;
}
