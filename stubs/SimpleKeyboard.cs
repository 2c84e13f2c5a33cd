// Stand-in for the on-screen keyboard asset: keeps the typed text; its button handlers edit it and
// OKPressed hands it to OKcallback.
using System;
using UnityEngine;

public class SimpleKeyboard : MonoBehaviour
{
    public static string qwertyCompact = "qwertyuiopasdfghjklzxcvbnm";

    public string keys = "";
    public int keysPerRow;
    public string text = "";
    public bool spaceBarShown;
    public Action<string> OKcallback;

    public void SetKeys(string keys, int keysPerRow)
    {
        this.keys = keys;
        this.keysPerRow = keysPerRow;
    }

    public void SetText(string text)
    {
        this.text = text;
    }

    public void ShowSpaceBar(bool show)
    {
        spaceBarShown = show;
    }

    public void KeyPressed(string key)
    {
        text += key;
    }

    public void SpacePressed()
    {
        text += " ";
    }

    public void DeletePressed()
    {
        if (text.Length > 0)
        {
            text = text.Substring(0, text.Length - 1);
        }
    }

    public void OKPressed()
    {
        if (OKcallback != null)
        {
            OKcallback(text);
        }
    }
}
