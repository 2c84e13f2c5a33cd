/*
 * Fades the first child Image from opaque to clear in 60 steps of 0.05 seconds (about three
 * seconds), then deactivates the object rather than destroying it.
 */
using UnityEngine;
using System.Collections;

public class DestroyMessage : MonoBehaviour {

    // Destroyed the Chat Bubble
	void Start () {
        StartCoroutine("chatbubbleDelete");
    }
	
	IEnumerator Timer ()
    {
        yield return new WaitForSeconds(3.0f);
        Destroy(gameObject);
    }

    IEnumerator chatbubbleDelete()
    {
        Debug.Log("DeleteChatBubble");
        byte opacity = 255;

        for (int i = 0; i < 60; i++)
        {
            GetComponentInChildren<UnityEngine.UI.Image>().color = new Color32(255, 255, 255, opacity);

            // Alpha falls by 4 per step, ending at 255 - 60*4 = 15, so the byte never wraps; the
            // line after the loop forces 0.
            for (int j = 0; j < 4; j++)
            {
                opacity--;
            }

            yield return new WaitForSeconds(0.05f);
        }
        GetComponentInChildren<UnityEngine.UI.Image>().color = new Color32(255, 255, 255, 0);
         gameObject.SetActive(false);
    }
}
