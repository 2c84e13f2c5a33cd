using System;
using System.Net;
using com.shephertz.app42.paas.sdk.csharp;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Hashtable = ExitGames.Client.Photon.Hashtable;

/// <summary>
/// What the host does for the person, the server and the other players.
/// </summary>
public static class Host
{
    /// <summary>A fresh engine, server and services, with the scenes registered.</summary>
    public static void Reset()
    {
        Engine.Reset();
        PhotonServer.Reset();
        App42API.Reset();
        FB.Reset();
        Advertisement.Reset();
        UnityPurchasing.Reset();
        UnityEngine.Random.InitState(7);
        // FBscript.HasConnection asks the web through the default proxy: it points at this machine.
        WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:9");
        Scenes.Register();
    }

    public static T Script<T>(string objectName) where T : Component
    {
        return Engine.Find(objectName).GetComponent<T>();
    }

    public static string Text(GameObject go)
    {
        return go.GetComponent<Text>().text;
    }

    /// <summary>Another player joins with what its Connect.Join publishes.</summary>
    public static PhotonPlayer Join(string name, string avatar)
    {
        return PhotonServer.AddPlayer(name, new Hashtable() {
            { name, "0" }, { name + "Avatar", avatar }, { "isDrawer", "false" }, { "drawerName", name }, { "avatarPath", avatar }
        });
    }

    /// <summary>Another player's RPC, as it arrives at this client.</summary>
    public static void Rpc(GameObject target, string method, params object[] args)
    {
        target.GetComponent<PhotonView>().RPC(method, PhotonTargets.All, args);
    }

    public static void Rpc(string objectName, string method, params object[] args)
    {
        Rpc(Engine.Find(objectName), method, args);
    }

    /// <summary>Types on the on-screen keyboard, then presses OK.</summary>
    public static void Type(string text)
    {
        SimpleKeyboard keyboard = Script<SimpleKeyboard>("Keyboard");
        keyboard.SetText(string.Empty);
        foreach (char c in text)
        {
            if (c == ' ') keyboard.SpacePressed();
            else keyboard.KeyPressed(c.ToString());
        }
        keyboard.OKPressed();
    }

    /// <summary>Steps frames until the condition holds; false when the simulated time runs out first.</summary>
    public static bool RunUntil(Func<bool> condition, float maxSeconds)
    {
        for (int frames = (int)(maxSeconds * 30); frames > 0; frames--)
        {
            if (condition()) return true;
            Engine.Step();
        }
        return condition();
    }

    /// <summary>Launch, nickname sign-in, and the menu's first second.</summary>
    public static void ToMenu(string nickname)
    {
        Engine.LoadScene("Login");
        Engine.Run(2f);
        GameObject.FindGameObjectWithTag("loginNick").GetComponent<Text>().text = nickname;
        Script<FBscript>("FacebookManager").btnLogin();
        Engine.Run(1.5f);
    }

    /// <summary>Play, then two other players join and the game starts with this player drawing.</summary>
    public static PhotonPlayer[] StartGame(string other1, string other2)
    {
        Script<Connect>("Play").Join();
        PhotonPlayer[] others = { Join(other1, Scenes.Avatars[1]), Join(other2, Scenes.Avatars[2]) };
        Engine.Step();
        foreach (PhotonPlayer p in others) PhotonServer.Instantiate(p, "Players");
        Engine.Step();
        return others;
    }
}
