using System;
using System.Linq;
using System.Net;
using com.shephertz.app42.paas.sdk.csharp;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.EventSystems;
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

    public static void Stroke(DrawLinePlayer pen, float x, float y, int points)
    {
        pen.OnPointerDown(new PointerEventData(new Vector2(x, y)));
        for (int i = 0; i < points; i++) pen.OnDrag(new PointerEventData(new Vector2(x + 20 * i, y + 10 * i)));
        pen.OnPointerUp(new PointerEventData(new Vector2(x, y)));
    }

    /// <summary>Another drawer's stroke, as its RPCs arrive.</summary>
    public static void RemoteStroke(GameObject drawer, int points)
    {
        Rpc(drawer, "CmdOnPointer");
        for (int i = 0; i < points; i++) Rpc(drawer, "CmdOnDrag", new Vector3(i, i / 2f, 0));
        Rpc(drawer, "CPointer", 1, 0.1f, 0.1f, 123f + points);
    }

    /// <summary>A guesser finds the word: what its client sends.</summary>
    public static void GuessRight(PhotonPlayer player, string answer, int order)
    {
        int score = int.Parse(player.customProperties[player.name].ToString()) + 10 - order - Script<RandomWord>("GameManager").NumberOfHint;
        player.SetCustomProperties(new Hashtable() { { player.name, score.ToString() } });
        Rpc("ChatManager", "WinPlayerCounterRPC");
        Rpc("GameManager", "setWinGameTimeRPC");
        Rpc("SoundEffect", "PlayerWinSound");
        Rpc("ChatManager", "SendMessage", string.Concat(answer.Select(c => "* ")), player.name, player.customProperties["avatarPath"]);
    }

    /// <summary>Another player's turn starts: what its client sends when nextPlayerRPC picks it.</summary>
    public static void RemoteTurn(PhotonPlayer drawer, GameObject drawerObject, string drawerWord)
    {
        RunUntil(() => Script<GameManager>("GameManager").currentPlayerID == drawer.ID, 10f);
        drawer.SetTeam(PunTeams.Team.red);
        drawer.SetCustomProperties(new Hashtable() { { "isDrawer", "true" }, { "Word", drawerWord } });
        Rpc("GameManager", "WordSyncRPC", drawerWord);
        Script<PunTurnManager>("GameManager").BeginTurn();
        Rpc("GameManager", "setDrawerNameRPC", drawer.name, drawer.customProperties["avatarPath"]);
        Rpc(drawerObject, "CPointer", 1, 0.1f, 0.1f, 7f);
        Engine.Run(5f);
    }

    /// <summary>A drawer's client at its turn's end: its points for the finders, then the score timer.</summary>
    public static void RemoteDrawerScores(PhotonPlayer drawer)
    {
        int winners = Script<ChatManager>("ChatManager").NumberOfWinners;
        int score = int.Parse(drawer.customProperties[drawer.name].ToString());
        for (int i = 0; i < winners; i++) score += 10 - i - Script<RandomWord>("GameManager").NumberOfHint;
        drawer.SetCustomProperties(new Hashtable() { { drawer.name, score.ToString() } });
        Rpc("GameManager", "scoreTimerRPC");
    }

    /// <summary>The player object that the given player owns on this client.</summary>
    public static GameObject ObjectOf(PhotonPlayer player)
    {
        return Engine.Behaviours().OfType<PhotonView>().First(v => v.ownerId == player.ID).gameObject;
    }
}
