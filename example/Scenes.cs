/*
 * Builds the two scenes and the two prefabs the game scripts look up. Objects get the names and
 * tags that Find and FindGameObjectWithTag calls resolve, references that scripts must share are
 * wired by hand, and Fill gives each public reference still empty a new placeholder. Register
 * hands the builders to the engine, so LoadScene runs them, and stores the player prefab for
 * PhotonServer.Instantiate. Inside a builder, creation order matters. Fill must follow the hand
 * wiring, because it fills only fields that are still empty, and Hide must follow Fill, because it
 * hides panels that Fill created.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The engine's part: builds the Login and "index" scenes and the prefabs with the names, tags,
/// shared references and script order the game relies on. Every other public reference is filled
/// with a fresh object named after the field; missing art is a blank placeholder.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Each entry is an object name, a tag and a sprite name in BuildIndex; the simulated players
    /// use entries 1 and 2.
    /// </summary>
    public static readonly string[] Avatars = { "Avatar1", "Avatar2", "Avatar3", "Avatar4", "Avatar5", "Avatar6" };

    public static void Register()
    {
        // Only registered here; each builder runs when its scene is loaded.
        Engine.RegisterScene("Login", BuildLogin);
        Engine.RegisterScene("index", BuildIndex);
        PhotonServer.Prefabs["Players"] = PlayerPrefab();
    }

    static void BuildLogin()
    {
        // LanguageManager starts first, so it sees the stored language before FBscript resets it.
        Fill(Make("LanguageManager", null).AddComponent<LanguageManager>());
        // Wired into FBscript before Fill, so Fill keeps this button; the tag serves tag lookups.
        GameObject fbButton = Widget("FacebookLogButton", null);
        fbButton.tag = "FacebookLogButton";
        Widget("loginNick", null).tag = "loginNick";
        // BuildIndex looks this object up by its tag to give ChatManager its facebookManager.
        FBscript fb = Make("FacebookManager", null, "facebookManager").AddComponent<FBscript>();
        fb.btnFaceLogin = fbButton;
        Fill(fb);
        Make("FpsManager", null).AddComponent<FpsManager>();
        Make("FPSDisplay", null).AddComponent<FPSDisplay>();
    }

    static void BuildIndex()
    {
        GameObject menu = Make("Menu", null);
        GameObject bgLoading = Widget("bgLoading", menu);
        GameObject play = Widget("Play", menu);
        // Host.Script finds Connect through this object's name, "Play".
        play.AddComponent<Connect>();
        GameObject cancel = Widget("btnCancel", menu);
        Text remaining = Widget("txtRemainingPlayer", menu).GetComponent<Text>();

        // The game, inactive under CreatePlayer.afterLoad until it starts.
        GameObject game = Make("afterLoad", menu);
        // Inactive from the start; the game objects below stay hidden until the object is shown.
        game.SetActive(false);
        Make("Game_Canvas", game);
        Make("Players", game);
        Make("Lines", game);
        Make("WaitText", game);
        List<GameObject> avatars = new List<GameObject>();
        foreach (string tag in Avatars)
        {
            GameObject avatar = Widget(tag, game);
            avatar.tag = tag;
            avatar.GetComponent<Image>().sprite = Blank<Sprite>(tag);
            avatars.Add(avatar);
        }
        SimpleKeyboard keyboard = Make("Keyboard", game).AddComponent<SimpleKeyboard>();
        GameObject btnCaution = Widget("btnCaution", game);
        GameObject winScreen = Widget("WinScreenPanel", game);
        Image drawerPhoto = Widget("drawerPhoto", game).GetComponent<Image>();
        Widget("topbarPlayerName", game).tag = "topbarPlayerName";
        GameObject chatbox = Make("chatbox", game, "chatbox");
        chatbox.AddComponent<BoxCollider>().enabled = false;
        ChatboxEnable chatboxEnable = chatbox.AddComponent<ChatboxEnable>();
        chatboxEnable.ChatText = Widget("ChatText", chatbox).GetComponent<Text>();
        // Starts hidden; ChatboxEnable.EnabledText shows it and DisabledText hides it again.
        chatboxEnable.ChatText.gameObject.SetActive(false);
        GameObject colorBrush = Make("ColorBrushManager", game);
        Make("Bin", colorBrush).AddComponent<SendBin>();
        GameObject chatLog = Widget("ChatLog", game);
        // Needs a PhotonView for the sound RPCs, and Program.Sounds reads the AudioSource.
        GameObject sound = Make("SoundEffect", game, "SoundEffect");
        sound.AddComponent<PhotonView>();
        Fill(sound.AddComponent<GA_FREE_DemoPlaySound>());
        sound.AddComponent<AudioSource>();

        // Both objects exist before their components are added, because GameManager and
        // ChatManager each hold the other's object.
        GameObject managerObject = Make("GameManager", game, "GameManager");
        GameObject chatObject = Make("ChatManager", game, "ChatManager");
        managerObject.AddComponent<PhotonView>();
        // RandomWord shares the GameManager object, so both scripts are found under one name.
        RandomWord randomWord = managerObject.AddComponent<RandomWord>();
        randomWord.bgLoading = bgLoading;
        randomWord.drawerPhoto = drawerPhoto;
        Fill(randomWord);
        GameManager gameManager = managerObject.AddComponent<GameManager>();
        gameManager.keyboard = keyboard;
        gameManager.ChatManager = chatObject;
        gameManager.ColorBrushManager = colorBrush;
        gameManager.btnCaution = btnCaution;
        gameManager.WinScreenPanel = winScreen;
        gameManager.drawerPhoto = drawerPhoto;
        gameManager.bgLoading = bgLoading;
        gameManager.btnPlay = play;
        gameManager.RoundTimerAnimationPlayer = Widget("RoundTimerAnimationPlayer", game);
        gameManager.RoundTimerAnimationPlayer.AddComponent<RadialTimer>();
        gameManager.RoundTimerAnimationUser = Widget("RoundTimerAnimationUser", game);
        gameManager.RoundTimerAnimationUser.AddComponent<RadialTimer>();
        // Six rows, matching the six-player room limit in Connect.
        gameManager.endGameRank = Rows("endGameRank", 6, game);
        Fill(gameManager);
        // These panels come from Fill just above, so this call must follow it.
        Hide(gameManager.WinScreenPanel, gameManager.EndTurnScore, gameManager.TicTacObject, gameManager.pnlLagWarning, gameManager.endGameAnim, gameManager.endGamePanel, gameManager.pleaseWaitPanel);
        managerObject.AddComponent<ScoreManager>();
        chatObject.AddComponent<PhotonView>();
        ChatManager chatManager = chatObject.AddComponent<ChatManager>();
        chatManager.keyboard = keyboard;
        chatManager.ChatBubble = ChatBubblePrefab();
        chatManager.GameManager = managerObject;
        // Resolves only while an object tagged facebookManager exists.
        chatManager.facebookManager = GameObject.FindGameObjectWithTag("facebookManager");
        chatManager.WinScreenPanel = winScreen;
        chatManager.btnCaution = btnCaution;
        Fill(chatManager);

        // The menu.
        Fill(Make("GameLanguage", menu).AddComponent<GameLanguage>());
        SettingsManager settings = Make("SettingsManager", menu).AddComponent<SettingsManager>();
        settings.avatars = avatars;
        Fill(settings);
        GameObject backendObject = Make("BackendManager", menu, "BackendManager");
        BackendManager backend = backendObject.AddComponent<BackendManager>();
        backend.bgLoading = bgLoading;
        // Fifty rows per column; PrintRanks reads indices 0 to 49.
        backend.GlobalNameList = Rows("Name", 50, menu);
        backend.GlobalScoreList = Rows("Score", 50, menu);
        backend.GlobalRankList = Rows("Rank", 50, menu);
        Fill(backend);
        Hide(backend.LoadingAnim, backend.myRankObject);
        LifeManager lives = backendObject.AddComponent<LifeManager>();
        GameObject creditBar = Make("CreditBar", menu, "CreditBar");
        // Five rows named credit1 to credit5 under the object tagged CreditBar, which PrintMenu
        // checks.
        GameObject[] credits = Rows("credit", 5, creditBar).ToArray();
        lives.credit1 = credits[0];
        lives.credit2 = credits[1];
        lives.credit3 = credits[2];
        lives.credit4 = credits[3];
        lives.credit5 = credits[4];
        Fill(lives);
        backendObject.AddComponent<RankManager>();
        Fill(Make("IAPManager", menu).AddComponent<IAPManager>());
        Make("BuyManager", menu).AddComponent<BuyManager>();

        GameObject multiObject = Make("MultiManager", menu);
        multiObject.AddComponent<PhotonView>();
        // ChatboxEnable.DisabledText finds this script by the object name "MultiManager" to send
        // MsgSend, and WinMsg is the chat log that Program prints.
        MultiplayerManager multi = multiObject.AddComponent<MultiplayerManager>();
        multi.GameManager = managerObject;
        multi.btnCancel = cancel.GetComponent<Button>();
        multi.btnPlay = play.GetComponent<Button>();
        multi.txtRemainingPlayer = remaining;
        multi.WinMsg = chatLog;
        Fill(multi);
        GameObject createObject = Make("CreatePlayer", menu);
        createObject.AddComponent<PhotonView>();
        CreatePlayer create = createObject.AddComponent<CreatePlayer>();
        create.BtnPlay = play;
        create.btnCancel = cancel;
        create.bgLoading = bgLoading;
        // CreatePlayer is given the hidden game object to show.
        create.afterLoad = game;
        create.multi = multi;
        create.txtRemainingPlayer = remaining;
        Fill(create);
    }

    static GameObject PlayerPrefab()
    {
        // Each stroke is made from this prefab, and PrintLines finds strokes by the "Line" tag.
        GameObject line = Engine.Prefab("Line");
        line.tag = "Line";
        line.AddComponent<LineRenderer>();
        line.AddComponent<idLine>();

        GameObject player = Engine.Prefab("Players");
        player.AddComponent<PhotonView>();
        player.AddComponent<Image>().enabled = false;
        DrawLinePlayer draw = player.AddComponent<DrawLinePlayer>();
        // prefExitGO is a non-public field declared on DrawLine, so it is set through DrawLine's
        // type on the DrawLinePlayer. If the field were renamed, GetField would return null and
        // SetValue would throw NullReferenceException.
        typeof(DrawLine).GetField("prefExitGO", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(draw, line);
        // Six blank materials named by colour; index 2 is "red".
        draw.colorsMat = new[] { "white", "black", "red", "blue", "green", "yellow" }.Select(Blank<Material>).ToArray();
        return player;
    }

    static GameObject ChatBubblePrefab()
    {
        GameObject bubble = Engine.Prefab("ChatBubble");
        // PrintBubbles reads these two children by the names "Name" and "Message".
        Make("Name", bubble).AddComponent<Text>();
        Make("Message", bubble).AddComponent<Text>();
        Make("Chat_Bubble", bubble).AddComponent<Image>();
        GameObject mask = Make("ProfilePhoto_Mask", Make("Profile", Make("ProfileContainer", bubble)));
        Make("ProfilePhoto", mask).AddComponent<Image>();
        bubble.AddComponent<DestroyMessage>();
        return bubble;
    }

    static GameObject Make(string name, GameObject parent, string tag = "Untagged")
    {
        GameObject go = new GameObject(name);
        go.tag = tag;
        // A null parent leaves the object at the scene root.
        if (parent != null) go.transform.SetParent(parent.transform);
        return go;
    }

    /// <summary>A UI object with what the code asks of such objects: a text, an image and a button.</summary>
    static GameObject Widget(string name, GameObject parent)
    {
        GameObject go = Make(name, parent);
        go.AddComponent<Text>();
        go.AddComponent<Image>();
        go.AddComponent<Button>();
        return go;
    }

    /// <summary>Panels that the scene holds hidden until the code shows them.</summary>
    static void Hide(params GameObject[] panels)
    {
        foreach (GameObject panel in panels) panel.SetActive(false);
    }

    static List<GameObject> Rows(string name, int count, GameObject parent)
    {
        // Numbered from 1: Rows("Name", 50) makes Name1 to Name50, and list index 0 is Name1.
        return Enumerable.Range(1, count).Select(i => Widget(name + i, parent)).ToList();
    }

    static T Blank<T>(string name) where T : UnityEngine.Object, new()
    {
        return new T { name = name };
    }

    /// <summary>Fills every empty public reference of the script with a fresh object named after the field.</summary>
    static void Fill(MonoBehaviour script)
    {
        // Only public instance fields of the listed types are filled, and fields of other types
        // stay as they are. A field that already holds an object is kept, so wiring done before
        // Fill survives.
        foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            Type type = f.FieldType;
            if (f.GetValue(script) as UnityEngine.Object) continue;
            if (type == typeof(GameObject)) f.SetValue(script, Widget(f.Name, script.gameObject));
            else if (type == typeof(Text) || type == typeof(Image) || type == typeof(Button) || type == typeof(Transform))
            {
                // Widget adds a Text, an Image, a Button and its own Transform, and First picks
                // the one of the field's type: a Text field gets the new widget's Text.
                f.SetValue(script, Widget(f.Name, script.gameObject).GetComponents<Component>().First(type.IsInstanceOfType));
            }
            else if (type == typeof(Canvas)) f.SetValue(script, Make(f.Name, script.gameObject).AddComponent<Canvas>());
            else if (type == typeof(Sprite)) f.SetValue(script, Blank<Sprite>(f.Name));
            else if (type == typeof(AudioClip)) f.SetValue(script, Blank<AudioClip>(f.Name));
        }
    }
}
