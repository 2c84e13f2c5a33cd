using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keyboard chat box: opened by Return, and Return again posts what was typed to the log.
/// </summary>
public class ChatboxEnable : MonoBehaviour
{
    public Text ChatText;

    public void EnabledText()
    {
        ChatText.gameObject.SetActive(true);
    }

    public void DisabledText(string pseudo)
    {
        if (ChatText.text.Trim() != string.Empty)
        {
            GameObject.Find("MultiManager").GetComponent<MultiplayerManager>().photonView.RPC("MsgSend", PhotonTargets.AllBuffered, pseudo + ": " + ChatText.text);
        }
        ChatText.text = string.Empty;
        ChatText.gameObject.SetActive(false);
    }
}
